/*
 * A clickable event trigger tied to an EventScriptableObject. The first left click marks it done,
 * then either runs the talk command in message or calls eventAction. eventAction activates the
 * event if it is NonActive and completes it otherwise, may raise the map event, resets
 * EventStateManager (after the load UI when loadUI is set), and then calls checkActive.
 * checkActive runs at Start and after each action; once the event is Complete it marks the object
 * done and may hide it.
 */
using UnityEngine;
using MyCommands;
using UnityEngine.Events;
using UnityExtensions;
public class RayCastEventObject : RayCastObjectBase
{
    [SerializeField, InspectInline]
    private EventScriptableObject eventSO;
    [SerializeField]
	private bool loadUI;
    [SerializeField]
	private bool map;
    [SerializeField]
	private GameEvent mapAppearEvent;
    [SerializeField]
	private string message;
    [SerializeField]
	private bool hide;

    private void Start() {
        if(eventSO == null)
        {
            return;
        }
        checkActive();
    }

    // 左クリックされた時の挙動
    public override void leftClickAction()
    {
        // One-shot: done is set before any work, so later clicks return here.
        if(done){
            return;
        }
        done =true;

        // A non-empty message takes over the click entirely, and eventAction is not called on this
        // path.
        if(message !=""){
            MyCommandExecuter.Instance.ExecuteTalkCommand(message);
        }
        else{
            eventAction();
        }
    }

    public void eventAction()
    {
        if(eventSO == null)
        {
            return;
        }
        // NonActive moves the event to active; any other state, including Complete, is passed to
        // completeEvent.
        if(eventSO.stateCheck(EventScriptableObject.StateType.NonActive,MyCheck.InequalitySign.EQ))
        {
            EventManagerScript.Instance.activeEvent(eventSO);
        }
        else
        {
            EventManagerScript.Instance.completeEvent(eventSO);
        }
        if(map)
        {
            // Raise is skipped when no event is assigned.
            mapAppearEvent?.Raise();
        }

        if(loadUI){
            // With loadUI, the state reset waits for the load UI callback; without it, the reset
            // happens at once.
            LoadUIScript.Instance.loadUI(()=>{EventStateManager.Instance.resetState();});
        }
        else{
            EventStateManager.Instance.resetState();
        }
        checkActive();
    }
    public override void checkActive()
    {
        // done is set whenever the event is Complete; hide only decides whether the object is also
        // deactivated.
        if(eventSO != null && eventSO.stateCheck(EventScriptableObject.StateType.Complete,MyCheck.InequalitySign.EQ))
        {
            done =true;
            if(hide){
                this.gameObject.SetActive(false);
            }
        }
    }
}
