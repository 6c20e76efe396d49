// Stand-in for the Unity engine: events and the UI parts the scripts and scenes use.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private readonly List<Action> _calls = new();

        public void AddListener(Action call) => _calls.Add(call);
        public void RemoveListener(Action call) => _calls.Remove(call);
        public void Invoke()
        {
            foreach (Action call in _calls.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class Slider : Behaviour
    {
        private float _value;

        /// <summary>
        /// Listeners get no argument here, whereas Unity's onValueChanged passes them the new
        /// value.
        /// </summary>
        public readonly Events.UnityEvent onValueChanged = new();

        /// <summary>Kept in 0..1; a change invokes onValueChanged.</summary>
        public float value
        {
            get => _value;
            set
            {
                value = Mathf.Clamp(value, 0, 1);
                if (value == _value) return;
                _value = value;
                onValueChanged.Invoke();
            }
        }
    }

    public class Button : Behaviour
    {
        public readonly Events.UnityEvent onClick = new();
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text = "";
    }
}
