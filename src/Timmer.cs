/*
 * Runs two countdowns of msToWait milliseconds, one for a chest button and one for a move refill.
 * Their start times are saved as DateTime tick strings in PlayerPrefs, so both countdowns survive
 * restarts. Start loads or seeds both, and Update re-enables the chest button and swaps the
 * Home/Play buttons as each countdown ends. TimmerClick and setCoinTimer restart the countdowns,
 * and WordScramble calls setCoinTimer through Static when moves reach zero.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class Timmer : MonoBehaviour {

	public static Timmer Static;
	public Text chestTimer;
	public Text combacktimer;
	public Button timeButton;
	private UInt64 lastTimeOpen;
	private UInt64 coinTimer;

	public GameObject earnmove;
	public GameObject HomeButton;
	public GameObject PlayButton;

	/// <summary>
	/// Countdown length in milliseconds, shared by both timers; 5000 means five seconds.
	/// </summary>
	public float msToWait = 5000f;


	// Use this for initialization

	void Awake()
	{
		Timmer.Static = this;
	}

	void Start () {

		if (PlayerPrefs.HasKey ("LastTimerOpen")) {
			lastTimeOpen = UInt64.Parse(PlayerPrefs.GetString ("LastTimerOpen"));
		} else {
			// With no saved start, the countdown begins now, so a first launch also waits msToWait
			// before the chest button becomes clickable.
			lastTimeOpen = (UInt64)DateTime.Now.Ticks;
			PlayerPrefs.SetString ("LastTimerOpen", DateTime.Now.Ticks.ToString ());
		}

		if (PlayerPrefs.HasKey ("LastTimeCoin")) {
			coinTimer = UInt64.Parse (PlayerPrefs.GetString ("LastTimeCoin"));
		} else {
			PlayerPrefs.SetString ("LastTimeCoin", DateTime.Now.Ticks.ToString ());
			coinTimer = (UInt64)DateTime.Now.Ticks;
		}

		CheckCoinTimer ();

		if (!isTimerReady (lastTimeOpen)) {
			timeButton.interactable = false;
		}
	}

	// Update is called once per frame
	void Update () {
		if (!timeButton.IsInteractable ()) {
			if (isTimerReady (lastTimeOpen)) {
				timeButton.interactable = true;
				// Returning here skips the coin-timer buttons and text for this one frame.
				return;
			} else {
				timeUpdate (lastTimeOpen, chestTimer);
			}
		}

		if (!isTimerReady (coinTimer)) {
			HomeButton.SetActive (true);
			PlayButton.SetActive (false);
			timeUpdate (coinTimer, combacktimer);
		} else {
			HomeButton.SetActive (false);
			PlayButton.SetActive (true);
		}

	}

	public void TimmerClick() {
		lastTimeOpen = (UInt64)DateTime.Now.Ticks;
		PlayerPrefs.SetString ("LastTimerOpen", DateTime.Now.Ticks.ToString ());
		timeButton.interactable = false;
	}

	public void timeUpdate(UInt64 newTime, Text timeText) {
		UInt64 timeDiff = (ulong)DateTime.Now.Ticks - newTime;
		UInt64 msDiff = timeDiff / TimeSpan.TicksPerMillisecond;
		float secondsToWait = (msToWait - msDiff) / 1000.0f;

		string time = string.Empty;

		// Example: with 3725 seconds left, this adds "1h " and leaves 125; then "02m " and "05s"
		// follow, giving "1h 02m 05s".
		if(secondsToWait > 3600){
			time += ((int)secondsToWait/3600).ToString()+ "h" + " ";
			secondsToWait -= ((int)secondsToWait/3600)*3600;
		}

		if(secondsToWait > 60){
			time += ((int)secondsToWait / 60).ToString ("00") + "m" + " ";
		}
		time += ((int)secondsToWait % 60).ToString ("00") + "s";

		timeText.text = time;
		if (secondsToWait < 1) {
			timeText.text = "Ready!!";
		}
	}

	bool isTimerReady(UInt64 newTime) {
		UInt64 timeDiff = (ulong)DateTime.Now.Ticks - newTime;
		UInt64 msDiff = timeDiff / TimeSpan.TicksPerMillisecond;
		float secondsToWait = (msToWait - msDiff) / 1000.0f;

		// Ready only once the whole wait has passed: with 4999 of 5000 ms elapsed, 0.001 seconds
		// remain and the result is false.
		if (secondsToWait < 0) {
			return true;
		} else {
			return false;
		}
	}

	public void setCoinTimer () {
		PlayerPrefs.SetString ("LastTimeCoin", DateTime.Now.Ticks.ToString ());
		coinTimer = (ulong)DateTime.Now.Ticks;
	}

	void CheckCoinTimer () {
		if (isTimerReady (coinTimer)) {
			// Refills only when no moves are left, passing 10 to rewardPlayer, the same call
			// WordScramble makes with its move reward.
			if (isTimerReady (coinTimer) && ScoreManager.Static.getMoves()==0) {
				ScoreManager.Static.rewardPlayer (10);
				earnmove.SetActive (false);
			}
		} else {
			return;
		}
	}

	public void GiveMove() {
		CheckCoinTimer ();
	}

}
