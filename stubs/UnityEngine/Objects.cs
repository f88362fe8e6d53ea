// Stand-in for the Unity engine, which can't be had here: the scene's objects, their components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {
		public string name;

		/// <summary>
		/// Copies a GameObject, its components' field values and its children into the scene, active,
		/// turned by rotation: Quaternion.identity, the one rotation there is here.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = ((GameObject)original).Copy(null);
			copy.SetActive(true);
			copy.transform.position = position;
			copy.transform.localEulerAngles = Vector3.zero;
			return copy;
		}

		/// <summary>The GameObject leaves the scene at the end of the frame.</summary>
		public static void Destroy(Object obj) { Engine.destroyed.Add((GameObject)obj); }

		public static T[] FindObjectsOfType<T>() where T : Component {
			return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		bool active = true;
		public int layer;
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
		public bool CompareTag(string tag) => this.tag == tag;
		public void SetActive(bool value) { active = value; }
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		internal GameObject Copy(Transform parent) {
			GameObject copy = new GameObject(name) { layer = layer, tag = tag, active = active };
			foreach (Component component in components.Where(c => c != transform)) {
				copy.components.Add(component.Copy(copy));
			}
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localEulerAngles = transform.localEulerAngles;
			copy.transform.localScale = transform.localScale;
			foreach (Transform child in transform.children) {
				child.gameObject.Copy(copy.transform);
			}
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
		public Collider2D collider2D => GetComponent<Collider2D>();
		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();

		internal Component Copy(GameObject owner) {
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			if (copy is MonoBehaviour behaviour) behaviour.awoken = behaviour.started = false;
			return copy;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		/// <summary>Runs the coroutine to its first yield at once; the engine's frames go on with it.</summary>
		public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
	}

	/// <summary>A 2D transform: rotation is about z alone; position, rotation and scale compose with the parent's.</summary>
	public class Transform : Component {
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		float angle;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);

		internal Transform() { }

		/// <summary>Keeps the local position, rotation and scale.</summary>
		public Transform parent {
			get => parentTransform;
			set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
		}

		public Vector3 position {
			get => parent == null ? localPosition : parent.TransformPoint(localPosition);
			set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
		}

		/// <summary>z lies in [0, 360).</summary>
		public Vector3 localEulerAngles {
			get => new Vector3(0f, 0f, angle);
			set => angle = (value.z % 360f + 360f) % 360f;
		}

		float worldAngle => parent == null ? angle : angle + parent.worldAngle;
		public Vector3 right => Turn(new Vector3(1f, 0f, 0f), worldAngle);
		public Vector3 up => Turn(new Vector3(0f, 1f, 0f), worldAngle);
		internal Vector3 lossyScale => parent == null ? localScale : new Vector3(localScale.x * parent.lossyScale.x, localScale.y * parent.lossyScale.y, 1f);

		public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);

		public Vector3 TransformPoint(Vector3 point) {
			Vector3 p = localPosition + Turn(new Vector3(point.x * localScale.x, point.y * localScale.y, point.z * localScale.z), angle);
			return parent == null ? p : parent.TransformPoint(p);
		}

		internal Vector3 InverseTransformPoint(Vector3 point) {
			Vector3 p = Turn((parent == null ? point : parent.InverseTransformPoint(point)) - localPosition, -angle);
			return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
		}

		/// <summary>Only the z angle turns.</summary>
		public void Rotate(float xAngle, float yAngle, float zAngle) { localEulerAngles = new Vector3(0f, 0f, angle + zAngle); }

		/// <summary>Turns about the z axis through point.</summary>
		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			position = point + Turn(position - point, angle);
			Rotate(0f, 0f, angle);
		}

		static Vector3 Turn(Vector3 v, float degrees) {
			double radians = degrees * Math.PI / 180.0;
			float cos = (float)Math.Cos(radians), sin = (float)Math.Sin(radians);
			return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
		}
	}

	/// <summary>Renderers, materials, meshes and GUIText only hold their values: nothing is drawn here.</summary>
	public class Renderer : Component {
		public bool enabled = true;
		public Material material;
	}

	public class SpriteRenderer : Renderer {
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component {
		public Mesh mesh;
	}

	public class Mesh : Object {
		public Vector3[] vertices;
		public Vector2[] uv;
		public int[] triangles;
		public Vector3[] normals;
		public Color[] colors;
	}

	public class Material : Object { }

	public class GUIText : Behaviour {
		public string text = "";
	}

	public class AudioClip : Object { }

	/// <summary>There is no sound device here: each call writes one line naming the clip.</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public void PlayOneShot(AudioClip clip) { Console.WriteLine("sound: PlayOneShot " + clip.name); }
		public void Play() { Console.WriteLine("sound: Play " + clip.name); }
		public void Stop() { Console.WriteLine("sound: Stop " + clip.name); }
	}
}
