// Stand-in for the Unity engine (UnityEngine): objects, components and the frame loop that the
// game's scripts run in. The host (example/, tests/) registers a builder for each scene and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// The host's side of the engine: scenes, frames and key presses.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static List<Action> later = new List<Action>();
        internal static string activeScene = "", pendingScene;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        static List<Component> awaking;

        /// True once Application.Quit was called: the host stops.
        public static bool quit;

        public static IEnumerable<GameObject> Objects => objects.Where(o => o).ToList();

        public static void Register(string scene, Action builder) => scenes[scene] = builder;

        /// The key is down in the next frame and up in the one after.
        public static void Press(KeyCode key) => Input.pressed.Add(key);

        /// Runs an action on the next frame, as the services call back.
        internal static void Later(Action action) => later.Add(action);

        /// Starts again from nothing, as a new run of the player.
        public static void Reset()
        {
            objects.ForEach(o => o.Kill());
            objects.Clear(); loads.Clear(); later.Clear(); coroutines.Clear(); scenes.Clear();
            activeScene = ""; pendingScene = null; quit = false;
            Input.pressed.Clear(); Input.down.Clear(); Input.up.Clear();
            Time.time = 0; Time.timeScale = 1; Debug.unityLogger.logEnabled = true;
            GoogleMobileAds.Api.MobileAds.NoFill = false;
            GoogleMobileAds.Api.RewardBasedVideoAd.instance = null;
            AudienceNetwork.AudienceNetworkAds.NoFill = false;
            Facebook.Unity.FB.IsInitialized = false;
            Purchasing.UnityPurchasing.paid = false;
            global::LeanTween.tweens.Clear();
        }

        /// Ends the frame's scene and makes the named one with its registered builder.
        public static void Load(string scene)
        {
            pendingScene = null;
            loads.Clear();
            foreach (var o in objects.Where(o => !o.Root.keep).ToList()) o.Kill();
            objects.RemoveAll(o => !o);
            activeScene = scene;
            awaking = new List<Component>();
            if (scenes.TryGetValue(scene, out var build)) build();
            else Console.Error.WriteLine("[Unity] no scene " + scene);
            var made = awaking;
            awaking = null;
            made.ForEach(Awake);
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames && !quit; i++) Frame();
        }

        /// <summary>
        /// Runs Start and Update script by script, then FixedUpdate once for each script, whereas
        /// Unity runs FixedUpdate before Update, on a fixed timestep that can call it zero or
        /// several times in one frame.
        /// </summary>
        public static void Frame()
        {
            var due = later;
            later = new List<Action>();
            Input.Next();
            foreach (var b in Behaviours())
            {
                if (!b.started && Live(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
                if (Live(b)) Call(b, "Update");
            }
            foreach (var b in Behaviours().Where(Live)) Call(b, "FixedUpdate");
            foreach (var c in coroutines.ToList())
            {
                if (c.routine.Current is CustomYieldInstruction wait && wait.keepWaiting) continue;
                coroutines.Remove(c);
                if (c.owner) StartCoroutine(c.owner, c.routine);
            }
            foreach (var action in due) Guard(action, "callback");
            global::LeanTween.Update();
            loads.ToList().ForEach(l => l.Advance());
            Time.time += Time.deltaTime;
            if (pendingScene != null) Load(pendingScene);
        }

        static bool Live(Component c) => c && c.gameObject.activeInHierarchy;

        static List<MonoBehaviour> Behaviours() =>
            objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        /// <summary>
        /// Awake runs here whether or not the object is active; Unity holds back Awake on an
        /// inactive object until it is first activated.
        /// </summary>
        internal static void Awake(Component c)
        {
            if (awaking != null) awaking.Add(c);
            else if (c) Call(c, "Awake");
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine) =>
            Guard(() => { if (routine.MoveNext()) coroutines.Add((owner, routine)); }, owner.GetType().Name);

        /// Calls a method by name, private ones of base classes too, as Unity calls Awake, Update or SendMessage.
        internal static bool Call(object target, string name, params object[] args)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length >= args.Length && m.GetParameters().Skip(args.Length).All(p => p.IsOptional));
                if (m == null) continue;
                var values = m.GetParameters().Select((p, i) => i < args.Length ? Convert.ChangeType(args[i], p.ParameterType) : p.DefaultValue).ToArray();
                Guard(() => m.Invoke(target, values), t.Name + "." + name);
                return true;
            }
            return false;
        }

        /// An exception is printed and the frame goes on, as in Unity.
        static void Guard(Action action, string where)
        {
            try { action(); }
            catch (Exception e)
            {
                var inner = e is TargetInvocationException t ? t.InnerException : e;
                Console.Error.WriteLine("[Unity] " + inner.GetType().Name + " in " + where + ": " + inner.Message);
            }
        }
    }

    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        /// <summary>
        /// The object is destroyed at once here, whereas Unity destroys it only after the current
        /// Update loop.
        /// </summary>
        public static void Destroy(Object o) => o?.Kill();

        public static void DontDestroyOnLoad(Object o) => ((o as Component)?.gameObject ?? (GameObject)o).keep = true;

        public static T FindObjectOfType<T>() =>
            Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();

        internal virtual void Kill() => destroyed = true;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal GameObject Root => transform.parent == null ? this : transform.parent.gameObject.Root;

        /// <summary>
        /// Only the flag changes here; Unity also calls OnEnable or OnDisable on the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(r.type.IsInstanceOfType)) AddComponent(r.type);
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Engine.Awake(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() => transform.GetComponentInChildren<T>();

        /// <summary>
        /// Matches the whole name only, while Unity's Find also accepts a path through parents
        /// separated by '/'.
        /// </summary>
        public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        /// Calls the method on each script of the object; false when none has it.
        public bool SendMessage(string methodName, object value = null)
        {
            bool found = false;
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
                found |= Engine.Call(b, methodName, value == null ? new object[0] : new[] { value });
            return found;
        }

        internal override void Kill()
        {
            base.Kill();
            components.ForEach(c => c.Kill());
            foreach (var child in Engine.objects.Where(o => o.transform.parent == transform).ToList()) child.Kill();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>()
        {
            var own = GetComponent<T>();
            if (own != null) return own;
            return Engine.Objects.Where(o => o.transform.parent == transform && o.activeInHierarchy)
                .Select(o => o.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        /// <summary>
        /// The position is stored as given and is independent of the parent, whereas in Unity it is
        /// the world position and moving a parent moves its children.
        /// </summary>
        public Vector3 position { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 eulerAngles { get; set; }
        public Transform parent { get; set; }

        /// <summary>
        /// Adds the angles axis by axis, whereas Unity composes the rotation, so the results differ
        /// once more than one axis turns.
        /// </summary>
        public void Rotate(Vector3 eulers) => eulerAngles += eulers;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) => this.type = type;
    }
}
