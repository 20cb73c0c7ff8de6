// Stand-in for the Unity engine (UnityEngine): what Object.Instantiate copies.
// A GameObject (or a Component's GameObject) is deep-cloned: new objects for the whole hierarchy,
// every component made anew (its constructor runs) and then copied field by field, private and
// inherited fields included: references into the copied hierarchy point to the copies, references
// to outside objects are kept, arrays and List<T> are new, [Serializable] plain classes are copied
// by value; other references (dictionaries, delegates, runtime objects) are not copied and keep
// the new component's own value, as Unity's serializer leaves them. The root is named
// name + "(Clone)"; Awake/OnEnable run on the copies when active (not for assets).
// Any other Object is a member-wise copy with its own arrays and collections (Texture2D pixels).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		private static readonly object NotCopied = new object();
		private static Dictionary<Type, List<FieldInfo>> s_fields = new Dictionary<Type, List<FieldInfo>>();

		internal static Object Instantiate(Object original, Transform parent, bool worldSpace, bool hasPose, Vector3 position, Quaternion rotation)
		{
			if (ReferenceEquals(original, null) || !original.IsAlive)
				throw new ArgumentException("The Object you want to instantiate is null.");

			GameObject srcRoot = original as GameObject;
			if (srcRoot == null && original is Component)
				srcRoot = ((Component)original).m_gameObject;
			if (srcRoot == null)
				return CopyObject(original);

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			bool asset = UnityHost.InAssetScope;
			List<GameObject> made = new List<GameObject>();
			GameObject root = Shell(srcRoot, asset, map, made);
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
			{
				if (pair.Key is Component)
					CopyFields(pair.Key, pair.Value, map);
			}
			root.m_name = srcRoot.m_name + "(Clone)";

			Transform rt = root.m_transform, st = srcRoot.m_transform;
			if (parent != null)
			{
				rt.m_parent = parent;
				parent.m_children.Add(rt);
			}
			if (hasPose)
			{
				rt.position = position;
				rt.rotation = rotation;
			}
			else if (parent == null || worldSpace)
			{
				rt.position = st.position;
				rt.rotation = st.rotation;
			}

			foreach (GameObject go in made)
				UnityHost.Register(go);
			if (root.IsLive && root.activeInHierarchy)
				UnityHost.Activate(root);
			return (Object)map[original];
		}

		// New GameObjects and components for the hierarchy, not yet in the scene.
		private static GameObject Shell(GameObject src, bool asset, Dictionary<object, object> map, List<GameObject> made)
		{
			GameObject go = new GameObject(src.m_name, asset);
			go.m_tag = src.m_tag;
			go.m_layer = src.m_layer;
			go.m_activeSelf = src.m_activeSelf;
			map[src] = go;
			made.Add(go);
			foreach (Component c in src.m_components)
			{
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				map[c] = copy;
				Transform t = c as Transform;
				if (t != null)
				{
					Transform tc = (Transform)copy;
					tc.m_localPosition = t.m_localPosition;
					tc.m_localRotation = t.m_localRotation;
					tc.m_localScale = t.m_localScale;
					go.m_transform = tc;
				}
			}
			foreach (Transform child in src.m_transform.m_children)
			{
				Transform ct = Shell(child.m_gameObject, asset, map, made).m_transform;
				ct.m_parent = go.m_transform;
				go.m_transform.m_children.Add(ct);
			}
			return go;
		}

		// The fields the cloner copies: all instance fields of the classes below Component, but not
		// the engine's own bookkeeping (Object, Component, MonoBehaviour, Transform).
		private static List<FieldInfo> Fields(Type type)
		{
			List<FieldInfo> list;
			if (s_fields.TryGetValue(type, out list))
				return list;
			list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour) || t == typeof(Transform))
					continue;
				foreach (FieldInfo f in t.GetFields(Declared))
				{
					if (!f.IsLiteral)
						list.Add(f);
				}
			}
			s_fields[type] = list;
			return list;
		}

		private static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			List<FieldInfo> fields = src is Component ? Fields(src.GetType()) : PlainFields(src.GetType());
			foreach (FieldInfo f in fields)
			{
				object v = Copy(f.GetValue(src), map, 0);
				if (v != NotCopied)
					f.SetValue(dst, v);
			}
		}

		private static List<FieldInfo> PlainFields(Type type)
		{
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				list.AddRange(t.GetFields(Declared));
			return list;
		}

		private static object Copy(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null)
				return null;
			Object o = v as Object;
			if (!ReferenceEquals(o, null))
			{
				object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = v.GetType();
			if (t.IsValueType || v is string)
				return v;
			if (t.IsArray && t.GetArrayRank() == 1)
			{
				Array src = (Array)v;
				Array array = Array.CreateInstance(t.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; ++i)
				{
					object item = Copy(src.GetValue(i), map, depth + 1);
					array.SetValue(item == NotCopied ? src.GetValue(i) : item, i);
				}
				return array;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v)
				{
					object item = Copy(e, map, depth + 1);
					list.Add(item == NotCopied ? e : item);
				}
				return list;
			}
			if (depth < 10 && IsPlainSerializable(t))
			{
				if (map.ContainsKey(v))
					return map[v];
				object copy = t.GetConstructor(Declared, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
				map[v] = copy;
				foreach (FieldInfo f in PlainFields(t))
				{
					object fv = Copy(f.GetValue(v), map, depth + 1);
					f.SetValue(copy, fv == NotCopied ? f.GetValue(v) : fv);
				}
				return copy;
			}
			return NotCopied;
		}

		// A [Serializable] class of the game's own (not a system collection, not generic).
		private static bool IsPlainSerializable(Type t)
		{
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType
				&& t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
		}

		private static readonly HashSet<Type> s_copiedCollections = new HashSet<Type> { typeof(List<>), typeof(Dictionary<,>), typeof(HashSet<>) };

		// Any other Object: a member-wise copy with its own arrays, lists, dictionaries and sets.
		private static Object CopyObject(Object original)
		{
			Object copy = original.MemberwiseCopy();
			foreach (FieldInfo f in PlainFields(copy.GetType()))
			{
				object v = f.GetValue(copy);
				if (v is Array)
					f.SetValue(copy, ((Array)v).Clone());
				else if (v != null && v.GetType().IsGenericType && s_copiedCollections.Contains(v.GetType().GetGenericTypeDefinition()))
					f.SetValue(copy, Activator.CreateInstance(v.GetType(), v));
			}
			copy.m_name = original.m_name + "(Clone)";
			return copy;
		}
	}
}
