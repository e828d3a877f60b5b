// Stand-in for the Unity 4 engine (UnityEngine.dll): time, input, screen, application, resources, PlayerPrefs, log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		internal static void advance(float dt)
		{
			frameCount++;
			realtimeSinceStartup += dt;
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}
		internal static void reset() { deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0; frameCount = 0; timeScale = 1; fixedDeltaTime = 0.02f; }
	}

	public static class Input
	{
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		/// <summary>The host's keyboard: holds axis name at value (0 lets go).</summary>
		public static void SetAxis(string name, float value) { axes[name] = value; }
		/// <summary>
		/// An axis never set gives 0 here; Unity throws for an axis name not set up in its input
		/// settings.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
		public static bool GetButton(string buttonName) { return GetAxis(buttonName) != 0; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch { public TouchPhase phase; }

	public static class SleepTimeout { public const int NeverSleep = -1; }
	public static class Screen
	{
		/// <summary>
		/// The screen is fixed at 1280 by 720 and the platform below is always Android, whatever
		/// machine runs the program; Unity reports the real ones.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static int sleepTimeout { get; set; }
	}

	public enum DeviceType { Unknown, Handheld, Console, Desktop }
	public static class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in Android device"; } }
		public static DeviceType deviceType { get { return DeviceType.Handheld; } }
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
	}

	public enum RuntimePlatform { WindowsEditor = 7, Android = 11 }
	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get { return Host.SceneIndex(loadedLevelName); } }
		public static void LoadLevel(string name) { Host.LoadLevel(name); }
		public static void LoadLevel(int index) { Host.LoadLevel(Host.SceneAt(index)); }
		public static AsyncOperation LoadLevelAsync(string name) { return Host.LoadLevel(name); }
		/// <summary>
		/// OpenURL only writes a log line; Unity opens the address.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public class TextAsset : Object { public string text { get; internal set; } }
	public class AudioClip : Object { }
	public class Texture : Object { }
	public class Texture2D : Texture { public Texture2D(int width, int height) { } }
	public class Sprite : Object { }

	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance == typeof(TextAsset) || systemTypeInstance == typeof(Object))
			{
				string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
				string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
				if (file != null) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
				if (systemTypeInstance == typeof(TextAsset)) return null;
			}
			if (systemTypeInstance == typeof(GameObject) || systemTypeInstance == typeof(Object))
				return Host.PrefabOrPlaceholder(path);
			if (typeof(Component).IsAssignableFrom(systemTypeInstance))
				return Host.PrefabOrPlaceholder(path).GetComponent(systemTypeInstance);
			// Any other type gives a fresh blank object named after the path, where Unity returns
			// null when nothing is at that path.
			Object blank = (Object)Activator.CreateInstance(systemTypeInstance);
			blank.name = Path.GetFileName(path);
			return blank;
		}
	}

	/// <summary>Kept in a file: PLAYERPREFS_FILE, else playerprefs.txt in the working folder.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		public static string FilePath
		{
			get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; }
		}
		static Dictionary<string, string> all
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
					}
				return values;
			}
		}
		static void set(string key, string value)
		{
			all[key] = value;
			// Every set rewrites the whole file at once, one escaped key, tab, value line per
			// entry; Unity writes on Save or on quit.
			File.WriteAllLines(FilePath, all.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
		}
		/// <summary>Forgets what was read, so the file is read again (a new start of the program).</summary>
		public static void Reload() { values = null; }
		public static void DeleteAll() { all.Clear(); File.Delete(FilePath); }
		public static int GetInt(string key, int defaultValue) { string v; return all.TryGetValue(key, out v) ? int.Parse(v) : defaultValue; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static float GetFloat(string key, float defaultValue) { string v; return all.TryGetValue(key, out v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }
		public static string GetString(string key) { string v; return all.TryGetValue(key, out v) ? v : ""; }
		public static void SetInt(string key, int value) { set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { set(key, value); }
	}

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public static class GUI
	{
		/// <summary>
		/// Both GUI calls draw nothing.
		/// </summary>
		public static void Box(Rect position, string text) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
	}
}
