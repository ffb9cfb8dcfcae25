// Stand-in for the engine's Renderer: draws nothing; keeps whether it is shown and its material.
namespace UnityEngine
{
	public class Renderer : Component
	{
		bool rendererEnabled = true;
		Material ownMaterial;
		int materialOwnerID;

		public bool enabled
		{
			get { return rendererEnabled; }
			set { rendererEnabled = value; }
		}

		// As in the engine, reading it gives this renderer its own copy of a shared material.
		public Material material
		{
			get
			{
				if (ownMaterial == null)
					ownMaterial = new Material();
				else if (materialOwnerID != GetInstanceID())
					ownMaterial = new Material(ownMaterial);
				materialOwnerID = GetInstanceID();
				return ownMaterial;
			}
			set
			{
				ownMaterial = value;
				materialOwnerID = GetInstanceID();
			}
		}
	}
}
