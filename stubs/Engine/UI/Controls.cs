// Stand-in for the Unity engine: UnityEngine.UI controls (graphics, selectables, scrolling, layout values) and Canvas/CanvasGroup.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera;
        public int sortingOrder;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true, blocksRaycasts = true, ignoreParentGroups;

        /// <summary>Unity's rule for the groups above an object: (interactable, blocksRaycasts).</summary>
        internal static (bool interactable, bool blocks) Allows(GameObject go)
        {
            bool inter = true, blocks = true;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                bool stop = false;
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.isActiveAndEnabled) continue;
                    inter &= g.interactable; blocks &= g.blocksRaycasts;
                    stop |= g.ignoreParentGroups;
                }
                if (stop) break;
            }
            return (inter, blocks);
        }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public int fontSize = 14;
        public FontStyle fontStyle;
        public TextAnchor alignment;
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Type type;
        public float fillAmount = 1f;
        /// <summary>
        /// Uses the sprite's pixel size unchanged; Unity divides it by the image's pixelsPerUnit,
        /// so the two agree only when the sprite's and the canvas's reference pixels per unit
        /// match.
        /// </summary>
        public void SetNativeSize()
        {
            if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, ISelectHandler, IDeselectHandler
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        public Transition transition = Transition.ColorTint;
        [SerializeField] bool m_Interactable = true;
        public Graphic targetGraphic;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        /// <summary>As Unity's editor does when the control is added: the Graphic on the same object by default.</summary>
        public Image image
        {
            get { return (targetGraphic ?? (targetGraphic = GetComponent<Graphic>())) as Image; }
            set { targetGraphic = value; }
        }
        public Animator animator { get { return GetComponent<Animator>(); } }

        public virtual bool IsInteractable() { return m_Interactable && CanvasGroup.Allows(gameObject).interactable; }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsInteractable()) EngineHost.Select(gameObject, eventData);
        }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] ToggleGroup m_Group;
        [SerializeField] bool m_IsOn;

        public ToggleGroup group
        {
            get { return m_Group; }
            set { m_Group = value; if (value != null && m_IsOn && IsActive()) value.NotifyToggleOn(this); }
        }

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                // Here the group rule holds even when the group itself is disabled; Unity applies
                // it only while the group isActiveAndEnabled.
                if (m_Group != null && IsActive() && (m_IsOn || !m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(m_IsOn);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable()) isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;
        IEnumerable<Toggle> Toggles()
        {
            foreach (Toggle t in Object.FindObjectsOfType<Toggle>()) if (t.group == this) yield return t;
        }
        public bool AnyTogglesOn() { foreach (Toggle t in Toggles()) if (t.isOn) return true; return false; }
        public void NotifyToggleOn(Toggle toggle)
        {
            // No membership check here; Unity throws an ArgumentException when the toggle is not
            // registered with the group.
            foreach (Toggle t in Toggles()) if (t != toggle) t.isOn = false;
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        [SerializeField] float m_MinValue, m_MaxValue = 1f, m_Value;
        [SerializeField] bool m_WholeNumbers;

        public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value); } }
        public bool wholeNumbers { get { return m_WholeNumbers; } set { m_WholeNumbers = value; Set(m_Value); } }
        public float value { get { return m_Value; } set { Set(value); } }
        public float normalizedValue
        {
            get { return Mathf.Approximately(m_MinValue, m_MaxValue) ? 0 : Mathf.InverseLerp(m_MinValue, m_MaxValue, m_Value); }
            set { this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value); }
        }

        void Set(float input)
        {
            float v = Mathf.Clamp(input, Mathf.Min(m_MinValue, m_MaxValue), Mathf.Max(m_MinValue, m_MaxValue));
            if (m_WholeNumbers) v = Mathf.Round(v);
            if (m_Value == v) return;
            m_Value = v;
            onValueChanged.Invoke(v);
        }
    }

    public class Scrollbar : Selectable
    {
        [Serializable] public class ScrollEvent : UnityEvent<float> { }
        public ScrollEvent onValueChanged = new ScrollEvent();
        [SerializeField] float m_Value;
        public float size = 0.2f;
        public float value
        {
            get { return m_Value; }
            set { float v = Mathf.Clamp01(value); if (m_Value != v) { m_Value = v; onValueChanged.Invoke(v); } }
        }
    }

    /// <summary>Scroll positions 0..1 (vertical 1 = top); changes move the content by the part of it hidden by the view.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        public RectTransform content, viewport;
        public bool horizontal = true, vertical = true;
        public Vector2 velocity;
        [SerializeField] Vector2 m_Position = new Vector2(0, 1);

        public float horizontalNormalizedPosition { get { return m_Position.x; } set { SetPosition(value, 0); } }
        public float verticalNormalizedPosition { get { return m_Position.y; } set { SetPosition(value, 1); } }
        public Vector2 normalizedPosition
        {
            get { return m_Position; }
            set { SetPosition(value.x, 0); SetPosition(value.y, 1); }
        }

        float Hidden(int axis)
        {
            if (content == null) return 0;
            Rect view = (viewport ?? (RectTransform)transform).rect;
            return Mathf.Max(0, axis == 0 ? content.rect.width - view.width : content.rect.height - view.height);
        }

        void SetPosition(float value, int axis)
        {
            value = Mathf.Clamp01(value);
            float old = axis == 0 ? m_Position.x : m_Position.y;
            if (old == value) return;
            float move = (old - value) * Hidden(axis);
            if (axis == 0) m_Position.x = value; else m_Position.y = value;
            if (content != null) content.anchoredPosition += axis == 0 ? new Vector2(move, 0) : new Vector2(0, move);
            // Invoked at once on each change; Unity's ScrollRect sends onValueChanged from
            // LateUpdate, once a frame, when the bounds have moved.
            onValueChanged.Invoke(m_Position);
        }

        public virtual void OnBeginDrag(PointerEventData eventData) { velocity = Vector2.zero; }
        public virtual void OnDrag(PointerEventData eventData)
        {
            // Content moves with the pointer and stops at the ends; Unity's ScrollRect also lets
            // it overshoot elastically and keeps it gliding with inertia after the drag.
            if (horizontal && Hidden(0) > 0) SetPosition(m_Position.x - eventData.delta.x / Hidden(0), 0);
            if (vertical && Hidden(1) > 0) SetPosition(m_Position.y - eventData.delta.y / Hidden(1), 1);
        }
        public virtual void OnEndDrag(PointerEventData eventData) { }
    }

    public class InputField : Selectable, IPointerClickHandler
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public Text textComponent;
        public int characterLimit;
        [SerializeField] string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? "";
                // Only the length limit applies here; Unity's InputField also strips newlines from
                // a single-line field and runs its content-type validation.
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (textComponent != null) textComponent.text = v;
                if (m_Text == v) return;
                m_Text = v;
                onValueChanged.Invoke(v);
            }
        }

        /// <summary>
        /// Empty here; in Unity a click activates the field for typing.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour { }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
        /// <summary>
        /// Settings only: nothing places or sizes the children, as Unity's layout pass does.
        /// </summary>
        public Vector2 cellSize = new Vector2(100, 100), spacing;
        public Constraint constraint;
        public int constraintCount = 2;
    }

    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        /// <summary>
        /// Settings only: nothing scales the canvas from them, unlike Unity's CanvasScaler.
        /// </summary>
        public ScaleMode uiScaleMode;
        public Vector2 referenceResolution = new Vector2(800, 600);
        public float matchWidthOrHeight;
    }
}
