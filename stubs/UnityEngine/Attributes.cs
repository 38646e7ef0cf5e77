// Stands in for the Unity engine: the inspector attributes that the game's code applies.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public partial class HeaderAttribute : Attribute
	{
		public readonly string header;

		public HeaderAttribute(string header)
		{
			this.header = header;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public partial class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public partial class MultilineAttribute : Attribute
	{
		public readonly int lines;

		/// <summary>
		/// Unity also offers MultilineAttribute(int lines); this stub has only the default of three
		/// lines.
		/// </summary>
		public MultilineAttribute()
		{
			lines = 3;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public partial class TooltipAttribute : Attribute
	{
		public readonly string tooltip;

		public TooltipAttribute(string tooltip)
		{
			this.tooltip = tooltip;
		}
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public partial class ContextMenu : Attribute
	{
		public readonly string menuItem;

		public ContextMenu(string itemName)
		{
			menuItem = itemName;
		}
	}
}
