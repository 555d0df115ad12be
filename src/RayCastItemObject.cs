/*
 * A pickup: a left click adds one of itemSO through ItemManager, then checkActive hides the object
 * once itemSO reports possession. Start runs the same check, so items already owned start hidden.
 * With no itemSO, nothing happens.
 */
using UnityEngine;

public class RayCastItemObject : RayCastObjectBase
{
    [SerializeField]
    private ItemScriptableObject itemSO;
    private void Start() {
        if(itemSO == null)
        {
            return;
        }
        checkActive();
    }
    // 左クリックされた時の挙動
    public override void leftClickAction()
    {
        if(itemSO == null)
        {
            return;
        }
        // Adds one per click; if possession stays false afterwards, the object remains and can be
        // clicked again.
        ItemManager.Instance.addItem(itemSO, 1);
        checkActive();
    }

    public override void checkActive()
    {
        if(itemSO == null)
        {
            return;
        }
        if(itemSO.possession){
            this.gameObject.SetActive(false);
        }
    }
    
}
