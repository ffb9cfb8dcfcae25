// Part of the engine stand-in: Instantiate. Copies a whole hierarchy with its components; references
// that point inside the original point into the clone. Game scripts get their serialized fields
// copied (public or [SerializeField]), as the engine does; the stand-ins' own components all of theirs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	static class Cloner
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
		{
			Component asComponent = original as Component;
			GameObject source = asComponent != null ? asComponent.gameObject : original as GameObject;
			// Any other object is returned as the same instance, whereas the engine's Instantiate
			// also copies assets such as materials and ScriptableObjects.
			if (source == null)
				return original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyObject(source, map);
			foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map);
			copy.name = source.name + "(Clone)";
			if (parent != null)
				copy.transform.SetParent(parent, false);
			if (position.HasValue)
				copy.transform.position = position.Value;
			if (rotation.HasValue)
				copy.transform.rotation = rotation.Value;
			foreach (Object o in map.Values)
			{
				GameObject go = o as GameObject;
				if (go != null)
				{
					go.isAsset = false;
					Engine.Register(go);
				}
			}
			if (copy.activeInHierarchy)
				Engine.ActiveChanged(copy, true);
			return asComponent != null ? map[asComponent] : copy;
		}

		static GameObject CopyObject(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name, true);
			map[source] = go;
			map[source.transform] = go.transform;
			go.tag = source.tag;
			go.layer = source.layer;
			if (!source.activeSelf)
				go.SetActive(false);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.isDestroyed)
					continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				go.AttachBuilt(nc);
				if (c is Behaviour)
					((Behaviour)nc).enabled = ((Behaviour)c).enabled;
				map[c] = nc;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CopyObject(child.gameObject, map);
				childCopy.transform.parentTransform = go.transform;
				go.transform.children.Add(childCopy.transform);
			}
			return go;
		}

		static bool IsStandIn(Type t)
		{
			return t.Assembly == typeof(Object).Assembly;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Flags))
				{
					if (f.IsStatic || f.IsInitOnly || f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					if (!IsStandIn(t) && !((f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false)) || f.IsDefined(typeof(SerializeField), false)))
						continue;
					if (!IsStandIn(t) && !Serializable(f.FieldType))
						continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			// Arrays and lists nest freely here, so jagged arrays and lists of arrays count as
			// serialized and are copied. The engine serializes no nested containers and leaves
			// such fields as the constructor set them.
			if (t.IsArray)
				return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Serializable(t.GetGenericArguments()[0]);
			if (t.IsValueType && t.Namespace == "UnityEngine")
				return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsInterface && !t.IsGenericType;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			// A null field of a [Serializable] class stays null in the clone, whereas the engine
			// fills such a field with a new default instance.
			if (value == null)
				return null;
			Object o = value as Object;
			if (!ReferenceEquals(o, null))
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Array arr = value as Array;
			if (arr != null)
			{
				Array copy = (Array)arr.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(Remap(arr.GetValue(i), map), i);
				return copy;
			}
			Type t = value.GetType();
			if (value is IList && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value)
					copy.Add(Remap(item, map));
				return copy;
			}
			if (!t.IsValueType && t != typeof(string) && t.IsDefined(typeof(SerializableAttribute), false) && !(value is IEnumerable))
			{
				object copy = Activator.CreateInstance(t, true);
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}
	}
}
