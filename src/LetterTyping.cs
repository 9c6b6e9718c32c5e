/*
 * Replays its Text's starting content one character every 0.04 scaled seconds, so a 50-character
 * line takes two seconds; startPrinting can retype another string.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
public class LetterTyping : MonoBehaviour {

	public Text MyText;
	// Use this for initialization
	void Start () {
		
		MyText = GetComponent<Text>();
		startPrinting (MyText.text);
	}

	public void startPrinting(string str)
	{
		MyText.text =string.Empty;
			 StartCoroutine(StartTextTyping(str));
	}

	IEnumerator StartTextTyping(string str)
	{
		for (int i = 0; i < str.Length; i++)
		{
			MyText.text += str[i];
			yield return new WaitForSeconds(0.04f);
		}
	}
}
