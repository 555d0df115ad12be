/*
 * Command that finds every EventStateBaseScript in the scene, inactive ones included, calls action
 * on each and logs both names, then completes. The search is unsorted, so no call order between
 * the scripts can be relied on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MyCommands
{
    public class MyEventStateApply : MyCommandBase
    {
        protected override IEnumerator Action(GameObject target)
        {
            EventStateBaseScript[] objs = GameObject.FindObjectsByType<EventStateBaseScript>(FindObjectsInactive.Include, FindObjectsSortMode.None);
            foreach (var obj in objs)
            {
                Debug.Log(name + ":" + obj.name);
                obj.action();
            }
            yield return true;
        }

        public override string customDescription()
        {
            return ("EventStateApply");
        }

        protected override string title()
        {
            return ("EventApply");
        }
    }
}
