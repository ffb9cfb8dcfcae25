// Stand-in for the engine's Rigidbody: a body that Physics.Simulate moves under gravity, forces and
// velocity; a kinematic one stays where scripts put it. Forces wait for the next physics step.
using System;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		public Vector3 velocity;
		public Vector3 angularVelocity;

		// The engine's default limit, in radians per second.
		const float MaxAngularVelocity = 7f;

		// Pending until the next step: forces and accelerations (per second) and instant changes.
		Vector3 force, acceleration, impulse, velocityChange;
		Vector3 torque, angularAcceleration, angularImpulse, angularVelocityChange;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
		{
			if (mode == ForceMode.Force)
				force += f;
			else if (mode == ForceMode.Acceleration)
				acceleration += f;
			else if (mode == ForceMode.Impulse)
				impulse += f;
			else
				velocityChange += f;
		}

		public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force)
		{
			AddForce(new Vector3(x, y, z), mode);
		}

		public void AddRelativeForce(Vector3 f, ForceMode mode = ForceMode.Force)
		{
			AddForce(transform.rotation * f, mode);
		}

		public void AddRelativeForce(float x, float y, float z, ForceMode mode = ForceMode.Force)
		{
			AddRelativeForce(new Vector3(x, y, z), mode);
		}

		public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force)
		{
			if (mode == ForceMode.Force)
				torque += t;
			else if (mode == ForceMode.Acceleration)
				angularAcceleration += t;
			else if (mode == ForceMode.Impulse)
				angularImpulse += t;
			else
				angularVelocityChange += t;
		}

		public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force)
		{
			AddTorque(new Vector3(x, y, z), mode);
		}

		// Pushes away from the explosion, falling off linearly to nothing at explosionRadius (a radius
		// of 0 gives full force at any distance). upwardsModifier lowers the centre used for the
		// direction only, which lifts the push.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 p = position;
			float distance = (p - explosionPosition).magnitude;
			if (explosionRadius > 0f && distance > explosionRadius)
				return;
			float amount = explosionRadius > 0f ? explosionForce * (1f - distance / explosionRadius) : explosionForce;
			Vector3 dir = (p - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
			AddForce(dir * amount, mode);
		}

		bool Frozen(RigidbodyConstraints c)
		{
			return (constraints & c) != 0;
		}

		Vector3 Freeze(Vector3 v, RigidbodyConstraints x, RigidbodyConstraints y, RigidbodyConstraints z)
		{
			return new Vector3(Frozen(x) ? 0f : v.x, Frozen(y) ? 0f : v.y, Frozen(z) ? 0f : v.z);
		}

		internal Vector3 FreezeLinear(Vector3 v)
		{
			return Freeze(v, RigidbodyConstraints.FreezePositionX, RigidbodyConstraints.FreezePositionY, RigidbodyConstraints.FreezePositionZ);
		}

		internal float inverseMass
		{
			get { return isKinematic || mass <= 0f ? 0f : 1f / mass; }
		}

		// A rough moment of inertia from the first collider on the body (a sphere of radius 0.5 without one).
		float Inertia()
		{
			Collider c = GetComponent<Collider>();
			float inertia = 0.1f * mass;
			if (c != null)
			{
				ColliderShape s = c.WorldShape();
				Vector3 e = s.max - s.min;
				inertia = s.isBox ? mass * e.sqrMagnitude / 18f : mass * 0.4f * s.radius * s.radius + mass * (s.p1 - s.p0).sqrMagnitude / 12f;
			}
			return Math.Max(inertia, 1e-4f);
		}

		internal void Integrate(float dt)
		{
			if (!isKinematic)
			{
				float inv = inverseMass;
				velocity += (force * inv + acceleration + (useGravity ? Physics.gravity : Vector3.zero)) * dt + impulse * inv + velocityChange;
				velocity *= Mathf.Clamp01(1f - drag * dt);
				velocity = FreezeLinear(velocity);
				transform.position += velocity * dt;

				float invInertia = 1f / Inertia();
				angularVelocity += (torque * invInertia + angularAcceleration) * dt + angularImpulse * invInertia + angularVelocityChange;
				angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
				if (angularVelocity.magnitude > MaxAngularVelocity)
					angularVelocity = angularVelocity.normalized * MaxAngularVelocity;
				angularVelocity = Freeze(angularVelocity, RigidbodyConstraints.FreezeRotationX, RigidbodyConstraints.FreezeRotationY, RigidbodyConstraints.FreezeRotationZ);
				float w = angularVelocity.magnitude;
				if (w > 0f)
					transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
			}
			force = acceleration = impulse = velocityChange = Vector3.zero;
			torque = angularAcceleration = angularImpulse = angularVelocityChange = Vector3.zero;
		}
	}
}
