// Stand-in for the engine's RaycastHit: what a Physics.Raycast found.
namespace UnityEngine
{
	public struct RaycastHit
	{
		internal float hitDistance;
		internal Collider hitCollider;

		public Collider collider
		{
			get { return hitCollider; }
		}
	}
}
