namespace MyDebug
{
	public class Debug
	{
		public static void Log(object message)
		{
			UnityEngine.Debug.Log(message);
		}

		public static void LogError(object message)
		{
			UnityEngine.Debug.LogError(message);
		}
	}
}

namespace UnityEngine
{
	// In UnityEngine, the one namespace shared by the scripts that call Debugger unqualified.
	public class Debugger : MyDebug.Debug
	{
	}
}
