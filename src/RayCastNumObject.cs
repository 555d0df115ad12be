/*
 * Opens the number UI with the expected answers in anss (three slots by default) and addAction,
 * plus camera-priority callbacks (999 and 0) when a virtual camera is assigned.
 */
using UnityEngine;
using Cinemachine;
using UnityEngine.Events;

public class RayCastNumObject : RayCastObjectBase
{
    [SerializeField]
    private int[] anss = new int[3];
    [SerializeField]
	private UnityEvent addAction;
    public override void leftClickAction()
    {
        if(virtualCamera != null){
            NumberUIScript.Instance.setNum(anss,addAction, 
            () => {this.virtualCamera.Priority = 999;}, 
            () => {this.virtualCamera.Priority = 0;}
            );
        }else{
            NumberUIScript.Instance.setNum(anss,addAction, null ,null);
        }
    }
}
