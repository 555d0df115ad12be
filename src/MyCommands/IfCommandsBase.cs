/*
 * Conditional subcommand base: check fails outright while valid is off, and otherwise returns
 * customCheck, which subclasses override and which passes unconditionally here.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityExtensions;

using MyCommands;
using GameSystem;
namespace MyCommands
{
    [Serializable]
    public class IfCommandsBase : SubCommandBase
    {
        [SerializeField]
        private string subDescription = "条件";

        /// <summary>
        /// Clearing this makes check return false whatever customCheck would say.
        /// </summary>
        [SerializeField] protected bool valid = true;

        public MyCommandBase trueCommand;

        public virtual bool check() {
            if (!valid) return false;
            return customCheck();
        }
        public virtual bool customCheck() {
            return true;
        }
        public override string getDescription() {
            return subDescription;
        }
    }
}
