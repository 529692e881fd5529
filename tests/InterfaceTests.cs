/*
 * Covers the screens around play: pause, the info book, the console loop of Program.Main, the
 * screen list of objects in view, quitting, sound, and erasing. Most tests read state off Data and
 * TheMenu after clicks. Two read the text that Program.Screen() or Program.Main prints, so they
 * depend on its exact labels and its positions written to two decimals.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class InterfaceTests : GameTest
{
	[Fact]
	public void PauseFadesInPausesAndClosesAgain()
	{
		Play();
		Frames(30);
		// p opens the pause menu and pauses at once. The menu's alpha reaches 1 within 40 frames,
		// and Resume hides it on the next frame.
		Hold("p", 1);
		Assert.True(Data.pauseMenu.activeSelf);
		Assert.True(Data.IsGamePaused());
		Frames(40);
		Assert.True(Data.pauseMenu.GetComponent<Renderer>().sharedMaterial.color.a >= 1);
		Click("Pause_Resume");
		Frames(1);
		Assert.False(Data.pauseMenu.activeSelf);
		// Opened again while it still fades out, it stays up and the game paused.
		Click("PauseButton");
		Frames(80);
		Assert.True(Data.pauseMenu.activeSelf);
		Assert.True(Data.IsGamePaused());
		Click("Pause_Resume");
		Frames(1);
		Assert.False(Data.pauseMenu.activeSelf);
		// The game stays paused after Resume until the fade-out ends, which must happen within 60
		// frames.
		RunUntil(() => !Data.IsGamePaused(), 60);
	}

	[Fact]
	public void TheBookOpensOnTheMapShowsItsChaptersAndCloses()
	{
		Play("ROOM_A2", "LeftDoor");
		RunUntil(() => !Data.textFactory.IsPlaying(), 600);
		// Without INFO, clicking the book leaves the game running. With INFO it pauses, and the
		// book opens within 200 frames.
		Click("InfoBook");
		Frames(1);
		Assert.False(Data.IsGamePaused());
		Save.AddSpell("INFO");
		Click("InfoBook");
		Frames(1);
		Assert.True(Data.IsGamePaused());
		RunUntil(() => Data.theInterface.infoBook.open, 200);
		var map = Data.theInterface.infoBook.theMap;
		// The map shows ROOM_A2, where the player is, but not ROOM_A5, and it puts the marker
		// exactly on ROOM_A2.
		Assert.True(map.rooms.transform.Find("ROOM_A2").gameObject.activeSelf);
		Assert.False(map.rooms.transform.Find("ROOM_A5").gameObject.activeSelf);
		Assert.Equal(map.rooms.transform.Find("ROOM_A2").position, map.currentRoomMarker.transform.position);
		for(int chapter = 1; chapter <= 4; chapter++)
		{
			// Each chapter button changes the text within Click's single frame, to text starting
			// with that chapter's number.
			Click("BookChapter" + chapter);
			Assert.StartsWith("Chapter " + chapter, Data.theInterface.infoBook.infoText.text);
		}
		Click("BookCloseButton");
		// Closing unpauses within 200 frames, hides the map and the book text, and brings the
		// pause button back.
		RunUntil(() => !Data.IsGamePaused(), 200);
		Assert.False(map.gameObject.activeSelf);
		Assert.Null(GameObject.Find("BookText"));
		Assert.True(Data.theInterface.pauseButton.activeSelf);
	}

	[Fact]
	public void TheStartShowsTheButtonsAndLabelsAndKeepsPlayerPrefsAtQuit()
	{
		// Program.Main takes its data folder from PLATFORMER_DATA and its commands from standard
		// input. The script opens options, runs 60 frames, toggles sound, prints the screen and
		// quits.
		Environment.SetEnvironmentVariable("PLATFORMER_DATA", dataPath);
		var output = new StringWriter();
		Console.SetOut(output);
		Console.SetIn(new StringReader("click MainMenu_OPTIONS\nframes 60\nclick SoundButton\nshow\nquit\n"));
		Program.Main(new string[0]);
		// Standard output is restored so later output reaches the console again.
		Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
		Assert.Contains("Buttons: Erase_QUESTION, SoundButton, Keyboard_QWERTY, Keyboard_QWERTZ, OptionsMenu_BACK", output.ToString());
		Assert.Contains("SoundCross: Sound off", output.ToString());
		Assert.Contains("Kongregate: set up", output.ToString());
		// Launch starts again in the same folder. SoundOn still reading 0 shows the setting
		// written before the quit was kept.
		Launch();
		Assert.Equal(0, PlayerPrefs.GetInt("SoundOn"));
	}

	/// <summary>
	/// Takes the one line after "In view: " in the screen text: the objects in view, each with its
	/// position.
	/// </summary>
	static string InView() { return Program.Screen().Split("\nIn view: ")[1].Split('\n')[0]; }

	[Fact]
	public void TheScreenNamesWhatThePlayerMeetsInViewAndNotTheHiddenParts()
	{
		Play("ROOM_A5", "LeftDoor");
		Frames(60);
		// After 60 frames in ROOM_A5, the list starts with the spikes and the red plant and
		// includes a plant bullet.
		Assert.StartsWith("Spikes at (100.00, -2.40, 0.00), RedPlant at (106.00,", InView());
		Assert.Contains("EnemyBullet(Clone) at", InView());
		Data.NewPlayer("ROOM_A14_PLANTBOSS", "LeftDoor");
		Frames(2);
		// The boss barriers are not listed until the player walks one unit past PlantBossTrigger.
		// No trigger or challenge object is listed at either check.
		Assert.DoesNotContain("BossBarrier", InView());
		Assert.Contains("BigPod at (94.50, 3.30, 0.00)", InView());
		WalkTo(Player.currentRoom.transform.Find("PlantBossTrigger").position.x + 1);
		Assert.StartsWith("BossBarrierLeft at (93.00, -1.00, 0.00), BossBarrierRight at", InView());
		Assert.DoesNotContain("Trigger", InView());
		Assert.DoesNotContain("Challenge", InView());
	}

	[Fact]
	public void QuittingSavesTheSlotAndReturnsToTheMainMenu()
	{
		Play("ROOM_A3", "LeftDoor");
		Frames(60);
		Click("PauseButton");
		Click("Pause_Quit");
		// Two frames after Quit, the player is gone, the menu is shown and the interface is
		// hidden. The camera then settles on the main menu.
		Frames(2);
		Assert.True(Player == null);
		Assert.True(TheMenu.gameObject.activeSelf);
		Assert.False(Data.theInterface.gameObject.activeSelf);
		RunUntil(() => !TheMenu.IsMoving());
		Assert.Equal(TheMenu.mainMenu.transform.position, Camera.main.transform.position);
		Assert.Contains("currentRoom:ROOM_A3", SaveText("SaveFile0.txt"));
		// The save keeps the room and has no line that reads timePlayed:0.
		Assert.DoesNotContain("timePlayed:0\n", SaveText("SaveFile0.txt"));
	}

	[Fact]
	public void SoundTogglesItsSettingVolumeAndIcons()
	{
		// Sound starts at volume 1. One click stores SoundOn as 0, mutes the camera's AudioSource
		// and swaps the tick for the cross; a second click gives volume 1 back.
		Assert.Equal(1, Camera.main.GetComponent<AudioSource>().volume);
		ClickAndSettle("MainMenu_OPTIONS");
		Click("SoundButton");
		Frames(1);
		Assert.Equal(0, PlayerPrefs.GetInt("SoundOn"));
		Assert.Equal(0, Camera.main.GetComponent<AudioSource>().volume);
		Assert.True(Find("SoundCross").activeSelf);
		Assert.Null(GameObject.Find("SoundTick"));
		Click("SoundButton");
		Frames(1);
		Assert.Equal(1, Camera.main.GetComponent<AudioSource>().volume);
	}

	[Fact]
	public void EraseResetsAllSlotsAndTheSharedSave()
	{
		Play();
		// With progress in slot 1 and challenge mode unlocked in the shared save, erasing through
		// the confirm panel returns to the main menu and lists slot 1 as empty. It also relocks
		// challenge mode and leaves SaveFileAlpha.txt and SaveFile0.txt empty.
		Data.SaveFileAlpha().UnlockChallengeMode();
		Data.CloseGame();
		RunUntil(() => !TheMenu.IsMoving());
		Assert.Contains("Progress:", TheMenu.loadGameText1.text);
		ClickAndSettle("MainMenu_OPTIONS");
		ClickAndSettle("Erase_QUESTION");
		Assert.Equal(TheMenu.deleteGameConfirm.transform.position, Camera.main.transform.position);
		ClickAndSettle("Erase_YES");
		Assert.Equal(TheMenu.mainMenu.transform.position, Camera.main.transform.position);
		Assert.Contains("No Current", TheMenu.loadGameText1.text);
		Assert.False(Data.SaveFileAlpha().ChallengeModeUnlocked());
		Assert.Equal(string.Empty, SaveText("SaveFileAlpha.txt"));
		Assert.Equal(string.Empty, SaveText("SaveFile0.txt"));
	}
}
