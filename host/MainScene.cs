// The engine's part that scenes and the inspector play in Unity: builds mainScene's objects and the
// prefabs Game_Data makes, links them as the inspector would, and registers a blank placeholder room
// under each room name the scripts load. No art: every visual is a blank placeholder.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class MainScene
{
	const float RoomX = 100, InterfaceX = 1000;

	/// <summary>
	/// The 42 rooms in the order their left and right doors link them. BuildRoom finds a room's
	/// neighbours by its index here.
	/// </summary>
	public static readonly string[] Chain = BuildChain();
	// Side rooms, each with a door high above the floor of the room it hangs from.
	public static readonly Dictionary<string, string> SideRooms = new Dictionary<string, string>
	{
		{ "ROOM_A6_HIDDENROOM", "ROOM_A6" }, { "ROOM_A20_HIDDENROOM", "ROOM_A20" }, { "ROOM_A27_HIDDENROOM", "ROOM_A27" },
		{ "ROOM_A32_HIDDENROOM", "ROOM_A32" }, { "ROOM_A8-2", "ROOM_A8" }, { "ROOM_A19-2", "ROOM_A19" },
		{ "ROOM_A22-2", "ROOM_A22" }, { "ROOM_A13_5", "ROOM_A13" },
	};
	/// <summary>
	/// Rooms that a door enters through Boss_Room_To_Room instead of Room_To_Room. AllRooms also
	/// gives each of these a "_FINISHED" copy.
	/// </summary>
	static readonly Dictionary<string, BOSSTYPE> Bosses = new Dictionary<string, BOSSTYPE>
	{
		{ "ROOM_A14_PLANTBOSS", BOSSTYPE.PLANT }, { "ROOM_A23_SLIMEBOSSFIGHT", BOSSTYPE.SLIME },
		{ "ROOM_A26_BOSSROOM_SPIDER", BOSSTYPE.SPIDER }, { "ROOM_A35_JELLYBOSS", BOSSTYPE.JELLY },
	};

	static string[] BuildChain()
	{
		var names = new List<string>();
		// Runs for i from 1 to 42, so index = room number - 1. The four boss numbers take their
		// boss names: index 13 is "ROOM_A14_PLANTBOSS", and index 12 is plain "ROOM_A13".
		for(int i = 1; i <= 42; i++)
			names.Add(i == 14 ? "ROOM_A14_PLANTBOSS" : i == 23 ? "ROOM_A23_SLIMEBOSSFIGHT" : i == 26 ? "ROOM_A26_BOSSROOM_SPIDER" : i == 35 ? "ROOM_A35_JELLYBOSS" : "ROOM_A" + i);
		return names.ToArray();
	}

	/// <summary>
	/// Yields 1 intro, 42 chain rooms, 8 side rooms and 4 finished boss rooms, 55 names in all.
	/// Register builds a room for each, and the map in BuildInterface places one marker per name in
	/// the same order.
	/// </summary>
	public static IEnumerable<string> AllRooms()
	{
		yield return "ROOM_A1_INTRO";
		foreach(var r in Chain) yield return r;
		foreach(var r in SideRooms.Keys) yield return r;
		foreach(var r in Bosses.Keys) yield return r + "_FINISHED";
	}

	// Registers the rooms and the scene; Engine.LoadScene("mainScene") then builds it.
	public static void Register()
	{
		// Each room is built inside Engine.BuildAsset, as the Game_Data prefabs are, and is
		// registered under its own name so a script loading that name receives it.
		Engine.BuildAsset(() => { foreach(var name in AllRooms()) Engine.RegisterResource(name, BuildRoom(name)); });
		// Build only runs once the scene is loaded, so Register must come first.
		Engine.RegisterScene("mainScene", Build);
	}

	static void Build()
	{
		// z -10 puts the camera in front of everything built at z 0. With orthographicSize 6 it
		// sees 6 units above and below its centre, the extent Program's InView checks against.
		var camera = New("Main Camera", null, 0, 0, -10);
		camera.tag = "MainCamera";
		Add<Camera>(camera).orthographicSize = 6;
		Add<AudioSource>(camera);

		// Built inactive and only handed to Game_Data, which decides when to switch it on.
		var googlePlay = New("googlePlay");
		Add<Gplay>(googlePlay);
		googlePlay.SetActive(false);

		// Game_Data must exist before the BuildAsset block below, which fills its prefab fields.
		var data = Add<Game_Data>(New("GAME_DATA"));
		data.googlePlay = googlePlay;
		Engine.BuildAsset(() =>
		{
			// Sits at InterfaceX, z -10, the same x as the interface prefab, so it frames the
			// interface.
			var cam = Add<Camera>(New("Interface_Camera", null, InterfaceX, 0, -10));
			data.InterfaceCameraPrefab = cam;
			data.fileIOPrefab = Add<File_IO>(New("File_IO"));
			// The story text comes from the resource named "Story".
			data.fileIOPrefab.storyFile = (TextAsset)Resources.Load("Story");
			data.saveIOPrefab = Add<SaveIO>(New("SaveIO"));
			data.gameControlPrefab = Add<Game_Control>(New("Game_Control"));
			// The menu prefab hangs on the Game_Control prefab, not on Game_Data.
			data.gameControlPrefab.theMenuPrefab = BuildMenu();
			data.theInterfacePrefab = BuildInterface();
			data.playerDeathPrefab = BuildPlayerDeath();
			data.pauseMenuPrefab = BuildPauseMenu();
			data.textFactoryPrefab = BuildTextFactory();
			data.popupPrefab = BuildPopup();
			data.thePlayerPrefab = BuildPlayer();
		});
	}

	#region Helpers
	/// <summary>
	/// Every object gets a MeshRenderer. The parent is set before localPosition, so x, y and z are
	/// relative to the parent; without a parent they are world coordinates.
	/// </summary>
	static GameObject New(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject(name);
		go.AddComponent<MeshRenderer>();
		if(parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}
	static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }
	/// <summary>
	/// Depth is always 1. The GameObject comes back so calls can nest, as in
	/// Add&lt;T&gt;(Box(New(...))).
	/// </summary>
	static GameObject Box(GameObject go, float width, float height, bool trigger)
	{
		var box = Add<BoxCollider>(go);
		box.size = new Vector3(width, height, 1);
		box.isTrigger = trigger;
		return go;
	}
	/// <summary>
	/// Gravity is always off; only the kinematic flag varies.
	/// </summary>
	static Rigidbody Body(GameObject go, bool kinematic)
	{
		var body = Add<Rigidbody>(go);
		body.useGravity = false;
		body.isKinematic = kinematic;
		return body;
	}
	static TextMesh Text(string name, GameObject parent, float x = 0, float y = 0) { return Add<TextMesh>(New(name, parent, x, y)); }
	// A label the scripts only switch on and off, with the placeholder text the inspector would give it.
	static GameObject Label(string name, GameObject parent, string text, float x = 0, float y = 0)
	{
		var label = Text(name, parent, x, y);
		label.text = text;
		return label.gameObject;
	}
	/// <summary>
	/// Returns the same object so it can wrap a builder call.
	/// </summary>
	static GameObject Inactive(GameObject go) { go.SetActive(false); return go; }
	/// <summary>
	/// By default the system loops with a one-second duration.
	/// </summary>
	static ParticleSystem Particles(string name, GameObject parent, bool loop = true, float duration = 1)
	{
		var ps = Add<ParticleSystem>(New(name, parent));
		ps.loop = loop;
		ps.duration = duration;
		return ps;
	}
	/// <summary>
	/// A half-second, non-looping burst that does not play on awake, so it waits for a script to
	/// play it.
	/// </summary>
	static ParticleSystem OneShot(string name, GameObject parent) { var ps = Particles(name, parent, false, 0.5f); ps.playOnAwake = false; return ps; }
	static PackedSprite Sprite(string name, GameObject parent, params SpriteAnimation[] animations)
	{
		var sprite = Add<PackedSprite>(New(name, parent));
		sprite.animations.AddRange(animations);
		return sprite;
	}
	/// <summary>
	/// A null next means no animation follows this one.
	/// </summary>
	static SpriteAnimation Anim(string name, float duration, string next = null) { return new SpriteAnimation { name = name, duration = duration, nextAnimation = next }; }
	/// <summary>
	/// The hearts sit one unit above the parent's origin, 0.5 apart. With the default count of 3
	/// they stand at x 0, 0.5 and 1.
	/// </summary>
	static Life_Point_Collection Hearts(GameObject parent, int count = 3)
	{
		var hearts = Add<Life_Point_Collection>(New("Hearts", parent, 0, 1));
		for(int i = 0; i < count; i++) New("Heart" + (i + 1), hearts.gameObject, i * 0.5f, 0);
		return hearts;
	}
	static Interface_Controls Button(string name, GameObject parent, float x, float y, Interface_Controls.BUTTONTYPE type, bool keyLight = false)
	{
		// Every button is a solid 1.5 by 1.5 box. Its key light exists only when asked for, and
		// starts inactive.
		var button = Add<Interface_Controls>(Box(New(name, parent, x, y), 1.5f, 1.5f, false));
		button.myButton = type;
		if(keyLight) button.keyLight = Inactive(New("KeyLight", button.gameObject));
		return button;
	}
	#endregion

	#region Prefabs of Game_Data
	static Menu BuildMenu()
	{
		var root = New("Menu");
		var menu = Add<Menu>(root);
		// The panels stand far apart, at (0,0), (0,-15), (0,-30), (20,0), (40,0), (0,-45),
		// (20,-15) and (-20,0). Program.Screen names the shown panel by matching the camera's x
		// and y to a panel's position, so these must stay distinct.
		menu.mainMenu = New("MainMenu", root, 0, 0);
		menu.playMenu = New("PlayMenu", root, 0, -15);
		menu.playMenu.transform.localScale = new Vector3(16, 12, 1);
		menu.playMenuConfirm = New("PlayMenuConfirm", root, 0, -30);
		menu.optionsMenu = New("OptionsMenu", root, 20, 0);
		menu.achievementsMenu = New("AchievementsMenu", root, 40, 0);
		menu.challengeMode = New("ChallengeModeMenu", root, 0, -45);
		menu.deleteGameConfirm = New("DeleteGameConfirm", root, 20, -15);
		menu.creditMenu = New("Credits", root, -20, 0);
		menu.versionText = Text("VersionText", root, 0, -5);
		// Textures here carry only a name.
		menu.playMenu_NoChallenge = new Texture { name = "PlayMenu_NoChallenge" };
		menu.playMenu_Challenge = new Texture { name = "PlayMenu_Challenge" };
		// Both labels start inactive for the scripts to switch on.
		menu.secret = Inactive(Label("Secret", root, "All spells on", 0, 4));
		menu.gameCenterWarning = Inactive(Label("GameCenterWarning", root, "Game Center is not signed in"));
		menu.stolenGame = New("StolenGame", root, 0, 5);
		var loadTexts = new TextMesh[3];
		var finishPanels = new GameObject[3];
		var percentTexts = new TextMesh[3];
		var infoTexts = new TextMesh[3];
		// Three save slots, slot i at x = -5 + 5i (-5, 0, 5). Each slot's load text is at y -15
		// and its finish panel at y -16; the panel holds the percent at its origin and the info
		// one unit lower.
		for(int i = 0; i < 3; i++)
		{
			loadTexts[i] = Text("LoadGameText" + (i + 1), root, -5 + 5 * i, -15);
			finishPanels[i] = New("FinishGame" + (i + 1), root, -5 + 5 * i, -16);
			percentTexts[i] = Text("FinishPercent" + (i + 1), finishPanels[i]);
			infoTexts[i] = Text("FinishInfo" + (i + 1), finishPanels[i], 0, -1);
		}
		// The arrays are unpacked into the menu's numbered fields, slot 0 into field 1.
		menu.loadGameText1 = loadTexts[0]; menu.loadGameText2 = loadTexts[1]; menu.loadGameText3 = loadTexts[2];
		menu.finishGame1 = finishPanels[0]; menu.finishGame2 = finishPanels[1]; menu.finishGame3 = finishPanels[2];
		menu.finishGame1PercentText = percentTexts[0]; menu.finishGame2PercentText = percentTexts[1]; menu.finishGame3PercentText = percentTexts[2];
		menu.finishGame1InfoText = infoTexts[0]; menu.finishGame2InfoText = infoTexts[1]; menu.finishGame3InfoText = infoTexts[2];

		var news = Inactive(Label("News", root, "News", 0, 2));
		// One button per enum value, each at its parent's origin. CLOSENEWS is put under the news
		// label so it shows and hides with it; the others go under the main menu.
		foreach(MainMenu_Buttons.MAINMENU_BUTTONTYPE type in Enum.GetValues(typeof(MainMenu_Buttons.MAINMENU_BUTTONTYPE)))
		{
			var button = Add<MainMenu_Buttons>(New("MainMenu_" + type, type == MainMenu_Buttons.MAINMENU_BUTTONTYPE.CLOSENEWS ? news : menu.mainMenu));
			button.myButton = type;
			button.myMenu = menu;
			button.newsObject = news;
		}

		// Builds a PlayMenu_Buttons named "PlayMenu_" + name under the given parent, with the slot
		// number passed to it.
		Func<string, GameObject, PlayMenu_Buttons.PLAYMENU_BUTTONTYPE, int, PlayMenu_Buttons> play = (name, parent, type, slot) =>
		{
			var button = Add<PlayMenu_Buttons>(New("PlayMenu_" + name, parent));
			button.myButton = type;
			button.myMenu = menu;
			button.mySaveGame = slot;
			return button;
		};
		// The play menu's buttons stand on the root over it, under each slot's summary, since the play
		// menu's scale would stretch its children.
		for(int i = 0; i < 3; i++)
		{
			// Slot i gets NEWGAME at y -18 and LOADGAME at y -19, both carrying slot index i.
			play("NEWGAME" + (i + 1), root, PlayMenu_Buttons.PLAYMENU_BUTTONTYPE.NEWGAME, i).transform.localPosition = new Vector3(-5 + 5 * i, -18, 0);
			play("LOADGAME" + (i + 1), root, PlayMenu_Buttons.PLAYMENU_BUTTONTYPE.LOADGAME, i).transform.localPosition = new Vector3(-5 + 5 * i, -19, 0);
		}
		// Each panel that BACK leaves has its own at its lower left.
		foreach(var panel in new[] { menu.playMenu, menu.optionsMenu, menu.achievementsMenu, menu.creditMenu, menu.challengeMode })
		{
			// Each BACK is renamed after its panel, e.g. "OptionsMenu_BACK", so a click by name
			// can tell the five apart. The options panel at (20,0) puts its BACK at (14,-5).
			var back = play("BACK", root, PlayMenu_Buttons.PLAYMENU_BUTTONTYPE.BACK, 0);
			back.name = panel.name + "_BACK";
			back.transform.localPosition = panel.transform.localPosition + new Vector3(-6, -5, 0);
		}
		// The confirm, challenge and stolen-game buttons sit at their parents' origins unless
		// moved.
		play("NEWGAME_CONFIRM_YES", menu.playMenuConfirm, PlayMenu_Buttons.PLAYMENU_BUTTONTYPE.NEWGAME_CONFIRM_YES, 0);
		play("NEWGAME_CONFIRM_NO", menu.playMenuConfirm, PlayMenu_Buttons.PLAYMENU_BUTTONTYPE.NEWGAME_CONFIRM_NO, 0);
		play("CHALLENGEMODE", root, PlayMenu_Buttons.PLAYMENU_BUTTONTYPE.CHALLENGEMODE, 0).transform.localPosition = new Vector3(6, -20, 0);
		play("PLAYCHALLENGEMODE", menu.challengeMode, PlayMenu_Buttons.PLAYMENU_BUTTONTYPE.PLAYCHALLENGEMODE, 0);
		play("CREDITS", root, PlayMenu_Buttons.PLAYMENU_BUTTONTYPE.CREDITS, 0).transform.localPosition = new Vector3(0, -20, 0);
		play("STOLENGAME_BACK", menu.stolenGame, PlayMenu_Buttons.PLAYMENU_BUTTONTYPE.STOLENGAME_BACK, 0);

		// Every achievement button is placed under this holder, which the Google Play button also
		// receives.
		var holder = New("AchievementHolder", menu.achievementsMenu);
		var googlePlay = play("GOOGLEPLAY", menu.achievementsMenu, PlayMenu_Buttons.PLAYMENU_BUTTONTYPE.GOOGLEPLAY, 0);
		// Label returns the GameObject, so the TextMesh is fetched back from it.
		googlePlay.googlePlayWarning = Label("GooglePlayWarning", googlePlay.gameObject, "Not signed in to Google Play: tap to try again").GetComponent<TextMesh>();
		googlePlay.googlePlayNoWarning = Label("GooglePlayNoWarning", googlePlay.gameObject, "Google Play achievements").GetComponent<TextMesh>();
		googlePlay.googlePlayFirstTime = Label("GooglePlayFirstTime", googlePlay.gameObject, "Tap to sign in to Google Play").GetComponent<TextMesh>();
		googlePlay.achHolder = holder;
		var achievementText = Text("AchievementText", menu.achievementsMenu, 0, -4);
		var glow = New("AchievementGlow", menu.achievementsMenu);
		// One button per AchID, at x = (int)id - 5, so value 0 stands at -5 and value 5 at 0. All
		// of them share one text and one glow.
		foreach(AchID id in Enum.GetValues(typeof(AchID)))
		{
			var button = Add<Achievement_Button>(New(id.ToString(), holder, (int)id - 5, 0));
			button.myID = id;
			// The text drops "Achievement_" from the id's name and adds " achievement.".
			button.myText = id.ToString().Replace("Achievement_", string.Empty) + " achievement.";
			button.myTexture = new Texture { name = id + "_Unlocked" };
			button.lockTexture = new Texture { name = "Locked" };
			button.achievementText = achievementText;
			button.backgroundGlow = glow;
		}

		// QUESTION goes on the options panel; every other value goes on the delete-game confirm
		// panel.
		foreach(EraseAllData.MENU_BUTTONTYPE type in Enum.GetValues(typeof(EraseAllData.MENU_BUTTONTYPE)))
		{
			var button = Add<EraseAllData>(New("Erase_" + type, type == EraseAllData.MENU_BUTTONTYPE.QUESTION ? menu.optionsMenu : menu.deleteGameConfirm));
			button.myButton = type;
			button.myMenu = menu;
		}
		var sound = Add<SoundClick>(New("SoundButton", menu.optionsMenu, 0, 2));
		sound.tick = Label("SoundTick", sound.gameObject, "Sound on");
		sound.cross = Label("SoundCross", sound.gameObject, "Sound off");
		// The two keyboard layout choices stand side by side under the sound button.
		Button("Keyboard_QWERTY", menu.optionsMenu, -2, -2, Interface_Controls.BUTTONTYPE.QWERTY);
		Button("Keyboard_QWERTZ", menu.optionsMenu, 2, -2, Interface_Controls.BUTTONTYPE.QWERTZ);
		return menu;
	}

	static TheInterface BuildInterface()
	{
		// Placed at InterfaceX so the interface camera sees it.
		var root = New("TheInterface", null, InterfaceX, 0);
		var ui = Add<TheInterface>(root);
		// The pause button and the book sit in the top row; movement and action buttons run along
		// y -4, arrows to the left and actions to the right. Every button except pause and the
		// book gets a key light.
		ui.pauseButton = Button("PauseButton", root, 6, 4, Interface_Controls.BUTTONTYPE.PAUSE).gameObject;
		ui.speedUp = New("SpeedUp", root, 0, 4);
		ui.flash = New("Flash", root, 0, 0, -4);
		ui.leftArrow = Button("LeftArrow", root, -6, -4, Interface_Controls.BUTTONTYPE.LEFTARROW, true);
		ui.rightArrow = Button("RightArrow", root, -4, -4, Interface_Controls.BUTTONTYPE.RIGHTARROW, true);
		ui.shootButton = Button("ShootButton", root, 2, -4, Interface_Controls.BUTTONTYPE.SHOOT, true);
		ui.shrinkButton = Button("ShrinkButton", root, 4, -4, Interface_Controls.BUTTONTYPE.SHRINK, true);
		ui.jumpButton = Button("JumpButton", root, 6, -4, Interface_Controls.BUTTONTYPE.JUMP, true);

		// The stats row sits at y 4.5, its texts at x -6, -3, 0, 3 and 5 relative to it.
		var text = Add<InterfaceText>(New("InterfaceText", root, 0, 4.5f));
		text.percent = Text("PercentText", text.gameObject, -6);
		text.runes = Text("RunesText", text.gameObject, -3);
		text.time = Text("TimeText", text.gameObject, 0);
		text.spells = Text("SpellsText", text.gameObject, 3);
		text.deaths = Text("DeathsText", text.gameObject, 5);
		ui.interfaceText = text;

		// The InfoBook script sits on the same object as the BOOK button.
		var bookObject = Button("InfoBook", root, 4, 4, Interface_Controls.BUTTONTYPE.BOOK).gameObject;
		var book = Add<InfoBook>(bookObject);
		book.myBigBook = New("BigBook", bookObject);
		book.centerPos = New("BookCenter", root, 0, 0);
		book.theFlash = New("BookFlash", root, 0, 0, -4.5f);
		// The book's texts stand inside the map, so closing the book hides them with it.
		var map = Add<Map>(Inactive(New("Map", root, 0, 0, -1)));
		book.titleText = Text("BookTitle", map.gameObject, 0, 3);
		book.tableOfContents = Text("BookContents", map.gameObject, -3, 1);
		book.infoText = Text("BookText", map.gameObject, 2, 1);
		book.closeText = Text("BookClose", map.gameObject, 5, 3);
		map.rooms = New("Rooms", map.gameObject);
		int i = 0;
		// The markers form a grid 11 wide, so the 55 names fill five rows. The x argument reads i
		// before i++ in the y argument raises it, so both use the same i: i 0 goes to (-5,2), i 10
		// to (5,2), i 11 to (-5,1).
		foreach(var name in AllRooms()) New(name, map.rooms, -5 + (i % 11), 2 - (i++ / 11));
		map.currentRoomMarker = New("CurrentRoomMarker", map.gameObject);
		// Four chapter buttons with chapter 0 to 3, at x -5, -3, -1 and 1.
		for(int chapter = 0; chapter < 4; chapter++)
			Button("BookChapter" + (chapter + 1), map.gameObject, -5 + chapter * 2, -3, Interface_Controls.BUTTONTYPE.CHAPTER).chapter = chapter;
		Button("BookCloseButton", map.gameObject, 5, -3, Interface_Controls.BUTTONTYPE.CLOSEBOOK);
		book.theMap = map;
		ui.infoBook = book;
		return ui;
	}

	static PlayerDeath BuildPlayerDeath()
	{
		var death = Add<PlayerDeath>(New("PlayerDeath"));
		// Game_Data puts PlayerDeath one unit in front of the interface (z -1); the cover stands one unit in
		// front of the interface camera (z -9), so the dying player's copy flies at the camera's depth.
		death.blackMesh = New("BlackMesh", death.gameObject, 0, 0, -8);
		// A single two-second explosion.
		death.explosionParticles = Particles("DeathExplosion", death.gameObject, false, 2);
		death.myPlayer = New("DeathPlayer", death.gameObject);
		return death;
	}

	static GameObject BuildPauseMenu()
	{
		var pause = New("PauseMenu");
		Button("Pause_Resume", pause, -2, 0, Interface_Controls.BUTTONTYPE.RESUME);
		Button("Pause_Quit", pause, 2, 0, Interface_Controls.BUTTONTYPE.QUIT);
		return pause;
	}

	static TextFactory BuildTextFactory()
	{
		var root = New("TextFactory");
		var factory = Add<TextFactory>(root);
		factory.flashText = Text("FlashText", root, 0, -3);
		// Letters appear no faster than one per 0.05 seconds.
		factory.minLetterWaitTime = 0.05f;
		// The loop runs twice, good wizard then bad. Each face has pictures at x -6 and texts at x
		// 0, top at y 3 and bottom at y -3.
		foreach(var good in new[] { true, false })
		{
			string who = good ? "GoodWizard" : "BadWizard";
			var face = new TextFactory.ProfilePic
			{
				topPic = New(who + "TopPic", root, -6, 3),
				bottomPic = New(who + "BottomPic", root, -6, -3),
				topTextPlacement = Text(who + "TopText", root, 0, 3),
				bottomTextPlacement = Text(who + "BottomText", root, 0, -3),
			};
			if(good) factory.goodWizardFace = face; else factory.badWizardFace = face;
		}
		return factory;
	}

	static Pickup_Popup BuildPopup()
	{
		// A solid 8 by 3 box, not a trigger.
		var popup = Add<Pickup_Popup>(Box(New("Popup"), 8, 3, false));
		popup.myText = Text("PopupText", popup.gameObject);
		popup.instructions = Text("PopupInstructions", popup.gameObject, 0, -1);
		return popup;
	}

	static Controls BuildPlayer()
	{
		var player = New("Player");
		player.tag = "Player";
		player.layer = LayerMask.NameToLayer("Player");
		// Added directly, not through Body, so this Rigidbody keeps Unity's default gravity.
		Add<Rigidbody>(player);
		Add<BoxCollider>(player);
		var controls = Add<Controls>(player);
		controls.playerSprite = Sprite("PlayerSprite", player);
		// The shock animation deactivates the blast when it ends.
		controls.ElectricBlast = Sprite("ElectricBlast", player, new SpriteAnimation { name = "Shock", duration = 0.5f, deactivateAtEnd = true });
		controls.myHearts = Hearts(player);
		controls.spawnParticles = Particles("SpawnParticles", player, false, 1);

		// The fireball template stands alone, not under the player: a 0.5 trigger box, kinematic,
		// tagged "Fireball".
		var fireball = Box(New("Fireball"), 0.5f, 0.5f, true);
		fireball.tag = "Fireball";
		Body(fireball, true);
		Add<Fireball_Script>(fireball);
		controls.Fireball_Prefab = fireball;
		return controls;
	}
	#endregion

	#region Rooms
	static GameObject BuildRoom(string name)
	{
		// Every room stands at the same place, x 100.
		var room = New(name, null, RoomX, 0);
		Add<Room_Info>(room);
		// Floor, ceiling and end walls hold the player: a room is left only through a door.
		Brick(room, "Floor", 0, -3, 30, 1);
		Brick(room, "Ceiling", 0, 5, 30, 1);
		Brick(room, "LeftWall", -11, 1, 1, 9);
		Brick(room, "RightWall", 11, 1, 1, 9);
		// The trigger covers 40 by 20 and is then made 20 deep.
		var bounds = Add<OutsideBounds>(Box(New("Bounds", room), 40, 20, true));
		bounds.GetComponent<BoxCollider>().size = new Vector3(40, 20, 20);

		// A finished boss room takes its unfinished room's place in the chain, so it gets the same
		// doors. "ROOM_A14_PLANTBOSS_FINISHED" finds index 13 and leads to ROOM_A13 and ROOM_A15.
		string baseName = name.Replace("_FINISHED", string.Empty);
		// The intro and the side rooms are not in Chain, so IndexOf gives -1 and they get no chain
		// doors.
		int index = Array.IndexOf(Chain, baseName);
		// The left door leads to the previous room's RightDoor. ROOM_A1, at index 0, has none.
		if(index > 0) Door(room, "LeftDoor", -10, -2, Chain[index - 1], "RightDoor", Room_To_Room.DIRECTION.LEFT);
		// The right door leads to the next room's LeftDoor. ROOM_A42, the last, has none.
		if(index >= 0 && index < Chain.Length - 1) Door(room, "RightDoor", 10, -2, Chain[index + 1], "LeftDoor", Room_To_Room.DIRECTION.RIGHT);
		foreach(var side in SideRooms)
		{
			// The parent room gets a high SideDoor at (0,3) leading down into the side room's
			// LeftDoor, and the side room's LeftDoor leads back to it. Room8 looks up this
			// SideDoor, so doors must be built before the room's own objects.
			if(side.Value == name) Door(room, "SideDoor", 0, 3, side.Key, "LeftDoor", Room_To_Room.DIRECTION.DOWN);
			if(side.Key == name) Door(room, "LeftDoor", -10, -2, side.Value, "SideDoor", Room_To_Room.DIRECTION.LEFT);
		}

		// Only the rooms listed here get objects of their own; the rest stay bare.
		if(name == "ROOM_A1_INTRO") Intro(room);
		else if(name == "ROOM_A2") Room2(room);
		else if(name == "ROOM_A3") Room3(room);
		else if(name == "ROOM_A4") Room4(room);
		else if(name == "ROOM_A5") Room5(room);
		else if(name == "ROOM_A6") Room6(room);
		else if(name == "ROOM_A7") Room7(room);
		else if(name == "ROOM_A8") Room8(room);
		else if(name == "ROOM_A11") Room11(room);
		else if(name == "ROOM_A16") SlimeRoom(room);
		else if(name == "ROOM_A25") SpiderRoom(room);
		else if(name == "ROOM_A28") JellyRoom(room);
		else if(name == "ROOM_A14_PLANTBOSS") PlantBoss(room);
		else if(name == "ROOM_A23_SLIMEBOSSFIGHT") SlimeBossRoom(room);
		else if(name == "ROOM_A26_BOSSROOM_SPIDER") SpiderBoss(room);
		else if(name == "ROOM_A35_JELLYBOSS") JellyBossRoom(room);
		else if(name == "ROOM_A41") RuneRoom(room);
		else if(name == "ROOM_A42") FinalRoom(room);
		return room;
	}

	static void Brick(GameObject room, string name, float x, float y, float width, float height)
	{
		var brick = Box(New(name, room, x, y), width, height, false);
		brick.tag = "Brick";
		// Tagged "Brick" on the Physics_Stop layer.
		brick.layer = LayerMask.NameToLayer("Physics_Stop");
	}

	// The doors into a boss room lead to its finished version once the boss is dead. A door in an end
	// wall reaches from the floor to the ceiling.
	static GameObject Door(GameObject room, string name, float x, float y, string toRoom, string toDoor, Room_To_Room.DIRECTION spawn)
	{
		var door = Box(New(name, room, x, y), 1, 1, true);
		// Built at y -2, a side door's box is 7 high with its centre raised 3, spanning y -2.5 to
		// 4.5.
		if(spawn == Room_To_Room.DIRECTION.LEFT || spawn == Room_To_Room.DIRECTION.RIGHT)
		{
			door.GetComponent<BoxCollider>().size = new Vector3(1, 7, 1);
			door.GetComponent<BoxCollider>().center = new Vector3(0, 3, 0);
		}
		// Entering a boss room carries an alternative target: the same door in the "_FINISHED"
		// copy, which BuildRoom gives identical doors.
		if(Bosses.TryGetValue(toRoom, out var type))
		{
			var boss = Add<Boss_Room_To_Room>(door);
			boss.bossType = type;
			// The direction passes through its number, so the two DIRECTION enums must list their
			// values in the same order.
			boss.spawnDirection = (Boss_Room_To_Room.DIRECTION)(int)spawn;
			boss.myOptions = new Boss_Room_To_Room.OtherDoor
			{
				TeleportLocation_Room = toRoom, TeleportLocation_Door = toDoor,
				TeleportLocationAlternative_Room = toRoom + "_FINISHED", TeleportLocationAlternative_Door = toDoor,
			};
		}
		else
		{
			// Any other door is a plain Room_To_Room to the named room and door.
			var plain = Add<Room_To_Room>(door);
			plain.TeleportLocation_Room = toRoom;
			plain.TeleportLocation_Door = toDoor;
			plain.spawnDirection = spawn;
		}
		return door;
	}
	#endregion
}
