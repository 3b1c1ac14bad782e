// Stand-in for Unity's UnityEngine.UI.Slider: value raises onValueChanged when it changes.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float mValue;

        public SliderEvent onValueChanged { get; } = new SliderEvent();

        public float value
        {
            get { return mValue; }
            set
            {
                if (mValue == value)
                    return;
                // Unlike Unity, no clamping to minValue and maxValue.
                mValue = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
