/*
 * Talk command that first waits until the talk UI is idle, then runs its subcommands in order. It
 * shows the text UI before them and hides it after only when one or more is exactly a SubTalk. Its
 * description is just the message text, or empty when null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityExtensions;

namespace MyCommands
{
    // テキストUI
    public class MyTalkCommands : MySubCommands
    {
        public string message = "";

        [SerializeField] bool showBar = true;

        public LocalVariableGameObjectScript variableGameObject;

        public override Color color
        {
            get
            {
                return Color.blue;
            }
        }

        //テキストUI実行
        protected override IEnumerator Action(GameObject target)
        {

            // Polls once per frame, so this command does not start while another conversation
            // still has the UI.
            while (TalkUIScript.Instance.talking)
            {
                yield return null;
            }
            int talkCount = 0;
            foreach (var subcommand in subCommandBases)
            {
                // Exact type match: subclasses of SubTalk are not counted, so a list holding only
                // those runs without showing the UI.
                if (subcommand.GetType() == typeof(SubTalk))
                {
                    talkCount++;
                }
            }

            // An empty list does nothing beyond the idle wait.
            if (subCommandBases.Count > 0)
            {
                if (talkCount > 0)
                {
                    yield return StartCoroutine(TalkUIScript.Instance.showTextUI(showBar));
                }
                foreach (var subcommand in subCommandBases)
                {
                    yield return StartCoroutine(subcommand.Action(target));
                }
                if (talkCount > 0)
                {
                    yield return StartCoroutine(TalkUIScript.Instance.hideTextUI());
                }
            }

            yield return true;
        }

        protected override string title()
        {
            return "会話";
        }

        public override string customDescription()
        {
            customDescriptonString = message ?? "";
            return customDescriptonString;
        }
    }
}
