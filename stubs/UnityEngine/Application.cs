// Stand-in for Unity's Application, PlayerPrefs and Debug: settings from environment variables, prefs saved to a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public sealed class Application
	{
		internal static string _persistentDataPath, _dataPath;
		internal static readonly List<string> _openedURLs = new List<string>();

		/// <summary>
		/// Fixed to Android on any machine, unlike Unity, which reports the platform really
		/// running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static SystemLanguage systemLanguage
		{
			get { return Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE"), true, out SystemLanguage l) ? l : SystemLanguage.English; }
		}
		public static string persistentDataPath
		{
			get
			{
				if (_persistentDataPath == null)
				{
					// Unity picks a per-app folder of the platform; here it is the environment's
					// path or a save folder under the working directory, created on first read.
					_persistentDataPath = Path.GetFullPath(Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") ?? "save");
					Directory.CreateDirectory(_persistentDataPath);
				}
				return _persistentDataPath;
			}
		}
		// The folder holding Scenes/ and Resources/.
		public static string dataPath
		{
			get
			{
				if (_dataPath != null) return _dataPath;
				_dataPath = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
				foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
					for (DirectoryInfo d = new DirectoryInfo(start); _dataPath == null && d != null; d = d.Parent)
						if (Directory.Exists(Path.Combine(d.FullName, "Scenes"))) _dataPath = d.FullName;
				return _dataPath ??= Directory.GetCurrentDirectory();
			}
		}

		public static void LoadLevel(string name) { Engine.PendingLevel = name; }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation { level = name };
			Engine.Loads.Add(op);
			return op;
		}
		/// <summary>
		/// Only recorded and logged; Unity hands the address to the device.
		/// </summary>
		public static void OpenURL(string url) { _openedURLs.Add(url); Debug.Log("OpenURL " + url); }

		internal static void Reset() { _persistentDataPath = null; _dataPath = null; _openedURLs.Clear(); }
	}

	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, Unknown
	}

	public sealed class PlayerPrefs
	{
		static Dictionary<string, string> _prefs;
		static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		static Dictionary<string, string> Prefs
		{
			get
			{
				if (_prefs == null)
					_prefs = System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, string>();
				return _prefs;
			}
		}
		static string Get(string key, char type) { return Prefs.TryGetValue(key, out string v) && v[0] == type ? v.Substring(2) : null; }
		/// <summary>
		/// Writes the file on every set, whereas Unity holds changes in memory until Save or quit.
		/// </summary>
		static void Set(string key, char type, string value) { Prefs[key] = type + ":" + value; Save(); }

		public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v); }
		public static float GetFloat(string key, float defaultValue = 0f) { string v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
		public static void SetInt(string key, int value) { Set(key, 'i', value.ToString()); }
		public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, 's', value); }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void Save() { System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Prefs)); }
		internal static void Reload() { _prefs = null; }
	}

	public sealed class Debug
	{
		internal static readonly List<string> _errors = new List<string>();
		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { _errors.Add("" + message); Console.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { LogError(exception); }
	}

	public class AndroidJavaObject
	{
		internal static readonly List<string> _calls = new List<string>();
		protected readonly string _className;

		public AndroidJavaObject(string className, params object[] args) { _className = className; Record("new", args); }
		protected void Record(string method, object[] args) { _calls.Add(_className + "." + method + "(" + string.Join(", ", args ?? new object[0]) + ")"); }
		/// <summary>
		/// No Java runs: calls are only recorded, a string result is "class.member", an object
		/// result a new recorder of that name, anything else its default.
		/// </summary>
		protected ReturnType Result<ReturnType>(string member)
		{
			if (typeof(ReturnType) == typeof(string)) return (ReturnType)(object)(_className + "." + member);
			if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(ReturnType))) return (ReturnType)(object)new AndroidJavaObject(_className + "." + member);
			return default(ReturnType);
		}
		public void Call(string methodName, params object[] args) { Record(methodName, args); }
		public ReturnType Call<ReturnType>(string methodName, params object[] args) { Record(methodName, args); return Result<ReturnType>(methodName); }
		public override string ToString() { return _className; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
		public FieldType GetStatic<FieldType>(string fieldName) { return Result<FieldType>(fieldName); }
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { Record(methodName, args); return Result<ReturnType>(methodName); }
	}
}
