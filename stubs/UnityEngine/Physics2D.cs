// Stand-in for Unity's Physics2D (UnityEngine): IgnoreCollision, a point query (RaycastAll with a
// zero direction) and a plain 2D step that Engine.Frame runs after FixedUpdate.
//
// The step: non-kinematic bodies get gravity (gravity x gravityScale) and drag (v *= 1/(1+drag*dt))
// and move by velocity*dt (in sub-steps of at most 0.25 world units, so fast pucks do not cross an
// edge). Enabled colliders on active objects are then tested in pairs (circle-circle, circle-box and
// box-box with rotation); a pair is tested only when one side has a Rigidbody2D on its own object.
// Trigger overlaps are found first; then two solid colliders where at least one body is dynamic
// are pushed apart and their velocities reflected along the normal with the larger bounciness of
// the two materials (friction is not modelled); a collider without a Rigidbody2D (the board
// edges) or a kinematic body does not move.
// A pair with a trigger fires OnTriggerEnter2D/Stay2D/Exit2D (argument: the other Collider2D); a
// solid pair fires OnCollisionEnter2D/Exit2D (argument: a Collision2D about the other side, with
// contacts[0].normal pointing from the other side towards the receiver). Messages go to both
// objects through SendMessage(..., DontRequireReceiver), after the step, skipping a pair whose
// collider an earlier message switched off. A pair that stops overlapping, or whose collider is
// switched off or deactivated, gets the Exit message on the side that is still active.
//
// Merging of same-score pucks: as in Unity, IgnoreCollision(a, b, true) drops the pair entirely,
// contact and trigger alike, and is forgotten once either collider is switched off or deactivated.
// Same-score pucks still merge because each puck root carries a second collider, a trigger
// CircleCollider2D added after the solid one (so SelfCollider2D, the first Collider2D, stays the
// solid one, and the code's IgnoreCollision calls only ever name solid colliders): the trigger
// overlaps the other puck (either collider) and OnTriggerEnter2D/Stay2D decide the merge. Phantoms
// and bonuses work the same way. The scene must give the puck prefab that trigger collider.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Physics2D
	{
		/// <summary>Unity's default; multiplied by each body's gravityScale.</summary>
		public static Vector2 gravity = new Vector2(0f, -9.81f);

		const float MaxMove = 0.25f;
		const int MaxSubSteps = 16;
		const float Slop = 0.0001f;
		const int IgnoreRaycastLayer = 2;

		static readonly HashSet<Pair> ignored = new HashSet<Pair>();
		static Dictionary<Pair, Pair> triggers = new Dictionary<Pair, Pair>();
		static Dictionary<Pair, Contact> contacts = new Dictionary<Pair, Contact>();
		static HashSet<Collider2D> wasLive = new HashSet<Collider2D>(Same.Instance);

		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore)
		{
			var pair = new Pair(collider1, collider2);
			if (ignore)
				ignored.Add(pair);
			else
				ignored.Remove(pair);
		}

		/// <summary>Only the zero direction is used: every collider containing the point (triggers too),
		/// objects on layer 2 ("Ignore Raycast") left out.</summary>
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
		{
			var hits = new List<RaycastHit2D>();
			foreach (var collider in Object.FindObjectsOfType<Collider2D>())
			{
				if (!IsLive(collider) || collider.gameObject.layer == IgnoreRaycastLayer)
					continue;
				if (collider.GetShape(out Shape shape) && shape.Contains(origin.x, origin.y))
					hits.Add(new RaycastHit2D { collider = collider });
			}
			return hits.ToArray();
		}

		internal static void Simulate(float dt)
		{
			var bodies = new List<Rigidbody2D>();
			float fastest = 0f;
			foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
			{
				if (body == null || body.isKinematic || !body.gameObject.activeInHierarchy)
					continue;
				bodies.Add(body);
				float speed = body.velocity.magnitude + gravity.magnitude * System.Math.Abs(body.gravityScale) * dt;
				fastest = System.Math.Max(fastest, speed);
			}
			int steps = (int)System.Math.Ceiling(fastest * dt / MaxMove);
			steps = System.Math.Min(System.Math.Max(steps, 1), MaxSubSteps);
			float h = dt / steps;

			var entries = new List<Entry>();
			var live = new HashSet<Collider2D>(Same.Instance);
			foreach (var collider in Object.FindObjectsOfType<Collider2D>())
			{
				if (!IsLive(collider) || !live.Add(collider))
					continue;
				entries.Add(new Entry { Collider = collider, Body = collider.GetComponent<Rigidbody2D>() });
			}
			// Unity forgets IgnoreCollision for a collider that is switched off or deactivated.
			foreach (var gone in wasLive)
			{
				if (!live.Contains(gone))
					ignored.RemoveWhere(p => ReferenceEquals(p.A, gone) || ReferenceEquals(p.B, gone));
			}
			wasLive = live;

			var newTriggers = new Dictionary<Pair, Pair>();
			var newContacts = new Dictionary<Pair, Contact>();
			for (int s = 0; s < steps; s++)
			{
				foreach (var body in bodies)
					Integrate(body, h);
				Collide(entries, newTriggers, newContacts);
			}

			var keptTriggers = new Dictionary<Pair, Pair>();
			foreach (var pair in newTriggers.Values)
			{
				if (!IsLive(pair.A) || !IsLive(pair.B))
					continue;
				keptTriggers[pair] = pair;
				string message = triggers.ContainsKey(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
				pair.A.gameObject.SendMessage(message, pair.B, SendMessageOptions.DontRequireReceiver);
				if (IsLive(pair.A) && IsLive(pair.B))
					pair.B.gameObject.SendMessage(message, pair.A, SendMessageOptions.DontRequireReceiver);
			}
			var keptContacts = new Dictionary<Pair, Contact>();
			foreach (var contact in newContacts.Values)
			{
				if (!IsLive(contact.Pair.A) || !IsLive(contact.Pair.B))
					continue;
				keptContacts[contact.Pair] = contact;
				if (contacts.ContainsKey(contact.Pair))
					continue;
				Send(contact.Pair.A, contact.Pair.B, "OnCollisionEnter2D", -contact.NormalX, -contact.NormalY, contact);
				if (IsLive(contact.Pair.A) && IsLive(contact.Pair.B))
					Send(contact.Pair.B, contact.Pair.A, "OnCollisionEnter2D", contact.NormalX, contact.NormalY, contact);
			}

			var endedTriggers = new List<Pair>();
			foreach (var pair in triggers.Values)
				if (!keptTriggers.ContainsKey(pair))
					endedTriggers.Add(pair);
			var endedContacts = new List<Pair>();
			foreach (var contact in contacts.Values)
				if (!keptContacts.ContainsKey(contact.Pair))
					endedContacts.Add(contact.Pair);
			triggers = keptTriggers;
			contacts = keptContacts;

			foreach (var pair in endedTriggers)
			{
				if (CanReceive(pair.A, pair.B))
					pair.A.gameObject.SendMessage("OnTriggerExit2D", pair.B, SendMessageOptions.DontRequireReceiver);
				if (CanReceive(pair.B, pair.A))
					pair.B.gameObject.SendMessage("OnTriggerExit2D", pair.A, SendMessageOptions.DontRequireReceiver);
			}
			foreach (var pair in endedContacts)
			{
				if (CanReceive(pair.A, pair.B))
					Send(pair.A, pair.B, "OnCollisionExit2D", 0f, 0f, null);
				if (CanReceive(pair.B, pair.A))
					Send(pair.B, pair.A, "OnCollisionExit2D", 0f, 0f, null);
			}
		}

		static void Integrate(Rigidbody2D body, float dt)
		{
			float vx = body.velocity.x + gravity.x * body.gravityScale * dt;
			float vy = body.velocity.y + gravity.y * body.gravityScale * dt;
			float damp = 1f / (1f + body.drag * dt);
			vx *= damp;
			vy *= damp;
			body.velocity = new Vector2(vx, vy);
			if (vx != 0f || vy != 0f)
				MoveBy(body, vx * dt, vy * dt);
		}

		static void MoveBy(Rigidbody2D body, float dx, float dy)
		{
			Vector3 p = body.transform.position;
			body.transform.position = new Vector3(p.x + dx, p.y + dy, p.z);
		}

		/// <summary>Finds the trigger overlaps first, then pushes solid pairs apart in order.</summary>
		static void Collide(List<Entry> entries, Dictionary<Pair, Pair> newTriggers, Dictionary<Pair, Contact> newContacts)
		{
			var shapes = new Shape[entries.Count];
			var has = new bool[entries.Count];
			for (int i = 0; i < entries.Count; i++)
				has[i] = entries[i].Collider.GetShape(out shapes[i]);

			for (int pass = 0; pass < 2; pass++)
			{
				for (int i = 0; i < entries.Count; i++)
				{
					for (int j = i + 1; j < entries.Count; j++)
					{
						Entry a = entries[i], b = entries[j];
						if (!has[i] || !has[j] || ReferenceEquals(a.Collider.gameObject, b.Collider.gameObject))
							continue;
						if ((object)a.Body == null && (object)b.Body == null)
							continue;
						bool trigger = a.Collider.isTrigger || b.Collider.isTrigger;
						if (trigger != (pass == 0))
							continue;
						var pair = new Pair(a.Collider, b.Collider);
						if (ignored.Contains(pair))
							continue;
						if (!Overlap(shapes[i], shapes[j], out float nx, out float ny, out float depth, out float px, out float py))
							continue;
						if (trigger)
							newTriggers[pair] = pair;
						else
							Bounce(a, b, pair, nx, ny, depth, px, py, entries, shapes, newContacts);
					}
				}
			}
		}

		static void Bounce(Entry a, Entry b, Pair pair, float nx, float ny, float depth, float px, float py,
			List<Entry> entries, Shape[] shapes, Dictionary<Pair, Contact> newContacts)
		{
			float invA = IsDynamic(a.Body) ? 1f : 0f;
			float invB = IsDynamic(b.Body) ? 1f : 0f;
			if (invA + invB == 0f)
				return;

			float vn = 0f;
			if (invA > 0f) vn -= a.Body.velocity.x * nx + a.Body.velocity.y * ny;
			if (invB > 0f) vn += b.Body.velocity.x * nx + b.Body.velocity.y * ny;
			if (vn < 0f)
			{
				float e = System.Math.Max(Bounciness(a.Collider), Bounciness(b.Collider));
				float impulse = -(1f + e) * vn / (invA + invB);
				if (invA > 0f) a.Body.velocity = new Vector2(a.Body.velocity.x - nx * impulse * invA, a.Body.velocity.y - ny * impulse * invA);
				if (invB > 0f) b.Body.velocity = new Vector2(b.Body.velocity.x + nx * impulse * invB, b.Body.velocity.y + ny * impulse * invB);
			}
			float push = (depth + Slop) / (invA + invB);
			if (invA > 0f) Shift(a.Body, -nx * push * invA, -ny * push * invA, entries, shapes);
			if (invB > 0f) Shift(b.Body, nx * push * invB, ny * push * invB, entries, shapes);

			if (!newContacts.ContainsKey(pair))
				newContacts[pair] = new Contact { Pair = pair, NormalX = nx, NormalY = ny, PointX = px, PointY = py };
		}

		/// <summary>Moves a body and the shapes of the colliders on its object.</summary>
		static void Shift(Rigidbody2D body, float dx, float dy, List<Entry> entries, Shape[] shapes)
		{
			MoveBy(body, dx, dy);
			for (int k = 0; k < entries.Count; k++)
			{
				if (ReferenceEquals(entries[k].Body, body))
				{
					shapes[k].X += dx;
					shapes[k].Y += dy;
				}
			}
		}

		static void Send(Collider2D receiver, Collider2D other, string message, float nx, float ny, Contact contact)
		{
			var collision = new Collision2D
			{
				gameObject = other.gameObject,
				collider = other,
				contacts = contact == null
					? new ContactPoint2D[0]
					: new[] { new ContactPoint2D { point = new Vector2(contact.PointX, contact.PointY), normal = new Vector2(nx, ny) } }
			};
			receiver.gameObject.SendMessage(message, collision, SendMessageOptions.DontRequireReceiver);
		}

		static bool IsLive(Collider2D collider)
		{
			return collider != null && collider.enabled && collider.gameObject.activeInHierarchy;
		}

		static bool CanReceive(Collider2D receiver, Collider2D other)
		{
			return receiver != null && other != null && receiver.gameObject.activeInHierarchy;
		}

		static bool IsDynamic(Rigidbody2D body)
		{
			return body != null && !body.isKinematic;
		}

		static float Bounciness(Collider2D collider)
		{
			return collider.sharedMaterial != null ? collider.sharedMaterial.bounciness : 0f;
		}

		/// <summary>Tests two shapes; the normal points from a to b, the point lies between them.</summary>
		static bool Overlap(Shape a, Shape b, out float nx, out float ny, out float depth, out float px, out float py)
		{
			if (!a.IsBox && !b.IsBox)
				return CircleCircle(a, b, out nx, out ny, out depth, out px, out py);
			if (a.IsBox && !b.IsBox)
				return BoxCircle(a, b, out nx, out ny, out depth, out px, out py);
			if (!a.IsBox && b.IsBox)
			{
				bool hit = BoxCircle(b, a, out nx, out ny, out depth, out px, out py);
				nx = -nx;
				ny = -ny;
				return hit;
			}
			return BoxBox(a, b, out nx, out ny, out depth, out px, out py);
		}

		static bool CircleCircle(Shape a, Shape b, out float nx, out float ny, out float depth, out float px, out float py)
		{
			float dx = b.X - a.X, dy = b.Y - a.Y;
			float dist = (float)System.Math.Sqrt(dx * dx + dy * dy);
			depth = a.Radius + b.Radius - dist;
			if (dist > 0f) { nx = dx / dist; ny = dy / dist; }
			else { nx = 0f; ny = 1f; }
			px = a.X + nx * (a.Radius - depth / 2f);
			py = a.Y + ny * (a.Radius - depth / 2f);
			return depth > 0f;
		}

		/// <summary>Box a against circle c; the normal points from the box to the circle.</summary>
		static bool BoxCircle(Shape a, Shape c, out float nx, out float ny, out float depth, out float px, out float py)
		{
			float dx = c.X - a.X, dy = c.Y - a.Y;
			float lx = dx * a.Ux + dy * a.Uy;
			float ly = dx * a.Vx + dy * a.Vy;
			float cx = System.Math.Clamp(lx, -a.HalfX, a.HalfX);
			float cy = System.Math.Clamp(ly, -a.HalfY, a.HalfY);
			float qx, qy;
			if (cx == lx && cy == ly)
			{
				// The centre is inside the box: leave through the nearest face.
				float outX = a.HalfX - System.Math.Abs(lx), outY = a.HalfY - System.Math.Abs(ly);
				float sx = lx < 0f ? -1f : 1f, sy = ly < 0f ? -1f : 1f;
				if (outX < outY)
				{
					nx = a.Ux * sx; ny = a.Uy * sx; depth = outX + c.Radius; cx = a.HalfX * sx;
				}
				else
				{
					nx = a.Vx * sy; ny = a.Vy * sy; depth = outY + c.Radius; cy = a.HalfY * sy;
				}
				qx = a.X + cx * a.Ux + cy * a.Vx;
				qy = a.Y + cx * a.Uy + cy * a.Vy;
			}
			else
			{
				qx = a.X + cx * a.Ux + cy * a.Vx;
				qy = a.Y + cx * a.Uy + cy * a.Vy;
				float ex = c.X - qx, ey = c.Y - qy;
				float dist = (float)System.Math.Sqrt(ex * ex + ey * ey);
				depth = c.Radius - dist;
				nx = ex / dist; ny = ey / dist;
			}
			px = qx;
			py = qy;
			return depth > 0f;
		}

		/// <summary>Separating axes of two turned boxes; the point is an approximation on the line of the normal.</summary>
		static bool BoxBox(Shape a, Shape b, out float nx, out float ny, out float depth, out float px, out float py)
		{
			float dx = b.X - a.X, dy = b.Y - a.Y;
			float[] axes = { a.Ux, a.Uy, a.Vx, a.Vy, b.Ux, b.Uy, b.Vx, b.Vy };
			depth = float.MaxValue;
			nx = 1f; ny = 0f;
			float reachA = 0f;
			for (int k = 0; k < 8; k += 2)
			{
				float ax = axes[k], ay = axes[k + 1];
				float ra = a.Reach(ax, ay), rb = b.Reach(ax, ay);
				float along = dx * ax + dy * ay;
				float overlap = ra + rb - System.Math.Abs(along);
				if (overlap <= 0f)
				{
					px = py = 0f;
					return false;
				}
				if (overlap < depth)
				{
					depth = overlap;
					float sign = along < 0f ? -1f : 1f;
					nx = ax * sign; ny = ay * sign;
					reachA = ra;
				}
			}
			px = a.X + nx * (reachA - depth / 2f);
			py = a.Y + ny * (reachA - depth / 2f);
			return true;
		}

		/// <summary>A collider's shape in world space: a circle or a turned box (axes U and V).</summary>
		internal struct Shape
		{
			public bool IsBox;
			public float X, Y, Radius, HalfX, HalfY, Ux, Uy, Vx, Vy;

			public static Shape Circle(Vector2 center, float radius)
			{
				return new Shape { X = center.x, Y = center.y, Radius = radius };
			}

			public static Shape Box(Vector2 center, Vector2 half, float angle)
			{
				float cos = (float)System.Math.Cos(angle), sin = (float)System.Math.Sin(angle);
				return new Shape { IsBox = true, X = center.x, Y = center.y, HalfX = half.x, HalfY = half.y, Ux = cos, Uy = sin, Vx = -sin, Vy = cos };
			}

			/// <summary>Half the width of the box's shadow on an axis.</summary>
			public float Reach(float ax, float ay)
			{
				return HalfX * System.Math.Abs(Ux * ax + Uy * ay) + HalfY * System.Math.Abs(Vx * ax + Vy * ay);
			}

			public bool Contains(float x, float y)
			{
				float dx = x - X, dy = y - Y;
				if (!IsBox)
					return dx * dx + dy * dy <= Radius * Radius;
				return System.Math.Abs(dx * Ux + dy * Uy) <= HalfX && System.Math.Abs(dx * Vx + dy * Vy) <= HalfY;
			}
		}

		class Entry
		{
			public Collider2D Collider;
			public Rigidbody2D Body;
		}

		class Contact
		{
			public Pair Pair;
			public float NormalX, NormalY, PointX, PointY;
		}

		/// <summary>An unordered pair of colliders, compared by reference.</summary>
		readonly struct Pair : System.IEquatable<Pair>
		{
			public readonly Collider2D A, B;

			public Pair(Collider2D a, Collider2D b)
			{
				A = a;
				B = b;
			}

			public bool Equals(Pair other)
			{
				return (ReferenceEquals(A, other.A) && ReferenceEquals(B, other.B))
					|| (ReferenceEquals(A, other.B) && ReferenceEquals(B, other.A));
			}

			public override bool Equals(object obj)
			{
				return obj is Pair other && Equals(other);
			}

			public override int GetHashCode()
			{
				return RuntimeHelpers.GetHashCode(A) ^ RuntimeHelpers.GetHashCode(B);
			}
		}

		class Same : IEqualityComparer<Collider2D>
		{
			public static readonly Same Instance = new Same();

			public bool Equals(Collider2D x, Collider2D y)
			{
				return ReferenceEquals(x, y);
			}

			public int GetHashCode(Collider2D obj)
			{
				return RuntimeHelpers.GetHashCode(obj);
			}
		}
	}
}
