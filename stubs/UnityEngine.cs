// Stand-in for the Unity engine, not Unity itself: only the members that src/ and example/ call, plus the
// engine's part (Engine): scenes loaded after the frame, Start/Update/OnGUI on active objects, a record of
// what OnGUI drew. Nothing is rendered, there is no physics: the example sends the physics messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;

		public static implicit operator bool (Object obj) {
			return (object)obj != null;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool started;

		public Transform transform { get { return gameObject.transform; } }
	}

	public class MonoBehaviour : Component {}

	public class Collider : Component {}

	public class Collision {}

	public class Transform {
		public Vector3 position;
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform = new Transform ();
		internal List<Component> components = new List<Component> ();

		// A new object joins the loaded scene, as in Unity.
		public GameObject (string name) {
			this.name = name;
			Engine.objects.Add (this);
		}

		public void SetActive (bool value) {
			activeSelf = value;
		}

		public T AddComponent<T> () where T : Component, new() {
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () where T : Component {
			foreach (Component component in components)
				if (component is T found)
					return found;
			return null;
		}

		public void SendMessage (string method_name, object value = null) {
			foreach (Component component in components.ToArray ())
				Engine.call (component, method_name, value);
		}

		public static GameObject Find (string name) {
			return Engine.objects.Find (obj => obj.activeSelf && obj.name == name);
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			return Engine.objects.Find (obj => obj.activeSelf && obj.tag == tag);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Quaternion {
		public static Quaternion identity;
	}

	// Only scale (m00, m11) and translation (m03, m13) are kept: the scripts never rotate.
	public struct Matrix4x4 {
		public float m00, m11, m03, m13;

		public static Matrix4x4 TRS (Vector3 pos, Quaternion q, Vector3 s) {
			return new Matrix4x4 { m00 = s.x, m11 = s.y, m03 = pos.x, m13 = pos.y };
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public override string ToString () {
			return x + "," + y + "," + width + "," + height;
		}
	}

	public class Texture : Object {}

	public class Texture2D : Texture {
		public Texture2D (int width, int height) {}
	}

	public class GUITexture : Component {}

	public class GUIStyle {
		public string name;
	}

	public class GUISkin : Object {
		public GUIStyle[] customStyles;
	}

	public static class Screen {
		public static int width = 1280;
		public static int height = 800;
	}

	public static class Time {
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public static class Mathf {
		public static float MoveTowards (float current, float target, float max_delta) {
			if (Math.Abs (target - current) <= max_delta)
				return target;
			return current + Math.Sign (target - current) * max_delta;
		}

		public static float Clamp (float value, float min, float max) {
			return Math.Min (Math.Max (value, min), max);
		}
	}

	public static class AudioListener {
		public static bool pause;
	}

	// The example loads these from its PlayerPrefs file and saves them after each command.
	public static class PlayerPrefs {
		public static Dictionary<string, int> values = new Dictionary<string, int> ();

		public static int GetInt (string key) {
			return GetInt (key, 0);
		}

		public static int GetInt (string key, int default_value) {
			return values.TryGetValue (key, out int value) ? value : default_value;
		}

		public static void SetInt (string key, int value) {
			values [key] = value;
		}
	}

	public enum RuntimePlatform { WindowsEditor, LinuxPlayer }

	public static class Application {
		public static int loadedLevel;

		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static void LoadLevel (int index) {
			Engine.pending_level = index;
		}

		public static void LoadLevel (string name) {
			LoadLevel (Array.IndexOf (Engine.levels, name));
		}
	}

	// Axes are held and buttons pressed by the example; a tap is a point in screen pixels for one frame.
	public static class Input {
		public static Dictionary<string, float> axes = new Dictionary<string, float> ();
		public static HashSet<string> buttons_down = new HashSet<string> ();
		public static Vector3? tap;

		public static float GetAxis (string axis_name) {
			return axes.TryGetValue (axis_name, out float value) ? value : 0;
		}

		public static bool GetButtonDown (string button_name) {
			return buttons_down.Contains (button_name);
		}
	}

	public static class GUI {
		public static Matrix4x4 matrix;
		// What OnGUI drew in the last frame, one line an item.
		public static List<string> drawn = new List<string> ();

		// A tap hits a button when the point, mapped back through GUI.matrix, lies in its rect.
		public static bool Button (Rect position, string text, GUIStyle style = null) {
			Rect screen = new Rect (position.x * matrix.m00 + matrix.m03, position.y * matrix.m11 + matrix.m13,
				position.width * matrix.m00, position.height * matrix.m11);
			drawn.Add ("button " + (text != "" ? text : style.name) + " at " + screen);
			if (Input.tap == null)
				return false;
			float x = (Input.tap.Value.x - matrix.m03) / matrix.m00;
			float y = (Input.tap.Value.y - matrix.m13) / matrix.m11;
			return x >= position.x && x < position.x + position.width && y >= position.y && y < position.y + position.height;
		}

		public static void Label (Rect position, string text, GUIStyle style) {
			drawn.Add ("label " + text);
		}

		public static void DrawTexture (Rect position, Texture image) {
			drawn.Add ("texture " + image.name);
		}
	}

	// The engine's own loop, driven by the example: the build order, the loaded scene's objects, a frame.
	public static class Engine {
		public static string[] levels = new string[0];
		public static Action<string> build_scene;
		public static List<GameObject> objects = new List<GameObject> ();
		internal static int pending_level = -1;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();

		// The old scene's objects go, the new scene is built, then OnEnable runs.
		public static void load (int index) {
			objects.Clear ();
			Application.loadedLevel = index;
			build_scene (levels [index]);
			each_component ("OnEnable");
		}

		// One frame of 1/60 s: Start once before a component's first Update, then Update, then OnGUI.
		public static void frame () {
			Time.deltaTime = Time.timeScale / 60;
			GUI.drawn.Clear ();
			foreach (GameObject obj in objects.ToArray ())
				foreach (Component component in obj.components.ToArray ())
					if (obj.activeSelf && !component.started) {
						component.started = true;
						call (component, "Start", null);
					}
			each_component ("Update");
			GUI.matrix = Matrix4x4.TRS (new Vector3 (0, 0, 0), Quaternion.identity, new Vector3 (1, 1, 1));
			each_component ("OnGUI");
			Input.tap = null;
			Input.buttons_down.Clear ();
			if (pending_level >= 0) {
				int index = pending_level;
				pending_level = -1;
				load (index);
			}
		}

		static void each_component (string method_name) {
			foreach (GameObject obj in objects.ToArray ())
				foreach (Component component in obj.components.ToArray ())
					if (obj.activeSelf)
						call (component, method_name, null);
		}

		internal static void call (Component component, string method_name, object value) {
			var key = (component.GetType (), method_name);
			if (!methods.TryGetValue (key, out MethodInfo method))
				methods [key] = method = key.Item1.GetMethod (method_name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
				method.Invoke (component, BindingFlags.DoNotWrapExceptions, null,
					method.GetParameters ().Length == 0 ? null : new object[] { value }, null);
		}
	}
}
