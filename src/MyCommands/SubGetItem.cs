/*
 * Subcommand that adds num of an item to the item manager, with save passed through, and describes
 * itself as item name and count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityExtensions;


namespace MyCommands
{
    [Serializable]
    public class SubGetItem : SubCommand
    {
        [Header("Item")]
        [SerializeField]
        private ItemScriptableObject itemSO;
        [SerializeField]
        private int num;
        [SerializeField] private bool save = true;
        public override IEnumerator Action(GameObject target)
        {
            if (itemSO != null) {
                ItemManager.Instance.addItem(itemSO, num, save);
            }
            // Not an iterator itself, so the item is added as soon as Action is called, before the
            // returned base coroutine is first stepped.
            return base.Action(target);
        }

        protected override string getName() {
            nameString = "GetItem";
            return base.getName();
        }

        // エディタ上で表示される説明
        public override string getDescription()
        {
            if (itemSO != null) {
                descriptionString = itemSO.initialItemName + "/" + num.ToString();
            }
            else {
                descriptionString = "none";
            }
            return base.getDescription();
        }
    }
}
