// Stand-in for the Unity engine's AssetBundle. The stand-in's bundle file is plain text of its own:
// one asset name a line; LoadAllAssets makes one asset of the asked type for each. Not the engine.
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        string[] names;

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) return null;
            return new AssetBundle { names = File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l != "").ToArray() };
        }

        public T[] LoadAllAssets<T>() where T : Object
            => names.Select(n =>
            {
                var asset = (T)(object)ScriptableObject.CreateInstance(typeof(T));
                asset.name = n;
                return asset;
            }).ToArray();

        public void Unload(bool unloadAllLoadedObjects) => names = new string[0];
    }
}
