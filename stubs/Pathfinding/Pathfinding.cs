/*
 * Stand-in for the third-party A* path library that AiLocomotion uses (Seeker, Path, Mathfx,
 * NavmeshController). There is no navmesh without the engine's scenes, so a path is the straight
 * line from start to end; like the library, the Seeker hands it to the callback on a later frame,
 * and IsDone is false until then.
 */
using UnityEngine;

namespace Pathfinding
{
	public class Path
	{
		public Vector3[] vectorPath;
		public bool error;
	}

	public delegate void OnPathDelegate(Path p);

	public class Seeker : MonoBehaviour
	{
		private Path pending;
		private OnPathDelegate callback;

		public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback)
		{
			pending = new Path { vectorPath = new[] { start, end } };
			this.callback = callback;
			return pending;
		}

		public bool IsDone() { return pending == null; }

		private void Update()
		{
			if (pending == null) return;
			Path done = pending;
			pending = null;
			callback(done);
		}
	}

	public static class Mathfx
	{
		/// <summary>Distance from point to the nearest point of the segment from a to b.</summary>
		public static float DistancePointSegmentStrict(Vector3 a, Vector3 b, Vector3 point)
		{
			Vector3 ab = b - a;
			float len = ab.sqrMagnitude;
			float t = len == 0 ? 0 : Mathf.Clamp01(Vector3.Dot(point - a, ab) / len);
			return Vector3.Distance(point, a + ab * t);
		}
	}

	public class NavmeshController : MonoBehaviour
	{
		public void SimpleMove(Vector3 currentPosition, Vector3 speed) { GetComponent<CharacterController>().SimpleMove(speed); }
	}
}
