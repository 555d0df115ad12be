// Stand-in for the Unity engine's scene loading. A load destroys what is not kept across loads and
// raises sceneLoaded, where the host builds the named scene; isDone is set after that frame.
// Plain re-implementation; not the engine.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<(string, AsyncOperation)> pending = new List<(string, AsyncOperation)>();
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            pending.Add((sceneName, op));
            return op;
        }

        /// <summary>At the end of the frame: unload, build the named scene, wake it.</summary>
        internal static void FinishLoads()
        {
            foreach (var (sceneName, op) in pending.ToArray())
            {
                pending.RemoveAt(0);
                Engine.UnloadScene();
                var active = new Scene { name = sceneName };
                StandIn.Host.BuildScene(() => sceneLoaded?.Invoke(active, LoadSceneMode.Single));
                op.isDone = true;
            }
        }
    }
}
