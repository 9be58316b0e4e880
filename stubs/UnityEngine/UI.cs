// Stand-in for the Unity engine's UI, events, pointer handlers and scene manager; it lays out and draws nothing.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent {
		UnityAction listeners;

		public void AddListener(UnityAction call) => listeners += call;
		public void RemoveAllListeners() => listeners = null;
		public void Invoke() => listeners?.Invoke();
	}

	public class UnityEvent<T0> {
		UnityAction<T0> listeners;

		public void AddListener(UnityAction<T0> call) => listeners += call;
		public void RemoveAllListeners() => listeners = null;
		public void Invoke(T0 arg0) => listeners?.Invoke(arg0);
	}
}

namespace UnityEngine.EventSystems {
	public class PointerEventData {
		public Vector2 position;
	}

	public interface IPointerDownHandler {
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler {
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IDragHandler {
		void OnDrag(PointerEventData eventData);
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name;
	}

	public enum LoadSceneMode { Single }

	public static class SceneManager {
		public static Action<Scene, LoadSceneMode> sceneLoaded;
	}
}

namespace UnityEngine.UI {
	public class Button : Behaviour {
		public readonly UnityEvent onClick = new UnityEvent();

		public void OnPointerClick(PointerEventData eventData) {
			if (enabled && gameObject.activeInHierarchy) {
				onClick.Invoke();
			}
		}
	}

	public class Image : Behaviour {
		public Color color = Color.white;
	}

	// Setting a text prints it, as the player would read it; texts set while a scene loads are not news.
	public class Text : Behaviour {
		string value = "";

		/// <summary>
		/// Each Text gets its own new material, unlike Unity, where a Text with no material set
		/// shares the default UI material.
		/// </summary>
		public Material material = new Material(Shader.Find("UI/Default"));

		public string text {
			get => value;
			set {
				this.value = value;
				if (!Engine.loading) {
					Debug.Log(name + ": " + value);
				}
			}
		}
	}

	public class InputField : Behaviour {
		public string text = "";
		public readonly UnityEvent<string> onEndEdit = new UnityEvent<string>();
	}

	public class Toggle : Behaviour {
		bool on = true;

		public readonly UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

		public bool isOn {
			get => on;
			set {
				if (on != value) {
					on = value;
					onValueChanged.Invoke(value);
				}
			}
		}
	}

	public struct UIVertex {
		public Vector3 position;
		public Color32 color;
		public Vector2 uv1;
	}

	public class VertexHelper {
		readonly List<UIVertex> vertices = new List<UIVertex>();
		readonly List<int> indices = new List<int>();

		public int currentVertCount => vertices.Count;

		public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = vertices[i];
		public void SetUIVertex(UIVertex vertex, int i) => vertices[i] = vertex;

		public void Clear() {
			vertices.Clear();
			indices.Clear();
		}

		public void AddUIVertexQuad(UIVertex[] quad) {
			int start = vertices.Count;
			vertices.AddRange(quad);
			foreach (int corner in new[] { 0, 1, 2, 2, 3, 0 }) {
				indices.Add(start + corner);
			}
		}

		public void GetUIVertexStream(List<UIVertex> stream) {
			stream.Clear();
			foreach (int i in indices) {
				stream.Add(vertices[i]);
			}
		}

		public void AddUIVertexTriangleStream(List<UIVertex> stream) {
			foreach (UIVertex vertex in stream) {
				indices.Add(vertices.Count);
				vertices.Add(vertex);
			}
		}
	}

	public abstract class BaseMeshEffect : MonoBehaviour {
		protected virtual void Awake() {
		}

		public bool IsActive() => enabled && gameObject.activeInHierarchy;

		public abstract void ModifyMesh(VertexHelper vh);
	}

	public abstract class Shadow : BaseMeshEffect {
		public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
		public Vector2 effectDistance = new Vector2(1f, -1f);

		// Each vertex in [start, end) leaves an unshifted copy at the end and is itself shifted and coloured.
		protected void ApplyShadowZeroAlloc(List<UIVertex> verts, Color32 color, int start, int end, float x, float y) {
			// The colour is used as given, unlike Unity's Shadow, whose default useGraphicAlpha
			// setting scales the shadow's alpha by each vertex's alpha.
			for (int i = start; i < end; i++) {
				UIVertex vertex = verts[i];
				verts.Add(vertex);
				vertex.position.x += x;
				vertex.position.y += y;
				vertex.color = color;
				verts[i] = vertex;
			}
		}
	}
}
