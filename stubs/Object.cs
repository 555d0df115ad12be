// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour, ScriptableObject. A plain re-implementation written from the public scripting
// reference so the project's scripts run outside the engine; it is not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 52, HideAndDontSave = 61 }
    public enum FindObjectsInactive { Exclude, Include }
    public enum FindObjectsSortMode { None, InstanceID }

    public class Object
    {
        static int lastId;
        readonly int instanceId = System.Threading.Interlocked.Increment(ref lastId) * 2;
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() => instanceId;
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override int GetHashCode() => instanceId;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        /// <summary>A destroyed object compares equal to null, as in the engine.</summary>
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => !IsNull(exists);

        public static void Destroy(Object obj) => Engine.QueueDestroy(obj);
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Instantiate(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Instantiate(original, parent);
        public static T[] FindObjectsByType<T>(FindObjectsInactive findObjectsInactive, FindObjectsSortMode sortMode) where T : Object
            => Engine.Find(typeof(T), findObjectsInactive == FindObjectsInactive.Include).Cast<T>().ToArray();
        public static T FindFirstObjectByType<T>(FindObjectsInactive findObjectsInactive) where T : Object
            => (T)FindFirstObjectByType(typeof(T), findObjectsInactive);
        public static Object FindFirstObjectByType(Type type, FindObjectsInactive findObjectsInactive)
            => Engine.Find(type, findObjectsInactive == FindObjectsInactive.Include).FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tr;
        internal bool activeFlag = true;
        internal bool isPrefab;
        internal bool dontDestroyOnLoad;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            tr = new Transform { go = this };
            components.Add(tr);
            Engine.Register(this);
        }

        public Transform transform => tr;
        public bool activeSelf => activeFlag;
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                for (Transform t = tr; t != null; t = t.parent)
                {
                    if (!t.go.activeFlag || t.go.isPrefab) return false;
                }
                return true;
            }
        }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool CompareTag(string tag) => this.tag == tag;

        /// <summary>
        /// The tag string is compared as is, and no match gives null; Unity throws for a tag that
        /// is not defined in the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
            => Engine.Live().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        public T AddComponent<T>() where T : Component => (T)Engine.AddComponent(this, typeof(T), null);
        public void SetActive(bool value) => Engine.SetActive(this, value);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            bool active = true;
            for (Transform t = tr; t != null; t = t.parent) active &= t.go.activeFlag;
            if (active || includeInactive) Collect(tr, includeInactive, found);
            return found.ToArray();
        }
        static void Collect<T>(Transform t, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !t.go.activeFlag) return;
            found.AddRange(t.go.components.OfType<T>());
            foreach (Transform child in t.children.ToArray()) Collect(child, includeInactive, found);
        }
        /// <summary>
        /// Ancestors are collected whether active or not, while Unity's GetComponentsInParent skips
        /// inactive objects by default.
        /// </summary>
        public T[] GetComponentsInParent<T>()
        {
            var found = new List<T>();
            for (Transform t = tr; t != null; t = t.parent) found.AddRange(t.go.components.OfType<T>());
            return found.ToArray();
        }
        /// <summary>
        /// Inactive ancestors are searched too, unlike Unity's default.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; t != null; t = t.parent)
            {
                T c = t.go.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.tr;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string tag) => go.CompareTag(tag);
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public bool TryGetComponent<T>(out T component) => go.TryGetComponent(out component);
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public T[] GetComponentsInParent<T>() => go.GetComponentsInParent<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;
        internal bool awoken, started, enableSent;

        /// <summary>Setting it sends OnEnable/OnDisable when the object is active; it gates Update.</summary>
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Engine.EnabledChanged(this);
            }
        }
        public bool isActiveAndEnabled => m_Enabled && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutine(routine);
        public void StopAllCoroutines() => Engine.StopAllCoroutines(this);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type) => Engine.CreateAsset(type, null, true);
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    /// <summary>A coroutine started by a MonoBehaviour; yield it to wait for its end.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> routines = new Stack<IEnumerator>();
        internal bool finished, stopped;
        internal int resumeFrame;
        internal float resumeTime;
        internal Coroutine waitingFor;
        internal AsyncOperation waitingOp;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
