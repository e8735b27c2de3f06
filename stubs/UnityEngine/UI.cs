// Stand-in for UnityEngine.UI: Graphic (colour), Text, Image (sprite, fillAmount, SetNativeSize), Button
// (onClick, interactable), Toggle (isOn fires onValueChanged on change), ScrollRect, VerticalLayoutGroup,
// the mesh-effect types (BaseMeshEffect, VertexHelper, UIVertex) and GraphicRaycaster. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        [SerializeField]
        Color m_Color = Color.white;
        public bool raycastTarget = true;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        [SerializeField]
        string m_Text = "";

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField]
        Sprite m_Sprite;
        [SerializeField]
        float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        public void SetNativeSize()
        {
            if (m_Sprite != null)
            {
                rectTransform.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
            }
        }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField]
        bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        /// <summary>
        /// This stub ignores eventData, so a click with any pointer button fires onClick. Unity's
        /// Button reacts only to the left button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && interactable)
            {
                m_OnClick.Invoke();
            }
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField]
        bool m_IsOn;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && interactable)
            {
                isOn = !isOn;
            }
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        public bool horizontal = true;
        public bool vertical = true;
        public RectTransform content;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        Vector2 m_NormalizedPosition = new Vector2(0, 1);

        public Vector2 normalizedPosition
        {
            get { return m_NormalizedPosition; }
            // Fires onValueChanged at once, even when the value is unchanged, and moves no
            // content. Unity's ScrollRect moves the content and raises the event from LateUpdate,
            // and only on a change.
            set
            {
                m_NormalizedPosition = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    /// <summary>
    /// The body is empty, so children are not arranged. Unity's VerticalLayoutGroup stacks and
    /// sizes them in a column.
    /// </summary>
    public class VerticalLayoutGroup : UIBehaviour
    {
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
        public Vector2 uv0;
    }

    public class VertexHelper
    {
        readonly List<UIVertex> m_Vertices = new List<UIVertex>();

        public int currentVertCount
        {
            get { return m_Vertices.Count; }
        }

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
        {
            UIVertex v = new UIVertex();
            v.position = position;
            v.color = color;
            v.uv0 = uv0;
            m_Vertices.Add(v);
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i)
        {
            vertex = m_Vertices[i];
        }

        public void SetUIVertex(UIVertex vertex, int i)
        {
            m_Vertices[i] = vertex;
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class GraphicRaycaster : UIBehaviour
    {
        /// <summary>
        /// Tests the pointer against an axis-aligned box around the graphic's world position, with
        /// no camera, pivot or depth sort. Unity's raycaster maps through the canvas camera and
        /// sorts its hits by depth.
        /// </summary>
        public virtual void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            foreach (Graphic g in GetComponentsInChildren<Graphic>())
            {
                if (!g.raycastTarget || !g.isActiveAndEnabled)
                {
                    continue;
                }
                Vector3 center = g.transform.position;
                Vector3 size = Vector3.Scale(g.rectTransform.sizeDelta, g.transform.lossyScale);
                Rect rect = new Rect(center.x - size.x / 2, center.y - size.y / 2, size.x, size.y);
                if (rect.Contains(eventData.position))
                {
                    RaycastResult hit = new RaycastResult();
                    hit.gameObject = g.gameObject;
                    resultAppendList.Add(hit);
                }
            }
        }
    }
}
