/*
 * Condition that passes when a global boolean asset's current value equals the configured expected
 * value.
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
    public class IfGVBoolCommand : IfCommandsBase
    {
        [Header("[GlobalVariable]")]
        [SerializeField]
        private GlobalVariableBoolScriptableObject boolSO;
        [SerializeField] bool value = true;

        public override bool customCheck() {
            // With value left at its default true, this passes only while the global flag is set.
            return boolSO.value == value;
        }

        protected override string getName() {
            return "GV(bool)";
        }


    }
}
