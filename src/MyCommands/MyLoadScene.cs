/*
 * Command that passes sceneName to the loading UI with an empty callback and finishes after one
 * yield; its description names the target scene.
 */
using UnityEngine;
using System.Collections;


namespace MyCommands
{
    public class MyLoadScene : MyCommandBase
    {
        public string sceneName;
        public string afterMessage = "";

        protected override IEnumerator Action(GameObject target)
        {
            LoadUIScript.Instance.loadUI(sceneName, null, null, () => { });
            yield return true;
        }

        protected override string title()
        {
            return "LoadScene";
        }

        public override string customDescription()
        {
            return "To:" + sceneName;
        }

    }
}
