// Stand-in for the engine's ContactPoint: where two colliders touch; the normal points towards thisCollider.
namespace UnityEngine
{
	public struct ContactPoint
	{
		internal Vector3 contactPoint;
		internal Vector3 contactNormal;
		internal Collider ownCollider;
		internal Collider other;

		public Vector3 point
		{
			get { return contactPoint; }
		}

		public Vector3 normal
		{
			get { return contactNormal; }
		}

		public Collider thisCollider
		{
			get { return ownCollider; }
		}

		public Collider otherCollider
		{
			get { return other; }
		}
	}
}
