using UnityEngine;

/// <summary>
/// The scene's music, looped on its AudioSource while "MusicEnabled" is on; fades out on request
/// and starts again when the stage restarts.
/// </summary>
[AddComponentMenu("Scripts/Managers/MusicManager")]
public class MusicManager : SoundEffects
{
	public static MusicManager instance;

	protected override void Awake()
	{
		base.Awake();
		instance = this;
	}

	void Start()
	{
		m_COAudio.loop = true;
		EvRestartStage();
	}

	public void EvRestartStage()
	{
		m_bFading = false;
		m_COAudio.Stop();
		m_COAudio.volume = _Volume;
		if (PlayerPrefs.GetInt("MusicEnabled", 1) == 1)
			m_COAudio.Play();
	}
}
