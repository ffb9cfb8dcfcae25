// Stand-in for the engine's FixedJoint: holds its body at a fixed place and turn relative to connectedBody.
namespace UnityEngine
{
	public class FixedJoint : Joint
	{
		internal override bool keepsRotation
		{
			get { return true; }
		}
	}
}
