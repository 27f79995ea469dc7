// Stand-in for the Unity engine's physics, only what the battle needs: each fixed step a rigidbody moves by its velocity
// (gravity when useGravity, nothing along a frozen axis, kinematic bodies not moved); when a sphere, box (axis-aligned,
// rotation ignored) or capsule collider starts or stops overlapping another, both objects get OnCollisionEnter with a
// Collision, or OnTriggerEnter / OnTriggerExit when either is a trigger; then the bodies are pushed apart and lose the
// speed with which they meet (masses shared, no bounce, no friction, no rotation). The messages go out before the
// contact is resolved, so what the game does on a hit (thawing a frozen pin) counts for that hit.
// Physics.RaycastAll tests rays against box and sphere colliders.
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
		public Collider()
		{
			Physics.s_Colliders.Add(this);
		}

		public bool enabled { get; set; } = true;

		public bool isTrigger { get; set; }

		/// <summary>The distance along the ray to where it enters this collider, or a negative number if it misses.</summary>
		internal virtual float Intersect(Ray ray)
		{
			return -1f;
		}

		/// <summary>The shape in world space: a segment with a radius (a sphere has a point), or a box when box is true.</summary>
		internal virtual void Shape(out Vector3 a, out Vector3 b, out float radius, out bool box)
		{
			a = b = transform.position;
			radius = 0f;
			box = false;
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

		/// <summary>a is the centre, b the half size.</summary>
		internal override void Shape(out Vector3 a, out Vector3 b, out float radius, out bool box)
		{
			Vector3 s = transform.lossyScale;
			a = transform.TransformPoint(center);
			b = new Vector3(Mathf.Abs(s.x * size.x), Mathf.Abs(s.y * size.y), Mathf.Abs(s.z * size.z)) * 0.5f;
			radius = 0f;
			box = true;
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

		internal override void Shape(out Vector3 a, out Vector3 b, out float r, out bool box)
		{
			Vector3 s = transform.lossyScale;
			a = b = transform.TransformPoint(center);
			r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			box = false;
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

		internal override void Shape(out Vector3 a, out Vector3 b, out float r, out bool box)
		{
			Vector3 s = transform.lossyScale;
			float[] scale = { Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z) };
			Vector3 axis = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
			r = radius * Mathf.Max(scale[(direction + 1) % 3], scale[(direction + 2) % 3]);
			float half = Mathf.Max(0f, height * scale[direction] * 0.5f - r);
			Vector3 c = transform.TransformPoint(center), d = transform.TransformDirection(axis).normalized * half;
			a = c - d;
			b = c + d;
			box = false;
		}
	}

	public class Collider2D : Behaviour
	{
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;

		public Vector2 offset { get; set; }
	}

	/// <summary>What a collision message carries: the other collider.</summary>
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
		internal static readonly List<Collider> s_Colliders = new List<Collider>();
		static readonly HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();
		static float s_Accumulated;

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		/// <summary>Runs the fixed steps that fit in the frame's time, as Unity does before Update.</summary>
		internal static void Simulate(float deltaTime)
		{
			s_Colliders.RemoveAll(c => c.m_Destroyed);
			s_Accumulated += deltaTime;
			for (int steps = 0; s_Accumulated >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f; steps++)
			{
				s_Accumulated -= Time.fixedDeltaTime;
				if (steps < 20)
				{
					Step(Time.fixedDeltaTime);
				}
			}
		}

		static bool Live(Collider c)
		{
			return !c.m_Destroyed && c.enabled && c.gameObject.activeInHierarchy;
		}

		static bool Dynamic(Rigidbody body)
		{
			return body != null && !body.isKinematic;
		}

		/// <summary>1 along the axes a body may move on, 0 along frozen ones (and all of them for no body or a kinematic one).</summary>
		static Vector3 Free(Rigidbody body)
		{
			if (!Dynamic(body))
			{
				return Vector3.zero;
			}
			RigidbodyConstraints c = body.constraints;
			return new Vector3((c & RigidbodyConstraints.FreezePositionX) != 0 ? 0f : 1f, (c & RigidbodyConstraints.FreezePositionY) != 0 ? 0f : 1f, (c & RigidbodyConstraints.FreezePositionZ) != 0 ? 0f : 1f);
		}

		static void Step(float dt)
		{
			Collider[] live = s_Colliders.Where(Live).ToArray();
			foreach (Rigidbody body in live.Select(c => c.GetComponentInParent<Rigidbody>()).Where(Dynamic).Distinct())
			{
				if (body.useGravity)
				{
					body.velocity += gravity * dt;
				}
				body.velocity = Vector3.Scale(body.velocity, Free(body));
				body.transform.position += body.velocity * dt;
			}
			HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider, Vector3, float)> contacts = new List<(Collider, Collider, Vector3, float)>();
			for (int i = 0; i < live.Length; i++)
			{
				for (int j = i + 1; j < live.Length; j++)
				{
					Collider a = live[i], b = live[j];
					Rigidbody ra = a.GetComponentInParent<Rigidbody>(), rb = b.GetComponentInParent<Rigidbody>();
					bool trigger = a.isTrigger || b.isTrigger;
					if ((ra == null && rb == null) || ra == rb || (!trigger && !Dynamic(ra) && !Dynamic(rb)))
					{
						continue;
					}
					Vector3 normal;
					float depth;
					if (Overlap(a, b, out normal, out depth))
					{
						touching.Add((a, b));
						if (!s_Touching.Contains((a, b)))
						{
							Message(a, b, trigger ? "OnTriggerEnter" : "OnCollisionEnter");
						}
						if (!trigger)
						{
							contacts.Add((a, b, normal, depth));
						}
					}
				}
			}
			foreach ((Collider a, Collider b) in s_Touching.Where(p => !touching.Contains(p) && Live(p.Item1) && Live(p.Item2) && (p.Item1.isTrigger || p.Item2.isTrigger)).ToArray())
			{
				Message(a, b, "OnTriggerExit");
			}
			s_Touching.Clear();
			s_Touching.UnionWith(touching);
			foreach ((Collider a, Collider b, Vector3 n, float depth) in contacts)
			{
				Resolve(a.GetComponentInParent<Rigidbody>(), b.GetComponentInParent<Rigidbody>(), n, depth);
			}
		}

		/// <summary>Each side gets the message with the other: a Collision, or the other collider for a trigger message.</summary>
		static void Message(Collider a, Collider b, string message)
		{
			bool collision = message == "OnCollisionEnter";
			foreach ((Collider self, Collider other) in new[] { (a, b), (b, a) })
			{
				object arg = collision ? new Collision(other) : (object)other;
				self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
				Rigidbody body = self.GetComponentInParent<Rigidbody>();
				if (body != null && body.gameObject != self.gameObject)
				{
					body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		/// <summary>Pushes the bodies apart along n (from b to a) and takes away the speed with which they meet, by their masses.</summary>
		static void Resolve(Rigidbody a, Rigidbody b, Vector3 n, float depth)
		{
			Vector3 fa = Free(a), fb = Free(b);
			float ia = Dynamic(a) ? 1f / Mathf.Max(a.mass, 1e-4f) : 0f, ib = Dynamic(b) ? 1f / Mathf.Max(b.mass, 1e-4f) : 0f;
			Vector3 na = Vector3.Scale(n, fa) * ia, nb = Vector3.Scale(n, fb) * ib;
			float share = Vector3.Dot(n, na) + Vector3.Dot(n, nb);
			if (share <= 1e-6f)
			{
				return;
			}
			float meet = Vector3.Dot((a != null ? a.velocity : Vector3.zero) - (b != null ? b.velocity : Vector3.zero), n);
			float impulse = meet < 0f ? -meet / share : 0f;
			float push = depth / share;
			if (ia > 0f)
			{
				a.velocity += na * impulse;
				a.transform.position += na * push;
			}
			if (ib > 0f)
			{
				b.velocity -= nb * impulse;
				b.transform.position -= nb * push;
			}
		}

		/// <summary>Whether the colliders overlap, with the normal from b to a and the depth.</summary>
		static bool Overlap(Collider ca, Collider cb, out Vector3 normal, out float depth)
		{
			Vector3 a0, a1, b0, b1;
			float ra, rb;
			bool boxA, boxB;
			ca.Shape(out a0, out a1, out ra, out boxA);
			cb.Shape(out b0, out b1, out rb, out boxB);
			if (boxA && boxB)
			{
				Vector3 d = a0 - b0, over = a1 + b1 - new Vector3(Mathf.Abs(d.x), Mathf.Abs(d.y), Mathf.Abs(d.z));
				int axis = over.x < over.y ? (over.x < over.z ? 0 : 2) : (over.y < over.z ? 1 : 2);
				depth = axis == 0 ? over.x : axis == 1 ? over.y : over.z;
				normal = axis == 0 ? new Vector3(Mathf.Sign(d.x), 0f, 0f) : axis == 1 ? new Vector3(0f, Mathf.Sign(d.y), 0f) : new Vector3(0f, 0f, Mathf.Sign(d.z));
				return over.x > 0f && over.y > 0f && over.z > 0f;
			}
			if (boxA || boxB)
			{
				bool flip = boxA;
				Vector3 c = flip ? a0 : b0, half = flip ? a1 : b1, p0 = flip ? b0 : a0, p1 = flip ? b1 : a1;
				float r = flip ? rb : ra;
				bool hit = SegmentBox(p0, p1, r, c, half, out normal, out depth);
				normal = flip ? -normal : normal;
				return hit;
			}
			Vector3 pa, pb;
			ClosestOnSegments(a0, a1, b0, b1, out pa, out pb);
			Vector3 between = pa - pb;
			float distance = between.magnitude;
			normal = distance > 1e-6f ? between / distance : Vector3.up;
			depth = ra + rb - distance;
			return depth > 0f;
		}

		/// <summary>A segment with a radius against a box; the normal points from the box to the segment.</summary>
		static bool SegmentBox(Vector3 p0, Vector3 p1, float r, Vector3 c, Vector3 half, out Vector3 normal, out float depth)
		{
			Vector3 min = c - half, max = c + half;
			Vector3 p = ClosestOnSegment(p0, p1, c), q = p;
			for (int i = 0; i < 4; i++)
			{
				q = Clamp(p, min, max);
				p = ClosestOnSegment(p0, p1, q);
			}
			q = Clamp(p, min, max);
			Vector3 off = p - q;
			if (off.sqrMagnitude > 1e-12f)
			{
				float distance = off.magnitude;
				normal = off / distance;
				depth = r - distance;
				return depth > 0f;
			}
			// The segment's point is inside the box: out through the nearest face.
			Vector3 d = p - c, gap = half - new Vector3(Mathf.Abs(d.x), Mathf.Abs(d.y), Mathf.Abs(d.z));
			int axis = gap.x < gap.y ? (gap.x < gap.z ? 0 : 2) : (gap.y < gap.z ? 1 : 2);
			depth = (axis == 0 ? gap.x : axis == 1 ? gap.y : gap.z) + r;
			normal = axis == 0 ? new Vector3(d.x < 0f ? -1f : 1f, 0f, 0f) : axis == 1 ? new Vector3(0f, d.y < 0f ? -1f : 1f, 0f) : new Vector3(0f, 0f, d.z < 0f ? -1f : 1f);
			return true;
		}

		static Vector3 Clamp(Vector3 p, Vector3 min, Vector3 max)
		{
			return new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
		}

		static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
		{
			Vector3 ab = b - a;
			float len = ab.sqrMagnitude;
			return len < 1e-12f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / len);
		}

		/// <summary>The closest points of two segments.</summary>
		static void ClosestOnSegments(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2, out Vector3 c1, out Vector3 c2)
		{
			Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
			float a = d1.sqrMagnitude, e = d2.sqrMagnitude, f = Vector3.Dot(d2, r), s, t;
			if (a < 1e-12f && e < 1e-12f)
			{
				c1 = p1;
				c2 = p2;
				return;
			}
			if (a < 1e-12f)
			{
				s = 0f;
				t = Mathf.Clamp01(f / e);
			}
			else
			{
				float c = Vector3.Dot(d1, r);
				if (e < 1e-12f)
				{
					t = 0f;
					s = Mathf.Clamp01(-c / a);
				}
				else
				{
					float b = Vector3.Dot(d1, d2), denom = a * e - b * b;
					s = denom > 1e-12f ? Mathf.Clamp01((b * f - c * e) / denom) : 0f;
					t = (b * s + f) / e;
					if (t < 0f)
					{
						t = 0f;
						s = Mathf.Clamp01(-c / a);
					}
					else if (t > 1f)
					{
						t = 1f;
						s = Mathf.Clamp01((b - c) / a);
					}
				}
			}
			c1 = p1 + d1 * s;
			c2 = p2 + d2 * t;
		}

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
