/*
 * Paints the background image one of the configured colours, chosen at random.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorChanger : MonoBehaviour {

	public Color[] colors;
	public Image background;

	public void ChangeColor () {
		background.color = colors [Random.Range (0, colors.Length)];
	}
}
