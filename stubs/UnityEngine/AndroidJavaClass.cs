// Stands in for the Unity engine: UnityEngine.AndroidJavaClass; see AndroidJavaObject.
namespace UnityEngine
{
	public partial class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
			javaName = className;
			Debug.Log("AndroidJavaClass " + className);
		}
	}
}
