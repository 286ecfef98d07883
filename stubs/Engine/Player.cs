// Stand-in for the Unity player loop: loading and unloading the scene, script messages by
// reflection, coroutines, Invoke, and the frame (60 a second, fixed steps of 0.02 s). The host
// (example/) drives it; nothing here is Unity's own API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public string name;
            public double resumeAt;
            public int lastFrame;
            public bool stopped;
        }

        class Invocation
        {
            public MonoBehaviour owner;
            public string name;
            public double due;
            public float repeat;
            public bool cancelled;
        }

        public const float FrameTime = 1f / 60f;
        public const float FixedTime = 0.02f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static List<Routine> routines = new List<Routine>();
        static List<Invocation> invokes = new List<Invocation>();
        static List<KeyValuePair<double, Action>> unscaledTimers = new List<KeyValuePair<double, Action>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static double time, unscaledTime, fixedAccumulator;
        internal static bool loaded;

        /// <summary>Set by Debug.Break; the host stops its running wait and clears it.</summary>
        public static bool paused;

        public static IReadOnlyList<GameObject> Objects { get { return objects; } }

        internal static void Register(GameObject g) { objects.Add(g); }

        /// <summary>Builds a scene (fields set before any Awake), then wakes its active objects in creation order.</summary>
        public static void Load(Action build)
        {
            Unload();
            build();
            loaded = true;
            foreach (var g in objects.ToList())
            {
                if (g.destroyed || g.wasActive || !g.activeInHierarchy) continue;
                g.wasActive = true;
                Activate(g, true);
            }
        }

        /// <summary>Destroys every object and resets time.</summary>
        public static void Unload()
        {
            foreach (var g in objects)
            {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
            }
            objects.Clear();
            routines = new List<Routine>();
            invokes = new List<Invocation>();
            unscaledTimers = new List<KeyValuePair<double, Action>>();
            Physics2D.contacts.Clear();
            time = unscaledTime = fixedAccumulator = 0;
            Time.timeScale = 1;
            Time.deltaTime = Time.unscaledDeltaTime = Time.time = Time.realtimeSinceStartup = 0;
            Time.frameCount = 0;
            loaded = paused = false;
            AudioSource.played.Clear();
            Debug.lines.Clear();
        }

        /// <summary>Runs after a change of activeSelf or parent: fires Awake/OnEnable/OnDisable where activeInHierarchy changed.</summary>
        internal static void Refresh(GameObject g)
        {
            if (!loaded || g.destroyed) return;
            bool now = g.activeInHierarchy;
            if (now != g.wasActive)
            {
                g.wasActive = now;
                Activate(g, now);
            }
            foreach (Transform child in g.transform) Refresh(child.gameObject);
        }

        static void Activate(GameObject g, bool active)
        {
            foreach (var c in g.components.ToList())
            {
                c.OnActivation(active);
                if (!(c is MonoBehaviour mb)) continue;
                if (active)
                {
                    if (!mb.awoken) Wake(mb);
                    else if (mb.enabled && g.activeInHierarchy) Call(mb, "OnEnable");
                }
                else
                {
                    foreach (var r in routines.Where(r => r.owner == mb)) r.stopped = true;
                    if (mb.enabled && mb.awoken) Call(mb, "OnDisable");
                }
            }
        }

        internal static void Wake(MonoBehaviour mb)
        {
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        internal static MethodInfo Find(Type type, string name)
        {
            MethodInfo m;
            if (methods.TryGetValue((type, name), out m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a script message by name; an exception is logged as Unity does, and play goes on.</summary>
        internal static void Call(MonoBehaviour mb, string name, object argument = null)
        {
            var m = Find(mb.GetType(), name);
            if (m == null) return;
            try
            {
                m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var r = new Routine { owner = owner, body = body, name = name };
            routines.Add(r);
            Advance(r);
            // The returned Coroutine is a new empty object not tied to the routine, so it cannot
            // be used to stop the routine or wait for it as a Unity Coroutine can.
            return new Coroutine();
        }

        static void Advance(Routine r)
        {
            r.lastFrame = Time.frameCount;
            bool more;
            try
            {
                more = r.body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
                more = false;
            }
            if (!more) { r.stopped = true; return; }
            var wait = r.body.Current as WaitForSeconds;
            // Only WaitForSeconds delays a routine; any other yielded value, a nested Coroutine or
            // another yield instruction included, resumes it next frame, whereas Unity waits for a
            // yielded coroutine to finish.
            r.resumeAt = wait == null ? -1 : time + wait.seconds - 1e-6;
        }

        internal static void StopRoutines(MonoBehaviour owner, string name)
        {
            foreach (var r in routines.Where(r => r.owner == owner && r.name == name)) r.stopped = true;
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float delay, float repeat)
        {
            invokes.Add(new Invocation { owner = owner, name = name, due = time + delay - 1e-6, repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string name)
        {
            foreach (var i in invokes.Where(i => i.owner == owner && i.name == name)) i.cancelled = true;
        }

        /// <summary>Calls back after that many seconds of unscaled time (used by the ad stand-in).</summary>
        internal static void AfterUnscaled(double seconds, Action action)
        {
            unscaledTimers.Add(new KeyValuePair<double, Action>(unscaledTime + seconds, action));
        }

        /// <summary>The components of that type on the live, active objects.</summary>
        internal static IEnumerable<T> Live<T>() where T : Component
        {
            return objects.ToList().Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.OfType<T>().ToList());
        }

        static void Message(string name)
        {
            foreach (var mb in Live<MonoBehaviour>())
                if (mb.enabled && mb.awoken && mb.started && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, name);
        }

        /// <summary>One frame of 1/60 s: Start, fixed steps with physics, Update, coroutines, invokes, animators.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            // Each frame lasts exactly 1/60 s, so deltaTime is always that times timeScale, unlike
            // Unity, where it follows the measured frame time.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.realtimeSinceStartup += FrameTime;
            unscaledTime += FrameTime;
            time += Time.deltaTime;
            Time.time = (float)time;

            foreach (var mb in Live<MonoBehaviour>())
            {
                if (mb.started || !mb.awoken || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                mb.started = true;
                Call(mb, "Start");
            }

            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= FixedTime - 1e-6)
            {
                fixedAccumulator -= FixedTime;
                Message("FixedUpdate");
                Physics2D.Step(FixedTime);
            }

            Message("Update");

            foreach (var r in routines.ToList())
            {
                if (r.stopped || r.owner.destroyed || r.lastFrame == Time.frameCount) continue;
                if (r.resumeAt < 0 || time >= r.resumeAt) Advance(r);
            }
            routines.RemoveAll(r => r.stopped || r.owner.destroyed);

            foreach (var i in invokes.ToList())
            {
                if (i.cancelled || i.owner.destroyed || time < i.due) continue;
                if (i.repeat < 0) i.cancelled = true;
                else i.due += i.repeat;
                var m = Find(i.owner.GetType(), i.name);
                // A missing or parameterised method is skipped silently, unlike Unity, which logs
                // an error when an Invoke target can't be called.
                if (m != null && m.GetParameters().Length == 0) Call(i.owner, i.name);
            }
            invokes.RemoveAll(i => i.cancelled || i.owner.destroyed);

            foreach (var t in unscaledTimers.Where(t => unscaledTime >= t.Key - 1e-6).ToList())
            {
                unscaledTimers.Remove(t);
                t.Value();
            }

            foreach (var c in Live<Component>())
                if (!(c is Behaviour b) || b.enabled) c.Tick(Time.deltaTime);
        }

        /// <summary>
        /// Instantiate: copies the hierarchy, each component field by field, with fields that point
        /// into the copied hierarchy pointed at the copies; Awake/OnEnable run if the copy is active.
        /// </summary>
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = null;

            void CopyTree(GameObject src)
            {
                var copy = new GameObject { tag = src.tag, selfActive = src.selfActive };
                copy.name = root == null ? src.name + "(Clone)" : src.name;
                root = root ?? copy;
                map[src] = copy;
                objects.Add(copy);
                foreach (var c in src.components)
                {
                    // MemberwiseClone copies every field, private and non-serialized ones too, and
                    // leaves reference-type fields such as lists shared with the original, whereas
                    // Unity copies only serialized data.
                    var cc = (Component)c.ShallowCopy();
                    copy.Attach(cc);
                    map[c] = cc;
                    pairs.Add(new KeyValuePair<Component, Component>(c, cc));
                    if (cc is Transform t) copy.transform = t;
                }
                foreach (Transform child in src.transform) CopyTree(child.gameObject);
            }

            CopyTree(original);
            foreach (var pair in pairs)
            {
                var copy = pair.Value;
                copy.OnCloned(pair.Key);
                for (var type = copy.GetType(); type != null; type = type.BaseType)
                {
                    foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = f.GetValue(copy);
                        // Only fields holding an Object or an Object array are remapped; a List of
                        // objects keeps pointing into the original hierarchy, unlike Unity, which
                        // remaps references inside serialized lists too.
                        if (value is Object o && map.ContainsKey(o)) f.SetValue(copy, map[o]);
                        else if (value is Object[] array && array.Any(x => x is Object && map.ContainsKey(x)))
                        {
                            var mapped = (Object[])array.Clone();
                            for (int i = 0; i < mapped.Length; i++)
                                if (mapped[i] is Object x && map.ContainsKey(x)) mapped[i] = map[x];
                            f.SetValue(copy, mapped);
                        }
                    }
                }
            }
            foreach (var pair in pairs)
                if (pair.Value is Transform t && t.parentTransform != null && t.gameObject != root) t.parentTransform.children.Add(t);
            root.transform.parentTransform = null;
            Refresh(root);
            return root;
        }
    }
}
