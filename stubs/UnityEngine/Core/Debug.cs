// Stand-in for the Unity engine (UnityEngine): Debug and Debug.logger (ILogger). Everything is
// written to Console.Out, warnings and errors with a prefix.
using System;

namespace UnityEngine
{
	public interface ILogger
	{
		void Log(object message);
	}

	public class Logger : ILogger
	{
		public void Log(object message)
		{
			Debug.Log(message);
		}
	}

	public static class Debug
	{
		private static readonly ILogger s_logger = new Logger();

		public static ILogger logger { get { return s_logger; } }

		public static void Log(object message) { Write("", message); }
		/// <summary>
		/// The context object is ignored here; in Unity it links the Console message to that
		/// object.
		/// </summary>
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		public static void LogErrorFormat(string format, params object[] args) { Write("Error: ", string.Format(format, args)); }
		public static void LogException(Exception exception) { Write("Exception: ", exception); }

		private static void Write(string prefix, object message)
		{
			Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
		}
	}
}
