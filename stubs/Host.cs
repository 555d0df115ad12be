// The host-facing entry of the engine stand-in (the only non-Unity API in stubs/): the console
// host and the tests play the engine's part through it. It runs frames, sets input and paths,
// and fills serialized fields the way a scene or asset file would.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Events;

namespace StandIn
{
    public static class Host
    {
        static readonly object gate = new object();

        /// <summary>Where the log and the sounds go; the console unless a test sets it.</summary>
        public static TextWriter Out { get; set; } = Console.Out;
        internal static void Print(string line) { lock (gate) Out.WriteLine(line); }

        public const float FrameTime = 1f / 60f;

        /// <summary>Runs one frame: time, input, Start, Update, coroutines, IK, physics, destroys.</summary>
        public static void Frame(float deltaTime = FrameTime) => Engine.Frame(deltaTime);

        /// <summary>Runs frames for the given seconds of game time.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f && !Application.quitRequested; t += FrameTime) Frame();
        }

        /// <summary>Runs frames until the condition holds or the time is up; tells whether it held.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 30)
        {
            for (float t = 0; t < maxSeconds; t += FrameTime)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        /// <summary>Everything made inside gets Awake and OnEnable after the whole scene is built.</summary>
        public static void BuildScene(Action build)
        {
            Engine.loading = new System.Collections.Generic.List<GameObject>();
            try { build(); }
            finally { Engine.EndLoading(); }
        }

        /// <summary>Removes every object and resets time, input and the quit flag.</summary>
        public static void Reset()
        {
            Engine.Clear();
            Time.Reset();
            Input.Reset();
            Application.quitRequested = false;
        }

        public static bool QuitRequested => Application.quitRequested;

        /// <summary>Adds a component with its serialized fields set before Awake, as a scene file does.</summary>
        public static T Add<T>(GameObject go, object fields = null) where T : Component => (T)Engine.AddComponent(go, typeof(T), fields);

        /// <summary>Makes an asset: fields set, then OnAfterDeserialize, Awake and OnEnable, as a load does.</summary>
        public static T Asset<T>(string name, object fields = null) where T : ScriptableObject
        {
            var asset = (T)Engine.CreateAsset(typeof(T), fields, false);
            asset.name = name;
            if (asset is ISerializationCallbackReceiver receiver) receiver.OnAfterDeserialize();
            Engine.Send(asset, "Awake");
            Engine.Send(asset, "OnEnable");
            return asset;
        }

        /// <summary>Sets serialized fields (private ones too) by name, from an anonymous object.</summary>
        public static void Fill(object target, object fields) => Serialization.Fill(target, fields);

        /// <summary>A prefab: an object that is never live itself; Instantiate makes live copies.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { isPrefab = true };

        /// <summary>A new object under a parent, as a scene's hierarchy places it.</summary>
        public static GameObject Object(string name, Transform parent = null, Vector3 position = default)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = position;
            return go;
        }

        /// <summary>A call wired to an event as a scene file wires it (a persistent listener).</summary>
        public static void Listen(UnityEventBase unityEvent, Delegate call) => unityEvent.persistent.Add(call);

        // ---- input ----
        public static void Press(KeyCode key) => Input.Tap(key);
        public static void Hold(KeyCode key) => Input.Press(key);
        public static void Release(KeyCode key) => Input.Release(key);
        public static void MouseAt(float x, float y) => Input.mousePosition = new Vector3(x, y, 0);
        public static void Click(float x, float y, int button = 0)
        {
            MouseAt(x, y);
            Input.Tap(KeyCode.Mouse0 + button);
        }

        // ---- settings of the player ----
        public static string DataPath { get => Application.dataPath; set => Application.dataPath = value; }
        public static string PersistentDataPath { get => Application.persistentDataPath; set => Application.persistentDataPath = value; }
        public static string ProductName { get => Application.productName; set => Application.productName = value; }
        public static string Version { get => Application.version; set => Application.version = value; }
        public static RuntimePlatform Platform { get => Application.platform; set => Application.platform = value; }
    }
}
