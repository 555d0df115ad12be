/*
 * Command holding an ordered list of subcommands that it runs one after another, each as a
 * coroutine that must finish before the next starts. add appends or inserts at an index, remove
 * deletes the first matching entry if present, and the description reports the list size. Two
 * static copy fields are shared by every instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityExtensions;


namespace MyCommands
{
    /// <summary>
    /// サブコマンドをまとめたコマンド
    /// </summary>
    public class MySubCommands : MyCommandBase
    {
        public static SubCommandBase copySubCommand = null;

        // 実行
        protected override IEnumerator Action(GameObject target)
        {
            foreach (var subcommand in subCommandBases)
            {
                // Started on this component, so the chain stops if this object is disabled or
                // destroyed mid-run.
                yield return StartCoroutine(subcommand.Action(target));
            }
            yield return true;
        }

        // 引数付きのsubcommandを追加
        public void add(SubCommandBase _component)
        {
            subCommandBases.Add(_component);
        }

        public void add(SubCommandBase _component, int _insertIndex)
        {
            // Insert accepts 0 through Count, where Count appends; other indices throw.
            subCommandBases.Insert(_insertIndex, _component);
        }


        // 引数付きのsubcommandを削除
        public void remove(SubCommandBase _component)
        {
            if (subCommandBases.Contains(_component))
            {
                subCommandBases.Remove(_component);
            }
        }

        protected override string title()
        {
            return "コマンド";
        }


        [InspectInline(canEditRemoteTarget = true)]
        [SerializeField]
        public List<SubCommandBase> subCommandBases = new List<SubCommandBase>();
        /// <summary>
        /// Static, so every command in the process shares this one list.
        /// </summary>
        public static List<SubCommandBase> copySubCommands = new List<SubCommandBase>();

        public override string customDescription()
        {
            // For example three subcommands give "Num:3" before the base description is returned.
            customDescriptonString = "Num:" + subCommandBases.Count.ToString();
            return base.customDescription();
        }
    }
}
