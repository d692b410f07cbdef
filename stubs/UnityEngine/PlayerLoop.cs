// Stand-in for the Unity engine, which can't run here: its player loop, which runs the scripts frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class PlayerLoop {
		// Makes the root objects of scene number index; what it keeps out of them (prefabs) is not in the scene.
		public static Func<int, GameObject[]> sceneBuilder;
		public static bool quit;
		internal static int pendingLevel = -1;
		internal static List<IEnumerator> startedCoroutines = new List<IEnumerator>();
		private static List<IEnumerator> coroutines = new List<IEnumerator>();
		private static List<GameObject> roots = new List<GameObject>();
		private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		public static void LoadScene(int index) {
			pendingLevel = -1;
			roots.Clear();
			coroutines.Clear();
			startedCoroutines.Clear();
			touching.Clear();
			foreach (GameObject go in sceneBuilder(index)) {
				add(go);
			}
		}

		internal static void add(GameObject go) {
			roots.Add(go);
			// Awake is sent even when the root object is inactive, while Unity skips inactive
			// objects.
			foreach (MonoBehaviour behaviour in go.GetComponentsInChildren<MonoBehaviour>()) {
				send(behaviour, "Awake");
			}
		}

		// The active objects of the scene, parents before their children.
		public static List<GameObject> objects() {
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in roots) {
				if (go.transform.parent == null) {
					collect(go, found);
				}
			}
			return found;
		}

		internal static List<Collider2D> colliders() {
			List<Collider2D> found = new List<Collider2D>();
			foreach (GameObject go in objects()) {
				foreach (Collider2D collider in go.GetComponents<Collider2D>()) {
					if (collider.enabled) {
						found.Add(collider);
					}
				}
			}
			return found;
		}

		public static void RunFrame() {
			Time.frameCount++;
			Time.time = Time.frameCount * Time.deltaTime;
			triggers();
			foreach (GameObject go in objects()) {
				foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>()) {
					if (behaviour.enabled) {
						if (!behaviour.started) {
							behaviour.started = true;
							// Start runs just before this behaviour's own Update, after earlier
							// objects have already updated. Unity runs all pending Start calls
							// before any Update of the frame.
							send(behaviour, "Start");
						}
						send(behaviour, "Update");
					}
				}
			}
			coroutines = coroutines.FindAll(routine => routine.MoveNext());
			coroutines.AddRange(startedCoroutines);
			startedCoroutines.Clear();
			Input.mouseDown = Input.mouseUp = false;
			Input.keyDown = KeyCode.None;
			if (pendingLevel >= 0) {
				LoadScene(pendingLevel);
			}
		}

		// Two colliders, one of them with a Rigidbody2D, that begin to overlap.
		private static void triggers() {
			List<Collider2D> all = colliders();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Count; i++) {
				for (int j = i + 1; j < all.Count; j++) {
					Collider2D a = all[i], b = all[j];
					bool body = a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null;
					if (body && a.distance(b.centre()) < a.radius + b.radius) {
						now.Add((a, b));
						// Only OnTriggerEnter2D is sent, and any overlap counts with no isTrigger
						// setting. Unity also sends OnTriggerStay2D and OnTriggerExit2D.
						if (!touching.Contains((a, b))) {
							enter(a, b);
							enter(b, a);
						}
					}
				}
			}
			touching = now;
		}

		private static void enter(Collider2D self, Collider2D other) {
			foreach (MonoBehaviour behaviour in self.GetComponents<MonoBehaviour>()) {
				send(behaviour, "OnTriggerEnter2D", other);
			}
		}

		private static void collect(GameObject go, List<GameObject> found) {
			if (go.activeSelf) {
				found.Add(go);
				foreach (Transform child in go.transform.children) {
					collect(child.gameObject, found);
				}
			}
		}

		// Messages are found by name, private ones too.
		private static void send(MonoBehaviour behaviour, string message, params object[] args) {
			MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method?.Invoke(behaviour, args);
		}
	}
}
