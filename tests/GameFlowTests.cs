/*
 * Follows the player from the menus into play and between rooms: new and loaded games, the intro,
 * door crossings, respawns and hidden areas. Menu steps use Click, which first checks that the
 * button is listed on the screen text, and ClickAndSettle, which also waits for the camera to
 * stop. Room steps either hold keys until At reports the player past an x in a named room, or move
 * the player directly and run frames. Results are read from the player, the menu, the save object
 * and the save file text.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameFlowTests : GameTest
{
	[Fact]
	public void NewGameAsksToConfirmOverProgressAndLoadGameReturnsToTheSavedDoor()
	{
		ClickAndSettle("MainMenu_PLAY");
		// Loading an empty slot does nothing: after five frames the menu is still and no player
		// exists.
		Click("PlayMenu_LOADGAME1");
		Frames(5);
		Assert.False(TheMenu.IsMoving());
		Assert.True(Player == null);
		ClickAndSettle("PlayMenu_BACK");

		// Quitting through pause leaves a saved game in slot 1 for the rest of the test.
		Play("ROOM_A3", "LeftDoor");
		Click("PauseButton");
		Click("Pause_Quit");
		RunUntil(() => !TheMenu.IsMoving());
		Assert.True(Player == null);
		ClickAndSettle("MainMenu_PLAY");
		// With progress in the slot, NEWGAME1 scrolls the camera to the confirm panel rather than
		// starting. NO backs out and keeps the save.
		ClickAndSettle("PlayMenu_NEWGAME1");
		Assert.Equal(TheMenu.playMenuConfirm.transform.position, Camera.main.transform.position);
		ClickAndSettle("PlayMenu_NEWGAME_CONFIRM_NO");

		Click("PlayMenu_LOADGAME1");
		RunUntil(() => Player != null);
		Assert.Equal("ROOM_A3(Clone)", Player.currentRoom.name);
		// The loaded player stands exactly on the saved room's LeftDoor spawn point, and the first
		// queued text's name starts with WELCOMEBACK.
		Assert.Equal(Player.currentRoom.transform.Find("LeftDoor").GetComponent<Room_To_Room>().GetSpawnPoint(), Player.transform.position);
		Assert.StartsWith("WELCOMEBACK", Data.textFactory.textToDo[0].name);
	}

	[Fact]
	public void ConfirmedNewGameResetsTheSlot()
	{
		Play("ROOM_A3", "LeftDoor");
		Data.CloseGame();
		RunUntil(() => !TheMenu.IsMoving());
		ClickAndSettle("MainMenu_PLAY");
		ClickAndSettle("PlayMenu_NEWGAME1");
		// YES starts the slot over in the intro room, with that room as the only one visited.
		Click("PlayMenu_NEWGAME_CONFIRM_YES");
		RunUntil(() => Player != null);
		Assert.Equal("ROOM_A1_INTRO(Clone)", Player.currentRoom.name);
		Assert.Equal(new[] { "ROOM_A1_INTRO" }, Save.roomsVisited);
	}

	[Fact]
	public void TheIntroHoldsThePlayerThenMovesHimOnAndSaves()
	{
		NewGame();
		// During the intro, movement is overridden and input cannot move the player. Within 400
		// frames he is moved on to ROOM_A2 and given control back.
		Assert.True(Player.overrideMovement);
		Assert.False(Data.CanMove());
		RunUntil(() => Player.currentRoom.name == "ROOM_A2(Clone)", 400);
		Assert.False(Player.overrideMovement);
		Assert.True(Data.textFactory.IsPlaying("AFTERCINEMATIC"));
		Assert.Contains("currentRoom:ROOM_A2", SaveText("SaveFile0.txt"));
	}

	[Fact]
	public void SkippingTheIntroMovesThePlayerAndSaves()
	{
		NewGame();
		// Skipping reaches ROOM_A2 two frames later, with the same text and the same saved room as
		// letting the intro run.
		Click("SkipCinematic");
		Frames(2);
		Assert.Equal("ROOM_A2(Clone)", Player.currentRoom.name);
		Assert.True(Data.textFactory.IsPlaying("AFTERCINEMATIC"));
		Assert.Contains("currentRoom:ROOM_A2", SaveText("SaveFile0.txt"));
	}

	[Fact]
	public void WalkingIntoADoorBuildsTheNextRoomBesideItsDoor()
	{
		Play("ROOM_A1", "RightDoor");
		// Holding right from ROOM_A1's RightDoor crosses into ROOM_A2 within 200 frames. The
		// player ends 0 to 0.2 units right of its LeftDoor spawn point, the save records the room
		// and door, and the camera centres on the new room's x.
		Engine.PressKey("right");
		RunUntil(() => Player.currentRoom.name == "ROOM_A2(Clone)", 200);
		Engine.ReleaseKey("right");
		Assert.InRange(Player.transform.position.x - Player.currentRoom.transform.Find("LeftDoor").GetComponent<Room_To_Room>().GetSpawnPoint().x, 0, 0.2f);
		Assert.Equal("ROOM_A2", Save.currentRoom);
		Assert.Equal("LeftDoor", Save.currentDoor);
		Assert.Equal(Player.currentRoom.transform.position.x, Camera.main.transform.position.x);
	}

	// Holds a key until done, closing popups with SPACE as they come.
	static void HoldUntil(string key, Func<bool> done, int maxFrames = 900)
	{
		Engine.PressKey(key);
		// On a frame with a popup, SPACE is tapped through Hold, which costs two frames. RunUntil
		// counts only its own iterations, so those frames do not use up maxFrames.
		RunUntil(() => { if(Data.popupOnScreen) Hold("space", 1); return done(); }, maxFrames);
		Engine.ReleaseKey(key);
	}
	/// <summary>
	/// True only inside the named room's clone and strictly past x. For example, At("ROOM_A4", 94)
	/// waits for ROOM_A4(Clone) with x above 94.
	/// </summary>
	static bool At(string room, float x) { return Player.currentRoom.name == room + "(Clone)" && Player.transform.position.x > x; }

	[Fact]
	public void ANewPlayerGetsFromTheWandToThePlantBossDoorAtTheKeys()
	{
		NewGame();
		Click("SkipCinematic");
		// Each stretch holds right until the player passes a fixed x in the named room, then
		// shoots once with x.
		HoldUntil("right", () => At("ROOM_A4", 94));
		Hold("x", 1);
		HoldUntil("right", () => At("ROOM_A4", 102.5f));
		Hold("x", 1);
		HoldUntil("right", () => At("ROOM_A5", 91));
		// A shot from the way up of a jump, two to five frames in, flies over the plant's bullets and hits it.
		Engine.PressKey("z");
		Frames(4);
		Hold("x", 1);
		Engine.ReleaseKey("z");
		var plant = Player.currentRoom.transform.Find("RedPlant");
		RunUntil(() => plant == null, 200);
		// While any plant bullet remains, for up to 600 steps, a grounded player jumps whenever a
		// bullet's x is less than 1.3 beyond his own. That condition also matches bullets already
		// behind him.
		for(int i = 0; i < 600 && Engine.Active<NonExploding_EnemyBullet>().Any(); i++)
			if(Player.grounded && Engine.Active<NonExploding_EnemyBullet>().Any(b => b.transform.position.x - Player.transform.position.x < 1.3f)) Hold("z", 1);
			else Frames(1);
		HoldUntil("right", () => At("ROOM_A5", 95));
		// Right is pressed again before the jump so the jump carries forward. HoldUntil then keeps
		// right down until the plant boss room, for up to 3000 frames.
		Engine.PressKey("right");
		Hold("z", 1);
		HoldUntil("right", () => Player.currentRoom.name == "ROOM_A14_PLANTBOSS(Clone)", 3000);
		Assert.Equal(0, Save.getDeaths());
		// The spell list is compared in order, so the three spells must be exactly WAND1, WAND2
		// and JUMP1.
		Assert.Equal(new[] { "WAND1", "WAND2", "JUMP1" }, Save.spellsUnlocked);
	}

	[Fact]
	public void JumpsCarryThePlayerOutOfARoomOnlyThroughItsDoor()
	{
		Play("ROOM_A1", "LeftDoor");
		Save.AddSpell("JUMP1");
		Engine.PressKey("right");
		// For up to 300 frames the player jumps whenever grounded while walking right. No frame
		// may start a death, and the room he leaves into must be ROOM_A2.
		for(int i = 0; i < 300 && Player.currentRoom.name == "ROOM_A1(Clone)"; i++)
		{
			if(Player.grounded) Hold("z", 1); else Frames(1);
			Assert.False(Data.PlayerIsDying());
		}
		Engine.ReleaseKey("right");
		Assert.Equal("ROOM_A2(Clone)", Player.currentRoom.name);
	}

	[Fact]
	public void ABeatenBossesDoorLeadsToItsFinishedRoom()
	{
		Play("ROOM_A13", "LeftDoor");
		// With the plant boss marked dead, stepping onto ROOM_A13's RightDoor builds the finished
		// boss room, not the fight.
		Save.SetPlantBossDead();
		Player.transform.position = Player.currentRoom.transform.Find("RightDoor").position;
		Frames(2);
		Assert.Equal("ROOM_A14_PLANTBOSS_FINISHED(Clone)", Player.currentRoom.name);
	}

	[Fact]
	public void FallingOutOfTheRoomRespawnsThePlayerWithoutADeath()
	{
		Play("ROOM_A1", "RightDoor");
		Frames(40);
		// Dropping the player 15 units starts the dying state, yet the respawn leaves deaths at 0
		// and keeps the room.
		Player.transform.position += new Vector3(0, -15, 0);
		RunUntil(() => Data.PlayerIsDying());
		RunUntil(() => !Data.PlayerIsDying());
		Assert.Equal(0, Save.getDeaths());
		Assert.Equal("ROOM_A1(Clone)", Player.currentRoom.name);
	}

	[Fact]
	public void HiddenAreasFadeWhenEnteredAndAtOnceWithXray()
	{
		Play("ROOM_A4", "LeftDoor");
		var area = Player.currentRoom.transform.Find("HIDDEN_TRIGGER/HiddenArea").GetComponent<Renderer>();
		Assert.Equal(1f, area.sharedMaterial.color.a);
		// The area starts fully opaque and sits at alpha 0.5, to 3 decimals, 20 frames after the
		// player is put on its trigger. The story check accepts the text as either playing or
		// already seen.
		Player.transform.position = area.transform.parent.Find("HiddenArea_Trigger_On").position;
		Frames(20);
		Assert.Equal(0.5f, area.sharedMaterial.color.a, 3);
		Assert.True(Save.hasSeenStory("FIRSTHIDDENAREA") || Data.textFactory.IsPlaying("FIRSTHIDDENAREA"));

		// With XRAY, the rebuilt room shows the area at 0.5 without the player going near the
		// trigger.
		Save.AddSpell("XRAY");
		Data.NewPlayer("ROOM_A4", "LeftDoor");
		Frames(20);
		Assert.Equal(0.5f, Player.currentRoom.transform.Find("HIDDEN_TRIGGER/HiddenArea").GetComponent<Renderer>().sharedMaterial.color.a, 3);
	}
}
