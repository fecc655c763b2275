using UnityEngine;

/// <summary>
/// Catmull-Rom spline through n nodes set one by one, spaced as RNS spaces its nodes: GetPosition
/// takes 0..1 along the spline; BuildSpline places the nodes on that scale by the distance between them.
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
		RNS.PlaceNodes(m_vNodes, m_fNodePos);
	}

	public Vector3 GetPosition(float fPos)
	{
		return RNS.CatmullRom(m_vNodes, m_fNodePos, fPos);
	}
}
