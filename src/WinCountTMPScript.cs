/*
 * Writes the win count as "x" plus at least two digits each time the object is enabled, or when
 * setWincount is called. It does nothing while either reference is unassigned.
 */
using UnityEngine;
using TMPro;
public class WinCountTMPScript : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI winCountTMP = default;
    [SerializeField]
    private GlobalVariableIntScriptableObject countGV = default;
    private void OnEnable(){
        setWincount();
    }
    public void setWincount()
    {
        if(winCountTMP != null && countGV != null){
            // For example, 7 gives "x07" and 123 gives "x123".
            winCountTMP.text = "x"+ countGV.value.ToString("00");
        }
    }
}
