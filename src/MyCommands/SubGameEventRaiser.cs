/*
 * Subcommand that raises an assigned game event once and continues, and describes itself by the
 * event asset's name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityExtensions;


namespace MyCommands
{
    [Serializable]
    public class SubGameEventRaiser : SubCommand
    {
        [SerializeField]
        private GameEvent gameEvent = default;
        public override IEnumerator Action(GameObject target)
        {
            if (gameEvent != null) {
                gameEvent.Raise();
            }
            yield return true;
        }

        protected override string getName() {
            nameString = "GameEvent";
            return base.getName();
        }

        // エディタ上で表示される説明
        public override string getDescription()
        {
            // Reset on each call, so clearing the event shows "null" instead of a stale name.
            descriptionString = "null";
            if (gameEvent != null) {
                descriptionString = gameEvent.name;
            }
            return base.getDescription();
        }
    }
}
