/*
 * Keeps one item from a shared item list in hand by spawning its prefab under this object.
 * holdItem drops a held item whose count has reached zero, and otherwise picks the first listed
 * item with a positive count when nothing is held. changeItem cycles to the next held-able item in
 * list order, wrapping around. Both go through setItemSO, which keeps nowItemSO and the spawned
 * nowObject in step.
 */
using TMPro;
using UnityEngine;

public class ItemHoldScript : SingletonMonoBehaviour<ItemHoldScript>
{
    [SerializeField]
    private ItemContentScriptableObject itemContentSO;
    [SerializeField]
    public ItemScriptableObject nowItemSO=null;
    [SerializeField]
    private GameObject nowObject=null;

    /// <summary>
    /// 持っているアイテムを取得する
    /// </summary>
    public void holdItem()
    {
        //コンテンツがなかったら無視
        if (itemContentSO == null) { return; }

        //持っている物が無効なら削除
        if (nowItemSO != null && nowItemSO.num <= 0)
        {
            // Clearing the item here lets the search below pick a replacement in the same call.
            nowItemSO = null;
            Destroy(nowObject);
        }

        //持っていたら何もしない
        if (nowItemSO != null) { }
        //なければ検索して持つ
        else
        {
            foreach (ItemScriptableObject _iso in itemContentSO.itemList)
            {
                //アイテム所持数が0以下なら無視
                //持つ
                if (_iso.num > 0)
                {
                    setItemSO(_iso);
                    return;
                }
            }
        }
    }


    /// <summary>
    /// ボタンから呼ばれるイベント
    /// 持つものを切り替える
    /// 次のIDを持つ。
    /// </summary>
    public void changeItem()
    {
        Debug.Log("changeItem");
        // Becomes true once the loop passes the held item, splitting candidates into before and
        // after it.
        bool _hitflg = false;
        ItemScriptableObject _firstItemSO=null;
        ItemScriptableObject _lateItemSO=null;

        // コンテンツがなければ無視
        if (itemContentSO == null) { return; }

        //持っていないならリストの先頭から探して持つ
        if (nowItemSO == null)
        {
            foreach (ItemScriptableObject _iso in itemContentSO.itemList)
            {
                //アイテム所持数が0以下なら無視
                if (_iso.num > 0)
                {
                    setItemSO(_iso);
                    return;
                }
            }
        }
        else
        {
            // アイテムリストの数だけループ
            foreach (ItemScriptableObject _iso in itemContentSO.itemList)
            {
                Debug.Log("changeItem2");
                // 現在持っているアイテムなら無視
                if (_iso != nowItemSO)
                {
                    Debug.Log("hitItem:" + _iso.name + "/" + _iso.num);
                    // アイテム所持数が0以下なら無視
                    if (_iso.num > 0)
                    {
                        //リストの先頭なら記録
                        if (_firstItemSO == null && !_hitflg)
                        {
                            Debug.Log("changeItem3");
                            _firstItemSO = _iso;
                        }
                        //後から登場したら記録
                        if (_lateItemSO == null && _hitflg)
                        {
                            Debug.Log("changeItem4");
                            _lateItemSO = _iso;
                        }
                    }
                }
                else
                {
                    _hitflg = true;
                }
            }
            // For counts [A:0, B:2, C:1, D:3] while holding C, late is D; while holding D, there
            // is no late, so first (B) is used.
            if (_lateItemSO != null)
            {
                Debug.Log("late:" + _lateItemSO.ItemName);
                //アイテムを持ち替え
                setItemSO(_lateItemSO);
                return;
            }
            // When no other item has a positive count, the current one stays held.
            if (_firstItemSO != null)
            {
                Debug.Log("first:" + _firstItemSO.ItemName);
                //アイテムを持ち替え
                setItemSO(_firstItemSO);
            }
        }
    }

    /// <summary>
    /// 実際に持つ処理
    /// </summary>
    /// <param name="_itemSO"></param>
    protected void setItemSO(ItemScriptableObject _itemSO)
    {
        // The old instance is destroyed before spawning so only one held object exists.
        if (nowObject != null) { Destroy(nowObject); }
        // The new prefab instance is parented to this transform, so it follows the holder.
        nowItemSO = _itemSO;

        //プレハブから実態をつくる
        nowObject = Instantiate(_itemSO.prefabObject, transform);
    }

    /// <summary>
    /// 使ったときに呼ばれるイベント
    /// </summary>
    public void useItem()
    {
    }
}
