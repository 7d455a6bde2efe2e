// Stand-in for the Unity engine, which does not run here: only what the game's code calls.
// What the engine would draw or play is written as one line to standard output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
		public static Vector3 operator -(Vector3 a) => a * -1;
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		/// <summary>
		/// A zero-length vector gives NaN components here, whereas Unity returns the zero vector
		/// for one too short to normalize.
		/// </summary>
		public Vector3 normalized => this * (1 / MathF.Sqrt(Dot(this, this)));
		public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	public struct LayerMask {
		public int value;
		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };
	}

	public struct Color {
		/// <summary>
		/// Gives the all-zero default color here, whereas Unity's red has red and alpha at 1.
		/// </summary>
		public static Color red => new Color();
	}

	public struct RaycastHit {
		public Vector3 normal;
		public Rigidbody rigidbody;
	}

	public static class Time {
		static float now;
		static readonly List<(float at, Action run)> pending = new List<(float, Action)>();
		// Setting the clock runs what Invoke scheduled up to then.
		public static float time {
			get => now;
			set {
				now = value;
				foreach (var call in pending.Where(p => p.at <= value).ToList()) {
					pending.Remove(call);
					call.run();
				}
			}
		}
		internal static void schedule(float delay, Action run) => pending.Add((now + delay, run));
	}

	public static class Random {
		static readonly System.Random random = new System.Random();
		public static float value => (float)random.NextDouble();
		public static float Range(float min, float max) => min + value * (max - min);
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
	}

	public class GameObject {
		public int layer;
		public readonly Transform transform;
		readonly List<Component> components = new List<Component>();

		public GameObject() {
			transform = AddComponent<Transform>();
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			call(component, "Awake");
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public Rigidbody rigidbody => GetComponent<Rigidbody>();

		/// <summary>
		/// Only parameterless methods are found, and a name no component defines is skipped
		/// silently, whereas Unity by default logs an error.
		/// </summary>
		public void SendMessage(string methodName) {
			foreach (Component component in components.ToList()) {
				call(component, methodName);
			}
		}

		// Looks a method up by name, private too, and runs it where it is found.
		internal static void call(object target, string methodName) {
			target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(target, null);
		}
	}

	public class Component {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component {
		public void Invoke(string methodName, float time) {
			Time.schedule(time, () => GameObject.call(this, methodName));
		}
	}

	public class Transform : Component, IEnumerable {
		public Vector3 position, localScale = new Vector3(1, 1, 1);
		/// <summary>
		/// Fixed axes that no rotation changes, unlike Unity, where they follow the transform's
		/// rotation.
		/// </summary>
		public Vector3 forward = new Vector3(0, 0, 1), up = new Vector3(0, 1, 0), right = new Vector3(1, 0, 0);
		readonly List<Transform> children = new List<Transform>();

		/// <summary>
		/// Only adds the child to the new parent's list: an earlier parent keeps it, and moving the
		/// parent later does not move the child, unlike Unity.
		/// </summary>
		public void SetParent(Transform parent) => parent.children.Add(this);
		public IEnumerator GetEnumerator() => children.GetEnumerator();
	}

	public class Rigidbody : Component {
		public float mass = 1;
		// The sum of the forces added, so that a push can be read back.
		public Vector3 force;
		public void AddForce(Vector3 added) => force += added;
	}

	public class SphereCollider : Component {
		public float radius = 0.5f;
		void Awake() => Physics.colliders.Add(this);
	}

	public static class Physics {
		public static readonly List<SphereCollider> colliders = new List<SphereCollider>();

		// Sweeps the sphere along direction and reports the nearest collider on a layer in the mask;
		// a collider that the sphere overlaps at its start is not hit.
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = new RaycastHit();
			bool found = false;
			direction = direction.normalized;
			foreach (SphereCollider collider in colliders) {
				Vector3 fromCollider = origin - collider.transform.position;
				float along = Vector3.Dot(fromCollider, direction), reach = radius + collider.radius;
				float square = along * along - Vector3.Dot(fromCollider, fromCollider) + reach * reach;
				float distance = -along - MathF.Sqrt(square);
				if ((layerMask & 1 << collider.gameObject.layer) == 0 || square < 0 || distance < 0 || distance > maxDistance) {
					continue;
				}
				maxDistance = distance;
				found = true;
				hitInfo.normal = (fromCollider + direction * distance).normalized;
				hitInfo.rigidbody = collider.GetComponent<Rigidbody>();
			}
			return found;
		}
	}

	public class Animation : Component {
		public void Play(string animation) => Console.WriteLine($"Animation.Play {animation}");
	}

	public class AudioClip {
		public string name;
	}

	public class AudioSource : Component {
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) {
			Console.WriteLine($"AudioSource.PlayClipAtPoint {clip?.name} at {position}, volume {volume:0.##}");
		}
	}

	public static class Gizmos {
		public static Color color;
		public static void DrawWireSphere(Vector3 center, float radius) => Console.WriteLine($"Gizmos.DrawWireSphere {center} radius {radius:0.##}");
		public static void DrawLine(Vector3 from, Vector3 to) => Console.WriteLine($"Gizmos.DrawLine {from} {to}");
	}
}
