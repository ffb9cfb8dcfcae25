// Stand-in for the engine's Physics: plain and deterministic. Simulate runs one fixed step: bodies
// move, joints hold, overlapping colliders are pushed apart and bounced (a body off a static or
// kinematic collider, or two bodies off each other), and OnCollisionEnter/Stay/Exit or
// OnTriggerEnter/Stay/Exit go to both objects, under the engine's rules: a trigger pair needs a
// Rigidbody on either side, a collision pair a non-kinematic one. As in the engine of this game's
// time, a pair that ends because a collider is disabled, deactivated or destroyed sends no Exit.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		const int DefaultRaycastLayers = ~(1 << 2);
		const int AllLayers = -1;
		const float BounceThreshold = 2f;

		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		class Contact
		{
			public Collider a, b;
			public bool trigger;
			public Vector3 normal, point, relativeVelocity;

			public (int, int, bool) Key
			{
				get
				{
					int ia = a.GetInstanceID(), ib = b.GetInstanceID();
					return ia < ib ? (ia, ib, trigger) : (ib, ia, trigger);
				}
			}
		}

		static List<Contact> touching = new List<Contact>();

		static readonly bool[,] ignoredLayers = new bool[32, 32];

		// The project's layer collision settings: colliders on these two layers never touch.
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			ignoredLayers[layer1, layer2] = ignoredLayers[layer2, layer1] = ignore;
		}

		internal static void Reset()
		{
			gravity = new Vector3(0f, -9.81f, 0f);
			touching.Clear();
		}

		static List<Collider> LiveColliders()
		{
			List<Collider> live = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
				if (c.enabled)
					live.Add(c);
			return live;
		}

		static bool InMask(Collider c, int layerMask)
		{
			return ((1 << c.gameObject.layer) & layerMask) != 0;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider c in LiveColliders())
			{
				float d;
				if (!InMask(c, layerMask) || !c.WorldShape().Raycast(ray.origin, ray.direction, maxDistance, out d))
					continue;
				if (found && d >= hitInfo.hitDistance)
					continue;
				found = true;
				hitInfo = new RaycastHit { hitCollider = c, hitDistance = d };
			}
			return found;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			ColliderShape sphere = ColliderShape.Capsule(position, position, radius);
			List<Collider> found = new List<Collider>();
			foreach (Collider c in LiveColliders())
			{
				ColliderShape s = c.WorldShape();
				Vector3 n, p;
				float depth;
				if (InMask(c, layerMask) && sphere.BoundsOverlap(s) && ColliderShape.Overlap(sphere, s, out n, out depth, out p))
					found.Add(c);
			}
			return found.ToArray();
		}

		public static void Simulate(float step)
		{
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
				body.Integrate(step);
			List<Joint> joints = new List<Joint>();
			foreach (Joint j in Object.FindObjectsOfType<Joint>())
				if (j.Active)
				{
					j.Solve(step);
					if (j.Active)
						joints.Add(j);
				}

			List<Collider> colliders = LiveColliders();
			List<Rigidbody> bodies = new List<Rigidbody>();
			ColliderShape[] shapes = new ColliderShape[colliders.Count];
			bool[] shaped = new bool[colliders.Count];
			foreach (Collider c in colliders)
				bodies.Add(c.attachedRigidbody);
			List<Contact> now = new List<Contact>();
			// A pair needs a body on one side: each body's colliders are paired with every other collider once.
			for (int i = 0; i < colliders.Count; i++)
				for (int k = 0; k < colliders.Count; k++)
				{
					if (k == i || bodies[i] == null || (bodies[k] != null && k < i))
						continue;
					Collider a = colliders[i], b = colliders[k];
					Rigidbody ra = bodies[i], rb = bodies[k];
					if (ra == rb || ignoredLayers[a.gameObject.layer, b.gameObject.layer])
						continue;
					if (!shaped[i])
					{
						shapes[i] = a.WorldShape();
						shaped[i] = true;
					}
					if (!shaped[k])
					{
						shapes[k] = b.WorldShape();
						shaped[k] = true;
					}
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && ((ra == null || ra.isKinematic) && (rb == null || rb.isKinematic) || Joined(ra, rb, joints)))
						continue;
					Vector3 normal, point;
					float depth;
					if (!shapes[i].BoundsOverlap(shapes[k]) || !ColliderShape.Overlap(shapes[i], shapes[k], out normal, out depth, out point))
						continue;
					Contact contact = new Contact { a = a, b = b, trigger = trigger, normal = normal, point = point };
					if (!trigger)
					{
						contact.relativeVelocity = Velocity(ra) - Velocity(rb);
						Resolve(a, b, ra, rb, normal, depth);
					}
					now.Add(contact);
				}

			Dictionary<(int, int, bool), Contact> before = new Dictionary<(int, int, bool), Contact>();
			foreach (Contact c in touching)
				before[c.Key] = c;
			List<Contact> previous = touching;
			touching = now;
			foreach (Contact c in now)
			{
				bool stays = before.Remove(c.Key);
				Dispatch(c, c.trigger ? (stays ? "OnTriggerStay" : "OnTriggerEnter") : (stays ? "OnCollisionStay" : "OnCollisionEnter"));
			}
			foreach (Contact c in previous)
				if (before.ContainsKey(c.Key) && Live(c.a) && Live(c.b))
					Dispatch(c, c.trigger ? "OnTriggerExit" : "OnCollisionExit");
		}

		static bool Live(Collider c)
		{
			return c != null && c.enabled && c.gameObject.activeInHierarchy;
		}

		static Vector3 Velocity(Rigidbody body)
		{
			return body == null ? Vector3.zero : body.velocity;
		}

		static bool Joined(Rigidbody ra, Rigidbody rb, List<Joint> joints)
		{
			foreach (Joint j in joints)
			{
				Rigidbody own = j.GetComponent<Rigidbody>();
				if ((own == ra && j.connectedBody == rb) || (own == rb && j.connectedBody == ra))
					return true;
			}
			return false;
		}

		static float Bounciness(Collider c)
		{
			return c.surface == null ? 0f : c.surface.bounciness;
		}

		static float Friction(Collider c)
		{
			return c.surface == null ? 0.6f : c.surface.dynamicFriction;
		}

		// Pushes a (normal points from b to a) and b apart by inverse mass, then removes the closing
		// speed (bouncing by the average bounciness above the engine's 2 m/s threshold) and slows
		// the sliding speed by the average friction.
		static void Resolve(Collider a, Collider b, Rigidbody ra, Rigidbody rb, Vector3 normal, float depth)
		{
			float wa = ra == null ? 0f : ra.inverseMass, wb = rb == null ? 0f : rb.inverseMass;
			float total = wa + wb;
			if (total == 0f)
				return;
			if (wa > 0f)
				ra.transform.position += ra.FreezeLinear(normal * (depth * wa / total));
			if (wb > 0f)
				rb.transform.position -= rb.FreezeLinear(normal * (depth * wb / total));
			Vector3 va = Velocity(ra), vb = Velocity(rb);
			Vector3 relative = va - vb;
			float closing = Vector3.Dot(relative, normal);
			if (closing >= 0f)
				return;
			float bounce = -closing < BounceThreshold ? 0f : (Bounciness(a) + Bounciness(b)) * 0.5f;
			float j = -(1f + bounce) * closing / total;
			Vector3 change = normal * j;
			Vector3 sliding = relative - normal * closing;
			float slide = sliding.magnitude;
			if (slide > 1e-6f)
			{
				float jt = System.Math.Min(slide / total, (Friction(a) + Friction(b)) * 0.5f * j);
				change -= sliding / slide * jt;
			}
			if (wa > 0f)
				ra.velocity = ra.FreezeLinear(va + change * wa);
			if (wb > 0f)
				rb.velocity = rb.FreezeLinear(vb - change * wb);
		}

		static void Dispatch(Contact c, string message)
		{
			bool exit = message.EndsWith("Exit");
			Deliver(c.a, c.b, c, 1f, message, exit);
			Deliver(c.b, c.a, c, -1f, message, exit);
		}

		// Sends the message to self's object and, when its Rigidbody sits on another object, to that one too.
		static void Deliver(Collider self, Collider other, Contact c, float sign, string message, bool exit)
		{
			if (self == null || other == null)
				return;
			object arg = other;
			if (!c.trigger)
			{
				Collision collision = new Collision
				{
					otherCollider = other,
					otherBody = other.attachedRigidbody,
					velocity = exit ? Vector3.zero : c.relativeVelocity * -sign,
					contactPoints = exit ? new ContactPoint[0] : new[] { new ContactPoint { contactPoint = c.point, contactNormal = c.normal * sign, ownCollider = self, other = other } }
				};
				arg = collision;
			}
			GameObject target = self.gameObject;
			Rigidbody body = self.attachedRigidbody;
			Send(target, message, arg);
			if (body != null && body.gameObject != target)
				Send(body.gameObject, message, arg);
		}

		static void Send(GameObject go, string message, object arg)
		{
			if (go != null && go.activeInHierarchy)
				go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
