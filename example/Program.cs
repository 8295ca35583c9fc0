// The start: builds the game's scene in code as the Unity scene would wire it, runs frames in real
// time and turns typed lines into a player's taps and keys.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GameScene {
	public WordScramble game;
	public Timmer timmer;
	public UIEscape escape;
	public Image background;
	public Text moves;
	public Text coins;
	/// <summary>
	/// Keyed by the name given to AddButton, which is also the word a typed line uses; a second
	/// button with the same name would replace the first.
	/// </summary>
	public Dictionary<string, Button> buttons = new Dictionary<string, Button>();
	// Panels that cover the board: while one shows, only the buttons on a panel can be clicked.
	List<GameObject> panels = new List<GameObject>();

	static GameObject Make(string name, GameObject parent) {
		GameObject g = new GameObject(name);
		g.transform.SetParent(parent.transform);
		return g;
	}

	/// <summary>
	/// Starts hidden and is listed in panels, so once it shows, Clickable blocks all but its own
	/// buttons and Screen prints it.
	/// </summary>
	GameObject Panel(string name, GameObject parent) {
		GameObject g = Make(name, parent);
		g.SetActive(false);
		panels.Add(g);
		return g;
	}

	Button AddButton(string name, GameObject parent, Action call) {
		Button b = Make(name, parent).AddComponent<Button>();
		b.onClick.AddListener(call);
		buttons[name] = b;
		return b;
	}

	static Word MakeWord(string word, string desiredRandom) {
		return new Word { word = word, desiredRandom = desiredRandom, image = new Sprite { name = word } };
	}

	/// <summary>
	/// AddComponent runs Awake at once, so statics such as ScoreManager.Static are set as each part
	/// is added, while the fields set here are only needed by Start, which first runs in
	/// Frames.Run.
	/// </summary>
	public static GameScene Build() {
		GameScene s = new GameScene();
		GameObject canvas = new GameObject("Canvas");
		GameObject hud = Make("HUD", canvas);
		GameObject earnMove = s.Panel("earn moves", canvas);

		ScoreManager score = Make("ScoreManager", canvas).AddComponent<ScoreManager>();
		score.movesText = s.moves = Make("moves", hud).AddComponent<Text>();
		score.coinsText = s.coins = Make("coins", hud).AddComponent<Text>();
		score.earnmove = earnMove;

		// The chest button's own Text is chestTimer, the countdown Screen shows while the chest is
		// not interactable; play sits on the earn-moves panel so it stays clickable when that
		// panel covers the board.
		Timmer timmer = s.timmer = Make("Timmer", canvas).AddComponent<Timmer>();
		timmer.earnmove = earnMove;
		timmer.HomeButton = Make("home", earnMove);
		timmer.combacktimer = timmer.HomeButton.AddComponent<Text>();
		timmer.PlayButton = s.AddButton("play", earnMove, timmer.GiveMove).gameObject;
		timmer.timeButton = s.AddButton("chest", hud, timmer.TimmerClick);
		timmer.chestTimer = timmer.timeButton.gameObject.AddComponent<Text>();

		SoundController sound = Make("SoundController", canvas).AddComponent<SoundController>();
		sound.source = sound.gameObject.AddComponent<AudioSource>();
		sound.swapClip = new AudioClip { name = "swap" };
		sound.correctClip = new AudioClip { name = "correct" };
		sound.hintClip = new AudioClip { name = "hint" };

		WordScramble game = s.game = Make("WordScramble", canvas).AddComponent<WordScramble>();
		game.words = new Word[] { MakeWord("BUTTERFLY", "BUTTERLFY"), MakeWord("ADVENTURE", ""), MakeWord("CHOCOLATE", "") };
		// CharObj is added last because its Awake looks up the Button to listen on it; added
		// before the Button, that lookup would give null.
		GameObject tile = new GameObject("tile");
		tile.AddComponent<Image>();
		tile.AddComponent<Button>();
		tile.AddComponent<Text>();
		game.prefab = tile.AddComponent<CharObj>();
		game.prefab.selectedColor = new Color(1f, 1f, 0f);
		game.matchedColor = new Color(0f, 1f, 0f);
		game.container = Make("tiles", canvas).transform;
		game.space = 60f;
		game.imgHolder = Make("picture", canvas).transform;
		game.imgHolder.gameObject.AddComponent<Image>();
		game.HUD = hud;
		game.skipHUD = Make("skipHUD", canvas);
		s.AddButton("hint", hud, game.tryHint);
		s.AddButton("skip", game.skipHUD, () => game.SkipForCoin(30));
		game.UICorrect = s.Panel("correct", canvas);
		s.AddButton("next", game.UICorrect, game.nextWord);
		// The word's Text sits on a hidden child of the correct panel, so Screen lists the word
		// only after showWord makes that child active.
		CorrectWord correctWord = Make("CorrectWord", canvas).AddComponent<CorrectWord>();
		correctWord.wordPanel = Make("word", game.UICorrect);
		correctWord.wordPanel.SetActive(false);
		game.UICurrentWord = correctWord.wordPanel.AddComponent<Text>();
		game.OutOfWord = s.Panel("out of words", canvas);
		game.levelsPlayed = game.OutOfWord.AddComponent<Text>();
		game.RateUs = Make("RateUs", canvas);
		RateUsManager rateUs = game.RateUs.AddComponent<RateUsManager>();
		// Only the dialogue is a panel, so its close button stays clickable while it covers the
		// board.
		rateUs.dialogue = s.Panel("rate us", game.RateUs);
		s.AddButton("close", rateUs.dialogue, () => rateUs.dialogue.SetActive(false));
		game.Ad = Make("Ad", canvas);
		game.Ad.AddComponent<AdsFunction>();
		game.colorManager = Make("ColorChanger", canvas);
		ColorChanger colors = game.colorManager.AddComponent<ColorChanger>();
		colors.colors = new Color[] { new Color(0.9f, 0.5f, 0.2f), new Color(0.2f, 0.6f, 0.9f), new Color(0.5f, 0.8f, 0.3f) };
		colors.background = s.background = Make("background", canvas).AddComponent<Image>();

		s.escape = Make("UIEscape", canvas).AddComponent<UIEscape>();
		s.escape.isgamePlaying = true;
		s.escape.pauseMenu = s.Panel("paused", canvas);
		return s;
	}

	// The tiles in on-screen order, left to right.
	public List<CharObj> Tiles() {
		// Sorted by anchoredPosition.x rather than child order, so tap numbers follow where tiles
		// stand after swaps; tap 1 is the leftmost.
		return game.container.Cast<Transform>().Select(t => t.GetComponent<CharObj>()).OrderBy(c => c.rectTransform.anchoredPosition.x).ToList();
	}

	static bool Shows(Transform t) {
		return t == null || t.gameObject.activeSelf && Shows(t.parent);
	}

	bool Clickable(Button b) {
		// While any panel shows, the button's direct parent must be a listed panel, and since the
		// button must also show, that panel is showing; tiles under the container are blocked.
		return b.interactable && Shows(b.transform) && (!panels.Any(p => Shows(p.transform)) || panels.Contains(b.transform.parent.gameObject));
	}

	/// <summary>
	/// A refused click does nothing, as a player could not reach that button; tests call
	/// onClick.Invoke to get past this check.
	/// </summary>
	void Click(Button b) {
		if (Clickable(b)) {
			b.onClick.Invoke();
		}
	}

	static IEnumerable<string> Texts(Transform t) {
		return !Shows(t) ? new string[0] : new[] { t.GetComponent<Text>()?.text }.Where(x => x != null).Concat(t.Cast<Transform>().SelectMany(Texts));
	}

	/// <summary>
	/// Taps are 1-based over Tiles, so tap 0 falls through to unknown; button names are tried
	/// before esc and quit, which must match the untrimmed line.
	/// </summary>
	public void Do(string line) {
		string[] words = line.Trim().Split(' ');
		List<CharObj> tiles = Tiles();
		if (words.Length == 2 && words[0] == "tap" && int.TryParse(words[1], out int n) && n >= 1 && n <= tiles.Count) {
			Click(tiles[n - 1].GetComponent<Button>());
		} else if (words.Length == 1 && buttons.ContainsKey(words[0])) {
			Click(buttons[words[0]]);
		} else if (line == "esc") {
			Input.keyUp = KeyCode.Escape;
		} else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) {
			// Parsed with the invariant culture so 0.5 reads the same under any locale; the frames
			// run in real time, blocking until done.
			Frames.Run(seconds);
		} else if (line == "quit") {
			Application.Quit();
		} else {
			Console.WriteLine("unknown line, ignored: " + line);
		}
	}

	/// <summary>
	/// Lines: tiles, with [X] locked and (X) selected, e.g. tiles: B (U) [T]; picture and
	/// background; moves, coins and chest; each showing panel with its texts; then the buttons a
	/// click would reach.
	/// </summary>
	public string Screen() {
		string screen = "tiles:";
		foreach (CharObj t in Tiles()) {
			screen += !t.GetComponent<Button>().interactable ? " [" + t.character + "]" : t.GetComponent<Image>().color == t.selectedColor ? " (" + t.character + ")" : " " + t.character;
		}
		screen += "\npicture: " + game.imgHolder.GetComponent<Image>().sprite?.name + ", background: " + background.color;
		screen += "\nmoves: " + moves.text + ", coins: " + coins.text + ", chest: " + (timmer.timeButton.interactable ? "ready" : timmer.chestTimer.text);
		foreach (GameObject p in panels.Where(p => Shows(p.transform))) {
			screen += "\n[" + p.name + "]" + string.Concat(Texts(p.transform).Select(x => " " + x));
		}
		return screen + "\nbuttons: " + string.Join(" ", buttons.Keys.Where(k => Clickable(buttons[k])));
	}

	public static void Main() {
		GameScene scene = Build();
		// Runs Start on every part so the first word is laid out before the first screen is
		// printed.
		Frames.Run(0.5f);
		Console.WriteLine(scene.Screen());
		string line;
		while (!Frames.quit && (line = Console.ReadLine()) != null) {
			if (Console.IsInputRedirected) {
				Console.WriteLine("> " + line);
			}
			scene.Do(line);
			Frames.Run(0.5f);
			if (!Frames.quit) {
				Console.WriteLine(scene.Screen());
			}
		}
		if (!Frames.quit) {
			// Input ended without quit, so each part still gets its OnApplicationQuit.
			Application.Quit();
		}
	}
}
