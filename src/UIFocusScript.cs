/*
 * Scales a UI element to (scale, scale, 1) when the pointer enters and back to (1, 1, 1) when it
 * leaves, animated from its current scale over duration through the Vecter3AnimationScript
 * instance.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/*
 * マウスが乗ったら拡大する
 */
public class UIFocusScript : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField]
    private float scale = 1.05f;
    [SerializeField]
    private float duration = 0.1f;

    public void OnPointerEnter(PointerEventData eventData)
    {
        mouseEnter();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        mouseExit();
    }

    public void mouseEnter()
    {
        Vecter3AnimationScript.Instance.animationVector3(transform, Vecter3AnimationScript.ValueType.Scale, transform.localScale, new Vector3(scale, scale, 1f), duration);
    }

    public void mouseExit()
    {
        Vecter3AnimationScript.Instance.animationVector3(transform, Vecter3AnimationScript.ValueType.Scale, transform.localScale, new Vector3(1f, 1f, 1f), duration);
    }

    private void OnEnable()
    {
        // Each time the element is enabled, it animates back to normal size from whatever scale it
        // kept.
        mouseExit();
    }
}
