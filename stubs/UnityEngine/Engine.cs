// Stand-in for the Unity engine (not the engine itself): the host part that the player drives.
// It keeps the loaded scene's objects, runs frames in the engine's order (fixed steps and physics,
// Update, coroutines, LateUpdate, deferred destroys, OnGUI, deferred destroys, level load), finds
// messages by name, clones objects for Instantiate and leaves fields as the engine's serializer would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// The time step is fixed at 1/30 of a second, unlike Unity, whose frame time varies.
        /// </summary>
        public const float FrameTime = 1f / 30;
        public const float FixedStep = 0.02f;
        /// <summary>The build list: scene names and the code that creates each scene's objects.</summary>
        public static List<(string name, Action build)> Levels = new List<(string, Action)>();
        public static readonly List<string> Errors = new List<string>();
        public static bool QuitRequested;
        public static int frameCount;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> pendingDestroy = new List<GameObject>();
        internal static int pendingLevel = -1;
        static double fixedAccumulator;
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        class Routine { public MonoBehaviour owner; public IEnumerator body; public double resumeAt; public int frame; }

        public static IEnumerable<GameObject> Objects => objects;

        /// <summary>Starts the player: fresh time, input, random numbers and prefs file, then scene 0.</summary>
        public static void Start(List<(string, Action)> levels, string prefsPath)
        {
            Levels = levels;
            Errors.Clear();
            QuitRequested = false;
            frameCount = 0;
            fixedAccumulator = 0;
            Time.Reset();
            Input.Reset();
            // The seed is always 1, so every run draws the same numbers; Unity seeds its generator
            // differently on each run.
            Random.generator = new System.Random(1);
            AudioListener.volume = 1;
            PlayerPrefs.Open(prefsPath);
            Load(0);
        }

        static void Load(int index)
        {
            foreach (var o in objects) o.destroyed = true;
            objects = new List<GameObject>();
            routines.Clear();
            pendingDestroy.Clear();
            pendingLevel = -1;
            Physics.contacts.Clear();
            GUI.LevelLoaded();
            Application.loadedLevel = index;
            Time.timeSinceLevelLoad = 0;
            Levels[index].build();
            foreach (var b in objects.SelectMany(o => o.components).OfType<MonoBehaviour>()) SerializerDefaults(b);
            foreach (var o in objects.ToList())
                if (o.activeInHierarchy) AwakeObject(o);
        }

        public static void Frame()
        {
            frameCount++;
            Time.Advance(FrameTime * Time.timeScale);
            RunStarts();
            fixedAccumulator += FrameTime * Time.timeScale;
            while (fixedAccumulator >= FixedStep)
            {
                fixedAccumulator -= FixedStep;
                Time.deltaTime = FixedStep;
                Call("FixedUpdate");
                Physics.Step(FixedStep);
            }
            Time.deltaTime = FrameTime * Time.timeScale;
            RunStarts();
            Call("Update");
            ResumeRoutines();
            Call("LateUpdate");
            DestroyPending();   // what the frame's updates destroyed is gone before the frame is drawn
            GUI.BeginFrame();
            // OnGUI runs once per frame here; Unity calls it once for each GUI event, layout and
            // repaint included.
            Call("OnGUI");
            DestroyPending();
            if (pendingLevel >= 0) Load(pendingLevel);
            Input.EndFrame();
        }

        static IEnumerable<MonoBehaviour> Live() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();

        static void RunStarts()
        {
            foreach (var b in Live())
                if (b.awoken && !b.started && b.enabled && !b.IsGone) { b.started = true; Send(b, "Start"); }
        }

        static void Call(string message)
        {
            foreach (var b in Live())
            {
                if (!b.enabled || !b.awoken || b.IsGone || !b.gameObject.activeInHierarchy) continue;
                if (message == "OnGUI") GUI.changed = false;
                else if (!b.started) continue;
                Send(b, message);
            }
        }

        internal static void AwakeTree(GameObject root)
        {
            foreach (var o in Tree(root).ToList())
                if (o.activeInHierarchy) AwakeObject(o);
        }

        static void AwakeObject(GameObject o)
        {
            foreach (var b in o.components.OfType<MonoBehaviour>().ToList())
                if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
        }

        internal static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (var c in root.transform.children.ToList())
                foreach (var o in Tree(c.gameObject)) yield return o;
        }

        /// <summary>Calls a message by name; one that returns IEnumerator is started as a coroutine.</summary>
        internal static void Send(MonoBehaviour b, string name, object arg = null)
        {
            var type = b.GetType();
            if (!methods.TryGetValue((type, name), out var m))
                methods[(type, name)] = m = type.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (m is null) return;
            try
            {
                var result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine) StartCoroutine(b, routine);
            }
            catch (TargetInvocationException e) { Report(type.Name + "." + name, e.InnerException); }
        }

        static void Report(string where, Exception e)
        {
            Errors.Add(where + ": " + e);
            Console.Error.WriteLine("exception in " + where + ": " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            if (Step(r)) routines.Add(r);
            return new Coroutine();
        }

        static bool Step(Routine r)
        {
            try
            {
                if (!r.body.MoveNext()) return false;
            }
            catch (Exception e) { Report(r.owner.GetType().Name + " coroutine", e); return false; }
            r.frame = frameCount;
            // Only WaitForSeconds delays a coroutine; any other yielded value, a Coroutine
            // included, resumes it on the next frame, whereas Unity waits for the nested coroutine
            // to finish.
            r.resumeAt = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            return true;
        }

        static void ResumeRoutines()
        {
            foreach (var r in routines.ToList())
            {
                if (r.owner.IsGone) { routines.Remove(r); continue; }
                if (frameCount > r.frame && Time.time >= r.resumeAt && !Step(r)) routines.Remove(r);
            }
        }

        static void DestroyPending()
        {
            if (pendingDestroy.Count == 0) return;
            var gone = new HashSet<GameObject>();
            foreach (var go in pendingDestroy)
                foreach (var o in Tree(go)) { o.destroyed = true; gone.Add(o); }
            foreach (var go in pendingDestroy) go.transform.parent = null;
            pendingDestroy.Clear();
            objects.RemoveAll(gone.Contains);
            routines.RemoveAll(r => r.owner.IsGone);
            Physics.contacts.RemoveWhere(c => c.a.IsGone || c.b.IsGone);
        }

        internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var root = CloneTree(source, map);
            root.transform.localPosition = position;
            root.transform.localRotation = rotation;
            foreach (var pair in map.ToList())
                if (pair.Key is MonoBehaviour b) CopyFields(b, (MonoBehaviour)pair.Value, map);
            if (root.activeInHierarchy) AwakeTree(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelf = source.activeSelf };
            map[source] = clone;
            map[source.transform] = clone.transform;
            source.transform.CopyTo(clone.transform);
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var copy = clone.AddComponent(c.GetType());
                c.CopyTo(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.children)
                CloneTree(child.gameObject, map).transform.parent = clone.transform;
            return clone;
        }

        // Public fields of scripts, as the engine's serializer copies them; references into the
        // cloned hierarchy point at the clones.
        static void CopyFields(MonoBehaviour from, MonoBehaviour to, Dictionary<Object, Object> map)
        {
            to.enabled = from.enabled;
            foreach (var f in ScriptFields(from.GetType()))
            {
                object v = f.GetValue(from);
                if (v is Object o && map.TryGetValue(o, out var mapped)) v = mapped;
                else if (v is Array a) v = a.Clone();
                f.SetValue(to, v);
            }
        }

        static IEnumerable<FieldInfo> ScriptFields(Type t) =>
            t.GetFields(BindingFlags.Public | BindingFlags.Instance)
             .Where(f => f.DeclaringType.Assembly != typeof(Engine).Assembly && !f.IsNotSerialized && !f.IsInitOnly);

        static bool IsPlain(Type t) => t == typeof(GUIStyle) ||
            (t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && t != typeof(string) && !t.IsArray && !typeof(Delegate).IsAssignableFrom(t));

        // A null public array becomes empty; null plain [Serializable] objects and GUIStyles become new ones.
        static void SerializerDefaults(object target)
        {
            foreach (var f in ScriptFields(target.GetType()))
            {
                var t = f.FieldType;
                var v = f.GetValue(target);
                if (t.IsArray && t.GetArrayRank() == 1)
                {
                    var e = t.GetElementType();
                    if (v is null) f.SetValue(target, v = Array.CreateInstance(e, 0));
                    if (!IsPlain(e)) continue;
                    var a = (Array)v;
                    for (int i = 0; i < a.Length; i++)
                    {
                        if (a.GetValue(i) is null) a.SetValue(Activator.CreateInstance(e), i);
                        if (e != typeof(GUIStyle)) SerializerDefaults(a.GetValue(i));
                    }
                }
                else if (IsPlain(t))
                {
                    if (v is null) f.SetValue(target, v = Activator.CreateInstance(t));
                    if (t != typeof(GUIStyle)) SerializerDefaults(v);
                }
            }
        }

        /// <summary>
        /// A name that is not in the list leaves no load pending, so nothing happens, where Unity
        /// reports an error.
        /// </summary>
        internal static void LoadLevel(string name) => pendingLevel = Levels.FindIndex(l => l.name == name);
    }
}
