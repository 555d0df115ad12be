// Stand-in for the Unity engine's animation: Animator, AnimatorOverrideController, clips and
// state info. Nothing is animated; what is set is kept so it can be read back. Plain
// re-implementation; not the engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationClip : Object { }

    public class RuntimeAnimatorController : Object
    {
        /// <summary>How many layers the controller has.</summary>
        public int layers = 1;
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<string, AnimationClip> overrides = new Dictionary<string, AnimationClip>();
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public AnimationClip this[string name]
        {
            get => overrides.TryGetValue(name, out AnimationClip clip) ? clip : null;
            set => overrides[name] = value;
        }
    }

    public struct AnimatorStateInfo
    {
        public int fullPathHash { get; internal set; }
        public float normalizedTime { get; internal set; }
    }

    public class Animator : Behaviour
    {
        [SerializeField] RuntimeAnimatorController m_Controller;
        public readonly HashSet<string> triggers = new HashSet<string>();
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        public readonly Dictionary<AvatarIKGoal, (float position, float rotation, Vector3 goal, Quaternion goalRotation)> ik
            = new Dictionary<AvatarIKGoal, (float, float, Vector3, Quaternion)>();
        readonly Dictionary<int, AnimatorStateInfo> states = new Dictionary<int, AnimatorStateInfo>();
        public float lookAtWeight, lookAtBodyWeight, lookAtClampWeight;
        public Vector3 lookAtPosition;

        public RuntimeAnimatorController runtimeAnimatorController { get => m_Controller; set => m_Controller = value; }
        public int layerCount
        {
            get
            {
                RuntimeAnimatorController c = m_Controller;
                while (c is AnimatorOverrideController o) c = o.runtimeAnimatorController;
                return c == null ? 0 : c.layers;
            }
        }

        /// <summary>
        /// Triggers are only added and never cleared here, where Unity resets a trigger once a
        /// transition consumes it.
        /// </summary>
        public void SetTrigger(string name) => triggers.Add(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool b) && b;
        public void SetLayerWeight(int layerIndex, float weight) => layerWeights[layerIndex] = weight;
        public float GetLayerWeight(int layerIndex) => layerWeights.TryGetValue(layerIndex, out float w) ? w : layerIndex == 0 ? 1 : 0;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => states.TryGetValue(layerIndex, out AnimatorStateInfo s) ? s : default;
        /// <summary>
        /// Play only records the state, and its normalizedTime never advances, unlike Unity, where
        /// it grows as the state plays.
        /// </summary>
        public void Play(int stateNameHash, int layer, float normalizedTime)
            => states[layer] = new AnimatorStateInfo { fullPathHash = stateNameHash, normalizedTime = normalizedTime };
        /// <summary>
        /// Does nothing here; Unity's Animator.Update evaluates the animator by the given time
        /// step.
        /// </summary>
        public void Update(float deltaTime) { }

        /// <summary>The descendant named after the bone.</summary>
        public Transform GetBoneTransform(HumanBodyBones humanBoneId)
        {
            foreach (Transform t in GetComponentsInChildren<Transform>(true)) if (t.name == humanBoneId.ToString()) return t;
            return null;
        }

        public void SetLookAtWeight(float weight) => SetLookAtWeight(weight, 0.0f, 1.0f, 0.0f, 0.5f);
        /// <summary>
        /// headWeight and eyesWeight are not stored, where Unity applies them to the head and eyes.
        /// </summary>
        public void SetLookAtWeight(float weight, float bodyWeight = 0.0f, float headWeight = 1.0f, float eyesWeight = 0.0f, float clampWeight = 0.5f)
        {
            lookAtWeight = weight;
            lookAtBodyWeight = bodyWeight;
            lookAtClampWeight = clampWeight;
        }
        public void SetLookAtPosition(Vector3 lookAtPosition) => this.lookAtPosition = lookAtPosition;
        (float, float, Vector3, Quaternion) Goal(AvatarIKGoal g) => ik.TryGetValue(g, out var v) ? v : (0, 0, Vector3.zero, Quaternion.identity);
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { var v = Goal(goal); ik[goal] = (value, v.Item2, v.Item3, v.Item4); }
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { var v = Goal(goal); ik[goal] = (v.Item1, value, v.Item3, v.Item4); }
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { var v = Goal(goal); ik[goal] = (v.Item1, v.Item2, goalPosition, v.Item4); }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { var v = Goal(goal); ik[goal] = (v.Item1, v.Item2, v.Item3, goalRotation); }
    }
}
