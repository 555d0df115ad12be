/*
 * Shows one of four arrow images on the talk window so that it points toward the speaker.
 */
using UnityEngine;
using UnityEngine.UI;

public class TalkWindowArrowScript : MonoBehaviour
{
    public enum ArrowType
    {
        TOP, DOWN, LEFT, RIGHT, OFF
    }

    [SerializeField]
    private Image t;
    [SerializeField]
    private Image d;
    [SerializeField]
    private Image l;
    [SerializeField]
    private Image r;

    private ArrowType arrowType;

    /// <summary>
    /// Picks TOP when this object sits below its parent's origin and DOWN otherwise; the side
    /// arrows are hidden.
    /// </summary>
    public void setArrow()
    {
        if (transform.localPosition.y < 0)
        { 
            t.gameObject.SetActive(true);
            d.gameObject.SetActive(false);
            l.gameObject.SetActive(false);
            r.gameObject.SetActive(false);
        }
        else
        {
            d.gameObject.SetActive(true);
            t.gameObject.SetActive(false);
            l.gameObject.SetActive(false);
            r.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Each image is shown only when it matches the type; OFF matches none and hides all four.
    /// </summary>
    public void setArrow(ArrowType _arrowType)
    {
        t.gameObject.SetActive(_arrowType == ArrowType.TOP);
        d.gameObject.SetActive(_arrowType == ArrowType.DOWN);
        l.gameObject.SetActive(_arrowType == ArrowType.LEFT);
        r.gameObject.SetActive(_arrowType == ArrowType.RIGHT);
    }
}
