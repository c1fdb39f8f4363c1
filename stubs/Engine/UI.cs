// Stand-in for Unity's UI module (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): plain state, no rendering.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> m_Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_Listeners.Add(call); }
        public void RemoveAllListeners() { m_Listeners.Clear(); }

        public void Invoke()
        {
            foreach (var call in m_Listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class Text : Graphic
    {
        [SerializeField] private string m_Text = "";

        public string text { get { return m_Text; } set { m_Text = value; } }
    }

    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = value; } }

        /// <summary>No art is shipped, so there is no native size to take.</summary>
        public void SetNativeSize()
        {
        }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private readonly ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } }
    }

    /// <summary>Turning a toggle of the group on turns the group's other toggles off.</summary>
    public class Toggle : Selectable
    {
        [SerializeField] private bool m_IsOn;
        [SerializeField] private ToggleGroup m_Group;

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                // Setting isOn raises no value-changed event here, unlike Unity's Toggle, which
                // invokes onValueChanged; only the group hears of a toggle turning on.
                m_IsOn = value;
                if (value && m_Group != null) m_Group.NotifyToggleOn(this);
            }
        }

        void OnEnable()
        {
            if (m_Group != null) m_Group.toggles.Add(this);
        }

        void OnDisable()
        {
            if (m_Group != null) m_Group.toggles.Remove(this);
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();

        internal void NotifyToggleOn(Toggle on)
        {
            foreach (var toggle in toggles.ToArray())
            {
                if (toggle != on) toggle.isOn = false;
            }
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
    }
}
