using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests {
	[Fact]
	public void WordGivesDesiredRandomElseTheSameLetters() {
		Assert.Equal("BUTTERLFY", new Word { word = "BUTTERFLY", desiredRandom = "BUTTERLFY" }.GetString());
		Assert.Equal("ADEENRTUV", string.Concat(new Word { word = "ADVENTURE", desiredRandom = "" }.GetString().OrderBy(c => c)));
	}

	[Fact]
	public void TimerShowsHoursMinutesSecondsThenReady() {
		GameObject g = new GameObject("timer");
		Timmer timmer = g.AddComponent<Timmer>();
		Text text = g.AddComponent<Text>();
		timmer.msToWait = 3725000f;
		timmer.timeUpdate((ulong)DateTime.Now.Ticks, text);
		Assert.Equal("1h 02m 05s", text.text);
		timmer.msToWait = 500f;
		timmer.timeUpdate((ulong)DateTime.Now.Ticks, text);
		Assert.Equal("Ready!!", text.text);
	}
}
