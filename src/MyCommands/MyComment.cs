/*
 * Command that does nothing when run; it only holds a comment text that can be read in the chain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MyCommands
{
    public class MyComment : MyCommandBase
    {
        public string comment;
        protected override IEnumerator Action(GameObject target)
        {
            yield return true;
        }
    }
}
