// Stand-in for the engine's ForceMode: how Rigidbody.AddForce applies its vector.
namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Acceleration = 5,
		Impulse = 1,
		VelocityChange = 2
	}
}
