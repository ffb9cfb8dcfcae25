// Stand-in for the engine's Collision: what OnCollisionEnter/Stay/Exit receive about the other object.
namespace UnityEngine
{
	public class Collision
	{
		internal Collider otherCollider;
		internal Rigidbody otherBody;
		internal Vector3 velocity;
		internal ContactPoint[] contactPoints;

		public Collider collider
		{
			get { return otherCollider; }
		}

		// As in the engine, the other Rigidbody's object when it has one, else the other collider's.
		public GameObject gameObject
		{
			get { return otherBody != null ? otherBody.gameObject : otherCollider.gameObject; }
		}

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public Vector3 relativeVelocity
		{
			get { return velocity; }
		}

		public ContactPoint[] contacts
		{
			get { return contactPoints; }
		}
	}
}
