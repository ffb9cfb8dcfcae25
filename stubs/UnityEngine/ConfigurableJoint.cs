// Stand-in for the engine's ConfigurableJoint: holds its body's anchor to connectedBody (linear axes
// locked, as in a ragdoll); the angular settings are kept as data.
namespace UnityEngine
{
	public class ConfigurableJoint : Joint
	{
		public ConfigurableJointMotion angularZMotion = ConfigurableJointMotion.Free;
	}
}
