/*
 * Condition that passes only when the event checks all report the configured state under the given
 * inequality sign; checks with no event asset are skipped.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityExtensions;

using MyCommands;
using GameSystem;
using Cinemachine;
namespace MyCommands
{
    [Serializable]
    public class IfEventCommand : IfCommandsBase
    {
        [Header("Event")]
        [SerializeField]
        public EventCheck [] eventChecks;

        public override bool customCheck()
        {
            bool result = false;
            // Returns false at the first failing check; if no entry has an asset, result stays
            // false, so an empty or all-unassigned list fails.
            foreach (var eventCheck in eventChecks) {
                if (eventCheck.eventSO == null) continue;
                result = eventCheck.eventSO.stateCheck(
                    eventCheck.stateType, eventCheck.inequalitySign);
            if (!result) return false;

            }
            return result;
        }

        protected override string getName() {
            return "Event";
        }


    }
}
