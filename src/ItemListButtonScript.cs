/*
 * Fills one list button from an item asset: icon, localized name, count and click handler. The
 * button is shown only while the item is possessed, and resetButton refreshes just the count and
 * visibility on a button already set up.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ItemListButtonScript : MonoBehaviour
{
    /// <summary>
    /// ItemListButtonScript
    /// アイテム用のボタンのスクリプト
    /// </summary>
    [SerializeField] private Button button;
    [SerializeField] private Image iconImage;
    [SerializeField] private TextMeshProUGUI itemNameTMP;
    [SerializeField] private TextMeshProUGUI itemNumTMP;
    protected ItemScriptableObject itemSO;

    public void setButton(ItemScriptableObject _itemSO, UnityEngine.Events.UnityAction unityAction)
    {
        itemSO = _itemSO;

        //アイコン画像
        if (itemSO.sprite != null)
        {
            iconImage.sprite = itemSO.sprite;
        }

        //アイテム名
        string str = itemSO.ItemName;
        // The localized name is looked up with an empty default and replaces ItemName only when it
        // is not empty.
        if (CSVImporter.Instance.getValue(itemSO.guid, 0, "") != "")
        {
            str = CSVImporter.Instance.getValue(itemSO.guid, 0, "");
        }
        if (itemNameTMP != null)
        {
            itemNameTMP.text = str;
        }

        //アイテム番号
        if (itemNumTMP != null)
        {
            itemNumTMP.text = itemSO.num.ToString();
        }

        // AddListener keeps the listeners already attached, so each call adds one more handler to
        // the button.
        button.onClick.AddListener(unityAction);
        button.gameObject.SetActive(itemSO.possession);
    }

    public void resetButton()
    {
        //アイテム番号
        if (itemNumTMP != null)
        {
            itemNumTMP.text = itemSO.num.ToString();
        }
        // Reads possession again so a button hides once the item is no longer held.
        button.gameObject.SetActive(itemSO.possession);
    }
}
