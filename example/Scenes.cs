// The game's two scenes, built in code with what the Unity scenes held; art and sound are named
// placeholders. Build index 1 is MainMenu, build index 2 is Level1.
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.UI;

static class Scenes
{
	/// <summary>
	/// Both loading screens share this one array through their Hint_Populate_Data.
	/// </summary>
	static readonly string[] Hints = { "Stars home on the nearest enemy.", "Arrows and spears fly straight.", "Walk into a ring to go on." };

	/// <summary>
	/// The parent is set before localPosition, so x, y and z are relative to the parent. An
	/// inactive object also keeps its whole subtree out of Engine's frames and trigger tests.
	/// </summary>
	static GameObject Go(string name, GameObject parent = null, bool active = true, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Makes a new child object holding one component of type T and returns that component, not the
	/// object.
	/// </summary>
	static T Add<T>(string name, GameObject parent, bool active = true) where T : Component, new()
	{
		return Go(name, parent, active).AddComponent<T>();
	}

	static Text Label(string name, GameObject parent, string text = "", bool active = true)
	{
		Text label = Add<Text>(name, parent, active);
		label.text = text;
		return label;
	}

	/// <summary>
	/// Engine's trigger test reads only isTrigger and radius. Two colliders meet when their centres
	/// are no farther apart than the sum of their radii and at least one of them is a trigger. So
	/// the player (0.5) meets a ring (1.5) within 2 units.
	/// </summary>
	static void Body(GameObject go, bool isTrigger, float radius)
	{
		Collider body = go.AddComponent<Collider>();
		body.isTrigger = isTrigger;
		body.radius = radius;
	}

	public static void MainMenu()
	{
		// The sound manager is a root object, and its sliders and four AudioSources hang beneath
		// it.
		SoundManager_Script sound = Go("SoundManager").AddComponent<SoundManager_Script>();
		GameObject soundObject = sound.gameObject;
		Add<AudioSource>("Music", soundObject);
		GameObject sliders = Go("Sliders", soundObject);
		// These two Slider instances are handed to the menu below, so both scripts read and write
		// the same values.
		sound.volumeSilder = Add<Slider>("VolumeSlider", sliders);
		sound.musicSilder = Add<Slider>("MusicSlider", sliders);
		Add<AudioSource>("Effects", soundObject);
		Add<AudioSource>("Results", soundObject);
		Add<AudioSource>("Crowd", soundObject);
		sound.mmSound = new AudioClip("MenuMusic");
		sound.gpSound = new AudioClip("GameplayMusic");
		sound.buttonClick = new AudioClip("Click");
		sound.levelFail = new AudioClip("LevelFail");
		sound.levelComplete = new AudioClip("LevelComplete");
		sound.pickUp = new AudioClip("PickUp");
		sound.crowdSound = new AudioClip("Crowd");

		ConsoliAds ads = Go("ConsoliAds").AddComponent<ConsoliAds>();
		ads.appNextKey = "example-appnext-key";
		ads.rateUsURL = "market://details?id=com.example.game";
		ads.moreFunURL = "market://search?q=pub:Example";

		PELDERIXInAppPurchases store = Go("Store").AddComponent<PELDERIXInAppPurchases>();
		// Two products, each known only by its ID string.
		store.SKUS = new[] { new PELDERIXInAppPurchases.Item { ID = "remove_ads" }, new PELDERIXInAppPurchases.Item { ID = "unlock_all_levels" } };

		Menus_Script_Handler menu = Go("Menu").AddComponent<Menus_Script_Handler>();
		GameObject m = menu.gameObject;
		menu.pelderixInApp = store;
		menu.volumeSilder_ref = sound.volumeSilder;
		menu.musicSilder_ref = sound.musicSilder;
		menu.enableHints_loadingScreen = true;
		menu.usingAboutUs_Dialoug = true;
		menu.pelderix_PrivacyLink = true;
		// The five links are paired by index with the five icons on the next line, so both arrays
		// must keep the same length and order.
		menu.temp_privacyLink = new[] { "https://example.com/privacy/vital", "https://example.com/privacy/pelderix", "https://example.com/privacy/elritro", "https://example.com/privacy/valbetra", "https://example.com/privacy/pelvedor" };
		menu.privacyIcons = new[] { new Sprite("VitalPrivacy"), new Sprite("PelderixPrivacy"), new Sprite("ElritroPrivacy"), new Sprite("ValbetraPrivacy"), new Sprite("PelvedorPrivacy") };
		menu.fb_Link = "https://facebook.com/example";
		menu.youTube_Link = "https://youtube.com/example";
		menu.twitterLink = "https://twitter.com/example";
		menu.gPlus_Link = "https://plus.google.com/example";
		menu.aboutUs_text = "A sword and throwing-weapons action game.";

		menu.main_menu_screen = Go("MainMenuScreen", m);
		menu.PlayButton = Go("PlayButton", menu.main_menu_screen);
		menu.RemoveAdsButton = Go("RemoveAdsButton", menu.main_menu_screen);
		menu.aboutUsButton = Go("AboutUsButton", menu.main_menu_screen);
		menu.noAbout_US_MoreApps = Go("MoreAppsButton", menu.main_menu_screen);
		// Unlike the other buttons, PrivacyButton is an Image, so its sprite can be set.
		menu.privacyButton = Add<Image>("PrivacyButton", menu.main_menu_screen);
		menu.inAppSheet = Go("InAppSheet", menu.main_menu_screen);
		menu.restore = Go("RestoreButton", menu.inAppSheet);
		menu.swordSelectionDialogue = Go("SwordSelection", menu.main_menu_screen);
		menu.coinsText = Label("Coins", menu.swordSelectionDialogue, "0");
		// Indexed by sword: Sword1's label reads "Free", and Sword2 to Sword4 show 600, 1000 and
		// 1500. Each sword also gets an inactive Mark child.
		string[] prices = { "Free", "600", "1000", "1500" };
		menu.swordsButton = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			menu.swordsButton[i] = Go("Sword" + (i + 1), menu.swordSelectionDialogue);
			Label("Label", menu.swordsButton[i], prices[i]);
			Go("Mark", menu.swordsButton[i], false);
		}
		menu.main_menu_3d = Go("MainMenu3D", m);

		// Level selection starts hidden. All four level buttons start locked: not interactable and
		// with an active Lock child.
		menu.level_selection = Go("LevelSelection", m, false);
		menu.level = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			menu.level[i] = Go("Level" + (i + 1) + "Button", menu.level_selection);
			menu.level[i].AddComponent<Button>().interactable = false;
			Go("Lock", menu.level[i]);
		}
		menu.watchVideoButton = Go("WatchVideoButton", menu.level_selection);
		menu.unlockAllButton = Go("UnlockAllButton", menu.level_selection);

