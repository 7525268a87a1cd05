// A plain stand-in for the Unity engine, which these machines lack: what src/, stubs/ and example/ call, and RunFrame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class SerializeField : Attribute { }

	public class Object
	{
		public string name;

		public static T FindObjectOfType<T> () where T : Object => FindObjectsOfType<T> ().FirstOrDefault ();

		// Active objects only, each with its components.
		public static T[] FindObjectsOfType<T> () where T : Object =>
			GameObject.scene.Where (o => o.activeInHierarchy).SelectMany (o => o.components.Prepend<Object> (o)).OfType<T> ().ToArray ();
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> scene = new ();
		internal readonly List<Component> components = new ();
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }

		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			scene.Add (this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive (bool value) => activeSelf = value;
		/// <summary>
		/// Unity's GetComponent&lt;Transform&gt;() returns the transform; here the Transform is not
		/// in the components list, so that call gives null.
		/// </summary>
		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
		public static GameObject Find (string name) => FindObjectsOfType<GameObject> ().FirstOrDefault (o => o.name == name);

		/// <summary>
		/// Unity runs Awake as soon as a script is added to an active object; this stub waits for
		/// the next RunFrame.
		/// </summary>
		public T AddComponent<T> () where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add (component);
			return component;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
	}

	public class Transform : Component
	{
		internal Transform parent;
		readonly List<Transform> children = new ();
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 eulerAngles => rotation.eulerAngles;
		public Transform GetChild (int index) => children [index];

		/// <summary>
		/// Unity also drops the child from its old parent's children; this stub only adds it to the
		/// new one.
		/// </summary>
		public void SetParent (Transform newParent)
		{
			parent = newParent;
			newParent?.children.Add (this);
		}
	}

	public class MonoBehaviour : Component
	{
		// Waiting coroutines, due in scaled seconds.
		internal static readonly List<(double due, IEnumerator routine)> waits = new ();
		static double now;
		bool awoken, started;

		public static void print (object message) => Console.WriteLine (message);
		public void Invoke (string methodName, float time) => StartCoroutine (Later (methodName, time));
		public void StartCoroutine (IEnumerator routine) => GoOn (routine);

		IEnumerator Later (string methodName, float time)
		{
			yield return new WaitForSeconds (time);
			Call (methodName);
		}

		void Call (string methodName) =>
			GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (this, null);

		static void GoOn (IEnumerator routine)
		{
			if (routine.MoveNext ())
				waits.Add ((now + ((routine.Current as WaitForSeconds)?.seconds ?? 0), routine));
		}

		// The engine's frame: Awake, Start and Update on active objects, then what has waited long enough.
		public static void RunFrame (float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			now += Time.deltaTime;
			MonoBehaviour[] live = FindObjectsOfType<MonoBehaviour> ();
			foreach (MonoBehaviour behaviour in live.Where (b => !b.awoken)) {
				behaviour.awoken = true;
				behaviour.Call ("Awake");
			}
			foreach (MonoBehaviour behaviour in live.Where (b => !b.started)) {
				behaviour.started = true;
				behaviour.Call ("Start");
			}
			foreach (MonoBehaviour behaviour in live)
				behaviour.Call ("Update");
			foreach (var wait in waits.Where (w => w.due <= now + 1e-4).ToArray ()) {
				waits.Remove (wait);
				GoOn (wait.routine);
			}
		}
	}

	public record WaitForSeconds (float seconds);

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime;
	}

	public static class PlayerPrefs
	{
		const string path = "PlayerPrefs.txt";
		static readonly Dictionary<string, int> ints = File.Exists (path)
			? File.ReadAllLines (path).Select (line => line.Split ('=')).ToDictionary (pair => pair [0], pair => int.Parse (pair [1]))
			: new Dictionary<string, int> ();

		public static int GetInt (string key, int defaultValue = 0) => ints.TryGetValue (key, out int value) ? value : defaultValue;

		/// <summary>
		/// This stub writes a file in the working folder on every call, whereas Unity keeps changes
		/// until Save or quit.
		/// </summary>
		public static void SetInt (string key, int value)
		{
			ints [key] = value;
			File.WriteAllLines (path, ints.Select (pair => pair.Key + "=" + pair.Value));
		}
	}

	public static class Application
	{
		static readonly string[] scenes = { "MainMenu", "LevelSelection", "GamePlay" };
		public static int loadedLevel { get; private set; }
		public static string loadedLevelName => scenes [loadedLevel];
		public static void LoadLevel (string name) => LoadLevel (Array.IndexOf (scenes, name));

		/// <summary>
		/// Unity would load the scene's saved objects; this stub only empties the scene and the
		/// pending waits.
		/// </summary>
		public static void LoadLevel (int index)
		{
			GameObject.scene.Clear ();
			MonoBehaviour.waits.Clear ();
			loadedLevel = index;
		}
	}

	public record struct Vector3 (float x, float y, float z)
	{
		public static Vector3 up => new Vector3 (0, 1, 0);
		public static Vector3 zero => default;
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
	}

	// Keeps just the Euler angles.
	public record struct Quaternion (Vector3 eulerAngles)
	{
		public static Quaternion Euler (float x, float y, float z) => new Quaternion (new Vector3 (x, y, z));
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 velocity, angularVelocity;
		public void MovePosition (Vector3 position) => transform.position = position;
		public void MoveRotation (Quaternion rotation) => transform.rotation = rotation;
	}

	public class AudioSource : Component
	{
		public bool isPlaying;
		public void Play () => isPlaying = true;
		public void Stop () => isPlaying = false;
	}
}

namespace UnityEngine.UI
{
	public class Text : Component { public string text = ""; }
	public class Button : Component { public bool interactable = true; }
	public class Image : Component { public float fillAmount = 1; }
}
