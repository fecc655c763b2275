using System;
using UnityEngine;

/// <summary>
/// Plays the game's sound effects by ID. Each ID gets its own AudioSource, made in Awake.
/// </summary>
[AddComponentMenu("Scripts/Managers/SoundManager")]
public class SoundManager : MonoBehaviour
{
	public static SoundManager instance;

	public enum ESoundID { TOWER_SELL, STAGE_POWERUP_DROP, POWERUP_TAKE, MONSTER_DIE }

	/// <summary>
	/// [PF] Clips indexed by ESoundID.
	/// </summary>
	public AudioClip[] _Clips;

	private AudioSource[] m_COSources;

	void Awake()
	{
		instance = this;
		m_COSources = new AudioSource[Enum.GetValues(typeof(ESoundID)).Length];
		for (int i = 0; i < m_COSources.Length; ++i)
		{
			m_COSources[i] = gameObject.AddComponent<AudioSource>();
			if (_Clips != null && i < _Clips.Length)
				m_COSources[i].clip = _Clips[i];
		}
	}

	public void PlaySound(ESoundID eSoundID)
	{
		m_COSources[(int)eSoundID].Play();
	}

	public void StopAllSounds()
	{
		foreach (AudioSource coSource in m_COSources)
			coSource.Stop();
	}
}
