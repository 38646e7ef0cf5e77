// Stands in for the Unity engine: UnityEngine.Debug, writing to standard output.
using System;

namespace UnityEngine
{
	public static partial class Debug
	{
		public static bool isDebugBuild { get { return false; } }

		public static void Log(object message)
		{
			Console.WriteLine(Text(message));
		}

		/// <summary>
		/// Unity's console links the entry to context; here it's ignored.
		/// </summary>
		public static void Log(object message, Object context)
		{
			Console.WriteLine(Text(message));
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + Text(message));
		}

		public static void LogError(object message, Object context)
		{
			LogError(message);
		}

		static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}
	}
}
