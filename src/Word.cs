/*
 * A serializable puzzle entry holding the answer, an optional fixed scrambled form and an image.
 * GetString returns the fixed form when one is set, or else a random ordering of the letters.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable] 
public class Word {
	public string word;
	[Header("leave empty if you want randomize")]
	public string desiredRandom;
	public Sprite image;

	public string GetString(){
		//returns scrambled word used for callenge
		if (!string.IsNullOrEmpty (desiredRandom)) {
			return desiredRandom;
		}

		string result = string.Empty;

		List<char> temp = new List<char> (word.ToCharArray());
		// Letters are drawn without replacement, so each one appears exactly once, and the result
		// can still equal the answer.
		while (temp.Count > 0) {
			int index = UnityEngine.Random.Range (0, temp.Count);
			result += temp [index];
			temp.RemoveAt (index);
		}

		return result;
	}
}
