/*
 * Subcommand that writes a fixed boolean into a global boolean asset, grouped under the
 * global-variable group.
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
    [Serializable]
    public class SubSetGVBool : SubCommand
    {
        protected enum SetType { VALUE, INSTANCE_ID }

        [SerializeField]

        private GlobalVariableBoolScriptableObject boolSO;

        [SerializeField]
        private bool value;

        public override Color color {
            get {
                return Color.blue;
            }
        }

        public override IEnumerator Action(GameObject target)
        {
            // Unlike the description, this does not test boolSO for null.
            boolSO.setValue(value);
            yield return true;
        }

        protected override string getName() {
            nameString = "SetBool";
            return base.getName();
        }

        // エディタ上で表示される説明
        public override string getDescription()
        {
            if (boolSO != null) {
                descriptionString = boolSO.name + ":" + value.ToString();
            }
            return base.getDescription();
        }
		/// <summary>
		/// Hides the base static group so lookups by this type see the global-variable group.
		/// </summary>
		public static new string getGroup() {
			return "GlovalVariable";
		}
    }
}
