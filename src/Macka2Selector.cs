using UnityEngine;

/// <summary>
/// The tentacle beside the start-stage button: ShowMacka grows it from zero to its starting scale,
/// or shrinks it back, over _ShowTime.
/// </summary>
[AddComponentMenu("Scripts/GUI/Macka2Selector")]
public class Macka2Selector : MonoBehaviour
{
	public float _ShowTime = 0.3f;

	private bool		m_bShowMacka;
	private float		m_fBlend;
	private Transform	m_COTransform;
	private Vector3		m_vInitScale;

	public bool ShowMacka
	{
		get { return m_bShowMacka; }
		set { m_bShowMacka = value; }
	}

	void Awake()
	{
		m_COTransform = transform;
		m_vInitScale = m_COTransform.localScale;
		m_COTransform.localScale = Vector3.zero;
	}

	void Update()
	{
		m_fBlend = Mathf.MoveTowards(m_fBlend, m_bShowMacka ? 1.0f : 0.0f, Time.deltaTime / _ShowTime);
		m_COTransform.localScale = m_vInitScale * m_fBlend;
	}
}
