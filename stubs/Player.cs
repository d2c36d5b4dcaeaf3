// Stand-in of the Unity engine's player loop, the host's part: scenes registered by build index,
// frames that call the scripts and resume their coroutines, typed input and quitting. Written for
// this project; it is not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        /// <summary>
        /// Seconds of one frame before Time.timeScale.
        /// </summary>
        public const float FrameTime = 0.02f;
        internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// The live objects of the active scene; a prefab is not among them.
        /// </summary>
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static int ActiveScene { get; private set; } = -1;
        public static bool Quitted { get; private set; }
        internal static bool loading;
        internal static int pendingScene = -1;
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static float clock;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator root;
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object wait;
            public float until;
        }

        public static void RegisterScene(int buildIndex, Action builder) => scenes[buildIndex] = builder;

        /// <summary>
        /// Destroys the old scene's objects, runs the builder, then wakes the new scene's active
        /// objects once all of their fields are set.
        /// </summary>
        public static void Load(int buildIndex)
        {
            foreach (GameObject go in Objects.ToArray()) Destroy(go, 0);
            routines.Clear();
            doomed.Clear();
            Input.axes.Clear();
            pendingScene = -1;
            Quitted = false;
            ActiveScene = buildIndex;
            loading = true;
            try { scenes[buildIndex](); }
            finally { loading = false; }
            foreach (GameObject go in Objects.ToArray()) Awake(go);
        }

        /// <summary>
        /// Keeps a scene's template object out of the scene: it gets no Awake, Start or Update.
        /// </summary>
        public static void Prefab(GameObject go) => Objects.Remove(go);

        public static void Press(KeyCode key) => Input.keys.Add(key);

        public static void SetAxis(string axisName, float value) => Input.axes[axisName] = value;

        public static MonoBehaviour[] Scripts() => Objects.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();

        /// <summary>
        /// Start where due, Update, coroutines, delayed Destroys, a pending scene load, then this
        /// frame's keys are released.
        /// </summary>
        public static void Frame()
        {
            Routine[] waiting = routines.ToArray();
            MonoBehaviour[] scripts = Scripts();
            foreach (GameObject go in Objects.ToArray()) Awake(go);
            foreach (MonoBehaviour m in scripts)
                if (!m.started && Live(m)) { m.started = true; Call(m, "Start"); }
            foreach (MonoBehaviour m in scripts)
                if (m.started && Live(m)) Call(m, "Update");
            clock += Time.deltaTime;
            foreach (Routine r in waiting)
            {
                if (!r.owner) routines.Remove(r);
                else if (routines.Contains(r) && Ready(r)) Step(r);
            }
            foreach (var d in doomed.Where(d => d.Value <= clock).ToArray())
            {
                doomed.Remove(d);
                Destroy(d.Key, 0);
            }
            if (pendingScene >= 0) Load(pendingScene);
            Input.keys.Clear();
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += FrameTime) Frame();
        }

        static bool Live(MonoBehaviour m) => m && m.enabled && m.gameObject.activeInHierarchy;

        internal static void Awake(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().Where(m => !m.awoken).ToArray())
            {
                m.awoken = true;
                Call(m, "Awake");
            }
        }

        internal static void Call(MonoBehaviour m, string method)
        {
            MethodInfo info = m.GetType().GetMethod(method, Members, Type.EmptyTypes);
            info?.Invoke(m, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal static void Destroy(Object obj, float seconds)
        {
            if (seconds > 0) { doomed.Add(new KeyValuePair<Object, float>(obj, clock + seconds)); return; }
            if (!obj) return;
            obj.destroyed = true;
            if (obj is Component c) c.gameObject.components.Remove(c);
            if (!(obj is GameObject go)) return;
            foreach (Component component in go.components) component.destroyed = true;
            foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject, 0);
            go.transform.parent?.children.Remove(go.transform);
            Objects.Remove(go);
        }

        /// <summary>
        /// Runs the routine to its first yield at once, as the engine does.
        /// </summary>
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Routine r = new Routine { owner = owner, root = routine };
            r.stack.Push(routine);
            routines.Add(r);
            Step(r);
        }

        internal static void StopCoroutine(IEnumerator routine) => routines.RemoveAll(r => r.root == routine);

        static bool Ready(Routine r) =>
            r.wait is WaitUntil u ? u.predicate() : !(r.wait is WaitForSeconds) || clock >= r.until;

        /// <summary>
        /// A yielded IEnumerator runs to its end before the routine goes on.
        /// </summary>
        static void Step(Routine r)
        {
            while (r.stack.Count > 0 && routines.Contains(r))
            {
                IEnumerator e = r.stack.Peek();
                if (!e.MoveNext()) { r.stack.Pop(); continue; }
                if (e.Current is IEnumerator nested) { r.stack.Push(nested); continue; }
                r.wait = e.Current;
                if (e.Current is WaitForSeconds w) r.until = clock + w.seconds;
                return;
            }
            routines.Remove(r);
        }

        /// <summary>
        /// Calls OnApplicationQuit on every live script and writes PlayerPrefs.
        /// </summary>
        public static void Quit()
        {
            foreach (MonoBehaviour m in Scripts()) Call(m, "OnApplicationQuit");
            PlayerPrefs.Save();
            Quitted = true;
        }
    }
}
