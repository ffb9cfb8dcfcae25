// Part of the engine stand-in: builds a prefab (an inactive asset hierarchy) from its plain data file.
// { "name", "layer", "tag", "active", "position", "rotation" (euler), "scale",
//   "components": [ { "type", "enabled", "fields": { name: value } } ], "children": [ ... ] }
// A field value is a number, string, bool, enum name, array ([x,y,z] for vectors, euler angles for a
// Quaternion, [r,g,b,a] for a Color), { "ref": "path/inside/prefab" }, { "prefab": "Resources/path" },
// { "asset": "name" } (a blank placeholder of the field's type), or an object of a serializable class.
// A child { "include": "Resources/path" } is that prefab's whole object, built in place (refs inside it
// are from its own root); a "position" beside it places it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class PrefabData
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		public static GameObject Build(string json, string path)
		{
			using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
			{
				List<Pending> pending = new List<Pending>();
				GameObject root = BuildObject(doc.RootElement, null, null, pending, path);
				foreach (Pending p in pending)
					foreach (JsonProperty field in p.fields.EnumerateObject())
						SetMember(p.component, field.Name, field.Value, p.root, path);
				return root;
			}
		}

		class Pending
		{
			public Component component;
			public JsonElement fields;
			public GameObject root;
		}

		static GameObject BuildObject(JsonElement e, GameObject parent, GameObject root, List<Pending> pending, string path)
		{
			JsonElement v;
			if (e.TryGetProperty("include", out v))
			{
				string included = v.GetString();
				JsonDocument doc = JsonDocument.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(Resources.root, included + ".json")), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
				GameObject built = BuildObject(doc.RootElement, parent, null, pending, included);
				JsonElement at;
				if (e.TryGetProperty("position", out at))
					built.transform.localPosition = (Vector3)Convert(at, typeof(Vector3), null, path);
				return built;
			}
			GameObject go = new GameObject(e.TryGetProperty("name", out v) ? v.GetString() : "GameObject", true);
			if (parent != null)
				go.transform.SetParent(parent.transform, false);
			if (root == null)
				root = go;
			if (e.TryGetProperty("layer", out v))
				go.layer = v.GetInt32();
			if (e.TryGetProperty("tag", out v))
				go.tag = v.GetString();
			if (e.TryGetProperty("active", out v) && !v.GetBoolean())
				go.SetActive(false);
			if (e.TryGetProperty("position", out v))
				go.transform.localPosition = (Vector3)Convert(v, typeof(Vector3), null, path);
			if (e.TryGetProperty("rotation", out v))
				go.transform.localRotation = (Quaternion)Convert(v, typeof(Quaternion), null, path);
			if (e.TryGetProperty("scale", out v))
				go.transform.localScale = (Vector3)Convert(v, typeof(Vector3), null, path);
			if (e.TryGetProperty("components", out v))
				foreach (JsonElement ce in v.EnumerateArray())
				{
					string typeName = ce.GetProperty("type").GetString();
					Type type = FindType(typeName);
					if (type == null)
						throw new Exception(path + ": no component type " + typeName);
					Component c = type == typeof(Transform) ? go.transform : (Component)Activator.CreateInstance(type, true);
					if (c != go.transform)
						go.AttachBuilt(c);
					JsonElement en;
					if (ce.TryGetProperty("enabled", out en) && c is Behaviour)
						((Behaviour)c).enabled = en.GetBoolean();
					if (ce.TryGetProperty("fields", out en))
						pending.Add(new Pending { component = c, fields = en, root = root });
				}
			if (e.TryGetProperty("children", out v))
				foreach (JsonElement child in v.EnumerateArray())
					BuildObject(child, go, root, pending, path);
			return go;
		}

		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		public static Type FindType(string name)
		{
			Type found;
			if (types.TryGetValue(name, out found))
				return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				found = a.GetType("UnityEngine." + name) ?? a.GetType(name);
				if (found != null)
					break;
			}
			types[name] = found;
			return found;
		}

		/// <summary>
		/// Any field of that name, public or private, or any writable property is set, serializable
		/// or not; Unity's serializer fills only public or [SerializeField] fields and calls no
		/// property setters.
		/// </summary>
		static void SetMember(object target, string name, JsonElement value, GameObject root, string path)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, Flags | BindingFlags.DeclaredOnly);
				if (f != null)
				{
					f.SetValue(target, Convert(value, f.FieldType, root, path));
					return;
				}
				PropertyInfo p = t.GetProperty(name, Flags | BindingFlags.DeclaredOnly);
				if (p != null && p.CanWrite)
				{
					p.SetValue(target, Convert(value, p.PropertyType, root, path));
					return;
				}
			}
			throw new Exception(path + ": " + target.GetType().Name + " has no field " + name);
		}

		static float F(JsonElement a, int i)
		{
			return a.GetArrayLength() > i ? (float)a[i].GetDouble() : 0f;
		}

		static object Convert(JsonElement v, Type type, GameObject root, string path)
		{
			if (v.ValueKind == JsonValueKind.Null)
				return null;
			if (type == typeof(string))
				return v.GetString();
			if (type == typeof(bool))
				return v.GetBoolean();
			if (type.IsEnum)
				return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString()) : Enum.ToObject(type, v.GetInt32());
			if (type.IsPrimitive)
				return System.Convert.ChangeType(v.GetDouble(), type);
			if (type == typeof(Vector3))
				return new Vector3(F(v, 0), F(v, 1), F(v, 2));
			if (type == typeof(Vector2))
				return new Vector2(F(v, 0), F(v, 1));
			if (type == typeof(Vector4))
				return new Vector4(F(v, 0), F(v, 1), F(v, 2), F(v, 3));
			if (type == typeof(Quaternion))
				return Quaternion.Euler(F(v, 0), F(v, 1), F(v, 2));
			if (type == typeof(Color))
				return new Color(F(v, 0), F(v, 1), F(v, 2), v.GetArrayLength() > 3 ? F(v, 3) : 1f);
			if (type == typeof(Rect))
				return new Rect(F(v, 0), F(v, 1), F(v, 2), F(v, 3));
			if (type.IsArray)
			{
				Type et = type.GetElementType();
				Array arr = Array.CreateInstance(et, v.GetArrayLength());
				for (int i = 0; i < arr.Length; i++)
					arr.SetValue(Convert(v[i], et, root, path), i);
				return arr;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (JsonElement item in v.EnumerateArray())
					list.Add(Convert(item, type.GetGenericArguments()[0], root, path));
				return list;
			}
			JsonElement x;
			if (typeof(Object).IsAssignableFrom(type))
			{
				GameObject go = null;
				if (v.TryGetProperty("ref", out x))
				{
					string p = x.GetString();
					Transform t = p == "" ? root.transform : root.transform.Find(p);
					if (t == null)
						throw new Exception(path + ": no object " + p);
					go = t.gameObject;
				}
				else if (v.TryGetProperty("prefab", out x))
				{
					go = Resources.Load(x.GetString()) as GameObject;
					if (go == null)
						throw new Exception(path + ": no prefab " + x.GetString());
				}
				else if (v.TryGetProperty("asset", out x))
				{
					Object asset = (Object)Activator.CreateInstance(type, true);
					asset.name = x.GetString();
					return asset;
				}
				if (go == null || type == typeof(GameObject) || type == typeof(Object))
					return go;
				Component c = go.GetComponent(type);
				if (c == null)
					throw new Exception(path + ": " + go.name + " has no " + type.Name);
				return c;
			}
			object obj = Activator.CreateInstance(type, true);
			foreach (JsonProperty field in v.EnumerateObject())
				SetMember(obj, field.Name, field.Value, root, path);
			return obj;
		}
	}
}
