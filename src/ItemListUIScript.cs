/*
 * Builds the item list from an ItemContentScriptableObject. setItemList destroys the existing
 * buttons, then instantiates one button per entry in itemList as a child of this object. Each
 * button is wired to open ItemDetailUIScript for its own item. Items that aren't possessed still
 * get a button, which setButton hides, and resetItemList later updates counts and visibility
 * without rebuilding.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ItemListUIScript : MonoBehaviour
{
    /// <summary>
    /// ItemListUIScript
    /// リスト形式で所持アイテムを表示する
    /// </summary>
    [SerializeField] ItemContentScriptableObject itemContentSO;
    [SerializeField] ItemListButtonScript prefabButton;
    [SerializeField] List<ItemListButtonScript> buttons;

    [Header("[Debug]")]
    [SerializeField] bool debug;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        setItemList();
    }

    public void setItemList()
    {
        // Without a content asset, the existing buttons are left untouched.
        if (itemContentSO == null) return;

        //初期化
        foreach (ItemListButtonScript b in buttons)
        {
            Destroy(b.gameObject);
        }
        buttons.Clear();

        //所持アイテムをループさせて、インスタンス
        foreach(ItemScriptableObject itemSO in itemContentSO.itemList)
        {
            if (debug)
            {
                Debug.Log("ItemList(possession):" + itemSO.name);
            }
            ItemListButtonScript listButton = Instantiate(prefabButton, this.transform);
            // The lambda captures the foreach variable, which C# makes fresh on each iteration, so
            // each button opens its own item.
            listButton.setButton(itemSO, () => { showDetail(itemSO); });
            buttons.Add(listButton);
        }
    }

    public void resetItemList()
    {
        foreach(ItemListButtonScript b in buttons)
        {
            b.resetButton();
        }
    }

    public void showDetail(ItemScriptableObject itemSO)
    {
        ItemDetailUIScript.Instance.setDetail(itemSO);
    }
}
