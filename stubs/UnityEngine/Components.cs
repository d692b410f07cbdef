// Stand-in for the Unity engine, which can't run here: the components that Magic Wheel's scripts use.
// No renderer: what shows is read off these components and printed; a sound played is a console line.
using System;

namespace UnityEngine {
	// A circle, its offset turned with the object.
	public class Collider2D : Behaviour {
		public float radius = 0.5f;
		public Vector2 offset;

		internal Vector3 centre() {
			double turn = transform.rotation.eulerAngles.z * Math.PI / 180;
			Vector3 turned = new Vector3((float) (offset.x * Math.Cos(turn) - offset.y * Math.Sin(turn)), (float) (offset.x * Math.Sin(turn) + offset.y * Math.Cos(turn)), 0);
			return transform.position + turned;
		}

		internal float distance(Vector3 point) {
			Vector3 d = centre() - point;
			return (float) Math.Sqrt(d.x * d.x + d.y * d.y);
		}
	}

	public class Rigidbody2D : Component {
		public float gravityScale = 1;
		public float mass = 1;
	}

	public class SpriteRenderer : Component {
		public Color color = Color.white;
	}

	public class LineRenderer : Behaviour {
	}

	public class TextMesh : Component {
		public string text = "";
		public Color color = Color.white;
	}

	public class AudioSource : Component {
		public string clip;
		public bool isPlaying { get; private set; }

		public void Play() {
			isPlaying = true;
			Console.WriteLine("sound: " + clip);
		}

		public void Stop() {
			isPlaying = false;
			Console.WriteLine("stop: " + clip);
		}
	}

	// The example gives mouse positions in world units.
	public class Camera {
		public static Camera main = new Camera();

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			return position;
		}
	}
}
