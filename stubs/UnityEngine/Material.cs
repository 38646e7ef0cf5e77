// Stands in for the Unity engine: UnityEngine.Material, known by its name.
namespace UnityEngine
{
	public partial class Material : Object
	{
	}
}
