// Stand-in for the Unity engine: Application, Debug (to standard error and logMessageReceived) and PlayerPrefs (kept in a file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}

	public enum RuntimePlatform
	{
		OSXEditor,
		WindowsEditor,
		WindowsPlayer,
		Android,
		IPhonePlayer
	}

	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		static string sm_DataPath;

		// The game runs as on a phone; the host may change it.
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

		// A folder "ballgame" under the local application data unless set; made when asked for.
		// Setting it makes PlayerPrefs read the new folder's file.
		public static string persistentDataPath
		{
			get
			{
				if (string.IsNullOrEmpty(sm_DataPath))
				{
					string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
					sm_DataPath = Path.Combine(string.IsNullOrEmpty(root) ? Path.GetTempPath() : root, "ballgame");
				}
				Directory.CreateDirectory(sm_DataPath);
				return sm_DataPath;
			}
			set
			{
				sm_DataPath = value;
				PlayerPrefs.Unload();
			}
		}

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
		}

		// A blank screen-sized PNG in persistentDataPath.
		public static void CaptureScreenshot(string filename)
		{
			Texture2D shot = new Texture2D(Screen.width, Screen.height);
			shot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
			File.WriteAllBytes(Path.Combine(persistentDataPath, filename), shot.EncodeToPNG());
		}

		internal static void Raise(string condition, string stackTrace, LogType type)
		{
			if (logMessageReceived != null)
			{
				logMessageReceived(condition, stackTrace, type);
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Write(message, LogType.Log, ""); }
		public static void LogWarning(object message) { Write(message, LogType.Warning, ""); }
		public static void LogError(object message) { Write(message, LogType.Error, ""); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

		// How the engine reports a script's exception: its type and message, as an error.
		internal static void LogException(Exception e)
		{
			Write(e.GetType().Name + ": " + e.Message, LogType.Error, e.StackTrace ?? "");
		}

		static void Write(object message, LogType type, string stackTrace)
		{
			string text = message == null ? "Null" : message.ToString();
			if (EngineLoop.EchoLog)
			{
				Console.Error.WriteLine(type == LogType.Log ? text : type + ": " + text);
			}
			Application.Raise(text, stackTrace, type);
		}
	}

	// Values are kept with their kind ("i:5", "s:text") as a JSON object in playerprefs.txt under
	// persistentDataPath, written on every change, read when first needed from the current folder.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> sm_Values;
		static string sm_File;

		static Dictionary<string, string> Values
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "playerprefs.txt");
				if (sm_Values == null || sm_File != file)
				{
					sm_File = file;
					sm_Values = new Dictionary<string, string>();
					try
					{
						if (File.Exists(file))
						{
							sm_Values = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) ?? sm_Values;
						}
					}
					catch (Exception e)
					{
						Debug.LogWarning("PlayerPrefs: could not read " + file + ": " + e.Message);
					}
				}
				return sm_Values;
			}
		}

		internal static void Unload()
		{
			sm_Values = null;
		}

		static string Get(string key, string kind)
		{
			string value;
			return Values.TryGetValue(key, out value) && value.StartsWith(kind) ? value.Substring(kind.Length) : null;
		}

		static void Set(string key, string value)
		{
			Values[key] = value;
			Save();
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			int result;
			return int.TryParse(Get(key, "i:"), out result) ? result : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "") { return Get(key, "s:") ?? defaultValue; }
		public static void SetInt(string key, int value) { Set(key, "i:" + value); }
		public static void SetString(string key, string value) { Set(key, "s:" + value); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void Save()
		{
			string json = JsonSerializer.Serialize(Values);
			File.WriteAllText(sm_File, json);
		}
	}
}
