/*
 * Wraps a character's Animator so emote clips can be swapped at runtime, and switches costume
 * pieces by tag. Awake puts an AnimatorOverrideController between the animator and its original
 * controller. setEmote and setSubEmote then place a clip in the "Emote" or "SubEmote" slot through
 * changeClip, and fire the matching triggers and bool. setCloth applies the on/off list of the
 * first ClothType whose tag matches. changeClip indexes the override controller that Awake
 * creates, so Awake has to run before any emote call.
 */
using UnityEngine;

public class CharacterBaseScript : MonoBehaviour
{
    [SerializeField]
    public CharacterBaseScriptableObject characterSO;
    [SerializeField]
    public GameObject head;
    [SerializeField]
	public Animator animator;

    [SerializeField]
    public IKControl iKControl;

    [System.Serializable]
    public class ClothType
    {
        public string description;
        public string typeTag;
        public ClothObject[] clothObjects;
        /// <summary>
        /// Sets each listed object active or inactive to match its own on flag; objects not in the
        /// list are left as they are.
        /// </summary>
        public void set()
        {
            foreach (var c in clothObjects)
            {
                c.obj.SetActive(c.on);
            }
        }
    }

    [System.Serializable]
    public class ClothObject
    {
        public bool on;
        public GameObject obj;
    }

    [SerializeField]
    private ClothType[] clothTypes;

    // Emote関連のアニメションを上書きするオーバーライド用のコントローラ
    protected AnimatorOverrideController animatorOverride;

    [SerializeField]
    public FaceScript faceScript;
    
    private void Awake()
    {
        if(animator != null){
            // The override wraps the original controller, so the "Emote" and "SubEmote" slots can
            // be replaced on this instance without changing the shared controller asset.
            animatorOverride = new AnimatorOverrideController();
            animatorOverride.runtimeAnimatorController = animator.runtimeAnimatorController;
            animator.runtimeAnimatorController = animatorOverride;
        }
        // Replaces any Inspector value with the first FaceScript on this object or its children,
        // or null if there is none.
        faceScript = this.gameObject.GetComponentInChildren<FaceScript>();

    }

    // タグから特定の衣装を変更する
    public void setCloth(string _type)
    {
        // Only the first ClothType with a matching tag is applied; later duplicates are ignored,
        // and an unknown tag changes nothing.
        foreach (var c in clothTypes)
        {
            if (c.typeTag == _type)
            {
                c.set();
                return;
            }
        }
        return;
    }

    // EmoteのAnimationClipを上書きする
    public virtual void setEmote(AnimationClip _clip)
    {
        // A null clip means stop: it fires EmoteOff and clears the Emote bool instead of swapping
        // a clip.
        if(_clip != null){
            changeClip(_clip, animator, animatorOverride, "Emote");
            animator.SetTrigger("EmoteOn");
            animator.SetBool("Emote",true);
        }
        else{
            animator.SetTrigger("EmoteOff");
            animator.SetBool("Emote",false);
        }
    }

    /// <summary>
    /// Same pattern as setEmote, but only triggers are used, with no bool to keep the state.
    /// </summary>
    public virtual void setSubEmote(AnimationClip _clip){
        if(_clip != null){
            changeClip(_clip,animator,animatorOverride,"SubEmote");
            animator.SetTrigger("SubEmoteOn");
            
        }
        else{
            animator.SetTrigger("SubEmoteOff");
        }

    }

    // AnimatationClipを上書きするAnimationControllerスクリプト

    public void changeClip(AnimationClip _clip, Animator _anim,AnimatorOverrideController _overrideController, string _emote)
    {
        // clipが異なる場合
        if (_overrideController[_emote] != _clip)
        {
            // 現在のステート情報を退避
            AnimatorStateInfo[] info = new AnimatorStateInfo[_anim.layerCount];
            // Each layer's current state is saved before the slot is reassigned, so the loop below
            // can put every layer back at the same state and point after the swap.
            for (int i = 0; i < _anim.layerCount; i++)
            {
                info[i] = _anim.GetCurrentAnimatorStateInfo(i);
            }
            // クリップを動的に設定
            _overrideController[_emote] = _clip;
            // ステート情報から再開できるように再生
            _anim.Update(0.0f);
            for (int i = 0; i < _anim.layerCount; i++)
            {
                // Replays the saved state hash at its saved normalizedTime; for example, a layer
                // halfway through its state (0.5) resumes at 0.5 instead of starting over.
                _anim.Play(info[i].fullPathHash, i, info[i].normalizedTime);
            }
        }
    }
    /// <summary>
    /// Passes any trigger name straight to the animator; a name the controller lacks has no effect
    /// on its states.
    /// </summary>
    public void setAnimationTrigger(string _trigger)
    {
        animator.SetTrigger(_trigger);
    }
}
