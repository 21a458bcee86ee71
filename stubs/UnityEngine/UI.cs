// Stand-in for Unity's engine (UnityEngine.UI): graphics, selectables and their events (state only, nothing is drawn)
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract partial class Graphic : UIBehaviour
    {
        Color m_Color = Color.white;
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public bool raycastTarget { get; set; } = true;
    }

    public abstract partial class MaskableGraphic : Graphic { }

    public partial class Image : MaskableGraphic
    {
        float m_FillAmount = 1f;
        public Sprite sprite { get; set; }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public partial class Text : MaskableGraphic
    {
        string m_Text = "";
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public partial class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public partial class Button : Selectable
    {
        public partial class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public partial class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;

        internal bool Active => gameObject.activeInHierarchy;

        bool AnyOtherOn(Toggle self)
        {
            foreach (Toggle t in FindObjectsOfType<Toggle>())
                if (t != self && t.group == this && t.isOn) return true;
            return false;
        }

        // 打开 on 时关掉同组的其他 Toggle
        internal void NotifyToggleOn(Toggle on)
        {
            foreach (Toggle t in FindObjectsOfType<Toggle>())
                if (t != on && t.group == this) t.isOn = false;
        }

        // 不允许全关时, 组里最后一个打开的 Toggle 不能被关掉
        internal bool KeepsOn(Toggle t) => !allowSwitchOff && !AnyOtherOn(t);
    }

    public partial class Toggle : Selectable
    {
        public partial class ToggleEvent : UnityEvent<bool> { }

        public ToggleGroup group;
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool m_IsOn;

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                bool inGroup = group != null && group.Active && gameObject.activeInHierarchy;
                if (!value && inGroup && group.KeepsOn(this)) return;
                m_IsOn = value;
                if (value && inGroup) group.NotifyToggleOn(this);
                onValueChanged.Invoke(value);
            }
        }
    }

    public partial class Slider : Selectable
    {
        public float minValue = 0f, maxValue = 1f;
        float m_Value;
        /// <summary>
        /// Setting value only clamps it to minValue..maxValue and fires no onValueChanged, unlike
        /// Unity's Slider.
        /// </summary>
        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp(value, minValue, maxValue); } }
    }

    public partial class InputField : Selectable
    {
        public partial class OnChangeEvent : UnityEvent<string> { }
        public partial class SubmitEvent : UnityEvent<string> { }

        string m_Text = "";
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

        // 与 Unity 相同: 文本改变时触发 onValueChanged
        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? "";
                if (m_Text == value) return;
                m_Text = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public partial class Scrollbar : Selectable { }

    public partial class GraphicRaycaster : BaseRaycaster { }
}
