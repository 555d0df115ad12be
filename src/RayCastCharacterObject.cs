/*
 * A clickable character. A left click opens the character UI with addAction and, when a virtual
 * camera is assigned, two callbacks that set its priority to 999 and to 0. setDone marks the
 * object done, so LookGameRaycast stops treating it as a target.
 */
using UnityEngine;
using UnityEngine.Events;
using Cinemachine;
public class RayCastCharacterObject : RayCastObjectBase
{
    [UnityEngine.SerializeField, UnityExtensions.InspectInline(canEditRemoteTarget = true)]
    public CharacterBaseScriptableObject characterSO;
    [SerializeField]
	private UnityEvent addAction;
    public override void leftClickAction()
    {
        // Only logs and goes on; the UI call below passes null as its first argument, so
        // characterSO is not used on this path.
        if (characterSO == null){
            Debug.Log("not setting memoSO! "+ this.gameObject.name);
        }
        if(virtualCamera != null){
            CharacterUIScript.Instance.setCharacter(null,addAction, 
            () => {this.virtualCamera.Priority = 999;}, 
            () => {this.virtualCamera.Priority = 0;}
            );
        }else{
            CharacterUIScript.Instance.setCharacter(null,addAction, null,null);
        }

    }

    public override void rightClickAction()
    {
    }
    /// <summary>
    /// Has the same effect as setting done directly, and can be wired to a UnityEvent.
    /// </summary>
    public void setDone()
    {
        done = true;
    }
}
