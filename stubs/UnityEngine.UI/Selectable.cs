// Stand-in for UnityEngine.UI's Selectable, Button and Slider: interactable flag, click event, clamped value.
using System;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        [SerializeField]
        private float m_Value;

        public float value
        {
            get { return m_Value; }
            // The range is fixed at 0..1 and no event is raised; Unity clamps to
            // minValue..maxValue and raises onValueChanged.
            set { m_Value = Mathf.Clamp01(value); }
        }
    }
}
