// Stand-in for the game engine (UnityEngine): the player loop. It sends the life-cycle messages,
// clones objects, destroys them at the end of a frame, runs invokes and loads the registered scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static bool assetMode;
        static List<Behaviour> held;
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<(Object obj, float time)> doomed = new List<(Object, float)>();
        class Invocation { public MonoBehaviour target; public MethodInfo method; public float time, repeat; }
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static int? sceneToLoad;

        /// <summary>Set by Application.Quit; the host stops when it is set.</summary>
        public static bool QuitRequested;

        public static void RegisterScene(string name, Action build)
        {
            if (SceneIndex(name) < 0) scenes.Add((name, build));
        }
        public static void RegisterPrefab(string path, Func<GameObject> build) => prefabBuilders[path] = build;

        /// <summary>Builds an asset: its scripts never run and GameObject.Find never sees it.</summary>
        public static GameObject BuildAsset(Func<GameObject> build)
        {
            bool before = assetMode;
            assetMode = true;
            try { return build(); } finally { assetMode = before; }
        }

        internal static GameObject Prefab(string path)
        {
            if (!prefabs.TryGetValue(path, out GameObject prefab) && prefabBuilders.TryGetValue(path, out var build))
                prefabs[path] = prefab = BuildAsset(build);
            return prefab;
        }

        /// <summary>Every live scene object, depth first in creation order.</summary>
        public static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject root in roots.ToList())
                foreach (GameObject go in Walk(root)) yield return go;
        }
        static IEnumerable<GameObject> Walk(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
                foreach (GameObject g in Walk(child.gameObject)) yield return g;
        }

        static MethodInfo Message(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return messages[(type, name)] = found;
        }

        /// <summary>Sends a message by name.</summary>
        public static void Send(Component c, string name)
        {
            MethodInfo m = Message(c.GetType(), name);
            if (m != null) Call(m, c);
        }

        /// <summary>An exception thrown by a script is printed, as the engine logs it.</summary>
        static void Call(MethodInfo m, Component c)
        {
            try { m.Invoke(c, null); }
            catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
        }

        static void Awake(Behaviour b)
        {
            if (b.awoken || b.destroyed) return;
            b.awoken = true;
            Send(b, "Awake");
        }

        internal static void Added(Component c)
        {
            if (!(c is Behaviour b) || c.gameObject.isAsset) return;
            behaviours.Add(b);
            if (held != null) held.Add(b);
            else if (c.gameObject.activeInHierarchy) Awake(b);
        }

        internal static void AwakeHierarchy(GameObject go)
        {
            if (go.isAsset || held != null || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList())
                if (c is Behaviour b) Awake(b);
            foreach (Transform child in go.transform.children.ToList()) AwakeHierarchy(child.gameObject);
        }

        /// <summary>Holds Awake back while building, then runs it in the order the components were added.</summary>
        static void Build(Action build)
        {
            bool outer = held == null;
            if (outer) held = new List<Behaviour>();
            build();
            if (!outer) return;
            List<Behaviour> toWake = held;
            held = null;
            foreach (Behaviour b in toWake)
                if (!b.destroyed && b.gameObject.activeInHierarchy) Awake(b);
        }

        internal static T Clone<T>(T original) where T : Object
        {
            GameObject source = (original as GameObject) ?? (original as Component)?.gameObject;
            // Any other object, such as a TextAsset or AudioClip, comes back itself rather than
            // copied, unlike Unity's Instantiate, which makes a new one.
            if (source == null) return original;
            var map = new Dictionary<Object, Object>();
            GameObject copy = null;
            Build(() =>
            {
                copy = CopyHierarchy(source, map, null);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            });
            return original is GameObject ? (T)(Object)copy : (T)map[original];
        }

        static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map, Transform parent)
        {
            // Every copy keeps its source's name, while Unity adds (Clone) to the name of the
            // copied root.
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            go.activeSelfValue = source.activeSelfValue;
            map[source] = go;
            map[source.transform] = go.transform;
            if (parent != null) go.transform.parent = parent;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            go.transform.localEulerAngles = source.transform.localEulerAngles;
            foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
                map[c] = go.AddBare(c.GetType());
            foreach (Transform child in source.transform.children) CopyHierarchy(child.gameObject, map, go.transform);
            foreach (Component c in go.components) Added(c);
            return go;
        }

        /// <summary>
        /// Copies what the engine serialises: every field of the engine's own components but the
        /// [NonSerialized] ones, and the public or [SerializeField] fields of scripts. References inside the cloned hierarchy are
        /// pointed at the clone's counterparts.
        /// </summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool engineType = from.GetType().Assembly == typeof(Engine).Assembly;
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (t == typeof(Behaviour) && f.Name != "enabled" || f.IsNotSerialized) continue;
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Other values go across by reference, so a dictionary or an object of a
            // [Serializable] script class is shared with the original; Unity gives a
            // [Serializable] object a copy of its own and leaves a dictionary at the clone's
            // initial value.
            return value;
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj is null || obj.destroyed) return;
            // An asset is left alone without a word here; Unity also refuses but logs an error.
            if (((obj as GameObject) ?? (obj as Component)?.gameObject)?.isAsset == true) return;
            doomed.Add((obj, Time.time + delay));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToList()) DestroyComponent(c);
                go.transform.parent = null;
                go.destroyed = true;
                roots.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                behaviours.Remove(b);
                if (b.awoken) Send(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        internal static void AddInvoke(MonoBehaviour target, string name, float time, float repeat)
        {
            MethodInfo m = Message(target.GetType(), name);
            // A name with no matching parameterless method is dropped silently, while Unity logs
            // an error.
            if (m != null) invokes.Add(new Invocation { target = target, method = m, time = Time.time + time, repeat = repeat });
        }

        internal static void LoadLevel(int index) => sceneToLoad = index;
        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);
        internal static string SceneName(int index) => index >= 0 && index < scenes.Count ? scenes[index].name : "";

        /// <summary>Destroys every object not kept across loads, then builds the scene.</summary>
        public static void LoadScene(int index)
        {
            sceneToLoad = null;
            foreach (GameObject go in roots.Where(r => !r.keptOnLoad).ToList()) DestroyNow(go);
            doomed.RemoveAll(d => d.obj.destroyed);
            Application.loadedLevel = index;
            Build(scenes[index].build);
        }

        /// <summary>Destroys every live object, kept ones included (a fresh start for tests).</summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToList()) DestroyNow(go);
            doomed.Clear();
            invokes.Clear();
            sceneToLoad = null;
            QuitRequested = false;
        }

        /// <summary>
        /// One frame of 0.02 s: the host's mouse messages, Start, Update, invokes, then the destroys
        /// that are due and a requested scene load.
        /// </summary>
        public static void Step(Action mouse = null)
        {
            Time.time += Time.deltaTime;
            mouse?.Invoke();
            // The loop itself sends none of FixedUpdate, LateUpdate, OnEnable or OnDisable, which
            // Unity also sends.
            foreach (Behaviour b in behaviours.ToList())
            {
                if (b.destroyed || !b.awoken || b.started || !b.enabled || !b.gameObject.activeInHierarchy) continue;
                b.started = true;
                Send(b, "Start");
            }
            foreach (Behaviour b in behaviours.ToList())
                if (!b.destroyed && b.started && b.enabled && b.gameObject.activeInHierarchy) Send(b, "Update");
            foreach (Invocation i in invokes.ToList())
            {
                if (i.target.destroyed) { invokes.Remove(i); continue; }
                if (i.time > Time.time) continue;
                if (i.repeat < 0) invokes.Remove(i); else i.time += i.repeat;
                Call(i.method, i.target);
            }
            foreach (var d in doomed.Where(d => d.time <= Time.time).ToList())
            {
                doomed.Remove(d);
                DestroyNow(d.obj);
            }
            Input.mouseButtonDown = Input.mouseButtonUp = false;
            if (sceneToLoad is int index) LoadScene(index);
        }
    }
}
