/*
 * Subcommand that turns the Player-tagged object or a chosen object to face a point, on the
 * horizontal plane only. The point comes from the stored position, a transform or a global Vector3
 * asset. For the player it can also point the character's IK look-at at a given target, and it
 * switches the CharacterController off while writing the rotation.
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
    public class SubCharacterLookAt : SubCommand
    {
        public enum PositionType { SET, TRANSFORM, GLOVAL_VARIABLE }
        [Header("[Position]")]
        [SerializeField]
        public PositionType positionType;
        [SerializeField]
        private Vector3 toPosition;
        [SerializeField]
        private Transform toTransform;
        [SerializeField]
        private GlobalVariableVector3ScriptableObject GV_toPosition;

        public enum TargetType { PLAYER, OTHER }
        [Header("[Target]")]
        [SerializeField]
        public TargetType targetType;
        [SerializeField]
        private GameObject targetObject;

        [Header("[face]")]
        [SerializeField]
        public bool face = false;
        [SerializeField]
        private IKControl targetIK;

        public override IEnumerator Action(GameObject target)
        {
            switch (positionType){
                case PositionType.TRANSFORM:
                    // Overwrites the serialized toPosition, so the resolved point stays in the
                    // field after the run; an unassigned source leaves the previous value to be
                    // used.
                    if (toTransform != null) toPosition = toTransform.position;
                break;
                case PositionType.GLOVAL_VARIABLE:
                    if (GV_toPosition != null) toPosition = GV_toPosition.value;
                break;
            }
            //テレポートしてくれるなよ
            if (toPosition != Vector3.zero) {
            // Reached only when the point is not exactly the origin, so a target at (0,0,0) counts
            // as unset and nothing turns.
            GameObject targetCharacter;
            switch (targetType) {
                case TargetType.PLAYER:
                    targetCharacter = GameObject.FindGameObjectWithTag ("Player");
                    if (targetCharacter != null) {
                        CharacterController character = targetCharacter.GetComponent<CharacterController>();
                        // Runs only with face set and an IK target assigned, and expects a
                        // CharacterBaseScript on the player object.
                        if (face && targetIK != null) {
                            targetCharacter.GetComponent<CharacterBaseScript>().iKControl.lookAt(true, targetIK);
                        }
                        // The controller is disabled around the transform write and re-enabled
                        // right after.
                        if (character != null) character.enabled = false;
                        // Y is zeroed so the turn is yaw only; for example player at (1,5,1) and
                        // point at (4,0,5) give direction (3,0,4), and height makes no difference.
                        Vector3 p = new Vector3(
                            toPosition.x - targetCharacter.transform.position.x,
                            0,
                            toPosition.z - targetCharacter.transform.position.z);
                        targetCharacter.transform.rotation = Quaternion.LookRotation(p);
                        if (character != null) character.enabled = true;
                        
                    }
                break;
                case TargetType.OTHER:
                if (targetObject != null) {
                    // Same flat direction as for the player, but with no controller toggling or
                    // IK.
                    Vector3 p = new Vector3(
                        toPosition.x - targetObject.transform.position.x,
                        0,
                        toPosition.z - targetObject.transform.position.z);
                    targetObject.transform.rotation = Quaternion.LookRotation(p);
                }
                break;
            }
            }
            yield return true;
        }

        protected override string getName() {
            nameString = "LookAt";
            return base.getName();
        }

        public override string getDescription() {
            // Fixed text, so the editor shows the same description for every setting.
            descriptionString = "LookAt";
            return base.getDescription();
        }
    }
}
