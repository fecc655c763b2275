/*
 * On EvAnimationEnd, plays DlgEndGameShake two parents up and the fail sound.
 */
using UnityEngine;

public class TextFail : MonoBehaviour
{
	public AudioSource _SfxFail;

	void Awake ()
	{
	}

	public void EvAnimationEnd ()
	{
		transform.parent.parent.animation.Play("DlgEndGameShake");
		_SfxFail.Play();
	}
}
