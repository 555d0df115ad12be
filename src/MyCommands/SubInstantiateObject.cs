/*
 * Subcommand that instantiates a prefab, optionally reparents it and moves it to a target
 * transform's position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityExtensions;


namespace MyCommands
{
    [Serializable]
    public class SubInstantiateObject : SubCommand
    {
        [SerializeField]
        private GameObject prefabObject;
        [SerializeField]
        private Transform parent;
        [SerializeField]
        private Transform targetTransform;
        public override IEnumerator Action(GameObject target)
        {
            GameObject newObject = Instantiate(prefabObject);
            if (parent != null) {
                // Assigning transform.parent keeps the world position; the position set next, if
                // any, then overrides it.
                newObject.transform.parent = parent;
            }
            if (targetTransform != null) {
                newObject.transform.position = targetTransform.position;
            }
            yield return true;
        }

        protected override string getName() {
            nameString = "Instantiate";
            return base.getName();
        }

        // エディタ上で表示される説明
        public override string getDescription()
        {
            return base.getDescription();
        }
    }
}
