// Stand-in for the Unity engine, which can't run here: input, time, physics queries, the application and saved prefs.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public struct RaycastHit2D {
		public Collider2D collider;
	}

	public static class Physics2D {
		// With no direction: a hit for each collider that contains the point.
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) {
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			foreach (Collider2D collider in PlayerLoop.colliders()) {
				if (collider.distance(new Vector3(origin.x, origin.y, 0)) <= collider.radius) {
					hits.Add(new RaycastHit2D { collider = collider });
				}
			}
			return hits.ToArray();
		}
	}

	// Set by the example for one frame at a time.
	public static class Input {
		public static Vector3 mousePosition;
		public static bool mouseDown, mouseUp;
		public static KeyCode keyDown;

		public static bool GetKeyDown(KeyCode key) { return keyDown == key; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
	}

	// A fixed 1/60 s a frame, so that every run is the same.
	public static class Time {
		public static float deltaTime = 1f / 60;
		public static float time;
		public static int frameCount;
	}

	public static class Application {
		public static int targetFrameRate;

		public static void LoadLevel(int index) {
			PlayerLoop.pendingLevel = index;
		}

		public static void Quit() {
			PlayerLoop.quit = true;
		}

		public static void OpenURL(string url) {
			Console.WriteLine("open: " + url);
		}
	}

	// Kept in a text file, a key and its value a line, written on each SetInt.
	public static class PlayerPrefs {
		private static string path;
		private static Dictionary<string, int> values = new Dictionary<string, int>();

		public static void Load(string file) {
			path = file;
			values.Clear();
			if (File.Exists(path)) {
				foreach (string line in File.ReadAllLines(path)) {
					string[] parts = line.Split('=');
					values[parts[0]] = int.Parse(parts[1]);
				}
			}
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }

		public static int GetInt(string key) { return values.GetValueOrDefault(key); }

		public static void SetInt(string key, int value) {
			values[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> entry in values) {
				lines.Add(entry.Key + "=" + entry.Value);
			}
			File.WriteAllLines(path, lines);
		}
	}
}
