/*
 * Runs one gameplay scene. On wake it reads the chosen and unlocked level numbers from
 * PlayerPrefs, activates the matching entry of totalLevels, and shows that level's objective after
 * a four-second loading screen. The active level's LevelHandler reports kills through the static
 * gsh reference to UpdateTargets. From there play reaches the complete or fail dialog by way of a
 * destination, an arena cutscene or a delayed finish. Both dialogs share
 * level_complete_or_fail_event, so only the first end event acts, and showAds requests its ad once
 * per scene. Pausing and both end dialogs shrink Time.timeScale to a near-zero value, while
 * resume, restart and home set it back to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Gameplay_Script_Handler : MonoBehaviour
{
	public GameObject objective_dailoug;
	public string[]  objectiveText;
	
	public GameObject gp_1;
	public GameObject gp_3;

	public GameObject loadingScreenObject;

	public GameObject pause_dailoug;

	public GameObject level_fail;

	public GameObject level_complete;

	public GameObject[] totalLevels;

	/// <summary>
	/// Set by whichever of level_complete_dailoug or level_fail_dailoug runs first and never
	/// cleared in this class, so the scene shows at most one end dialog.
	/// </summary>
	public bool level_complete_or_fail_event;

	/// <summary>
	/// Guards showAds so the end-of-level interstitial is requested at most once per scene load.
	/// </summary>
	public bool displayAdsOnce;

	/// <summary>
	/// Inspector test switches for the two end dialogs: Update fires the matching dialog once and
	/// clears the flag.
	/// </summary>
	public bool level_complete_test;

	public bool level_fail_test;

	public GameObject rate_us_dialoug;


	/// <summary>
	/// Read in Awake with a default of 1; used directly as the index into totalLevels and, minus
	/// one, as the index into objectiveText.
	/// </summary>
	public int selectedLevel_Prefs;

	public int unlockedLevel_Prefs;
		
	public GameObject Map_Player;

	public Text Targets;
	public Text levelFailtext;
	public Text StarsText;
	public Text KnivesText;
	public Text ArrowsText;
	public Text spearText;

	/// <summary>
	/// LevelHandler and the projectiles reach this scene's handler through this field, so it must
	/// be assigned before any level object wakes.
	/// </summary>
	public static Gameplay_Script_Handler gsh;
		
	public bool isSprinting;
	public bool TargetLocked;
	public bool isStrafing;

	
    public Image sprintButton;
	public Image CrouchButton;
	public Sprite[] sprint;
    public Sprite[] crouch;

	/// <summary>
	/// Starts false, so the first CamSwitch shows State2 and hides State1.
	/// </summary>
	private bool CamStateChanged=false;
	public GameObject State1;
	public GameObject State2;

	
	[Header("ThrowingStarStuff")]
	public GameObject starPrefab;
	
	[Header("ThrowingKnifeStuff")]
	public GameObject knifePrefab;
   
   
   [Header("ThrowingArrowStuff")]
	public GameObject ArrowPrefab;
	
	[Header("ThrowingSpearStuff")]
	public GameObject SpearPrefab;

	public GameObject Player;
	public Transform instantiatingPos;
	
	
	public GameObject ExtraText;

    public GameObject ArenaCutscene;
	private void Awake()
	{
		// Must come before loadNextLevel below, because activating the level runs its
		// LevelHandler.Awake, which calls UpdateTargets through gsh.
		gsh=this;
		if (SoundManager_Script._instance!=null)
			SoundManager_Script._instance.playMusic_Sound(SoundManager_Script._instance.gpSound);

		selectedLevel_Prefs=PlayerPrefs.GetInt(GameConstants.selectedPref,1);
		unlockedLevel_Prefs=PlayerPrefs.GetInt(GameConstants.unlockedPref,1);
		
		Time.timeScale=1f;
		
		// ChartBoastPart is set to 1 here and in showAds, and cleared to 0 only by
		// next_button_pressed just before it leaves the scene.
		PlayerPrefs.SetInt("ChartBoastPart",1);
		Debug.Log("Hide Banner and Log Screen Event Call Sent");
		ConsoliGSSUtills.logScreen("User started playing : "+selectedLevel_Prefs);

		ConsoliGSSUtills.hideBanner();

		// Levels 2 and 3 run without fog and start the crowd sound; every other level turns fog
		// on.
		if (selectedLevel_Prefs == 2 || selectedLevel_Prefs == 3)
		{
			RenderSettings.fog = false;
			if (SoundManager_Script._instance != null)
			{
				SoundManager_Script._instance.CrowdSoundPlay();
			}
		}
		else
		{
			RenderSettings.fog = true;
		}

		// totalLevels is indexed directly by level number, so the bound stops below its length and
		// index 0 is never loaded here.
		if (selectedLevel_Prefs<totalLevels.Length)
		{
			loadNextLevel(selectedLevel_Prefs);
		}

		StartCoroutine(loadScreenDisplay());
	}

	IEnumerator loadScreenDisplay()
	{
		loadingScreenObject.SetActive(true);
		// Scaled time: Awake has just set timeScale to 1, but a pause during the loading screen
		// stretches this wait almost indefinitely.
		yield return new WaitForSeconds(4);
		loadingScreenObject.SetActive(false);
		initializeObjective_Text();
	}
	
	
	void initializeObjective_Text()
	{
		// Level numbers start at 1 while objectiveText is zero-based, so level 1 shows
		// objectiveText[0].
		objective_text(objectiveText[selectedLevel_Prefs-1]);
		objective_dailoug.SetActive(true);
	}
	
	private void Update()
	{
		// On Android the back button also arrives as KeyCode.Escape.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			pause_game_play();
		}

		if (level_complete_test)
		{
			level_complete_test=false;
			level_complete_dailoug();
		}
		if (level_fail_test)
		{
			level_fail_test=false;
			level_fail_dailoug("Testing...");
		}
	}

	/// <summary>
	/// Called by LevelHandler with kills so far and the total, and shows them as, for example, "2 /
	/// 5".
	/// </summary>
	public void UpdateTargets(int TargetKilled,int TotalTargets)
	{
		Targets.text =TargetKilled + " / "+TotalTargets;
		// When all targets are down, a level with a destination opens it for the player to reach;
		// otherwise EnemyAllDied reports a win after a three-second delay.
		if (TargetKilled==TotalTargets)
		{
			if (totalLevels[selectedLevel_Prefs].GetComponent<LevelHandler>().hasDestination)
			  totalLevels[selectedLevel_Prefs].GetComponent<LevelHandler>().enableDestination();
            else
				EnemyAllDied();
		}
		else if(totalLevels[selectedLevel_Prefs].GetComponent<LevelHandler>().isArena &&TargetKilled!=0)
		{
			// In an arena level, kill number k activates child k of the level's second child, so
			// that group needs at least TotalTargets children.
			totalLevels[selectedLevel_Prefs].transform.GetChild(1).GetChild(TargetKilled).gameObject.SetActive(true);
			ArenaCutscene.SetActive(true);
			StartCoroutine(ArenaCutsceneDisplay());
		}
	}
	IEnumerator ArenaCutsceneDisplay()
	{
		yield return new WaitForSeconds(5);
		ArenaCutscene.SetActive(false);
	}

	
	public void PlayerDied()
	{
		// A level with a death scene first shows its Destination object and waits two seconds
		// before DelayWaitDied; others go straight to the three-second wait.
		if(totalLevels[selectedLevel_Prefs].GetComponent<LevelHandler>().hasDeathScene)
		{
			totalLevels[selectedLevel_Prefs].GetComponent<LevelHandler>().Destination.SetActive(true);
			StartCoroutine(DelayDeathScene());

		}
		else
		{
		  StartCoroutine(DelayWaitDied(false));
		}

	}
	IEnumerator DelayDeathScene()
	{
		yield return new WaitForSeconds(2);
		StartCoroutine(DelayWaitDied(true));

	}
	
	public void EnemyAllDied()
	{
		StartCoroutine(DelayWaitDied(true));
	}
	/// <summary>
	/// Waits three seconds of scaled time, then opens the complete dialog when levelWon is true and
	/// the fail dialog otherwise; either dialog ignores the call once an end dialog has shown.
	/// </summary>
	public IEnumerator DelayWaitDied(bool levelWon)
	{
		yield return new WaitForSeconds(3);
		if (levelWon)
		  level_complete_dailoug();
		else
		  level_fail_dailoug("You have got killed by enemies, Better luck next time.");
	}
	
	
	/// <summary>
	/// Flips isSprinting itself and shows sprint[1] while sprinting, sprint[0] otherwise;
	/// crouchToggle below instead takes the state from its caller.
	/// </summary>
	public void sprintToggle()
	{
		  isSprinting = !isSprinting;
	       
		   if(isSprinting)
			{
				sprintButton.sprite=sprint[1];
			}
		   else if(!isSprinting)
		   {
			   sprintButton.sprite=sprint[0];
		   }
	}
	public void crouchToggle(bool crouching)
	{
		if (crouching)
			CrouchButton.sprite=crouch[1];
		else
			CrouchButton.sprite=crouch[0];
	}

	/// <summary>
	/// Each throw lowers the shared GameConstants count before updating its label, so the label
	/// shows what is left; stars spawn exactly at instantiatingPos, while knives, arrows and spears
	/// spawn 0.4 units higher.
	/// </summary>
	public void ThrowStar()
	{
		Debug.Log ("StarThrown");
		GameConstants.noOfStars--;
		Instantiate(starPrefab,instantiatingPos.position,instantiatingPos.rotation);
		UpdateWeaponsInfo(StarsText, GameConstants.noOfStars);
	}
	public void ThrowKnife()
	{
		Debug.Log ("KnifeThrown");
		GameConstants.noOfKnives--;
		Instantiate(knifePrefab,new Vector3(instantiatingPos.position.x,instantiatingPos.position.y+0.4f,instantiatingPos.position.z),instantiatingPos.rotation);
		UpdateWeaponsInfo(KnivesText, GameConstants.noOfKnives);
	}
	public void ThrowArrow()
	{
		Debug.Log ("ArrowThrown");
		GameConstants.noOfArrows--;
		Instantiate(ArrowPrefab,new Vector3(instantiatingPos.position.x,instantiatingPos.position.y+0.4f,instantiatingPos.position.z),instantiatingPos.rotation);
		UpdateWeaponsInfo(ArrowsText, GameConstants.noOfArrows);
	}
	public void ThrowSpear()
	{
		Debug.Log ("SpearThrown");
		GameConstants.noOfSpears--;
		Instantiate(SpearPrefab,new Vector3(instantiatingPos.position.x,instantiatingPos.position.y+0.4f,instantiatingPos.position.z),instantiatingPos.rotation);
		UpdateWeaponsInfo(spearText, GameConstants.noOfSpears);
	}
	
	/// <summary>
	/// Shows the count as a plain number; throwing the last of 3 knives shows "0" and tells the
	/// level's player to switch weapons, as does any count below zero.
	/// </summary>
	public void UpdateWeaponsInfo(Text countText, int remaining)
	{
		countText.text =string.Empty+remaining;
		if(remaining<=0)
			 totalLevels[selectedLevel_Prefs].GetComponent<LevelHandler>().policePerson.GetComponent<PlayerWeaponManager>().switchWeapon();
	}
	public void ShowExtraText(string str)
	{
		// Writes into the Text on the first child's first child, so ExtraText must keep that
		// layout, as objective_dailoug must for objective_text.
		ExtraText.transform.GetChild(0).GetChild(0).GetComponent<Text>().text=str;
		ExtraText.SetActive(true);
	}

	public void rateUSButton()
	{
		if (SoundManager_Script._instance != null)
		{
			SoundManager_Script._instance.buttonClickSound();
		}
		
		ConsoliAds.Instance.LogScreen ("User Rated from Gameplay");
		Application.OpenURL (ConsoliAds.Instance.RateUsURL ());
	}
	
	public void hide_all_game_play_buttons()
	{
		gp_1.SetActive(false);
		gp_3.SetActive(false);
	}

	public void show_all_game_play_buttons()
	{
		gp_1.SetActive(true);
		gp_3.SetActive(true);
	}

	void objective_text(string objective)
	{
		objective_dailoug.transform.GetChild(0).GetChild(0).GetComponent<Text>().text=objective;
	}
	
	/// <summary>
	/// Closing the objective shows the map player at once and the gameplay buttons two seconds
	/// later.
	/// </summary>
	public void Ok_dailoug_pressed()
	{
		objective_dailoug.SetActive(false);
		if (SoundManager_Script._instance != null)
		{
			SoundManager_Script._instance.buttonClickSound();
		}
        StartCoroutine(show_game_play_buttons_after(2f));
		Map_Player.SetActive(true);
	}
	
	IEnumerator show_game_play_buttons_after(float delay_time)
	{
		yield return new WaitForSeconds(delay_time);
		show_all_game_play_buttons();
	}

	/// <summary>
	/// Requests ad 3, hides the map player and sets timeScale to 1e-7, which all but stops movement
	/// and every WaitForSeconds coroutine in the scene until resume_game_play.
	/// </summary>
	public void pause_game_play()
	{
		if (SoundManager_Script._instance != null)
		{
			SoundManager_Script._instance.buttonClickSound();
			SoundManager_Script._instance.gp_Sound_Stop();
			SoundManager_Script._instance.CrowdSoundStop();
		}
		Debug.Log ("Interstitial Call Sent Now Show Ad = Pause Interstitial");
		ConsoliGSSUtills.showAd (3);
		Map_Player.SetActive(false);
		Time.timeScale=0.0000001f;
		pause_dailoug.SetActive(true);
	}

	/// <summary>
	/// Undoes pause_game_play: restores music, crowd sound, the map player and normal time.
	/// </summary>
	public void resume_game_play()
	{
		if (SoundManager_Script._instance != null)
		{
			SoundManager_Script._instance.buttonClickSound();
			SoundManager_Script._instance.gp_Sound_Resume();
			SoundManager_Script._instance.CrowdSoundPlay();
		}
		Map_Player.SetActive(true);
		Time.timeScale=1;
		pause_dailoug.SetActive(false);
	}

	public void restart_game_play()
	{
		if (SoundManager_Script._instance != null)
		{
			SoundManager_Script._instance.buttonClickSound();
		}
		Time.timeScale=1;
		// Reloads the current scene by build index, so all scene state, including the once-only
		// flags, starts fresh; timeScale is reset first because it survives scene loads.
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}

	public void home()
	{
		if (SoundManager_Script._instance != null)
		{
			SoundManager_Script._instance.buttonClickSound();
		}
		Time.timeScale=1;
		SceneManager.LoadScene(1);
	}

	/// <summary>
	/// Dismissing the rating prompt opens the level-complete panel that level_complete_dailoug held
	/// back.
	/// </summary>
	public void not_now_rate()
	{
		if (SoundManager_Script._instance != null)
		{
			SoundManager_Script._instance.buttonClickSound();
		}
			rate_us_dialoug.SetActive(false);
		    level_complete.SetActive(true);
	}
	
	/// <summary>
	/// Only the first end event acts: it logs the failure, stops music, shows the message on the
	/// fail panel, vibrates, freezes time and requests the ad.
	/// </summary>
	public void level_fail_dailoug(string message)
	{
		if (!level_complete_or_fail_event)
		{
			//Analytics
			ConsoliGSSUtills.logScreen ("User Failed LevelNo : "+selectedLevel_Prefs);
			//Analytics
			level_complete_or_fail_event=true;
			
				if (SoundManager_Script._instance != null)
				{
					SoundManager_Script._instance.gp_Sound_Stop();
					SoundManager_Script._instance.CrowdSoundStop();
					SoundManager_Script._instance.levelFail_Or_CompleteSound(SoundManager_Script._instance.levelFail);
				}
				Map_Player.SetActive(false);
				levelFailtext.text=message;
				hide_all_game_play_buttons();
				Handheld.Vibrate();
				Time.timeScale=0.0000001f;
				level_fail.SetActive(true);
				showAds();
		}
	}
	
	
	/// <summary>
	/// Alternates the two camera states, so each call swaps which object is active.
	/// </summary>
	public void CamSwitch()
	{
		if(CamStateChanged)
		{
		State1.SetActive(true);
		State2.SetActive(false);
		}
		else
		{
		State2.SetActive(true);
		State1.SetActive(false);
		}
		CamStateChanged = !CamStateChanged;
	}
	
	
	
	public void level_complete_dailoug()
	{
		if (!level_complete_or_fail_event)
		{
			level_complete_or_fail_event=true;
			
			//Analytics
				ConsoliGSSUtills.logScreen ("User Completed LevelNo : "+selectedLevel_Prefs);
			//Analytics
				GameConstants.addCoins();

				// Unlocks the next level only when the level just played is the highest unlocked,
				// so replaying an older level unlocks nothing; totalLevels holds an unused index 0, so
				// the last level, totalLevels.Length - 1, unlocks nothing.
				if (PlayerPrefs.GetInt(GameConstants.selectedPref, 1) == PlayerPrefs.GetInt(GameConstants.unlockedPref, 1))
				{
				  if(selectedLevel_Prefs<totalLevels.Length-1)  
				  {
					PlayerPrefs.SetInt(GameConstants.unlockedPref, PlayerPrefs.GetInt(GameConstants.unlockedPref, 1) + 1);
					unlockedLevel_Prefs=PlayerPrefs.GetInt(GameConstants.unlockedPref, 1);
				  }
				}

			Handheld.Vibrate();
			
			if (SoundManager_Script._instance != null)
				{
						SoundManager_Script._instance.gp_Sound_Stop();
						SoundManager_Script._instance.CrowdSoundStop();
						SoundManager_Script._instance.levelFail_Or_CompleteSound(SoundManager_Script._instance.levelComplete);
				}
				
			Map_Player.SetActive(false);
			hide_all_game_play_buttons();
			Time.timeScale=0.0000001f;
			// The rating prompt replaces the complete panel only when level 3 is finished for the
			// first time, since "rateDialoug_show" is then stored as 1; GetInt returns 0 while it
			// is unset.
			if (PlayerPrefs.GetInt (GameConstants.selectedPref, 1) == 3 &&PlayerPrefs.GetInt ("rateDialoug_show") != 1) 
			{
				PlayerPrefs.SetInt ("rateDialoug_show", 1);
				rate_us_dialoug.SetActive (true);
			} 
			else 
			{
				rate_us_dialoug.SetActive (false);
				level_complete.SetActive (true);
			}
			showAds();
		}
	}
	
	public void next_button_pressed()
	{
		if (SoundManager_Script._instance != null)
		{
			SoundManager_Script._instance.buttonClickSound();
			SoundManager_Script._instance.Stop_levelFail_Or_CompleteSound();
		}

		// Marks the return to scene 1 with "Coming_From_GP" set to "Yes".
		PlayerPrefs.SetString("Coming_From_GP","Yes");
		PlayerPrefs.SetInt("ChartBoastPart",0);
		SceneManager.LoadScene (1);
	}
	

	/// <summary>
	/// Only activates the level; that level's LevelHandler.Awake then places the player and sets
	/// the weapon counts.
	/// </summary>
	void loadNextLevel(int levelNumber)
	{
			totalLevels[levelNumber].SetActive(true);
	}
	
	/// <summary>
	/// Called from both end dialogs, so a scene requests ad 2 at most once whichever way the level
	/// ends.
	/// </summary>
	void showAds()
	{
		if (!displayAdsOnce)
		{
			displayAdsOnce=true;
				PlayerPrefs.SetInt("ChartBoastPart",1);
				Debug.Log ("Interstitial Call Sent Now Show Ad = Gameplay(Fail/Complete) Interstitial");   
				ConsoliGSSUtills.showAd (2);
		}
	}
}
