// Stand-in for the Unity engine (UnityEngine): Transform, the parent/child hierarchy with local
// position, rotation and scale; world values are composed through the parents (T * R * S).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 m_localPosition = Vector3.zero;
		internal Quaternion m_localRotation = Quaternion.identity;
		internal Vector3 m_localScale = Vector3.one;
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();

		public Vector3 localPosition
		{
			get { return m_localPosition; }
			set { m_localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_localRotation; }
			set { m_localRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_localScale; }
			set { m_localScale = value; }
		}

		public Vector3 position
		{
			get { return m_parent != null ? m_parent.TransformPoint(m_localPosition) : m_localPosition; }
			set { m_localPosition = m_parent != null ? m_parent.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation
		{
			get { return m_parent != null ? m_parent.rotation * m_localRotation : m_localRotation; }
			set { m_localRotation = m_parent != null ? Quaternion.Inverse(m_parent.rotation) * value : value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		// Scale in the world (rotations of the parents left out, as Unity's approximation).
		public Vector3 lossyScale
		{
			get { return m_parent != null ? Vector3.Scale(m_parent.lossyScale, m_localScale) : m_localScale; }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, point);
			return m_parent != null ? m_parent.TransformPoint(p) : p;
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = m_parent != null ? m_parent.InverseTransformPoint(point) : point;
			p = Quaternion.Inverse(m_localRotation) * (p - m_localPosition);
			return new Vector3(Div(p.x, m_localScale.x), Div(p.y, m_localScale.y), Div(p.z, m_localScale.z));
		}

		private static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		// Relative to the object's own axes.
		public void Translate(Vector3 translation)
		{
			position = position + rotation * translation;
		}

		public void Rotate(Vector3 eulerAngles)
		{
			m_localRotation = m_localRotation * Quaternion.Euler(eulerAngles);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle));
		}

		// ---- Hierarchy

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value, true); }
		}

		public int childCount { get { return m_children.Count; } }

		public Transform GetChild(int index)
		{
			// An index out of range throws ArgumentOutOfRangeException from the list here; Unity
			// throws a UnityException instead.
			return m_children[index];
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, m_parent))
				return;
			// Transforms of prefab assets are not refused here; Unity does not allow reparenting a
			// transform that lives in a prefab asset and logs an error.
			for (Transform t = parent; t != null; t = t.m_parent)
			{
				if (ReferenceEquals(t, this))
				{
					Debug.LogError("SetParent: a transform can't be a child of itself or of its children.");
					return;
				}
			}
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool wasActive = m_gameObject.activeInHierarchy;

			if (m_parent != null)
				m_parent.m_children.Remove(this);
			m_parent = parent;
			if (parent != null)
				parent.m_children.Add(this);

			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = parent != null ? parent.lossyScale : Vector3.one;
				m_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			bool nowActive = m_gameObject.activeInHierarchy;
			if (wasActive != nowActive)
				UnityHost.ActiveChanged(m_gameObject, nowActive);
		}

		public void SetSiblingIndex(int index)
		{
			// A root transform is left in place here; in Unity it is moved among the scene's root
			// objects.
			if (m_parent == null)
				return;
			List<Transform> list = m_parent.m_children;
			list.Remove(this);
			list.Insert(index < 0 ? 0 : (index > list.Count ? list.Count : index), this);
		}

		// A child by name, or a path "a/b" of child names (inactive children included).
		public Transform Find(string name)
		{
			Transform cur = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0)
					continue;
				Transform next = null;
				foreach (Transform child in cur.m_children)
				{
					if (child.m_gameObject.m_name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
					return null;
				cur = next;
			}
			return cur;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public IEnumerator GetEnumerator()
		{
			return m_children.ToArray().GetEnumerator();
		}
	}
}
