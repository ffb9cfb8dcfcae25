// Stand-in for the engine's ConfigurableJointMotion: whether a joint axis is locked, limited or free.
namespace UnityEngine
{
	public enum ConfigurableJointMotion
	{
		Locked = 0,
		Limited = 1,
		Free = 2
	}
}
