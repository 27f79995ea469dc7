// Stand-in for the Unity engine's physics: rigidbodies and colliders keep the values set on them, nothing is simulated; Physics.RaycastAll tests rays against box and sphere colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126,
	}

	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5,
	}

	public class Rigidbody : Component
	{
		public RigidbodyConstraints constraints { get; set; }

		public bool useGravity { get; set; } = true;

		public bool isKinematic { get; set; }

		public float mass { get; set; } = 1f;

		public Vector3 velocity { get; set; }

		public Vector3 angularVelocity { get; set; }

		/// <summary>Changes the velocity as the force would over one physics step; nothing moves the body.</summary>
		public void AddForce(Vector3 force, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / mass); break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}

	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		public bool isTrigger { get; set; }

		/// <summary>The distance along the ray to where it enters this collider, or a negative number if it misses.</summary>
		internal virtual float Intersect(Ray ray)
		{
			return -1f;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }

		public Vector3 size { get; set; } = Vector3.one;

		internal override float Intersect(Ray ray)
		{
			Vector3 c = transform.TransformPoint(center);
			Vector3 s = transform.lossyScale;
			Vector3 half = new Vector3(Mathf.Abs(s.x * size.x), Mathf.Abs(s.y * size.y), Mathf.Abs(s.z * size.z)) * 0.5f;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] min = { c.x - half.x, c.y - half.y, c.z - half.z };
			float[] max = { c.x + half.x, c.y + half.y, c.z + half.z };
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < min[i] || o[i] > max[i])
					{
						return -1f;
					}
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			return near <= far && far >= 0f ? Mathf.Max(near, 0f) : -1f;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }

		public float radius { get; set; } = 0.5f;

		internal override float Intersect(Ray ray)
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			Vector3 toCenter = transform.TransformPoint(center) - ray.origin;
			float along = Vector3.Dot(toCenter, ray.direction);
			float miss = toCenter.sqrMagnitude - along * along;
			if (miss > r * r)
			{
				return -1f;
			}
			float half = Mathf.Sqrt(r * r - miss);
			float t = along - half >= 0f ? along - half : along + half;
			return t >= 0f ? t : -1f;
		}
	}

	/// <summary>Not tested by raycasts.</summary>
	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }

		public float radius { get; set; } = 0.5f;

		public float height { get; set; } = 2f;

		/// <summary>0, 1, 2: the X, Y or Z axis.</summary>
		public int direction { get; set; } = 1;
	}

	public class Collider2D : Behaviour
	{
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;

		public Vector2 offset { get; set; }
	}

	/// <summary>What a collision message carries; made by whoever reports a collision (nothing is simulated here).</summary>
	public class Collision
	{
		public Collision(Collider collider)
		{
			this.collider = collider;
		}

		public Collider collider { get; private set; }

		public GameObject gameObject
		{
			get { return collider != null ? collider.gameObject : null; }
		}
	}

	public struct Ray
	{
		Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			m_Direction = direction.normalized;
		}

		public Vector3 origin { get; set; }

		public Vector3 direction
		{
			get { return m_Direction; }
			set { m_Direction = value.normalized; }
		}

	}

	public struct RaycastHit
	{
		internal float m_Distance;

		public Collider collider { get; internal set; }
	}

	public static class Physics
	{
		/// <summary>Every enabled, active collider in the layers of the mask that the ray enters within maxDistance, nearest first.</summary>
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (GameObject go in EngineHost.LiveObjects())
			{
				if (!go.activeInHierarchy || (layerMask & 1 << go.layer) == 0)
				{
					continue;
				}
				foreach (Collider c in go.GetComponents<Collider>())
				{
					float t = c.enabled ? c.Intersect(ray) : -1f;
					if (t >= 0f && t <= maxDistance)
					{
						hits.Add(new RaycastHit { collider = c, m_Distance = t });
					}
				}
			}
			return hits.OrderBy(h => h.m_Distance).ToArray();
		}
	}
}
