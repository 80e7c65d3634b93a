// Stand-in for Unity's UnityEngine.UI (no Unity here): the UI components as plain holders of their
// state; nothing is laid out or drawn. Setting a value raises its event as Unity does, and a click
// (ExecuteEvents with IPointerClickHandler) runs a Button's onClick or flips a Toggle.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        Color colorField = Color.white;
        public Color color { get { return colorField; } set { colorField = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public bool raycastTarget { get; set; } = true;
        public virtual Material material { get; set; }
        /// <summary>
        /// Unity's Graphic returns its built-in white texture when it has none; this stub returns
        /// null.
        /// </summary>
        public virtual Texture mainTexture { get { return null; } }
        public virtual void SetNativeSize() { }
    }

    public class Text : Graphic
    {
        string textField = "";
        public virtual string text { get { return textField; } set { textField = value ?? ""; } }
        public bool supportRichText { get; set; } = true;
        public int fontSize { get; set; } = 14;
        // No font here: an estimate of half the font size per character.
        public float preferredWidth { get { return textField.Length * fontSize * 0.5f; } }
    }

    public class Image : Graphic
    {
        float fill = 1f;
        public Sprite sprite { get; set; }
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
        public override Texture mainTexture { get { return sprite?.texture; } }
        public float preferredWidth { get { return sprite == null ? 0f : sprite.rect.width; } }
        public float preferredHeight { get { return sprite == null ? 0f : sprite.rect.height; } }
        public override void SetNativeSize()
        {
            if (sprite != null && transform is RectTransform rt) rt.sizeDelta = sprite.rect.size;
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
        public override Texture mainTexture { get { return texture; } }
        public override void SetNativeSize()
        {
            if (texture != null && transform is RectTransform rt) rt.sizeDelta = new Vector2(texture.width, texture.height);
        }
    }

    public struct ColorBlock
    {
        public Color pressedColor { get; set; }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
        public ColorBlock colors { get; set; } = new ColorBlock { pressedColor = new Color(0.78431374f, 0.78431374f, 0.78431374f) };
        /// <summary>
        /// Only interactable and IsActive count here; Unity's Selectable also refuses interaction
        /// when an enclosing CanvasGroup has interactable turned off.
        /// </summary>
        internal bool Clickable { get { return IsActive() && interactable; } }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        /// <summary>
        /// eventData is ignored, so any pointer button clicks the button; Unity's Button reacts
        /// only to the left button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { if (Clickable) onClick.Invoke(); }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        bool on;
        ToggleGroup groupField;
        internal bool InGroup(ToggleGroup g) { return groupField == g && g != null && IsActive(); }
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public ToggleGroup group
        {
            get { return groupField; }
            set { groupField = value; if (on) value?.TurnedOn(this); }
        }
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                // With no allowSwitchOff here, a group always keeps its last toggle on, as a Unity
                // group does with allowSwitchOff at its default of false.
                if (!value && InGroup(groupField) && groupField.Members().All(t => t == this || !t.on)) return;
                on = value;
                if (value) groupField?.TurnedOn(this);
                onValueChanged.Invoke(value);
            }
        }
        internal void SwitchOff() { on = false; onValueChanged.Invoke(false); }
        /// <summary>
        /// The pressed button is not checked here either; Unity's Toggle flips only on a left
        /// click.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { if (Clickable) isOn = !isOn; }
    }

    public class ToggleGroup : UIBehaviour
    {
        // Unity's group holds its active, enabled toggles.
        internal IEnumerable<Toggle> Members() { return Object.FindObjectsOfType<Toggle>().Where(t => t.InGroup(this)); }
        public IEnumerable<Toggle> ActiveToggles() { return Members().Where(t => t.isOn).ToList(); }
        internal void TurnedOn(Toggle toggle)
        {
            foreach (var t in Members()) if (t != toggle && t.isOn) t.SwitchOff();
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        float min, max = 1f, val;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get { return min; } set { min = value; this.value = val; } }
        public float maxValue { get { return max; } set { max = value; this.value = val; } }
        public virtual float value
        {
            get { return val; }
            set
            {
                var v = Mathf.Clamp(value, min, max);
                if (v == val) return;
                val = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class InputField : Selectable
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        string textField = "";
        public Text textComponent { get; set; }
        /// <summary>
        /// Nothing in this stub raises onEndEdit, as no text is typed; in Unity it fires when
        /// editing ends.
        /// </summary>
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public string text
        {
            get { return textField; }
            set
            {
                var v = value ?? "";
                if (v == textField) return;
                textField = v;
                if (textComponent != null) textComponent.text = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public Vector2 velocity { get; set; }
        public float verticalNormalizedPosition { get; set; }
    }

    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : UIBehaviour
    {
        public float preferredWidth { get; set; } = -1f;
        public float preferredHeight { get; set; } = -1f;
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
        public Vector2 spacing { get; set; }
        public int constraintCount { get; set; } = 2;
    }

    [RequireComponent(typeof(RectTransform))]
    public class Shadow : UIBehaviour
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);
        public bool useGraphicAlpha { get; set; } = true;
        // No mesh is built here, so nothing calls this.
        public virtual void ModifyVertices(List<UIVertex> verts) { }
    }
}
