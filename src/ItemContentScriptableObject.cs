/*
 * Holds the item assets for save handling. Reset restores initial counts and possession; Save
 * writes each item's guid, possession and count under its guid; Load restores them wherever a
 * saved entry exists. possessionItems filters the list either by the possession flag or by a count
 * above zero. Each override first calls the base version.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityExtensions;

[CreateAssetMenu(fileName = "Data", menuName = "ScriptableObjects/Items/ItemContents", order = 1)]
public class ItemContentScriptableObject : BaseContentScriptableObject
{
    [InspectInline(canEditRemoteTarget = true)]
    [SerializeField]
    public List<ItemScriptableObject> itemList = new List<ItemScriptableObject>();

    /// <summary>
    /// Snapshot written for each item; only possession and num are read back on load.
    /// </summary>
    protected class SaveItem
    {
        public string guid = "";
        public bool possession;
        public int num;

        public SaveItem(string _guid,bool _possession,int _num)
        {
            this.guid = _guid;
            this.possession = _possession;
            this.num = _num;
        }
    }

    public override void Reset()
    {
        base.Reset();

        foreach (ItemScriptableObject itemSO in itemList )
        {
            itemSO.num = itemSO.initialNum;
            itemSO.possession = itemSO.initialPossession;
        }

    }

    public override void Save()
    {
        base.Save();

        foreach (ItemScriptableObject itemSO in itemList)
        {
            SaveItem saveItem = new SaveItem(itemSO.guid, itemSO.possession, itemSO.num);

            MyEasySave<SaveItem>.Save(itemSO.guid, saveItem, "");
        }

    }

    public override void Load()
    {
        base.Load();

        foreach (ItemScriptableObject itemSO in itemList)
        {
            // Items with no saved entry keep the values set at deserialization.
            if (ES3.KeyExists(itemSO.guid)) {

                SaveItem saveItem = MyEasySave<SaveItem>.Load(itemSO.guid, "");

                itemSO.num = saveItem.num;
                itemSO.possession = saveItem.possession;

            }
        }
    }

    /// <summary>
    /// The two modes can differ. Possession stays true when a count drops to zero through
    /// ItemScriptableObject.add without _changePossession, so such an item appears when counted is
    /// false but not when it is true.
    /// </summary>
    public List<ItemScriptableObject> possessionItems(bool counted = false)
    {

        List<ItemScriptableObject> resultItems = new List<ItemScriptableObject>();

        foreach (ItemScriptableObject itemSO in itemList)
        {
            if (counted)
            {
                if (itemSO.num > 0)
                {
                    resultItems.Add(itemSO);
                }
  

            } else
            {
                if ( itemSO.possession)
                {
                    resultItems.Add(itemSO);
                }
            }
        }

        return resultItems;

    }


}
