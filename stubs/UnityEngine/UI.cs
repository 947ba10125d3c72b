// Stand-in for the Unity engine's UI, events and event system: only the members that the game's
// scripts call. Controls hold their values and raise their events; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private UnityAction calls;

        public void AddListener(UnityAction call) { calls += call; }
        public void Invoke() { if (calls != null) calls(); }
    }

    public class UnityEvent<T0>
    {
        private UnityAction<T0> calls;

        public void AddListener(UnityAction<T0> call) { calls += call; }
        public void Invoke(T0 arg0) { if (calls != null) calls(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    // The pointer is never over a control here: controls are used by name from the host.
    public class EventSystem: MonoBehaviour
    {
        public static EventSystem current;

        public EventSystem()
        {
            current = this;
        }

        public bool IsPointerOverGameObject()
        {
            return false;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image: Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f, 1f);

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }
    }

    public class Button: Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class InputField: Behaviour
    {
        public string text = "";
    }

    public class Toggle: Behaviour
    {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        private bool on;

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value)
                    return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider: Behaviour
    {
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        private float current;

        /// <summary>
        /// Stores any value unclamped, unlike Unity, which keeps a slider's value between its
        /// minimum and maximum.
        /// </summary>
        public float value
        {
            get { return current; }
            set
            {
                if (current == value)
                    return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Dropdown: Behaviour
    {
        public List<OptionData> options = new List<OptionData>();
        private int current;

        /// <summary>
        /// Setting the value raises no event here, unlike Unity, whose Dropdown calls its
        /// onValueChanged listeners when the value changes.
        /// </summary>
        public int value
        {
            get { return current; }
            set { current = Mathf.Max(0, Mathf.Min(options.Count - 1, value)); }
        }

        public class OptionData
        {
            public string text;
        }
    }
}
