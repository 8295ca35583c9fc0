using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A letter tile. A tap selects it or, when it is already selected, unselects it; WordScramble swaps
/// two selected tiles.
/// </summary>
public class CharObj : MonoBehaviour {

	public char character;
	public int index;
	public RectTransform rectTransform;
	public Color selectedColor;
	Color normalColor;
	bool selected;

	void Awake()
	{
		rectTransform = GetComponent<RectTransform> ();
		GetComponent<Button> ().onClick.AddListener (Select);
	}

	public CharObj Init(char c) {
		character = c;
		GetComponent<Text> ().text = c.ToString ();
		return this;
	}

	public void Select() {
		selected = !selected;
		if (selected) {
			normalColor = GetComponent<Image> ().color;
			GetComponent<Image> ().color = selectedColor;
			WordScramble.main.Select (this);
		} else {
			GetComponent<Image> ().color = normalColor;
			WordScramble.main.UnSelect ();
		}
	}
}
