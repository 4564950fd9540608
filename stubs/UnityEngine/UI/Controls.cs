// Stand-in for UnityEngine.UI Button, InputField and Slider (Unity 5): they hold their values and events (an InputField shows its text in its textComponent); nothing is drawn.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Behaviour
    {
        public class SubmitEvent : UnityEvent<string>
        {
        }

        public Text textComponent;
        public SubmitEvent onEndEdit = new SubmitEvent();

        public string text
        {
            // Write-only here, unlike Unity's InputField, whose text can also be read.
            set
            {
                if (!(textComponent is null))
                {
                    textComponent.text = value ?? "";
                }
            }
        }
    }

    public class Slider : Behaviour
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        public float minValue;
        public float maxValue = 1f;
        public SliderEvent onValueChanged = new SliderEvent();
        [SerializeField]
        private float m_Value;

        public float value
        {
            // No getter here, unlike Unity's Slider, whose value can also be read.
            set
            {
                float clamped = Mathf.Clamp(value, minValue, maxValue);
                if (m_Value == clamped)
                {
                    return;
                }
                m_Value = clamped;
                onValueChanged.Invoke(clamped);
            }
        }
    }
}
