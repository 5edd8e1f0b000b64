// Stand-in for Unity's 2D physics (plain): gravity and velocity for bodies, landing on solid
// colliders below, trigger enter/stay/exit messages, raycasts and linecasts by layer, ignored
// pairs and layers; and the 3D Collider and Physics calls the scripts make.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only Impulse is declared here, while Unity's ForceMode2D also has Force.
	/// </summary>
	public enum ForceMode2D
	{
		Impulse
	}

	public struct LayerMask
	{
		private static string[] sNames = new string[32];

		static LayerMask()
		{
			sNames[0] = "Default";
		}

		/// <summary>
		/// Host-only: names a layer, as the project's tag manager would.
		/// </summary>
		public static void SetLayerName(int layer, string name)
		{
			sNames[layer] = name;
		}

		public static int NameToLayer(string layerName)
		{
			return Array.IndexOf(sNames, layerName);
		}

		public static string LayerToName(int layer)
		{
			return layer >= 0 && layer < 32 && sNames[layer] != null ? sNames[layer] : string.Empty;
		}
	}

	public struct RaycastHit2D
	{
		public Vector2 point;
		public Collider2D collider;

		public static implicit operator bool(RaycastHit2D hit)
		{
			return !Object.IsNull(hit.collider);
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1f;
		public bool isKinematic;
		public bool fixedAngle;

		/// <summary>
		/// Rotation is kept but not simulated here, so a torque changes nothing.
		/// </summary>
		public void AddTorque(float torque, ForceMode2D mode)
		{
		}
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;

		public abstract Bounds bounds { get; }

		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; !ReferenceEquals(t, null); t = t.parent)
				{
					Rigidbody2D body = t.gameObject.GetComponent<Rigidbody2D>();
					if (!ReferenceEquals(body, null))
					{
						return body;
					}
				}
				return null;
			}
		}

		internal virtual bool Overlaps(Collider2D other)
		{
			return bounds.Intersects(other.bounds);
		}

		/// <summary>
		/// The fraction along the segment where it first meets this collider, or -1.
		/// </summary>
		internal virtual float Intersect(Vector2 from, Vector2 to)
		{
			Bounds b = bounds;
			float t0 = 0f;
			float t1 = 1f;
			Vector2 d = to - from;
			float[] p = { from.x, from.y };
			float[] dir = { d.x, d.y };
			float[] min = { b.min.x, b.min.y };
			float[] max = { b.max.x, b.max.y };
			for (int i = 0; i < 2; i++)
			{
				if (Math.Abs(dir[i]) < 1e-9f)
				{
					if (p[i] < min[i] || p[i] > max[i])
					{
						return -1f;
					}
					continue;
				}
				float a = (min[i] - p[i]) / dir[i];
				float c = (max[i] - p[i]) / dir[i];
				if (a > c)
				{
					float tmp = a;
					a = c;
					c = tmp;
				}
				t0 = Math.Max(t0, a);
				t1 = Math.Min(t1, c);
				if (t0 > t1)
				{
					return -1f;
				}
			}
			return t0;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		public Vector2 center;

		/// <summary>
		/// The box is placed by position only: transform scale and rotation are ignored, while
		/// Unity scales and rotates a BoxCollider2D with its transform.
		/// </summary>
		public override Bounds bounds
		{
			get { return new Bounds(transform.position + (Vector3)center, size); }
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		public Vector2 center;

		public override Bounds bounds
		{
			// The radius is not scaled by the transform here, while Unity scales a
			// CircleCollider2D's radius by the larger of the x and y scale.
			get { return new Bounds(transform.position + (Vector3)center, new Vector3(radius * 2f, radius * 2f, 0f)); }
		}

		internal override bool Overlaps(Collider2D other)
		{
			Vector2 c = bounds.center;
			CircleCollider2D circle = other as CircleCollider2D;
			if (!ReferenceEquals(circle, null))
			{
				float r = radius + circle.radius;
				return ((Vector2)circle.bounds.center - c).sqrMagnitude <= r * r;
			}
			Bounds b = other.bounds;
			Vector2 nearest = new Vector2(Mathf.Clamp(c.x, b.min.x, b.max.x), Mathf.Clamp(c.y, b.min.y, b.max.y));
			return (nearest - c).sqrMagnitude <= radius * radius;
		}

		internal override float Intersect(Vector2 from, Vector2 to)
		{
			Vector2 c = bounds.center;
			Vector2 d = to - from;
			Vector2 f = from - c;
			float a = d.x * d.x + d.y * d.y;
			float b = 2f * (f.x * d.x + f.y * d.y);
			float k = f.x * f.x + f.y * f.y - radius * radius;
			if (k <= 0f)
			{
				return 0f;
			}
			float disc = b * b - 4f * a * k;
			if (a < 1e-12f || disc < 0f)
			{
				return -1f;
			}
			float t = (-b - (float)Math.Sqrt(disc)) / (2f * a);
			return t >= 0f && t <= 1f ? t : -1f;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public static class Physics
	{
		/// <summary>
		/// No 3D bodies move here, so there is nothing for the ignored layers to change.
		/// </summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
		}
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0f, -9.81f);

		private static bool[,] sIgnoredLayers = new bool[32, 32];
		private static HashSet<(Collider2D, Collider2D)> sIgnoredPairs = new HashSet<(Collider2D, Collider2D)>();
		private static HashSet<(Collider2D, Collider2D)> sContacts = new HashSet<(Collider2D, Collider2D)>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			sIgnoredLayers[layer1, layer2] = ignore;
			sIgnoredLayers[layer2, layer1] = ignore;
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2)
		{
			return sIgnoredLayers[layer1, layer2];
		}

		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore)
		{
			if (ignore)
			{
				sIgnoredPairs.Add((collider1, collider2));
				sIgnoredPairs.Add((collider2, collider1));
			}
			else
			{
				sIgnoredPairs.Remove((collider1, collider2));
				sIgnoredPairs.Remove((collider2, collider1));
			}
		}

		public static bool GetIgnoreCollision(Collider2D collider1, Collider2D collider2)
		{
			return sIgnoredPairs.Contains((collider1, collider2));
		}

		private static bool Ignored(Collider2D a, Collider2D b)
		{
			return sIgnoredLayers[a.gameObject.layer, b.gameObject.layer] || sIgnoredPairs.Contains((a, b));
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			RaycastHit2D[] hits = new RaycastHit2D[1];
			Cast(origin, origin + direction.normalized * distance, hits, layerMask);
			return hits[0];
		}

		public static int LinecastNonAlloc(Vector2 start, Vector2 end, RaycastHit2D[] results, int layerMask)
		{
			return Cast(start, end, results, layerMask);
		}

		private static int Cast(Vector2 from, Vector2 to, RaycastHit2D[] results, int layerMask)
		{
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			foreach (Collider2D c in AllColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0)
				{
					continue;
				}
				float t = c.Intersect(from, to);
				if (t >= 0f)
				{
					RaycastHit2D hit = new RaycastHit2D();
					hit.collider = c;
					hit.point = from + (to - from) * t;
					hits.Add(hit);
				}
			}
			hits.Sort((a, b) => (a.point - from).sqrMagnitude.CompareTo((b.point - from).sqrMagnitude));
			int count = Math.Min(hits.Count, results.Length);
			for (int i = 0; i < results.Length; i++)
			{
				results[i] = i < count ? hits[i] : new RaycastHit2D();
			}
			return count;
		}

		private static List<Collider2D> AllColliders()
		{
			List<Collider2D> list = new List<Collider2D>();
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
			{
				if (c.enabled)
				{
					list.Add(c);
				}
			}
			return list;
		}

		/// <summary>
		/// One fixed step: bodies fall and move and land on solid colliders below them; then
		/// trigger messages for the pairs that meet, stay or part.
		/// </summary>
		internal static void Step(float dt)
		{
			List<Collider2D> colliders = AllColliders();
			List<Rigidbody2D> bodies = colliders.ConvertAll(c => c.attachedRigidbody);
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
			{
				// Kinematic bodies are skipped entirely, so they stay still whatever their
				// velocity. In Unity a kinematic Rigidbody2D still moves by its velocity.
				if (body.isKinematic)
				{
					continue;
				}
				body.velocity += gravity * body.gravityScale * dt;
				Transform t = body.transform;
				List<Collider2D> own = new List<Collider2D>();
				float oldBottom = float.MaxValue;
				for (int i = 0; i < colliders.Count; i++)
				{
					if (!colliders[i].isTrigger && bodies[i] == body)
					{
						own.Add(colliders[i]);
						oldBottom = Math.Min(oldBottom, colliders[i].bounds.min.y);
					}
				}
				t.position = t.position + (Vector3)(body.velocity * dt);
				// Only a body that is not moving up is pushed out, and only onto the top of a
				// solid collider. Sideways and upward motion passes through, and no OnCollision
				// messages are sent, while Unity resolves contacts in every direction and sends
				// those messages.
				if (body.velocity.y > 0f)
				{
					continue;
				}
				foreach (Collider2D mine in own)
				{
					Bounds b = mine.bounds;
					for (int i = 0; i < colliders.Count; i++)
					{
						Collider2D other = colliders[i];
						if (other.isTrigger || bodies[i] == body || Ignored(mine, other))
						{
							continue;
						}
						Bounds o = other.bounds;
						bool overX = b.max.x > o.min.x && b.min.x < o.max.x;
						if (overX && oldBottom >= o.max.y - 0.05f && b.min.y < o.max.y)
						{
							t.position = t.position + new Vector3(0f, o.max.y - b.min.y, 0f);
							body.velocity = new Vector2(body.velocity.x, 0f);
							b = mine.bounds;
						}
					}
				}
			}
			UpdateTriggers(colliders, bodies);
		}

		private static void UpdateTriggers(List<Collider2D> colliders, List<Rigidbody2D> bodies)
		{
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i];
					Collider2D b = colliders[j];
					if (!a.isTrigger && !b.isTrigger)
					{
						continue;
					}
					Rigidbody2D ba = bodies[i];
					Rigidbody2D bb = bodies[j];
					if ((ReferenceEquals(ba, null) && ReferenceEquals(bb, null)) || ReferenceEquals(ba, bb) || Ignored(a, b))
					{
						continue;
					}
					if (a.Overlaps(b))
					{
						now.Add((a, b));
					}
				}
			}
			foreach ((Collider2D a, Collider2D b) in now)
			{
				string message = sContacts.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
				Send(a, b, message);
			}
			foreach ((Collider2D a, Collider2D b) in sContacts)
			{
				if (!now.Contains((a, b)))
				{
					Send(a, b, "OnTriggerExit2D");
				}
			}
			sContacts = now;
		}

		private static void Send(Collider2D a, Collider2D b, string message)
		{
			if (a.gameObject.activeInHierarchy)
			{
				Engine.SendToObject(a.gameObject, message, b);
			}
			if (b.gameObject.activeInHierarchy)
			{
				Engine.SendToObject(b.gameObject, message, a);
			}
		}

		internal static void ResetAll()
		{
			sIgnoredLayers = new bool[32, 32];
			sIgnoredPairs.Clear();
			sContacts.Clear();
		}
	}
}
