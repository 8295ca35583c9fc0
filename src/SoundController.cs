/*
 * Plays the swap, correct and hint clips once through one shared AudioSource; Awake publishes the
 * instance as Static for other scripts to call.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {

	public static SoundController Static;
	public AudioSource source;
	public AudioClip swapClip;
	public AudioClip correctClip;
	public AudioClip hintClip;

	void Awake()
	{
		SoundController.Static = this;
	}

	public void PlaySwap () {
		source.PlayOneShot (swapClip);
	}

	public void PlayCorrectSound () {
		source.PlayOneShot (correctClip);
	}

	public void PlayHint () {
		source.PlayOneShot (hintClip);
	}
}
