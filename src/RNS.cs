using UnityEngine;

/// <summary>
/// A path through the child transforms of its object, in child order.
/// Parametrisation: fPos 0..1 is the fraction of the path length (0 = first child, 1 = last; outside
/// is clamped), nodes placed on that scale by the distance between them, Catmull-Rom between nodes;
/// MaxDistance is the length of the line through the nodes, in world units. GetAngle and GetOrtographic interpolate linearly
/// between the node values in _Angles and _Ortographic (one per child, used by camera paths).
/// </summary>
[AddComponentMenu("Scripts/BSpline/RNS")]
public class RNS : MonoBehaviour
{
	public float[] _Angles;
	public float[] _Ortographic;

	private Vector3[] m_vNodes;
	private float[] m_fNodePos;
	private float m_fMaxDistance;

	public float MaxDistance
	{
		get
		{
			if (m_vNodes == null)
				BuildSpline();
			return m_fMaxDistance;
		}
	}

	public Vector3 GetPosition(float fPos)
	{
		float t;
		int i = FindSegment(fPos, out t);
		// The end nodes stand in for the missing neighbours before the first and after the last.
		Vector3 p0 = m_vNodes[Mathf.Max(i - 1, 0)];
		Vector3 p1 = m_vNodes[i];
		Vector3 p2 = m_vNodes[i + 1];
		Vector3 p3 = m_vNodes[Mathf.Min(i + 2, m_vNodes.Length - 1)];
		float t2 = t * t;
		float t3 = t2 * t;
		return 0.5f * (2.0f * p1 + (p2 - p0) * t + (2.0f * p0 - 5.0f * p1 + 4.0f * p2 - p3) * t2 + (3.0f * p1 - p0 - 3.0f * p2 + p3) * t3);
	}

	public float GetAngle(float fPos)
	{
		float t;
		int i = FindSegment(fPos, out t);
		return Mathf.Lerp(_Angles[i], _Angles[i + 1], t);
	}

	public float GetOrtographic(float fPos)
	{
		float t;
		int i = FindSegment(fPos, out t);
		return Mathf.Lerp(_Ortographic[i], _Ortographic[i + 1], t);
	}

	/// <summary>
	/// Segment index for fPos and the fraction t (0..1) along that segment.
	/// </summary>
	private int FindSegment(float fPos, out float t)
	{
		if (m_vNodes == null)
			BuildSpline();
		fPos = Mathf.Clamp01(fPos);
		int i = 0;
		while (i < m_vNodes.Length - 2 && fPos > m_fNodePos[i + 1])
			++i;
		float fSegment = m_fNodePos[i + 1] - m_fNodePos[i];
		t = fSegment > 0.0f ? (fPos - m_fNodePos[i]) / fSegment : 0.0f;
		return i;
	}

	/// <summary>
	/// Reads the nodes from the children on first use, so a path laid out after Awake is seen whole.
	/// </summary>
	private void BuildSpline()
	{
		Transform COTransform = transform;
		int n = COTransform.childCount;
		m_vNodes = new Vector3[n];
		m_fNodePos = new float[n];
		m_fMaxDistance = 0.0f;
		for (int i = 0; i < n; ++i)
		{
			m_vNodes[i] = COTransform.GetChild(i).position;
			if (i > 0)
				m_fMaxDistance += Vector3.Distance(m_vNodes[i - 1], m_vNodes[i]);
			m_fNodePos[i] = m_fMaxDistance;
		}
		for (int i = 0; i < n; ++i)
			m_fNodePos[i] = m_fMaxDistance > 0.0f ? m_fNodePos[i] / m_fMaxDistance : (float)i / (n - 1);
	}
}
