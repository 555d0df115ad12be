/*
 * Handles hover and click for raycast targets. While the ray stays on an object with a
 * RayCastObjectBase component, it shows that object's display name in the RaycastUIScript label at
 * the mouse, and a left click calls that object's leftClickAction. The name comes from the CSV
 * table by the name asset's guid when that gives a non-empty string, and otherwise from
 * objectName. Objects marked done, and colliders without the component, hide the label.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LookGameRaycast : GameRaycastBase
{
    // レイキャストで取得したオブジェクトはRayCastObjectBaseを継承している 
    private RayCastObjectBase targetObject;
    private string objectName;
    protected override void hitRay(RaycastHit hit, Vector3 mousePosition)
    {
        // Makes the mouse position relative to the screen centre; on a 1920×1080 screen, mouse
        // (1200, 540) becomes (240, 0).
        float width = Screen.width/2;
        float height = Screen.height/2;
        // すでに最後に見たオブジェクトであれば UIだけ動かす
        if (hit.collider.gameObject == targetObject?.gameObject)
        {
            // If the object is the same as the last one, only the label moves and the name lookup
            // is skipped.
            RaycastUIScript.Instance.setUI(mousePosition-new Vector3(width, height), objectName);
        }
        else
        {
            // HitしたオブジェクトがRayCastObjectBaseクラスを継承しているかどうか判断する
            if (hit.collider.gameObject.TryGetComponent(out targetObject))
            {
                // Objects marked done clear the target and hide the label, so they are never
                // picked.
                if(targetObject.done){
                    hitReset();
                    return;
                }
                objectName = targetObject.ObjectName;
                // データベースにセットされていたらデータベースから名前を引っ張る
                if(targetObject.ObjectNameSO != null)
                {
                    // Reads column 0 of the row for this guid; an empty result keeps the plain
                    // objectName.
                    var str =  CSVImporter.Instance.getValue(targetObject.ObjectNameSO.guid,0);
                    if(str != "")
                    {
                        objectName = str;
                    }
                }

                RaycastUIScript.Instance.setUI(mousePosition-new Vector3(width, height), objectName);
            }else{
                // A failed TryGetComponent leaves targetObject null, so the next hit repeats the
                // lookup.
                hitReset();
            }
        }
    }

    // Rayが衝突したオブジェクトが無くなった場合の処理
    protected override void hitReset()
    {
        // Moves the label off screen and forgets the target; the base call then clears hitFlag and
        // tempObject.
        RaycastUIScript.Instance.resetUI();
        targetObject = null;
        base.hitReset();
    }

    // 左クリックされた時の挙動
    protected override void clickLeftButton(RaycastHit hit, Vector3 mousePosition)
    {
        // Because Update calls this before hitRay, the click acts on the object remembered from
        // the previous frame's hover.
        if(targetObject != null){
            targetObject.leftClickAction();
        }
    }
}
