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
		if (m_vNodes == null)
			BuildSpline();
		return CatmullRom(m_vNodes, m_fNodePos, fPos);
	}

	public float GetAngle(float fPos)
	{
		return LerpNodes(_Angles, fPos);
	}

	public float GetOrtographic(float fPos)
	{
		return LerpNodes(_Ortographic, fPos);
	}

	// One value per node, interpolated linearly along the segment of fPos.
	private float LerpNodes(float[] tValues, float fPos)
	{
		if (m_vNodes == null)
			BuildSpline();
		float t;
		int i = FindSegment(m_fNodePos, fPos, out t);
		return Mathf.Lerp(tValues[i], tValues[i + 1], t);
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
		for (int i = 0; i < n; ++i)
			m_vNodes[i] = COTransform.GetChild(i).position;
		m_fMaxDistance = PlaceNodes(m_vNodes, m_fNodePos);
	}

	/// <summary>
	/// Places the nodes on the 0..1 scale by the distance between them (evenly when all are in one
	/// place) and returns the length of the line through them. FastRNS shares this and CatmullRom.
	/// </summary>
	internal static float PlaceNodes(Vector3[] vNodes, float[] fNodePos)
	{
		int n = vNodes.Length;
		float fLength = 0.0f;
		for (int i = 0; i < n; ++i)
		{
			if (i > 0)
				fLength += Vector3.Distance(vNodes[i - 1], vNodes[i]);
			fNodePos[i] = fLength;
		}
		for (int i = 0; i < n; ++i)
			fNodePos[i] = fLength > 0.0f ? fNodePos[i] / fLength : (float)i / (n - 1);
		return fLength;
	}

	// The point at fPos of the Catmull-Rom spline through nodes placed by PlaceNodes.
	internal static Vector3 CatmullRom(Vector3[] vNodes, float[] fNodePos, float fPos)
	{
		float t;
		int i = FindSegment(fNodePos, fPos, out t);
		// The end nodes stand in for the missing neighbours before the first and after the last.
		Vector3 p0 = vNodes[Mathf.Max(i - 1, 0)];
		Vector3 p1 = vNodes[i];
		Vector3 p2 = vNodes[i + 1];
		Vector3 p3 = vNodes[Mathf.Min(i + 2, vNodes.Length - 1)];
		float t2 = t * t;
		float t3 = t2 * t;
		return 0.5f * (2.0f * p1 + (p2 - p0) * t + (2.0f * p0 - 5.0f * p1 + 4.0f * p2 - p3) * t2 + (3.0f * p1 - p0 - 3.0f * p2 + p3) * t3);
	}

	// Segment index for fPos (clamped to 0..1) and the fraction t (0..1) along that segment.
	private static int FindSegment(float[] fNodePos, float fPos, out float t)
	{
		fPos = Mathf.Clamp01(fPos);
		int i = 0;
		while (i < fNodePos.Length - 2 && fPos > fNodePos[i + 1])
			++i;
		float fSegment = fNodePos[i + 1] - fNodePos[i];
		t = fSegment > 0.0f ? (fPos - fNodePos[i]) / fSegment : 0.0f;
		return i;
	}
}
