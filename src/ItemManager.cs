/*
 * Persistent singleton through which item counts change. addItem applies the change and records it
 * as the latest gain for ItemGetUIScript. It also plays a sound for non-negative amounts, saves
 * and raises the get event.
 */
using UnityEngine;

public class ItemManager : SingletonMonoBehaviour<ItemManager>
{
    protected override bool dontDestroy => true;
    [Header("GetEvent")]
    [SerializeField]
    GameEvent gameEvent;

    [Header("Audio")]
    [SerializeField]
    AudioClip itemGetClip;

    [SerializeField]
    float volume = 1f;

    [Header("getItemData")]
    [SerializeField]
    public ItemScriptableObject getItemSO;

    [SerializeField]
    public int getItemNum;

    public void addItem(ItemScriptableObject itemSO,int num,bool save=true)
    {
        itemSO.add(num);

        getItemSO = itemSO;
        getItemNum = num;

        if (num >= 0 && itemGetClip != null)
        {
            AudioManager.Instance.playSE(itemGetClip, volume);
        }

        if (save)
        {
            SaveManager.Instance.save();
        }

        if (gameEvent != null)
        {
            gameEvent.Raise();
        }

    }

    /// <summary>
    /// Returns false without changing anything when _from holds fewer than _fromNum. With _all it
    /// trades as many whole batches as fit: 7 held with _fromNum 2 and _toNum 3 removes 6 and adds
    /// 9. Each addItem call saves and raises the event, and the last recorded gain is the _to item.
    /// </summary>
    public bool tradeItem(ItemScriptableObject _from , ItemScriptableObject _to , int _fromNum = 1 , int _toNum = 1,bool _all = false)
    {
        
        if ( _from.num < _fromNum ) { 
            return false;
        }


        if ( _all)
        {
            int nowNum = _from.num / _fromNum;

            ItemManager.Instance.addItem(_from, -_fromNum * nowNum);
            ItemManager.Instance.addItem(_to, _toNum * nowNum);

        } else
        {
            ItemManager.Instance.addItem(_from, -_fromNum);
            ItemManager.Instance.addItem(_to, _toNum);
        }

        return true;
    }


}
