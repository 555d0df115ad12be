/*
 * The base for anything LookGameRaycast can target. It holds a display name (plain text, or a
 * string asset used for the CSV lookup), an optional virtual camera for subclasses, and a done
 * flag that makes the raycaster ignore it. Its click and checkActive hooks do nothing here. target
 * moves the effect objects between the "Target" and "Default" layers when targetEffect is on. The
 * required Collider is what the physics ray hits.
 */
using UnityEngine;
using Cinemachine;
using UnityEngine.Events;
using UnityExtensions;

[RequireComponent(typeof(Collider))]
public class RayCastObjectBase : MonoBehaviour
{
    // レイキャストで見たときのオブジェクト名
    [SerializeField]
    protected string objectName;

    // 設定したオブジェクト名をデータベースから引っ張ってくる
    [SerializeField, InspectInline(canEditRemoteTarget = false)]
    protected GlobalVariableStringScriptableObject objectNameSO =default;

    [SerializeField]
    protected CinemachineVirtualCamera virtualCamera;
    public string ObjectName{
        get{return objectName;}
    }
    public GlobalVariableStringScriptableObject ObjectNameSO
    {
        get{return objectNameSO;}
        set{objectNameSO = value;}
    }

    /// <summary>
    /// When true, LookGameRaycast hides the label and skips this object; subclasses set it once
    /// they have been used.
    /// </summary>
    [SerializeField]
	public bool done;

    [SerializeField]
	private bool targetEffect;
    [SerializeField]
	private GameObject[] effectObjects;

    // 左クリックされた時の挙動
    public virtual void leftClickAction()
    {}
    // 右クリックされた時の挙動
    public virtual void rightClickAction()
    {}

    /// <summary>
    /// Empty by default; subclasses re-check persistent state here and set done or hide themselves.
    /// </summary>
    public virtual void checkActive(){}

    /// <summary>
    /// true moves every non-null effect object to "Target", and false moves it to "Default"
    /// whatever its original layer was; with targetEffect off, nothing changes.
    /// </summary>
    public void target(bool _b){
        if(!targetEffect){return;}
        foreach (var g in effectObjects)
        {
            if(g != null){
                if(_b){
                    g.layer = LayerMask.NameToLayer("Target");
                }
                else{
                    Debug.Log("Eff off");
                    g.layer = LayerMask.NameToLayer("Default");
                }
            }
        }
    }
}
