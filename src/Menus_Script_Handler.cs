/*
 * Drives the main menu scene. It switches between the main menu, level selection, about and
 * settings panels, opens outside links, and turns purchase and rewarded-video results into level
 * unlocks. Progress is kept in PlayerPrefs, chiefly the unlocked-level count under
 * GameConstants.unlockedPref: levelCheck reads it to enable level buttons, and rewarded videos and
 * the unlock-all purchase raise it. Awake sets up the privacy link and the about option before
 * Start plays music, shows the loading overlay and ads, and may jump straight into level
 * selection. The inLevelSelection flag decides what Escape does, and PlayerPrefs flags limit the
 * main-menu ad to one showing each time it is armed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
 

using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Implementing IGSSInAppPurchases lets this object be passed to PurchaseItem and restorePurchases,
/// so purchase results come back through PurchaseSuccessful and PurchaseCanceled.
/// </summary>
public class Menus_Script_Handler : MonoBehaviour, IGSSInAppPurchases {
   public GameObject PlayButton,inAppSheet,RemoveAdsButton,loadingScreenObject,main_menu_screen,main_menu_3d,level_selection, swordSelectionDialogue,watchVideoButton,
			unlockAllButton,restore,noAbout_US_MoreApps;
	public Image privacyButton;
	public GameObject aboutUs_Dialoug,aboutUsButton;
	public string aboutUs_text;
	public Text aboutUs_Text_UI;
	public GameObject settings_Dialoug,lowCheck,mediumCheck,highCheck;
	public string fb_Link,youTube_Link,gPlus_Link,twitterLink;

	/// <summary>
	/// inLevelSelection is set true by playButton and false by backButton, and Update reads it to
	/// choose what Escape does.
	/// </summary>
	public bool inLevelSelection,enableHints_loadingScreen,usingAboutUs_Dialoug,clearData;

   
   /// <summary>
   /// SKUS[0] is treated as the remove-ads product and SKUS[1] as unlock-all, so the list must hold
   /// at least two entries.
   /// </summary>
   public PELDERIXInAppPurchases pelderixInApp;

	  
	
	[Header ("Audio Ref")]
	public Slider volumeSilder_ref;
	public Slider musicSilder_ref;

	[Header("Privacy Stuff")]
	public string[] temp_privacyLink;
	public string privacyLink;
	/// <summary>
	/// Only the first true flag in this order is used by selectingPrivacyLink, and each flag maps
	/// to the same index (0 to 4) in temp_privacyLink and privacyIcons.
	/// </summary>
	public bool vital_PrivacyLink, pelderix_PrivacyLink, ELRITRO_PrivacyLink, VALBETRA_PrivacyLink, PELVEDOR_PrivacyLink;
	public Sprite[] privacyIcons;

	void OnEnable()
	{
		// Subscribing here and unsubscribing in OnDisable stops the static event from calling
		// RewardedVideoShown on a disabled or destroyed menu.
		ConsoliAds.onRewardedVideoAdShownEvent += RewardedVideoShown;
	}

	void OnDisable()
	{
		ConsoliAds.onRewardedVideoAdShownEvent -= RewardedVideoShown;
	}
	
	void Awake(){
		// Time.timeScale carries over between scenes, so it is reset here; the 4-second wait in
		// loadScreenDisplay uses scaled time and would never finish if time were left stopped.
		Time.timeScale = 1.0f;
		selectingPrivacyLink ();


		if(enableHints_loadingScreen){
			Hint_Populate_Data.enableHints = true;
		} else{
			Hint_Populate_Data.enableHints = false;
		}

		// Exactly one of the about button and the no-about object is shown.
		if(usingAboutUs_Dialoug){
			aboutUs_Text_UI.text = aboutUs_text;
			aboutUsButton.SetActive (true);
			noAbout_US_MoreApps.SetActive(false);
		}else{
			noAbout_US_MoreApps.SetActive(true);
			aboutUsButton.SetActive (false);
		}
	}
	
	// Use this for initialization
	void Start (){

		SoundManager_Script._instance.playMusic_Sound (SoundManager_Script._instance.mmSound);

		StartCoroutine (loadScreenDisplay ());

		// Only a stored value of 1 hides the button; a missing key reads as 0 and shows it.
		if(PlayerPrefs.GetInt("RemoveAds")==1){
            RemoveAdsButton.SetActive(false);
		} else{
            RemoveAdsButton.SetActive(true);

		}

		// This runs before the Coming_From_GP check, so the ChartBoastPart flag set below arms the
		// ad for the next return to the main menu, not for this one.
		showMainMenuAds ();

		//if it's true, Play will start automaticly.
		if (PlayerPrefs.GetString("Coming_From_GP").Equals("Yes"))
		{
			// playButton runs while the key still reads "Yes", so it skips its click sound; the
			// key is deleted only afterwards.
			playButton();
			//this clears the global variable 'Coming_From_GP'.
			PlayerPrefs.DeleteKey("Coming_From_GP");
			//it works for showing the ChartBoost interstitial ad in the first MainMenu.
			PlayerPrefs.SetInt("ChartBoastPart", 1);
		}
	}

	/// <summary>
    /// Select Privacy Link from Gui.
    /// </summary>
	public void selectingPrivacyLink()
	{
		// Example: if pelderix_PrivacyLink and VALBETRA_PrivacyLink are both true, index 1 wins.
		// If no flag is true, privacyLink keeps its inspector value and the sprite is unchanged,
		// but SetNativeSize still resizes the image to that sprite.
		if(vital_PrivacyLink)
		{
			privacyLink = temp_privacyLink[0];
			privacyButton.sprite = privacyIcons[0];
		}
		else if(pelderix_PrivacyLink)
		{
			privacyLink = temp_privacyLink[1];
			privacyButton.sprite = privacyIcons[1];
		}
		else if(ELRITRO_PrivacyLink)
		{
			privacyLink = temp_privacyLink[2];
			privacyButton.sprite = privacyIcons[2];
		}
		else if(VALBETRA_PrivacyLink)
		{
			privacyLink = temp_privacyLink[3];
			privacyButton.sprite = privacyIcons[3];
		}
		else if(PELVEDOR_PrivacyLink)
		{
			privacyLink = temp_privacyLink[4];
			privacyButton.sprite = privacyIcons[4];
		}

		privacyButton.SetNativeSize ();
	}
	
	public void privacyPolicy(){

		if (null != SoundManager_Script._instance)
		{
			SoundManager_Script._instance.buttonClickSound();
		}

		// privacyLink is the value chosen by selectingPrivacyLink in Awake.
		Application.OpenURL (privacyLink);
	
	}

	private void showMainMenuAds()
    {
		// The ad shows only while ChartBoastPart is 1, and that flag is cleared after showing, so
		// later backButton calls show nothing until it is set to 1 again. Both branches show the
		// same ad; MM_Ad_Call only alternates between 0 and 1 on each showing.
		if (PlayerPrefs.GetInt("ChartBoastPart") == 1)
		{
			if (PlayerPrefs.GetInt("MM_Ad_Call") == 0)
			{
				ConsoliPELDERIXUtills.showAd(1);
				Debug.Log("Calling 1st ConsoliPELDERIXUtills.showAd = 1");
				PlayerPrefs.SetInt("MM_Ad_Call", 1);

			}
			else
			{
				ConsoliPELDERIXUtills.showAd(1);
				Debug.Log("Calling 2nd ConsoliPELDERIXUtills.showAd = 1");
				PlayerPrefs.SetInt("MM_Ad_Call", 0);
			}

			PlayerPrefs.SetInt("ChartBoastPart", 0);
		}
	}

	IEnumerator loadScreenDisplay(){


		Debug.Log ("Banner Call Sent Now Show Ad = Banner");
		ConsoliPELDERIXUtills.showBanner ();

		// The overlay hides the menu for 4 seconds of scaled time while the banner request goes
		// out.
		loadingScreenObject.SetActive (true);
		
		yield return new WaitForSeconds(4);
		loadingScreenObject.SetActive (false);
		
	}



	// Update is called once per frame
	void Update () {
		
		// On the main menu, Escape asks for the exit ad. In level selection, it acts like the back
		// button.
		if (!inLevelSelection) {
			if (Input.GetKeyDown (KeyCode.Escape)) {
				Debug.Log("Interstitial Call Sent Now Show Ad = AppExit Interstitial");
				ConsoliPELDERIXUtills.showExitAd();
			}
		}else{


			if (Input.GetKeyDown (KeyCode.Escape)) {
				
				backButton ();
			}
		}
	}

	public void aboutUsDialoug(bool show){

		if (null != SoundManager_Script._instance)
		{
			SoundManager_Script._instance.buttonClickSound();
		}

		// The else-if branch runs exactly when show is false, so true opens the dialog and false
		// closes it.
		if (show) {
			
			aboutUs_Dialoug.SetActive (true);

		} else if (!show) {
			
			aboutUs_Dialoug.SetActive (false);

		}
	}

	public void settingsDialoug(bool show){

		if (null != SoundManager_Script._instance)
		{
			SoundManager_Script._instance.buttonClickSound();
		}

		if (show) {
			
			settings_Dialoug.SetActive (true);

		} else if (!show) {
			
			settings_Dialoug.SetActive (false);

		}
	}

	public void rateUSButton(){

		if (null != SoundManager_Script._instance)
		{
			SoundManager_Script._instance.buttonClickSound();
		}

		ConsoliAds.Instance.LogScreen ("User Rated from Main Menu Button");
		// Both this URL and the one in moreAppsButton come from the ad library, not from inspector
		// fields.
		Application.OpenURL (ConsoliAds.Instance.RateUsURL());
	}
	public void moreAppsButton(){

		if (null != SoundManager_Script._instance)
		{
			SoundManager_Script._instance.buttonClickSound();
		}

		ConsoliAds.Instance.LogScreen ("User Rated from Main Menu Button");
		Application.OpenURL (ConsoliAds.Instance.MoreFunURL());
	}

	public void visitFacebook(){
		if (null != SoundManager_Script._instance)
		{
			SoundManager_Script._instance.buttonClickSound();
		}

		Application.OpenURL(fb_Link);
	}
	public void visitYoutube(){
		if (null != SoundManager_Script._instance)
		{
			SoundManager_Script._instance.buttonClickSound();
		}

		Application.OpenURL (youTube_Link);
	}
	public void visitTwitter(){
		if (null != SoundManager_Script._instance)
		{
			SoundManager_Script._instance.buttonClickSound();
		}

		Application.OpenURL (twitterLink);
	}

	public void visitGooglePlus(){
		if (null != SoundManager_Script._instance)
		{
			SoundManager_Script._instance.buttonClickSound();
		}

		Application.OpenURL (gPlus_Link);
	}

	// after this game will display level_selection Screen to Player
	public void playButton(){

		// The click sound is skipped only when Start enters level selection on its own.
		if (null != SoundManager_Script._instance && !PlayerPrefs.GetString("Coming_From_GP").Equals("Yes"))
		{
			SoundManager_Script._instance.buttonClickSound();
		}

		main_menu_screen.SetActive (false);
		main_menu_3d.SetActive(false);
		level_selection.SetActive (true);
		inLevelSelection = true;
		// This refreshes the unlock buttons and the level buttons each time the panel opens.
		level_selection_initaliztion ();
	}

	public void changeQuality_Settings(int quality){
		if (null != SoundManager_Script._instance)
		{
			SoundManager_Script._instance.buttonClickSound();
		}

		// Menu choices 1, 2 and 3 map to quality indexes 1, 3 and 5, so the project's quality list
		// needs at least six entries. Any other number changes nothing, including the check marks.
		switch(quality){

		case 1:
			QualitySettings.SetQualityLevel (1, false);
			QualitySettings.vSyncCount = 0;
			QualitySettings.antiAliasing = 0;
			
			lowCheck.SetActive (true);
			mediumCheck.SetActive (false);
			highCheck.SetActive (false);

			break;

		case 2:
			QualitySettings.SetQualityLevel (3, false);
			QualitySettings.vSyncCount = 0;
			QualitySettings.antiAliasing = 0;
			
			lowCheck.SetActive (false);
			mediumCheck.SetActive (true);
			highCheck.SetActive (false);
			break;

		case 3:
			QualitySettings.SetQualityLevel (5, false);
			QualitySettings.vSyncCount = 0;
			// Only the high setting turns anti-aliasing on; vSync is off for all three.
			QualitySettings.antiAliasing = 1;
			
			lowCheck.SetActive (false);
			mediumCheck.SetActive (false);
			highCheck.SetActive (true);
			break;

		}
	}

	/// <summary>
	/// The buttons are in level order, so level[i] is level i+1. Child 0 of each is hidden once
	/// that level is unlocked.
	/// </summary>
	public GameObject[] level;

	public int playerPrefUnlockValue;
	public GameObject[] swordsButton;
	public Text coinsText;
	
	
	public void level_selection_initaliztion(){

		Time.timeScale = 1;
		
		// Example: with 10 level buttons and a stored count of 10 or more, both the unlock-all and
		// watch-video buttons are hidden, because nothing is left to unlock.
		if (PlayerPrefs.GetInt(GameConstants.unlockedPref) >= level.Length){
			unlockAllButton.SetActive (false);
			watchVideoButton.SetActive (false);
		}

		ConsoliAds.Instance.LogScreen ("Showing : " + Application.loadedLevelName);
        levelCheck();
    }




    public void levelCheck()
    {
       
        // The default of 1 keeps the first level playable on a fresh install. Example: a count of
        // 3 enables level[0] to level[2]. Buttons are only ever enabled here, never locked again.
        // The loop indexes level directly, so the count must not exceed level.Length.
        playerPrefUnlockValue = PlayerPrefs.GetInt(GameConstants.unlockedPref, 1);

        for (var i = 0; i < playerPrefUnlockValue; i++)
        {
            level[i].GetComponent<Button>().interactable = true;
            level[i].transform.GetChild(0).gameObject.SetActive(false);
        }

       
    }
	
	
	public void PlayLevel (int levelNumber)
	{

		if (null != SoundManager_Script._instance)
		{
			SoundManager_Script._instance.buttonClickSound();
		}

		loadingScreenObject.SetActive (true);
		// Every level loads the same scene; the chosen number is passed on only through
		// PlayerPrefs.
		PlayerPrefs.SetInt(GameConstants.selectedPref, levelNumber);
		Application.LoadLevel ("Level1");

	}
	
	/// <summary>
	/// swordsPrice is set by DecidePrice and read by BuySword, so DecidePrice must run first.
	/// </summary>
	private int swordsPrice;
	
	/// <summary>
	/// An unlocked sword is equipped. A locked one is priced and bought, and a successful BuySword
	/// calls back into this method, which then takes the equip branch.
	/// </summary>
	public void swordsSelection(int swordNo){

		initializeSwordSelection ();
		
		if (GameConstants.getSwordUnlocked (swordNo) == 1) {
			
			GameConstants.swordNumber = swordNo;
			
			// Sword numbers start at 1, so swordNo-1 is its button index; child 1 marks the
			// equipped sword.
			swordsButton[swordNo -1].transform.GetChild(1).gameObject.SetActive (true);

		} else {
			DecidePrice (swordNo);
			BuySword (swordNo);
		}

	}
	
	public void startGame(){

		if (null != SoundManager_Script._instance)
		{
			SoundManager_Script._instance.buttonClickSound();
		}

		loadingScreenObject.SetActive (true);
		Application.LoadLevel ("Level1");

	}
	
	public void backButton(){

		if (null != SoundManager_Script._instance)
		{
			SoundManager_Script._instance.buttonClickSound();
		}

		main_menu_screen.SetActive (true);
		main_menu_3d.SetActive(true);
		level_selection.SetActive (false);
		inLevelSelection = false;

		showMainMenuAds ();
	}
	
	/// <summary>
	/// Only swords 2 to 4 have prices. For any other number, swordsPrice keeps its previous value,
	/// which is 0 until first set.
	/// </summary>
	public void DecidePrice(int swordNo){
		switch (swordNo) {
		case 2:
			swordsPrice = 600;

			break;

		case 3:
			swordsPrice = 1000;
			
			break;

		case 4:
			swordsPrice = 1500;
			break;

			
		}
		
		
	}
	
	private void initializeSwordSelection(){

		coinsText.text = string.Empty + GameConstants.getCoins ();

		// Every unlocked sword is labelled Equip and its child 1 marker is cleared, so after
		// swordsSelection only the sword just equipped shows the marker among unlocked ones.
		for(int i = 0 ; i < swordsButton.Length ; i ++){
			
			if(GameConstants.getSwordUnlocked(i+1) == 1){
				swordsButton[i].transform.GetChild(0).GetComponent <Text> ().text = "Equip";
				swordsButton[i].transform.GetChild(1).gameObject.SetActive(false);
			}
		}
	}

	public void BuySword (int swordNo)
	{

		if (null != SoundManager_Script._instance)
		{
			SoundManager_Script._instance.buttonClickSound();
		}

		// Example: 700 coins and a price of 600 leave 100 coins and unlock the sword. With too few
		// coins, nothing changes and no message is shown.
		if (swordsPrice <= GameConstants.getCoins ()) {
			
			GameConstants.setCoins (GameConstants.getCoins () - swordsPrice);
			GameConstants.setSwordUnlocked (swordNo);
			
			coinsText.text = string.Empty + GameConstants.getCoins ();
            
			swordsSelection (swordNo);

		}
		
	}


    public void RewardedVideoShown()
    {
		// Each completed video unlocks one more level; a stored count of 3 becomes 4, and the
		// refresh enables the new button.
		PlayerPrefs.SetInt(GameConstants.unlockedPref, PlayerPrefs.GetInt(GameConstants.unlockedPref, 1) + 1);

		level_selection_initaliztion();
    }
    
	public void WatchVideoPressed()
    {

		if (null != SoundManager_Script._instance)
		{
			SoundManager_Script._instance.buttonClickSound();
		}

		ConsoliPELDERIXUtills.logScreen("WatchVideoRequested.");

		// This only requests the video. The unlock happens later in RewardedVideoShown, when the
		// ad library raises its shown event.
		ConsoliPELDERIXUtills.showRewardedVideo();
    }

    



	public void unlockAllButtonPressed()
    {

		if (null != SoundManager_Script._instance)
		{
			SoundManager_Script._instance.buttonClickSound();
		}

		handlerIAPItem (pelderixInApp.SKUS [1].ID);
        
	}

	public void RestoreButtonClick()
    {
		if (null != SoundManager_Script._instance)
		{
			SoundManager_Script._instance.buttonClickSound();
		}

		// Restored purchases are reported through the same PurchaseSuccessful callback as new
		// ones.
		PELDERIXInAppPurchases.restorePurchases (this);

    }

	public void RemoveAdsButtonPressed()
    {

		if (null != SoundManager_Script._instance)
		{
			SoundManager_Script._instance.buttonClickSound();
		}

        handlerIAPItem(pelderixInApp.SKUS[0].ID);


    }
    
	public void handlerIAPItem (string id)
	{
		PELDERIXInAppPurchases.PurchaseItem(id, this);
	}

	public void PurchaseSuccessful (string Id)
	{
		
		// The two product checks are separate ifs, so an id matching neither product is ignored.
		if (Id.Equals(pelderixInApp.SKUS[0].ID)) {
			
			ConsoliPELDERIXUtills.logScreen ("Remove Ads In Apps Purchased Successfully");
			ConsoliPELDERIXUtills.removeAds();
			RemoveAdsButton.SetActive (false);
		}

		if (Id.Equals(pelderixInApp.SKUS[1].ID)) {
			
			ConsoliPELDERIXUtills.logScreen ("Unlock All(Levels) In Apps Purchased Successfully");
           
            // Setting the count to level.Length and refreshing enables every level button and
            // hides both the unlock-all and watch-video buttons.
            PlayerPrefs.SetInt(GameConstants.unlockedPref, level.Length);

			level_selection_initaliztion ();
		}
       

		
	}
	
	public void PurchaseCanceled (string Id)
	{
		
		if (pelderixInApp.SKUS [0].ID.Equals (Id)) {
			
			Debug.Log ("######################## Remove Ads InApp Canceled ###########################");
		}

		if (pelderixInApp.SKUS [1].ID.Equals (Id)) {
			
			Debug.Log ("######################## Unlock All(Levels) InApp Canceled ###########################");
		}

		
		// The in-app sheet is hidden on any cancel, whichever product id is reported.
		inAppSheet.SetActive (false);
		
	}
	
	
}
