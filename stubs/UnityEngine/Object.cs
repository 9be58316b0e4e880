// Stand-in for the Unity engine: objects, components, behaviours and transforms, without rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;

		public virtual string name { get; set; }

		public static implicit operator bool(Object obj) {
			return (object)obj != null && !obj.destroyed;
		}

		public static void Destroy(Object obj) {
			Engine.destroyQueue.Add(obj);
		}

		public static void DestroyImmediate(Object obj) {
			obj.DestroyNow();
		}

		/// <summary>
		/// Empty here, so nothing is kept across scene loads, unlike Unity, which keeps the object
		/// alive when a new scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj) {
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			List<T> found = new List<T>();
			foreach (GameObject gameObject in Engine.objects.Where(o => o.activeInHierarchy)) {
				if (gameObject is T t) {
					found.Add(t);
				}
				found.AddRange(gameObject.components.OfType<T>());
			}
			return found.ToArray();
		}

		internal virtual void DestroyNow() {
			destroyed = true;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();

		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name, params Type[] types) {
			this.name = name;
			Engine.objects.Add(this);
			transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			transform.gameObject = this;
			components.Add(transform);
			foreach (Type type in types.Where(t => t != typeof(RectTransform))) {
				AddComponent(type);
			}
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		Component AddComponent(Type type) {
			foreach (RequireComponent require in type.GetCustomAttributes<RequireComponent>(true)) {
				if (!components.Any(require.type.IsInstanceOfType)) {
					AddComponent(require.type);
				}
			}
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			components.Add(component);
			Engine.Awaken(component);
			return component;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>() {
			return components.OfType<T>().ToArray();
		}

		/// <summary>
		/// Only the flag changes in this stub; unlike Unity, no OnEnable or OnDisable is called.
		/// </summary>
		public void SetActive(bool value) {
			activeSelf = value;
		}

		public static GameObject Find(string name) {
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		/// <summary>
		/// options is ignored, so RequireReceiver raises no error when no component has the method,
		/// unlike Unity.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			foreach (Component component in components.ToArray()) {
				Engine.Send(component, methodName, value);
			}
		}

		internal override void DestroyNow() {
			if (destroyed) {
				return;
			}
			foreach (Transform child in transform.children.ToArray()) {
				child.gameObject.DestroyNow();
			}
			foreach (Component component in components) {
				Engine.Send(component, "OnDestroy");
				component.destroyed = true;
			}
			destroyed = true;
			Engine.objects.Remove(this);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public override string name {
			get => gameObject.name;
			set => gameObject.name = value;
		}

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>() {
			return gameObject.GetComponents<T>();
		}
	}

	public class Behaviour : Component {
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public void StartCoroutine(IEnumerator routine) {
			Engine.StartCoroutine(this, routine);
		}
	}

	public class Transform : Component {
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent { get; private set; }
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 eulerAngles;
		public Quaternion localRotation;

		public Vector3 position {
			// World position here is only the sum of the parents' local positions; unlike Unity,
			// parent rotation and scale are ignored.
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		/// <summary>
		/// localPosition is kept, so the world position moves with the new parent, unlike Unity's
		/// SetParent(parent), which keeps the world position.
		/// </summary>
		public void SetParent(Transform newParent) {
			parent?.children.Remove(this);
			parent = newParent;
			parent?.children.Add(this);
		}

		public Transform GetChild(int index) {
			return children[index];
		}

		public void SetAsFirstSibling() {
			parent.children.Remove(this);
			parent.children.Insert(0, this);
		}
	}

	public class RectTransform : Transform {
		public Vector2 anchorMin;
		public Vector2 anchorMax;
		public Vector2 sizeDelta;
		public Vector2 anchoredPosition;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute {
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public readonly Type type;

		public RequireComponent(Type type) {
			this.type = type;
		}
	}

	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName, int order) {
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public abstract class CustomYieldInstruction {
		public abstract bool keepWaiting { get; }
	}
}
