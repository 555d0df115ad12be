/*
 * Drives a humanoid Animator's IK pass: head look-at, plus right hand and feet goals pinned to
 * target transforms. When ikActive is on, OnAnimatorIK raises the look-at weight by value per pass
 * while lookAtFlag is on and lowers it while it is off. It aims at the main camera when lookCamera
 * is set, otherwise at lookObj. The lookAt overloads set these flags and can take a bone of
 * another IKControl's animator as the target. When ikActive is off, the right hand and look-at
 * weights drop to zero at once.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class IKControl : MonoBehaviour {
    [SerializeField]
    protected Animator animator;

    [Header("[LookAt]")]
    public bool lookAtFlag = true;
    public float lookAtWeight = 1.0f;
    public float lookAtClampWeight = 0.5f;
    protected float nowWeight;
    public float lookFrameSpeed = 30f;
    protected bool look;
    protected float value;

    public bool ikActive = false;
    public Transform rightHandObj = null;
    // 左足
    public Transform leftFootObj = null;
    // 右足
    public Transform rightFootObj = null;

    public Transform lookObj = null;

    public IKControl targetIK;

    public bool lookCamera;

    void Awake()
    {
        // A reference set in the Inspector is kept; otherwise the Animator that RequireComponent
        // guarantees on this object is used.
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }
    }

    void Start()
    {
        // Per-pass weight step: lookFrameSpeed 30 gives 1/30 ≈ 0.033, so the weight goes from 0 to
        // full in 30 IK passes. It is computed once here, so later changes to lookFrameSpeed have
        // no effect.
        value = 1 / lookFrameSpeed;
    }

    /// <summary>
    /// GetBoneTransform returns null when the avatar is not humanoid.
    /// </summary>
    public Transform getHeadPosition(){
        return animator.GetBoneTransform(HumanBodyBones.Head);
    }
    
    void OnAnimatorIK()
    {
        if (animator)
        {
            if (ikActive)
            {
                if (lookAtFlag)
                {
                    // Ramps toward 1. A bodyWeight of 0 keeps the torso still so only the head and
                    // eyes turn, and lookAtClampWeight limits how far they turn.
                    nowWeight = Mathf.Clamp01(nowWeight + value);
                    animator.SetLookAtWeight(nowWeight, bodyWeight: 0f, clampWeight: lookAtClampWeight);
                    // The camera takes priority over lookObj; with neither, the previous look-at
                    // position is not updated.
                    if(lookCamera){
                        animator.SetLookAtPosition(Camera.main.transform.position);
                    }
                    else if (lookObj != null)
                    {
                        animator.SetLookAtPosition(lookObj.position);
                    }
                }
                else
                {
                    // Ramps down with default weight arguments and keeps following lookObj, so the
                    // head eases away from the target instead of snapping back.
                    nowWeight = Mathf.Clamp01(nowWeight - value);
                    animator.SetLookAtWeight(nowWeight);
                    if (lookObj != null)
                    {
                        animator.SetLookAtPosition(lookObj.position);
                    }
                }

                // 右手を設定
                if (rightHandObj != null)
                {
                    // 右手の位置・角度を調整
                    animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1);
                    animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 1);
                    animator.SetIKPosition(AvatarIKGoal.RightHand, rightHandObj.position);
                    animator.SetIKRotation(AvatarIKGoal.RightHand, rightHandObj.rotation);
                }

                // The feet are pinned the same way as the right hand at full weight; a null target
                // leaves that goal untouched.
                if (leftFootObj != null ){
                    animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, 1);
                    animator.SetIKRotationWeight(AvatarIKGoal.LeftFoot, 1);
                    animator.SetIKPosition(AvatarIKGoal.LeftFoot, leftFootObj.position);
                    animator.SetIKRotation(AvatarIKGoal.LeftFoot,leftFootObj.rotation);
                }
                if (rightFootObj != null ){
                    animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, 1);
                    animator.SetIKRotationWeight(AvatarIKGoal.RightFoot, 1);
                    animator.SetIKPosition(AvatarIKGoal.RightFoot, rightFootObj.position);
                    animator.SetIKRotation(AvatarIKGoal.RightFoot,rightFootObj.rotation);
                }
            }
            else
            {
                // Resetting nowWeight to 0 means that turning ikActive back on ramps the look-at
                // up from zero again.
                animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 0);
                animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 0);
                nowWeight = 0;
                animator.SetLookAtWeight(nowWeight);
            }
        }
    }
    /// <summary>
    /// Changes only the flag; the current target and the camera mode are kept.
    /// </summary>
    public void setLookAt(bool _flag){
        lookAtFlag = _flag;
    }
    /// <summary>
    /// _camera defaults to false, so lookAt(true) alone switches back from the camera to lookObj.
    /// </summary>
    public void lookAt(bool _flag , bool _camera = false)
    {
        lookCamera = _camera;
        lookAtFlag = _flag;
    }
    /// <summary>
    /// Targets the other character's head bone. lookCamera is not changed, so if it is still true
    /// the camera keeps priority over this target.
    /// </summary>
    public void lookAt(bool _flag, IKControl _iKControl)
    {
        lookAtFlag = _flag;
        lookObj = _iKControl.animator.GetBoneTransform(HumanBodyBones.Head);

    }
    /// <summary>
    /// The same as the head overload, but with any humanoid bone of the other character.
    /// </summary>
    public void lookAt(bool _flag, IKControl _iKControl, HumanBodyBones humanBodyBones)
    {
        lookAtFlag = _flag;
        lookObj = _iKControl.animator.GetBoneTransform(humanBodyBones);
    }
}
