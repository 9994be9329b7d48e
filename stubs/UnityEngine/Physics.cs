// Stand-in for Unity's UnityEngine physics: axis-aligned box colliders, trigger entry, rigidbodies
// moved by velocity and gravity, and RaycastAll.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal virtual bool Bounds(out Vector3 min, out Vector3 max)
		{
			min = max = transform.position;
			return false;
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override bool Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 scale = transform.lossyScale;
			// The box follows only position and scale, so on a rotated object it stays
			// axis-aligned; Unity turns a BoxCollider with its transform.
			Vector3 half = new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), Math.Abs(size.z * scale.z)) / 2;
			Vector3 middle = transform.TransformPoint(center);
			min = middle - half;
			max = middle + half;
			return true;
		}
	}

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero;
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

		static IEnumerable<T> Live<T>() where T : Component
		{
			return Player.Objects.Where(go => go.active).SelectMany(go => go.components.OfType<T>()).ToArray();
		}

		/// <summary>Moves the rigidbodies, then tells each trigger and the collider that came into it
		/// when they start to overlap.</summary>
		internal static void Step(float dt)
		{
			foreach (Rigidbody body in Live<Rigidbody>()) {
				body.velocity += gravity * dt;
				body.transform.position += body.velocity * dt;
			}
			Collider[] colliders = Live<Collider>().Where(c => c.enabled).ToArray();
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			foreach (Collider trigger in colliders.Where(c => c.isTrigger)) {
				foreach (Collider other in colliders) {
					if (other.gameObject != trigger.gameObject && Overlap(trigger, other)) {
						Tuple<Collider, Collider> pair = Tuple.Create(trigger, other);
						now.Add(pair);
						if (!touching.Contains(pair)) {
							// Only the trigger's object hears OnTriggerEnter, once per new
							// overlap, with no Stay or Exit and no Rigidbody needed; Unity also
							// tells the other object and needs a Rigidbody on one side.
							trigger.gameObject.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
						}
					}
				}
			}
			touching = now;
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 amin, amax, bmin, bmax;
			if (!a.Bounds(out amin, out amax) || !b.Bounds(out bmin, out bmax)) {
				return false;
			}
			return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
		}

		/// <summary>Every enabled box on a layer in the mask that the ray meets within the distance.</summary>
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Live<Collider>()) {
				Vector3 min, max;
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0 || !c.Bounds(out min, out max)) {
					continue;
				}
				float near = 0, far = distance;
				if (Slab(ray.origin.x, ray.direction.x, min.x, max.x, ref near, ref far)
					&& Slab(ray.origin.y, ray.direction.y, min.y, max.y, ref near, ref far)
					&& Slab(ray.origin.z, ray.direction.z, min.z, max.z, ref near, ref far)) {
					hits.Add(new RaycastHit { collider = c });
				}
			}
			return hits.ToArray();
		}

		static bool Slab(float origin, float direction, float min, float max, ref float near, ref float far)
		{
			if (Math.Abs(direction) < 1e-6f) {
				return origin >= min && origin <= max;
			}
			float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return near <= far;
		}
	}
}
