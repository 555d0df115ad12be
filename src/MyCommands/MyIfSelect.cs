/*
 * Branch chosen by the player. Action shows two options through the selection UI and yields each
 * frame until one callback runs. selectTrue or selectFalse points nextCommand at the matching
 * branch and sets select, which ends the wait; the executer then follows that nextCommand.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

namespace MyCommands
{
    public class MyIfSelect : MyIfBase
    {
        [Header("Check")]
        [SerializeField] private  string trueString;
        [SerializeField] private string falseString;
        protected bool select = false;

        protected override IEnumerator Action(GameObject target)
        {
            select = false;
            SelectControlUIScript.Instance.setSelect(falseString, () => selectFalse(), trueString, () => selectTrue());

            while (!select)
            {
                yield return true;
            }
            yield return true;
        }
        public void selectFalse()
        {
            nextCommand = falseCommand;
            select = true;
        }
        public void selectTrue()
        {
            nextCommand = trueCommand;
            select = true;
        }


        public override string customDescription()
        {
            return "Type:";
        }
        protected override string title()
        {
            return "選択";
        }
    }
}
