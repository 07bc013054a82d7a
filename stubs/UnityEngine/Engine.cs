// Stand-in for the Unity engine: the player loop that loads a scene and runs its frames, with Time and Input.
// The host builds the scene with GameObjects, then calls Start and Frame; nothing is rendered.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static int frameCount;
		private static bool running;

		// What was logged, played or opened since the host last took it.
		public static readonly List<string> Output = new List<string>();

		// Clears every scene and device state, as a fresh start of the player does.
		public static void Reset() {
			objects = new List<GameObject>();
			coroutines = new List<Coroutine>();
			destroyQueue = new List<Object>();
			running = false;
			Output.Clear();
			Time.Reset();
			Input.Clear();
			GUI.Reset();
			Application.Reset();
			Screen.orientation = ScreenOrientation.Portrait;
			PlayerPrefs.Reload();
		}

		// Keeps an object out of the scene, as a prefab: only its clones take part.
		public static GameObject Prefab(GameObject obj) {
			objects.Remove(obj);
			return obj;
		}

		// Starts the loaded scene: Awake of every behaviour.
		public static void Start() {
			running = true;
			foreach (GameObject obj in objects.ToArray()) {
				foreach (Component component in obj.components.ToArray()) {
					component.OnCreated();
				}
			}
		}

		internal static void Created(Component component) {
			if (running) {
				component.OnCreated();
			}
		}

		// One frame: Start before the first Update, Update, coroutines, OnGUI, then destroys.
		public static void Frame(float deltaTime) {
			frameCount++;
			Time.Advance(deltaTime);
			foreach (MonoBehaviour behaviour in Behaviours()) {
				if (!behaviour.started && Live(behaviour)) {
					behaviour.started = true;
					Call(behaviour, "Start");
				}
			}
			foreach (MonoBehaviour behaviour in Behaviours()) {
				if (behaviour.started && Live(behaviour)) {
					Call(behaviour, "Update");
				}
			}
			foreach (Coroutine coroutine in coroutines.ToArray()) {
				if (coroutine.owner.destroyed || coroutine.owner.gameObject.destroyed) {
					coroutine.done = true;
				}
				// One started in this frame goes on from the next one.
				if (!coroutine.done && coroutine.frame != frameCount && coroutine.Ready) {
					coroutine.Step();
				}
			}
			coroutines.RemoveAll(coroutine => coroutine.done);
			GUI.BeginPass();
			foreach (MonoBehaviour behaviour in Behaviours()) {
				if (behaviour.started && Live(behaviour)) {
					GUI.changed = false;
					Call(behaviour, "OnGUI");
				}
			}
			GUI.EndPass();
			foreach (Object obj in destroyQueue) {
				obj.destroyed = true;
				GameObject gameObject = obj as GameObject;
				if (gameObject != null) {
					objects.Remove(gameObject);
					foreach (Component component in gameObject.components) {
						component.destroyed = true;
					}
				}
			}
			destroyQueue.Clear();
			Input.Clear();
		}

		// True while a coroutine waits for a web request.
		public static bool Loading {
			get { return coroutines.Exists(coroutine => !coroutine.done && coroutine.current is WWW); }
		}

		private static List<MonoBehaviour> Behaviours() {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject obj in objects.ToArray()) {
				foreach (Component component in obj.components) {
					MonoBehaviour behaviour = component as MonoBehaviour;
					if (behaviour != null) {
						list.Add(behaviour);
					}
				}
			}
			return list;
		}

		private static bool Live(MonoBehaviour behaviour) {
			return behaviour.enabled && !behaviour.destroyed && !behaviour.gameObject.destroyed && behaviour.gameObject.activeInHierarchy;
		}

		// Calls a message method (public or not, declared anywhere in the class chain) as Unity does.
		internal static void Call(MonoBehaviour behaviour, string name) {
			for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType) {
				MethodInfo method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (method != null) {
					try {
						method.Invoke(behaviour, null);
					} catch (TargetInvocationException e) {
						Debug.LogException(e.InnerException);
					}
					return;
				}
			}
		}
	}

	public static class Time {
		public static float deltaTime { get; private set; }
		public static float timeScale = 1f;
		public static float time { get; private set; }
		public static float timeSinceLevelLoad { get { return time; } }

		internal static void Reset() {
			deltaTime = 0f;
			time = 0f;
			timeScale = 1f;
		}

		internal static void Advance(float step) {
			deltaTime = step * timeScale;
			time += deltaTime;
		}
	}

	public enum KeyCode {
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	// The host sets the input of one frame (keys down and touches); it is cleared after that frame.
	// The first touch also drives the mouse, as on the phone.
	public static class Input {
		public static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
		public static Touch[] touches = new Touch[0];
		private static Vector3 lastPosition;

		public static int touchCount { get { return touches.Length; } }

		public static Vector3 mousePosition { get { return touchCount > 0 ? lastPosition = touches[0].position : lastPosition; } }

		public static Touch GetTouch(int index) {
			return touches[index];
		}

		public static bool GetKeyDown(KeyCode key) {
			return KeysDown.Contains(key);
		}

		public static bool GetMouseButtonDown(int button) {
			return button == 0 && touchCount > 0 && touches[0].phase == TouchPhase.Began;
		}

		public static bool GetMouseButtonUp(int button) {
			return button == 0 && touchCount > 0 && touches[0].phase == TouchPhase.Ended;
		}

		public static bool GetMouseButton(int button) {
			return button == 0 && touchCount > 0 && touches[0].phase != TouchPhase.Ended;
		}

		internal static void Clear() {
			KeysDown.Clear();
			touches = new Touch[0];
		}
	}
}
