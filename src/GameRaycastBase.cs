/*
 * Each frame casts a ray from the mouse through targetCamera, or Camera.main when none is set, up
 * to maxDistance. On a hit it calls clickLeftButton or clickRightButton if that button went down
 * this frame, then calls hitRay. On a miss or while disabled it calls hitReset, and a miss also
 * restores the default cursor. Subclasses override these empty virtual hooks; hitFlag and
 * tempObject are shared state that hitReset clears. IsUGUIHit is a separate static helper that
 * checks for UI under a screen point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class GameRaycastBase : MonoBehaviour
{
    /// <summary>
    /// In world units; anything farther along the ray counts as a miss.
    /// </summary>
    public float maxDistance = 2f; // Rayの最大距離 

    protected bool hitFlag = false;

    [SerializeField]
	protected bool rayCastEnable = true;

    [SerializeField]
    protected bool logFlag = false;

    protected GameObject tempObject = default;
    public bool debug = false;
    [SerializeField]
	protected Camera targetCamera;
    /// <summary>
    /// rayCast(false) stops all hit handling; Update then calls hitReset every frame until it is
    /// turned back on.
    /// </summary>
    public void rayCast(bool b){
        rayCastEnable = b;
    }
    private void Update()
    {
        Ray ray;
        if (targetCamera != null){
            ray = targetCamera.ScreenPointToRay(Input.mousePosition);

        }else{
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        }
        if(rayCastEnable){
            // マウスの位置からRayを飛ばす

            RaycastHit hit;
            if (Physics.Raycast(ray, out hit , maxDistance))
            {
                // 特定のオブジェクトにRayが当たった場合の処理
                if(logFlag){Debug.Log("Raycast hit:" + hit.collider.gameObject.name);}
                // Left wins when both buttons go down in the same frame. The click hooks run
                // before hitRay, so a click sees whatever state the previous frame's hitRay left
                // behind.
                if(Input.GetMouseButtonDown(0))
                {
                    clickLeftButton(hit, Input.mousePosition);
                }
                else if(Input.GetMouseButtonDown(1))
                {
                    clickRightButton(hit, Input.mousePosition);
                }
                hitRay(hit, Input.mousePosition);
            }
            else
            {
                if(debug){Debug.Log("[debug]Raycast noHit0");}
                hitReset();
                // The cursor is reset only on a miss; while raycasting is disabled it is left as
                // it is.
                Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            }
        }
        else{
            hitReset();
        }
    }
    // 左クリックされた時の挙動
    protected virtual void clickLeftButton(RaycastHit hit, Vector3 mousePosition)
    {
    }
    // 右クリックされた時の挙動
    protected virtual void clickRightButton(RaycastHit hit, Vector3 mousePosition)
    {
    }
    // Rayが当たったとき毎度処理される
    protected virtual void hitRay(RaycastHit hit, Vector3 mousePosition)
    {
    }
    // Rayが当たらなくなった場合の処理
    protected virtual void hitReset()
    {
        // Clears tempObject only when hitFlag was set, so repeated resets while nothing is hit do
        // nothing here.
        if (hitFlag)
        {
            hitFlag = false;
            tempObject = null;
        }
    }
    public static bool IsUGUIHit(Vector3 _scrPos)
    {
        PointerEventData pointer = new PointerEventData(EventSystem.current);
        pointer.position = _scrPos;
        List<RaycastResult> RaycastResult = new List<RaycastResult>();
        // Queries every raycaster of the current EventSystem; returns true if any result is on the
        // layer named "UI", and false when there are no results.
        EventSystem.current.RaycastAll(pointer, RaycastResult);

        foreach (RaycastResult ray in RaycastResult)
        {
            if (ray.gameObject.layer.Equals(LayerMask.NameToLayer("UI")))
            {
                return true;
            }
        }
        return false;
    }
}
