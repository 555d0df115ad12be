/*
 * Command that plays one sound effect through AudioManager at the set volume without waiting for
 * it to end; with no clip assigned it just completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MyCommands
{
    public class MyPlaySE : MyCommandBase
    {
        public AudioClip audioClip;
        public float volume = 1.0f;
        protected override IEnumerator Action(GameObject target)
        {
            if (audioClip != null)
            {
                AudioManager.Instance.playSE(audioClip, volume, 1.0f);
            }
            yield return true;
        }
        public override string customDescription()
        {
            if (audioClip != null)
            {
                // The clip name is cached in the shared field, so with no clip the description
                // shows the last cached name, or only "Clip:" if none was ever set.
                customDescriptonString = audioClip.name;
            }
            return ("Clip:" + customDescriptonString);
        }

        protected override string title()
        {
            return ("SE");
        }
    }
}
