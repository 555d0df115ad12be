/*
 * Subcommand that plays a sound effect, starts background music or stops it through the shared
 * audio manager, chosen by audioType. Sound effects play either flat or positioned at this
 * component's transform when audio3d is set, and can hold the command sequence for the clip's
 * length. A missing clip ends the coroutine at once except in BGM_STOP mode, which needs none.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityExtensions;

using MyCommands;
using GameSystem;

namespace MyCommands
{
    [Serializable]
    public class SubAudioPlay: SubCommand
    {
        enum AudioType { SE, BGM, BGM_STOP }

        [SerializeField]
        private AudioType audioType;

        [SerializeField]
        private AudioClip audioClip;

        [SerializeField]
        private bool audio3d = false;

        [SerializeField]
        private bool waitSE = false;

        [SerializeField] private float volume = 1f;

        public override IEnumerator Action(GameObject target)
        {
            // yield break skips the final yield, so with no clip the sequence continues without
            // the one-frame step.
            if (audioClip == null && audioType != AudioType.BGM_STOP) yield break;
            switch (audioType) {
                case AudioType.SE:
                if (audio3d) {
                    // Positions the sound at this component, not at the target passed into Action.
                    AudioManager.Instance.playSE(
                        audioClip,
                        transform.position,
                        1f, volume, 1f);
                    
                }
                else {
                    AudioManager.Instance.playSE(
                        audioClip,volume, 1f);
                }
                // Holds for the clip's length in seconds; for example a 2.5 s clip delays the next
                // subcommand by 2.5 s.
                if (waitSE) yield return new WaitForSeconds(audioClip.length);
                break;

                case AudioType.BGM:
                AudioManager.Instance.playBGM(
                    audioClip, volume);

                break;

                case AudioType.BGM_STOP:
                AudioManager.Instance.stopBGM();
                
                break;
            }
            yield return true;
        }

        protected override string getName() {
            nameString = "AudioPlay";
            return base.getName();
        }

        public override string getDescription() {
            // For example "SE / clipName", or just "BGM_STOP" when no clip is assigned.
            descriptionString = audioType.ToString() +
            (audioClip != null ? " / " + audioClip.name : "" );
            return base.getDescription();
        }
    }
}
