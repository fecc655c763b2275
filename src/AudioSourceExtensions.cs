using UnityEngine;
using System.Collections;

public static class AudioSourceExtensions {

	/// <summary>
	/// Plays a particular clip.
	/// </summary>
	/// <param name="audioSource">The current <see cref="UnityEngine.AudioSource"/>.</param>
	/// <param name="clip">New clip to play.</param>
	public static void playClip(this AudioSource audioSource, AudioClip clip)
	{
		audioSource.clip = clip;
		audioSource.Play();
		
	}

	/// <summary>
	/// Coroutine for fadeoung out the music and playing a new one.
	/// </summary>
	/// <returns>The out clip.</returns>
	/// <param name="audioSource">Audio source.</param>
	/// <param name="fDuration">Duration of the fadeout.</param>
	/// <param name="clip">Clip to be played by the audioSource.</param>
	/// <param name="onComplete">On complete.</param>
	public static IEnumerator fadeOutClip(this AudioSource audioSource, float fDuration, AudioClip clip, System.Action onComplete) 
	{
		// The current clip is faded out first; the new one then starts at the starting volume.
		float startVolume = audioSource.volume;
		
		while (audioSource.volume > 0)
		{
			// The step scales with the starting volume; volume 1 and fDuration 2 lose 0.5 per
			// second.
			audioSource.volume -=  Time.deltaTime * startVolume / fDuration;
			
			yield return null;
		}
		
		audioSource.volume = startVolume;
		audioSource.playClip(clip);
		
		if(onComplete != null)
			onComplete();
	}
}
