/*
 * Subcommand that teleports the Player-tagged object or a chosen object to a point taken from the
 * stored position, a transform or a global Vector3 asset. In TRANSFORM mode it can also copy that
 * transform's rotation. The player's CharacterController is disabled around the move.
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
    //キャラクターの移動
    [Serializable]
    public class SubCharacterMove : SubCommand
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
        [SerializeField]
        private bool rotation = false;
        /// <summary>
        /// Filled only from toTransform in TRANSFORM mode, and kept between runs.
        /// </summary>
        protected Quaternion quaternion;

        public enum TargetType { PLAYER, OTHER }
        [Header("[Target]")]
        [SerializeField]
        public TargetType targetType;
        [SerializeField]
        private GameObject targetObject;

        //移動実行
        public override IEnumerator Action(GameObject target)
        {
            switch (positionType){
                case PositionType.TRANSFORM:
                    if (toTransform != null) {
                        // Like the position, the rotation is captured only when the transform is
                        // assigned; otherwise values from a previous run or the serialized
                        // position remain.
                        toPosition = toTransform.position;
                        quaternion = toTransform.rotation;
                    }
                break;
                case PositionType.GLOVAL_VARIABLE:
                    if (GV_toPosition != null) toPosition = GV_toPosition.value;
                break;
            }
            //テレポートしてくれるなよ
            if (toPosition != Vector3.zero) {
            // Reached only when the point is not exactly the origin, so a destination at (0,0,0)
            // is treated as unset and nothing moves.
            GameObject targetCharacter;
            switch (targetType) {
                case TargetType.PLAYER:
                    targetCharacter = GameObject.FindGameObjectWithTag ("Player");
                    if (targetCharacter != null) {
                        CharacterController character = targetCharacter.GetComponent<CharacterController>();
                        // A CharacterController keeps its own movement state, so it is switched
                        // off for the direct position write and switched back on after it.
                        if (character != null) character.enabled = false;
                        targetCharacter.transform.position = toPosition;
                        // Rotation is copied only in TRANSFORM mode with rotation enabled, since
                        // the other modes supply no orientation.
                        if (positionType == PositionType.TRANSFORM && rotation == true)
                        {
                            targetCharacter.transform.rotation = quaternion;
                        }
                        if (character != null) character.enabled = true;
                    }
                break;
                case TargetType.OTHER:
                if (targetObject != null) {
                    targetObject.transform.position = toPosition;
                    if (positionType == PositionType.TRANSFORM && rotation == true)
                    {
                        targetObject.transform.rotation = quaternion;
                    }
                }
                break;
            }
            }
            yield return true;
        }

        protected override string getName() {
            nameString = "MoveCharacter";
            return base.getName();
        }

        public override string getDescription() {
            // For example "move PLAYER" or "move OTHER".
            descriptionString = "move " + targetType.ToString();
            return base.getDescription();
        }
    }
}
