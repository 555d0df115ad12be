/*
 * Positions the hover label. setUI scales a centre-relative screen offset into a width×height
 * half-extent space, shows the text, and adds ajustPosition, pulling the label back near the left
 * or right edge and flipping its vertical offset near the top. resetUI parks the label far off
 * screen.
 */
using UnityEngine;
using TMPro;
public class RaycastUIScript : SingletonMonoBehaviour<RaycastUIScript>
{
    [SerializeField]
    private TextMeshProUGUI tmp =default;

    [SerializeField]
    private Vector3 ajustPosition =default;

    [SerializeField]
    private float width = 640f;
    [SerializeField]
    private float height = 360f;
    [SerializeField]
    private float ajustXPos = 110f;
    [SerializeField]
    private float ajustYPos = 50f;
    public void setUI(Vector3 _position, string _text)
    {
        // 長さを調整する
        var parcent = width / (Screen.width/2);
        _position *= parcent;

        if(tmp != null)
        {
            tmp.text = _text;
            tmp.gameObject.SetActive(true);
        }
        var poss = ajustPosition;
        // Pins the label at the edge: with _position.x 600, the limit is 640 − 110 = 530, so
        // poss.x = −70 and the final x is exactly 530, whatever ajustPosition.x was.
        if(_position.x > width-ajustXPos){
            poss.x = width - ajustXPos - _position.x;
        }else if(_position.x < -width+ajustXPos){
            poss.x = -width+ajustXPos- _position.x;
        }
        // The threshold is height − 1.5 × ajustYPos, 360 − 75 = 285 by default; above it, the
        // vertical offset is inverted so the label moves to the other side of the cursor.
        if(_position.y > height-ajustYPos -ajustYPos/2){
            poss.y = -poss.y;
        }
            
        transform.localPosition = _position+poss;
    }
    public void resetUI()
    {
        // Hides by moving the label off screen instead of deactivating it; the text object stays
        // active.
        this.transform.localPosition = new Vector3(9999f,9999f);
    }
}
