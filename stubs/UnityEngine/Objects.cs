// Stand-in for the Unity engine: objects, components and behaviours of a scene. Nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		/// <summary>
		/// Only a GameObject can be cloned, and not its children; components are copied field by
		/// field, so references to the source's objects are not redirected to the clone as in
		/// Unity.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = (GameObject)original;
			GameObject clone = new GameObject(source.name + "(Clone)");
			clone.tag = source.tag;
			clone.activeSelf = source.activeSelf;
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			clone.transform.localScale = source.transform.localScale;
			foreach (Component component in source.components) {
				if (!(component is Transform)) {
					Component copy = component.Copy();
					copy.gameObject = clone;
					clone.components.Add(copy);
				}
			}
			foreach (Component component in clone.components) {
				Engine.Created(component);
			}
			return clone;
		}

		public static void Destroy(Object obj) {
			if (obj != null) {
				Engine.destroyQueue.Add(obj);
			}
		}

		public static bool operator ==(Object left, Object right) {
			bool leftNull = ReferenceEquals(left, null) || left.destroyed;
			bool rightNull = ReferenceEquals(right, null) || right.destroyed;
			if (leftNull || rightNull) {
				return leftNull && rightNull;
			}
			return ReferenceEquals(left, right);
		}

		public static bool operator !=(Object left, Object right) {
			return !(left == right);
		}

		public override bool Equals(object other) {
			return this == other as Object;
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public override string ToString() {
			return name;
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf = true;

		public GameObject(string name) {
			this.name = name;
			components.Add(new Transform { gameObject = this });
			Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only the flag changes; Unity would also run OnEnable or OnDisable on the object's
		/// behaviours.
		/// </summary>
		public void SetActive(bool value) {
			activeSelf = value;
		}

		public T GetComponent<T>() where T : Component {
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type) {
			foreach (Component component in components) {
				if (type.IsInstanceOfType(component) && !component.destroyed) {
					return component;
				}
			}
			return null;
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			Engine.Created(component);
			return component;
		}

		public static GameObject Find(string name) {
			foreach (GameObject obj in Engine.objects) {
				if (obj.name == name && obj.activeInHierarchy && !obj.destroyed) {
					return obj;
				}
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Engine.objects.FindAll(obj => obj.tag == tag && obj.activeInHierarchy && !obj.destroyed).ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		internal virtual Component Copy() {
			return (Component)MemberwiseClone();
		}

		internal virtual void OnCreated() {
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class YieldInstruction {
		internal virtual bool Waiting { get { return false; } }
	}

	public sealed class WaitForSeconds : YieldInstruction {
		private readonly float until;

		/// <summary>
		/// The wait counts from construction; Unity counts from when the coroutine yields it.
		/// </summary>
		public WaitForSeconds(float seconds) {
			until = Time.time + seconds;
		}

		internal override bool Waiting { get { return Time.time < until; } }
	}

	public sealed class Coroutine : YieldInstruction {
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal object current;
		internal bool done;
		internal readonly int frame = Engine.frameCount;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			this.routine = routine;
		}

		internal override bool Waiting { get { return !done; } }

		// Runs the routine to its next yield; the host's frame loop calls it once a frame while nothing holds it.
		internal void Step() {
			try {
				if (routine.MoveNext()) {
					current = routine.Current;
					return;
				}
			} catch (Exception e) {
				Debug.LogException(e);
			}
			done = true;
		}

		internal bool Ready {
			get {
				YieldInstruction instruction = current as YieldInstruction;
				if (instruction != null) {
					return !instruction.Waiting;
				}
				// The routine goes on in the same check once Complete returns, where Unity waits
				// for the download to finish.
				WWW www = current as WWW;
				if (www != null) {
					www.Complete();
				}
				return true;
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine coroutine = new Coroutine(this, routine);
			Engine.coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		public Coroutine StartCoroutine(string methodName) {
			for (Type type = GetType(); type != null; type = type.BaseType) {
				MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (method != null) {
					return StartCoroutine((IEnumerator)method.Invoke(this, null));
				}
			}
			Debug.Log("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}

		public void StopAllCoroutines() {
			foreach (Coroutine coroutine in Engine.coroutines) {
				if (coroutine.owner == this) {
					coroutine.done = true;
				}
			}
		}

		internal override void OnCreated() {
			Engine.Call(this, "Awake");
		}
	}
}
