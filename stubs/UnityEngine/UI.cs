// Stand-in for Unity's UI (UnityEngine.UI: Graphic, Text, Image, Button, BaseMeshEffect,
// VertexHelper; UnityEngine.UIVertex) and events (UnityEngine.Events: UnityAction, UnityEvent
// with the persistent listeners the inspector wires, copied and remapped by Instantiate).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public abstract class UnityEventBase
    {
        [Serializable]
        internal class PersistentCall
        {
            public Object target;
            public string methodName;
            public Object argument;
        }

        [SerializeField] internal List<PersistentCall> persistentCalls = new List<PersistentCall>();

        /// <summary>Host use: a listener as the inspector wires it (target component, method name, optional object argument).</summary>
        public void AddPersistentListener(Object target, string methodName, Object argument = null) =>
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });

        internal object CloneRemapped(Dictionary<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (PersistentCall p in persistentCalls)
                copy.AddPersistentListener((Object)Object.Remap(p.target, typeof(Object), map), p.methodName,
                    (Object)Object.Remap(p.argument, typeof(Object), map));
            return copy;
        }

        protected void InvokePersistent()
        {
            foreach (PersistentCall p in persistentCalls.ToList())
            {
                if (!Object.Alive(p.target)) continue;
                int count = p.argument is null ? 0 : 1;
                Engine.FindMethod(p.target.GetType(), p.methodName, count)?.Invoke(p.target, count == 0 ? null : new object[] { p.argument });
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] UnityAction calls;

        public void AddListener(UnityAction call) => calls += call;

        public void Invoke()
        {
            InvokePersistent();
            calls?.Invoke();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        /// <summary>
        /// Setting color only stores it; Unity's Graphic also marks its vertices dirty so the
        /// element redraws.
        /// </summary>
        public virtual Color color { get => m_Color; set => m_Color = value; }
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value; }
    }

    public class Image : Graphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class Selectable : MonoBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
    }

    public class VertexHelper
    {
        readonly List<UIVertex> vertices = new List<UIVertex>();
        public int currentVertCount => vertices.Count;
        public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = vertices[i];
        public void SetUIVertex(UIVertex vertex, int i) => vertices[i] = vertex;
        /// <summary>
        /// Only the four vertices are appended; Unity's AddUIVertexQuad also adds the indices of
        /// the quad's two triangles.
        /// </summary>
        public void AddUIVertexQuad(UIVertex[] verts) => vertices.AddRange(verts);
    }

    public abstract class BaseMeshEffect : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
        public abstract void ModifyMesh(VertexHelper vh);
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>The scripts name this namespace and call nothing in it.</summary>
    public static class SceneManager { }
}
