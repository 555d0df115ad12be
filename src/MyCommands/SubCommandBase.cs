/*
 * Base component for every subcommand. Action is a coroutine that by default finishes after one
 * step. The editor name and description come from nameString and descriptionString, which
 * subclasses fill in before calling the base getters or replace by overriding them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityExtensions;

using MyCommands;
using GameSystem;
namespace MyCommands
{
    /// <summary>
    /// 最も基本的なサブコマンド
    /// </summary>
    [Serializable]
    public class SubCommandBase : MonoBehaviour
    {
        // エディタ展開用フラグ
        [HideInInspector]
        public bool fold = true;

        // コマンド実行時に動く処理
        public virtual IEnumerator Action(GameObject target)
        {
            // Yielding a plain value makes Unity resume next frame, so even this no-op takes one
            // frame when run via StartCoroutine.
            yield return true;
        }

        // コマンドの説明
        protected string descriptionString = "Command";
        protected string nameString = "Name";

        // エディタ上での色
        [HideInInspector]
        public virtual Color color
        {
            get { return Color.gray; }
        }

        // 説明を返す
        public virtual string getDescription()
        {
            return descriptionString;
        }

        public string description
        {
            get { return getDescription(); }
        }

        public string commandName
        {
            get { return getName(); }
        }

        protected virtual string getName()
        {
            return nameString;
        }

        // MyCommandCanvasScriptの方でコマンドを探索するときのグループ名
        public static string getGroup()
        {
            // Static, so the type named at the call decides the result; the global-variable
            // setters hide it with new.
            return "BaseGroup";
        }
        [HideInInspector]
        public bool runtime;

    }
}
