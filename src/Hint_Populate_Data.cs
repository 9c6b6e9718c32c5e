/*
 * While the static enableHints is set at Start, shows "Hint: " plus a random entry on this Text
 * every two scaled seconds; when the draw repeats the previous hint, it redraws next frame, so no
 * hint appears twice in a row.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Hint_Populate_Data : MonoBehaviour {


	public string[] hint_data;

	public int display_hintNumber;

	public static bool enableHints;

	public int previousHint;

	void Start ()
	{
		if (enableHints)
		{
			previousHint=-1;
			StartCoroutine(showHint());
		}
	}
	IEnumerator showHint()
	{
		display_hintNumber=UnityEngine.Random.Range(0,hint_data.Length);
		if (display_hintNumber!=previousHint)
		{
			GetComponent<Text> ().text = "Hint: "+hint_data [display_hintNumber];
			previousHint=display_hintNumber;
			yield return new WaitForSeconds(2);
			StartCoroutine(showHint());
		}
		else
		{
			yield return null;
			StartCoroutine(showHint());
		}
	}
}
