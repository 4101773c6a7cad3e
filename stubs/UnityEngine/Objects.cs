// Stand-in for the Unity engine (UnityEngine), not Unity itself: game objects, components, scripts
// and the frame loop that a host (example/, a test) drives in Unity's place.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

		/// <summary>
		/// Destruction takes effect at once here, while Unity waits for the end of the frame.
		/// Destroying a component marks only that component.
		/// </summary>
		public static void Destroy(Object o)
		{
			GameObject go = o as GameObject;
			if (go != null) {
				GameObject.live.Remove(go);
				Host.behaviours.RemoveAll(b => b.gameObject == go);
				foreach (Component c in go.components) c.destroyed = true;
			}
			o.destroyed = true;
		}

		/// <summary>
		/// Casts to GameObject, so passing a component throws here, while Unity keeps that
		/// component's object.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) { ((GameObject)o).kept = true; }
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> live = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool kept;
		public string tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			live.Add(this);
			transform = AddComponent<Transform>();
		}

		public void SetActive(bool value) { activeSelf = value; }
		public bool CompareTag(string tag) { return this.tag == tag; }

		/// <summary>Creates the component and runs its Awake at once.</summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null) {
				Host.behaviours.Add(b);
				// Awake runs even on an inactive object, unlike Unity, which waits until the
				// object is activated; OnEnable is never called.
				b.Call("Awake");
			}
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components)
				if (c is T) return c as T;
			return null;
		}

		public T GetComponentInParent<T>() where T : class
		{
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return null;
		}

		/// <summary>Calls the named method, private or public, on each script of an active object.</summary>
		public void SendMessage(string methodName, object value)
		{
			if (!activeSelf || destroyed) return;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour) ((MonoBehaviour)c).Call(methodName, value);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return live.Find(go => go.activeSelf && go.tag == tag);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return live.FindAll(go => go.activeSelf && go.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localEulerAngles;
		public Transform parent;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal bool started;

		internal void Call(string name, params object[] args)
		{
			Type type = GetType();
			string key = type.FullName + "." + name + "/" + args.Length;
			MethodInfo method;
			if (!methods.TryGetValue(key, out method)) {
				method = Array.Find(type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic),
					m => m.Name == name && m.GetParameters().Length == args.Length);
				methods[key] = method;
			}
			if (method == null) return;
			// As in Unity, an exception in a script is logged and the frame goes on.
			try {
				method.Invoke(this, args);
			} catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException);
			}
		}
	}

	/// <summary>
	/// Stand-in only: the host's side of the engine. Frame() plays one frame; callbacks of the
	/// plugins' stand-ins wait for the next one.
	/// </summary>
	public static class Host
	{
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Action> later = new List<Action>();

		internal static void Later(Action action) { later.Add(action); }

		public static void Frame()
		{
			Action[] due = later.ToArray();
			later.Clear();
			foreach (Action a in due) a();

			MonoBehaviour[] list = behaviours.ToArray();
			foreach (MonoBehaviour b in list)
				if (Runs(b) && !b.started) {
					b.started = true;
					b.Call("Start");
				}
			// Physics is one FixedUpdate and one velocity step per frame, with no gravity or
			// collisions, unlike Unity's fixed-step physics.
			if (Time.timeScale > 0) {
				Each(list, "FixedUpdate");
				foreach (GameObject go in GameObject.live.ToArray()) {
					Rigidbody2D rb = go.GetComponent<Rigidbody2D>();
					if (go.activeSelf && rb != null)
						rb.position = rb.position + rb.velocity * Time.fixedDeltaTime;
				}
			}
			Each(list, "Update");
			Each(list, "LateUpdate");
			Each(list, "OnGUI");
			Input.Clear();
			SceneManager.LoadPending();
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++) Frame();
		}

		static bool Runs(MonoBehaviour b)
		{
			return !b.destroyed && b.enabled && b.gameObject.activeSelf;
		}

		static void Each(MonoBehaviour[] list, string method)
		{
			foreach (MonoBehaviour b in list)
				if (Runs(b) && b.started) b.Call(method);
		}
	}
}
