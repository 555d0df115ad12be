/*
 * Subcommand that sets an object's active state to a fixed value or flips it, and describes itself
 * as name and outcome.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityExtensions;


namespace MyCommands
{
    [Serializable]
    public class SubSetActive : SubCommand
    {
        [Header("[GameObject]")]
        [SerializeField]
        private GameObject targetObject;
        [SerializeField]
        private bool toggle = false;
        [SerializeField] private bool active = false;
        
        public override IEnumerator Action(GameObject target)
        {
            if (targetObject != null) {
                if (toggle) {
                    // Uses activeSelf, so flipping ignores whether a parent is inactive.
                    targetObject.SetActive(!targetObject.activeSelf);
                }
                else {
                    targetObject.SetActive(active);
                }
            }
            // Not an iterator, so the change happens when Action is called.
            return base.Action(target);
        }

        protected override string getName() {
            nameString = "SetActive";
            return base.getName();
        }

        // エディタ上で表示される説明
        public override string getDescription()
        {
            string activeString;
            if (toggle) {
                activeString = "toggle";
            }
            else {
                activeString = active.ToString();
            }

            // Without a target the previous or default descriptionString is kept.
            if (targetObject != null) {
                descriptionString = targetObject.name + " -> " + activeString;
            }
            return base.getDescription();
        }
    }
}
