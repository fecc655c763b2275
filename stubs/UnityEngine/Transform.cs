// Part of the engine stand-in (a plain stand-in for Unity 4's engine, which is not rebuilt): UnityEngine.Transform.
// Local position/rotation/scale; world values are computed through the parents.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 m_vLocalPos;
		internal Quaternion m_qLocalRot = Quaternion.identity;
		internal Vector3 m_vLocalScale = Vector3.one;
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();

		static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		static float Inv(float f) { return f == 0f ? 0f : 1f / f; }
		static Vector3 Inv(Vector3 v) { return new Vector3(Inv(v.x), Inv(v.y), Inv(v.z)); }

		public Vector3 localPosition { get { return m_vLocalPos; } set { m_vLocalPos = value; } }
		public Quaternion localRotation { get { return m_qLocalRot; } set { m_qLocalRot = value; } }
		public Vector3 localScale { get { return m_vLocalScale; } set { m_vLocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_qLocalRot.eulerAngles; } set { m_qLocalRot = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return m_Parent == null ? m_vLocalPos : m_Parent.TransformPoint(m_vLocalPos); }
			set { m_vLocalPos = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_Parent == null ? m_qLocalRot : m_Parent.rotation * m_qLocalRot; }
			set { m_qLocalRot = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>
		/// Scales are multiplied component by component, ignoring the parents' rotations, so under
		/// rotated, non-uniformly scaled parents this differs from Unity, which derives lossyScale
		/// from the world matrix; the parent setter reuses the same product to restore scale.
		/// </summary>
		public Vector3 lossyScale { get { return m_Parent == null ? m_vLocalScale : Mul(m_Parent.lossyScale, m_vLocalScale); } }

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = m_qLocalRot * Mul(m_vLocalScale, p) + m_vLocalPos;
			return m_Parent == null ? v : m_Parent.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
			return Mul(Inv(m_vLocalScale), Quaternion.Inverse(m_qLocalRot) * (v - m_vLocalPos));
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		// Setting the parent keeps the world position, rotation and scale (Unity 4); activity follows the new parent.
		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				if (ReferenceEquals(value, m_Parent)) return;
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				Engine.ChangeActive(gameObject, () =>
				{
					if (m_Parent != null) m_Parent.m_Children.Remove(this);
					m_Parent = value;
					if (value != null) value.m_Children.Add(this);
					position = p;
					rotation = r;
					m_vLocalScale = value == null ? s : Mul(s, Inv(value.lossyScale));
				});
			}
		}

		internal Transform Root() { return m_Parent == null ? this : m_Parent.Root(); }

		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index) { return m_Children[index]; }

		// A direct child by name; "a/b" walks down.
		public Transform FindChild(string name)
		{
			Transform t = this;
			foreach (string s in name.Split('/'))
			{
				Transform f = null;
				foreach (Transform c in t.m_Children) if (c.name == s) { f = c; break; }
				if ((t = f) == null) return null;
			}
			return t;
		}

		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < m_Children.Count; i++) yield return m_Children[i];
		}
	}
}
