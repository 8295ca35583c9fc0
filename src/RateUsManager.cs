using UnityEngine;

/// <summary>
/// Counts solved words in PlayerPrefs and shows the rate-us dialogue on every third.
/// </summary>
public class RateUsManager : MonoBehaviour {

	public static RateUsManager Static;
	public GameObject dialogue;

	void Awake()
	{
		RateUsManager.Static = this;
	}

	public void CheckIfPromptRateDialogue () {
		int solved = PlayerPrefs.GetInt ("solved") + 1;
		PlayerPrefs.SetInt ("solved", solved);
		if (solved % 3 == 0) {
			dialogue.SetActive (true);
		}
	}
}
