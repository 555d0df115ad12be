/*
 * At Start, swaps the attached text for the translation found by the string asset's guid, placing
 * frontString before it and backString after it.
 */
using UnityEngine;
using TMPro;

[RequireComponent(typeof(TextMeshProUGUI))]
public class TMPTranslation : MonoBehaviour
{
    [SerializeField]
    private GlobalVariableStringScriptableObject stringSO;
    
    [SerializeField]
    private string frontString;
    [SerializeField]
    private string backString;

    protected TextMeshProUGUI textMeshProUGUI;

    private void Awake()
    {
        textMeshProUGUI = GetComponent<TextMeshProUGUI>();
    }

    private void Start()
    {
        if (stringSO == null) { return; }
        // guidで翻訳後の文章を取得
        string _changeWord = CSVImporter.Instance.getValue(stringSO.guid);
        // An empty result leaves the text as authored, whether from a missing guid, disabled
        // importer or empty cell.
        if (_changeWord != "")//取得できたら置き換え
        {
            textMeshProUGUI.text = frontString + _changeWord + backString;
        }
    }
}
