// Stand-in for Unity's Resources, ResourceRequest and SceneManager.LoadSceneAsync: assets are read
// from the Resources folder beside the build (prefab text, .txt tables, blank placeholder art and
// sound). Leaves out real images, sounds, asset bundles, unloading and real scenes (the start builds
// the scene's objects).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        // File extension and the asset type it gives, in search order (after .prefab).
        static readonly (string ext, Type type, Func<string, Object> make)[] kinds =
        {
            (".txt", typeof(TextAsset), f => new TextAsset(File.ReadAllText(f))),
            (".png", typeof(Sprite), f => new Sprite()),
            (".wav", typeof(AudioClip), f => new AudioClip()),
        };

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static ResourceRequest LoadAsync(string path)
        {
            return new ResourceRequest(Load(path));
        }

        /// The asset at path that fits type: a prefab's GameObject or a component on its root,
        /// or a file asset; null when nothing fits.
        internal static Object Load(string path, Type type)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            bool wantsPrefab = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            if (wantsPrefab && File.Exists(file + ".prefab"))
            {
                Object prefab;
                if (!cache.TryGetValue(file + ".prefab", out prefab))
                {
                    prefab = PrefabLoader.Load(file + ".prefab", "Resources/" + path + ".prefab");
                    cache[file + ".prefab"] = prefab;
                }
                GameObject root = (GameObject)prefab;
                if (type == typeof(Object) || type == typeof(GameObject)) return root;
                return PrefabLoader.FirstComponent(root, type);
            }
            foreach (var kind in kinds)
            {
                if (!type.IsAssignableFrom(kind.type) || !File.Exists(file + kind.ext)) continue;
                string key = file + kind.ext + "|" + kind.type.Name;
                Object asset;
                if (!cache.TryGetValue(key, out asset))
                {
                    asset = kind.make(file + kind.ext);
                    asset.name = Path.GetFileName(path);
                    cache[key] = asset;
                }
                return asset;
            }
            return null;
        }
    }

    /// Stand-in only: an operation whose progress reaches 1 a fixed number of frames after it starts.
    public class FrameOperation : AsyncOperation
    {
        readonly int startFrame = Time.frameCount;
        readonly int frames;

        internal FrameOperation(int frames)
        {
            this.frames = frames;
        }

        public override float progress { get { return Math.Min(1f, (Time.frameCount - startFrame) / (float)frames); } }
        public override bool isDone { get { return progress >= 1f; } }
    }

    /// Done two frames after the request; the asset itself is loaded at once.
    public class ResourceRequest : FrameOperation
    {
        readonly Object loaded;

        internal ResourceRequest(Object asset) : base(2)
        {
            loaded = asset;
        }

        public Object asset { get { return loaded; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// Progress reaches 1 three frames later; nothing is loaded (the start makes the objects).
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return new FrameOperation(3);
        }
    }
}
