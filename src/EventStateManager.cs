/*
 * Collects every EventStateBaseScript in the loaded scenes, including inactive ones, and lets
 * resetState re-run each one's check so that scene objects follow updated event states.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityExtensions;
using SaveData;
using static BaseSaveObject;

public class EventStateManager : SingletonMonoBehaviour<EventStateManager>
{
    [InspectInline(canEditRemoteTarget = true)]
    [SerializeField]
    public EventStateBaseScript[] eventStateBaseScripts;

    private void Start()
    {
        
        eventStateBaseScripts = FindObjectsByType<EventStateBaseScript>(FindObjectsInactive.Include, FindObjectsSortMode.None);

    }

    public void  resetState()
    {

        // Relies on Start having filled the array; before that it holds whatever the inspector
        // set.
        foreach (EventStateBaseScript eventStateBaseScript in eventStateBaseScripts)
        {
            eventStateBaseScript.action();
        }

    }


}
