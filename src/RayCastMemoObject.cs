/*
 * A clickable memo. A left click opens the memo UI with memoSO, addAction, the optional
 * camera-priority callbacks and this transform. Start adds memoAction to addAction and checkTalk
 * to checkEvent. Whenever addAction is invoked, the memo is checked against the character held in
 * GameManager.checkObject: if it is too high or too heavy, a refusal talk command runs on that
 * character; otherwise checkEvent fires.
 */
using UnityEngine;
using UnityEngine.Events;
using Cinemachine;
public class RayCastMemoObject : RayCastObjectBase
{
    [UnityEngine.SerializeField, UnityExtensions.InspectInline(canEditRemoteTarget = true)]
    private MemoScriptableObject memoSO;
    [SerializeField]
	private UnityEvent addAction;

    public UnityEvent checkEvent;
    [SerializeField]
	private string talkMessage;
    private void Start() {
        // Added at runtime, so these run in addition to any listeners set in the Inspector.
        addAction.AddListener(()=>{memoAction();});
        checkEvent.AddListener(()=>{checkTalk();});
    }

    // 左クリックされた時の挙動
    public override void leftClickAction()
    {
        if (memoSO == null){
            Debug.Log("not setting memoSO! "+ this.gameObject.name);
        }
        Debug.Log("MomoObject:" + this.name);
        if(virtualCamera != null){
            MemoUIScript.Instance.setMemo(memoSO,addAction, 
            () => {this.virtualCamera.Priority = 999;}, 
            () => {this.virtualCamera.Priority = 0;},
            this.transform
            );
        }else{
            MemoUIScript.Instance.setMemo(memoSO,addAction, null,null,this.transform);
        }
   }

    public void memoAction()
    {
        // Compares the memo's world Y with 0.012 × the character's height; for example, height 150
        // allows up to 1.8. GameManager.checkObject must be set, via GameManager.check, before
        // addAction fires.
        if(this.gameObject.transform.position.y > GameManager.Instance.checkObject.characterSO.height * 0.012f){
            Debug.Log("Memo Height_NG");
            MyCommands.MyCommandExecuter.Instance.ExecuteTalkCommand("height", true, GameManager.Instance.checkObject.gameObject);
            return;
        }

        // Fails only when weight exceeds power; equal values pass.
        if(memoSO.weight > GameManager.Instance.checkObject.characterSO.power){
            MyCommands.MyCommandExecuter.Instance.ExecuteTalkCommand("weight", true, GameManager.Instance.checkObject.gameObject);
            return;
        }
        checkEvent.Invoke();
    }

    public int memoItemCount(bool checkComplete = false)
    {
        // Passes checkComplete straight to memoSO.
        return memoSO.memoItemCount(checkComplete);
    }

    public void setDone()
    {
        done = true;
    }
    public void checkTalk()
    {
        // An empty talkMessage skips the talk, and the talk runs on the same character used in the
        // checks.
        if(talkMessage !=""){
            MyCommands.MyCommandExecuter.Instance.ExecuteTalkCommand(talkMessage, true, GameManager.Instance.checkObject.gameObject);
        }
    }
}
