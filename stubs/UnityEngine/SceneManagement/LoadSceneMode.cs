// Stands in for the Unity engine: the UnityEngine.SceneManagement namespace, which the game imports once and does not use
// (scenes load through Application.LoadLevel and the game's own SceneManager).
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single,
		Additive
	}
}
