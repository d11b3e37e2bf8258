// Stand-in for the game engine (UnityEngine): the built-in components, assets and services that the
// scripts use, headless: nothing is drawn or heard, but every value is kept for the host to show.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 0.02 s here, while Unity measures deltaTime from the real
        /// frame.
        /// </summary>
        public const float deltaTime = 0.02f;
        public static float time;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        internal static bool mouseButtonDown, mouseButtonUp;
        public static void SetMouse(Vector3 position, bool down, bool up) { mousePosition = position; mouseButtonDown = down; mouseButtonUp = up; }
        /// <summary>
        /// Only the left button, 0, is ever down here; Unity also reports the right and middle
        /// buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseButtonDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseButtonUp;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName => Engine.SceneName(loadedLevel);
        public static void LoadLevel(int index) => Engine.LoadLevel(index);
        public static void LoadLevel(string name) => Engine.LoadLevel(Engine.SceneIndex(name));
        public static void Quit() => Engine.QuitRequested = true;
        /// <summary>No browser here: the address is printed.</summary>
        public static void OpenURL(string url) => Console.WriteLine("Open URL: " + url);
    }

    public class TextAsset : Object { public string text; }
    public class Texture : Object { }
    public class Sprite : Object { }
    /// <summary>
    /// Every clip is 1 s long unless the field is set, while Unity reads the length from the sound
    /// and does not let it be set.
    /// </summary>
    public class AudioClip : Object { public float length = 1f; }
    public class Material { public Texture mainTexture; }

    public static class Resources
    {
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<(Type, string), Object> placeholders = new Dictionary<(Type, string), Object>();

        /// <summary>
        /// A TextAsset from Resources/path.json, a registered prefab, or for art a blank placeholder
        /// of the asked type, named after the path.
        /// </summary>
        public static Object Load(string path) => Load(path, null);
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        static Object Load(string path, Type type)
        {
            string file = Path.Combine(Root, path + ".json");
            if ((type == null || type == typeof(TextAsset)) && File.Exists(file)) return new TextAsset { name = path, text = File.ReadAllText(file) };
            if (type == null || type == typeof(GameObject) || type == typeof(Object))
            {
                GameObject prefab = Engine.Prefab(path);
                if (prefab != null) return prefab;
            }
            // Unlike Unity, which gives null for a path with no asset, any path here gives a
            // cached placeholder.
            type = type == null || type == typeof(Object) ? (path.StartsWith("Sounds/") ? typeof(AudioClip) : typeof(GameObject)) : type;
            if (!placeholders.TryGetValue((type, path), out Object asset))
            {
                string name = path.Substring(path.LastIndexOf('/') + 1);
                asset = type == typeof(GameObject) ? Engine.BuildAsset(() => new GameObject(name)) : (Object)Activator.CreateInstance(type);
                asset.name = name;
                placeholders[(type, path)] = asset;
            }
            return asset;
        }
    }

    /// <summary>Kept in a file named by the setting LANEBATTLE_PREFS (default: a file in the home folder).</summary>
    public static class PlayerPrefs
    {
        static string loadedPath;
        static Dictionary<string, string> values = new Dictionary<string, string>();

        static Dictionary<string, string> Values()
        {
            string path = Environment.GetEnvironmentVariable("LANEBATTLE_PREFS")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".lanebattle-prefs");
            if (path != loadedPath)
            {
                loadedPath = path;
                values = File.Exists(path)
                    ? File.ReadAllLines(path).Select(l => l.Split('\t', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
                    : new Dictionary<string, string>();
            }
            return values;
        }
        static void Set(string key, string value)
        {
            Values()[key] = value;
            // Each change rewrites the whole file at once, while Unity keeps changes in memory
            // until Save or quit.
            File.WriteAllLines(loadedPath, values.Select(p => p.Key + "\t" + p.Value));
        }

        public static int GetInt(string key, int defaultValue = 0) => Values().TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values().TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static void SetString(string key, string value) => Set(key, value);
    }

    /// <summary>A 1280x720 screen showing 64x36 world units around the camera.</summary>
    public class Camera : Behaviour
    {
        public const float Width = 1280, Height = 720, UnitsPerPixel = 64f / 1280;
        public static Camera main => Engine.LiveObjects().FirstOrDefault(g => g.tag == "MainCamera" && g.activeInHierarchy)?.GetComponent<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Width / 2) * UnitsPerPixel, c.y + (p.y - Height / 2) * UnitsPerPixel, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Width / 2, (p.y - c.y) / UnitsPerPixel + Height / 2, p.z - c.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 p) => ScreenToWorldPoint(new Vector3(p.x * Width, p.y * Height, p.z));
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        /// <summary>Each renderer, clones included, has a material of its own.</summary>
        [NonSerialized] public Material material = new Material();
    }
    public class SpriteRenderer : Renderer { public Sprite sprite; }
    public class MeshRenderer : Renderer { }
    public class TextMesh : Component { public string text = ""; }
    public class ParticleSystem : Component { public bool enableEmission = true; }

    public struct Bounds { public Vector3 center, extents; }

    public class Collider : Component
    {
        public bool enabled = true;
        public virtual Bounds bounds => new Bounds { center = transform.position };
    }
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        /// <summary>
        /// Rotation and a centre offset play no part here; in Unity a BoxCollider has a center and
        /// rotation widens its bounds.
        /// </summary>
        public override Bounds bounds => new Bounds { center = transform.position, extents = Vector3.Scale(size, transform.lossyScale) / 2 };
    }

    public struct RaycastHit { public Transform transform; }

    public static class LayerMask
    {
        public static int NameToLayer(string name) => name == "Drop" ? 8 : name == "Default" ? 0 : -1;
    }

    public static class Physics
    {
        /// <summary>
        /// Hits the enabled BoxCollider of an active object on a layer in the mask whose x-y box holds
        /// the origin's x-y; the nearest centre wins.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            // direction and maxDistance are never read, so unlike Unity the ray has neither a
            // direction nor a length.
            BoxCollider best = null;
            float bestDistance = float.MaxValue;
            foreach (GameObject go in Engine.LiveObjects().Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0))
            {
                foreach (BoxCollider box in go.components.OfType<BoxCollider>().Where(b => b.enabled && !b.destroyed))
                {
                    Bounds b = box.bounds;
                    if (Math.Abs(origin.x - b.center.x) > b.extents.x || Math.Abs(origin.y - b.center.y) > b.extents.y) continue;
                    float distance = Vector2.Distance(origin, b.center);
                    if (distance < bestDistance) { best = box; bestDistance = distance; }
                }
            }
            hit = new RaycastHit { transform = best?.transform };
            return best != null;
        }
    }

    public static class AudioListener { public static float volume = 1; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1, volume = 1;
        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying never goes back to false here, while Unity clears it when the clip ends.
        /// </summary>
        public void Play() => isPlaying = clip != null;
        void Awake() { if (playOnAwake) Play(); }
    }

    public enum WrapMode { Default, Once, Loop }
    public enum QueueMode { CompleteOthers, PlayNow }

    public class AnimationState
    {
        public string name;
        public float time;
        public bool playing;
    }

    /// <summary>Holds clip names; the one playing has its time running. playAutomatically plays clip at start.</summary>
    public class Animation : Behaviour
    {
        public List<string> clips = new List<string>();
        [NonSerialized] List<AnimationState> playStates;
        public string clip;
        public bool playAutomatically;
        public WrapMode wrapMode;

        List<AnimationState> states => playStates ??= clips.Select(c => new AnimationState { name = c }).ToList();

        public void AddClip(string name) => clips.Add(name);
        public AnimationState this[string name] => states.FirstOrDefault(s => s.name == name);

        public bool Play(string name)
        {
            AnimationState state = this[name];
            if (state == null) return false;
            foreach (AnimationState s in states) s.playing = false;
            state.playing = true;
            state.time = 0;
            return true;
        }
        /// <summary>
        /// Neither call blends or queues here: both start the clip at once, unlike Unity.
        /// </summary>
        public void CrossFade(string name) => Play(name);
        public void PlayQueued(string name, QueueMode mode = QueueMode.CompleteOthers) => Play(name);

        void Awake() { if (playAutomatically && clip != null) Play(clip); }
        void Update()
        {
            // Time runs on without end and wrapMode is never read, so no clip stops, unlike a Once
            // clip in Unity.
            foreach (AnimationState s in states.Where(s => s.playing)) s.time += Time.deltaTime;
        }
    }
}
