// Stand-in for the Unity engine: transform, camera, physics raycast, renderer, animation, particles, sound and assets.
// Nothing is rendered; the console stands in for the speaker.
using System;

namespace UnityEngine {
	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		/// <summary>
		/// This is a plain field in this stub. Setting it neither turns position into local space
		/// nor makes children follow, unlike Unity, where moving a parent moves its children.
		/// </summary>
		public Transform parent;

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public void LookAt(Transform target) {
			Vector3 direction = target.position - position;
			if (direction.magnitude > 1E-05f) {
				rotation = Quaternion.LookRotation(direction, Vector3.up);
			}
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}
	}

	public struct Ray {
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	// A perspective camera over the whole screen; fieldOfView is vertical, in degrees.
	public class Camera : Behaviour {
		public float fieldOfView = 60f;

		public static Camera main {
			get {
				foreach (GameObject obj in GameObject.FindGameObjectsWithTag("MainCamera")) {
					Camera camera = obj.GetComponent<Camera>();
					if (camera != null) {
						return camera;
					}
				}
				return null;
			}
		}

		private float TanHalf { get { return (float)Math.Tan(fieldOfView * Math.PI / 360.0); } }
		private float Aspect { get { return (float)Screen.width / Screen.height; } }

		public Ray ScreenPointToRay(Vector3 point) {
			Vector3 local = new Vector3((2f * point.x / Screen.width - 1f) * TanHalf * Aspect, (2f * point.y / Screen.height - 1f) * TanHalf, 1f);
			return new Ray(transform.position, transform.rotation * local);
		}

		public Vector3 WorldToScreenPoint(Vector3 point) {
			Vector3 local = Quaternion.Inverse(transform.rotation) * (point - transform.position);
			return new Vector3((local.x / (local.z * TanHalf * Aspect) + 1f) / 2f * Screen.width, (local.y / (local.z * TanHalf) + 1f) / 2f * Screen.height, local.z);
		}
	}

	public class Collider : Component {
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;
	}

	public struct RaycastHit {
		public Collider collider;
		public float distance;
		public Vector3 point;
	}

	public static class Physics {
		// The nearest sphere collider of an active object that the ray meets.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) {
			hitInfo = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (GameObject obj in Engine.objects) {
				SphereCollider sphere = obj.GetComponent<SphereCollider>();
				if (sphere == null || !obj.activeInHierarchy) {
					continue;
				}
				Vector3 toCentre = obj.transform.position - ray.origin;
				float along = Vector3.Dot(toCentre, ray.direction);
				float miss = toCentre.magnitude * toCentre.magnitude - along * along;
				float radius = sphere.radius * obj.transform.localScale.x;
				if (miss > radius * radius) {
					continue;
				}
				float distance = along - (float)Math.Sqrt(radius * radius - miss);
				if (distance >= 0f && distance < nearest) {
					nearest = distance;
					hitInfo.collider = sphere;
					hitInfo.distance = distance;
					hitInfo.point = ray.origin + ray.direction * distance;
				}
			}
			return hitInfo.collider != null;
		}
	}

	public class Material {
		public Color color = new Color(1f, 1f, 1f);
	}

	public class Renderer : Component {
		public Material material = new Material();

		internal override Component Copy() {
			Renderer copy = (Renderer)base.Copy();
			copy.material = new Material { color = material.color };
			return copy;
		}
	}

	public class Animation : Behaviour {
		/// <summary>
		/// Always returns true and plays nothing in this stub, unlike Unity, which returns false
		/// when there is no animation to play.
		/// </summary>
		public bool Play() {
			return true;
		}
	}

	// Alive for its duration after it is created.
	public class ParticleSystem : Component {
		public float duration = 0.5f;
		private float createdAt;

		public bool IsAlive() {
			return Time.time - createdAt < duration;
		}

		internal override void OnCreated() {
			createdAt = Time.time;
		}
	}

	public class AudioClip : Object {
		public float length;

		public AudioClip(string name, float length) {
			this.name = name;
			this.length = length;
		}
	}

	// Play prints the clip's name: the console stands in for the speaker.
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		/// <summary>
		/// Stays true after Play until Pause or Stop, unlike Unity, where it turns false once the
		/// clip has played to its end.
		/// </summary>
		public bool isPlaying { get; private set; }

		public void Play() {
			isPlaying = clip != null;
			if (clip != null) {
				Engine.Output.Add("play: " + clip.name);
			}
		}

		public void Pause() {
			isPlaying = false;
		}

		public void Stop() {
			isPlaying = false;
		}
	}

	public class TextAsset : Object {
		public string text;

		public TextAsset(string text) {
			this.text = text;
		}
	}

	public class Texture : Object {
	}

	public class Texture2D : Texture {
	}
}
