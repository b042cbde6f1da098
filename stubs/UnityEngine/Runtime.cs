// Stand-in for the rest of the Unity engine the scripts touch: Time, Screen, Application, Debug,
// Input, Resources, JsonUtility, Camera, plain physics colliders, Animation, audio, particles,
// the asset classes (blank placeholders a host makes by name), immediate-mode GUI and the
// AndroidJavaObject / AndroidJavaClass bridge to the Java-side stand-ins (Java.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Each frame lasts a fixed 1/60 s here, where Unity measures the real time since the last
        /// frame; timeScale is also fixed at 1 and cannot be set, unlike Unity's.
        /// </summary>
        public static float deltaTime => 1f / 60f;
        public static float timeScale => 1f;
        public static float time => (float)Engine.time;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is always 1080 by 1920, where Unity reports the real display size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Application
    {
        public static string persistentDataPath => Engine.DataPath;
        /// <summary>
        /// OpenURL only writes the address to the host output and Quit only raises a flag for the
        /// host, where Unity opens the URL and closes the player.
        /// </summary>
        public static void OpenURL(string url) => Engine.Output("open url: " + url);
        public static void Quit() => Engine.QuitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Output("log: " + message);
        public static void LogWarning(object message) => Engine.Output("warning: " + message);
        public static void LogError(object message) => Engine.Output("error: " + message);
    }

    public enum KeyCode { None, A, D, Q, R, Escape }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static Touch[] frameTouches = new Touch[0];

        /// <summary>Host use: hold a key for the next frame.</summary>
        public static void PressKey(KeyCode key) => keys.Add(key);
        /// <summary>Host use: the touches of the next frame.</summary>
        public static void SetTouches(params Touch[] touches) => frameTouches = touches;

        public static bool GetKey(KeyCode key) => keys.Contains(key);
        /// <summary>
        /// GetKeyDown answers the same as GetKey, so a key stays "just pressed" for as long as it
        /// is in the set; Unity gives true only on the frame the key went down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static int touchCount => frameTouches.Length;
        public static Touch[] touches => frameTouches;

        internal static void Clear()
        {
            keys.Clear();
            frameTouches = new Touch[0];
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            if (Engine.assets.TryGetValue(path, out Object asset)) return asset;
            foreach (string ext in new[] { ".txt", ".json" })
            {
                string file = Path.Combine(Engine.ResourcesFolder, path + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }

        public static Object Load(string path, Type type)
        {
            Object o = Load(path);
            return type.IsInstanceOfType(o) ? o : null;
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public static class JsonUtility
    {
        class Resolver : DefaultContractResolver
        {
            protected override JsonContract CreateContract(Type objectType)
            {
                JsonContract contract = base.CreateContract(objectType);
                if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(objectType))
                    contract.OnDeserializedCallbacks.Add((o, _) => ((ISerializationCallbackReceiver)o).OnAfterDeserialize());
                return contract;
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new Resolver() };

        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float scale = Screen.height / 2f / (v.z * (float)Math.Tan(fieldOfView * Math.PI / 360));
            return new Vector3(Screen.width / 2f + v.x * scale, Screen.height / 2f + v.y * scale, v.z);
        }
    }

    public abstract class Collider : Component
    {
        /// <summary>The world axis-aligned box around the collider's local box.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 c = LocalCenter, e = LocalExtents;
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = min * -1;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = transform.TransformPoint(c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z));
                    min = Vector3.Min(min, corner);
                    max = Vector3.Max(max, corner);
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        internal abstract Vector3 LocalCenter { get; }
        internal abstract Vector3 LocalExtents { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalExtents => size * 0.5f;
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        internal override Vector3 LocalCenter => center;
        /// <summary>
        /// The extents always lay the capsule's length along local Y; Unity's CapsuleCollider also
        /// has a direction that can lay it along X or Z.
        /// </summary>
        internal override Vector3 LocalExtents => new Vector3(radius, Math.Max(height / 2, radius), radius);
    }

    public class Collision
    {
        readonly Collider other;
        internal Collision(Collider other) { this.other = other; }
        public GameObject gameObject => other.gameObject;
        public Transform transform => other.transform;
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
    }

    public class AnimationState
    {
        internal AnimationClip clip;
        internal double startTime;
        public string name { get; internal set; }
        public float normalizedTime => (float)((Engine.time - startTime) / clip.length);
    }

    public class Animation : Behaviour, IEnumerable
    {
        [SerializeField] List<AnimationClip> clips = new List<AnimationClip>();
        [SerializeField] List<string> clipNames = new List<string>();
        [NonSerialized] Dictionary<string, AnimationState> states;
        [NonSerialized] string playing;

        Dictionary<string, AnimationState> States => states ??= clipNames.Select((n, i) => new AnimationState { name = n, clip = clips[i] })
            .ToDictionary(s => s.name);

        public void AddClip(AnimationClip clip, string newName)
        {
            clips.Add(clip);
            clipNames.Add(newName);
            states = null;
        }

        public bool Play(string animation)
        {
            if (!States.TryGetValue(animation, out AnimationState s)) return false;
            s.startTime = Engine.time;
            playing = animation;
            return true;
        }

        /// <summary>
        /// This stays true for the last clip started, however much time passes; Unity reports false
        /// once a non-looping clip has finished.
        /// </summary>
        public bool IsPlaying(string name) => playing == name;

        public AnimationState this[string name] => States.TryGetValue(name, out AnimationState s) ? s : null;

        public IEnumerator GetEnumerator() => States.Values.ToList().GetEnumerator();
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake;
        [NonSerialized] bool playing;
        [NonSerialized] double startTime;

        public bool isPlaying => playing && (loop || clip == null || Engine.time - startTime < clip.length);

        public void Play()
        {
            if (!isActiveAndEnabled) return;
            playing = true;
            startTime = Engine.time;
        }

        internal override void OnEnabledChanged()
        {
            if (!enabled) playing = false;
            else if (playOnAwake) Play();
        }
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] bool playing;
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
    }

    public class Texture : Object { }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    public class ParticleSystemRenderer : Component
    {
        public Material sharedMaterial = new Material();
        [NonSerialized] Material own;

        /// <summary>As in Unity, this renderer's own copy of the shared material.</summary>
        public Material material => own ??= new Material { name = sharedMaterial.name, mainTexture = sharedMaterial.mainTexture };
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            normal = new GUIStyleState { textColor = other.normal.textColor };
            fontSize = other.fontSize;
            alignment = other.alignment;
        }
    }

    public class GUISkin
    {
        public GUIStyle label { get; } = new GUIStyle();
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);
        public static GUISkin skin { get; } = new GUISkin();
        public static Color color { get; set; } = Color.white;

        /// <summary>
        /// Window draws nothing: it calls the window function at once and returns the rectangle
        /// unchanged; Label records only the text and GUI.color, ignoring position and style.
        /// </summary>
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            func(id);
            return clientRect;
        }

        public static void Label(Rect position, string text, GUIStyle style) => Engine.GuiLabels.Add((text, color));

        public static void DragWindow(Rect position) { }
    }

    /// <summary>A handle on a Java object: here a C# object of a Java-side stand-in (Java.cs).</summary>
    public class AndroidJavaObject : IDisposable
    {
        internal object target;
        internal Type type;

        protected AndroidJavaObject() { }
        internal AndroidJavaObject(object target) { this.target = target; type = target.GetType(); }

        public void Call(string methodName, params object[] args) => Invoke(target, methodName, args);

        public T Call<T>(string methodName, params object[] args) => Wrap<T>(Invoke(target, methodName, args));

        public T GetStatic<T>(string fieldName)
        {
            Engine.Output("android: " + type.Name + "." + fieldName);
            MemberInfo m = type.GetMember(fieldName, BindingFlags.Public | BindingFlags.Static).First();
            return Wrap<T>(m is PropertyInfo p ? p.GetValue(null) : ((FieldInfo)m).GetValue(null));
        }

        protected object Invoke(object instance, string methodName, object[] args)
        {
            args = args.Select(a => a is AndroidJavaObject j ? j.target : a).ToArray();
            Engine.Output("android: " + type.Name + "." + methodName + "(" + string.Join(", ", args.Select(a => a ?? "null")) + ")");
            MethodInfo m = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .First(x => x.Name == methodName && x.GetParameters().Length == args.Length);
            return m.Invoke(instance, args);
        }

        protected static T Wrap<T>(object result) =>
            result == null ? default : typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(result) : (T)result;

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            // The name is looked up as a C# type in this assembly, throwing if absent, where Unity
            // finds a Java class through JNI.
            type = typeof(AndroidJavaClass).Assembly.GetType(className, true);
        }

        public T CallStatic<T>(string methodName, params object[] args) => Wrap<T>(Invoke(null, methodName, args));
    }
}
