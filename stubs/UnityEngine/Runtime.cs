// Stand-in for the Unity engine (UnityEngine), not Unity itself: time, input, the application and
// its scenes, player prefs, logging, the immediate GUI, the UI components and Social. The host sets
// what a device would (input, screen, the data folder) and reads back what the scripts show.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static readonly float fixedDeltaTime = 1f / 60f;
		/// <summary>One frame is 1/60 s times timeScale.</summary>
		public static float deltaTime { get { return timeScale / 60f; } }
	}

	public enum TouchPhase { Began, Ended }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		static readonly HashSet<string> buttons = new HashSet<string>();
		static readonly List<Touch> touchList = new List<Touch>();

		public static bool GetButtonDown(string name) { return buttons.Contains(name); }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch[] touches { get { return touchList.ToArray(); } }

		/// <summary>Stand-in only: a button pressed in the next frame.</summary>
		public static void Press(string name) { buttons.Add(name); }
		/// <summary>Stand-in only: a touch seen in the next frame.</summary>
		public static void AddTouch(TouchPhase phase, Vector2 position) { touchList.Add(new Touch { phase = phase, position = position }); }

		internal static void Clear() { buttons.Clear(); touchList.Clear(); }
	}

	public static class Screen
	{
		public static readonly int width = 1920;
		public static readonly int height = 1080;
	}

	public static class Application
	{
		static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "runner-player");
		public static int targetFrameRate;
		/// <summary>A player build, not the editor.</summary>
		public static bool isEditor = false;

		/// <summary>A real folder; the host may point it elsewhere.</summary>
		public static string persistentDataPath {
			get { Directory.CreateDirectory(dataPath); return dataPath; }
			set { dataPath = value; }
		}

		public static int loadedLevel { get { return SceneManagement.SceneManager.loaded.IndexOf(SceneManagement.SceneManager.GetActiveScene().name); } }
		public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
		public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(SceneManagement.SceneManager.loaded[index]); }
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	/// <summary>Ints kept in a file under persistentDataPath; Save writes them.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> ints;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		static Dictionary<string, int> Ints {
			get {
				if (loadedFrom != FilePath) {
					loadedFrom = FilePath;
					ints = File.Exists(FilePath)
						? File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
						: new Dictionary<string, int>();
				}
				return ints;
			}
		}

		public static int GetInt(string key) { int v; Ints.TryGetValue(key, out v); return v; }
		public static void SetInt(string key, int value) { Ints[key] = value; }
		public static void Save() { File.WriteAllLines(FilePath, Ints.Select(p => p.Key + "=" + p.Value)); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public enum TextAnchor { UpperLeft }

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI
	{
		/// <summary>Stand-in only: the text of the last label drawn.</summary>
		public static string lastLabel;
		public static void Label(Rect position, string text, GUIStyle style) { lastLabel = text; }
	}

	/// <summary>Hands everything to Social.Active, the platform that activated itself.</summary>
	public static class Social
	{
		public static ISocialPlatform Active;
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public enum LoadSceneMode { Single }

	/// <summary>
	/// A load asked during a frame happens at its end: every object not kept by DontDestroyOnLoad is
	/// destroyed and sceneLoaded asks the host to build the new scene's objects.
	/// </summary>
	public static class SceneManager
	{
		static string active = "";
		static string pending;
		internal static readonly List<string> loaded = new List<string>();
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static void LoadScene(string name) { pending = name; }
		public static Scene GetActiveScene() { return new Scene { name = active }; }

		internal static void LoadPending()
		{
			if (pending == null) return;
			active = pending;
			pending = null;
			foreach (GameObject go in GameObject.live.ToArray())
				if (!go.kept) Object.Destroy(go);
			if (!loaded.Contains(active)) loaded.Add(active);
			if (sceneLoaded != null) sceneLoaded(GetActiveScene(), LoadSceneMode.Single);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}

	public class Image : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
}
