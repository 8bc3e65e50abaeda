// A stand-in for the Unity engine: objects, components, their lifecycle calls and the player's
// frame. Engine, SceneManager.AddScene and the Screen setters are the stand-in's own, for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>Carried out at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.doomed.Add((GameObject)obj);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        bool active = true;
        /// <summary>
        /// Any string is accepted here, whereas Unity throws when a tag not defined in the project
        /// is set.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform => GetComponent<Transform>();
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            if (component is Transform replacement && transform != null)
            {
                replacement.TakeOver(transform);
                components.Remove(transform);
            }
            components.Add(component);
            Engine.Wake(this);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

        /// <summary>The first active object of that name.</summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        /// <summary>Calls the method of that name on each MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName, object value = null) =>
            Engine.Call(this, methodName, value == null ? new object[0] : new[] { value });
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public int childCount => children.Count;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;

        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 oldPosition = position;
            Quaternion oldRotation = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = oldPosition;
                rotation = oldRotation;
            }
        }

        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        internal void TakeOver(Transform old)
        {
            localPosition = old.localPosition;
            localRotation = old.localRotation;
            SetParent(old.parent, false);
            old.SetParent(null, false);
            foreach (Transform child in old)
            {
                child.SetParent(this, false);
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    /// <summary>The stand-in's own: what the Unity player does, for the host to call.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        static bool loading;

        /// <summary>One frame: Start where due, FixedUpdate, physics, Update, then the destroys.</summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Graphics.draws.Clear();
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            // Exactly one fixed step runs per frame whatever deltaTime is, while Unity runs as
            // many as the elapsed time needs. LateUpdate and OnDestroy are never called here.
            Send("FixedUpdate");
            Physics.Step(deltaTime);
            Send("Update");
            foreach (GameObject g in doomed.ToList())
            {
                Remove(g);
            }
            doomed.Clear();
        }

        internal static void Load(Action build)
        {
            // The new scene is built at once, inside this call, whereas Unity's LoadScene
            // completes in the next frame.
            objects.ToList().ForEach(Remove);
            loading = true;
            build();
            loading = false;
            objects.ToList().ForEach(Wake);
        }

        /// <summary>Awake for each behaviour of an active object that has not had it.</summary>
        internal static void Wake(GameObject g)
        {
            if (loading || !g.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            foreach (Transform child in g.transform)
            {
                Wake(child.gameObject);
            }
        }

        internal static void Call(GameObject g, string method, params object[] args)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
            {
                Call(b, method, args);
            }
        }

        static void Send(string method)
        {
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started))
            {
                Call(b, method);
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()).Where(b => b.gameObject.activeInHierarchy);

        static void Call(MonoBehaviour b, string method, params object[] args)
        {
            MethodInfo m = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m == null)
            {
                return;
            }
            Type wanted = args.Length == 1 ? m.GetParameters()[0].ParameterType : null;
            if (wanted != null && args[0] is IConvertible && wanted.IsPrimitive)
            {
                args = new[] { Convert.ChangeType(args[0], wanted) };
            }
            try
            {
                m.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                // A behaviour's exception leaves this call and stops the rest of the frame or
                // command; Unity logs it and goes on with the other scripts.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        static void Remove(GameObject g)
        {
            foreach (Transform child in g.transform)
            {
                Remove(child.gameObject);
            }
            g.transform.SetParent(null, false);
            g.destroyed = true;
            objects.Remove(g);
        }
    }

    public static class Time
    {
        /// <summary>The frame's time; inside FixedUpdate the fixed step's, which is the same here.</summary>
        public static float deltaTime { get; internal set; }
    }

    public enum ScreenOrientation
    {
        LandscapeLeft = 3,
        Landscape = LandscapeLeft
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static ScreenOrientation orientation { get; set; }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static event Action quitting;

        /// <summary>
        /// This only raises quitting, and the host loop ends at its next check; Unity's player
        /// closes instead.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// The bounds are dropped here, whereas Unity's RangeAttribute keeps them in its min and
        /// max fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    /// <summary>Ints kept by key; Save writes them to a file in the user's settings folder.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;

        static string File => System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData,
            Environment.SpecialFolderOption.DoNotVerify), "unity-stand-in", "PlayerPrefs.txt");

        static Dictionary<string, int> Values => values ??= System.IO.File.Exists(File)
            ? System.IO.File.ReadAllLines(File).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static void SetInt(string key, int value) => Values[key] = value;
        public static int GetInt(string key) => Values.TryGetValue(key, out int value) ? value : 0;
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void Save()
        {
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(File));
            System.IO.File.WriteAllLines(File, Values.Select(p => p.Key + "=" + p.Value));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();

        /// <summary>The stand-in's own: the code that makes the objects of that build index's scene.</summary>
        public static void AddScene(int buildIndex, Action build) => scenes[buildIndex] = build;

        /// <summary>The loaded scene's objects go, and those of the scene with that build index are made.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.Load(scenes[sceneBuildIndex]);
    }
}
