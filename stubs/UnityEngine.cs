// Plain stand-in of the Unity engine: only the members the plug-in, the game stand-in and the host call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            // The copy keeps the original's name, where Unity adds "(Clone)" to it.
            var copy = new GameObject { name = original.name };
            foreach (var c in original.components) copy.Add(c.Copy());
            foreach (var child in original.transform.children) Instantiate(child.gameObject, child.position, rotation, copy.transform);
            copy.transform.parent = parent;
            copy.transform.position = position;
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;

        public GameObject() => transform = new Transform { gameObject = this };

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        internal Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour m) { MonoBehaviour.live.Add(m); m.Send("Awake"); }
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() =>
            components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public new string name => gameObject.name;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        public Vector3 position;
        internal readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// Setting a parent only joins the new parent's children and leaves any old parent's list
        /// as it is, unlike Unity, which moves the transform.
        /// </summary>
        public Transform parent { set => value.children.Add(this); }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Only a direct child's exact name matches, while Unity's Find also takes paths such as
        /// a/b.
        /// </summary>
        public Transform Find(string childName) => children.Find(c => c.name == childName);
    }

    public class MonoBehaviour : Component
    {
        internal static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
        private bool started;

        // Awake when added, Start once before the first Update, Update every frame; an exception is logged and the frame goes on.
        internal void Send(string message)
        {
            try { GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null); }
            catch (TargetInvocationException e) { Console.WriteLine($"{e.InnerException.GetType().Name}: {e.InnerException.Message}"); }
        }

        public static void RunFrame()
        {
            for (int i = 0; i < live.Count; i++)
            {
                if (!live[i].started) { live[i].started = true; live[i].Send("Start"); }
                live[i].Send("Update");
            }
        }
    }

    public class Renderer : Component { public bool enabled = true; }
    public class MeshRenderer : Renderer { }

    public class Animator : Component
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
        internal override Component Copy() => new Animator();
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float maxDistance = 500f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, since no clip ever ends here, while in Unity it turns
        /// false when the clip finishes.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioClip : Object { }
    public class Material : Object { }

    public record struct Vector3(float x, float y, float z);

    public struct Quaternion { public static Quaternion identity; }

    /// <summary>
    /// A missing file makes LoadFromFile throw here, where Unity's LoadFromFile returns null.
    /// </summary>
    public class AssetBundle : Object
    {
        private Dictionary<string, string[]> assets;

        // Reads a text bundle: one asset a line, its name, then its components; a child's component as child/Component.
        public static AssetBundle LoadFromFile(string path) => new AssetBundle
        {
            assets = File.ReadAllLines(path).Where(l => !l.StartsWith("#")).Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                .Where(p => p.Length > 0).ToDictionary(p => p[0], p => p[1..])
        };

        public T LoadAsset<T>(string name) where T : Object
        {
            if (!assets.TryGetValue(name, out var parts)) return null;
            var asset = (T)Activator.CreateInstance(typeof(T));
            asset.name = name;
            if (asset is GameObject root) foreach (var part in parts)
            {
                var path = part.Split('/');
                var owner = root;
                if (path.Length > 1) (owner = new GameObject { name = path[0] }).transform.parent = root.transform;
                owner.Add((Component)Activator.CreateInstance(typeof(Object).Assembly.GetType("UnityEngine." + path[^1])));
            }
            return asset;
        }
    }
}
