// Stand-in for the engine's plain physics (UnityEngine): colliders as simple axis-aligned shapes,
// a TerrainCollider as a flat floor at its object's height, the CharacterController, rigidbodies
// moved by their velocity, trigger and collision messages, and raycasts. No physics solver.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4, CollidedSides = 1, CollidedAbove = 2, CollidedBelow = 4 }

	internal struct Box
	{
		public Vector3 min, max;
		public Box(Vector3 center, Vector3 half) { min = center - half; max = center + half; }
		public Vector3 center { get { return (min + max) / 2; } }
		public Vector3 half { get { return (max - min) / 2; } }
		public bool Contains(Vector3 p) { return p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z; }
		public bool Overlaps(Box o) { return min.x < o.max.x && max.x > o.min.x && min.y < o.max.y && max.y > o.min.y && min.z < o.max.z && max.z > o.min.z; }

		// Distance along a ray (direction normalized) to this box, or -1 when it misses.
		public float Ray(Vector3 origin, Vector3 dir)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return -1;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far && near >= 0 ? near : -1;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
		internal Vector3 sweptFrom;
		internal bool swept;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body) return body;
				}
				return null;
			}
		}

		internal virtual Box Bounds() { return new Box(transform.position, Vector3.zero); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		internal override Box Bounds() { return new Box(transform.TransformPoint(center), size / 2); }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		internal override Box Bounds() { return new Box(transform.TransformPoint(center), Vector3.one * radius); }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2;
		internal override Box Bounds() { return new Box(transform.TransformPoint(center), new Vector3(radius, Math.Max(height / 2, radius), radius)); }
	}

	// A flat floor at its object's height.
	public class TerrainCollider : Collider
	{
		internal float height { get { return transform.position.y; } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero;
		public bool isKinematic;
		public bool useGravity = true;
	}

	public class CharacterController : Collider
	{
		public Vector3 center = new Vector3(0, 1, 0);
		public float radius = 0.5f;
		public float height = 2;
		public bool detectCollisions = true;
		/// <summary>
		/// This is a plain writable field here. In Unity it is read-only and set only by Move.
		/// </summary>
		public bool isGrounded;
		public Vector3 velocity = Vector3.zero;
		float fallSpeed;

		internal override Box Bounds() { return BoundsAt(transform.position); }
		Box BoundsAt(Vector3 position) { return new Box(position + center, new Vector3(radius, height / 2, radius)); }

		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 start = transform.position;
			Vector3 pos = start + motion;
			float foot = center.y - height / 2;
			CollisionFlags flags = CollisionFlags.None;
			List<KeyValuePair<Collider, Vector3>> hits = new List<KeyValuePair<Collider, Vector3>>();
			TerrainCollider floor = Physics.FloorBelow(start.y + foot + 0.01f);
			if (floor != null && motion.y <= 0 && pos.y + foot <= floor.height + 1e-4f)
			{
				pos.y = floor.height - foot;
				flags |= CollisionFlags.CollidedBelow;
				hits.Add(new KeyValuePair<Collider, Vector3>(floor, Vector3.up));
			}
			if (detectCollisions)
			{
				foreach (Collider other in Physics.Colliders())
				{
					if (other == this || other.isTrigger || other is TerrainCollider) continue;
					if (other is CharacterController && !((CharacterController)other).detectCollisions) continue;
					Box me = BoundsAt(pos), box = other.Bounds();
					if (!me.Overlaps(box)) continue;
					Vector3 normal;
					if (start.y + foot >= box.max.y - 0.05f && motion.y <= 0)
					{
						// Lands on top of it.
						pos.y = box.max.y - foot;
						flags |= CollisionFlags.CollidedBelow;
						normal = Vector3.up;
					}
					else
					{
						// Pushed out sideways along the shallower axis.
						float dx = me.center.x < box.center.x ? box.min.x - me.max.x : box.max.x - me.min.x;
						float dz = me.center.z < box.center.z ? box.min.z - me.max.z : box.max.z - me.min.z;
						if (Math.Abs(dx) < Math.Abs(dz)) { pos.x += dx; normal = new Vector3(Math.Sign(dx), 0, 0); }
						else { pos.z += dz; normal = new Vector3(0, 0, Math.Sign(dz)); }
						flags |= CollisionFlags.CollidedSides;
					}
					hits.Add(new KeyValuePair<Collider, Vector3>(other, normal));
				}
			}
			transform.position = pos;
			// Hits are sent while velocity and isGrounded still hold the last Move's values.
			foreach (KeyValuePair<Collider, Vector3> hit in hits)
			{
				ControllerColliderHit info = new ControllerColliderHit();
				info.controller = this;
				info.collider = hit.Key;
				info.normal = hit.Value;
				info.moveDirection = motion.normalized;
				info.moveLength = motion.magnitude;
				info.point = pos;
				Host.Send(gameObject, "OnControllerColliderHit", info, true, false);
			}
			velocity = Time.deltaTime > 0 ? (pos - start) / Time.deltaTime : Vector3.zero;
			isGrounded = (flags & CollisionFlags.CollidedBelow) != 0;
			return flags;
		}

		// Moves at speed (y ignored) and adds gravity.
		public bool SimpleMove(Vector3 speed)
		{
			if (isGrounded) fallSpeed = 0;
			fallSpeed += Physics.gravity.y * Time.deltaTime;
			Move(new Vector3(speed.x, fallSpeed, speed.z) * Time.deltaTime);
			return isGrounded;
		}
	}

	public class ControllerColliderHit
	{
		public CharacterController controller;
		public Collider collider;
		public Vector3 point, normal, moveDirection;
		public float moveLength;
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
		public Collider thisCollider, otherCollider;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		/// <summary>
		/// This is always the collider's own transform. Unity gives the attached rigidbody's
		/// transform when there is one.
		/// </summary>
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static Dictionary<string, Collider[]> triggers = new Dictionary<string, Collider[]>();
		static Dictionary<string, Collider[]> collisions = new Dictionary<string, Collider[]>();

		internal static void Reset()
		{
			triggers.Clear();
			collisions.Clear();
		}

		internal static List<Collider> Colliders()
		{
			List<Collider> all = new List<Collider>();
			foreach (GameObject go in Host.SceneObjects())
				if (go.active)
					foreach (Component c in go.components)
						if (c is Collider && ((Collider)c).enabled) all.Add((Collider)c);
			return all;
		}

		// The highest floor at or below that height.
		internal static TerrainCollider FloorBelow(float y)
		{
			TerrainCollider best = null;
			foreach (Collider c in Colliders())
				if (c is TerrainCollider && ((TerrainCollider)c).height <= y && (best == null || ((TerrainCollider)c).height > best.height))
					best = (TerrainCollider)c;
			return best;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, distance, -5);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, distance, layerMask);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Raycast(origin, direction, out hitInfo, float.PositiveInfinity, -5);
		}

		// Hits floors and solid shapes; shapes that hold the origin and triggers are passed through.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			float best = distance;
			bool found = false;
			foreach (Collider c in Colliders())
			{
				// Triggers are always skipped here. Unity's raycasts hit triggers by default.
				if (c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t;
				Vector3 normal;
				if (c is TerrainCollider)
				{
					float h = ((TerrainCollider)c).height;
					if (dir.y >= 0 || origin.y < h) continue;
					t = (origin.y - h) / -dir.y;
					normal = Vector3.up;
				}
				else
				{
					Box box = c.Bounds();
					if (box.Contains(origin)) continue;
					t = box.Ray(origin, dir);
					if (t < 0) continue;
					// The normal is the reversed ray direction, not the surface normal of the face
					// hit that Unity reports.
					normal = -dir;
				}
				if (t > best) continue;
				best = t;
				found = true;
				hitInfo.distance = t;
				hitInfo.point = origin + dir * t;
				hitInfo.normal = normal;
				hitInfo.collider = c;
			}
			return found;
		}

		// One physics step: rigidbodies move by their velocity, then trigger and collision messages.
		internal static void Step(float dt)
		{
			List<Collider> all = Colliders();
			foreach (Collider c in all) c.swept = false;
			foreach (GameObject go in Host.SceneObjects())
			{
				Rigidbody body = go.active ? go.GetComponent<Rigidbody>() : null;
				if (!body || body.isKinematic) continue;
				if (body.useGravity) body.velocity += gravity * dt;
				Vector3 start = go.transform.position, end = start + body.velocity * dt;
				Collider own = go.GetComponent<Collider>();
				float bottom = own ? own.Bounds().min.y - start.y : 0;
				TerrainCollider floor = FloorBelow(start.y + bottom + 0.01f);
				if (floor != null && end.y + bottom < floor.height)
				{
					end.y = floor.height - bottom;
					body.velocity.y = 0;
				}
				go.transform.position = end;
				foreach (Component c in go.components)
					if (c is Collider) { ((Collider)c).sweptFrom = start; ((Collider)c).swept = true; }
			}

			Dictionary<string, Collider[]> now = new Dictionary<string, Collider[]>();
			List<Collider[]> hits = new List<Collider[]>();
			foreach (Collider body in all)
			{
				bool isBody = body is CharacterController ? ((CharacterController)body).detectCollisions : body.attachedRigidbody != null;
				if (!isBody) continue;
				foreach (Collider other in all)
				{
					if (other == body || other.attachedRigidbody == body.attachedRigidbody && body.attachedRigidbody != null) continue;
					if (other is CharacterController && !((CharacterController)other).detectCollisions) continue;
					if (!Touches(body, other)) continue;
					string key = Math.Min(body.instanceId, other.instanceId) + ":" + Math.Max(body.instanceId, other.instanceId);
					if (body.isTrigger || other.isTrigger)
					{
						if (!(other is TerrainCollider)) now[key] = new Collider[] { body, other };
					}
					else if (!(body is CharacterController))
					{
						if (!collisions.ContainsKey(key)) hits.Add(new Collider[] { body, other });
						collisions[key] = new Collider[] { body, other };
					}
				}
			}
			foreach (KeyValuePair<string, Collider[]> pair in new List<KeyValuePair<string, Collider[]>>(collisions))
				if (!pair.Value[0] || !pair.Value[1] || !Touches(pair.Value[0], pair.Value[1])) collisions.Remove(pair.Key);

			foreach (KeyValuePair<string, Collider[]> pair in now)
				if (!triggers.ContainsKey(pair.Key)) TriggerMessage("OnTriggerEnter", pair.Value);
			foreach (KeyValuePair<string, Collider[]> pair in now)
				if (triggers.ContainsKey(pair.Key)) TriggerMessage("OnTriggerStay", pair.Value);
			foreach (KeyValuePair<string, Collider[]> pair in triggers)
				if (!now.ContainsKey(pair.Key) && pair.Value[0] && pair.Value[1] && pair.Value[0].gameObject.active && pair.Value[1].gameObject.active)
					TriggerMessage("OnTriggerExit", pair.Value);
			triggers = now;

			foreach (Collider[] hit in hits)
			{
				CollisionMessage(hit[0], hit[1]);
				CollisionMessage(hit[1], hit[0]);
			}
		}

		// Overlap of the two shapes, over the whole of this step's path of a moving one.
		static bool Touches(Collider body, Collider other)
		{
			if (other is TerrainCollider) return body.Bounds().min.y <= ((TerrainCollider)other).height + 1e-3f;
			Box b = body.Bounds(), o = other.Bounds();
			if (b.Overlaps(o)) return true;
			if (!body.swept) return false;
			Box grown = new Box(o.center, o.half + b.half);
			Vector3 from = b.center - (body.transform.position - body.sweptFrom);
			Vector3 path = b.center - from;
			if (grown.Contains(from)) return true;
			float t = grown.Ray(from, path.normalized);
			return t >= 0 && t <= path.magnitude;
		}

		static void TriggerMessage(string message, Collider[] pair)
		{
			if (!pair[0] || !pair[1]) return;
			Host.Send(pair[1].gameObject, message, pair[0], true, false);
			if (pair[0] && pair[1]) Host.Send(pair[0].gameObject, message, pair[1], true, false);
		}

		static void CollisionMessage(Collider self, Collider other)
		{
			if (!self || !other) return;
			Collision collision = new Collision();
			collision.collider = other;
			ContactPoint contact = new ContactPoint();
			contact.thisCollider = self;
			contact.otherCollider = other;
			// The contact point is the receiver's position and the contact normal stays zero.
			// Unity gives the actual contact point and surface normal.
			contact.point = self.transform.position;
			collision.contacts = new ContactPoint[] { contact };
			// Only OnCollisionEnter is sent, once per newly touching pair. Unity also sends
			// OnCollisionStay while the pair touches and OnCollisionExit when it separates.
			Host.Send(self.gameObject, "OnCollisionEnter", collision, true, false);
		}
	}
}
