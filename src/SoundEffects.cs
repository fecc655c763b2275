using UnityEngine;

/// <summary>
/// Fades its AudioSource in (from silence, playing) or out (to silence, then stopped).
/// </summary>
[RequireComponent(typeof(AudioSource))]
[AddComponentMenu("Scripts/Managers/SoundEffects")]
public class SoundEffects : MonoBehaviour
{
	/// <summary>
	/// [PF] Seconds a full fade takes.
	/// </summary>
	public float _FadeTime = 1.0f;

	/// <summary>
	/// [PF] Volume when faded in.
	/// </summary>
	public float _Volume = 1.0f;

	protected AudioSource m_COAudio;

	private float m_fTargetVolume;
	protected bool m_bFading = false;

	protected virtual void Awake()
	{
		m_COAudio = audio;
	}

	public void FadeIn()
	{
		m_COAudio.volume = 0.0f;
		m_COAudio.Play();
		m_fTargetVolume = _Volume;
		m_bFading = true;
	}

	public void FadeOut()
	{
		m_fTargetVolume = 0.0f;
		m_bFading = true;
	}

	void Update()
	{
		if (!m_bFading)
			return;
		float fStep = _Volume * Time.deltaTime / _FadeTime;
		m_COAudio.volume = Mathf.Clamp(m_fTargetVolume, m_COAudio.volume - fStep, m_COAudio.volume + fStep);
		if (m_COAudio.volume == m_fTargetVolume)
		{
			if (m_fTargetVolume == 0.0f)
				m_COAudio.Stop();
			m_bFading = false;
		}
	}
}
