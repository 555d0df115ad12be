/*
 * Component that subscribes to its Event only while enabled and answers each raise by invoking
 * Response.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameEventListener : MonoBehaviour
{
    public GameEvent Event;
    public UnityEvent Response;

    protected virtual void OnEnable()
    {
        Event.RegisterListener(this);
    }

    protected virtual void OnDisable()
    {
        Event.UnregisterListener(this);
    }

    public virtual void OnEventRaised(GameEvent gameEvent)
    {
        Response.Invoke();
    }
}
