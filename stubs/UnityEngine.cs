// Stand-in for the Unity engine: only the members that the game's scripts call, plus the host's side
// (Host.Frame, Input.Press, SceneManager.AddScene, Application.quitRequested). It is not Unity: nothing
// is drawn, there is no physics and no scene file; a console host builds each scene's objects in code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		/// <summary>
		/// Destroys at once, children first and every component with them; Unity instead completes
		/// destruction after the current Update loop.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
				go.transform.SetParent(null);
				foreach (Component c in go.components) c.destroyed = true;
				GameObject.all.Remove(go);
			}
			else if (obj is Component c) c.gameObject.components.Remove(c);
			obj.destroyed = true;
		}

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

		public static T[] FindObjectsOfType<T>() where T : Object =>
			GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		private bool active = true;
		public readonly Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// Only flips the flag and sends no OnEnable or OnDisable message, unlike Unity, which
		/// does.
		/// </summary>
		public void SetActive(bool value) => active = value;

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this, name = name };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public void Invoke(string methodName, float time) => Host.Schedule(this, methodName, time, -1);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.Schedule(this, methodName, time, repeatRate);
		public static void print(object message) => Debug.Log(message);
	}

	public class Transform : Component
	{
		internal Transform parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 position;

		public void SetParent(Transform newParent)
		{
			parent?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
		}

		public Transform GetChild(int index) => children[index];

		// Turns the position about the line through point along axis, by angle degrees.
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			float a = angle * MathF.PI / 180, cos = MathF.Cos(a), sin = MathF.Sin(a);
			Vector3 k = axis * (1 / MathF.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z)), v = position - point;
			Vector3 cross = new Vector3(k.y * v.z - k.z * v.y, k.z * v.x - k.x * v.z, k.x * v.y - k.y * v.x);
			position = point + v * cos + cross * sin + k * ((k.x * v.x + k.y * v.y + k.z * v.z) * (1 - cos));
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Kept in memory for the process only; Unity's PlayerPrefs persist between runs.
		/// </summary>
		private static Dictionary<string, int> values = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int v) ? v : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static void DeleteAll() => values.Clear();
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		/// <summary>
		/// Returns the first Camera on an active object, enabled or not; Unity returns the first
		/// enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main => Object.FindObjectOfType<Camera>();
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop, since no clip ever plays to its end; in Unity it turns
		/// false when the clip finishes.
		/// </summary>
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		private static KeyCode? pressed, down;
		// Host side: the key counts as pressed in the next frame only.
		public static void Press(KeyCode key) => pressed = key;
		internal static void NextFrame() { down = pressed; pressed = null; }
		public static bool GetKeyDown(KeyCode key) => down == key;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool quitRequested { get; private set; }
		public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
		public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
		public static void LoadLevel(string name) => SceneManager.Request(SceneManager.scenes.FindIndex(s => s.name == name), name);
		public static void LoadLevel(int index) => SceneManager.Request(index, "#" + index);
		public static int loadedLevel => SceneManager.current;
		public static string loadedLevelName => SceneManager.scenes[SceneManager.current].name;
	}

	// Host side: what the engine does in one frame.
	public static class Host
	{
		private class Call { public MonoBehaviour target; public string method; public float at, every; }
		private static List<Call> calls = new List<Call>();

		internal static void Schedule(MonoBehaviour target, string method, float time, float every) =>
			calls.Add(new Call { target = target, method = method, at = Time.time + time, every = every });

		public static void Frame(float seconds)
		{
			if (SceneManager.pending >= 0)
			{
				foreach (GameObject g in GameObject.all.ToArray()) Object.Destroy(g);
				calls.Clear();
				SceneManager.current = SceneManager.pending;
				SceneManager.pending = -1;
				Debug.Log("Scene " + Application.loadedLevelName);
				SceneManager.scenes[SceneManager.current].build();
			}
			Input.NextFrame();
			foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => !b.awoken))
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled && !b.started))
			{
				b.started = true;
				Send(b, "Start");
			}
			foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled && b.started))
				if (!b.destroyed && b.gameObject.activeInHierarchy) Send(b, "Update");
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (Call c in calls.ToArray().Where(c => c.at <= Time.time))
			{
				if (c.every < 0) calls.Remove(c); else c.at += c.every;
				if (!c.target.destroyed && !Send(c.target, c.method)) Debug.LogError("Invoke: " + c.target.GetType().Name + " has no method " + c.method);
			}
		}

		// Calls a method of the behaviour by name, private ones too; false when it has none.
		// An exception in the method is logged, as the engine logs it, and does not stop the frame.
		public static bool Send(MonoBehaviour target, string method, params object[] args)
		{
			MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return false;
			try { m.Invoke(target, args.Length == 0 ? null : args); }
			catch (Exception e) { Exception cause = (e as TargetInvocationException)?.InnerException ?? e; Debug.LogError(cause.GetType().Name + ": " + cause.Message); }
			return true;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		internal static List<(string name, Action build)> scenes = new List<(string name, Action build)>();
		internal static int current = -1, pending = -1;

		// Host side: the scenes in build order, each with the code that builds its objects.
		public static void AddScene(string name, Action build) => scenes.Add((name, build));

		internal static void Request(int index, string name)
		{
			if (index < 0 || index >= scenes.Count) Debug.LogError("Scene '" + name + "' is not in the build and can't be loaded");
			else pending = index;
		}
	}
}
