// Stand-in for the Unity engine's Transform: parent, local and world position, rotation, scale.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform m_parent;
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return m_parent; } set { SetParent(value); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		/// <summary>
		/// Local position, rotation and scale are kept, so the world position can change; Unity's
		/// SetParent(parent) keeps the world position by default.
		/// </summary>
		public void SetParent(Transform parent)
		{
			bool wasActive = gameObject != null && gameObject.activeInHierarchy;
			if (m_parent != null) m_parent.children.Remove(this);
			m_parent = parent;
			if (parent != null) parent.children.Add(this);
			if (gameObject == null) return;
			bool isActive = gameObject.activeInHierarchy;
			if (!wasActive && isActive) gameObject.Activate();
		}

		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.TransformPoint(localPosition); }
			set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation { get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localRotation * Vector3.Scale(localScale, p) + localPosition;
			return m_parent == null ? v : m_parent.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = (m_parent == null ? p : m_parent.InverseTransformPoint(p)) - localPosition;
			v = Quaternion.Inverse(localRotation) * v;
			return new Vector3(localScale.x != 0 ? v.x / localScale.x : 0, localScale.y != 0 ? v.y / localScale.y : 0, localScale.z != 0 ? v.z / localScale.z : 0);
		}

		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
	}
}
