// Stand-in for the Unity engine (UnityEngine): GameObject, a named, tagged node carrying
// components. Made inside UnityHost.AssetScope() it is an asset (a prefab): out of the scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		internal string m_tag = "Untagged";
		internal int m_layer;
		internal bool m_isAsset;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			m_name = name;
			m_isAsset = UnityHost.InAssetScope;
			m_transform = new Transform();
			Attach(m_transform);
			UnityHost.Register(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		// An empty shell for the cloner: no Transform, not registered.
		internal GameObject(string name, bool isAsset)
		{
			m_name = name;
			m_isAsset = isAsset;
		}

		internal bool IsLive { get { return !m_isAsset && IsAlive; } }

		public Transform transform { get { return m_transform; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (!m_activeSelf || m_destroyed)
					return false;
				Transform parent = m_transform != null ? m_transform.m_parent : null;
				return parent == null || parent.m_gameObject.activeInHierarchy;
			}
		}

		public string tag
		{
			get { return m_tag; }
			// Any string is accepted here; Unity throws when the tag is not defined in the tag
			// list.
			set { m_tag = value; }
		}

		public int layer
		{
			get { return m_layer; }
			// Any int is kept here; Unity accepts only layers 0 to 31 and logs an error otherwise.
			set { m_layer = value; }
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value)
				return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			bool now = activeInHierarchy;
			if (was != now)
				UnityHost.ActiveChanged(this, now);
		}

		// ---- Components

		internal void Attach(Component c)
		{
			c.m_gameObject = this;
			m_components.Add(c);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				if (componentType.IsInstanceOfType(m_transform))
					return m_transform;
				ReplaceTransform((Transform)Activator.CreateInstance(componentType, true));
				return m_transform;
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && IsLive && activeInHierarchy)
				UnityHost.AwakeAndEnable(mb);
			return c;
		}

		// AddComponent<RectTransform> puts a RectTransform in the Transform's place, as Unity does.
		private void ReplaceTransform(Transform t)
		{
			Transform old = m_transform;
			t.m_gameObject = this;
			t.m_localPosition = old.m_localPosition;
			t.m_localRotation = old.m_localRotation;
			t.m_localScale = old.m_localScale;
			t.m_parent = old.m_parent;
			if (t.m_parent != null)
				t.m_parent.m_children[t.m_parent.m_children.IndexOf(old)] = t;
			t.m_children = old.m_children;
			foreach (Transform child in t.m_children)
				child.m_parent = t;
			m_components[m_components.IndexOf(old)] = t;
			m_transform = t;
			old.m_children = new List<Transform>();
			old.m_parent = null;
			old.m_destroyed = true;
		}

		public T GetComponent<T>()
		{
			object c = GetComponent(typeof(T));
			return c == null ? default(T) : (T)c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
			{
				if (type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in m_components)
			{
				if (c.GetType().Name == type || c.GetType().FullName == type)
					return c;
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			Collect(typeof(T), list, false, false);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			// Without includeInactive, this object's own components are still searched when it is
			// inactive; Unity's GetComponentInChildren returns a component only from an active
			// object.
			Collect(typeof(T), list, true, includeInactive, true);
			return list.Count > 0 ? list[0] : default(T);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive = false)
		{
			List<Component> list = new List<Component>();
			Collect(type, list, true, includeInactive, true);
			return list.Count > 0 ? list[0] : null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			Collect(typeof(T), list, true, includeInactive);
			return list.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			T[] all = GetComponentsInParent<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			for (Transform t = m_transform; t != null; t = t.m_parent)
			{
				if (includeInactive || t.m_gameObject.activeInHierarchy)
					t.m_gameObject.Collect(typeof(T), list, false, true);
			}
			return list.ToArray();
		}

		// Depth first: this object's components (always searched), then each child's (left out
		// when not active in the hierarchy, unless includeInactive).
		private bool Collect<T>(Type type, List<T> into, bool children, bool includeInactive, bool firstOnly = false)
		{
			foreach (Component c in m_components)
			{
				if (type.IsInstanceOfType(c))
				{
					into.Add((T)(object)c);
					if (firstOnly)
						return true;
				}
			}
			if (children)
			{
				foreach (Transform child in m_transform.m_children.ToArray())
				{
					if (!includeInactive && !child.m_gameObject.activeInHierarchy)
						continue;
					if (child.m_gameObject.Collect(type, into, true, includeInactive, firstOnly) && firstOnly)
						return true;
				}
			}
			return false;
		}

		// ---- Messages: every MonoBehaviour of this object that has the method (private too,
		// zero or one parameter).

		public void SendMessage(string methodName)
		{
			Messages.Send(this, methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			Messages.Send(this, methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			Messages.Send(this, methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Messages.Send(this, methodName, value, options);
		}

		// ---- Scene queries (active scene objects only)

		// A plain name, or a path "a/b" (each part the name of the parent of the next; a leading
		// '/' asks for a root).
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			bool fromRoot = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in UnityHost.SceneObjects())
			{
				if (!go.activeInHierarchy || go.m_name != parts[parts.Length - 1])
					continue;
				Transform t = go.m_transform;
				bool match = true;
				for (int i = parts.Length - 2; i >= 0 && match; --i)
				{
					t = t.m_parent;
					match = t != null && t.m_gameObject.m_name == parts[i];
				}
				if (match && (!fromRoot || t.m_parent == null))
					return go;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined gives an empty result here, and null from
			// FindGameObjectWithTag, unlike Unity, which throws.
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in UnityHost.SceneObjects())
			{
				if (go.activeInHierarchy && go.m_tag == tag)
					list.Add(go);
			}
			return list.ToArray();
		}
	}
}
