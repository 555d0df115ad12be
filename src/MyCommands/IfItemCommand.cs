/*
 * Condition on an item asset: by default it compares the held count with num using the inequality
 * sign, or, with possessionCheck on, it only asks whether the item is possessed. No asset means
 * failure, and the description shows the item's initial name.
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
    public class IfItemCommand : IfCommandsBase
    {
        [Header("[Item]")]
        [SerializeField]
        public ItemScriptableObject itemSO;
        [SerializeField]
        public bool possessionCheck = false;
        [SerializeField]
        public int num;
        [SerializeField]
        public MyCheck.InequalitySign inequalitySign;

        public override bool customCheck() {
            bool result = false;
            if (itemSO != null) {
                result = MyCheck.checkValue(itemSO.num, num, inequalitySign);
                // The count comparison is discarded here; for example num 3 against a held count
                // of 5 yields whatever possession says, whatever the sign.
                if (possessionCheck) result = itemSO.possession;
            }
            return result;
        }

        protected override string getName() {
            return "Item";
        }

        public override string getDescription() {
            // Caches the item name in descriptionString, so the base getter would return it later
            // too.
            if (itemSO != null) descriptionString = itemSO.initialItemName;
            return itemSO != null ? descriptionString : base.getDescription();
        }
    }
}
