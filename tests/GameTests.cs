/*
 * Checks the game's rules end to end by building the same scene as the start, typing lines through
 * Do and asserting on Screen text or on the scene's parts. Start optionally wipes PlayerPrefs, so
 * passing false acts as a second launch over saved state. Play runs 0.2 s of frames after each
 * line, and Solve swaps tiles into the word's spelling. Tests that skip Clickable call
 * onClick.Invoke directly to show that the game itself refuses an action.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game is played through the start's own scene, taps and screen. The engine and PlayerPrefs are
// static, so the tests stay in one class and run one at a time.
public class GameTests {
	static GameScene Start(bool fresh = true) {
		if (fresh) {
			PlayerPrefs.DeleteAll();
		}
		// Clears the previous scene's objects and coroutines, which would otherwise keep getting
		// Update; the one-second chest wait keeps the timed tests short.
		Frames.Clear();
		GameScene s = GameScene.Build();
		s.timmer.msToWait = 1000f;
		Frames.Run(0.3f);
		return s;
	}

	static void Play(GameScene s, params string[] lines) {
		foreach (string line in lines) {
			s.Do(line);
			Frames.Run(0.2f);
		}
	}

	static string Tiles(GameScene s) {
		return s.Screen().Split('\n')[0];
	}

	/// <summary>
	/// For each position i, it finds the first match of word[i] at or after i in the current order
	/// and swaps it in; e.g. BUTTERLFY needs only i=6, where F is at 7, so it taps 7 and 8.
	/// </summary>
	static void Solve(GameScene s) {
		string word = s.game.words[s.game.currentWord].word;
		for (int i = 0; i < word.Length; i++) {
			int j = string.Concat(s.Tiles().Select(t => t.character)).IndexOf(word[i], i);
			if (j > i) {
				Play(s, "tap " + (i + 1), "tap " + (j + 1));
				Frames.Run(0.3f);
			}
		}
		// Lets the delayed correct panel appear.
		Frames.Run(0.5f);
	}

	[Fact]
	public void WordWithoutDesiredRandomGivesTheSameLetters() {
		Assert.Equal("ADEENRTUV", string.Concat(new Word { word = "ADVENTURE", desiredRandom = "" }.GetString().OrderBy(c => c)));
	}

	[Fact]
	public void TimerShowsHoursMinutesSecondsThenReady() {
		GameScene s = Start();
		// 3725000 ms is 3725 s, or 1 h, 2 min, 5 s.
		s.timmer.msToWait = 3725000f;
		s.timmer.timeUpdate((ulong)DateTime.Now.Ticks, s.timmer.chestTimer);
		Assert.Equal("1h 02m 05s", s.timmer.chestTimer.text);
		s.timmer.msToWait = 500f;
		s.timmer.timeUpdate((ulong)DateTime.Now.Ticks, s.timmer.chestTimer);
		Assert.Equal("Ready!!", s.timmer.chestTimer.text);
	}

	[Fact]
	public void StartShowsTheFirstWordThenTheSavedLevel() {
		GameScene s = Start();
		Assert.StartsWith("tiles: B U T T E R L F Y\npicture: BUTTERFLY,", s.Screen());
		Play(s, "skip");
		Assert.Contains("picture: ADVENTURE,", Start(false).Screen());
	}

	[Fact]
	public void TwoTapsSwapForAMoveAndATapAgainUnselects() {
		GameScene s = Start();
		// Taps 1 and 2 swap B and U, tap 3 twice selects and unselects, and taps 4 and 5 swap T
		// and E: two swaps take 10 moves to 8.
		Play(s, "tap 1", "tap 2", "tap 3", "tap 3", "tap 4", "tap 5");
		Assert.StartsWith("tiles: U B T E T R L F Y", s.Screen());
		Assert.Contains("moves: 8,", s.Screen());
	}

	[Fact]
	public void TheSpellingSwapShowsTheCorrectPanelAfterHalfASecond() {
		GameScene s = Start();
		// Play has run only 0.2 s; another 0.4 s passes the half second.
		Play(s, "tap 7", "tap 8");
		Assert.DoesNotContain("[correct]", s.Screen());
		Frames.Run(0.4f);
		Assert.Contains("[correct] BUTTERFLY", s.Screen());
	}

	[Fact]
	public void NextRewardsAndOpensTheNextWord() {
		GameScene s = Start();
		// The default colour differs from all three configured ones, so a change shows in the last
		// assert.
		s.background.color = new Color();
		Play(s, "tap 7", "tap 8", "wait 0.5", "next");
		Assert.Contains("picture: ADVENTURE,", s.Screen());
		// From 9 moves and 50 coins after the single swap, the reward makes 14 and 59.
		Assert.Contains("moves: 14, coins: 59", s.Screen());
		Assert.Equal("ADEENRTUV", string.Concat(s.Tiles().Select(t => t.character).OrderBy(c => c)));
		Assert.NotEqual(new Color(), s.background.color);
	}

	[Fact]
	public void HintBuysOneLetterInPlaceAndIsRefusedWithoutTheCoins() {
		GameScene s = Start();
		Play(s, "hint");
		// This second hint, with 0 coins left, locks nothing more.
		s.buttons["hint"].onClick.Invoke();
		CharObj locked = s.Tiles().Single(t => !t.GetComponent<Button>().interactable);
		Assert.Equal("BUTTERFLY"[s.Tiles().IndexOf(locked)], locked.character);
		Assert.Contains("moves: 9, coins: 0", s.Screen());
		s = Start();
		PlayerPrefs.SetInt("coins", 700);
		Word sky = new Word { word = "SKY", desiredRandom = "KYS" };
		s.game.words = new[] { sky, sky, new Word { word = "ABCDEFGHIJK", desiredRandom = "ABCDEFGHIKJ" } };
		s.game.ShowScramble(0);
		Play(s, "hint", "hint", "wait 0.5", "next", "hint", "hint", "wait 0.5", "next");
		// Ten hints leave the last two tiles, K and J, unlocked and still swapped.
		Play(s, Enumerable.Repeat("hint", 10).ToArray());
		Assert.StartsWith("tiles: [A] [B] [C] [D] [E] [F] [G] [H] [I] K J", s.Screen());
	}

	[Fact]
	public void SkipPaysItsCoinsAndIsRefusedWhenShort() {
		GameScene s = Start();
		Play(s, "skip");
		Assert.Contains("picture: ADVENTURE, ", s.Screen());
		Assert.Contains("coins: 20", s.Screen());
		s = Start();
		Play(s, "hint");
		// The hint spent all 50 coins, so skipping is refused and the word stays.
		s.buttons["skip"].onClick.Invoke();
		Assert.Contains("picture: BUTTERFLY, ", s.Screen());
		Assert.Contains("coins: 0", s.Screen());
	}

	[Fact]
	public void PastTheLastWordThePanelCountsEveryWordAndEveryThirdSolveAsksForARating() {
		GameScene s = Start();
		for (int i = 1; i <= 3; i++) {
			Solve(s);
			// PlayerPrefs were wiped, so only the third solve hits the multiple of three.
			Assert.Equal(i == 3, s.Screen().Contains("[rate us]"));
			Play(s, "next");
		}
		Assert.Contains("[out of words] Levels Completed: 3 / 3", s.Screen());
	}

	[Fact]
	public void ASecondStartResumesTheArrangementTheLockAndTheScore() {
		GameScene s = Start();
		Play(s, "tap 1", "tap 2", "hint", "quit");
		string before = Tiles(s) + s.moves.text + s.coins.text;
		s = Start(false);
		Assert.Equal(before, Tiles(s) + s.moves.text + s.coins.text);
		// The hint's locked tile shows as [X], so the compared screen includes a lock.
		Assert.Contains("[", before);
	}

	[Fact]
	public void AtNoMovesTheEarnPanelShowsAndPlayRefillsOnlyAfterTheWait() {
		GameScene s = Start();
		for (int i = 0; i < 10; i++) {
			Play(s, "tap 1", "tap 2");
		}
		// With the earn panel covering, hint gives nothing and play refuses before the one-second
		// wait, so coins stay 50.
		s.buttons["hint"].onClick.Invoke();
		s.buttons["play"].onClick.Invoke();
		Assert.Contains("moves: 0, coins: 50", s.Screen());
		Assert.Contains("[earn moves]", s.Screen());
		Play(s, "wait 1", "play");
		Assert.Contains("moves: 10, coins: 50", s.Screen());
		Assert.DoesNotContain("[earn moves]", s.Screen());
	}

	[Fact]
	public void TheChestLocksAfterATapUntilTheWaitIsOver() {
		GameScene s = Start();
		// After the tap, about 0.7 s passes while locked, then about 1.4 s in all, past the
		// one-second wait.
		Play(s, "wait 1", "chest", "wait 0.3");
		Assert.False(s.timmer.timeButton.interactable);
		Play(s, "wait 0.5");
		Assert.True(s.timmer.timeButton.interactable);
	}

	[Fact]
	public void EscapeTogglesThePauseMenuWhilePlayingAndQuitsOtherwise() {
		GameScene s = Start();
		Play(s, "esc");
		Assert.Contains("[paused]", s.Screen());
		Play(s, "esc");
		Assert.DoesNotContain("[paused]", s.Screen());
		s.escape.isgamePlaying = false;
		Play(s, "esc");
		Assert.True(Frames.quit);
	}

	[Fact]
	public void QuittingASolvedWordOpensTheNextWithItsRewards() {
		GameScene s = Start();
		// Quits before the correct panel shows, yet the next start still counts the word as
		// solved.
		Play(s, "tap 7", "tap 8", "quit");
		string screen = Start(false).Screen();
		Assert.Contains("picture: ADVENTURE,", screen);
		Assert.Contains("moves: 14, coins: 59", screen);
	}
}
