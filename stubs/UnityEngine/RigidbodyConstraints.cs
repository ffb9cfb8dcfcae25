// Stand-in for the engine's RigidbodyConstraints: axes a Rigidbody may not move or turn on.
namespace UnityEngine
{
	public enum RigidbodyConstraints
	{
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezeRotation = 112,
		FreezeAll = 126
	}
}
