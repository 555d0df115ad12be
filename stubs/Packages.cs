// Stand-ins for outside packages the scripts use and no registry serves: Cinemachine's virtual
// camera, Dynamic Bone's bone and collider bases, and UnityExtensions' InspectInline attribute.
// Small working replacements written from the scripts' calls; not the packages themselves.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCameraBase : MonoBehaviour
    {
        [SerializeField] int m_Priority = 10;
        public int Priority { get => m_Priority; set => m_Priority = value; }
    }

    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase { }
}

namespace UnityExtensions
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class InspectInlineAttribute : Attribute
    {
        public bool canEditRemoteTarget;
    }
}

/// <summary>A chain of bones that swings: its particles are m_Root and every descendant.</summary>
public class DynamicBone : MonoBehaviour
{
    public Transform m_Root;
    public readonly List<Transform> particles = new List<Transform>();

    public void SetupParticles()
    {
        particles.Clear();
        if (m_Root != null) particles.AddRange(m_Root.GetComponentsInChildren<Transform>(true));
    }
}

/// <summary>Base of the colliders that keep dynamic-bone particles out.</summary>
public class DynamicBoneColliderBase : MonoBehaviour
{
    public enum Direction { X, Y, Z }
    public enum Bound { Outside, Inside }

    public Direction m_Direction = Direction.Y;
    public Vector3 m_Center = Vector3.zero;
    public Bound m_Bound = Bound.Outside;

    public virtual bool Collide(ref Vector3 particlePosition, float particleRadius) => false;
}
