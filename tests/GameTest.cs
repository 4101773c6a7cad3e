using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using GooglePlayGames.Native;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clean game: the game's and the stand-ins' static state made anew, a
/// fresh data folder, and the example's scene builders answering scene loads.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		Restart(Directory.CreateTempSubdirectory("runner-test").FullName);
	}

	public void Dispose() { Directory.Delete(Application.persistentDataPath, true); }

	/// <summary>A new run of the game on the same device: statics anew, the data folder kept.</summary>
	protected static void Restart(string dataPath = null)
	{
		dataPath = dataPath ?? Application.persistentDataPath;
		foreach (Type t in typeof(GameController).Assembly.GetTypes()) {
			if (t.ContainsGenericParameters) continue;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (f.IsInitOnly) {
					object value = f.GetValue(null);
					MethodInfo clear = value == null ? null : value.GetType().GetMethod("Clear", Type.EmptyTypes);
					if (clear != null) clear.Invoke(value, null);
				} else if (!f.IsLiteral) {
					f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				}
		}
		// The initial values that are not a type's default.
		Time.timeScale = 1f;
		DataStore.saveGame = new DataStore();
		LevelSelectNav.selectedMap = 1;
		Application.persistentDataPath = dataPath;
		SceneManager.sceneLoaded += (scene, mode) => Scenes.Build(scene.name);
	}

	protected static string ActiveScene { get { return SceneManager.GetActiveScene().name; } }
	protected static GameController Game { get { return GameController.game; } }

	/// <summary>mainMenuScene loads and the game boots, through sign-in and the cloud's answers.</summary>
	protected static void Boot()
	{
		Load("mainMenuScene");
		Host.Frames(4);
	}

	/// <summary>The scene loads and its scripts start.</summary>
	protected static void Load(string scene)
	{
		SceneManager.LoadScene(scene);
		Host.Frames(2);
	}

	protected static GameObject Obj(string name, string tag = "Untagged") { return Scenes.Obj(name, tag); }
	protected static Text Label(string name) { return Scenes.Label(name); }
	protected static Image Button(string name) { return Obj(name).AddComponent<Image>(); }

	/// <summary>A finger taps an on-screen button in place, then swipes up.</summary>
	protected static void TapThenSwipeUp(Action pressButton)
	{
		Input.AddTouch(TouchPhase.Began, new Vector2(0, 100));
		Host.Frame();
		pressButton();
		Input.AddTouch(TouchPhase.Ended, new Vector2(0, 100));
		Host.Frame();
		Input.AddTouch(TouchPhase.Began, new Vector2(0, 100));
		Host.Frame();
		Input.AddTouch(TouchPhase.Ended, new Vector2(0, 500));
		Host.Frame();
	}

	protected static void Touch(GameObject target, GameObject other)
	{
		target.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>() ?? other.AddComponent<Collider2D>());
	}

	/// <summary>What the game logs while the action runs.</summary>
	protected static string Logged(Action action)
	{
		TextWriter stdout = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { action(); } finally { Console.SetOut(stdout); }
		return log.ToString();
	}

	protected static byte[] Serialize(object value)
	{
		MemoryStream ms = new MemoryStream();
		new BinaryFormatter().Serialize(ms, value);
		return ms.ToArray();
	}

	protected static DataStore Cloud()
	{
		return (DataStore)new BinaryFormatter().Deserialize(new MemoryStream(NativeClient.Slots["savedGame"].Data));
	}
}
