/*
 * Asset-based event channel in which listeners register themselves and Raise calls each listener's
 * OnEventRaised. The static helpers raise a whole array or list in order.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "ScriptableObjects/GameEvent/GameEvent", order = 1)]
public class GameEvent : ScriptableObject
{
    List<GameEventListener> listeners = new List<GameEventListener>();

    public void Raise()
    {
        // Walking backwards lets a listener unregister during its callback without making others
        // skip.
        for (int i = listeners.Count - 1; i >= 0; i--)
        {
            listeners[i].OnEventRaised(this);
        }
    }

    public void RegisterListener(GameEventListener listener)
    {
        listeners.Add(listener);
    }

    public void UnregisterListener(GameEventListener listener)
    {
        listeners.Remove(listener);
    }

    public static void GameEventsRaiser(GameEvent[] gameEvents)
    {
        foreach (GameEvent item in gameEvents)
        {
            item.Raise();
        }
    }
    public static void GameEventsRaiser(List<GameEvent> gameEvents)
    {
        foreach (GameEvent item in gameEvents)
        {
            item.Raise();
        }
    }
}
