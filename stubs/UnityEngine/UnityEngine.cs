// Stand-in for the Unity engine (not the engine): the members that the game's scripts call, and the
// frame loop and scene loading that a host program drives through Engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's side of the engine: the loaded scene's objects, its builder and the frames.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> Objects = new();
        public static Action<string> Builder;
        public static string Scene;
        internal static string Pending;

        public static void Load(string scene)
        {
            Objects.Clear();
            Scene = scene;
            Builder(scene);
        }

        /// <summary>Awake on new components, Start on those not yet started, then Update on all.</summary>
        public static void Frame()
        {
            var live = Objects.Where(o => o.activeSelf).SelectMany(o => o.Components).ToList();
            // Awake waits here for the next frame, whereas Unity calls it as soon as the component
            // of an active object is added.
            foreach (var c in live.Where(c => !c.Awoken)) { c.Awoken = true; Call(c, "Awake"); }
            foreach (var c in live.Where(c => !c.Started)) { c.Started = true; Call(c, "Start"); }
            // Update reaches every component on an active object, whether enabled or not, while
            // Unity skips disabled behaviours.
            foreach (var c in live) Call(c, "Update");
            // Time moves a fixed sixtieth of a second per frame here. Unity's Time.time follows
            // the real length of each frame.
            Time.time += 1f / 60;
            if (Pending != null)
            {
                var scene = Pending;
                Pending = null;
                Load(scene);
            }
        }

        internal static void Call(Component c, string method) =>
            c.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.Invoke(c, null);
    }

    public static class Time
    {
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        public static int width = 800, height = 600;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for one run, unlike Unity, which keeps PlayerPrefs between
        /// sessions.
        /// </summary>
        static readonly Dictionary<string, string> saved = new();
        public static string GetString(string key) => saved.TryGetValue(key, out var value) ? value : "";
        public static void SetString(string key, string value) => saved[key] = value;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public enum TextAnchor { UpperLeft, MiddleCenter }

    public class GameObject
    {
        public string name;
        internal readonly List<Component> Components = new();
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            if (component is Transform t)
            {
                Components.Remove(transform);
                transform = t;
            }
            Components.Add(component);
            if (component is TextMesh) AddComponent<Renderer>();
            return component;
        }

        public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Only the object's own flag is checked, while Unity also requires every parent to be
        /// active.
        /// </summary>
        public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.activeSelf && o.name == name);

        public void SendMessage(string methodName)
        {
            foreach (var c in Components.ToList()) Engine.Call(c, methodName);
        }
    }

    public class Component
    {
        internal bool Awoken, Started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>The object itself, then its parents.</summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>The engine's log, written to standard error.</summary>
        public static void print(object message) => Console.Error.WriteLine(message);
    }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 position, localScale = new Vector3(1, 1, 1);
    }

    public class RectTransform : Transform { }

    public class AudioClip
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        bool playing, paused;
        float startedAt, pausedAt;

        /// <summary>True while it plays, unpaused, and loops or is still within its clip.</summary>
        public bool isPlaying => playing && !paused && (loop || clip != null && Time.time - startedAt < clip.length);

        public void Play()
        {
            playing = true;
            paused = false;
            startedAt = Time.time;
        }

        public void Stop() => playing = paused = false;

        public void Pause()
        {
            if (!isPlaying) return;
            paused = true;
            pausedAt = Time.time;
        }

        public void UnPause()
        {
            if (!paused) return;
            paused = false;
            startedAt += Time.time - pausedAt;
        }
    }

    public class Material { }

    public class Font
    {
        public Material material = new Material();
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Font font;
        public TextAnchor anchor;
        public int fontSize;
        public Color32 color;
    }
}
