// Stands in for the Unity engine: UnityEngine.UI.Slider; value stays within minValue..maxValue, a change calls onValueChanged.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public partial class Slider : Selectable
	{
		public partial class SliderEvent : UnityEvent<float>
		{
		}

		public SliderEvent onValueChanged = new SliderEvent();
		public float minValue = 0f;
		public float maxValue = 1f;
		float _value;

		public float value
		{
			get { return _value; }
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (_value == v)
					return;
				_value = v;
				onValueChanged.Invoke(v);
			}
		}
	}
}
