// Stand-in for the Unity engine (not Unity itself): objects, components and transforms, with only the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public string name { get; set; }
		internal bool destroyed;

		// Like Unity, a destroyed object counts as null.
		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => this == o as Object;
		public override int GetHashCode() => base.GetHashCode();

		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

		public static Object[] FindObjectsOfType(Type type) {
			Object[] found = EngineHost.objects.Where(go => go.active)
				.SelectMany(go => go.components.Prepend<Object>(go)).Where(type.IsInstanceOfType).ToArray();
			Array typed = Array.CreateInstance(type, found.Length);
			Array.Copy(found, typed, found.Length);
			return (Object[])typed;
		}

		/// <summary>
		/// Takes effect at once, unlike Unity, which destroys at the end of the frame.
		/// </summary>
		public static void Destroy(Object o) {
			if (!o) return;
			o.destroyed = true;
			if (o is Component c) {
				c.gameObject.components.Remove(c);
				return;
			}
			GameObject go = (GameObject)o;
			EngineHost.objects.Remove(go);
			foreach (Component part in go.components) part.destroyed = true;
			foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
		}

		/// <summary>
		/// Copies only name, tag, layer, position and rotation, unlike Unity, which clones
		/// components and children too.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag, layer = source.layer };
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		internal bool active = true;
		internal List<Component> components = new List<Component>();
		public Transform transform { get; }

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			EngineHost.objects.Add(this);
		}

		public Collider collider => GetComponent<Collider>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();

		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => GetComponents<T>().FirstOrDefault();
		public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();
		public T GetComponentInChildren<T>() where T : Component => GetComponentsInChildren<T>().FirstOrDefault();

		public T[] GetComponentsInChildren<T>() where T : Component {
			if (!active) return new T[0];
			return GetComponents<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		public void SetActiveRecursively(bool state) {
			active = state;
			foreach (Transform child in transform.children) child.gameObject.SetActiveRecursively(state);
		}

		public void SendMessage(string message, object arg) {
			// A message that no component handles is ignored, unlike Unity, which by default logs
			// an error.
			foreach (Component c in components.ToArray()) c.Call(message, arg);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		internal bool awoken, started;

		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Collider collider => gameObject.collider;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

		internal void Call(string message, object arg = null) {
			if (!this || !gameObject.active) return;
			System.Reflection.MethodInfo method = EngineHost.Message(GetType(), message);
			if (method != null)
				method.Invoke(this, System.Reflection.BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { arg }, null);
		}
	}

	public class MonoBehaviour : Component {
		public void StartCoroutine(IEnumerator routine) => EngineHost.Resume(this, routine);
	}

	public class Transform : Component {
		Vector3 localPosition;
		Quaternion localRotation = Quaternion.identity;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		// Keeps the world position and rotation, as Unity does.
		public Transform parent {
			get => parentTransform;
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position {
			get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
			set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
		}

		public Quaternion rotation {
			get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = (parentTransform == null ? value : parentTransform.rotation.inverse * value).normalized;
		}

		public Vector3 eulerAngles {
			get => rotation.eulerAngles;
			set => rotation = Quaternion.Euler(value.x, value.y, value.z);
		}

		public Vector3 forward {
			get => rotation * Vector3.forward;
			set => rotation = Quaternion.Euler(-MathF.Asin(value.normalized.y) * Quaternion.Deg, MathF.Atan2(value.x, value.z) * Quaternion.Deg, 0);
		}

		public Vector3 up => rotation * Vector3.up;
		public Vector3 InverseTransformPoint(Vector3 point) => rotation.inverse * (point - position);

		// The old two-argument form: a world axis through the own position, the angle in radians.
		public void RotateAround(Vector3 axis, float angle) =>
			rotation = Quaternion.From(System.Numerics.Quaternion.CreateFromAxisAngle(axis.normalized.N, angle)) * rotation;

		public void LookAt(Transform target) => forward = target.position - position;
	}
}
