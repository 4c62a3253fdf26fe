// Stand-in for Unity's Debug and LogType (to the console, with a history the host and tests read) and UnityEngine.Assertions.
using System;
using System.Collections.Generic;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Example")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("FMODUnity")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Steamworks")]

namespace UnityEngine
{
	public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

	public static class Debug
	{
		/// <summary>Every message logged since the last Engine.Reset, oldest first. Lock it to read it while a thread may log.</summary>
		internal static readonly List<KeyValuePair<LogType, string>> History = new List<KeyValuePair<LogType, string>>();

		static Debug()
		{
			Engine.Reset += () => { lock (History) History.Clear(); };
		}

		public static void Log(object message) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception); }

		public static void DrawRay(Vector3 start, Vector3 dir) { }

		private static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			lock (History)
			{
				History.Add(new KeyValuePair<LogType, string>(type, text));
				Console.Out.WriteLine(type == LogType.Log ? text : type + ": " + text);
			}
		}
	}
}

namespace UnityEngine.Assertions
{
	/// <summary>The game imports this namespace but calls none of its checks.</summary>
	public static class Assert
	{
	}
}
