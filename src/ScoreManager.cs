using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps moves, coins and the level in PlayerPrefs, shows moves and coins, and shows the earn-move
/// panel while no moves are left.
/// </summary>
public class ScoreManager : MonoBehaviour {

	public static ScoreManager Static;
	public Text movesText;
	public Text coinsText;
	public GameObject earnmove;

	void Awake()
	{
		ScoreManager.Static = this;
	}

	void Start () {
		showScore ();
	}

	void showScore () {
		movesText.text = getMoves ().ToString ();
		coinsText.text = getCoins ().ToString ();
		if (getMoves () == 0) {
			earnmove.SetActive (true);
		}
	}

	public void hideEarnMove () {
		earnmove.SetActive (false);
	}

	// A first start has the 10 moves that a refill gives and the coins for one hint.
	public int getMoves () {
		return PlayerPrefs.GetInt ("moves", 10);
	}

	public void decreaseMove (int amount) {
		rewardPlayer (-amount);
	}

	public void rewardPlayer (int amount) {
		PlayerPrefs.SetInt ("moves", getMoves () + amount);
		showScore ();
	}

	public int getCoins () {
		return PlayerPrefs.GetInt ("coins", 50);
	}

	public void decreaseCoin (int amount) {
		rewardCoin (-amount);
	}

	public void rewardCoin (int amount) {
		PlayerPrefs.SetInt ("coins", getCoins () + amount);
		showScore ();
	}

	public void setLevel (int level) {
		PlayerPrefs.SetInt ("level", level);
	}

	public void increaseLevel () {
		setLevel (getLevel () + 1);
	}

	public int getLevel () {
		return PlayerPrefs.GetInt ("level");
	}

	public int scrableLevel () {
		return getLevel ();
	}
}
