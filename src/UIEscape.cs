/*
 * On each Escape key release, toggles the pause menu while isgamePlaying is set, and otherwise
 * quits the application.
 */
using UnityEngine;

public class UIEscape : MonoBehaviour {
	public Animator anim;
	public GameObject pauseMenu;
	public bool isgamePlaying;



	void Update () {

		if (Input.GetKeyUp(KeyCode.Escape))
			
		{
			if (isgamePlaying && !pauseMenu.active)
			{
				pauseMenu.SetActive(true);

			}
			else if (isgamePlaying && pauseMenu.active)
			{
				pauseMenu.SetActive(false);

			}
			else 
				Application.Quit();
		}
	}
}
