/*
 * Sets the CanvasGroup alpha to trueValue or falseValue depending on whether the event conditions
 * pass.
 */
using UnityEngine;



[RequireComponent(typeof(CanvasGroup))]
public class EventStateCanvasGroupScript : EventStateBaseScript
{

    [SerializeField]
    float trueValue = 1f;
    [SerializeField]
    float falseValue = 0.1f;

    CanvasGroup canvasGroup;

    public override bool action()
    {
        // Fetched on the first action call, before base.action reaches the hooks that use it.
        if (canvasGroup == null)

        {
            canvasGroup = this.GetComponent<CanvasGroup>();
        }

        return base.action();
    }

    protected override void trueAction()
    {
        canvasGroup.alpha = trueValue;
    }

    protected override void falseAction()
    {
        canvasGroup.alpha = falseValue;
    }
}
