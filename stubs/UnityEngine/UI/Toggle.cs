// Stands in for the Unity engine: UnityEngine.UI.Toggle; setting isOn to a new value calls onValueChanged.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public partial class Toggle : Selectable
	{
		public partial class ToggleEvent : UnityEvent<bool>
		{
		}

		public ToggleEvent onValueChanged = new ToggleEvent();
		bool _isOn = true;

		public bool isOn
		{
			get { return _isOn; }
			set
			{
				if (_isOn == value)
					return;
				_isOn = value;
				onValueChanged.Invoke(value);
			}
		}
	}
}
