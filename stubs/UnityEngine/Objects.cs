// Stand-in for the Unity engine, which can't run here: game objects, their components and transforms.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		// A deep copy of the game object, put into the scene; fields that point at the original's own objects point at the copy's.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Dictionary<GameObject, GameObject> copies = new Dictionary<GameObject, GameObject>();
			GameObject copy = ((GameObject) original).copy(null, copies);
			foreach (GameObject go in copies.Values) {
				foreach (Component component in go.components) {
					foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
						// Only public fields holding a GameObject are pointed at the copy. Unity
						// also remaps references to the copied components and transforms.
						if (field.GetValue(component) is GameObject target && copies.ContainsKey(target)) {
							field.SetValue(component, copies[target]);
						}
					}
				}
			}
			copy.transform.localPosition = position;
			copy.transform.rotation = rotation;
			PlayerLoop.add(copy);
			return copy;
		}
	}

	public class GameObject : Object {
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
		}

		public bool activeSelf { get; private set; } = true;

		public void SetActive(bool value) {
			activeSelf = value;
		}

		/// <summary>
		/// Unity calls Awake on a component added to an active object, but this stub calls nothing.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() {
			foreach (Component component in components) {
				if (component is T found) {
					return found;
				}
			}
			return default;
		}

		public T[] GetComponents<T>() {
			List<T> found = new List<T>();
			foreach (Component component in components) {
				if (component is T t) {
					found.Add(t);
				}
			}
			return found.ToArray();
		}

		public T[] GetComponentsInChildren<T>() {
			List<T> found = new List<T>(GetComponents<T>());
			foreach (Transform child in transform.children) {
				if (child.gameObject.activeSelf) {
					found.AddRange(child.gameObject.GetComponentsInChildren<T>());
				}
			}
			return found.ToArray();
		}

		internal GameObject copy(Transform parent, Dictionary<GameObject, GameObject> copies) {
			GameObject go = new GameObject(name) { activeSelf = activeSelf };
			copies[this] = go;
			go.transform.localPosition = transform.localPosition;
			go.transform.rotation = transform.rotation;
			go.transform.localScale = transform.localScale;
			go.transform.attach(parent);
			foreach (Component component in components) {
				Component clone = component.copy();
				clone.gameObject = go;
				go.components.Add(clone);
			}
			foreach (Transform child in transform.children) {
				child.gameObject.copy(go.transform, copies);
			}
			return go;
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }

		internal Component copy() { return (Component) MemberwiseClone(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public void StartCoroutine(IEnumerator routine) {
			if (routine.MoveNext()) {
				PlayerLoop.startedCoroutines.Add(routine);
			}
		}
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion rotation;
		public Vector3 localScale = new Vector3(1, 1, 1);
		internal List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		/// <summary>
		/// Only the parent's position is added, and its rotation and scale are ignored, unlike
		/// Unity, which applies both.
		/// </summary>
		public Vector3 position { get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; } }

		// Keeps the world position, as Unity does.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				attach(value);
				localPosition = world - (value == null ? Vector3.zero : value.position);
			}
		}

		/// <summary>
		/// Turns only about z and ignores relativeTo, unlike Unity, which rotates about every axis
		/// in the given space.
		/// </summary>
		public void Rotate(Vector3 eulers, Space relativeTo) {
			rotation = rotation.turned(eulers.z);
		}

		internal void attach(Transform newParent) {
			parentTransform?.children.Remove(this);
			parentTransform = newParent;
			newParent?.children.Add(this);
		}
	}
}
