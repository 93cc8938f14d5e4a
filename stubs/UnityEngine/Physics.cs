/*
 * Stand-in for the host engine's physics, without simulation: colliders are axis-aligned boxes
 * (a character controller is the box around its capsule), Physics.Raycast and Linecast find the
 * nearest non-trigger box in the layer mask that the line enters (a box holding the start point
 * is passed through, as in the engine), and CharacterController moves its object as asked.
 * Rigidbody only keeps its velocity; trigger entry and exit are sent by the frame loop.
 */
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal virtual void Bounds(out Vector3 min, out Vector3 max)
		{
			min = max = transform.position;
		}

		internal bool Overlaps(Collider other)
		{
			Vector3 a0, a1, b0, b1;
			Bounds(out a0, out a1);
			other.Bounds(out b0, out b1);
			return a0.x <= b1.x && a1.x >= b0.x && a0.y <= b1.y && a1.y >= b0.y && a0.z <= b1.z && a1.z >= b0.z;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		internal override void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.position + transform.rotation * center;
			min = c - size / 2f;
			max = c + size / 2f;
		}
	}

	public class CharacterController : Collider
	{
		public float height = 2f;
		public float radius = 0.5f;
		public Vector3 velocity { get; private set; }

		internal override void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 half = new Vector3(radius, height / 2f, radius);
			min = transform.position - half;
			max = transform.position + half;
		}

		/// <summary>Moves by speed for this frame's time, on the ground: the vertical part is
		/// dropped.</summary>
		public bool SimpleMove(Vector3 speed)
		{
			speed.y = 0;
			velocity = speed;
			transform.position = transform.position + speed * Time.deltaTime;
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;

		public void AddForceAtPosition(Vector3 force, Vector3 position) { velocity = velocity + force / mass; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;

		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.GetComponent<Rigidbody>(); } }
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			bool found = false;
			foreach (GameObject go in Engine.ActiveObjects())
			{
				if ((layerMask & (1 << go.layer)) == 0) continue;
				foreach (Component c in go.components)
				{
					if (!(c is Collider col) || !col.enabled || col.isTrigger) continue;
					Vector3 min, max, normal;
					col.Bounds(out min, out max);
					float t;
					if (!Enter(origin, dir, min, max, out t, out normal) || t > distance) continue;
					if (found && t >= hitInfo.distance) continue;
					found = true;
					hitInfo = new RaycastHit { point = origin + dir * t, normal = normal, distance = t, collider = col };
				}
			}
			return found;
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = -1)
		{
			return Raycast(start, end - start, out hitInfo, Vector3.Distance(start, end), layerMask);
		}

		/// <summary>There is no collision response here, so there is nothing to ignore.</summary>
		public static void IgnoreCollision(Collider a, Collider b) { }

		/// <summary>Slab test: the distance at which the ray enters the box and the face it crosses;
		/// false when it misses, points away or starts inside.</summary>
		private static bool Enter(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t, out Vector3 normal)
		{
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int axis = -1;
			float sign = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-8f)
				{
					if (os[i] < mins[i] || os[i] > maxs[i]) { t = 0; normal = Vector3.zero; return false; }
					continue;
				}
				float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
				float s = -1f;
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; s = 1f; }
				if (t1 > near) { near = t1; axis = i; sign = s; }
				if (t2 < far) far = t2;
			}
			t = near;
			float[] n = new float[3];
			if (axis >= 0) n[axis] = sign;
			normal = new Vector3(n[0], n[1], n[2]);
			return axis >= 0 && near >= 0 && near <= far;
		}
	}
}
