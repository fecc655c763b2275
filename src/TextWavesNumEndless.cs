/*
 * Shows WaveManager's NumActivated on a TextMesh at start, on game restart and whenever GameStatus
 * reports a wave entering. When NumWavesLeft is zero or less the text becomes " !" instead. Its
 * handlers are on static events and are removed in OnDestroy.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/TextWavesNum")]
public class TextWavesNumEndless : MonoBehaviour
{
	public TextMesh _TextNumWaves;
	
	void Start()
	{
		_TextNumWaves.text = WaveManager.instance.NumActivated.ToString();
		
		GameStatus.EventWaveStartedEntering += EvWaveActivated;
		Level.EventGameRestart += EvGameRestart;
	}
	
	void EvWaveActivated(Wave coWave)
	{
		if(WaveManager.instance.NumWavesLeft > 0)
		{
			_TextNumWaves.text = WaveManager.instance.NumActivated.ToString();
		}
		else
		{
			_TextNumWaves.text = " !";
		}
	}
	
	void EvGameRestart()
	{
		_TextNumWaves.text = WaveManager.instance.NumActivated.ToString();
	}
	
	void OnDestroy()
	{
		GameStatus.EventWaveStartedEntering -= EvWaveActivated;
		Level.EventGameRestart -= EvGameRestart;
	}
}
