// Stand-in for the Unity engine's player loop: the host's side that loads a scene, runs frames and feeds input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static List<Component> awakeQueue;
		internal static int frame;

		internal static bool loading => awakeQueue != null;

		// Objects built here wake only after the whole build, so that their serialized fields are set first.
		public static void LoadScene(string name, Action build) {
			awakeQueue = new List<Component>();
			build();
			for (int i = 0; i < awakeQueue.Count; i++) {
				Send(awakeQueue[i], "Awake");
			}
			awakeQueue = null;
			SceneManager.sceneLoaded?.Invoke(new Scene { name = name }, LoadSceneMode.Single);
		}

		internal static void Awaken(Component component) {
			if (loading) {
				awakeQueue.Add(component);
			} else {
				Send(component, "Awake");
			}
		}

		public static void Frame(float deltaTime) {
			frame++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (MonoBehaviour behaviour in Running().Where(b => !b.started)) {
				behaviour.started = true;
				Send(behaviour, "Start");
			}
			foreach (MonoBehaviour behaviour in Running().Where(b => b.started)) {
				Send(behaviour, "Update");
			}
			foreach (Routine routine in routines.ToArray()) {
				if (!routine.owner || !routine.owner.gameObject.activeInHierarchy || (routine.Ready() && !routine.Step())) {
					routines.Remove(routine);
				}
			}
			foreach (Object obj in destroyQueue.ToArray()) {
				obj.DestroyNow();
			}
			destroyQueue.Clear();
			foreach (Camera camera in Object.FindObjectsOfType<Camera>().Where(c => c.enabled)) {
				foreach (Behaviour behaviour in camera.GetComponents<Behaviour>().Where(b => b.enabled)) {
					// Unity passes real source and destination RenderTextures to OnRenderImage;
					// this stub passes null for both.
					Send(behaviour, "OnRenderImage", null, null);
				}
			}
			Input.keyDown = null;
		}

		static MonoBehaviour[] Running() {
			return Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled).ToArray();
		}

		public static void PointerDown(Vector2 position) {
			Point<IPointerDownHandler>(position, (handler, data) => handler.OnPointerDown(data));
		}

		public static void PointerUp(Vector2 position) {
			Point<IPointerUpHandler>(position, (handler, data) => handler.OnPointerUp(data));
		}

		public static void Drag(Vector2 position) {
			Point<IDragHandler>(position, (handler, data) => handler.OnDrag(data));
		}

		static void Point<T>(Vector2 position, Action<T, PointerEventData> handle) {
			Input.mousePosition = position;
			// Unity's event system sends a pointer event only to the object hit at that position.
			// This stub sends it to every component that implements the handler, wherever it is.
			foreach (T handler in Object.FindObjectsOfType<Component>().OfType<T>()) {
				handle(handler, new PointerEventData { position = position });
			}
		}

		public static void KeyDown(KeyCode key) {
			Input.keyDown = key;
		}

		public static void Reset() {
			foreach (GameObject gameObject in objects.ToArray()) {
				gameObject.DestroyNow();
			}
			destroyQueue.Clear();
			routines.Clear();
			SceneManager.sceneLoaded = null;
			Time.time = 0f;
			Input.mousePosition = Vector3.zero;
			Input.keyDown = null;
			Random.Reseed();
			Application.quitRequested = false;
		}

		// Messages are found by name on the type or its bases, whatever their access.
		internal static void Send(Component target, string message, params object[] args) {
			if (!target) {
				return;
			}
			Type type = target.GetType();
			if (!messages.TryGetValue((type, message), out MethodInfo method)) {
				for (Type t = type; method == null && t != null; t = t.BaseType) {
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
				}
				messages[(type, message)] = method;
			}
			method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			Routine started = new Routine { owner = owner, routine = routine };
			if (started.Step()) {
				routines.Add(started);
			}
		}

		class Routine {
			internal MonoBehaviour owner;
			internal IEnumerator routine;
			float resumeAt;
			int yieldFrame;

			internal bool Step() {
				if (!routine.MoveNext()) {
					return false;
				}
				yieldFrame = frame;
				if (routine.Current is WaitForSeconds wait) {
					resumeAt = Time.time + wait.seconds;
				}
				return true;
			}

			internal bool Ready() {
				switch (routine.Current) {
					case WaitForSeconds _:
						return Time.time >= resumeAt;
					case CustomYieldInstruction instruction:
						return !instruction.keepWaiting;
					default:
						// Unity runs a yielded IEnumerator or Coroutine to its end before
						// resuming, and WaitForEndOfFrame resumes later in the same frame. This
						// stub treats any such yield as a wait of one frame.
						return frame > yieldFrame;
				}
			}
		}
	}
}
