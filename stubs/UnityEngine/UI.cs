// Stand-in for the Unity engine (no renderer, physics or sound device), written for this project:
// UnityEngine.UI (Graphic, Image, Text, Button, InputField, ScrollRect) and UnityEngine.EventSystems.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Imitates UnityEngine.UI and EventSystems, with raycasts done as rect tests over the scene
    /// tree.
    /// </summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected UIBehaviour()
        {
        }
    }

    public abstract class AbstractEventData
    {
        protected AbstractEventData()
        {
        }
    }

    public class BaseEventData : AbstractEventData
    {
        internal BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { internal get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; internal set; }
    }

    public class EventSystem : UIBehaviour
    {
        internal EventSystem()
        {
        }

        internal static EventSystem s_Current;

        /// <summary>
        /// In Unity, current is null when no EventSystem exists. This stub creates one on first
        /// access.
        /// </summary>
        public static EventSystem current
        {
            get
            {
                if ((object)s_Current == null)
                {
                    GameObject go = Engine.CreateDetached("EventSystem");
                    s_Current = new EventSystem();
                    Engine.Attach(go, s_Current);
                }
                return s_Current;
            }
        }

        // Every active object with an enabled Image or Text whose rect holds the point, topmost (drawn last) first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            List<GameObject> hits = new List<GameObject>();
            foreach (Transform root in Engine.Roots())
            {
                Collect(root, eventData.position, hits);
            }
            for (int i = hits.Count - 1; i >= 0; i--)
            {
                RaycastResult r = new RaycastResult();
                r.gameObject = hits[i];
                raycastResults.Add(r);
            }
        }

        static void Collect(Transform t, Vector2 point, List<GameObject> hits)
        {
            GameObject go = t.m_GameObject;
            if (!go.m_ActiveSelf)
            {
                return;
            }
            UnityEngine.UI.Graphic g = Engine.Find<UnityEngine.UI.Image>(go);
            if ((object)g == null || !g.m_Enabled)
            {
                g = Engine.Find<UnityEngine.UI.Text>(go);
            }
            if ((object)g != null && g.m_Enabled)
            {
                RectTransform rt = go.m_Transform;
                Vector3 pos = rt.position;
                Vector3 scale = rt.lossyScale;
                float w = Math.Abs(rt.m_SizeDelta.x * scale.x);
                float h = Math.Abs(rt.m_SizeDelta.y * scale.y);
                float left = pos.x - w * rt.m_Pivot.x;
                float bottom = pos.y - h * rt.m_Pivot.y;
                // Half-open, as Unity's Rect.Contains: a zero-size rect holds no point.
                if (point.x >= left && point.x < left + w && point.y >= bottom && point.y < bottom + h)
                {
                    hits.Add(go);
                }
            }
            foreach (Transform child in t.m_Children)
            {
                Collect(child, point, hits);
            }
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public abstract class Graphic : UIBehaviour
    {
        protected Graphic()
        {
        }

        internal Color m_Color = Color.white;
        internal Material m_Material;

        /// <summary>
        /// In Unity, a graphic with no material set returns the shared default material, not a
        /// fresh instance.
        /// </summary>
        public virtual Color color
        {
            internal get { return m_Color; }
            set { m_Color = value; }
        }

        // Each graphic has its own material.
        public virtual Material material
        {
            get
            {
                if ((object)m_Material == null)
                {
                    m_Material = new Material();
                }
                return m_Material;
            }
        }

        internal override Component CopyFor(GameObject go)
        {
            Graphic g = (Graphic)base.CopyFor(go);
            g.m_Material = null;
            return g;
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
        protected MaskableGraphic()
        {
        }
    }

    public class Image : MaskableGraphic
    {
        internal Image()
        {
        }

        public Sprite sprite { get; set; }
    }

    public class Text : MaskableGraphic
    {
        internal Text()
        {
        }

        string m_Text = "";

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }
    }

    public class Selectable : UIBehaviour
    {
        internal Selectable()
        {
        }
    }

    public class Button : Selectable
    {
        internal Button()
        {
        }
    }

    public class InputField : Selectable
    {
        internal InputField()
        {
        }

        string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }
    }

    public class ScrollRect : UIBehaviour
    {
        internal ScrollRect()
        {
        }
    }
}
