/*
 * Runs a letter-swap puzzle. It builds CharObj tiles for the current Word, eases them into a
 * centred row, swaps them in selected pairs and checks the result against the answer. The order of
 * charobjs is the letter order, and swap, hints and CoCheckWord all read positions from it. Hint
 * locks ("key0" to "key8"), the current arrangement ("scramble") and a swapped flag ("swap") are
 * kept in PlayerPrefs so a relaunch restores the board, while ScoreManager holds the level, moves
 * and coins.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;
using System.Linq;

public class WordScramble : MonoBehaviour {
	public Word[] words;

	[Header("UI REFERENCE")]
	public Color matchedColor;
	public Image imageContainer;
	public Transform imgHolder;
	public Image aa;
	public CharObj prefab;
	public Transform container;
	public float space;
	public bool isBonusLevel;

	bool correct = false;
	/// <summary>
	/// Holds the tiles in word order; RepositionObject writes each tile's index from its slot here.
	/// </summary>
	private List<CharObj> charobjs = new List<CharObj>();
	public GameObject UICorrect;
	public GameObject HUD;
	public GameObject skipHUD;
	public GameObject OutOfWord;
	public Text UICurrentWord;
	public Text levelsPlayed;
	CharObj firstSelected;
	public int currentWord = 0;
	public static WordScramble main;
	public float lerpSpeed = 5f;

	public GameObject RateUs;
	RateUsManager RateUsScript;
	public GameObject Ad;
	AdsFunction adScript;

	/// <summary>
	/// A hint costs 50 coins, and solving a word grants 9 coins and 5 moves.
	/// </summary>
	int HINT_COINS = 50;
	int REWARD_COINS = 9;
	int REWARD_MOVES = 5;

	public GameObject colorManager;
	ColorChanger cc;

	void Awake()
	{
		main = this;

	}

	// Use this for initialization
	void Start () {
		UICorrect.SetActive(false);
		OutOfWord.SetActive (false);
		ShowScramble ();

		RateUsScript= RateUs.GetComponent<RateUsManager>();
		adScript = Ad.GetComponent<AdsFunction>();
		cc = colorManager.GetComponent<ColorChanger>();
		cc.ChangeColor();

	}
	
	// Update is called once per frame
	void Update () {
		RepositionObject ();
	}

	void RepositionObject () {
		if (charobjs.Count == 0) {
			return;
		}

		// Centres the row: 5 tiles give centerIndex 2 and targets -2·space to 2·space, while 4
		// tiles give 1.5 and targets ±0.5·space and ±1.5·space.
		float centerIndex = (charobjs.Count - 1) / 2f;
		for (int i = 0; i < charobjs.Count; i++) {
			charobjs[i].rectTransform.anchoredPosition = Vector2.Lerp(charobjs[i].rectTransform.anchoredPosition, new Vector2((i - centerIndex)*space, 0.0f),lerpSpeed * Time.deltaTime);
			charobjs[i].index = i;
		}
	}

	public void ShowScramble() {
		//this is to continue last level
		ShowScramble (getLevel());
	}

	public void ShowScramble(int index) {
		// The level is stored before the range check, so an index past the end is saved too.
		setLevel (index);

		charobjs.Clear ();

		foreach (Transform child in container) {
			GameObject.Destroy (child.gameObject);
		}

		if (index > words.Length - 1) {
			Debug.LogError ("index out of range, please enter range 0 to" + (words.Length - 1));
			OutOfWord.SetActive(true);
			Debug.Log ("You've completed "+ ScoreManager.Static.getLevel() + " Out of "+words.Length + " Levels");
			levelsPlayed.text = "Levels Completed: " + ScoreManager.Static.getLevel() + " / "+words.Length;

			return;
		}
			
		char[] chars = words [index].GetString().ToCharArray();

		// Once a swap has happened on this level, the saved arrangement replaces a fresh scramble,
		// so a relaunch shows the same order.
		if (isSwap ()) {

			chars = getScramble ().ToCharArray();
		}

		foreach (var ch in chars) {
			CharObj charObj = Instantiate (prefab.gameObject).GetComponent<CharObj>();
			charObj.transform.SetParent (container);

			charobjs.Add (charObj.Init(ch));

		}
		currentWord = index;
		imgHolder.GetComponent<Image>().sprite = words[index].image;
			
		// Reapplies the hint locks saved by tryHint.
		setInactiveOnLoad ();

		correct = false;
	}

	public void swap(int indexA, int indexB) {

		CharObj temp = charobjs [indexA];
		charobjs [indexA] = charobjs [indexB];
		charobjs [indexB] = temp;

		// Moving both tiles to the last sibling slots draws them above the other tiles while they
		// slide.
		charobjs [indexA].transform.SetAsLastSibling ();
		charobjs [indexB].transform.SetAsLastSibling ();

		ScoreManager.Static.decreaseMove (1);
		SoundController.Static.PlaySwap ();
		setSwap ();
		// CoCheckWord also saves the new arrangement; checkTimer then starts the refill countdown
		// if this swap used the last move.
		CheckWord ();
		checkTimer ();
	}
		

	public void Select(CharObj charObj) {
		if (firstSelected) {
			swap (firstSelected.index, charObj.index);
			firstSelected.Select ();
			charObj.Select ();
		} else {
			firstSelected = charObj;
		}
	}

	public void UnSelect() {
		firstSelected = null;
	}

	public void CheckWord () {
		StartCoroutine (CoCheckWord ());
	}

	IEnumerator CoCheckWord () {
		string word = string.Empty;

		foreach (CharObj charObj in charobjs) {
			word+=charObj.character;
		}
		saveScramble (word);

		if (word == words [currentWord].word) {
			correct = true;
			ScoreManager.Static.hideEarnMove ();
			UICurrentWord.text = words[currentWord].word;
			// currentWord is advanced here, so nextWord's ShowScramble(currentWord) shows the
			// following word.
			currentWord++;

			CorrectWord.Static.showWord ();

			clearHintOnLevelComplete ();



			yield return new WaitForSeconds(0.5f);
			UICorrect.SetActive(true);
			SoundController.Static.PlayCorrectSound ();
			RateUsManager.Static.CheckIfPromptRateDialogue ();


		}
	}

	public void tryHint() {
		string word = string.Empty;

		foreach (CharObj charObj in charobjs) {
			word+=charObj.character;
		}
		int wordHint = getHintNumber ();

		// A hint needs a hint position to be free, 50 coins and at least one move, because the
		// hint's swap costs a move.
		if (wordHint >= 0 && ScoreManager.Static.getCoins () >= HINT_COINS && ScoreManager.Static.getMoves() >= 1) {
			
			ScoreManager.Static.decreaseCoin (HINT_COINS);
			SoundController.Static.PlayHint ();

			// Scans the tiles that no hint has locked for the target letter and puts it at the hinted
			// position.
			for (int i = 0; i < word.Length; i++) {

				if (words[currentWord].word[wordHint] == word [i] && PlayerPrefs.GetInt ("key" + i) != 1) {
					swap (i, wordHint);
					setInactive (wordHint);
					//store in playerpref
					PlayerPrefs.SetInt ("key"+(wordHint), 1);
					return;
				}
			}
		}

		checkTimer ();
	}

	void setInactive(int index) {

		charobjs [index].GetComponent<Button> ().interactable = false;
		charobjs [index].GetComponent<Image> ().color = matchedColor;

	}

	void setInactiveOnLoad() {

		int x;
		for (x = 0; x < 9; x++) {
			if (PlayerPrefs.GetInt ("key" + (x)) == 1) {
				setInactive (x);
			}
		}
	}

	/// <summary>
	/// Draws one of the first nine positions within the word, again when it is already hinted, and
	/// -1 once all of them are.
	/// </summary>
	int getHintNumber () {
		// The cap of 9 matches the nine saved lock keys; a 4-letter word draws from positions 0 to
		// 3.
		int hints = System.Math.Min (9, words [currentWord].word.Length);
		if (Enumerable.Range (0, hints).All (x => PlayerPrefs.GetInt ("key" + x) == 1)) {
			return -1;
		}
		int wordHint = UnityEngine.Random.Range (0, hints);

		if (PlayerPrefs.GetInt ("key" + (wordHint)) == 1) {
			// The all-locked check above means an unlocked position exists, so the redraw
			// eventually reaches one.
			wordHint = getHintNumber ();
		}
		return wordHint;
	}

	void clearHintOnLevelComplete () {

		int x;
		for (x = 0; x < 9; x++) {
			PlayerPrefs.SetInt ("key" + (x), 0);
		}
	}

	public void nextWord() {
		ScoreManager.Static.increaseLevel ();
		clearHintOnLevelComplete ();
		// Clearing the swap flag makes the next ShowScramble build a fresh scramble instead of
		// restoring the saved one.
		unsetSwap ();
		ScoreManager.Static.rewardPlayer (REWARD_MOVES);
		ScoreManager.Static.rewardCoin (REWARD_COINS);
		ShowScramble (currentWord);
		cc.ChangeColor();
		UICorrect.SetActive(false);
	}

	public void SkipWord() {
		unsetSwap ();
		clearHintOnLevelComplete ();
		// Unlike nextWord, skipping gives no rewards and does not call increaseLevel.
		ShowScramble (currentWord + 1);
		cc.ChangeColor();
	}

	public void SkipForCoin(int coinAmount) {
		if (ScoreManager.Static.getCoins () >= coinAmount) {
			skipHUD.SetActive (false);
			ScoreManager.Static.decreaseCoin (coinAmount);
			SkipWord ();
		}
	}

	void saveScramble(string word) {
		PlayerPrefs.SetString ("scramble", word);
	}

	string getScramble () {
		return PlayerPrefs.GetString ("scramble");
	}

	void setSwap() {
		PlayerPrefs.SetInt ("swap", 1);
	}

	void unsetSwap() {
		PlayerPrefs.SetInt ("swap", 0);
	}

	bool isSwap () {
		if (PlayerPrefs.GetInt ("swap") == 1) {
			return true;
		} else {
			return false;
		}
	}

	void setLevel(int level) {
		ScoreManager.Static.setLevel (level);
	}

	int getLevel () {
		
		int level;

		if (PlayerPrefs.HasKey ("level")) {
			// With no "level" key saved yet, play starts at the first word.
			level = ScoreManager.Static.scrableLevel ();
		} else {
			level = 0;
		}
		return level;
	}

	void checkTimer () { 
		if (ScoreManager.Static.getMoves() == 0) {
			Timmer.Static.setCoinTimer ();
		}
	}

	void OnApplicationQuit () {
		// A word that is solved but not yet advanced gets the same rewards and resets as nextWord.
		// ShowScramble then stores the advanced index through setLevel, so the next launch opens
		// on the following word.
		if (correct == true) {
			
			clearHintOnLevelComplete ();
			unsetSwap ();

			UICorrect.SetActive(false);
			ScoreManager.Static.rewardPlayer (REWARD_MOVES);
			ScoreManager.Static.rewardCoin (REWARD_COINS);
			ShowScramble (currentWord);

		}
	}
 }
