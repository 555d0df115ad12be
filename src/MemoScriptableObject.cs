/*
 * Defines an asset for one memo: display text, a weight and a list of MemoItem entries. Each entry
 * names an item that can be checked against the memo and the event it triggers. checkItem finds
 * the first entry for the given item and marks it done. It then asks EventManagerScript to
 * activate or complete the linked event. On success it resets EventStateManager and may remove one
 * of the item through ItemManager. memoItemCount gives the number of entries, or the number whose
 * event is not yet complete.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "Memo", menuName = "ScriptableObjects/Memo/memo", order = 1)]
public class MemoScriptableObject : ScriptableObject
{
    //通称
    public string memoName;
    //説明文
    public string description;
    //捜査完了
    public bool done;
    //重さ
    public float weight;
    //メモ
    [Multiline(10)]
    public string memo;
    [Header("Item")]
    [SerializeField] MemoItem[] memoItems;

    // Guid
    [Space(16), ContextMenuItem("Reset", "ResetGuid")]
    public string guid = Guid.NewGuid().ToString();
    // Guidのリセット処理
    private void ResetGuid()
    {
        // Gives the asset a new random GUID; it is run from the Reset entry in the field's context
        // menu.
        guid = Guid.NewGuid().ToString();
    }

    public int memoItemCount(bool checkComplete = false)
    {
        // An entry with no event counts as not complete. So with three entries, one without an
        // event and one whose event is Complete, the result is 2.
        if (checkComplete == false) return memoItems.Length;

        //フラグが立ってないアイテムチェック
        int count = 0;
        foreach (MemoItem item in memoItems)
        {
            if (item.eventSO == null)
            {
                count++;
            }
            else if (item.eventSO.stateType != EventScriptableObject.StateType.Complete)
            {
                count++;
            }
        }
        return count;
    }

    [Serializable]
    public class MemoItem
    {
        public ItemScriptableObject itemSO;
        public bool reduceItem;
        public bool done;
        public string addString;
        public EventScriptableObject eventSO;
        public EventType eventType;
        [Header("Talk")]
        public string talkMessage;
    }
    public enum EventType
    {
        ACTIVE,
        COMPLETE,
    };
    public bool checkItem(ItemScriptableObject itemSO)
    {
        bool item = false;
        foreach (MemoItem i in memoItems)
        {
            if (itemSO == i.itemSO)
            {
                // done is set as soon as the item matches, even if the event call below then fails
                // and false is returned.
                i.done = true;
                item = true;
                if (i.eventSO != null)
                {
                    switch (i.eventType)
                    {
                        case EventType.ACTIVE:
                            if (EventManagerScript.Instance.activeEvent(i.eventSO, i.talkMessage) == true)
                            {
                                checkOK();
                            }
                            else { item = false; }
                            break;

                        case EventType.COMPLETE:
                            if (EventManagerScript.Instance.completeEvent(i.eventSO, i.talkMessage) == true)
                            {
                                checkOK();
                            }
                            else { item = false; }
                            break;
                        default:
                            break;
                    }

                }
                if (item == true)
                {
                    if (i.reduceItem == true)
                    {
                        // Adds -1 to the item's count, taking one away.
                        ItemManager.Instance.addItem(itemSO, -1, true);
                    }
                }
                // Only the first entry that matches the item is handled.
                break;
            }
        }
        return item;
    }

    protected void checkOK()
    {
        //電源を戻す
        EventStateManager.Instance.resetState();
    }
}
