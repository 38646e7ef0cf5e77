// Stands in for the Unity engine: UnityEngine.SpriteRenderer.
namespace UnityEngine
{
	public partial class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX;
	}
}
