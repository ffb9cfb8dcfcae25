// Stand-in for the engine's HingeJoint: holds its body's anchor to connectedBody and lets it turn.
namespace UnityEngine
{
	public class HingeJoint : Joint
	{
	}
}
