/*
 * When the player enters the trigger, this runs a one-time sequence: an optional cutscene with
 * extra text, an optional door animation, and, for the final one, the level-complete dialog after
 * a delay. After that it removes its minimap item and itself.
 */
using UnityEngine;
using System.Collections;

public class RingTriggered : MonoBehaviour {
	public bool hasCutScene,isDoorOpen,isFinal,isExtraText;
	public Animator Door;
	public GameObject CutScene;
	public string ExtraText;

	private GameObject m_Player;

	void OnTriggerEnter (Collider other)
	{
		// The m_Player check means later trigger entries are ignored while the coroutine is still
		// running.
		if(other.gameObject.CompareTag ("Player") && m_Player == null)
		{
			m_Player = other.gameObject;
			transform.GetChild (0).GetComponent <MeshRenderer> ().enabled = false;
			StartCoroutine (FunctionalityStart ());
		}
	}

	// Use this for initialization
	void Start () {
	
	}

	IEnumerator FunctionalityStart()
	{
		if (hasCutScene) {
			Gameplay_Script_Handler.gsh.hide_all_game_play_buttons();
			transform.GetChild(1).GetComponent <MeshRenderer>().enabled = false;
			CutScene.SetActive (true);
			yield return new WaitForSeconds(1);
			if(isExtraText)
			{
				Gameplay_Script_Handler.gsh.ShowExtraText(ExtraText);
			}
           
            // The cutscene phase lasts 5 seconds in all, and the extra text stays up from second 1
            // to second 5.
            yield return new WaitForSeconds(4);
			if(isExtraText)
			{
				Gameplay_Script_Handler.gsh.ExtraText.SetActive(false);
			}
		}
		if (isDoorOpen) {
		    // Enabling the Animator lets the door animation play.
		    Door.enabled = true;	
		}
		if (isFinal) {
			yield return new WaitForSeconds (1.5f);
			Gameplay_Script_Handler.gsh.level_complete_dailoug ();
			
		}
		gameObject.GetComponent <bl_MiniMapItem>().DestroyItem(true);
		Destroy (gameObject);
	}
}
