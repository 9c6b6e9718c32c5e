/*
 * Drives gameplay scenes with text commands and checks health, HUD text, prefs and printed output.
 * The GameTest constructor starts the host. Most tests enter a level with Play, then alternate Run
 * calls with assertions on what Find and Get return. A Run call either advances simulated time
 * with wait or acts with send, move, set or key. Timed effects are checked with one wait just
 * short of the expected moment and a second just past it. Output returned by Run is searched with
 * Count to prove an event happened exactly once.
 */
using System.Linq;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameplayTests : GameTest
{
	/// <summary>
	/// Find skips inactive and destroyed objects, so this throws a NullReferenceException if the
	/// named enemy has been removed rather than only killed.
	/// </summary>
	static float Health(string enemy)
	{
		return Get<v_AIController>(enemy).currentHealth;
	}

	static PlayerWeaponManager Weapons { get { return Get<PlayerWeaponManager>("Player"); } }

	/// <summary>
	/// Counts non-overlapping occurrences as the number of pieces minus one: "a X b X" split on "X"
	/// gives three pieces, so the result is 2.
	/// </summary>
	static int Count(string text, string part)
	{
		return text.Split(part).Length - 1;
	}

	[Fact]
	public void LevelStartPlacesThePlayerAndTypesTheObjectiveThenShowsTheControls()
	{
		// Only 0.1 seconds pass here, so the loading screen is still up and the level's starting
		// state is checked before Play's longer wait would hide it.
		Run("send Menu PlayLevel 2", "wait 0.1");
		GameObject player = Find("Player");
		Assert.Equal("(0, 0, -5)", player.transform.position.ToString());
		Assert.Equal(200, player.GetComponent<vThirdPersonController>().maxHealth);
		Assert.Equal(1, Weapons.currentWeapon);
		Assert.Equal(2, GameConstants.noOfKnives);
		Assert.Equal("0 / 1", Gameplay.Targets.text);
		Assert.False(RenderSettings.fog);
		Assert.True(Get<AudioSource>("Crowd").isPlaying);
		Assert.NotNull(Find("LoadingScreen"));
		// After 4.1 seconds in all, the loading screen is gone and the objective is being typed
		// letter by letter, so only its first letter shows until the three-second wait.
		Run("wait 4");
		Assert.Null(Find("LoadingScreen"));
		Assert.Equal("K", TextOf("ObjectiveText"));
		Run("wait 3");
		Assert.Equal("Kill the guard, then reach the ring.", TextOf("ObjectiveText"));
		// Dismissing the objective hands the minimap its target at once, but the controls appear
		// only later, within 2.1 seconds.
		Run("send Gameplay Ok_dailoug_pressed");
		Assert.Same(player, Get<bl_MiniMap>("MiniMap").m_Target);
		Assert.Null(Find("Controls"));
		Run("wait 2.1");
		Assert.NotNull(Find("Controls"));
		Assert.NotNull(Find("WeaponButtons"));
	}

	[Fact]
	public void StarsHomeOnTheNearestEnemyAndKillingEveryTargetWins()
	{
		Play(1);
		Assert.True(RenderSettings.fog);
		// The 0.7-second wait lets the star land. Enemy1 drops to 20 while Enemy2 stays at 40, so
		// one star hits one enemy. StarsText then shows the stars left.
		Run("send Gameplay ThrowStar", "wait 0.7");
		Assert.Equal(20, Health("Enemy1"));
		Assert.Equal(40, Health("Enemy2"));
		Assert.Equal("5", Gameplay.StarsText.text);
		Run("send Gameplay ThrowStar", "wait 0.7");
		// A killed enemy keeps its object, so Find still returns it, but its tag is cleared and
		// the counter moves to one of two.
		Assert.Equal("Untagged", Find("Enemy1").tag);
		Assert.Equal("1 / 2", Gameplay.Targets.text);
		// Two more throws take Enemy2 from 40 to 0 and complete the count.
		Run("send Gameplay ThrowStar", "wait 0.7", "send Gameplay ThrowStar", "wait 0.7");
		Assert.Equal(0, Health("Enemy2"));
		Assert.Equal("2 / 2", Gameplay.Targets.text);
		// The win dialog must appear between 2.5 and 3 seconds after the last throw's wait.
		Run("wait 2.5");
		Assert.Null(Find("LevelCompleteDialog"));
		Run("wait 0.5");
		Assert.NotNull(Find("LevelCompleteDialog"));
	}

	[Fact]
	public void ArrowsFlyStraightAndTheArenaBringsInItsNextEnemy()
	{
		Play(3);
		// The first arrow is fired from three units to the side and the second from the start
		// position. The expected healths, 80 and then 40, pin down what each shot does to Enemy1.
		Run("move Player 3 0 -5", "send Gameplay ThrowArrow", "wait 1");
		Assert.Equal(80, Health("Enemy1"));
		Run("move Player 0 0 -5", "send Gameplay ThrowArrow", "wait 1");
		Assert.Equal(40, Health("Enemy1"));
		// Enemy2 is absent until the third arrow kills Enemy1, and Enemy3 stays absent after that.
		// The arena cutscene then runs for less than 4.7 seconds.
		Assert.Null(Find("Enemy2"));
		Run("send Gameplay ThrowArrow", "wait 1");
		Assert.Equal("1 / 3", Gameplay.Targets.text);
		Assert.NotNull(Find("Enemy2"));
		Assert.Null(Find("Enemy3"));
		Assert.NotNull(Find("ArenaCutscene"));
		Run("wait 4.7");
		Assert.Null(Find("ArenaCutscene"));
	}

	[Fact]
	public void SpearsKillAndAnEmptyWeaponSwitchesToTheNextWithAmmo()
	{
		Play(4);
		Assert.NotNull(Find("SpearsPanel"));
		Run("send Gameplay ThrowSpear", "wait 1");
		// Health goes to -50, so damage past zero is not clamped, and one spear is left.
		Assert.Equal(-50, Health("Enemy1"));
		Assert.Equal("1", Gameplay.spearText.text);
		// No wait follows the second throw: the switch to weapon 1, the sword icon and the hidden
		// panel must all happen within the send itself.
		Run("send Gameplay ThrowSpear");
		Assert.Equal(1, Weapons.currentWeapon);
		Assert.Equal("SwordIcon", Weapons.SwitchBtn.sprite.name);
		Assert.Null(Find("SpearsPanel"));
	}

	[Fact]
	public void SwitchingSkipsEmptyWeaponsAndOnlyArrowsTakeTheBow()
	{
		Play(3);
		// Level 3 starts with the bow held in the left hand and the arrow icon and panel shown.
		vMeleeManager melee = Get<vMeleeManager>("Player");
		Assert.Same(Get<vMeleeWeapon>("Bow"), melee.leftWeapon);
		Assert.Equal("ArrowIcon", Weapons.SwitchBtn.sprite.name);
		Assert.NotNull(Find("ArrowsPanel"));
		// The first switch drops the bow object and empties the left hand for the sword in the
		// right. The second switch goes from 1 straight to 4.
		Run("send Player switchWeapon");
		Assert.Equal(1, Weapons.currentWeapon);
		Assert.Null(Find("Bow"));
		Assert.Null(melee.leftWeapon);
		Assert.Same(Get<vMeleeWeapon>("Sword"), melee.rightWeapon);
		Assert.Null(Find("ArrowsPanel"));
		Run("send Player switchWeapon");
		Assert.Equal(4, Weapons.currentWeapon);
	}

	[Fact]
	public void WeaponPickUpGivesItsWeaponAndAToolJustVanishes()
	{
		Play(2);
		// The log captured from this move is checked for the pickup's marker being removed.
		string said = Run("move Player 5 0 0", "wait 0.1");
		Assert.Equal(3, Weapons.currentWeapon);
		Assert.NotNull(Find("Knife"));
		Assert.Null(Find("KnifePickUp"));
		Assert.Contains("marker of KnifePickUp removed", said);
		Assert.Equal("PickUp", Get<AudioSource>("Effects").clip.name);
		// The tool pickup at the opposite side disappears but leaves the weapon at 3.
		Run("move Player -5 0 0", "wait 0.1");
		Assert.Null(Find("ToolPickUp"));
		Assert.Equal(3, Weapons.currentWeapon);
	}

	[Fact]
	public void KnivesKillThenTheFinalRingAppearsAndWins()
	{
		Play(2);
		// The knife kill leaves health at -50 and brings up the final ring.
		Run("move Player 5 0 0", "wait 0.1", "send Gameplay ThrowKnife", "wait 1");
		Assert.Equal(-50, Health("Enemy1"));
		Assert.NotNull(Find("FinalRing"));
		// Killing the target alone does not win, even after 3.5 seconds. The dialog comes only
		// after the player stands at the ring, between 1.4 and 1.6 seconds later, and the ring is
		// then removed.
		Run("wait 3.5");
		Assert.Null(Find("LevelCompleteDialog"));
		Run("move Player 0 0 20", "wait 1.4");
		Assert.Null(Find("LevelCompleteDialog"));
		Run("wait 0.2");
		Assert.NotNull(Find("LevelCompleteDialog"));
		Assert.Null(Find("FinalRing"));
	}

	[Fact]
	public void RingPlaysItsCutsceneShowsItsTextAndOpensTheDoor()
	{
		Play(4);
		// Walking into the ring at (0, 0, -10) starts its cutscene and hides the controls within
		// 0.1 seconds.
		Run("move Player 0 0 -10", "wait 0.1");
		Assert.NotNull(Find("RingCutscene"));
		Assert.Null(Find("Controls"));
		Assert.Null(Find("ExtraText"));
		// The door's animator stays disabled for the first second and is enabled by five seconds,
		// when the ring is gone. Opening the door does not finish the level.
		Run("wait 1");
		Assert.Equal("The gate opens.", TextOf("Text"));
		Assert.False(Get<Animator>("Door").enabled);
		Run("wait 4");
		Assert.Null(Find("ExtraText"));
		Assert.True(Get<Animator>("Door").enabled);
		Assert.Null(Find("DoorRing"));
		Assert.Null(Find("LevelCompleteDialog"));
	}

	[Fact]
	public void PlayerDeathLosesTheLevelOrPlaysTheDeathSceneAndWins()
	{
		Play(1);
		// In level 1 a death shows the fail dialog between 2.9 and 3.1 seconds later.
		Run("send Gameplay PlayerDied", "wait 2.9");
		Assert.Null(Find("LevelFailDialog"));
		Run("wait 0.2");
		Assert.Equal("You have got killed by enemies, Better luck next time.", TextOf("FailText"));

		Run("send Gameplay home", "wait 0.1");
		// In level 4 a death instead plays the ending, and the level is won between 4.9 and 5.1
		// seconds after it.
		Play(4);
		Run("send Gameplay PlayerDied", "wait 0.1");
		Assert.NotNull(Find("Ending"));
		Run("wait 4.8");
		Assert.Null(Find("LevelCompleteDialog"));
		Run("wait 0.2");
		Assert.NotNull(Find("LevelCompleteDialog"));
	}

	[Fact]
	public void WinningPaysUnlocksOnlyFromTheHighestLevelAndAsksForARatingOnce()
	{
		// With level 3 as the highest unlocked, winning it unlocks 4 and pays 200 coins. Time is
		// frozen and one vibration and one ad request are printed.
		PlayerPrefs.SetInt(GameConstants.unlockedPref, 3);
		Play(3);
		string said = Run("send Gameplay level_complete_dailoug");
		Assert.Equal(200, GameConstants.getCoins());
		Assert.Equal(4, Pref(GameConstants.unlockedPref));
		Assert.Equal(1, Count(said, "Handheld.Vibrate"));
		Assert.Equal(1, Count(said, "ad requested for scene 2"));
		Assert.True(Time.timeScale < 0.001f);
		Assert.True(Get<AudioSource>("Results").isPlaying);
		Assert.Equal("LevelComplete", Get<AudioSource>("Results").clip.name);
		// On the first win the rating dialog is shown before the complete dialog, which appears
		// only after "not now".
		Assert.Null(Find("LevelCompleteDialog"));
		Assert.Contains("Application.OpenURL market://details", Run("send Gameplay rateUSButton"));
		Run("send Gameplay not_now_rate");
		Assert.NotNull(Find("LevelCompleteDialog"));
		Assert.Null(Find("RateUsDialog"));

		Run("send Gameplay next_button_pressed", "wait 0.1");
		Assert.NotNull(Find("LevelSelection"));
		// A second win of level 3 pays another 200, for 400, but leaves the unlock at 4 because 3
		// is no longer the highest. It skips the rating dialog.
		Play(3);
		Run("send Gameplay level_complete_dailoug");
		Assert.Equal(400, GameConstants.getCoins());
		Assert.Equal(4, Pref(GameConstants.unlockedPref));
		Assert.Null(Find("RateUsDialog"));
		Assert.NotNull(Find("LevelCompleteDialog"));
	}

	[Fact]
	public void WinningTheLastLevelUnlocksNothingAndTheMenuOpensLevelSelection()
	{
		// Level 4 is the last, so winning it leaves the unlock at 4, and "next" leads to level
		// selection. The Coming_From_GP pref is expected to read as empty.
		PlayerPrefs.SetInt(GameConstants.unlockedPref, 4);
		Play(4);
		Run("send Gameplay level_complete_dailoug", "send Gameplay next_button_pressed", "wait 0.1");
		Assert.Equal(4, Pref(GameConstants.unlockedPref));
		Assert.NotNull(Find("LevelSelection"));
		Assert.Equal("", PlayerPrefs.GetString("Coming_From_GP"));
	}

	[Fact]
	public void ALevelIsLostOnceWithItsMessageAndCannotThenBeWon()
	{
		Play(1);
		// The first fail wins. The later complete and fail calls change neither the text, the
		// coins, the clip, nor the single vibration and ad request.
		string said = Run("send Gameplay level_fail_dailoug Caught", "send Gameplay level_complete_dailoug", "send Gameplay level_fail_dailoug Again");
		Assert.Equal("Caught", TextOf("FailText"));
		Assert.Null(Find("LevelCompleteDialog"));
		Assert.Equal(0, GameConstants.getCoins());
		Assert.Equal("LevelFail", Get<AudioSource>("Results").clip.name);
		Assert.Equal(1, Count(said, "Handheld.Vibrate"));
		Assert.Equal(1, Count(said, "ad requested"));
		Assert.Null(Find("Controls"));
	}

	[Fact]
	public void PauseFreezesTheGameUntilResumeRestartOrHome()
	{
		Play(1);
		// The star is thrown just before Escape pauses the game. Because it is still in flight,
		// Enemy1 stays at 40, and a death during four paused seconds shows no fail dialog.
		Assert.Contains("ad requested for scene 3", Run("send Gameplay ThrowStar", "key Escape"));
		Assert.NotNull(Find("PauseDialog"));
		Assert.Null(Find("MiniMap"));
		Assert.False(Get<AudioSource>("Music").isPlaying);
		Run("send Gameplay PlayerDied", "wait 4");
		Assert.Null(Find("LevelFailDialog"));
		Assert.Equal(40, Health("Enemy1"));
		// 0.7 seconds after resuming, time runs at 1 again and the held star lands, taking Enemy1
		// to 20.
		Run("send Gameplay resume_game_play", "wait 0.7");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(20, Health("Enemy1"));
		Assert.Null(Find("PauseDialog"));
		Assert.True(Get<AudioSource>("Music").isPlaying);

		// Restart reloads build index 2 with its loading screen. Home loads index 1 and requests
		// an ad for scene 1.
		Run("send Gameplay restart_game_play", "wait 0.1");
		Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
		Assert.NotNull(Find("LoadingScreen"));
		Assert.Contains("ad requested for scene 1", Run("send Gameplay home", "wait 0.1"));
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		Assert.NotNull(Find("MainMenuScreen"));
	}

	[Fact]
	public void HudTogglesSprintCrouchAndCamera()
	{
		Play(1);
		Run("send Gameplay sprintToggle");
		Assert.Equal("Sprint", Gameplay.sprintButton.sprite.name);
		Run("send Gameplay sprintToggle", "send Gameplay crouchToggle true");
		Assert.Equal("Walk", Gameplay.sprintButton.sprite.name);
		Assert.Equal("Crouch", Gameplay.CrouchButton.sprite.name);
		Run("send Gameplay CamSwitch");
		Assert.NotNull(Find("CameraState2"));
		Assert.Null(Find("CameraState1"));
		Run("send Gameplay CamSwitch");
		Assert.NotNull(Find("CameraState1"));
	}

	[Fact]
	public void OneSoundManagerPlaysMenuAndGameplayMusicAcrossScenes()
	{
		// The sound manager object carries over between scenes. The Single check proves that no
		// second SoundManager remains after the menu scene loads again. The music clip follows the
		// scene.
		SoundManager_Script first = SoundManager_Script._instance;
		Run("send Menu PlayLevel 1", "wait 0.1");
		Assert.Same(first, SoundManager_Script._instance);
		Assert.Equal("GameplayMusic", Get<AudioSource>("Music").clip.name);
		Assert.False(Get<AudioSource>("Crowd").isPlaying);
		Run("send Gameplay home", "wait 0.1");
		Assert.Same(first, SoundManager_Script._instance);
		Assert.Single(Engine.objects, o => o.name == "SoundManager");
		Assert.Equal("MenuMusic", Get<AudioSource>("Music").clip.name);
		Assert.Equal("Click", Get<AudioSource>("Effects").clip.name);
	}

	[Fact]
	public void AdAdapterShowsWhatLoadedLoadsTheNextAndReportsFailures()
	{
		AdNetwork adapter = ConsoliAds.Instance.adapter;
		Assert.IsType<CAAdColony>(adapter);
		Assert.True(adapter.IsAdAvailable(1));
		// The ad is shown before the next one is loaded, so the shown message must come first in
		// the output.
		string said = Run("send Menu WatchVideoPressed");
		Assert.True(said.IndexOf("ConsoliAds: AppNext ad shown") < said.IndexOf("ConsoliAds: AppNext ad loaded"));
		Assert.Contains("ShowingAd AppNext", said);

		// Clearing the key and reinitializing leaves no ad to show. Log is read directly because
		// these calls bypass Run. Two failure messages are expected. The earlier rewarded video
		// left level 2 unlocked.
		adapter.appKey = "";
		int start = Log.Length;
		adapter.initialize("ConsoliAds", "device");
		Assert.False(adapter.IsAdAvailable(1));
		Assert.False(adapter.showAd(1));
		Assert.Equal(2, Count(Log.Substring(start), "ConsoliAds: AppNext ad failed to load"));
		Assert.Equal(2, Pref(GameConstants.unlockedPref));
	}
}
