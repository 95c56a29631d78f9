// Stand-in for the Unity engine, which is not rebuilt here: it draws, plays and simulates nothing.
// It keeps the open scene's objects and the saved settings in memory, with only the members the
// scripts call and what the engine itself does for them (SendMessage, scene loads).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class HideInInspector : Attribute {
	}

	public class Object {
		// Objects of the open scene; a scene load unloads them.
		internal static readonly List<GameObject> sceneObjects = new List<GameObject> ();

		public string name;

		public static T FindObjectOfType<T> () where T : Component {
			foreach (GameObject o in sceneObjects) {
				T c = o.GetComponent<T> ();
				if (c != null && o.activeInHierarchy)
					return c;
			}
			return null;
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T> ();
		}
	}

	public class MonoBehaviour : Component {
	}

	public class GameObject : Object {
		readonly List<Component> components = new List<Component> ();
		public bool activeSelf = true;
		public Transform transform;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			sceneObjects.Add (this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			activeSelf = value;
		}

		public T AddComponent<T> () where T : Component, new() {
			T c = new T ();
			c.gameObject = this;
			c.name = name;
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () where T : Component {
			foreach (Component c in components)
				if (c is T t)
					return t;
			return null;
		}

		// Calls the method on each script of this object, non-public ones too, as the engine calls
		// Awake, Start, Update and a button's handler.
		public void SendMessage (string methodName, object value = null) {
			foreach (Component c in components.ToArray ()) {
				MethodInfo m = c is MonoBehaviour ? c.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
				if (m != null)
					m.Invoke (c, m.GetParameters ().Length == 0 ? null : new[] { value });
			}
		}
	}

	public class Transform : Component {
		readonly List<Transform> children = new List<Transform> ();
		public Transform parent;
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 localScale = new Vector3 (1, 1, 1);

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler (value.x, value.y, value.z); }
		}

		public void SetParent (Transform p) {
			parent?.children.Remove (this);
			parent = p;
			p?.children.Add (this);
		}

		public Transform GetChild (int index) {
			return children [index];
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public override string ToString () {
			return "(" + x + ", " + y + ", " + z + ")";
		}
	}

	// Keeps the Euler angles only: nothing here turns or draws.
	public struct Quaternion {
		public Vector3 eulerAngles;

		public static Quaternion Euler (float x, float y, float z) {
			return new Quaternion { eulerAngles = new Vector3 (x, y, z) };
		}
	}

	public struct Color {
		public float r, g, b, a;

		public static Color white { get { return new Color { r = 1, g = 1, b = 1, a = 1 }; } }
		public static Color black { get { return new Color { a = 1 }; } }
	}

	public class Sprite : Object {
	}

	public class AudioSource : Component {
		public void Play () {
			Debug.Log ("play " + gameObject.name);
		}
	}

	public static class PlayerPrefs {
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object> ();

		public static int GetInt (string key) {
			return prefs.TryGetValue (key, out object v) && v is int i ? i : 0;
		}

		public static void SetInt (string key, int value) {
			prefs [key] = value;
		}

		public static float GetFloat (string key) {
			return prefs.TryGetValue (key, out object v) && v is float f ? f : 0;
		}

		public static void SetFloat (string key, float value) {
			prefs [key] = value;
		}

		public static void DeleteAll () {
			prefs.Clear ();
		}
	}

	public static class AudioListener {
		public static float volume = 1;
		public static bool pause;
	}

	public enum KeyCode {
		None = 0,
		Escape = 27
	}

	public static class Input {
		// The host sets the key released in this frame, and None after it.
		public static KeyCode keyUp;

		public static bool GetKeyUp (KeyCode key) {
			return key == keyUp;
		}
	}

	public static class Time {
		public static float timeScale = 1;
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}

	public static class Random {
		static readonly System.Random random = new System.Random ();

		public static int Range (int min, int max) {
			return random.Next (min, max);
		}
	}
}

namespace UnityEngine.SceneManagement {

	public struct Scene {
		public int buildIndex;
	}

	public static class SceneManager {
		static int active;

		public static Scene GetActiveScene () {
			return new Scene { buildIndex = active };
		}

		// Scenes are not written: a load makes the index the active one and unloads the open scene.
		public static void LoadScene (int sceneBuildIndex) {
			active = sceneBuildIndex;
			Object.sceneObjects.Clear ();
		}

		public static void LoadSceneAsync (int sceneBuildIndex) {
			LoadScene (sceneBuildIndex);
		}
	}
}

namespace UnityEngine.UI {

	public class Text : Component {
		public string text;
		public Color color;
	}

	public class Image : Component {
		public Sprite sprite;
	}
}
