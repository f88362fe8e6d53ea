// Stand-in for the Unity engine, which can't be had here: plain 2D physics of axis-aligned boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public abstract class Collider2D : Behaviour {
		public bool isTrigger;
		public abstract Bounds bounds { get; }
	}

	/// <summary>The size is in the object's scale; rotation is ignored.</summary>
	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1f, 1f);
		public override Bounds bounds {
			get {
				Vector3 scale = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(size.x * Math.Abs(scale.x), size.y * Math.Abs(scale.y), 0f));
			}
		}
	}

	public enum ForceMode2D { Force, Impulse }

	/// <summary>Mass 1.</summary>
	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public bool isKinematic;
		public void AddForce(Vector2 force, ForceMode2D mode) { velocity += mode == ForceMode2D.Force ? force * Time.deltaTime : force; }
	}

	public class Collision2D {
		public GameObject gameObject { get; }
		internal Collision2D(GameObject other) { gameObject = other; }
	}

	public struct RaycastHit2D {
		public Collider2D collider;
		public float fraction;
		public Vector2 normal;
	}

	public static class Physics2D {
		public static Vector2 gravity = new Vector2(0f, -9.81f);
		/// <summary>Pairs of colliders that touched at the end of the last step.</summary>
		internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
		const float skin = 0.001f;

		/// <summary>The nearest hit; collider null and fraction 0 where nothing is hit.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
			return Casts(origin, 0f, direction, distance, layerMask).OrderBy(h => h.fraction).FirstOrDefault();
		}

		public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask) {
			return Casts(origin, radius, direction, distance, layerMask).ToArray();
		}

		/// <summary>A ray against each box grown by the radius; a ray that starts inside a box hits it at 0.</summary>
		static IEnumerable<RaycastHit2D> Casts(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask) {
			foreach (Collider2D c in Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0)) {
				Bounds b = c.bounds;
				float enter = 0f, exit = distance;
				Vector2 normal = direction * -1f;
				if (Slab(origin.x, direction.x, b.min.x - radius, b.max.x + radius, new Vector2(1f, 0f), ref enter, ref exit, ref normal)
					&& Slab(origin.y, direction.y, b.min.y - radius, b.max.y + radius, new Vector2(0f, 1f), ref enter, ref exit, ref normal)) {
					yield return new RaycastHit2D { collider = c, fraction = enter / distance, normal = normal };
				}
			}
		}

		static bool Slab(float origin, float direction, float min, float max, Vector2 axis, ref float enter, ref float exit, ref Vector2 normal) {
			if (direction == 0f) return origin >= min && origin <= max;
			float near = (min - origin) / direction, far = (max - origin) / direction;
			if (near > far) (near, far) = (far, near);
			if (near > enter) {
				enter = near;
				normal = axis * -Math.Sign(direction);
			}
			exit = Math.Min(exit, far);
			return enter <= exit;
		}

		static Collider2D[] Colliders() => Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();

		static Vector2 Overlap(Bounds a, Bounds b) {
			return new Vector2(Math.Min(a.max.x, b.max.x) - Math.Max(a.min.x, b.min.x), Math.Min(a.max.y, b.max.y) - Math.Max(a.min.y, b.min.y));
		}

		/// <summary>
		/// Gravity and velocity move each body, which is pushed out of solid boxes along the shallower axis;
		/// then the contact messages go out.
		/// </summary>
		internal static void Simulate() {
			Collider2D[] colliders = Colliders();
			// Kinematic bodies are skipped outright here, so their velocity never moves them. In
			// Unity a kinematic Rigidbody2D still moves by its velocity while ignoring gravity and
			// contacts.
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>().Where(b => !b.isKinematic)) {
				body.velocity += gravity * Time.deltaTime;
				body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
				Collider2D own = body.collider2D;
				if (own == null || !own.enabled || own.isTrigger) continue;
				foreach (Collider2D other in colliders.Where(c => c != own && !c.isTrigger)) {
					Bounds a = own.bounds, b = other.bounds;
					Vector2 overlap = Overlap(a, b);
					if (overlap.x <= 0f || overlap.y <= 0f) continue;
					if (overlap.x < overlap.y) {
						body.transform.position += new Vector3(a.center.x < b.center.x ? -overlap.x : overlap.x, 0f);
						body.velocity.x = 0f;
					} else {
						body.transform.position += new Vector3(0f, a.center.y < b.center.y ? -overlap.y : overlap.y);
						body.velocity.y = 0f;
					}
				}
			}
			var touching = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Length; i++) {
				for (int j = i + 1; j < colliders.Length; j++) {
					Collider2D a = colliders[i], b = colliders[j];
					Vector2 overlap = Overlap(a.bounds, b.bounds);
					if ((a.rigidbody2D == null && b.rigidbody2D == null) || overlap.x < -skin || overlap.y < -skin) continue;
					touching.Add((a, b));
					if (contacts.Contains((a, b))) continue;
					if (a.isTrigger || b.isTrigger) {
						// Engine.SendMessage skips disabled behaviours, whereas Unity also sends
						// trigger and collision messages to disabled MonoBehaviours.
						Engine.SendMessage(a.gameObject, "OnTriggerEnter2D", b);
						Engine.SendMessage(b.gameObject, "OnTriggerEnter2D", a);
					} else {
						Engine.SendMessage(a.gameObject, "OnCollisionEnter2D", new Collision2D(b.gameObject));
						Engine.SendMessage(b.gameObject, "OnCollisionEnter2D", new Collision2D(a.gameObject));
					}
				}
			}
			// Only pairs with a trigger get an exit message here. Unity also sends
			// OnCollisionExit2D and the Stay messages, which this stub never sends.
			foreach ((Collider2D a, Collider2D b) in contacts.Where(p => !touching.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger))) {
				Engine.SendMessage(a.gameObject, "OnTriggerExit2D", b);
				Engine.SendMessage(b.gameObject, "OnTriggerExit2D", a);
			}
			contacts = touching;
		}
	}
}
