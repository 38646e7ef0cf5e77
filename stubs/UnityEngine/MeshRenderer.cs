// Stands in for the Unity engine: UnityEngine.MeshRenderer.
namespace UnityEngine
{
	public partial class MeshRenderer : Renderer
	{
	}
}
