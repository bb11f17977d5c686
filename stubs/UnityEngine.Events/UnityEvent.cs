// Stand-in for UnityEngine.Events' UnityEvent and UnityAction: runtime listeners that Invoke calls in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized]
        private List<UnityAction> listeners;

        public void AddListener(UnityAction call)
        {
            if (listeners == null)
            {
                listeners = new List<UnityAction>();
            }
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            if (listeners != null)
            {
                listeners.Remove(call);
            }
        }

        public void RemoveAllListeners()
        {
            listeners = null;
        }

        /// <summary>
        /// Only runtime listeners are called here; Unity's Invoke also runs the persistent
        /// listeners set in the inspector.
        /// </summary>
        public void Invoke()
        {
            if (listeners == null)
            {
                return;
            }
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}
