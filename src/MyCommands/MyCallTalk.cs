/*
 * Command that finds a talk command by its message text and runs that talk's chain to its end
 * before control returns here. When targetObject is set the search covers only that GameObject's
 * components; otherwise it covers every active MyTalkCommands in the scene. The first match wins,
 * and each command in the talk chain is executed with the same target by following nextCommand
 * links.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace MyCommands
{
    public class MyCallTalk : MyCommandBase
    {
        public override Color color
        {
            get { return Color.yellow; }
        }

        [SerializeField]
        public GameObject targetObject;
        [SerializeField]
        public string message;
        MyCommandBase tempCommand;

        protected override IEnumerator Action(GameObject target)
        {
            // An empty message ends the command at once with nothing run.
            if (message == "")
            {
                yield break;
            }
            List<MyTalkCommands> commands = new List<MyTalkCommands>();

            // 先に対象が指定されていれば、その中のMyTalkCommandsを探す
            if (targetObject != null)
            {
                commands.AddRange(targetObject.GetComponents<MyTalkCommands>());
                foreach (MyTalkCommands command in commands)
                {
                    if (command.message == message)
                    {
                        tempCommand = command;
                        Debug.Log("ct1:" + tempCommand.name);
                        break;
                    }
                }
            }
            else
            {
                // 対象が指定されていなければ、シーン内のMyTalkCommandsをすべて探す
                commands.AddRange(FindObjectsByType<MyTalkCommands>(FindObjectsInactive.Exclude, FindObjectsSortMode.None));

                foreach (MyTalkCommands command in commands)
                {
                    if (command.message == message)
                    {
                        tempCommand = command;
                        Debug.Log("ct2:" + tempCommand.name);

                        break;
                    }
                }
            }
            // When nothing matches, nothing runs and the outer chain continues with this command's
            // own nextCommand.
            if (tempCommand == null)
            {
                yield break;
            }

            do
            {
                Debug.Log("ct:" + tempCommand.name);

                yield return StartCoroutine(tempCommand.Execute(target));
                // Reading nextCommand only after Execute lets branching commands inside the talk
                // chain choose the path; the loop ends at a command with no successor, which
                // leaves tempCommand null.
                tempCommand = tempCommand.nextCommand;
            } while (tempCommand != null);
            yield return true;
        }
        public override string customDescription()
        {
            return (message ?? "");
        }

        protected override string title()
        {
            return ("会話呼び出し");
        }
    }
}
