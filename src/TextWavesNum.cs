/*
 * Shows the wave count on a TextMesh. It shows the total at start and after a game restart, and
 * the waves left each time a wave starts emitting, or " !" once none are left. Its handlers are on
 * static events and are removed in OnDestroy.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/TextWavesNum")]
public class TextWavesNum : MonoBehaviour
{
	public TextMesh _TextNumWaves;
	
	void Start()
	{
		_TextNumWaves.text = WaveManager.instance.NumWaves.ToString();

		Wave.EventWaveStartedEmiting += EvWaveActivated;
		Level.EventGameRestart += EvGameRestart;
	}
	
	void EvWaveActivated(Wave coWave)
	{
		if(WaveManager.instance.NumWavesLeft > 0)
		{
			_TextNumWaves.text = WaveManager.instance.NumWavesLeft.ToString();
		}
		else
		{
			_TextNumWaves.text = " !";
		}
	}

	void EvGameRestart()
	{
		_TextNumWaves.text = WaveManager.instance.NumWaves.ToString();
	}

	void OnDestroy()
	{
		Wave.EventWaveStartedEmiting -= EvWaveActivated;
		Level.EventGameRestart -= EvGameRestart;
	}
}
