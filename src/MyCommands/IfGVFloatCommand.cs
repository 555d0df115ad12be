/*
 * Condition comparing a global float variable, as the left side, against a right side chosen by
 * checkType: the fixed integer value, another global float asset, or a Unity object's instance ID.
 * The configured inequality sign decides the comparison.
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
    public class IfGVFloatCommand : IfCommandsBase
    {
        [Header("GlobalVariable")]
        [SerializeField]
        private GlobalVariableFloatScriptableObject floatSO;

        protected enum CheckType { VALUE, GLOVAL_VALUE, INSTANCE_ID }
        [SerializeField]
        private CheckType checkType;
        [SerializeField]
        private MyCheck.InequalitySign inequalitySign;
        /// <summary>
        /// Serialized as int even though the left operand is float; read only in VALUE mode.
        /// </summary>
        [SerializeField] private int value;

        [SerializeField]
        private GlobalVariableFloatScriptableObject valueSO;
        [SerializeField]
        private UnityEngine.Object targetObject;

        public override bool customCheck() {
            // Starts false, so in GLOVAL_VALUE or INSTANCE_ID mode a missing valueSO or
            // targetObject makes the check fail rather than compare.
            bool result = false;
            switch (checkType) {
                case CheckType.VALUE:
                    result = MyCheck.checkValue(
                        floatSO.value, value, inequalitySign);
                break;
                case CheckType.GLOVAL_VALUE:
                if (valueSO != null) {
                    result = MyCheck.checkValue(
                        floatSO.value, valueSO.value, inequalitySign);
                }
                break;
                case CheckType.INSTANCE_ID:
                if (targetObject != null) {
                    
                    // Instance IDs identify objects only within the current session, so this can
                    // match only a value stored during the same run.
                    result = MyCheck.checkValue(
                        floatSO.value, targetObject.GetInstanceID(), inequalitySign);
                }
                break;
            }
            
            return result;
        }

        protected override string getName() {
            return "GV(float)";
        }


    }
}
