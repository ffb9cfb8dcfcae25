// Stand-in for the engine's Resources: reads the project's Resources/ folder. A text table is
// Resources/<path>.txt (a TextAsset), a prefab is Resources/<path>.json (plain data, see PrefabData).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static string rootFolder;

		// The Resources/ folder; found above the program's or the current folder (else where the build found it) unless the host sets it.
		public static string root
		{
			get
			{
				foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
					for (DirectoryInfo d = new DirectoryInfo(start); d != null && rootFolder == null; d = d.Parent)
						if (Directory.Exists(Path.Combine(d.FullName, "Resources")) && Directory.Exists(Path.Combine(d.FullName, "src")))
							rootFolder = Path.Combine(d.FullName, "Resources");
				if (rootFolder == null)
					foreach (System.Reflection.AssemblyMetadataAttribute a in typeof(Resources).Assembly.GetCustomAttributes(typeof(System.Reflection.AssemblyMetadataAttribute), false))
						if (a.Key == "ResourcesRoot")
							rootFolder = Path.GetFullPath(a.Value);
				return rootFolder;
			}
			set { rootFolder = value; }
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = Path.Combine(root, path);
			bool wantsText = systemTypeInstance == typeof(TextAsset);
			if (!wantsText && File.Exists(file + ".json"))
			{
				Object prefab;
				if (!loaded.TryGetValue(path, out prefab))
				{
					prefab = PrefabData.Build(File.ReadAllText(file + ".json"), path);
					loaded[path] = prefab;
				}
				return systemTypeInstance.IsInstanceOfType(prefab) ? prefab : null;
			}
			// Art is blank: a texture asked for by path is a blank placeholder named after its file.
			if (typeof(Texture).IsAssignableFrom(systemTypeInstance))
			{
				Object texture;
				if (!loaded.TryGetValue(path, out texture))
					loaded[path] = texture = new Texture { name = Path.GetFileName(path) };
				return texture;
			}
			if (File.Exists(file + ".txt") && (wantsText || systemTypeInstance == typeof(Object)))
			{
				TextAsset text = new TextAsset(File.ReadAllText(file + ".txt"));
				text.name = Path.GetFileName(path);
				return text;
			}
			return null;
		}

		internal static void UnloadAll()
		{
			loaded.Clear();
		}
	}

	public class TextAsset : Object
	{
		readonly string content;

		public TextAsset(string iText)
		{
			content = iText;
		}

		public string text
		{
			get { return content; }
		}
	}
}
