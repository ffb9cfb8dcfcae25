// Stand-in for the engine's Texture2D: pixels kept in memory, bottom row first; coordinates outside
// the image wrap around, as with the engine's default repeat mode. A blank one is 64 x 64 opaque white.
namespace UnityEngine
{
	public class Texture2D : Texture
	{
		int texWidth, texHeight;
		Color[] pixels;

		Texture2D() : this(64, 64)
		{
		}

		public Texture2D(int width, int height)
		{
			texWidth = width;
			texHeight = height;
			pixels = new Color[width * height];
			for (int i = 0; i < pixels.Length; i++)
				pixels[i] = Color.white;
		}

		public override int width
		{
			get { return texWidth; }
		}

		public override int height
		{
			get { return texHeight; }
		}

		public Color[] GetPixels()
		{
			return (Color[])pixels.Clone();
		}

		public void SetPixels(Color[] colors)
		{
			colors.CopyTo(pixels, 0);
		}

		public void SetPixel(int x, int y, Color color)
		{
			x = ((x % texWidth) + texWidth) % texWidth;
			y = ((y % texHeight) + texHeight) % texHeight;
			pixels[y * texWidth + x] = color;
		}

		public void Apply()
		{
		}
	}
}
