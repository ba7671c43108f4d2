// Stand-in for the Unity engine's physics: colliders as axis-aligned boxes in world space (the box
// around each collider as its object's position, rotation and scale place it), layer-masked
// queries, trigger and collision messages each frame after Update, and rigidbodies whose forces
// only give them a velocity. No physics engine is rebuilt.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { LayerMask m; m.value = value; return m; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;

	}

	public class Collision
	{
		public Collider collider;

		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// <summary>Centre and size in the object's own space.</summary>
		internal virtual Bounds LocalBox() { return new Bounds(Vector3.zero, Vector3.one); }

		/// <summary>
		/// A capsule's box here keeps its upright shape as the object turns. Unity's capsule bounds
		/// follow the capsule's rotation.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				Bounds local = LocalBox();
				Vector3 e = Vector3.Scale(local.extents, transform.lossyScale);
				// A sphere's or an upright capsule's box stays the same as it turns.
				Quaternion r = this is SphereCollider || this is CapsuleCollider ? Quaternion.identity : transform.rotation;
				Bounds world = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
				for (int i = 0; i < 3; i++)
				{
					Vector3 axis = Vector3.zero;
					axis[i] = e[i];
					axis = r * axis;
					world.extents += new Vector3(Mathf.Abs(axis.x), Mathf.Abs(axis.y), Mathf.Abs(axis.z));
				}
				return world;
			}
		}

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override Bounds LocalBox() { return new Bounds(center, size); }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override Bounds LocalBox() { return new Bounds(center, Vector3.one * radius * 2); }
	}

	/// <summary>An upright capsule.</summary>
	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2;

		internal override Bounds LocalBox()
		{
			return new Bounds(center, new Vector3(radius * 2, Mathf.Max(height, radius * 2), radius * 2));
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
		public bool detectCollisions = true;
		public float mass = 1;
		public Vector3 velocity;
		public Vector3 angularVelocity;

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode) { velocity += Change(force, mode); }
		/// <summary>
		/// This stub divides torque by mass, where Unity divides by the body's inertia tensor. Step
		/// never applies angularVelocity to the rotation.
		/// </summary>
		public void AddTorque(Vector3 torque) { angularVelocity += Change(torque, ForceMode.Force); }

		/// <summary>A force acts over one physics step of 0.02 s.</summary>
		Vector3 Change(Vector3 f, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: return f / mass * 0.02f;
				case ForceMode.Acceleration: return f * 0.02f;
				case ForceMode.Impulse: return f / mass;
				default: return f;
			}
		}

		public void Sleep() { velocity = Vector3.zero; angularVelocity = Vector3.zero; }
		/// <summary>
		/// WakeUp has an empty body here, while Unity wakes a sleeping body.
		/// </summary>
		public void WakeUp() { }
	}

	/// <summary>
	/// These joints hold no settings and link nothing, unlike Unity's joints, which constrain
	/// bodies to each other.
	/// </summary>
	public class Joint : Component { }
	public class SpringJoint : Joint { }

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		static readonly HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

		static Physics()
		{
			Engine.AfterUpdate += Step;
			Engine.Reset += touching.Clear;
		}

		internal static void Init() { }

		static List<Collider> Live(int mask)
		{
			List<Collider> found = new List<Collider>();
			foreach (GameObject go in Engine.objects)
				if (go.activeInHierarchy && (mask & (1 << go.layer)) != 0)
					foreach (Component c in go.components)
					{
						Collider col = c as Collider;
						if (col != null && col.enabled && !col.destroyed) found.Add(col);
					}
			return found;
		}

		/// <summary>Distance along the ray at which it enters the box, or -1; a ray starting inside misses.</summary>
		static float Enter(Bounds box, Vector3 origin, Vector3 dir, float max)
		{
			float tmin = 0, tmax = max;
			Vector3 lo = box.min, hi = box.max;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(dir[i]) < 1e-8f)
				{
					if (origin[i] < lo[i] || origin[i] > hi[i]) return -1;
					continue;
				}
				float t1 = (lo[i] - origin[i]) / dir[i], t2 = (hi[i] - origin[i]) / dir[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > tmin) tmin = t1;
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return -1;
			}
			return box.Contains(origin) ? -1 : tmin;
		}

		/// <summary>Every collider in the mask that a box of the given half size, moved along the ray, meets.</summary>
		static RaycastHit[] Sweep(Vector3 origin, Vector3 halfSize, Vector3 direction, float maxDistance, int mask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 dir = direction.normalized;
			foreach (Collider c in Live(mask))
			{
				Bounds b = c.bounds;
				b.extents += halfSize;
				float t = Enter(b, origin, dir, maxDistance);
				if (t < 0) continue;
				RaycastHit hit;
				hit.collider = c;
				hit.distance = t;
				hit.point = origin + dir * t;
				hits.Add(hit);
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			return Sweep(origin, Vector3.zero, direction, maxDistance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
		{
			return RaycastAll(origin, direction, maxDistance, DefaultRaycastLayers).Length > 0;
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(start, end - start, (end - start).magnitude, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
			return hits.Length > 0;
		}

		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask)
		{
			// The sphere is swept as a cube with half size radius. Near box corners it can hit
			// where Unity's sphere cast would pass by.
			return Sweep(origin, Vector3.one * radius, direction, maxDistance, layerMask);
		}

		/// <summary>Sweeps the capsule between the two sphere centres along the direction.</summary>
		public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			Vector3 half = (Vector3.Max(point1, point2) - Vector3.Min(point1, point2)) * 0.5f + Vector3.one * radius;
			RaycastHit[] hits = Sweep((point1 + point2) * 0.5f, half, direction, maxDistance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
			return hits.Length > 0;
		}

		/// <summary>
		/// The sphere is tested against each collider's world box, not its shape as in Unity, so
		/// the corner region of a sphere collider's box also counts as overlapping.
		/// </summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Live(layerMask))
			{
				Bounds b = c.bounds;
				Vector3 lo = b.min, hi = b.max;
				Vector3 nearest = new Vector3(Mathf.Clamp(position.x, lo.x, hi.x), Mathf.Clamp(position.y, lo.y, hi.y), Mathf.Clamp(position.z, lo.z, hi.z));
				if ((nearest - position).sqrMagnitude <= radius * radius) found.Add(c);
			}
			return found.ToArray();
		}

		/// <summary>Moves the bodies by their velocity, then sends the contact messages of overlaps that began or ended.</summary>
		static void Step()
		{
			foreach (GameObject go in new List<GameObject>(Engine.objects))
			{
				Rigidbody r = go.activeInHierarchy ? go.GetComponent<Rigidbody>() : null;
				// Gravity is never added here, whatever useGravity says, unlike Unity.
				if (r != null && !r.isKinematic) go.transform.position += r.velocity * Time.deltaTime;
			}
			List<Collider> all = Live(~0);
			List<Rigidbody> bodies = all.ConvertAll(c => c.attachedRigidbody);
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
			{
				if (bodies[i] == null || !bodies[i].detectCollisions) continue;
				Bounds box = all[i].bounds;
				for (int j = 0; j < all.Count; j++)
				{
					Rigidbody other = bodies[j];
					if (other == bodies[i] || other != null && (j < i || !other.detectCollisions)) continue;
					if (box.Intersects(all[j].bounds)) now.Add(new KeyValuePair<Collider, Collider>(all[i], all[j]));
				}
			}
			HashSet<Collider> alive = new HashSet<Collider>(all);
			foreach (KeyValuePair<Collider, Collider> pair in now)
				if (!touching.Contains(pair)) Contact(pair.Key, pair.Value, "Enter");
			foreach (KeyValuePair<Collider, Collider> pair in touching)
				if (!now.Contains(pair) && alive.Contains(pair.Key) && alive.Contains(pair.Value)) Contact(pair.Key, pair.Value, "Exit");
			touching.Clear();
			touching.UnionWith(now);
		}

		static void Contact(Collider a, Collider b, string phase)
		{
			bool trigger = a.isTrigger || b.isTrigger;
			Notify(a, b, trigger, phase);
			Notify(b, a, trigger, phase);
		}

		static void Notify(Collider self, Collider other, bool trigger, string phase)
		{
			if (self.destroyed || other.destroyed) return;
			object arg = trigger ? (object)other : new Collision { collider = other };
			string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
			self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject)
				body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
