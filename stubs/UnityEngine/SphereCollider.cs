// Stand-in for the engine's SphereCollider: a sphere scaled by the largest axis of its object's scale.
namespace UnityEngine
{
	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override ColliderShape WorldShape()
		{
			Vector3 s = transform.lossyScale;
			Vector3 c = transform.TransformPoint(center);
			return ColliderShape.Capsule(c, c, radius * MaxAbs(MaxAbs(s.x, s.y), s.z));
		}
	}
}
