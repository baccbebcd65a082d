// Stand-in for the part of the Unity engine that makes scripts run, not the real engine: a frame step that
// calls Awake, Start and Update, resumes coroutines and sends OnTriggerEnter2D when boxes start to overlap.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public float resumeAt;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		static List<Routine> routines = new List<Routine>();
		static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

		/// <summary>Where the engine and the stand-ins print; the host and the tests may redirect it.</summary>
		public static Action<string> output = Console.WriteLine;

		public static IEnumerable<GameObject> scene { get { return objects.ToArray(); } }

		internal static void add(GameObject go) { objects.Add(go); }
		internal static void remove(GameObject go) {
			foreach (Transform child in go.transform) remove(child.gameObject);
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			go.transform.parent = null;
			objects.Remove(go);
		}

		/// <summary>Unloads the scene: every object, coroutine and contact goes.</summary>
		public static void clear() {
			foreach (GameObject go in objects.ToArray()) Object.Destroy(go);
			routines.Clear();
			touching.Clear();
		}

		static bool live(Component c) {
			return c && c.gameObject.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).enabled);
		}

		internal static List<BoxCollider2D> colliders() {
			List<BoxCollider2D> list = new List<BoxCollider2D>();
			foreach (GameObject go in objects)
				foreach (BoxCollider2D box in go.GetComponents<BoxCollider2D>())
					if (live(box)) list.Add(box);
			return list;
		}

		static List<MonoBehaviour> behaviours() {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects)
				if (go.activeInHierarchy) list.AddRange(go.GetComponents<MonoBehaviour>());
			return list;
		}

		/// <summary>Runs one frame of dt seconds.</summary>
		public static void step(float dt) {
			Time.deltaTime = dt;
			Time.time += dt;
			foreach (MonoBehaviour b in behaviours())
				if (!b.awoken) { b.awoken = true; call(b, "Awake"); }
			foreach (MonoBehaviour b in behaviours())
				if (live(b) && !b.started) { b.started = true; call(b, "Start"); }
			triggers();
			foreach (MonoBehaviour b in behaviours())
				if (live(b) && b.started) call(b, "Update");
			foreach (Routine r in routines.ToArray())
				if (r.owner && r.owner.gameObject.activeInHierarchy && Time.time >= r.resumeAt) resume(r);
				else if (!r.owner) routines.Remove(r);
		}

		static void triggers() {
			List<BoxCollider2D> boxes = colliders();
			HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			foreach (BoxCollider2D trigger in boxes) {
				if (!trigger.isTrigger) continue;
				foreach (BoxCollider2D other in boxes) {
					if (other.gameObject == trigger.gameObject || !trigger.overlaps(other)) continue;
					now.Add((trigger, other));
					if (touching.Contains((trigger, other))) continue;
					foreach (MonoBehaviour b in trigger.gameObject.GetComponents<MonoBehaviour>())
						if (live(b)) call(b, "OnTriggerEnter2D", other);
					foreach (MonoBehaviour b in other.gameObject.GetComponents<MonoBehaviour>())
						if (live(b)) call(b, "OnTriggerEnter2D", trigger);
				}
			}
			touching = now;
		}

		internal static void startCoroutine(MonoBehaviour owner, IEnumerator body) {
			Routine r = new Routine { owner = owner, body = body };
			routines.Add(r);
			resume(r);
		}

		static void resume(Routine r) {
			bool more;
			try {
				more = r.body.MoveNext();
			}
			catch (Exception e) {
				report(e);
				more = false;
			}
			if (!more) { routines.Remove(r); return; }
			// Any yield other than WaitForSeconds resumes at the next step, so yielding a nested
			// coroutine does not wait for it to end as it would in Unity.
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.resumeAt = Time.time + (wait != null ? wait.seconds : 0f);
		}

		/// <summary>Calls a script's method by name, private or not, as Unity's messages do; a throw is printed and play goes on.</summary>
		internal static void call(MonoBehaviour target, string methodName, params object[] args) {
			MethodInfo m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return;
			try {
				m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e) {
				report(e.InnerException);
			}
		}

		static void report(Exception e) { output("exception " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
	}
}
