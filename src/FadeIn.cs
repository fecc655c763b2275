using UnityEngine;

/// <summary>
/// Added at run time: Activate fades the renderers of the object and its children in from
/// transparent to their own alpha over _FadeTime, then the component disables itself.
/// </summary>
[AddComponentMenu("Scripts/GUI/FadeIn")]
public class FadeIn : MonoBehaviour
{
	public float _FadeTime = 0.5f;

	private Material[]	m_COMaterials;
	private Color[]		m_vColors;
	private float		m_fTimer;

	public void Activate()
	{
		Renderer[] tRenderers = GetComponentsInChildren<Renderer>();
		m_COMaterials = new Material[tRenderers.Length];
		m_vColors = new Color[tRenderers.Length];
		for (int i = 0; i < tRenderers.Length; i++)
		{
			m_COMaterials[i] = tRenderers[i].material;
			m_vColors[i] = m_COMaterials[i].color;
		}
		m_fTimer = 0.0f;
		SetBlend(0.0f);
	}

	void Update()
	{
		m_fTimer += Time.deltaTime;
		if (m_fTimer < _FadeTime)
		{
			SetBlend(m_fTimer / _FadeTime);
		}
		else
		{
			SetBlend(1.0f);
			enabled = false;
		}
	}

	private void SetBlend(float fBlend)
	{
		for (int i = 0; i < m_COMaterials.Length; i++)
		{
			Color vColor = m_vColors[i];
			vColor.a *= fBlend;
			m_COMaterials[i].color = vColor;
		}
	}
}
