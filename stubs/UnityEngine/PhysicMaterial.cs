// Stand-in for the engine's PhysicMaterial: bounciness and friction of a collider's surface.
namespace UnityEngine
{
	public class PhysicMaterial : Object
	{
		public float bounciness;
		public float dynamicFriction = 0.6f;

		public PhysicMaterial()
		{
		}

		internal PhysicMaterial(PhysicMaterial source)
		{
			name = source.name + " (Instance)";
			bounciness = source.bounciness;
			dynamicFriction = source.dynamicFriction;
		}
	}
}
