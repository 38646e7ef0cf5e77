// Stands in for the Unity engine: UnityEngine.SpriteRenderer.
namespace UnityEngine
{
	public partial class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}
}
