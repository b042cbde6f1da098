// Stand-in for Unity's player loop, and the handle a host (stubs/Player, the tests) drives it by:
// scene load with Awake in creation order, one frame per Step (Java-side messages, Start,
// FixedUpdate, physics, Update, coroutines, Invoke, OnGUI, deferred Destroy, one-frame input),
// assets registered for Resources.Load, the data and resources folders and the quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Objects made while this is set are assets (prefabs): they never get lifecycle calls.</summary>
        public static bool AssetMode;
        public static bool QuitRequested { get; internal set; }
        public static string DataPath = "";
        public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static Action<string> Output = Console.WriteLine;
        /// <summary>What GUI.Label drew in the last frame: the text and GUI.color.</summary>
        public static readonly List<(string text, Color color)> GuiLabels = new List<(string, Color)>();

        internal static bool Loading;
        internal static double time;
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<(Object obj, double at)> destroyQueue = new List<(Object, double)>();
        static readonly Queue<(string target, string method, string message)> messages = new Queue<(string, string, string)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static void RegisterAsset(string path, Object asset) => assets[path] = asset;

        /// <summary>Builds the scene in <paramref name="build"/>, then awakes its active objects in creation order.</summary>
        public static void LoadScene(Action build)
        {
            Loading = true;
            try { build(); }
            finally { Loading = false; }
            foreach (GameObject g in scene.ToList())
                if (g.activeInHierarchy) AwakeObject(g);
        }

        /// <summary>Runs one frame of 1/60 s.</summary>
        public static void Step()
        {
            time += Time.deltaTime;
            while (messages.Count > 0)
            {
                var (target, method, message) = messages.Dequeue();
                GameObject.Find(target)?.SendMessage(method, message);
            }
            foreach (MonoBehaviour b in Behaviours(false))
            {
                b.started = true;
                Call(b, "Start");
            }
            // FixedUpdate runs exactly once per Step here, whatever the frame length, while Unity
            // runs it zero or more times per frame at its own fixed timestep.
            foreach (MonoBehaviour b in Behaviours(true)) Call(b, "FixedUpdate");
            StepPhysics();
            // The loop itself sends no LateUpdate, OnEnable, OnDisable or OnDestroy messages,
            // unlike Unity, which sends all of these.
            foreach (MonoBehaviour b in Behaviours(true)) Call(b, "Update");
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.stopped || !Object.Alive(c.owner)) coroutines.Remove(c);
                else if (time >= c.resumeAt - 1e-9) Advance(c);
            }
            foreach (var due in invokes.Where(i => time >= i.at - 1e-9).ToList())
            {
                invokes.Remove(due);
                if (Object.Alive(due.owner)) Call(due.owner, due.method);
            }
            GuiLabels.Clear();
            foreach (MonoBehaviour b in Behaviours(true)) Call(b, "OnGUI");
            foreach (var due in destroyQueue.Where(d => time >= d.at - 1e-9).ToList())
            {
                destroyQueue.Remove(due);
                if (Object.Alive(due.obj)) DestroyNow(due.obj);
            }
            Input.Clear();
        }

        /// <summary>Delivers a Java-side UnitySendMessage on the next frame.</summary>
        internal static void SendMessageNextFrame(string target, string method, string message) =>
            messages.Enqueue((target, method, message));

        public static IEnumerable<GameObject> SceneObjects() => scene.Where(g => !g.IsDestroyed).ToList();

        static IEnumerable<MonoBehaviour> Behaviours(bool started) =>
            SceneObjects().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList())
                .Where(b => b.started == started && b.awakened && Object.Alive(b) && b.isActiveAndEnabled).ToList();

        internal static void Register(GameObject g) => scene.Add(g);

        internal static void AwakeTree(GameObject g)
        {
            if (g.isAsset || Loading || !g.activeInHierarchy) return;
            AwakeObject(g);
            foreach (Transform child in g.transform.children.ToList()) AwakeTree(child.gameObject);
        }

        static void AwakeObject(GameObject g)
        {
            foreach (Component c in g.components.ToList()) Awake(c);
        }

        internal static void Awake(Component c)
        {
            if (c is not MonoBehaviour b || b.awakened) return;
            b.awakened = true;
            Call(b, "Awake");
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            return methods[(type, name, parameters)] = found;
        }

        /// <summary>Calls a method by name, as Unity's messages do; an exception is logged and the frame goes on.</summary>
        internal static void Call(MonoBehaviour b, string name, object arg = null)
        {
            MethodInfo m = FindMethod(b.GetType(), name, 0);
            object[] args = null;
            if (arg != null && FindMethod(b.GetType(), name, 1) is MethodInfo withArg)
            {
                m = withArg;
                args = new[] { arg };
            }
            if (m == null) return;
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        static void LogException(Exception e) => Output("exception: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) { c.stopped = true; return; }
            }
            catch (Exception e)
            {
                LogException(e);
                c.stopped = true;
                return;
            }
            // Any yielded value other than WaitForSeconds only waits until the next frame here, a
            // Coroutine included; in Unity, yielding a Coroutine waits until that coroutine has
            // finished.
            c.resumeAt = time + (c.routine.Current is WaitForSeconds w ? w.seconds : 1e-6);
        }

        internal static void StopCoroutines(Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(which)) c.stopped = true;
        }

        internal static void StopCoroutinesIn(GameObject g)
        {
            var owners = new HashSet<MonoBehaviour>(g.transform.GetComponentsInChildrenAll().OfType<MonoBehaviour>());
            StopCoroutines(c => owners.Contains(c.owner));
        }

        static IEnumerable<Component> GetComponentsInChildrenAll(this Transform t) =>
            t.gameObject.components.Concat(t.children.SelectMany(GetComponentsInChildrenAll));

        internal static void Invoke(MonoBehaviour owner, string method, float seconds) => invokes.Add((owner, method, time + seconds));

        internal static void QueueDestroy(Object o, float seconds = 0)
        {
            if (Object.Alive(o)) destroyQueue.Add((o, time + seconds));
        }

        static void DestroyNow(Object o)
        {
            if (o is GameObject g)
            {
                g.transform.SetParent(null, false);
                foreach (Component c in g.transform.GetComponentsInChildrenAll()) c.gameObject.destroyed = true;
            }
            else if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            scene.RemoveAll(s => s.IsDestroyed);
        }

        static void StepPhysics()
        {
            // Contacts here are overlaps of the axis-aligned bounds of any two colliders on
            // different objects, with no Rigidbody needed and only OnCollisionEnter sent; Unity
            // tests the real collider shapes, needs a Rigidbody, treats triggers apart and also
            // sends OnCollisionStay and OnCollisionExit.
            var colliders = SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !a.bounds.Intersects(b.bounds)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToList())
                        Call(m, "OnCollisionEnter", new Collision(b));
                    foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>().ToList())
                        Call(m, "OnCollisionEnter", new Collision(a));
                }
            touching = now;
        }
    }
}
