/*
 * Defines an item asset with display data, a price, and a runtime count and possession flag. Each
 * deserialization resets name, description, possession and count from their initial fields. add
 * changes the count within 0..999.
 */
using UnityEngine;


/// <summary>
/// ScriptableObjecisttを利用してデータを管理する
/// </summary>
/// 

[CreateAssetMenu(fileName = "Data", menuName = "ScriptableObjects/Items/Item", order = 1)]
public class ItemScriptableObject : ScriptableObject, ISerializationCallbackReceiver
{
    // ここに扱いたいデータを定義する


    public enum ItemType
    {
        DEFAULT, 
        WOOD,
        STONE,
        FRUITS,
        NONE,
        KEY,
        TOY,
        NOTE,
        CHOCOLATE,
    }

    public ItemType itemType;

    [Header("Item Settings")]
    public string initialItemName = "";
    public string ItemName = "";
    public Sprite sprite;
    public bool valid = true;

    [Multiline(2)]
    public string initialDescription = "";

    [Multiline(2)]
    public string description = "";

    [Space(16f)]
    [ContextMenuItem("Reset", "ResetGuid")]
    public string guid = System.Guid.NewGuid().ToString();

    void ResetGuid() => guid = System.Guid.NewGuid().ToString();

    public GameObject prefabObject;

    public bool  canSell;

    [Range(0, 10000)]
    public int price;

    public bool initialPossession;

    /// <summary>
    /// Not serialized; it is set from initialPossession on deserialization and from saved data on
    /// load.
    /// </summary>
    [System.NonSerialized]
    public bool possession;

    [Range(0, 999)]
    public int initialNum;

    public int num;


    public float healValue ;
    
    

    public void OnAfterDeserialize()
    {
        ItemName = initialItemName;
        description = initialDescription;

        possession = initialPossession;
        num = initialNum;
    }

    public void OnBeforeSerialize() {  }


    public void add(int _num, bool _changePossession = false)
    {

        // The count is clamped, so 998 + 5 gives 999 and 3 - 5 gives 0. Any positive count marks
        // the item possessed, but possession is only cleared when _changePossession is set and the
        // count is zero.
        num = Mathf.Clamp(num + _num, 0, 999);

        if (num > 0)
        {
            possession = true;
        }

        if (_changePossession && num <= 0 ) {

            possession = false;
        }

    }


}
