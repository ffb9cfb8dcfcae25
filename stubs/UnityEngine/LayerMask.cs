// Stand-in for the engine's LayerMask: a bit per layer, interchangeable with int.
namespace UnityEngine
{
	public struct LayerMask
	{
		int mask;

		public static implicit operator int(LayerMask m)
		{
			return m.mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask m;
			m.mask = intVal;
			return m;
		}
	}
}
