using UnityEngine;

/// <summary>
/// Возможность переключения текстур, для локализации.
/// </summary>
[RequireComponent(typeof(MeshRenderer))]
public class LocalizationTexture : MonoBehaviour
{	
	/// <summary>
	/// [PF] Идентификатор текста.
	/// </summary>
	public string	_TextID;
	
	/// <summary>
	/// Cached per-instance material, so texture swaps affect only this renderer and not the shared
	/// material asset.
	/// </summary>
	private Material m_COMaterial;
	
	// Use this for initialization
	private void Awake()
	{
		m_COMaterial = renderer.material;
		// Subscribed to a static event; the matching unsubscribe in OnDestroy keeps destroyed
		// objects from being called on language change.
		LocalizationManager.EventNewLanguageLoaded += EvNewLanguageLoaded; 
	}
	
	private void OnDestroy()
	{
		LocalizationManager.EventNewLanguageLoaded -= EvNewLanguageLoaded;
	}

	// Use this for initialization
	private void Start()
	{
		UpdateText();
	}
	
	private void EvNewLanguageLoaded( LocalizationManager.ELanguageID eLanguageID )
	{
		UpdateText();
	}
	
	/// <summary>
	/// Virtual so subclasses can change how the localized texture is applied.
	/// </summary>
	protected virtual void UpdateText()
	{
		m_COMaterial.SetTexture( "_MainTex", LocalizationManager.singleton.GetTextureText( _TextID ) );
	}
}
