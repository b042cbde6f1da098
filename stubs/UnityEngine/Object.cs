// Stand-in for Unity's object model: Object (with the Unity null), GameObject, Component,
// Transform, RectTransform, Behaviour and MonoBehaviour (coroutines, Invoke), Instantiate's
// cloning with references remapped, and the serialization attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        internal static bool Alive(Object o) => o is not null && !o.IsDestroyed;
        internal virtual bool IsDestroyed => destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !Alive(a), bNull = !Alive(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && !Alive(this);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Unity's Object.ToString adds the type in parentheses after the name; this stub returns
        /// the bare name.
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object obj) => Engine.QueueDestroy(obj);
        public static void Destroy(Object obj, float t) => Engine.QueueDestroy(obj, t);
        /// <summary>
        /// Does nothing in this stub; Unity keeps the object alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            T copy = Clone(original, out GameObject root);
            root.transform.SetParent(parent, false);
            Engine.AwakeTree(root);
            return copy;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T copy = Clone(original, out GameObject root);
            root.transform.SetParent(parent, false);
            root.transform.position = position;
            root.transform.rotation = rotation;
            Engine.AwakeTree(root);
            return copy;
        }

        static T Clone<T>(T original, out GameObject root) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            root = CloneTree(source, null, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && from is not Transform)
                    CopySerializedFields(from, (Component)pair.Value, map);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform);
            copy.tag = source.tag;
            copy.activeSelfField = source.activeSelf;
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Where(c => c is not Transform))
            {
                var made = (Component)Activator.CreateInstance(c.GetType(), true);
                made.gameObject = copy;
                copy.components.Add(made);
                map[c] = made;
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopySerializedFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f))
                        f.SetValue(to, Remap(f.GetValue(from), f.FieldType, map));
        }

        static bool IsSerialized(FieldInfo f) =>
            (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly &&
            !typeof(Delegate).IsAssignableFrom(f.FieldType) &&
            !(f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() != typeof(List<>));

        internal static object Remap(object value, Type type, Dictionary<object, object> map)
        {
            if (value == null) return type == typeof(string) ? "" : null;
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (value is Events.UnityEventBase e) return e.CloneRemapped(map);
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), type.GetElementType(), map), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list) copy.Add(Remap(item, type.GetGenericArguments()[0], map));
                return copy;
            }
            // Plain class values come back as the same instance here, so the original and the
            // clone share them, whereas Unity copies serializable class fields by value.
            return value;
        }
    }

    public class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeSelfField = true;
        [NonSerialized] internal bool isAsset;

        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }

        public GameObject(string name) : this(name, false) { }

        /// <summary>Host use: a UI object gets a RectTransform in place of a Transform.</summary>
        public GameObject(string name, bool rect)
        {
            this.name = name;
            transform = rect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            isAsset = Engine.AssetMode;
            if (!isAsset) Engine.Register(this);
        }

        public bool activeSelf => activeSelfField;

        public bool activeInHierarchy =>
            activeSelfField && !IsDestroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Unity sends OnEnable or OnDisable when this changes; here activating only awakens
        /// components not yet awakened in the tree, and deactivating only stops the coroutines in
        /// it.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            activeSelfField = value;
            if (value) Engine.AwakeTree(this);
            else Engine.StopCoroutinesIn(this);
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            c.gameObject = this;
            components.Add(c);
            if (!isAsset && !Engine.Loading && activeInHierarchy) Engine.Awake(c);
            return c;
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() => transform.GetComponentInChildren<T>();

        /// <summary>
        /// A method that no component has is skipped silently here, while Unity's default for this
        /// overload logs an error when nothing receives the message.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                Engine.Call(b, methodName, value);
        }

        /// <summary>
        /// Only an exact name match is found here; Unity also reads a name that contains '/' as a
        /// path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) =>
            Engine.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
    }

    public class Component : Object
    {
        [NonSerialized] GameObject owner;

        public GameObject gameObject { get => owner; internal set => owner = value; }
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        internal override bool IsDestroyed => destroyed || owner is null || owner.IsDestroyed;

        public T GetComponent<T>() => owner.GetComponent<T>();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => Walk(transform).SelectMany(t => t.gameObject.components)
            .Where(c => !c.destroyed).OfType<T>().ToArray();

        static IEnumerable<Transform> Walk(Transform t)
        {
            if (!t.gameObject.activeInHierarchy) yield break;
            yield return t;
            foreach (Transform child in t.children.ToList())
                foreach (Transform d in Walk(child)) yield return d;
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set { if (m_Enabled != value) { m_Enabled = value; OnEnabledChanged(); } }
        }

        public bool isActiveAndEnabled => m_Enabled && gameObject.activeInHierarchy;

        /// <summary>
        /// This base body is empty, so changing enabled sends no message here, unlike Unity, which
        /// sends OnEnable or OnDisable.
        /// </summary>
        internal virtual void OnEnabledChanged() { }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal double resumeAt;
        internal bool stopped;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awakened, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, 0);
            return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName) => Engine.StopCoroutines(c => c.owner == (object)this && c.methodName == methodName);

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.stopped = true; }

        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentField;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        Quaternion rotationField = Quaternion.identity;

        public Quaternion localRotation { get => rotationField; set => rotationField = value.normalized; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get => parentField;
            set => SetParent(value, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            parentField?.children.Remove(this);
            parentField = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetSiblingIndex(int index)
        {
            if (parentField == null) return;
            parentField.children.Remove(this);
            parentField.children.Insert(Math.Clamp(index, 0, parentField.children.Count), this);
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentField == null ? local : parentField.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = parentField == null ? p : parentField.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRotation) * (inParent - localPosition);
            return Vector3.Scale(v, new Vector3(Inv(localScale.x), Inv(localScale.y), Inv(localScale.z)));
        }

        static float Inv(float f) => f == 0 ? 0 : 1 / f;

        public Vector3 position
        {
            get => parentField == null ? localPosition : parentField.TransformPoint(localPosition);
            set => localPosition = parentField == null ? value : parentField.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentField == null ? localRotation : parentField.rotation * localRotation;
            set => localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);

        public void Translate(Vector3 translation) => position += rotation * translation;

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// This is simply the x and y of localPosition here; Unity measures anchoredPosition from
        /// the anchor reference point, so the two agree only for some anchor settings.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
