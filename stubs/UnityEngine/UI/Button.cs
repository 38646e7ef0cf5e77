// Stands in for the Unity engine: UnityEngine.UI.Button; Press is the host's touch on it.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public partial class Button : Selectable
	{
		public partial class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		/// <summary>A click: calls onClick's listeners if the button is interactable, enabled and active. Returns whether it did.</summary>
		public bool Press()
		{
			if (!IsInteractable())
				return false;
			onClick.Invoke();
			return true;
		}
	}
}
