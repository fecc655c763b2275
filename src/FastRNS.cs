using UnityEngine;

/// <summary>
/// Catmull-Rom spline through n nodes set one by one. GetPosition takes 0..1 along the spline;
/// BuildSpline spaces the nodes on that scale by the distance between them.
/// </summary>
[AddComponentMenu("Scripts/Inne/FastRNS")]
public class FastRNS : MonoBehaviour
{
	private Vector3[] m_vNodes;
	private float[] m_fNodePos;

	public void Init(int n)
	{
		m_vNodes = new Vector3[n];
		m_fNodePos = new float[n];
	}

	public void moveNode(int i, Vector3 v)
	{
		m_vNodes[i] = v;
	}

	public void BuildSpline()
	{
		int n = m_vNodes.Length;
		float fLength = 0.0f;
		m_fNodePos[0] = 0.0f;
		for (int i = 1; i < n; ++i)
		{
			fLength += Vector3.Distance(m_vNodes[i - 1], m_vNodes[i]);
			m_fNodePos[i] = fLength;
		}
		// All nodes in one place: spread them evenly instead.
		for (int i = 0; i < n; ++i)
			m_fNodePos[i] = fLength > 0.0f ? m_fNodePos[i] / fLength : (float)i / (n - 1);
	}

	public Vector3 GetPosition(float fPos)
	{
		fPos = Mathf.Clamp01(fPos);
		int n = m_vNodes.Length;
		int i = 0;
		while (i < n - 2 && fPos > m_fNodePos[i + 1])
			++i;

		float fSegment = m_fNodePos[i + 1] - m_fNodePos[i];
		float t = fSegment > 0.0f ? (fPos - m_fNodePos[i]) / fSegment : 0.0f;
		// The end nodes stand in for the missing neighbours before the first and after the last.
		Vector3 p0 = m_vNodes[Mathf.Max(i - 1, 0)];
		Vector3 p1 = m_vNodes[i];
		Vector3 p2 = m_vNodes[i + 1];
		Vector3 p3 = m_vNodes[Mathf.Min(i + 2, n - 1)];
		float t2 = t * t;
		float t3 = t2 * t;
		return 0.5f * (2.0f * p1 + (p2 - p0) * t + (2.0f * p0 - 5.0f * p1 + 4.0f * p2 - p3) * t2 + (3.0f * p1 - p0 - 3.0f * p2 + p3) * t3);
	}
}
