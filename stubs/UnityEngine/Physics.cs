// Stand-in for Unity's physics, plain: colliders are axis-aligned boxes; OverlapSphere, Raycast and
// trigger entry (run by Engine each frame) test those boxes. No physics engine is rebuilt.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 min, max;

		public bool Intersects(Bounds b)
		{
			return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
		}

		public float SqrDistance(Vector3 p)
		{
			float dx = Math.Max(0, Math.Max(min.x - p.x, p.x - max.x));
			float dy = Math.Max(0, Math.Max(min.y - p.y, p.y - max.y));
			float dz = Math.Max(0, Math.Max(min.z - p.z, p.z - max.z));
			return dx * dx + dy * dy + dz * dz;
		}
	}

	public abstract class Collider : Component
	{
		[SerializeField] bool blnEnabled = true;
		public bool isTrigger;
		public bool enabled { get { return blnEnabled; } set { blnEnabled = value; } }
		protected abstract Vector3 Centre { get; }
		protected abstract Vector3 Extent { get; }

		/// <summary>
		/// Every collider, a capsule included, is an axis-aligned box that ignores the object's
		/// rotation, unlike Unity's true shapes.
		/// </summary>
		internal Bounds Bounds()
		{
			Vector3 v3C = transform.position + Vector3.Scale(transform.lossyScale, Centre);
			Vector3 v3S = transform.lossyScale;
			Vector3 v3E = new Vector3(Math.Abs(Extent.x * v3S.x), Math.Abs(Extent.y * v3S.y), Math.Abs(Extent.z * v3S.z)) * 0.5f;
			return new Bounds { min = v3C - v3E, max = v3C + v3E };
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		protected override Vector3 Centre { get { return center; } }
		protected override Vector3 Extent { get { return size; } }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		protected override Vector3 Centre { get { return center; } }
		protected override Vector3 Extent { get { return new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2); } }
	}

	public static class Physics
	{
		static IEnumerable<Collider> Colliders(int layerMask)
		{
			foreach (GameObject go in Engine.Live())
				if ((layerMask & (1 << go.layer)) != 0)
					foreach (Component c in go.lstComponents)
						if (c is Collider col && col.enabled) yield return col;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
		{
			List<Collider> lst = new List<Collider>();
			foreach (Collider col in Colliders(layerMask))
				if (col.Bounds().SqrDistance(position) <= radius * radius) lst.Add(col);
			return lst.ToArray();
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float fltBest = float.MaxValue;
			foreach (Collider col in Colliders(layerMask))
			{
				Bounds b = col.Bounds();
				// A ray that starts inside a box hits it at distance 0, where Unity does not
				// detect colliders that contain the ray's origin.
				float fltNear = 0, fltFar = maxDistance;
				bool blnHit = true;
				for (int i = 0; i < 3 && blnHit; i++)
				{
					float o = i == 0 ? ray.origin.x : (i == 1 ? ray.origin.y : ray.origin.z);
					float d = i == 0 ? ray.direction.x : (i == 1 ? ray.direction.y : ray.direction.z);
					float lo = i == 0 ? b.min.x : (i == 1 ? b.min.y : b.min.z);
					float hi = i == 0 ? b.max.x : (i == 1 ? b.max.y : b.max.z);
					if (Math.Abs(d) < 1e-8f) { blnHit = o >= lo && o <= hi; continue; }
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					fltNear = Math.Max(fltNear, Math.Min(t1, t2));
					fltFar = Math.Min(fltFar, Math.Max(t1, t2));
					blnHit = fltNear <= fltFar;
				}
				if (blnHit && fltNear < fltBest)
				{
					fltBest = fltNear;
					hitInfo = new RaycastHit { collider = col, distance = fltNear, point = ray.origin + ray.direction * fltNear };
				}
			}
			return hitInfo.collider != null;
		}
	}
}
