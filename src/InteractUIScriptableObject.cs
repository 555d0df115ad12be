/*
 * Holds the colour, icon and text for an interaction prompt, plus widths computed from the text.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Interact", menuName = "ScriptableObjects/InteractUI", order = 1)]
public class InteractUIScriptableObject : ScriptableObject
{

    [SerializeField]
    public Color color;

    [SerializeField]
    public Sprite iconSprite;

    [SerializeField]
    public string text;

    [SerializeField]
    public int textWidth;

    [SerializeField]
    public int UIWidth;

    const int constTextWidth = 30;
    const int constWidth = 60;


    /// <summary>
    /// With a 4-character text, textWidth becomes 120 and UIWidth becomes 180.
    /// </summary>
    [ContextMenu("SetWidth")]
    void SetWidth()
    {
        textWidth = text.Length * constTextWidth;
        UIWidth = textWidth + constWidth;
    }

}
