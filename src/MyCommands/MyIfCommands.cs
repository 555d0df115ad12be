/*
 * Multi-way branch over the IfCommandsBase entries in subCommandBases: when run it takes the
 * trueCommand of the first entry whose check passes, or falseCommand when none passes, as the next
 * step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MyCommands
{
    /// <summary>
    /// Ifコマンドの複数条件を実装するクラス。
    /// 複数のIfCommandsBaseのサブクラスを使って、条件を追加できないのでこのクラスとそれぞれのサブクラスを書く方式に。
    /// </summary>
    public class MyIfCommands : MySubCommands
    {
        public override Color color
        {
            get { return Color.cyan; }
        }

        public MyCommandBase falseCommand;
        protected override IEnumerator Action(GameObject target)
        {
            checkConditions();
            yield return true;
        }

        protected void checkConditions()
        {
            // falseCommand is set first as the default, so it remains in place when no condition
            // passes.
            this.nextCommand = falseCommand;

            check();
        }

        // 複数条件
        protected virtual bool check()
        {
            // Order matters: with A failing and B and C passing, nextCommand becomes B's
            // trueCommand and C is never checked. The return value is always true and
            // checkConditions ignores it.
            foreach (IfCommandsBase subCommand in subCommandBases)
            {
                if (subCommand.check())
                {
                    this.nextCommand = subCommand.trueCommand;
                    break;
                }

            }

            return true;
        }


        /// <summary>
        /// Entries are matched by Unity instance ID; an ID that matches no entry changes nothing.
        /// </summary>
        public void setNext(int instanceID, MyCommandBase mcb)
        {
            foreach (IfCommandsBase subCommand in subCommandBases)
            {
                if (instanceID == subCommand.GetInstanceID())
                {
                    subCommand.trueCommand = mcb;
                    break;
                }

            }

        }
        public void clearNext(int instanceID)
        {
            foreach (IfCommandsBase subCommand in subCommandBases)
            {
                if (instanceID == subCommand.GetInstanceID())
                {
                    subCommand.trueCommand= null;
                    break;
                }

            }
        }


        protected override string title()
        {
            return ("条件複数");
        }

    }
}
