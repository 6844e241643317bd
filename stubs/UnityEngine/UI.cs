// Stand-in for Unity's UI (UnityEngine.UI) and events (UnityEngine.Events): the values that the
// scripts set and read, and buttons whose onClick the host presses. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        internal List<UnityAction> m_Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_Listeners.Add(call);
        }
        public void RemoveAllListeners()
        {
            m_Listeners.Clear();
        }
        public void Invoke()
        {
            foreach (UnityAction call in new List<UnityAction>(m_Listeners))
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;

        internal override void OnCloned()
        {
            UnityEvent copy = new UnityEvent();
            copy.m_Listeners.AddRange(onClick.m_Listeners);
            onClick = copy;
        }

        // Host side: a tap on the button, which only a usable, shown button answers.
        public void Press()
        {
            if (interactable && isActiveAndEnabled)
            {
                onClick.Invoke();
            }
        }
    }

    public class Slider : Behaviour
    {
        public float maxValue = 1f;
        float m_Value;

        public float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp(value, 0f, maxValue); }
        }
    }

    public class ContentSizeFitter : Behaviour
    {
    }
}

namespace UnityEngine.EventSystems
{
}

namespace UnityEngine.Rendering
{
    public enum AmbientMode
    {
        Skybox,
        Trilight,
        Flat,
        Custom,
    }
}
