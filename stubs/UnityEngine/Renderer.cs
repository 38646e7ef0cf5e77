// Stands in for the Unity engine: UnityEngine.Renderer; nothing is drawn, the settings are kept.
namespace UnityEngine
{
	public partial class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
	}
}
