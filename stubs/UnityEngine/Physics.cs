// Stand-in for the Unity engine (UnityEngine): plain physics. Colliders are boxes, the ground is the plane y = 0,
// ray and capsule casts test the boxes with layer masks, rigidbodies fall under gravity to the ground.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center, size;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		public Vector3 min { get { return center - size * 0.5f; } }
		public Vector3 max { get { return center + size * 0.5f; } }

		public bool Contains(Vector3 p)
		{
			Vector3 a = min, b = max;
			return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z;
		}

		public bool Intersects(Bounds o)
		{
			return min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z;
		}

		// the slab test: distance along the ray to the box, when it is hit
		public bool IntersectRay(Ray ray, out float distance)
		{
			float near = 0, far = float.MaxValue;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			distance = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < lo[i] || o[i] > hi[i])
						return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far)
					return false;
			}
			distance = near;
			return true;
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;

		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class ControllerColliderHit { }

	public class Collider : Component
	{
		public bool enabled = true;

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(transform.lossyScale, size);
				return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public class CharacterController : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;
		public Vector3 center = new Vector3(0, 1, 0);
		public Vector3 velocity;

		public override Bounds bounds
		{
			get { return new Bounds(transform.position + center, new Vector3(radius * 2, height, radius * 2)); }
		}

		// moves by the motion, stopping on the ground
		public void Move(Vector3 motion)
		{
			Vector3 from = transform.position, to = from + motion;
			float bottom = center.y - height * 0.5f;
			if (to.y + bottom < 0)
				to.y = -bottom;
			transform.position = to;
			if (Time.deltaTime > 0)
				velocity = (to - from) / Time.deltaTime;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public float mass = 1;

		public void AddForce(Vector3 force, ForceMode mode)
		{
			velocity += mode == ForceMode.Impulse || mode == ForceMode.Force ? force / mass : force;
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		const int DefaultRaycastLayers = ~4;

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { }

		static List<Collider> Colliders(int layerMask)
		{
			List<Collider> list = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
				if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0)
					list.Add(c);
			return list;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Ray ray = new Ray(origin, direction);
			bool found = false;
			foreach (Collider c in Colliders(layerMask))
			{
				float d;
				if (c.bounds.IntersectRay(ray, out d) && d <= distance && (!found || d < hitInfo.distance))
				{
					found = true;
					hitInfo = new RaycastHit { collider = c, distance = d, point = ray.origin + ray.direction * d };
				}
			}
			return found;
		}

		public static bool Raycast(Ray ray, float distance, int layerMask)
		{
			RaycastHit hit;
			return Raycast(ray.origin, ray.direction, out hit, distance, layerMask);
		}

		// the capsule as its box, swept along the direction
		public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float distance)
		{
			Vector3 r = new Vector3(radius, radius, radius), move = direction.normalized * distance;
			Vector3 lo = Vector3.Min(point1, point2) - r, hi = Vector3.Max(point1, point2) + r;
			lo = Vector3.Min(lo, lo + move);
			hi = Vector3.Max(hi, hi + move);
			Bounds swept = new Bounds((lo + hi) * 0.5f, hi - lo);
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Colliders(DefaultRaycastLayers))
				if (c.bounds.Intersects(swept))
					hits.Add(new RaycastHit { collider = c, point = c.bounds.center, distance = Vector3.Distance(c.bounds.center, point1) });
			return hits.ToArray();
		}

		internal static void Step()
		{
			foreach (Rigidbody b in Object.FindObjectsOfType(typeof(Rigidbody)))
			{
				if (b.useGravity)
					b.velocity += gravity * Time.deltaTime;
				Vector3 p = b.transform.position + b.velocity * Time.deltaTime;
				if (p.y < 0)
				{
					p.y = 0;
					b.velocity = Vector3.zero;
				}
				b.transform.position = p;
			}
		}
	}
}
