// Stand-in for the engine's BoxCollider: a box of the given local size, turned and scaled with its object.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override ColliderShape WorldShape()
		{
			Vector3 s = transform.lossyScale;
			Vector3 half = new Vector3(System.Math.Abs(s.x) * size.x, System.Math.Abs(s.y) * size.y, System.Math.Abs(s.z) * size.z) * 0.5f;
			return ColliderShape.Box(transform.TransformPoint(center), transform.rotation, half);
		}
	}
}
