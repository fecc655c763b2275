using UnityEngine;

/// <summary>
/// While enabled, scrolls the main texture of the object's material by _Speed (texture widths per
/// second), wrapping at 1.
/// </summary>
[AddComponentMenu("Scripts/GUI/MoveMaterialOffset")]
public class MoveMaterialOffset : MonoBehaviour
{
	public Vector2 _Speed = new Vector2(0.1f, 0.0f);

	private Material m_COMaterial;

	void Awake()
	{
		m_COMaterial = renderer.material;
	}

	void Update()
	{
		Vector2 vOffset = m_COMaterial.mainTextureOffset + _Speed * Time.deltaTime;
		m_COMaterial.mainTextureOffset = new Vector2(Mathf.Repeat(vOffset.x, 1.0f), Mathf.Repeat(vOffset.y, 1.0f));
	}
}
