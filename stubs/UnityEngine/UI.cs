// Stand-in for the engine's UI packages: UnityEngine.UI (Image, Button, ScrollRect) and UnityEngine.Events.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { calls.ToList().ForEach(c => c()); }

        /// <summary>A copy whose calls on objects of a cloned hierarchy go to the clones.</summary>
        internal UnityEvent Clone(Func<object, object> map)
        {
            UnityEvent copy = (UnityEvent)Activator.CreateInstance(GetType());
            foreach (UnityAction call in calls)
            {
                object target = map(call.Target);
                copy.calls.Add(target == call.Target ? call : (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, call.Method));
            }
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1f;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class ScrollRect : Behaviour
    {
        /// <summary>
        /// A plain field: setting it moves no content, while Unity's ScrollRect scrolls its content
        /// when this value is set.
        /// </summary>
        public float verticalNormalizedPosition;
    }
}
