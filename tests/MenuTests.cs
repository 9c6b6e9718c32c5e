/*
 * Drives the main menu with host commands and checks loading hints, level selection, the sword
 * shop, ads, purchases, settings and outgoing links through objects, prefs and printed output.
 * Open and Marked read button state from child objects. Open needs the level button to be
 * interactable with its first child inactive. Marked needs the second child of the sword entry to
 * be active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// Both parts must hold: an interactable button whose first child is still active counts as
	/// closed.
	/// </summary>
	static bool Open(int level)
	{
		return Get<Button>("Level" + level + "Button").interactable && !Find("Level" + level + "Button").transform.GetChild(0).gameObject.activeSelf;
	}

	static bool Marked(int sword)
	{
		return Find("Sword" + sword).transform.GetChild(1).gameObject.activeSelf;
	}

	[Fact]
	public void MenuStartShowsLoadingHintsBannerMusicAndRemoveAdsButton()
	{
		// The banner is shown within 0.1 seconds. The hint changes by 2.2 seconds and the loading
		// screen is gone by 4.1 seconds. No ad is requested once the menu is up.
		Assert.Contains("banner shown", Run("wait 0.1"));
		string hint = TextOf("HintText");
		Assert.StartsWith("Hint: ", hint);
		Run("wait 2.1");
		Assert.NotEqual(hint, TextOf("HintText"));
		Run("wait 1.9");
		Assert.Null(Find("LoadingScreen"));
		AudioSource music = Get<AudioSource>("Music");
		Assert.Equal("MenuMusic", music.clip.name);
		Assert.True(music.isPlaying);
		Assert.NotNull(Find("RemoveAdsButton"));
		Assert.DoesNotContain("ad requested", Run("wait 0.1"));
	}

	[Fact]
	public void LevelSelectionOpensUnlockedLevelsAndEscapeGoesBackThenExits()
	{
		// With two levels unlocked, levels 1 and 2 are open, 3 is closed and the unlock-all button
		// shows.
		PlayerPrefs.SetInt(GameConstants.unlockedPref, 2);
		Run("send Menu playButton");
		Assert.True(Open(1) && Open(2));
		Assert.False(Open(3));
		Assert.NotNull(Find("UnlockAllButton"));
		// ChartBoastPart is set to 1 before the Escape that is expected to request an ad. A second
		// Escape on the main screen prints the exit ad.
		PlayerPrefs.SetInt("ChartBoastPart", 1);
		Assert.Contains("ad requested for scene 1", Run("key Escape"));
		Assert.Null(Find("LevelSelection"));
		Assert.NotNull(Find("MainMenuScreen"));
		Assert.Contains("exit ad", Run("key Escape"));

		// With all four unlocked, the unlock-all and watch-video buttons are gone.
		PlayerPrefs.SetInt(GameConstants.unlockedPref, 4);
		Run("send Menu playButton", "send Menu backButton", "send Menu playButton");
		Assert.True(Open(4));
		Assert.Null(Find("UnlockAllButton"));
		Assert.Null(Find("WatchVideoButton"));
	}

	[Fact]
	public void PlayLevelStoresTheLevelAndStartGameLoadsTheStoredOne()
	{
		// PlayLevel loads build index 2 and stores 3 in the selected pref. startGame later reloads
		// that stored level.
		Run("send Menu PlayLevel 3", "wait 0.1");
		Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
		Assert.Equal(3, Pref(GameConstants.selectedPref));
		Assert.NotNull(Find("Level3"));
		Run("send Gameplay home", "wait 0.1", "send Menu startGame", "wait 0.1");
		Assert.NotNull(Find("Level3"));
	}

	[Fact]
	public void SwordShopBuysAffordableSwordsAndEquipsOwnedOnesWithOneMark()
	{
		// The 1600 coins buy exactly swords 3 and 2, leaving 0. Selecting an owned sword equips it
		// at no cost, moves the single mark and relabels the other owned sword "Equip". Sword 4
		// stays locked with no coins.
		GameConstants.setCoins(1600);
		Run("send Menu swordsSelection 3", "send Menu swordsSelection 2");
		Assert.Equal(0, GameConstants.getCoins());
		Assert.Equal("0", TextOf("Coins"));
		Assert.Equal(2, GameConstants.swordNumber);
		Assert.True(Marked(2));
		Assert.False(Marked(3));
		Run("send Menu swordsSelection 3");
		Assert.Equal(3, GameConstants.swordNumber);
		Assert.True(Marked(3));
		Assert.False(Marked(2));
		Assert.Equal("Equip", Find("Sword2").transform.GetChild(0).GetComponent<Text>().text);
		Run("send Menu swordsSelection 4");
		Assert.Equal(0, GameConstants.getSwordUnlocked(4));
		Assert.False(Marked(4));
	}

	[Fact]
	public void RewardedVideoUnlocksOneLevelAndOtherAdsDoNot()
	{
		Run("send Menu playButton");
		// The rewarded video raises the unlock to 2 and opens that level. The interstitial shown
		// on backButton leaves it at 2.
		Assert.Contains("AppNext: interstitial shown", Run("send Menu WatchVideoPressed"));
		Assert.Equal(2, Pref(GameConstants.unlockedPref));
		Assert.True(Open(2));
		PlayerPrefs.SetInt("ChartBoastPart", 1);
		Assert.Contains("interstitial shown", Run("send Menu backButton"));
		Assert.Equal(2, Pref(GameConstants.unlockedPref));
	}

	[Fact]
	public void PurchasesAreCanceledUntilPaidThenRemoveAdsUnlockAllAndRestore()
	{
		// While payments are refused the purchase is canceled: no sheet, no pref and the button
		// stays.
		Run("send Menu RemoveAdsButtonPressed");
		Assert.Null(Find("InAppSheet"));
		Assert.Equal(0, Pref("RemoveAds"));
		Assert.NotNull(Find("RemoveAdsButton"));

		PELDERIXInAppPurchases.acceptPayment = true;
		Run("send Menu RemoveAdsButtonPressed");
		Assert.Equal(1, Pref("RemoveAds"));
		Assert.Null(Find("RemoveAdsButton"));
		Assert.DoesNotContain("ad requested", Run("key Escape"));
		Run("send Menu playButton", "send Menu unlockAllButtonPressed");
		Assert.Equal(4, Pref(GameConstants.unlockedPref));
		Assert.True(Open(4));
		Assert.Null(Find("UnlockAllButton"));

		// Restore brings both purchases back after DeleteAll wipes every pref, so they are not
		// read from PlayerPrefs.
		PlayerPrefs.DeleteAll();
		Run("send Menu RestoreButtonClick");
		Assert.Equal(1, Pref("RemoveAds"));
		Assert.Equal(4, Pref(GameConstants.unlockedPref));
	}

	[Fact]
	public void SettingsSetQualityWithItsCheckAndStoreAndApplyVolumes()
	{
		// Option 1 sets quality level 1 with the low check. Option 3 sets level 5 with
		// anti-aliasing 1 and moves the check to high.
		Run("send Menu settingsDialoug true", "send Menu changeQuality_Settings 1");
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		Assert.NotNull(Find("LowCheck"));
		Assert.Null(Find("HighCheck"));
		Run("send Menu changeQuality_Settings 3");
		Assert.Equal(5, QualitySettings.GetQualityLevel());
		Assert.Equal(1, QualitySettings.antiAliasing);
		Assert.Null(Find("LowCheck"));
		Assert.NotNull(Find("HighCheck"));

		// Each slider value is stored in its pref and applied to a source: 0.3 for effects on
		// Results and 0.6 for music on Crowd.
		Run("set VolumeSlider 0.3", "send SoundManager changeVolume", "set MusicSlider 0.6", "send SoundManager changeMusic_Vol");
		Assert.Equal(0.3f, PlayerPrefs.GetFloat(GameConstants.fxVolume));
		Assert.Equal(0.6f, PlayerPrefs.GetFloat(GameConstants.musicVolume));
		Assert.Equal(0.3f, Get<AudioSource>("Results").volume);
		Assert.Equal(0.6f, Get<AudioSource>("Crowd").volume);
		Run("send Menu settingsDialoug false");
		Assert.Null(Find("SettingsDialog"));
	}

	[Fact]
	public void LinksAndDialogsOpenTheirPages()
	{
		Run("send Menu aboutUsDialoug true");
		Assert.Equal("A sword and throwing-weapons action game.", TextOf("AboutUsText"));
		Assert.Equal("PelderixPrivacy", Get<Image>("PrivacyButton").sprite.name);
		string said = Run("send Menu privacyPolicy", "send Menu rateUSButton", "send Menu moreAppsButton", "send Menu visitFacebook",
			"send Menu visitYoutube", "send Menu visitTwitter", "send Menu visitGooglePlus");
		// Carriage returns are stripped and each URL must end its line, so a printed URL that only
		// starts with the expected one does not pass.
		foreach (string url in new[] { "https://example.com/privacy/pelderix", "market://details?id=com.example.game", "market://search?q=pub:Example",
			"https://facebook.com/example", "https://youtube.com/example", "https://twitter.com/example", "https://plus.google.com/example" })
			Assert.Contains("Application.OpenURL " + url + "\n", said.Replace("\r", ""));

		Menus_Script_Handler menu = Get<Menus_Script_Handler>("Menu");
		// Setting vital_PrivacyLink makes selectingPrivacyLink choose the other privacy page.
		menu.vital_PrivacyLink = true;
		menu.selectingPrivacyLink();
		Assert.Equal("https://example.com/privacy/vital", menu.privacyLink);
	}
}
