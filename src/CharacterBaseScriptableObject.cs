/*
 * Defines a character asset with display data, a guid, stats held to inspector ranges, and a
 * rating. The rating is not stored here but in a separate float variable asset, so reading or
 * changing it goes through that asset's value, change event and save.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Character", menuName = "ScriptableObjects/Character", order = 1)]
public class CharacterBaseScriptableObject : ScriptableObject, ISerializationCallbackReceiver
{
    public string characterName = "";
    public bool valid = true;
    public bool save = true;
    public Sprite characterSprite;
    public Sprite[] characterFaceSprites;

    [Multiline(4)]
    public string description = "";

    [Space(16f)]
    [ContextMenuItem("Reset", "ResetGuid")]
    public string guid = System.Guid.NewGuid().ToString();

    public void ResetGuid() => guid = System.Guid.NewGuid().ToString();

    [Space(8)]
    [Header("Status")]
    [Range(150, 170)]

    public float height;
    
    [Range(40, 70)]

    public float wight;

    [Range(0, 10)]
    public float power;

    [Range(0, 10)]
    public float intelligence;

    [SerializeField]
    GlobalVariableFloatScriptableObject ratingFloatSO;

    public float rating {
        get { return ratingFloatSO.value; }
     }
    
    const float ratingMax = 5f;

    /// <summary>
    /// Clamps to 0..ratingMax before storing, so a rating of 4.5 plus 1 gives 5 and plus -6 gives
    /// 0; setValue then raises the change event and saves.
    /// </summary>
    public void addRating(float _value)
    {
        ratingFloatSO.setValue(Mathf.Clamp(ratingFloatSO.value + _value,0,ratingMax));
    }

    public void OnAfterDeserialize()
    {
    }

    public void OnBeforeSerialize()
    {
    }



}
