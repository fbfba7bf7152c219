// Stand-in for the Unity engine (UnityEngine and UnityEngine.UI), which cannot be had here: only the members
// that the game's scripts and the example call. There is no physics and no renderer: the host (example/)
// hands in input, wheel rpm and collisions, calls the scripts each frame, and prints what GUI drew.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object { public string name { get; set; } }

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public Rigidbody rigidbody => gameObject.GetComponent<Rigidbody> ();
		public AudioSource audio => gameObject.GetComponent<AudioSource> ();
		public Collider collider => gameObject.collider;
		public Renderer renderer => gameObject.renderer;
	}

	public class Behaviour : Component { public bool enabled { get; set; } = true; }

	public class MonoBehaviour : Behaviour { }

	public sealed class GameObject : Object {
		// Every object of the loaded scene, for Find; the host empties it when it loads a level.
		public static readonly List<GameObject> Scene = new List<GameObject> ();
		readonly List<Component> components = new List<Component> ();
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Scene.Add (this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive (bool value) { activeSelf = value; }
		public Collider collider => GetComponent<Collider> ();
		public Renderer renderer => GetComponent<Renderer> ();

		public T AddComponent<T> () where T : Component, new () {
			var component = new T { gameObject = this, name = name };
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
		public Component GetComponent (string type) => components.FirstOrDefault (c => c.GetType ().Name == type);
		public T[] GetComponents<T> () => components.OfType<T> ().ToArray ();

		string path => transform.parent == null ? name : transform.parent.gameObject.path + "/" + name;

		// An active object named by the path's last part, whose parents bear the parts before it.
		public static GameObject Find (string path) => Scene.FirstOrDefault (g => g.activeInHierarchy && (g.path == path || g.path.EndsWith ("/" + path)));
	}

	public class Transform : Component {
		public Transform parent { get; set; }
		public Vector3 position { get; set; }
		public Vector3 localEulerAngles { get; set; }

		public void Rotate (float x, float y, float z) {
			Vector3 e = localEulerAngles;
			localEulerAngles = new Vector3 ((e.x + x) % 360f, (e.y + y) % 360f, (e.z + z) % 360f);
		}
	}

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2 (0f, 0f);
		public static Vector2 up => new Vector2 (0f, 1f);
		public static Vector2 operator + (Vector2 a, Vector2 b) => new Vector2 (a.x + b.x, a.y + b.y);
		public static Vector2 operator - (Vector2 a, Vector2 b) => new Vector2 (a.x - b.x, a.y - b.y);
		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0f);
		public static float Distance (Vector2 a, Vector2 b) => MathF.Sqrt ((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));

		// The unsigned angle between two directions in degrees, 0 to 180; 0 when either is zero.
		public static float Angle (Vector2 from, Vector2 to) {
			float lengths = Distance (from, zero) * Distance (to, zero);
			if (lengths < 1e-15f) return 0f;
			return MathF.Acos (Math.Clamp ((from.x * to.x + from.y * to.y) / lengths, -1f, 1f)) * 180f / MathF.PI;
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static float Distance (Vector3 a, Vector3 b) => MathF.Sqrt ((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));

		// A step of at most maxDistanceDelta from current toward target; target itself once it is that close.
		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta) {
			float distance = Distance (current, target);
			if (distance <= maxDistanceDelta || distance == 0f) return target;
			float t = maxDistanceDelta / distance;
			return new Vector3 (current.x + (target.x - current.x) * t, current.y + (target.y - current.y) * t, current.z + (target.z - current.z) * t);
		}
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public Vector2 center => new Vector2 (x + width / 2f, y + height / 2f);
		public bool Contains (Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
	}

	// Keeps only the rotation that GUIUtility.RotateAroundPivot adds, which is all that the host prints.
	public struct Matrix4x4 { public float rotation; }

	public static class GUIUtility {
		public static void RotateAroundPivot (float angle, Vector2 pivotPoint) { GUI.matrix = new Matrix4x4 { rotation = GUI.matrix.rotation + angle }; }
	}

	public static class GUI {
		// What was drawn in this frame: each texture or button style, with the rotation it was drawn at.
		public static readonly List<(string name, float rotation)> Drawn = new List<(string, float)> ();
		public static GUISkin skin { get; set; }
		public static Matrix4x4 matrix { get; set; }

		public static void DrawTexture (Rect position, Texture image) { Drawn.Add ((image.name, matrix.rotation)); }

		// A click: the left mouse button went down in this frame inside the rect (GUI y runs down from the top).
		public static bool Button (Rect position, string text, GUIStyle style) {
			Drawn.Add ((style.name, matrix.rotation));
			Vector3 mouse = Input.mousePosition;
			return Input.GetMouseButtonDown (0) && position.Contains (new Vector2 (mouse.x, Screen.height - mouse.y));
		}
	}

	public class GUISkin : Object { public GUIStyle[] customStyles; }

	public class GUIStyle { public string name { get; set; } }

	public class GUITexture : Behaviour {
		public Rect pixelInset;
		// Whether a screen point, in pixels from the bottom left, lies on the texture.
		public bool HitTest (Vector3 screenPosition) => pixelInset.Contains (new Vector2 (screenPosition.x, screenPosition.y));
	}

	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public bool mute { get; set; }
		public float pitch { get; set; } = 1f;
		public void PlayOneShot (AudioClip clip) { Console.WriteLine ("sound: " + clip.name); }
	}

	public class Rigidbody : Component { public Vector3 centerOfMass { get; set; } }

	public class Collider : Component { }

	public class WheelCollider : Collider { public float radius, rpm, motorTorque, brakeTorque, steerAngle; }

	public class Collision { public GameObject gameObject; }

	public class Renderer : Component { public Material material = new Material (); }

	public class Material : Object { public Texture mainTexture; }

	public enum KeyCode { A, B, Escape, Space }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		static HashSet<KeyCode> held = new HashSet<KeyCode> (), heldBefore = new HashSet<KeyCode> ();
		static bool mouseHeld, mouseHeldBefore;
		public static Touch[] touches { get; set; } = new Touch[0];
		public static Vector3 mousePosition { get; set; }

		// The host's part: what is held in this frame; down and up follow from the frame before.
		public static void Hold (IEnumerable<KeyCode> keys, bool leftMouseButton) {
			heldBefore = held;
			held = new HashSet<KeyCode> (keys);
			mouseHeldBefore = mouseHeld;
			mouseHeld = leftMouseButton;
		}

		public static bool GetKey (KeyCode key) => held.Contains (key);
		public static bool GetKeyDown (KeyCode key) => held.Contains (key) && !heldBefore.Contains (key);
		public static bool GetKeyUp (KeyCode key) => !held.Contains (key) && heldBefore.Contains (key);
		public static bool GetMouseButton (int button) => button == 0 && mouseHeld;
		public static bool GetMouseButtonDown (int button) => button == 0 && mouseHeld && !mouseHeldBefore;
	}

	public static class Time {
		public static float timeScale { get; set; } = 1f;
		public static float unscaledDeltaTime { get; set; } = 0.1f;
		public static float deltaTime => unscaledDeltaTime * timeScale;
	}

	public static class Screen {
		public static int width { get; set; } = 800;
		public static int height { get; set; } = 480;
	}

	public static class PlayerPrefs {
		static readonly Dictionary<string, int> ints = new Dictionary<string, int> ();
		public static int GetInt (string key) => ints.TryGetValue (key, out int value) ? value : 0;
		public static void SetInt (string key, int value) { ints[key] = value; }
		public static void DeleteAll () { ints.Clear (); }
	}

	public static class Application {
		public static int loadedLevel { get; set; }
		// The level asked for in this frame; the host loads it once the frame is over.
		public static int? levelToLoad { get; set; }
		public static void LoadLevel (int index) { levelToLoad = index; }
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine ("Debug.Log: " + message); }
	}

	public static class Mathf {
		public static float Abs (float f) => Math.Abs (f);
		public static float Round (float f) => MathF.Round (f);
		public static bool Approximately (float a, float b) => Math.Abs (b - a) < Math.Max (1e-6f * Math.Max (Math.Abs (a), Math.Abs (b)), float.Epsilon * 8f);
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour { public string text; }
}
