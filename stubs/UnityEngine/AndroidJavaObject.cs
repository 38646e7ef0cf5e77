// Stands in for the Unity engine: UnityEngine.AndroidJavaObject; there is no Java here, each call is written to the log.
using System;
using System.Linq;

namespace UnityEngine
{
	public partial class AndroidJavaObject : IDisposable
	{
		protected string javaName;

		public AndroidJavaObject(string className, params object[] args)
		{
			javaName = className;
			Debug.Log("AndroidJavaObject new " + className + "(" + Args(args) + ")");
		}

		protected AndroidJavaObject()
		{
		}

		public void Call(string methodName, params object[] args)
		{
			Debug.Log("AndroidJavaObject " + javaName + "." + methodName + "(" + Args(args) + ")");
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			Debug.Log("AndroidJavaObject static " + javaName + "." + methodName + "(" + Args(args) + ")");
			return Result<ReturnType>(javaName + "." + methodName + "()");
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			Debug.Log("AndroidJavaObject static " + javaName + "." + fieldName);
			return Result<FieldType>(javaName + "." + fieldName);
		}

		/// <summary>A Java object result is a stand-in object named after where it came from, so calls on it are logged too; other results are default.</summary>
		static T Result<T>(string source)
		{
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject { javaName = source };
			return default(T);
		}

		static string Args(object[] args)
		{
			return args == null ? "" : string.Join(", ", args.Select(a => a == null ? "null" : a is AndroidJavaObject ? ((AndroidJavaObject)a).javaName : a.ToString()));
		}

		public override string ToString()
		{
			return javaName;
		}

		public void Dispose()
		{
		}
	}
}
