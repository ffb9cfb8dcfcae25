// Stand-in for the engine's CapsuleCollider: a capsule along local X, Y or Z (direction 0, 1, 2).
namespace UnityEngine
{
	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		internal override ColliderShape WorldShape()
		{
			Vector3 s = transform.lossyScale;
			Vector3 axis = direction == 0 ? Vector3.right : direction == 1 ? Vector3.up : Vector3.forward;
			float along = System.Math.Abs(direction == 0 ? s.x : direction == 1 ? s.y : s.z);
			float across = direction == 0 ? MaxAbs(s.y, s.z) : direction == 1 ? MaxAbs(s.x, s.z) : MaxAbs(s.x, s.y);
			float r = radius * across;
			float half = System.Math.Max(0f, height * along * 0.5f - r);
			Vector3 c = transform.TransformPoint(center);
			Vector3 a = transform.rotation * axis * half;
			return ColliderShape.Capsule(c - a, c + a, r);
		}
	}
}
