// Stand-in for the engine's UnityEngine.Object: names, instance ids, Instantiate, Destroy and the
// "destroyed object equals null" rule the scripts rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextInstanceID;
		readonly int instanceID = ++nextInstanceID;
		internal bool isDestroyed;
		string objectName = "";

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public int GetInstanceID()
		{
			return instanceID;
		}

		public override string ToString()
		{
			// Unity prints the namespace-qualified type, as in "Cube (UnityEngine.GameObject)";
			// this gives only the short type name.
			return name + " (" + GetType().Name + ")";
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.isDestroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (other != null && o == null && !(other is Object))
				return false;
			return this == o;
		}

		public override int GetHashCode()
		{
			return instanceID;
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, null, null, null);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Clone(original, null, null, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Cloner.Clone(original, position, rotation, null);
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj))
				return;
			Engine.ScheduleDestroy(obj, t);
		}

		/// <summary>
		/// Empty here; Unity moves the object into a scene that survives scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in FindObjectsOfType(type))
				return o;
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (Object o in FindObjectsOfType(typeof(T)))
				found.Add((T)o);
			return found.ToArray();
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				if (type == typeof(GameObject))
					found.Add(go);
				else
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c) && !c.isDestroyed)
							found.Add(c);
			}
			return found.ToArray();
		}
	}
}
