// Stand-in for the Unity engine, which can't run here: the value types that Magic Wheel's scripts use.
using System;

namespace UnityEngine {
	public enum KeyCode { None, Escape }

	public enum Space { Self }

	public struct Vector2 {
		public static Vector2 zero = new Vector2(0, 0);
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3 {
		public static Vector3 zero = new Vector3(0, 0, 0);
		public static Vector3 back = new Vector3(0, 0, -1);
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator *(Vector3 v, float f) { return new Vector3(v.x * f, v.y * f, v.z * f); }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			return a + (b - a) * Math.Clamp(t, 0f, 1f);
		}
	}

	// Only the turn about z: the game is flat.
	public struct Quaternion {
		private float angle;

		public Vector3 eulerAngles { get { return new Vector3(0, 0, ((angle % 360) + 360) % 360); } }

		/// <summary>
		/// Only the z angle is kept here, and x and y are ignored, unlike Unity, where Euler builds
		/// a full rotation about all three axes.
		/// </summary>
		public static Quaternion Euler(float x, float y, float z) {
			return new Quaternion { angle = z };
		}

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
			float delta = ((b.angle - a.angle) % 360 + 540) % 360 - 180;
			return Euler(0, 0, a.angle + delta * Math.Clamp(t, 0f, 1f));
		}

		internal Quaternion turned(float degrees) {
			return Euler(0, 0, angle + degrees);
		}
	}

	public struct Color {
		public static Color white = new Color(1, 1, 1);
		public float r, g, b, a;

		public Color(float r, float g, float b) {
			this.r = r;
			this.g = g;
			this.b = b;
			a = 1;
		}
	}

	public static class Mathf {
		public static int Max(int a, int b) { return Math.Max(a, b); }
		public static int Min(int a, int b) { return Math.Min(a, b); }
	}
}
