using UnityEngine;

/// <summary>
/// Shows the panel that holds the solved word's text.
/// </summary>
public class CorrectWord : MonoBehaviour {

	public static CorrectWord Static;
	public GameObject wordPanel;

	void Awake()
	{
		CorrectWord.Static = this;
	}

	public void showWord () {
		wordPanel.SetActive (true);
	}
}
