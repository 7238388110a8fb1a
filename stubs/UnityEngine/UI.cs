// Stand-in for the Unity engine's uGUI (UnityEngine.UI) and events (UnityEngine.Events): plain
// controls that hold their values and fire their events; nothing is drawn. An event holds runtime
// listeners (AddListener) and listeners set in the scene as target + method name (+ argument).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>A listener set in the scene: Instantiate remaps its target like any reference.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public bool hasArgument;
        public object argument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField]
        private List<PersistentCall> calls = new List<PersistentCall>();

        /// <summary>Without an argument the method gets the event's own value, if it takes one.</summary>
        public void AddPersistentListener(Object target, string methodName)
        {
            calls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        public void AddPersistentListener(Object target, string methodName, object argument)
        {
            calls.Add(new PersistentCall { target = target, methodName = methodName, hasArgument = true, argument = argument });
        }

        protected void InvokePersistent(object[] dynamicArguments)
        {
            foreach (PersistentCall call in calls.ToList())
            {
                if (call.target == null)
                    continue;
                object[] args = call.hasArgument ? new[] { call.argument } : dynamicArguments;
                MethodInfo method = Find(call, args) ?? Find(call, args = new object[0]);
                if (method != null)
                    Engine.Invoke(call.target, method, args);
            }
        }

        private static MethodInfo Find(PersistentCall call, object[] args)
        {
            return call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(m =>
            {
                ParameterInfo[] ps = m.GetParameters();
                return m.Name == call.methodName && ps.Length == args.Length
                    && ps.Zip(args, (p, a) => a == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(a)).All(ok => ok);
            });
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        private UnityAction listeners;

        public void AddListener(UnityAction call) { listeners += call; }

        public void Invoke()
        {
            InvokePersistent(new object[0]);
            listeners?.Invoke();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        /// <summary>
        /// This event takes no runtime listeners, since it has no AddListener, unlike Unity's
        /// UnityEvent&lt;T0&gt;, which takes them as well as the scene's.
        /// </summary>
        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text;

            public OptionData(string text) { this.text = text; }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        public Text captionText;
        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        [SerializeField]
        private int chosen;

        /// <summary>Choosing an entry sets the caption from it and fires onValueChanged.</summary>
        public int value
        {
            get { return chosen; }
            // Every set fires onValueChanged, even with the same index, and an index outside the
            // options is kept as given, unlike Unity's Dropdown, which clamps it and skips an
            // unchanged value.
            set
            {
                chosen = value;
                if (captionText != null && value >= 0 && value < options.Count)
                    captionText.text = options[value].text;
                onValueChanged.Invoke(value);
            }
        }

        public void ClearOptions() { options.Clear(); }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        public float minValue = 0f;
        public float maxValue = 1f;
        public SliderEvent onValueChanged = new SliderEvent();
        [SerializeField]
        private float current;

        public float value
        {
            get { return current; }
            set
            {
                float v = Math.Clamp(value, minValue, maxValue);
                if (v == current)
                    return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        public OnChangeEvent onValueChanged = new OnChangeEvent();
        [SerializeField]
        private string content = string.Empty;

        public string text
        {
            get { return content; }
            set
            {
                string v = value ?? string.Empty;
                if (v == content)
                    return;
                content = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField]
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
}
