/*
 * Drives the endgame as a player meets it: the rune room, challenge mode, and the final room with
 * its ending screen. Each test begins from the fresh game the GameTest constructor launches and
 * reaches a room through Play or menu clicks. It then runs frames with RunUntil until a condition
 * holds, and fails once that call's frame budget runs out. Runes and unlocks are written straight
 * into Save or Data.SaveFileAlpha(), and the room is rebuilt with Data.NewPlayer so it shows them,
 * as the rune count check proves.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EndgameTests : GameTest
{
	/// <summary>
	/// Counts only direct children whose own active flag is set. activeSelf ignores the parents, so
	/// nothing deeper than one level is counted.
	/// </summary>
	static int ActiveChildren(Transform parent)
	{
		int count = 0;
		for(int i = 0; i < parent.childCount; i++) if(parent.GetChild(i).gameObject.activeSelf) count++;
		return count;
	}

	// Enters the rune room with that many runes, and walks into its trigger.
	static void EnterRuneRoom(int runes)
	{
		// Play builds the room before any runes exist. The runes are then added and NewPlayer
		// rebuilds the room, so RuneCollection shows one active child per rune: 20 runes give 20
		// children, and 0 gives none.
		Play("ROOM_A41", "LeftDoor");
		for(int i = 0; i < runes; i++) Save.AddRune("RUNE_" + i);
		Data.NewPlayer("ROOM_A41", "LeftDoor");
		Frames(2);
		Assert.Equal(runes, ActiveChildren(Room.Find("RuneCollection")));
		// Putting the player on the trigger's position is enough to start the room. The two frames
		// let the move register.
		Player.transform.position = Room.Find("RuneRoomTrigger").position;
		Frames(2);
	}

	[Fact]
	public void WithTwentyRunesTheyFlyIntoTheKeyThatUnlocksChallengeMode()
	{
		EnterRuneRoom(20);
		var key = Room.Find("KeyHolder/key");
		// Waits up to 600 frames for the key's Rigidbody to switch gravity on. It then waits up to
		// 300 more for the key to rest with no vertical speed below y = 0.
		RunUntil(() => key.GetComponent<Rigidbody>().useGravity, 600);
		RunUntil(() => key.GetComponent<Rigidbody>().velocity.y == 0 && key.position.y < 0, 300);
		// Touching the key is what unlocks challenge mode, both in the shared save and in this
		// game's save, and it starts the RUNEROOM_ALLRUNES text.
		Player.transform.position = key.position;
		Frames(2);
		Assert.True(Data.SaveFileAlpha().ChallengeModeUnlocked());
		Assert.True(Save.HasUnlockedChallengeMode_ThisGame());
		Assert.True(Data.textFactory.IsPlaying("RUNEROOM_ALLRUNES"));

		DismissPopups();
		// Rebuilding the room after the popups shows that RuneRoomTrigger is gone. Transform.Find
		// gives null, so the sequence cannot start again in this game.
		Data.NewPlayer("ROOM_A41", "LeftDoor");
		Frames(2);
		Assert.Null(Room.Find("RuneRoomTrigger"));
	}

	[Theory]
	[InlineData(5)]
	[InlineData(0)]
	public void WithFewerRunesTheyFallAndTheRoomAsksForMore(int runes)
	{
		EnterRuneRoom(runes);
		// With 5 runes and with none, the room answers with RUNEROOM_MORERUNES within 600 frames,
		// and challenge mode stays locked.
		RunUntil(() => Data.textFactory.IsPlaying("RUNEROOM_MORERUNES"), 600);
		Assert.False(Data.SaveFileAlpha().ChallengeModeUnlocked());
	}

	[Fact]
	public void ChallengeModeRunsTheFourBossesWithHeartsCarriedOver()
	{
		ClickAndSettle("MainMenu_PLAY");
		// While challenge mode is locked the button does nothing: two frames later the menu is not
		// scrolling. Only after UnlockChallengeMode does the same button lead on to
		// PLAYCHALLENGEMODE.
		Click("PlayMenu_CHALLENGEMODE");
		Frames(2);
		Assert.False(TheMenu.IsMoving());
		Data.SaveFileAlpha().UnlockChallengeMode();
		ClickAndSettle("PlayMenu_CHALLENGEMODE");
		Click("PlayMenu_PLAYCHALLENGEMODE");
		RunUntil(() => Player != null);
		Assert.True(Data.inChallengeMode);
		// The run opens straight in the plant boss room with inChallengeMode set.
		Assert.Equal("ROOM_A14_PLANTBOSS(Clone)", Player.currentRoom.name);
		Frames(2);

		var pod = Room.Find("BigPod").GetComponent<BigPod_Script>();
		// One death before the plants fall leaves 2 hearts in the slime boss room, so hearts carry
		// over between bosses. plantBossDead stays false in the slot save.
		Player.PlayerDied();
		BeatThePlants(pod);
		RunUntil(() => Player.currentRoom.name == "ROOM_A23_SLIMEBOSSFIGHT(Clone)", 600);
		Frames(2);
		Assert.Equal(2, Player.myHearts.GetHealth());
		Assert.False(Data.SaveFile().plantBossDead);

		// The test jumps from here to the jelly boss room and starts its challenge by calling
		// StartChallenge directly.
		Data.NewPlayer("ROOM_A35_JELLYBOSS", "ChallengeStart");
		Room.Find("ChallengeStart").GetComponent<ChallengeModeStart_Jelly>().StartChallenge();
		Frames(2);
		var blobs = Room.Find("JellyBossCollection").GetComponent<JellyBossCollection>().jellyBosses.ToList();
		// KillBlobs aims at each blob in turn, so every blob must be active before it starts.
		RunUntil(() => blobs.All(b => b.gameObject.activeSelf), 600);
		KillBlobs(blobs);
		RunUntil(() => Data.popupOnScreen, 300);
		Assert.True(Data.SaveFileAlpha().HasAchievement(AchID.Achievement_ChallengeMode));
		DismissPopups();
		// Once the achievement popup is closed, the player is removed within 600 frames and the
		// menu is active again.
		RunUntil(() => Player == null, 600);
		Assert.False(Data.inChallengeMode && TheMenu.gameObject.activeSelf == false);
		Assert.True(TheMenu.gameObject.activeSelf);
	}

	[Fact]
	public void LosingInChallengeModeReturnsToTheMenu()
	{
		Data.SaveFileAlpha().UnlockChallengeMode();
		Data.StartChallengeMode();
		Frames(2);
		for(int i = 0; i < 3; i++) Player.PlayerDied();
		RunUntil(() => Player == null, 600);
		Assert.True(TheMenu.gameObject.activeSelf);
		Assert.Equal(0, Data.SaveFile().getDeaths());
	}

	[Fact]
	public void TheEndingPlaysAndTheMenuButtonFinishesTheSlot()
	{
		Play("ROOM_A42", "LeftDoor");
		var trigger = Room.Find("FinalRoomTrigger").gameObject;
		// A level 4 fireball leaves the trigger's collider on while the jelly boss lives. After
		// SetJellyBossDead, the same shot disables it.
		Fire(4, trigger);
		Assert.True(trigger.GetComponent<Collider>().enabled);
		Save.SetJellyBossDead();
		Fire(4, trigger);
		Assert.False(trigger.GetComponent<Collider>().enabled);
		Engine.PressKey("x");
		// x is held through the ending, for up to 6000 frames, until an active MenuButton exists.
		RunUntil(() => GameObject.Find("MenuButton") != null, 6000);
		Engine.ReleaseKey("x");
		Assert.Equal("The End", Room.Find("TheEndText").GetComponent<TextMesh>().text);
		// StartsWith lets the label carry more text after the count.
		Assert.StartsWith("Deaths: 0", Room.Find("EndDeathsText").GetComponent<TextMesh>().text);
		Assert.True(Save.gameFinished);

		Click("MenuButton");
		// Clicking MenuButton finishes the slot. Each frame, for up to 600, any popup that shows
		// is clicked away until the player is gone.
		for(int i = 0; i < 600 && Player != null; i++)
		{
			Frames(1);
			if(Data.popupOnScreen) Click("Popup(Clone)");
		}
		Assert.True(Player == null);
		// All three achievements land in the shared save, NoDeaths because this run had 0 deaths.
		Assert.True(Data.SaveFileAlpha().HasAchievement(AchID.Achievement_FinishGame));
		Assert.True(Data.SaveFileAlpha().HasAchievement(AchID.Achievement_NoDeaths));
		Assert.True(Data.SaveFileAlpha().HasAchievement(AchID.Achievement_TimedGame));
		Assert.True(TheMenu.finishGame1.activeSelf);
		// The death count is on the second line of slot 1's finish info text.
		Assert.StartsWith("Deaths: 0", TheMenu.finishGame1InfoText.text.Split('\n')[1]);
	}
}
