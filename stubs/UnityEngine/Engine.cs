// Stand-in for the Unity engine: the host's part, which builds scenes, holds keys and plays frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every Step lasts exactly this long and runs FixedUpdate once, unlike Unity, where frame
        /// time varies and FixedUpdate may run zero or several times in one frame.
        /// </summary>
        public const float step = 0.02f;
        public static Action<string> builder;
        internal static double now;
        internal static string pending;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();

        public static void Hold(float horizontal, params string[] keys)
        {
            Input.horizontal = horizontal;
            Input.held = new HashSet<string>(keys);
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                now += step;
                Awaken(true);
                SendAll("FixedUpdate");
                Physics2D.Simulate();
                SendAll("Update");
                foreach (var c in coroutines.ToList())
                {
                    // A coroutine here keeps running while its owner's object is inactive, unlike
                    // Unity, which stops an object's coroutines when it is deactivated.
                    if (c.owner && now >= c.resumeAt - 1e-6 && !c.Advance())
                    {
                        coroutines.Remove(c);
                    }
                }
                SendAll("LateUpdate");
                Input.was = new HashSet<string>(Input.held);
                Sweep();
                if (pending != null)
                {
                    Load(pending);
                }
            }
        }

        public static void Load(string scene)
        {
            pending = null;
            objects.Where(o => !Up(o, g => g.kept)).ToList().ForEach(o => o.doomed = true);
            Sweep();
            SceneManager.active = new Scene { name = scene };
            builder(scene);
            Awaken(false);
            Sweep();
            SceneManager.Loaded();
        }

        public static void Reset()
        {
            objects.ForEach(o => o.doomed = true);
            Sweep();
            Physics2D.touching.Clear();
            now = 0;
            pending = null;
            Hold(0);
            Input.was.Clear();
            PlayerPrefs.values.Clear();
            SceneManager.Reset();
            Application.Reset();
        }

        private static bool Up(GameObject o, Func<GameObject, bool> test) => test(o) || (o.transform.parent != null && Up(o.transform.parent.gameObject, test));

        private static void Sweep()
        {
            foreach (var o in objects.Where(o => Up(o, g => g.doomed)).ToList())
            {
                objects.Remove(o);
                o.destroyed = o.transform.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
            }
            coroutines.RemoveAll(c => !c.owner);
        }

        private static Component[] Live() => Object.FindObjectsOfType<Component>();

        private static void Awaken(bool start)
        {
            var live = Live();
            foreach (var c in live.Where(c => !c.awoken).ToList())
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            foreach (var c in live.Where(c => start && !c.started).ToList())
            {
                c.started = true;
                Send(c, "Start");
            }
        }

        private static void SendAll(string message)
        {
            foreach (var c in Live())
            {
                if (c.started && c && c.gameObject.activeInHierarchy)
                {
                    Send(c, message);
                }
            }
        }

        internal static void Send(GameObject go, string message, object arg)
        {
            if (go && go.activeInHierarchy)
            {
                go.components.ToList().ForEach(c => Send(c, message, arg));
            }
        }

        private static void Send(Component c, string message, object arg = null)
        {
            for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m != null)
                {
                    m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
                    return;
                }
            }
        }
    }
}
