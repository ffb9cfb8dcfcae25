// Stand-in for the engine's Material: keeps its colour and textures.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		/// <summary>
		/// Unity offers no parameterless Material constructor; it needs a shader or a source
		/// material.
		/// </summary>
		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name + " (Instance)";
			color = source.color;
			textures = new Dictionary<string, Texture>(source.textures);
		}

		public Texture mainTexture
		{
			get { Texture t; return textures.TryGetValue("_MainTex", out t) ? t : null; }
			set { SetTexture("_MainTex", value); }
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			textures[propertyName] = texture;
		}
	}
}
