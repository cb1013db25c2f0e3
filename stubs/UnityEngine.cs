// A plain stand-in for the Unity engine: what the scripts call, and what the start and tests need.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Imitates the engine parts the scripts use. GameObject.Frame drives each frame, calling
	/// Start, Update and the collision and trigger enter methods on every component by reflection,
	/// while time, input and the live objects sit in shared statics.
	/// </summary>
	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => a + -1 * b;
		public static Vector3 operator *(float f, Vector3 a) => new Vector3(f * a.x, f * a.y, f * a.z);
		public void Normalize() { float length = MathF.Sqrt(x * x + y * y + z * z); if (length > 0) { this = 1 / length * this; } }
	}

	// Rotation about z alone, in degrees from -180 to 180.
	public struct Quaternion {
		public float angle;
		public static readonly Quaternion identity;
		/// <summary>
		/// Keeps only z and ignores x and y, unlike Unity, whose rotations cover all three axes.
		/// </summary>
		public static Quaternion Euler(float x, float y, float z) => new Quaternion { angle = MathF.IEEERemainder(z, 360) };
		public static Vector3 operator *(Quaternion q, Vector3 v) {
			float c = MathF.Cos(q.angle / Mathf.Rad2Deg), s = MathF.Sin(q.angle / Mathf.Rad2Deg);
			return new Vector3(c * v.x - s * v.y, s * v.x + c * v.y, v.z);
		}
	}

	public static class Mathf {
		public const float Rad2Deg = 180 / MathF.PI;
		public static float Atan2(float y, float x) => MathF.Atan2(y, x);
	}

	public static class Time {
		public static float time;
	}

	public enum KeyCode { W, A, S, D, Space, Escape, Mouse0 }

	public static class Input {
		public static HashSet<KeyCode> held = new();
		public static Vector3 mousePosition;
		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);
	}

	public static class Application {
		public static bool quitCalled;
		public static void Quit() { quitCalled = true; }
	}

	public static class Resources {
		public static Dictionary<string, GameObject> assets = new();
		/// <summary>
		/// A path never made an asset throws KeyNotFoundException here, unlike Unity, which returns
		/// null.
		/// </summary>
		public static T Load<T>(string path) where T : Object => assets[path] as T;
	}

	public class Object {
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			GameObject copy = new GameObject(original.name) { tag = original.tag };
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Component component in original.components) {
				Component made = (Component)component.MemberwiseClone();
				made.gameObject = copy;
				copy.components.Add(made);
			}
			return copy;
		}
		public static void Destroy(GameObject gameObject) { gameObject.destroyed = true; }
	}

	public class GameObject : Object {
		public static List<GameObject> live = new();
		static HashSet<(Collider2D, Collider2D)> touching = new();
		public string name, tag = "Untagged";
		public Transform transform = new();
		public List<Component> components = new();
		internal bool started, destroyed;

		// A new object is live at once; an asset leaves the scene and answers Resources.Load.
		public GameObject(string name) { this.name = name; live.Add(this); }
		public void MakeAsset() { live.Remove(this); Resources.assets[name] = this; }

		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		/// <summary>
		/// A tag that no live object has gives null, as in Unity, but this stub never throws for a
		/// tag that is not defined, which Unity does.
		/// </summary>
		public static GameObject FindWithTag(string tag) => live.FirstOrDefault(o => o.tag == tag);

		void Send(string message, params object[] values) {
			foreach (Component component in components) {
				component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, values);
			}
		}

		public static void Reset() {
			live.Clear();
			Time.time = 0;
			Input.held.Clear();
			Input.mousePosition = new Vector3(400, 300, 0);
			Application.quitCalled = false;
		}

		// One frame: what was live at its start starts once and updates, colliders that begin to touch
		// are told, what was destroyed is removed, and a sixtieth of a second passes.
		public static void Frame() {
			GameObject[] objects = live.ToArray();
			foreach (GameObject o in objects.Where(o => !o.started)) {
				o.started = true;
				o.Send("Start");
			}
			foreach (GameObject o in objects) {
				o.Send("Update");
			}
			Collider2D[] colliders = objects.Select(o => o.GetComponent<Collider2D>()).Where(c => c != null).ToArray();
			HashSet<(Collider2D, Collider2D)> now = new();
			foreach (var (a, b) in colliders.SelectMany((a, i) => colliders.Skip(i + 1).Select(b => (a, b)))) {
				Vector3 apart = a.transform.position - b.transform.position;
				// These messages need no Rigidbody2D on either object here, unlike Unity, where at
				// least one must have one.
				if (float.Hypot(apart.x, apart.y) < a.radius + b.radius && now.Add((a, b)) && !touching.Contains((a, b))) {
					if (a.isTrigger || b.isTrigger) {
						a.gameObject.Send("OnTriggerEnter2D", b);
						b.gameObject.Send("OnTriggerEnter2D", a);
					} else {
						a.gameObject.Send("OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
						b.gameObject.Send("OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
					}
				}
			}
			touching = now;
			live.RemoveAll(o => o.destroyed);
			Time.time += 1f / 60;
		}
	}

	public class Transform {
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 up => rotation * new Vector3(0, 1, 0);
		public void Translate(Vector3 translation) { position += rotation * translation; }
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
	}

	public class MonoBehaviour : Component {
		public static void print(object message) { Console.WriteLine(message); }
	}

	public class Camera : Component {
		public static Camera main => GameObject.FindWithTag("MainCamera").GetComponent<Camera>();

		// Orthographic, size 5, on an 800 x 600 screen centred on the camera: 60 pixels a unit.
		public Vector3 ScreenToWorldPoint(Vector3 point) => transform.position + new Vector3((point.x - 400) / 60, (point.y - 300) / 60, point.z);
	}

	public class Collider2D : Component {
		public bool isTrigger;
		public float radius = 0.5f;
	}

	public class Collision2D {
		public GameObject gameObject;
	}
}
