// Stand-in for the engine's Texture: an image's size.
namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width
		{
			get { return 0; }
		}

		public virtual int height
		{
			get { return 0; }
		}
	}
}
