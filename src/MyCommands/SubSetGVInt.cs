/*
 * Subcommand that writes into a global int asset: in VALUE mode it either sets the given value or
 * adds it to the current one. INSTANCE_ID mode stores an object's instance ID instead, and does
 * nothing when no object is assigned. It is listed under the global-variable group.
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
    public class SubSetGVInt : SubCommand
    {
        protected enum SetType { VALUE, INSTANCE_ID }
        protected enum CalcType { SET, ADD }

        [SerializeField]

        private GlobalVariableIntScriptableObject intSO;

        [SerializeField]
        private SetType setType;
        [SerializeField]
        private CalcType calcType;

        [SerializeField]
        private int value;

        [SerializeField]
        private UnityEngine.Object targetObject;

        public override Color color {
            get {
                return Color.blue;
            }
        }

        public override IEnumerator Action(GameObject target)
        {
            switch (setType) {
                case SetType.VALUE:
                    switch (calcType) {
                        case CalcType.SET:
                        intSO.setValue(value);
                        break;
                        case CalcType.ADD:
                        // For example current 7 and value -2 store 5; the sum is plain int
                        // arithmetic.
                        intSO.setValue(intSO.value + value);
                        break;
                    }
                break;
                case SetType.INSTANCE_ID:
                if (targetObject != null) {
                    // calcType is ignored here; the ID always replaces the stored value.
                    intSO.setValue(targetObject.GetInstanceID());
                }
                break;
            }
            yield return true;
        }

        protected override string getName() {
            nameString = "SetInt";
            return base.getName();
        }

        // エディタ上で表示される説明
        public override string getDescription()
        {
            // For example "score / VALUE"; with no asset the text starts with " / ".
            descriptionString = (
                intSO != null ? intSO.name : "")
                + " / " + setType.ToString();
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
