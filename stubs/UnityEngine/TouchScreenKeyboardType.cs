// Stand-in for the engine's TouchScreenKeyboardType: the kind of on-screen keyboard to open.
namespace UnityEngine
{
	public enum TouchScreenKeyboardType
	{
		Default = 0
	}
}
