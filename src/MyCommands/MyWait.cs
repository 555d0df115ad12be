/*
 * Command that logs and pauses its coroutine for waitTime seconds, and describes itself as, for
 * example, "Wait(Sec):1.5".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MyCommands
{
    //処理待ち
    public class MyWait : MyCommandBase
    {
        public float waitTime = 0f;

        //待機実行
        protected override IEnumerator Action(GameObject target)
        {
            Debug.Log("wait");
            // Uses scaled time, so the pause stretches or shrinks with Time.timeScale.
            yield return new WaitForSeconds(waitTime);
            yield return true;
        }

        public override string customDescription()
        {
            return "Wait(Sec):" + waitTime.ToString();
        }
    }
}
