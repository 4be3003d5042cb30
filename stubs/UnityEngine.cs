// Stand-in for Unity's engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement), written from
// this project's calls; it is not Unity. No renderer or sound device: components hold plain state.
// Engine is the host's side: it registers scenes and steps frames, as Unity's player loop does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 up => new Vector3(0f, 1f, 0f);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
    }

    public class Object
    {
        public string name;

        /// <summary>
        /// Copies the object with its children and components; fields that point into the original
        /// tree point into the copy's. The copy joins the loaded scene.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            var copies = new Dictionary<Object, Object>();
            foreach (var g in Engine.Tree(original))
            {
                var copy = new GameObject(g.name) { isAsset = false, activeSelf = g.activeSelf };
                copy.components.Clear();
                copies[g] = copy;
                foreach (var c in g.components)
                {
                    var clone = (Component)c.MemberwiseClone();
                    copies[c] = clone;
                    copy.components.Add(clone);
                }
            }
            foreach (var c in copies.Values.OfType<Component>())
            {
                if (c is MonoBehaviour b)
                {
                    b.started = false;
                }
                for (var type = c.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(c) is Object o && copies.TryGetValue(o, out var mapped))
                        {
                            field.SetValue(c, mapped);
                        }
                    }
                }
            }
            var root = (GameObject)copies[original];
            root.transform.SetParent(null, false);
            return root;
        }

        /// <summary>
        /// Removes the object and its children from the scene, calls OnDestroy on their behaviours and cancels their invokes.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            foreach (var g in Engine.Tree(obj).Where(t => !t.destroyed))
            {
                foreach (var b in g.components.OfType<MonoBehaviour>())
                {
                    b.Call("OnDestroy");
                }
                g.destroyed = true;
                Engine.objects.Remove(g);
                Engine.invocations.RemoveAll(i => i.behaviour.gameObject == g);
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset = !Engine.sceneLoaded;
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// The first component; a RectTransform on UI objects.
        /// </summary>
        public Transform transform => (Transform)components[0];

        public void SetActive(bool value) => activeSelf = value;

        /// <summary>
        /// Adding a RectTransform makes this a UI object: it takes the place of the Transform.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            if (component is Transform && components.Count > 0)
            {
                components[0] = component;
            }
            else
            {
                components.Add(component);
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0f);

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invocations.Add(new Engine.Invocation { behaviour = this, method = methodName, due = Engine.time + time, repeat = repeatRate });
        }

        internal void Call(string method)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    /// <summary>
    /// Position, scale and parent; no rotation. Enumerating it gives its children.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Transform parent { get; private set; }

        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        /// <summary>
        /// World position: the parent's position plus the parent's scale times the local position.
        /// </summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition);
            set
            {
                var offset = parent == null ? value : value - parent.position;
                var scale = parent == null ? new Vector3(1f, 1f, 1f) : parent.lossyScale;
                localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
            }
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            var world = position;
            this.parent = parent;
            if (worldPositionStays)
            {
                position = world;
            }
        }

        public void Translate(Vector3 translation) => position = position + translation;

        public IEnumerator GetEnumerator() => Engine.objects.Where(g => g.transform.parent == this).Select(g => g.transform).ToList().GetEnumerator();
    }

    /// <summary>
    /// The transform of UI objects; anchoredPosition is its local position in the parent's units.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector3 anchoredPosition
        {
            get => localPosition;
            set => localPosition = value;
        }
    }

    public class Camera : Component
    {
        /// <summary>
        /// The camera of the loaded scene.
        /// </summary>
        public static Camera main => Engine.objects.Where(g => !g.isAsset).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class CanvasGroup : Component
    {
        public bool blocksRaycasts = true;
    }

    public class Animator : Component
    {
        /// <summary>
        /// The last trigger set, for the host to show.
        /// </summary>
        public string trigger;

        public void SetTrigger(string name) => trigger = name;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public float time;

        /// <summary>
        /// The last clip played by PlayOneShot, for the host to show.
        /// </summary>
        public AudioClip oneShot;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip) => oneShot = clip;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>
        /// Set by the host, as Unity's player settings do.
        /// </summary>
        public static string productName { get; set; } = "";

        public static void OpenURL(string url) => Console.WriteLine("Opens " + url);
    }

    /// <summary>
    /// Kept in playerprefs.txt (key=value lines) in the current folder: read at first use, written at each set.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string FileName = "playerprefs.txt";
        private static Dictionary<string, string> prefs;

        private static Dictionary<string, string> Prefs => prefs ??= Engine.ReadPairs(FileName);

        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var value) && int.TryParse(value, out var number) ? number : defaultValue;

        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out var value) ? value : defaultValue;

        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        public static void SetString(string key, string value)
        {
            Prefs[key] = value;
            File.WriteAllLines(FileName, Prefs.Select(p => p.Key + "=" + p.Value));
        }

        public static void DeleteAll()
        {
            Prefs.Clear();
            File.Delete(FileName);
        }
    }

    /// <summary>
    /// Stands in for Unity's remote settings server: ForceUpdate reads key=value lines from
    /// remote-settings.txt in the current folder and raises Updated; without that file it raises nothing.
    /// </summary>
    public static class RemoteSettings
    {
        private const string FileName = "remote-settings.txt";
        private static Dictionary<string, string> settings = new Dictionary<string, string>();

        public static event Action Updated;

        public static bool GetBool(string key, bool defaultValue = false) => settings.TryGetValue(key, out var value) && bool.TryParse(value, out var flag) ? flag : defaultValue;

        public static string GetString(string key, string defaultValue = "") => settings.TryGetValue(key, out var value) ? value : defaultValue;

        public static void ForceUpdate()
        {
            if (File.Exists(FileName))
            {
                settings = Engine.ReadPairs(FileName);
                Updated?.Invoke();
            }
        }
    }

    /// <summary>
    /// The host's side of the stand-in: scenes that it registers, and Unity's frame loop.
    /// </summary>
    public static class Engine
    {
        internal class Invocation
        {
            public MonoBehaviour behaviour;
            public string method;
            public float due, repeat;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invocations = new List<Invocation>();
        private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static bool sceneLoaded;
        internal static float time;

        public static void RegisterScene(int index, Action build) => scenes[index] = build;

        internal static void LoadScene(int index)
        {
            foreach (var g in objects.Where(g => !g.isAsset).ToList())
            {
                Object.Destroy(g);
            }
            sceneLoaded = true;
            scenes[index]();
        }

        /// <summary>
        /// One frame: Start of each new behaviour, Update of each active one, then the invokes that are due.
        /// </summary>
        public static void Step(float seconds)
        {
            Time.deltaTime = seconds;
            time += seconds;
            List<MonoBehaviour> fresh;
            while ((fresh = Behaviours().Where(b => !b.started).ToList()).Count > 0)
            {
                foreach (var b in fresh)
                {
                    b.started = true;
                    b.Call("Start");
                }
            }
            foreach (var b in Behaviours().ToList())
            {
                if (!b.gameObject.destroyed && b.gameObject.activeInHierarchy)
                {
                    b.Call("Update");
                }
            }
            foreach (var i in invocations.Where(i => i.due <= time).ToList())
            {
                if (i.repeat > 0f)
                {
                    i.due += i.repeat;
                }
                else
                {
                    invocations.Remove(i);
                }
                if (!i.behaviour.gameObject.destroyed)
                {
                    i.behaviour.Call(i.method);
                }
            }
        }

        private static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.Where(g => !g.isAsset && g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>());

        internal static List<GameObject> Tree(GameObject root)
        {
            var tree = new List<GameObject> { root };
            for (int i = 0; i < tree.Count; i++)
            {
                tree.AddRange(tree[i].transform.Cast<Transform>().Select(t => t.gameObject));
            }
            return tree;
        }

        /// <summary>
        /// Reads key=value lines; a later line wins over an earlier one with the same key.
        /// </summary>
        internal static Dictionary<string, string> ReadPairs(string path)
        {
            var pairs = new Dictionary<string, string>();
            foreach (var line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
            {
                int split = line.IndexOf('=');
                if (split > 0)
                {
                    pairs[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
                }
            }
            return pairs;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public bool raycastTarget = true;
    }

    public class Button : Component
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Destroys the loaded scene's objects and builds the scene that the host registered at that index.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);
    }
}
