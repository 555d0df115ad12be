/*
 * Command that drives an assigned Animator: when run it fires every listed trigger, then applies
 * each layer weight, and finishes without waiting on the animation. With no Animator set it logs
 * an error and ends without touching anything.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MyCommands
{
    public class MyAnimator : MyCommandBase
    {
        [Header("Animation")]
        public Animator animator;
        public string[] triggers;

        public LayerSetting[] layerSettings;
        protected override IEnumerator Action(GameObject target)
        {
            if (animator == null)
            {
                Debug.LogError("MyAnimation: don't set target animator.");
                yield return true;
                yield break;
            }

            // Triggers are set in array order, and all of them are set before any layer weight
            // changes.
            foreach (string trigger in triggers)
            {
                animator.SetTrigger(trigger);
            }

            foreach (var layer in layerSettings)
            {
                animator.SetLayerWeight(layer.layerIndex, layer.weight);
            }
        }

        public override string customDescription()
        {
            return ("Animator");
        }

    }

    /// <summary>
    /// Serializable so each layer index and weight pair can be edited as an array element in the
    /// Inspector.
    /// </summary>
    [System.Serializable]
    public class LayerSetting
    {
        public int layerIndex;
        public float weight;
    }
}
