/*
 * Shows or hides the panel by fading its CanvasGroup. When shown, it refreshes the lock state of
 * every assigned button and writes the current win count to its label.
 */
using UnityEngine;
using MyCommands;
using TMPro;
[RequireComponent(typeof(CanvasGroup))]
public class HpanelScript : MonoBehaviour
{
    private CanvasGroup canvasGroup = default;
    [SerializeField]
    private GlobalVariableIntScriptableObject winCountGV;
    [SerializeField]
    private HButtonScript[] hButtonScripts = default;
    [SerializeField]
    private TextMeshProUGUI countTMP =default;
    private void Awake() {
        // RequireComponent guarantees this CanvasGroup exists.
        canvasGroup = GetComponent<CanvasGroup>();
    }
    public void toggle(bool _b){
        if(_b)
        {       
            // Show fades toward alpha 1 with true as the flag argument; hide below passes 0 and
            // false, and both take 0.5f and QuadOut.
            CanvasGroupFadeScript.Instance.canvasFade(canvasGroup,1,0.5f,true,EasingFloat.EasingType.QuadOut);
            foreach (var h in hButtonScripts)
            {
                h.setHbutton();
            }
            // Formats with at least two digits: 12 gives "x12", 3 gives "x03".
            countTMP.text ="x"+ winCountGV.value.ToString("00");
        }
        else{
            CanvasGroupFadeScript.Instance.canvasFade(canvasGroup,0,0.5f,false,EasingFloat.EasingType.QuadOut);
        }

    }
}
