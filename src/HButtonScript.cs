/*
 * An unlock button: setHbutton enables it and hides its lock image once the shared win count
 * reaches needWinCount, otherwise locks it, and then plays a scale pop animation.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class HButtonScript : MonoBehaviour
{
    [SerializeField]
    private Button button = default;
    [SerializeField]
    private GameObject lockImage = default;
    [SerializeField]
    private int needWinCount = default;
    [SerializeField]
    private GlobalVariableIntScriptableObject winCountGV = default;
    [SerializeField]
    private TextMeshProUGUI countTMP = default;
    private void Awake() {
        // Shows the required count with at least two digits, e.g. needWinCount 5 gives "x05".
        countTMP.text = "x"+needWinCount.ToString("00");
    }
    public void setHbutton(){
        if(winCountGV != null){
            // A count equal to the requirement unlocks (e.g. 5 of 5); 3 of 5 stays locked. With no
            // winCountGV, the lock state stays as it was.
            if(winCountGV.value >= needWinCount){
                button.interactable = true;
                lockImage.SetActive(false);
            }
            else{
                button.interactable = false;
                lockImage.SetActive(true);
            }
        }

        // The scale animation from (0.8, 0.8) to one runs on every call, whether or not the count
        // check ran.
        Vecter3AnimationScript.Instance.animationVector3(transform,Vecter3AnimationScript.ValueType.Scale,new Vector2(0.8f, 0.8f),Vector2.one,0.2f);
    }
}
