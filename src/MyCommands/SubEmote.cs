/*
 * Subcommand that finds the active character whose data asset matches character and sets its main
 * or sub emote to emoteClip, as setType selects. If no character matches, it does nothing. The
 * description combines character name, mode and clip name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityExtensions;


namespace MyCommands
{
    [Serializable]
    public class SubEmote : SubCommand
    {
        protected enum SetType { EMOTE, SUB_EMOTE}
        [Header("[Animator]")]

        [SerializeField]protected SetType setType;

        //どのキャラのアニメーションを再生するか
        public CharacterBaseScriptableObject character;

        //アニメーション
        public AnimationClip emoteClip;

        public string triggerString;

        //エディタ上での色
        public override Color color
        {
            get { return Color.yellow; }
        }
        
        //アニメーション設定
        public override IEnumerator Action(GameObject target)
        {
            // Searched anew on every run, so characters spawned after setup are found.
            CharacterBaseScript characterScript = searchCharacter(character);
            if (characterScript != null) {
                switch (setType) {
                    case SetType.EMOTE:
                        //アニメーション変更
                        characterScript.setEmote(emoteClip);
                    break;
                    case SetType.SUB_EMOTE:
                        // A null clip is passed through as well; the description shows it as
                        // "OFF".
                        characterScript.setSubEmote(emoteClip);
                    break;
                }
            }
            yield return true;
        }

        protected override string getName() {
            nameString = "Emote";
            return base.getName();
        }

        // エディタ上で表示される説明
        public override string getDescription()
        {
            // For example a character named "A" with no clip gives "A/EMOTE/OFF".
            descriptionString = 
            (character != null ? character.characterName + "/" : "") +
            setType.ToString() + "/" + 
            (emoteClip != null ? emoteClip.name : "OFF");
            return base.getDescription();
        }
        public CharacterBaseScript searchCharacter(CharacterBaseScriptableObject characterSO) {
            // Scans active CharacterBaseScript objects in no defined order and returns the first
            // whose characterSO is the same reference; with several matches the winner is
            // arbitrary, and a null argument matches a character whose asset is also null.
            CharacterBaseScript []characters = UnityEngine.Object.FindObjectsByType<CharacterBaseScript>(FindObjectsInactive.Exclude, FindObjectsSortMode.None);
            foreach (CharacterBaseScript character in characters) {
                if (characterSO == character.characterSO) {
                    return character;
                }
            }
            return null;
        }
    }
}
