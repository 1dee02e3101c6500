// Stand-in for the Unity engine: the frame loop, scenes, time, input, preferences and coroutines.
// Not Unity's code. Engine itself is the stand-in's own entry point for the example and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Runs the loaded scene one fixed step of 0.02 s at a time.</summary>
    public static class Engine
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static List<(MonoBehaviour owner, IEnumerator routine, float until)> coroutines = new List<(MonoBehaviour, IEnumerator, float)>();
        internal static string pendingScene;

        /// <summary>Registers the code that builds a scene, as the scene file would.</summary>
        public static void Register(string name, Action build) { scenes[name] = build; }

        /// <summary>Puts an object out of the scene, as a prefab: it runs only once cloned.</summary>
        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name);
            roots.Remove(prefab);
            return prefab;
        }

        public static void Load(string name)
        {
            foreach (GameObject o in roots.ToList()) Forget(o);
            destroys.Clear();
            coroutines.Clear();
            Physics.touching.Clear();
            pendingScene = null;
            Time.levelLoad = Time.time;
            scenes[name]();
        }

        public static void Frame()
        {
            Send("FixedUpdate");
            Physics.Step();
            Send("Update");
            foreach (AI.NavMeshAgent agent in Object.FindObjectsOfType<AI.NavMeshAgent>()) agent.Step();
            foreach (var c in coroutines.ToList())
            {
                bool running = c.owner && c.owner.gameObject.activeInHierarchy;
                if (running && Time.time < c.until) continue;
                coroutines.Remove(c);
                if (running) StartCoroutine(c.owner, c.routine);
            }
            Send("LateUpdate");
            foreach (var d in destroys.Where(d => d.at <= Time.time).ToList())
            {
                destroys.Remove(d);
                if (d.obj is GameObject g) Forget(g);
                else if (d.obj is Component c) c.gameObject.components.Remove(c);
                d.obj.destroyed = true;
            }
            if (pendingScene != null) Load(pendingScene);
            Time.time += Time.deltaTime;
            Input.last = new HashSet<KeyCode>(Input.held);
        }

        internal static IEnumerable<GameObject> ActiveObjects()
        {
            var stack = new Stack<GameObject>(roots.Where(o => o.activeSelf).Reverse());
            while (stack.Count > 0)
            {
                GameObject o = stack.Pop();
                yield return o;
                foreach (Transform c in Enumerable.Reverse(o.transform.children))
                    if (c.gameObject.activeSelf) stack.Push(c.gameObject);
            }
        }

        /// <summary>Starts the behaviours that have not started, then sends the message to all.</summary>
        static void Send(string message)
        {
            MonoBehaviour[] all = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (MonoBehaviour b in all.Where(b => !b.started))
            {
                b.started = true;
                Invoke(b, "Start");
            }
            foreach (MonoBehaviour b in all) Invoke(b, message);
        }

        /// <summary>Calls the method of that name on the most derived class that has one, at any access level.</summary>
        internal static void Invoke(MonoBehaviour b, string message, params object[] args)
        {
            if (!b || !b.gameObject.activeInHierarchy) return;
            if (!messages.TryGetValue((b.GetType(), message), out MethodInfo m))
            {
                for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
                messages[(b.GetType(), message)] = m;
            }
            try { m?.Invoke(b, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(e.InnerException); }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!routine.MoveNext()) return;
            // null and WaitForFixedUpdate go on in the next frame.
            float wait = routine.Current is WaitForSeconds w ? w.seconds : Time.deltaTime / 2;
            coroutines.Add((owner, routine, Time.time + wait));
        }

        static void Forget(GameObject o)
        {
            o.destroyed = true;
            if (o.transform.parent == null) roots.Remove(o);
            else o.transform.parent.children.Remove(o.transform);
            foreach (Transform c in o.transform.children.ToList()) Forget(c.gameObject);
        }
    }

    public static class Time
    {
        internal static float levelLoad;
        public static float time { get; internal set; }
        public static float deltaTime => 0.02f;
        public static float timeSinceLevelLoad => time - levelLoad;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>With one fixed step a frame, this waits for the next frame.</summary>
    public class WaitForFixedUpdate { }

    public enum KeyCode { Space, Escape, Mouse0, Mouse1 }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), last = new HashSet<KeyCode>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>Sets what is held from the next frame on, as the keyboard would; each call presses its keys anew.</summary>
        public static void Hold(IEnumerable<KeyCode> keys, IDictionary<string, float> axisValues)
        {
            held = new HashSet<KeyCode>(keys);
            last.Clear();
            axes = new Dictionary<string, float>(axisValues);
        }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !last.Contains(key); }
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0; }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
    }

    public static class Application
    {
        /// <summary>Set by Quit; the example's loop ends on it.</summary>
        public static bool quitRequested { get; private set; }
        public static void Quit() { quitRequested = true; }
    }

    public static class Debug
    {
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The load happens at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
    }
}
