/*
 * Sub-command that tells the talk UI to show or hide its secondary image with the chosen sprite,
 * then finishes. Its editor label is TalkImage, and its description is the on flag plus the sprite
 * name, such as "True / icon".
 */
using UnityEngine;
using System.Collections;

namespace MyCommands
{
    [System.Serializable]
    public class SubTalkSubImage : SubCommand
    {
        [Header("[Talk_Image]")]
        [SerializeField] private bool on = true;
        [SerializeField] private Sprite sprite;

        public override Color color { get { return Color.cyan; } }


        public override IEnumerator Action(GameObject target)
        {
            TalkUIScript.Instance.setSubImage(on, sprite);
            yield return true;
        }


        protected override string getName()
        {
            nameString = "TalkImage";
            return base.getName();
        }
        public override string getDescription()
        {
            descriptionString = on.ToString();
            if (sprite != null)
            {
                descriptionString += " / " + sprite.name;
            }
            return base.getDescription();
        }
    }



}
