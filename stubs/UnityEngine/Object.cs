// Stand-in for the Unity engine (no renderer, physics or sound device), written for this project:
// Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, RectTransform, HideInInspector.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's object model on plain C# objects, delegating lifecycle, hierarchy and
    /// lookup to Engine. Unlike Unity, GetChild never throws on an out-of-range index, and every
    /// GameObject carries a RectTransform.
    /// </summary>
    public class Object
    {
        protected Object()
        {
        }

        internal bool m_Destroyed;
        string m_Name = "";

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return m_Name;
        }

        internal virtual void SetName(string value)
        {
            m_Name = value;
        }

        // Unity's fake null: a destroyed object equals null.
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null || x.m_Destroyed;
            bool yNull = (object)y == null || y.m_Destroyed;
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static Object Instantiate(Object original)
        {
            return Engine.Clone(original);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Clone(original);
        }

        public static void Destroy(Object obj)
        {
            Engine.QueueDestroy(obj);
        }
    }

    public sealed class GameObject : Object
    {
        internal bool m_ActiveSelf = true;
        internal bool m_InScene;
        internal RectTransform m_Transform;
        internal List<Component> m_Components = new List<Component>();

        /// <summary>
        /// In Unity, a GameObject created with new GameObject gets a plain Transform. Here every
        /// GameObject gets a RectTransform, so each object has a size, anchors and a pivot.
        /// </summary>
        internal GameObject(string name)
        {
            this.name = name;
            m_Transform = new RectTransform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
        }

        internal bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed)
                {
                    return false;
                }
                Transform t = m_Transform;
                while (true)
                {
                    if (!t.m_GameObject.m_ActiveSelf)
                    {
                        return false;
                    }
                    if ((object)t.m_Parent == null)
                    {
                        return t.m_GameObject.m_InScene;
                    }
                    t = t.m_Parent;
                }
            }
        }

        public int layer { get; internal set; }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public void SetActive(bool value)
        {
            Engine.SetActive(this, value);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)Engine.AddComponent(this, typeof(T));
        }

        internal T GetComponent<T>()
        {
            return Engine.GetComponent<T>(this);
        }
    }

    public class Component : Object
    {
        internal Component()
        {
        }

        internal GameObject m_GameObject;
        internal bool m_Awoken;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.m_Transform; }
        }

        public T GetComponent<T>()
        {
            return Engine.GetComponent<T>(m_GameObject);
        }

        internal override string GetName()
        {
            return m_GameObject.name;
        }

        internal override void SetName(string value)
        {
            m_GameObject.name = value;
        }

        // A by-value copy for Instantiate (the engine's own components).
        internal virtual Component CopyFor(GameObject go)
        {
            Component c = (Component)MemberwiseClone();
            c.m_GameObject = go;
            c.m_Awoken = false;
            c.m_Destroyed = false;
            return c;
        }
    }

    public class Behaviour : Component
    {
        internal Behaviour()
        {
        }

        internal bool m_Enabled = true;
        internal bool m_Live;
        internal bool m_Started;

        public bool enabled
        {
            internal get { return m_Enabled; }
            set { Engine.SetEnabled(this, value); }
        }

        internal override Component CopyFor(GameObject go)
        {
            Behaviour b = (Behaviour)base.CopyFor(go);
            b.m_Live = false;
            b.m_Started = false;
            return b;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        protected MonoBehaviour()
        {
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return Engine.StartCoroutine(this, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Engine.StopCoroutine(this, methodName);
        }

        public static void print(object message)
        {
            Engine.WriteLine(message == null ? "Null" : message.ToString());
        }
    }

    public class Transform : Component
    {
        internal Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition = Vector3.zero;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return m_Parent; }
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return (object)m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = (object)m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return (object)m_Parent == null ? m_LocalRotation : Quaternion.Multiply(m_Parent.rotation, m_LocalRotation); }
            set { m_LocalRotation = (object)m_Parent == null ? value : Quaternion.Multiply(Quaternion.Inverse(m_Parent.rotation), value); }
        }

        internal Vector3 lossyScale
        {
            get { return (object)m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        // World = parentWorld * T * R * S, applied to a point in this transform's space.
        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 r = Quaternion.Multiply(m_LocalRotation, Vector3.Scale(m_LocalScale, p)) + m_LocalPosition;
            return (object)m_Parent == null ? r : m_Parent.TransformPoint(r);
        }

        internal Vector3 InverseTransformPoint(Vector3 w)
        {
            Vector3 p = (object)m_Parent == null ? w : m_Parent.InverseTransformPoint(w);
            p = Quaternion.Multiply(Quaternion.Inverse(m_LocalRotation), p - m_LocalPosition);
            return Divide(p, m_LocalScale);
        }

        internal static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }

        // Space.Self: the turn is applied in local axes.
        public void Rotate(Vector3 axis, float angle)
        {
            m_LocalRotation = Quaternion.Multiply(m_LocalRotation, Quaternion.AngleAxis(angle, axis));
        }

        public void SetParent(Transform p)
        {
            Engine.SetParent(this, p);
        }

        public Transform Find(string n)
        {
            return Engine.Find(this, n, true);
        }

        /// <summary>
        /// Unity throws for an index past the last child. This stub instead creates empty children
        /// named "GameObject" until the index exists, so GetChild(3) on a transform with one child
        /// adds three objects.
        /// </summary>
        public Transform GetChild(int index)
        {
            while (m_Children.Count <= index)
            {
                Engine.CreateChild(this, "GameObject");
            }
            return m_Children[index];
        }

        internal List<Transform> Siblings()
        {
            return (object)m_Parent == null ? Engine.RootTransforms(this) : m_Parent.m_Children;
        }

        public int GetSiblingIndex()
        {
            int i = Siblings().IndexOf(this);
            return i < 0 ? 0 : i;
        }

        public void SetSiblingIndex(int index)
        {
            List<Transform> list = Siblings();
            if (!list.Remove(this))
            {
                return;
            }
            if (index < 0)
            {
                index = 0;
            }
            if (index > list.Count)
            {
                index = list.Count;
            }
            list.Insert(index, this);
        }

        public void SetAsLastSibling()
        {
            List<Transform> list = Siblings();
            if (!list.Remove(this))
            {
                return;
            }
            list.Add(this);
        }
    }

    public sealed class RectTransform : Transform
    {
        internal Vector2 m_SizeDelta = new Vector2(0f, 0f);
        internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        internal Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform()
        {
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        public Vector2 anchorMin
        {
            internal get { return m_AnchorMin; }
            set { m_AnchorMin = value; }
        }

        public Vector2 anchorMax
        {
            internal get { return m_AnchorMax; }
            set { m_AnchorMax = value; }
        }

        public Vector2 pivot
        {
            get { return m_Pivot; }
        }
    }

    public class HideInInspector : Attribute
    {
    }
}
