/*
 * Shows the object when all event conditions pass and hides it otherwise; setActive false inverts
 * this.
 */
using UnityEngine;





public class EventStateAppearScript : EventStateBaseScript
{
    public bool setActive = true;

    protected override void trueAction()
    {
        this.gameObject.SetActive(setActive);

    }
    protected override void falseAction()
    {
        
        this.gameObject.SetActive(!setActive);
    }
}
