// Stand-in for the Unity engine's runtime: the loaded objects, their messages (Awake, OnEnable,
// Start, Update, OnDisable, OnDestroy), coroutines, frames and end-of-frame destroys. A plain
// re-implementation of the documented behaviour; not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<ScriptableObject> assets = new List<ScriptableObject>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static List<GameObject> loading;

        internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed && !g.transform.root.gameObject.isPrefab).ToArray();

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            loading?.Add(go);
        }

        // ---- messages ----

        static MethodInfo Message(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsAbstract);
            }
            messages[(type, name)] = m;
            return m;
        }

        /// <summary>Calls a message by name; an exception is logged, as the engine does.</summary>
        internal static void Send(Object target, string name, object arg = null)
        {
            MethodInfo m = Message(target.GetType(), name);
            if (m == null) return;
            try
            {
                object result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
                // Any message that returns an IEnumerator is started as a coroutine here, where
                // Unity accepts that only for some messages such as Start and reports an error for
                // Update.
                if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        /// <summary>Physics messages reach every behaviour on the object, enabled or not.</summary>
        internal static void SendAll(GameObject go, string name, object arg)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray()) Send(b, name, arg);
        }

        // ---- creation ----

        internal static Component AddComponent(GameObject go, Type type, object fields)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type required in new[] { rc.m_Type0, rc.m_Type1 })
                {
                    if (required == null || go.GetComponent(required) != null) continue;
                    AddComponent(go, required == typeof(Collider) ? typeof(BoxCollider) : required, null);
                }
            }
            if (type == typeof(RectTransform) || type == typeof(Transform))
            {
                if (type == typeof(Transform) || go.tr is RectTransform) return go.tr;
                var rt = new RectTransform { go = go, lp = go.tr.lp, lr = go.tr.lr, ls = go.tr.ls };
                Transform old = go.tr;
                rt.parentT = old.parentT;
                if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
                foreach (Transform c in old.children) { c.parentT = rt; rt.children.Add(c); }
                go.components[0] = rt;
                go.tr = rt;
                if (fields != null) Serialization.Fill(rt, fields);
                return rt;
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component.go = go;
            Serialization.ApplyDefaults(component);
            if (fields != null) Serialization.Fill(component, fields);
            go.components.Add(component);
            if (loading == null && go.activeInHierarchy) Activate(component);
            return component;
        }

        internal static ScriptableObject CreateAsset(Type type, object fields, bool enable)
        {
            var asset = (ScriptableObject)Activator.CreateInstance(type, true);
            Serialization.ApplyDefaults(asset);
            if (fields != null) Serialization.Fill(asset, fields);
            assets.Add(asset);
            if (!enable) return asset;
            Send(asset, "Awake");
            Send(asset, "OnEnable");
            return asset;
        }

        // ---- activation ----

        static void Activate(Component c)
        {
            if (!(c is Behaviour b) || c.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.m_Enabled && !b.enableSent && b.go.activeInHierarchy && !b.destroyed)
            {
                b.enableSent = true;
                Send(b, "OnEnable");
            }
        }

        static void Deactivate(Component c)
        {
            if (!(c is Behaviour b)) return;
            if (b is MonoBehaviour mb) StopAllCoroutines(mb);
            if (b.enableSent)
            {
                b.enableSent = false;
                Send(b, "OnDisable");
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (loading != null || !b.go.activeInHierarchy) return;
            if (b.m_Enabled) Activate(b);
            else if (b.enableSent)
            {
                b.enableSent = false;
                Send(b, "OnDisable");
            }
        }

        static List<GameObject> Subtree(GameObject go)
        {
            var list = new List<GameObject> { go };
            for (int i = 0; i < list.Count; i++) list.AddRange(list[i].tr.children.Select(t => t.go));
            return list;
        }

        static void ApplyActivation(List<(GameObject go, bool was)> before)
        {
            if (loading != null) return;
            foreach (var (g, was) in before)
            {
                bool now = g.activeInHierarchy;
                if (was == now) continue;
                foreach (Component c in g.components.ToArray())
                {
                    if (now) Activate(c);
                    else Deactivate(c);
                }
            }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.activeFlag == value) return;
            var before = Subtree(go).Select(g => (g, g.activeInHierarchy)).ToList();
            go.activeFlag = value;
            ApplyActivation(before);
        }

        internal static void Reparent(Transform t, Transform parent)
        {
            var before = Subtree(t.go).Select(g => (g, g.activeInHierarchy)).ToList();
            t.parentT?.children.Remove(t);
            t.parentT = parent;
            parent?.children.Add(t);
            ApplyActivation(before);
        }

        /// <summary>Awake and OnEnable for every object made while a scene was being built.</summary>
        internal static void EndLoading()
        {
            List<GameObject> built = loading;
            loading = null;
            Wake(built);
        }

        static void Wake(List<GameObject> built)
        {
            foreach (GameObject g in built)
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.components.ToArray()) Activate(c);
            }
        }

        // ---- instantiate ----

        internal static Object Instantiate(Object original, Transform parent)
        {
            if (original is ScriptableObject so)
            {
                var copy = CreateAsset(so.GetType(), null, false);
                Serialization.CopyFields(so, copy, new Dictionary<Object, Object>());
                copy.name = so.name + "(Clone)";
                Send(copy, "Awake");
                Send(copy, "OnEnable");
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var pending = new List<GameObject>();
            List<GameObject> outer = loading;
            loading = pending;
            GameObject clone = CloneTree(source, map);
            loading = outer;
            foreach (var pair in map)
            {
                if (pair.Key is Component from && !(from is Transform)) Serialization.CopyFields(from, (Component)pair.Value, map);
            }
            clone.name = source.name + "(Clone)";
            clone.tr.parentT = parent;
            parent?.children.Add(clone.tr);
            if (parent == null)
            {
                clone.tr.lp = source.tr.position;
                clone.tr.lr = source.tr.rotation;
            }
            if (outer != null) outer.AddRange(pending);
            else Wake(pending);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { activeFlag = source.activeFlag, tag = source.tag, layer = source.layer };
            map[source] = copy;
            if (source.tr is RectTransform srt)
            {
                AddComponent(copy, typeof(RectTransform), null);
                ((RectTransform)copy.tr).m_SizeDelta = srt.m_SizeDelta;
            }
            copy.tr.lp = source.tr.lp; copy.tr.lr = source.tr.lr; copy.tr.ls = source.tr.ls;
            map[source.tr] = copy.tr;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.go = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.tr.children)
            {
                GameObject cg = CloneTree(child.go, map);
                cg.tr.parentT = copy.tr;
                copy.tr.children.Add(cg.tr);
            }
            return copy;
        }

        // ---- find ----

        internal static IEnumerable<Object> Find(Type type, bool includeInactive)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return assets.Where(a => !a.destroyed && type.IsInstanceOfType(a)).ToArray();
            var found = new List<Object>();
            foreach (GameObject g in Live())
            {
                if (!includeInactive && !g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) found.Add(g);
                found.AddRange(g.components.Where(c => !c.destroyed && type.IsInstanceOfType(c)));
            }
            return found;
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !obj.destroyed) destroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                List<GameObject> tree = Subtree(go);
                foreach (GameObject g in tree)
                {
                    if (g.activeInHierarchy) foreach (Component c in g.components.ToArray()) Deactivate(c);
                }
                go.tr.parentT?.children.Remove(go.tr);
                go.tr.parentT = null;
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c is Behaviour b && b.awoken) Send(c, "OnDestroy");
                        c.destroyed = true;
                    }
                    g.destroyed = true;
                    objects.Remove(g);
                }
            }
            else if (obj is Component c)
            {
                // Destroying a Transform is skipped silently here; Unity refuses it too, but logs
                // an error.
                if (c is Transform) return;
                if (c.go.activeInHierarchy) Deactivate(c);
                if (c is Behaviour b && b.awoken) Send(c, "OnDestroy");
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else
            {
                Send(obj, "OnDisable");
                Send(obj, "OnDestroy");
                obj.destroyed = true;
                assets.Remove(obj as ScriptableObject);
            }
        }

        internal static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner };
            c.routines.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutine(Coroutine c)
        {
            if (c == null) return;
            c.stopped = true;
            coroutines.Remove(c);
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner).ToArray()) StopCoroutine(c);
        }

        /// <summary>Runs a coroutine up to its next wait.</summary>
        static void Step(Coroutine c)
        {
            while (!c.stopped)
            {
                IEnumerator top = c.routines.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                    c.routines.Clear();
                    c.routines.Push(top);
                }
                if (!more)
                {
                    c.routines.Pop();
                    if (c.routines.Count > 0) continue;
                    Finish(c);
                    return;
                }
                object current = top.Current;
                c.resumeTime = 0;
                c.resumeFrame = Time.frameCount + 1;
                switch (current)
                {
                    case WaitForSeconds wait:
                        c.resumeTime = Time.time + wait.seconds;
                        return;
                    case Coroutine child:
                        if (child.finished) continue;
                        c.waitingFor = child;
                        return;
                    case AsyncOperation op:
                        c.waitingOp = op;
                        return;
                    case IEnumerator nested:
                        c.routines.Push(nested);
                        continue;
                    // yield return null and every instruction not listed, WaitForEndOfFrame
                    // included, resume on the next frame after Update, where Unity resumes
                    // WaitForEndOfFrame at the end of the same frame.
                    default:
                        return;
                }
            }
        }

        static void Finish(Coroutine c)
        {
            c.finished = true;
            coroutines.Remove(c);
            foreach (Coroutine waiter in coroutines.Where(w => w.waitingFor == c).ToArray())
            {
                waiter.waitingFor = null;
                Step(waiter);
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.stopped || c.finished || c.waitingFor != null) continue;
                if (c.waitingOp != null)
                {
                    if (!c.waitingOp.isDone) continue;
                    c.waitingOp = null;
                }
                else if (Time.frameCount < c.resumeFrame || Time.time < c.resumeTime) continue;
                Step(c);
            }
        }

        // ---- frames ----

        static IEnumerable<MonoBehaviour> Behaviours()
            => Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();

        /// <summary>
        /// Only Start, Update and OnAnimatorIK are sent: there is no FixedUpdate or LateUpdate, and
        /// Physics.Simulate runs once with the frame's delta after Update, where Unity steps
        /// physics at a fixed rate before Update.
        /// </summary>
        internal static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.BeginFrame();
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started || !b.awoken || !b.isActiveAndEnabled || b.destroyed) continue;
                b.started = true;
                Send(b, "Start");
            }
            UIEvents.Process();
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started && b.isActiveAndEnabled && !b.destroyed) Send(b, "Update");
            }
            RunCoroutines();
            foreach (Animator animator in Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Animator>()).ToArray())
            {
                if (!animator.isActiveAndEnabled) continue;
                foreach (MonoBehaviour b in animator.GetComponents<MonoBehaviour>())
                {
                    // Sent every frame with layer 0 to each enabled behaviour on an active
                    // animator, where Unity calls OnAnimatorIK only for layers whose IK Pass is
                    // on.
                    if (b.isActiveAndEnabled) Send(b, "OnAnimatorIK", 0);
                }
            }
            Physics.Simulate(Time.deltaTime);
            FlushDestroys();
            SceneManagement.SceneManager.FinishLoads();
        }

        /// <summary>Removes every object at once, for a fresh start in the same process.</summary>
        internal static void Clear()
        {
            foreach (GameObject g in objects.Where(o => o.tr.parentT == null).ToArray()) DestroyNow(g);
            foreach (ScriptableObject a in assets.ToArray()) a.destroyed = true;
            objects.Clear();
            assets.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            loading = null;
        }

        /// <summary>Destroys every root that is not kept across scene loads.</summary>
        internal static void UnloadScene()
        {
            foreach (GameObject g in Live().Where(o => o.tr.parentT == null && !o.dontDestroyOnLoad).ToArray()) DestroyNow(g);
        }
    }
}
