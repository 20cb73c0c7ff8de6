// Stand-in for the Unity engine (UnityEngine): Object, the base of everything the engine owns.
// Unity's "fake null": a destroyed object compares equal to null and is false as a bool.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private static int s_nextInstanceID = 1;

		internal int m_instanceID = s_nextInstanceID++;
		internal bool m_destroyed;
		internal string m_name = "";

		internal bool IsAlive { get { return !m_destroyed; } }

		// For Instantiate of a non-GameObject Object: a fresh identity.
		internal Object MemberwiseCopy()
		{
			Object copy = (Object)MemberwiseClone();
			copy.m_instanceID = s_nextInstanceID++;
			copy.m_destroyed = false;
			return copy;
		}

		public string name
		{
			get
			{
				Component c = this as Component;
				if (c != null)
					return c.m_gameObject != null ? c.m_gameObject.m_name : m_name;
				return m_name;
			}
			set
			{
				Component c = this as Component;
				if (c != null && c.m_gameObject != null)
					c.m_gameObject.m_name = value;
				else
					m_name = value;
			}
		}

		public int GetInstanceID()
		{
			return m_instanceID;
		}

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object))
				return false;
			return this == (Object)other;
		}

		public override int GetHashCode()
		{
			return m_instanceID;
		}

		public override string ToString()
		{
			return m_destroyed ? "null" : name + " (" + GetType().FullName + ")";
		}

		public static implicit operator bool(Object exists)
		{
			return !ReferenceEquals(exists, null) && exists.IsAlive;
		}

		/// <summary>
		/// Only m_destroyed makes an Object equal to null in this stub, unlike Unity, where an
		/// Object with no engine-side counterpart (such as a MonoBehaviour made with new) also
		/// compares equal to null.
		/// </summary>
		public static bool operator ==(Object x, Object y)
		{
			bool xNull = ReferenceEquals(x, null), yNull = ReferenceEquals(y, null);
			if (xNull && yNull)
				return true;
			if (yNull)
				return !x.IsAlive;
			if (xNull)
				return !y.IsAlive;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		// ---- Instantiate: a GameObject (or a Component's GameObject) is deep-cloned, any other
		// Object is a member-wise copy with its own arrays/lists (see Cloner).

		public static Object Instantiate(Object original)
		{
			return Cloner.Instantiate(original, null, false, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, null, false, true, position, rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			return Cloner.Instantiate(original, parent, false, true, position, rotation);
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			return Cloner.Instantiate(original, parent, false, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
		{
			return Cloner.Instantiate(original, parent, instantiateInWorldSpace, false, Vector3.zero, Quaternion.identity);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Instantiate((Object)original, parent);
		}

		// ---- Destroy: takes effect at the end of the frame (after t seconds of game time).

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (obj)
				UnityHost.ScheduleDestroy(obj, t);
		}

		public static void DestroyObject(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void DestroyObject(Object obj, float t)
		{
			Destroy(obj, t);
		}

		// ---- Find: components of the type on active scene objects.

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			Object[] all = FindObjectsOfType(typeof(T));
			T[] result = new T[all.Length];
			Array.Copy(all, result, all.Length);
			return result;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> result = new List<Object>();
			foreach (GameObject go in UnityHost.SceneObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					result.Add(go);
				foreach (Component c in go.m_components)
				{
					if (c.IsAlive && type.IsInstanceOfType(c))
						result.Add(c);
				}
			}
			return result.ToArray();
		}
	}
}
