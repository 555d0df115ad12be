// Stand-in for the Unity engine's physics and camera: colliders as world-space boxes, raycasts,
// trigger enter/exit and collision enter from overlapping boxes, and a pinhole camera. Plain and
// computed; no real physics solver. Not the engine.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] internal bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        internal virtual Bounds LocalBox => new Bounds(Vector3.zero, Vector3.one);

        /// <summary>The world-space box around the transformed local box.</summary>
        public Bounds bounds
        {
            get
            {
                Bounds b = LocalBox;
                Matrix4x4 m = transform.localToWorldMatrix;
                Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), hi = -lo;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = b.center + Vector3.Scale(b.size / 2, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                    Vector3 w = m.MultiplyPoint3x4(corner);
                    lo = Vector3.Min(lo, w);
                    hi = Vector3.Max(hi, w);
                }
                return new Bounds((lo + hi) / 2, hi - lo);
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Bounds LocalBox => new Bounds(center, size);
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2f;
        /// <summary>
        /// The character is tested as an upright box radius*2 wide and height tall, not as Unity's
        /// capsule; the defaults give a 1 by 2 by 1 box.
        /// </summary>
        internal override Bounds LocalBox => new Bounds(center, new Vector3(radius * 2, height, radius * 2));
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool isKinematic;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Vector3 impulse { get; internal set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> Colliders()
            => Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToArray();

        /// <summary>The nearest box the ray enters within maxDistance; the Ignore Raycast layer is skipped.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = default;
            bool hit = false;
            foreach (Collider c in Colliders())
            {
                if (c.gameObject.layer == 2 || !c.bounds.IntersectRay(ray, out float d) || d > maxDistance) continue;
                if (hit && d >= hitInfo.distance) continue;
                hit = true;
                hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
            }
            return hit;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
            => Raycast(new Ray(origin, direction), out hitInfo, maxDistance);

        static bool Moving(Collider c) => c is CharacterController || c.attachedRigidbody != null;

        /// <summary>Moves rigidbodies by their velocity, then sends trigger and collision messages.</summary>
        internal static void Simulate(float dt)
        {
            foreach (Rigidbody body in Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToArray())
            {
                // Velocity stays as set: there is no gravity, drag or solver, unlike a Unity
                // rigidbody, which falls under gravity by default.
                if (!body.isKinematic) body.transform.position += body.velocity * dt;
            }
            Collider[] all = Colliders().ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
            {
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (a.gameObject == b.gameObject || !(Moving(a) || Moving(b)) || !a.bounds.Intersects(b.bounds)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Engine.SendAll(a.gameObject, "OnTriggerEnter", b);
                        Engine.SendAll(b.gameObject, "OnTriggerEnter", a);
                    }
                    else
                    {
                        Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                        Vector3 rel = (ra != null ? ra.velocity : Vector3.zero) - (rb != null ? rb.velocity : Vector3.zero);
                        // impulse is a plain estimate, relative velocity times reduced mass:
                        // masses 1 and 1 with velocities (2,0,0) and zero give (1,0,0), whereas
                        // Unity reports the solver's impulse.
                        float mass = ra != null && rb != null ? ra.mass * rb.mass / (ra.mass + rb.mass) : (ra ?? rb).mass;
                        Engine.SendAll(a.gameObject, "OnCollisionEnter", new Collision { collider = b, impulse = rel * mass });
                        Engine.SendAll(b.gameObject, "OnCollisionEnter", new Collision { collider = a, impulse = rel * mass });
                    }
                }
            }
            foreach (var (a, b) in touching)
            {
                if (now.Contains((a, b)) || !a || !b || !a.enabled || !b.enabled || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                // Only trigger pairs get an exit message; no OnCollisionExit or Stay message is
                // ever sent, unlike Unity.
                if (!a.isTrigger && !b.isTrigger) continue;
                Engine.SendAll(a.gameObject, "OnTriggerExit", b);
                Engine.SendAll(b.gameObject, "OnTriggerExit", a);
            }
            touching = now;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main => Engine.Find(typeof(Camera), false).Cast<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        float Focal => Screen.height / 2f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        public Ray ScreenPointToRay(Vector3 pos)
        {
            // The ray starts at the camera position and pos.z is ignored, while Unity's ray starts
            // on the near clip plane.
            var local = new Vector3(pos.x - Screen.width / 2f, pos.y - Screen.height / 2f, Focal);
            return new Ray(transform.position, transform.rotation * local);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (local.z == 0) return new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            return new Vector3(Screen.width / 2f + local.x / local.z * Focal, Screen.height / 2f + local.y / local.z * Focal, local.z);
        }
    }
}