		menu.aboutUs_Dialoug = Go("AboutUsDialog", m, false);
		menu.aboutUs_Text_UI = Label("AboutUsText", menu.aboutUs_Dialoug);
		menu.settings_Dialoug = Go("SettingsDialog", m, false);
		// Of the three quality checks, only High starts active.
		menu.lowCheck = Go("LowCheck", menu.settings_Dialoug, false);
		menu.mediumCheck = Go("MediumCheck", menu.settings_Dialoug, false);
		menu.highCheck = Go("HighCheck", menu.settings_Dialoug);
		menu.loadingScreenObject = Go("LoadingScreen", m, false);
		// The hint script sits on the same object as the HintText label.
		Label("HintText", menu.loadingScreenObject).gameObject.AddComponent<Hint_Populate_Data>().hint_data = Hints;
	}

	public static void Level1()
	{
		Gameplay_Script_Handler gameplay = Go("Gameplay").AddComponent<Gameplay_Script_Handler>();
		GameObject g = gameplay.gameObject;
		gameplay.loadingScreenObject = Go("LoadingScreen", g, false);
		Label("HintText", gameplay.loadingScreenObject).gameObject.AddComponent<Hint_Populate_Data>().hint_data = Hints;
		gameplay.objective_dailoug = Go("ObjectiveDialog", g, false);
		Label("ObjectiveText", Go("Panel", gameplay.objective_dailoug)).gameObject.AddComponent<LetterTyping>();
		// There are four objectives, matching levels 1 to 4 in order. The first fits level 1's two
		// guards and the last fits level 4's boss.
		gameplay.objectiveText = new[] { "Kill both guards.", "Kill the guard, then reach the ring.", "Win the arena.", "Kill the boss." };
		gameplay.pause_dailoug = Go("PauseDialog", g, false);
		gameplay.level_fail = Go("LevelFailDialog", g, false);
		gameplay.levelFailtext = Label("FailText", gameplay.level_fail);
		gameplay.level_complete = Go("LevelCompleteDialog", g, false);
		gameplay.rate_us_dialoug = Go("RateUsDialog", g, false);
		gameplay.ExtraText = Go("ExtraText", g, false);
		Label("Text", Go("Panel", gameplay.ExtraText));
		gameplay.ArenaCutscene = Go("ArenaCutscene", g, false);
		// Camera state 1 starts active and state 2 starts inactive.
		gameplay.State1 = Go("CameraState1", g);
		gameplay.State2 = Go("CameraState2", g, false);

		GameObject hud = Go("HUD");
		gameplay.Targets = Label("Targets", hud);
		gameplay.Map_Player = Go("MiniMap", hud, false);
		// The minimap script sits on the inactive MiniMap object, so it is not awoken until that
		// object is activated. The same map is given to every level as mapTarget.
		bl_MiniMap map = gameplay.Map_Player.AddComponent<bl_MiniMap>();
		gameplay.gp_1 = Go("Controls", hud, false);
		// Each pair holds two sprites, and the button starts on index 0 (Walk, Stand).
		gameplay.sprint = new[] { new Sprite("Walk"), new Sprite("Sprint") };
		gameplay.crouch = new[] { new Sprite("Stand"), new Sprite("Crouch") };
		gameplay.sprintButton = Add<Image>("SprintButton", gameplay.gp_1);
		gameplay.sprintButton.sprite = gameplay.sprint[0];
		gameplay.CrouchButton = Add<Image>("CrouchButton", gameplay.gp_1);
		gameplay.CrouchButton.sprite = gameplay.crouch[0];
		gameplay.gp_3 = Go("WeaponButtons", hud, false);
		Image switchButton = Add<Image>("SwitchButton", gameplay.gp_3);
		// The four ammo panels start hidden, and each holds a Count label.
		gameplay.StarsText = Label("Count", Go("StarsPanel", gameplay.gp_3, false));
		gameplay.KnivesText = Label("Count", Go("KnivesPanel", gameplay.gp_3, false));
		gameplay.ArrowsText = Label("Count", Go("ArrowsPanel", gameplay.gp_3, false));
		gameplay.spearText = Label("Count", Go("SpearsPanel", gameplay.gp_3, false));

		// The player is a root object that starts inactive. It has a solid (non-trigger) body of
		// radius 0.5, so it can only meet trigger colliders: pickups, rings and projectiles.
		GameObject player = Go("Player", null, false);
		player.tag = "Player";
		Body(player, false, 0.5f);
		player.AddComponent<vThirdPersonController>();
		player.AddComponent<vMeleeManager>();
		PlayerWeaponManager weapons = player.AddComponent<PlayerWeaponManager>();
		// Indices 0 to 4 hold Sword, Star, Knife, Arrow and Spear, each on an inactive child of
		// the player. The Bow is a sixth child kept apart from the array.
		weapons.allWeapons = new GameObject[5];
		string[] weaponNames = { "Sword", "Star", "Knife", "Arrow", "Spear" };
		for (int i = 0; i < 5; i++)
			weapons.allWeapons[i] = Add<vMeleeWeapon>(weaponNames[i], player, false).gameObject;
		weapons.Bow = Add<vMeleeWeapon>("Bow", player, false).gameObject;
		weapons.SwitchBtn = switchButton;
		weapons.SwordSprite = new Sprite("SwordIcon");
		weapons.PunchSprite = new Sprite("PunchIcon");
		weapons.StarSprite = new Sprite("StarIcon");
		weapons.KnifeSprite = new Sprite("KnifeIcon");
		weapons.ArrowSprite = new Sprite("ArrowIcon");
		weapons.spearSprite = new Sprite("SpearIcon");
		gameplay.Player = player;
		// The throw point is half a unit up and one unit along +z from the player.
		gameplay.instantiatingPos = Go("ThrowPoint", player, true, 0, 0.5f, 1).transform;
		// This single root object is shared by all four levels as personControls.
		GameObject controls = Go("PlayerControls", null, false);

		// Projectile prefabs live under an inactive root, so only their clones take part.
		GameObject prefabs = Go("Prefabs", null, false);
		// Each prefab differs only in its name and the one launcher flag its lambda sets.
		gameplay.starPrefab = Projectile("ThrowingStar", prefabs, launcher => launcher.isStar = true);
		gameplay.knifePrefab = Projectile("ThrowingKnife", prefabs, launcher => launcher.isKnife = true);
		gameplay.ArrowPrefab = Projectile("Arrow", prefabs, launcher => launcher.isArrow = true);
		gameplay.SpearPrefab = Projectile("Spear", prefabs, launcher => launcher.isSpear = true);

		// Index 0 is never loaded; levels 1 to 4 follow, each with its spawn (child 0) and enemies (child 1).
		gameplay.totalLevels = new GameObject[5];
		gameplay.totalLevels[0] = Go("Level0", null, false);
		LevelHandler[] levels = new LevelHandler[5];
		for (int n = 1; n <= 4; n++)
		{
			GameObject level = Go("Level" + n, null, false);
			gameplay.totalLevels[n] = level;
			levels[n] = level.AddComponent<LevelHandler>();
			// Spawn must be created first and Enemies second, because Enemy() finds the enemies as
			// child 1. The spawn sits 5 units behind the level origin along z.
			levels[n].Player = Go("Spawn", level, true, 0, 0, -5).transform;
			Go("Enemies", level);
			// The map, the player and the controls are the same objects in every level.
			levels[n].mapTarget = map;
			levels[n].policePerson = player;
			levels[n].personControls = controls;
			// This gives 150, 200, 250 and 300 for levels 1 to 4.
			levels[n].HealthPower = 100 + 50 * n;
			levels[n].hasWeapon = true;
		}

		// Level 1: kill both guards with stars.
		Arm(levels[1], 2, 6, 0, 0, 0);
		// These become Enemy1 and Enemy2, which brings TotalTargets to 2.
		Enemy(levels[1], 0, 10, 40);
		Enemy(levels[1], 4, 14, 40);

		// Level 2: a knife pickup and a tool pickup; the guard's death shows the final ring.
		Arm(levels[2], 1, 0, 2, 0, 0);
		Enemy(levels[2], 0, 10, 100);
		// The knife pickup is a weapon pickup with WeaponNo 3. The tool pickup sets isTool and
		// clears isWeapon. Both sit on the level's x axis, 5 units either side.
		PickUp(levels[2], "KnifePickUp", 5, false, 3);
		PickUp(levels[2], "ToolPickUp", -5, true, 0);
		levels[2].hasDestination = true;
		// The ring is created inactive, 20 units ahead along z.
		levels[2].Destination = Ring(levels[2], "FinalRing", 20, false).gameObject;
		levels[2].Destination.GetComponent<RingTriggered>().isFinal = true;

		// Level 3: an arena of three guards, each brought in when the one before falls.
		Arm(levels[3], 4, 0, 0, 6, 0);
		levels[3].isArena = true;
		Enemy(levels[3], 0, 10, 80);
		// The two inactive guards still count, so TotalTargets is 3 from the start, and their
		// onDead handlers are already attached.
		Enemy(levels[3], 5, 10, 80, false);
		Enemy(levels[3], -5, 10, 80, false);

		// Level 4: a ring with a cutscene, extra text and a door; the player's death plays the ending.
		Arm(levels[4], 5, 0, 0, 0, 2);
		Enemy(levels[4], 0, 15, 100);
		RingTriggered ring = Ring(levels[4], "DoorRing", -10, true);
		// The chained assignment sets all three flags to true.
		ring.hasCutScene = ring.isExtraText = ring.isDoorOpen = true;
		ring.ExtraText = "The gate opens.";
		ring.CutScene = Go("RingCutscene", levels[4].gameObject, false);
		ring.Door = Add<Animator>("Door", levels[4].gameObject);
		// The door's Animator starts disabled.
		ring.Door.enabled = false;
		levels[4].hasDeathScene = true;
		// The Ending object starts inactive.
		levels[4].Destination = Go("Ending", levels[4].gameObject, false);
	}

	/// <summary>
	/// The prefab is active itself but sits under the inactive Prefabs root. Engine.Clone copies
	/// activeSelf, so a clone placed under an active parent comes out active. The prefab has the
	/// Weapon tag and a trigger of radius 0.5.
	/// </summary>
	static GameObject Projectile(string name, GameObject prefabs, System.Action<HomingMissile_Launcher> kind)
	{
		GameObject projectile = Go(name, prefabs);
		projectile.tag = "Weapon";
		Body(projectile, true, 0.5f);
		// The lambda runs on the new launcher before the prefab is returned, so only its flag
		// differs from the defaults.
		kind(projectile.AddComponent<HomingMissile_Launcher>());
		return projectile;
	}

	static void Arm(LevelHandler level, int weapon, int stars, int knives, int arrows, int spears)
	{
		level.WeaponNumber = weapon;
		level.noOfStars = stars;
		level.noOfKnives = knives;
		level.noOfArrows = arrows;
		level.noOfSpears = spears;
	}

	/// <summary>
	/// Each enemy is named from the current child count, so the third call on a level gives Enemy3.
	/// It has a solid body of radius 1, and its death feeds the level's EnemyKilled.
	/// </summary>
	static void Enemy(LevelHandler level, float x, float z, float health, bool active = true)
	{
		GameObject enemies = level.transform.GetChild(1).gameObject;
		GameObject enemy = Go("Enemy" + (enemies.transform.childCount + 1), enemies, active, x, 0, z);
		enemy.tag = "Enemy";
		Body(enemy, false, 1f);
		enemy.AddComponent<bl_MiniMapItem>();
		v_AIController ai = enemy.AddComponent<v_AIController>();
		ai.currentHealth = health;
		ai.onDead += level.EnemyKilled;
		// TotalTargets counts every enemy added, whether it starts active or not.
		level.TotalTargets++;
	}

	static void PickUp(LevelHandler level, string name, float x, bool isTool, int weapon)
	{
		// The pickup is placed relative to the level root, at (x, 0, 0).
		GameObject item = Go(name, level.gameObject, true, x, 0, 0);
		Body(item, true, 1f);
		item.AddComponent<bl_MiniMapItem>();
		PickUpTools pickUp = item.AddComponent<PickUpTools>();
		pickUp.isTool = isTool;
		pickUp.isWeapon = !isTool;
		pickUp.WeaponNo = weapon;
	}

	static RingTriggered Ring(LevelHandler level, string name, float z, bool active)
	{
		// The ring is a trigger of radius 1.5 with two mesh children, Ring and Glow, and a minimap
		// marker.
		GameObject ring = Go(name, level.gameObject, active, 0, 0, z);
		Body(ring, true, 1.5f);
		Add<MeshRenderer>("Ring", ring);
		Add<MeshRenderer>("Glow", ring);
		ring.AddComponent<bl_MiniMapItem>();
		return ring.AddComponent<RingTriggered>();
	}
}
