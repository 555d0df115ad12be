/*
 * Two-way branch: when run it evaluates check and sets nextCommand to trueCommand or falseCommand,
 * which the running loop then follows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MyCommands
{
    /// <summary>
    /// Ifコマンドの基底クラス。
    /// 直接使わず、他のコマンドを継承して作成することが前提。
    /// </summary>
    public class MyIfBase : MyCommandBase
    {
        public MyCommandBase trueCommand;
        public MyCommandBase falseCommand;

        protected override IEnumerator Action(GameObject target)
        {
            // The branch must be chosen inside Action, because the caller reads nextCommand only
            // after Execute ends.
            checkConditions();
            yield return true;
        }

        protected void checkConditions()
        {
            if (check())
            {
                this.nextCommand = trueCommand;
            }
            else
            {
                this.nextCommand = falseCommand;
            }
        }

        // 実際の条件チェックは派生クラスで実装する。
        protected virtual bool check()
        {
            return true;
        }
        /// <summary>
        /// Clearing drops both branch targets as well as the current successor.
        /// </summary>
        public override void clearNext()
        {
            base.clearNext();
            trueCommand = null;
            falseCommand = null;
        }
        /// <summary>
        /// Overload that wires one branch: true sets trueCommand and false sets falseCommand;
        /// nextCommand stays as it is until the next run.
        /// </summary>
        public virtual void setNext(MyCommandBase myCommandBase, bool b)
        {
            if (b)
            {
                trueCommand = myCommandBase;
            }
            else
            {
                falseCommand = myCommandBase;
            }
        }

    }
}
