// Stand-in for the engine's Collider: the shape part of a physics object (see Physics).
namespace UnityEngine
{
	public abstract class Collider : Component
	{
		bool colliderEnabled = true;
		PhysicMaterial ownMaterial;
		int materialOwnerID;

		public bool isTrigger;

		public bool enabled
		{
			get { return colliderEnabled; }
			set { colliderEnabled = value; }
		}

		// As in the engine, reading it gives this collider its own copy of a shared material.
		public PhysicMaterial material
		{
			get
			{
				if (ownMaterial == null)
					ownMaterial = new PhysicMaterial();
				else if (materialOwnerID != GetInstanceID())
					ownMaterial = new PhysicMaterial(ownMaterial);
				materialOwnerID = GetInstanceID();
				return ownMaterial;
			}
			set
			{
				ownMaterial = value;
				materialOwnerID = GetInstanceID();
			}
		}

		internal PhysicMaterial surface
		{
			get { return ownMaterial; }
		}

		// The Rigidbody on this object or the nearest parent that has one.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null)
						return body;
				}
				return null;
			}
		}

		internal abstract ColliderShape WorldShape();

		internal static float MaxAbs(float a, float b)
		{
			return System.Math.Max(System.Math.Abs(a), System.Math.Abs(b));
		}
	}
}
