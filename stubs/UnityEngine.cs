// Stand-in for the Unity 4 engine API (UnityEngine), not the real engine: only the types and members
// that the game's scripts call, with plain behaviour so that they run on .NET. Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public class Object {
		string objName;
		internal bool destroyed;
		public virtual string name { get { return objName; } set { objName = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			if (!a || !b) return !a && !b;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Only a GameObject is removed in this stub; a component passed in stays, unlike Unity,
		/// which destroys components too.
		/// </summary>
		public static void Destroy(Object o) {
			GameObject go = o as GameObject;
			if (go) Engine.remove(go);
		}
		public static void DestroyImmediate(Object o) { Destroy(o); }
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Renderer renderer { get { return gameObject.renderer; } }
		public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }
		public Collider collider { get { return gameObject.collider; } }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public void StartCoroutine(IEnumerator routine) { Engine.startCoroutine(this, routine); }
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		public int layer;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.add(this);
		}

		public Transform transform { get; private set; }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Only the flag changes here; Unity also calls OnEnable or OnDisable on the object's
		/// scripts.
		/// </summary>
		public void SetActive(bool value) { active = value; }

		public T GetComponent<T>() where T : Component {
			foreach (Component c in components)
				if (c is T) return (T)c;
			return null;
		}
		public T[] GetComponents<T>() where T : Component {
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (c is T) list.Add((T)c);
			return list.ToArray();
		}
		/// <summary>
		/// No Awake runs during this call in this stub, unlike Unity, which calls Awake on a new
		/// script inside AddComponent when the object is active.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public static GameObject Find(string name) {
			foreach (GameObject go in Engine.objects)
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		/// <summary>Calls the named method, private or not, on every MonoBehaviour of this object.</summary>
		public void SendMessage(string methodName) {
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour) Engine.call((MonoBehaviour)c, methodName);
		}
	}

	public class Transform : Component, IEnumerable {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		/// <summary>
		/// A plain world position: moving a parent leaves its children where they are, unlike
		/// Unity, where children move with their parent.
		/// </summary>
		public Vector3 position;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		/// <summary>
		/// Inactive children are included here, while Unity's GetComponentsInChildren leaves them
		/// out by default.
		/// </summary>
		public T[] GetComponentsInChildren<T>() where T : Component {
			List<T> list = new List<T>(gameObject.GetComponents<T>());
			foreach (Transform child in children)
				list.AddRange(child.GetComponentsInChildren<T>());
			return list.ToArray();
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer {
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class Sprite : Object {
	}

	public class ParticleSystem : Component {
		public bool enableEmission = true;
		public float startSize = 1f;
	}

	/// <summary>3D collider; NGUI buttons use it to take clicks.</summary>
	public class Collider : Component {
		public bool enabled = true;
	}

	public class Collider2D : Behaviour {
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 center;
		public Vector2 size = new Vector2(1f, 1f);
		public bool isTrigger;

		internal bool contains(Vector2 p, float margin) {
			Vector3 pos = transform.position;
			return Math.Abs(p.x - pos.x - center.x) < size.x / 2f + margin && Math.Abs(p.y - pos.y - center.y) < size.y / 2f + margin;
		}
		internal bool overlaps(BoxCollider2D other) {
			Vector3 pos = other.transform.position;
			Vector2 c = new Vector2(pos.x + other.center.x, pos.y + other.center.y);
			return Math.Abs(c.x - transform.position.x - center.x) < (size.x + other.size.x) / 2f
				&& Math.Abs(c.y - transform.position.y - center.y) < (size.y + other.size.y) / 2f;
		}
	}

	public static class Physics2D {
		/// <summary>The first enabled collider of an active object on a layer in layerMask that holds the point.</summary>
		public static Collider2D OverlapPoint(Vector2 point, int layerMask) {
			foreach (BoxCollider2D box in Engine.colliders())
				if ((layerMask & (1 << box.gameObject.layer)) != 0 && box.contains(point, 0f)) return box;
			return null;
		}
	}

	public class Animator : Behaviour {
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public float speed = 1f;
		public int playingHash;

		public bool GetBool(string name) { bool value; return bools.TryGetValue(name, out value) && value; }
		public void SetBool(string name, bool value) { bools[name] = value; }
		/// <summary>
		/// Only the hash is recorded; no state plays.
		/// </summary>
		public void Play(int stateNameHash, int layer, float normalizedTime) { playingHash = stateNameHash; }
		public static int StringToHash(string name) { return name.GetHashCode(); }
	}

	public class AudioSource : Behaviour {
		/// <summary>
		/// Prints the object's name and plays nothing.
		/// </summary>
		public void Play() { Engine.output("sound " + gameObject.name); }
	}

	public class Camera : Behaviour {
		public static Camera main { get; set; }
		public float orthographicSize = 5f;

		float unitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unitsPerPixel, c.y + (p.y - Screen.height / 2f) * unitsPerPixel, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / unitsPerPixel + Screen.width / 2f, (p.y - c.y) / unitsPerPixel + Screen.height / 2f, p.z - c.z);
		}
	}

	public static class Screen {
		public static int width = 480;
		public static int height = 800;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
		public Touch(Vector2 position, TouchPhase phase) { this.position = position; this.phase = phase; }
	}

	public static class Input {
		/// <summary>Set by the host before each frame: the fingers on the screen during that frame.</summary>
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public static class Time {
		public static float deltaTime;
		public static float time;
	}

	public static class Random {
		static System.Random generator = new System.Random();
		public static float value { get { return (float)generator.NextDouble(); } }
		public static float Range(float min, float max) { return min + (max - min) * value; }
	}

	/// <summary>Ints kept as key=value lines in the file named by PLAYERPREFS_FILE, else playerprefs.txt in the working folder.</summary>
	public static class PlayerPrefs {
		static string path { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; } }

		/// <summary>
		/// Every GetInt rereads the whole file and every SetInt rewrites it at once, unlike Unity,
		/// which keeps prefs in memory and writes them on Save or quit.
		/// </summary>
		static Dictionary<string, int> read() {
			Dictionary<string, int> prefs = new Dictionary<string, int>();
			if (File.Exists(path))
				foreach (string line in File.ReadAllLines(path)) {
					int eq = line.IndexOf('=');
					int value;
					if (eq > 0 && int.TryParse(line.Substring(eq + 1), out value)) prefs[line.Substring(0, eq)] = value;
				}
			return prefs;
		}

		public static int GetInt(string key, int defaultValue) {
			int value;
			return read().TryGetValue(key, out value) ? value : defaultValue;
		}
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static void SetInt(string key, int value) {
			Dictionary<string, int> prefs = read();
			prefs[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> kv in prefs) lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(path, lines);
		}
	}

	public static class Application {
		public static int loadedLevel;
		public static string loadedLevelName = string.Empty;
		/// <summary>Heard by the host, which loads the scene.</summary>
		public static Action<int> levelRequested;
		/// <summary>
		/// Nothing loads here, and nothing happens at all when no host hook is set; Unity itself
		/// replaces the scene by the next frame.
		/// </summary>
		public static void LoadLevel(int index) {
			if (levelRequested != null) levelRequested(index);
		}
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1f; }
		public static Color red { get { return new Color(1f, 0f, 0f); } }
		public static Color white { get { return new Color(1f, 1f, 1f); } }
		public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
		public static bool operator !=(Color x, Color y) { return !(x == y); }
		public override bool Equals(object o) { return o is Color && (Color)o == this; }
		public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode(); }
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public override string ToString() { return "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ", " + z.ToString("0.00") + ")"; }
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute {
	}
}

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
	}
}

namespace UnityEngine {
	public static class Social {
		public static SocialPlatforms.ISocialPlatform Active;
		public static SocialPlatforms.ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
	}
}
