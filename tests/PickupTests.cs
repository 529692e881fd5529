/*
 * Moves the player onto pickups and checks that each one is recorded in the save, announced by a
 * popup that pauses the game, counted on the interface and absent when the room is entered again.
 * The last test reads spells back through several save accessors.
 */
using UnityEngine;
using Xunit;

public class PickupTests : GameTest
{
	[Fact]
	public void ASpellIsSavedShownInAPopupThatPausesAndDoesNotComeBack()
	{
		Play("ROOM_A2", "LeftDoor");
		Frames(20);
		// Setting the player's position onto the pickup lets two frames of collision handling
		// collect it.
		Player.transform.position = Player.currentRoom.transform.Find("Pickup_WAND1").position;
		Frames(2);
		Assert.True(Save.HasSpell("Fireball1"));
		Assert.Contains("spellsUnlocked:WAND1", SaveText("SaveFile0.txt"));
		Assert.True(Data.popupOnScreen);
		Assert.True(Data.IsGamePaused());
		Assert.Contains("wand", Data.currentPopup.myText.text);

		// Space is held for one frame and then released; the popup closes on that key and the
		// pause ends with it.
		Engine.PressKey("space");
		Frames(1);
		Engine.ReleaseKey("space");
		Frames(2);
		Assert.False(Data.popupOnScreen);
		Assert.False(Data.IsGamePaused());
		Frames(60);
		Assert.Equal("Spellbooks: 1 / 12", Data.theInterface.interfaceText.spells.text);

		// A fresh player in the same room reloads the room, so the pickup's absence shows that the
		// saved spell keeps it from spawning again.
		Data.NewPlayer("ROOM_A2", "LeftDoor");
		Frames(2);
		Assert.Null(Player.currentRoom.transform.Find("Pickup_WAND1"));
	}

	[Fact]
	public void ARuneIsSavedByItsParentAndCountedOnTheInterface()
	{
		Play("ROOM_A3", "LeftDoor");
		Frames(30);
		// The rune is a child of RUNE_A3, and HasRune is checked against that parent's name.
		Player.transform.position = Player.currentRoom.transform.Find("RUNE_A3/Rune").position;
		Frames(2);
		Assert.True(Save.HasRune("RUNE_A3"));
		Click("Popup(Clone)");
		Frames(2);
		Assert.False(Data.popupOnScreen);
		Assert.Equal("Runes: 1 / 20", Data.theInterface.interfaceText.runes.text);
		Assert.Equal("Deaths: 0", Data.theInterface.interfaceText.deaths.text);
		Assert.StartsWith("Complete: ", Data.theInterface.interfaceText.percent.text);
		Assert.StartsWith("Time: 0:00:0", Data.theInterface.interfaceText.time.text);
		Data.NewPlayer("ROOM_A3", "LeftDoor");
		Frames(2);
		Assert.Null(Player.currentRoom.transform.Find("RUNE_A3/Rune"));
	}

	[Fact]
	public void EveryReaderFindsTheSpellThatWasPickedUp()
	{
		Play();
		// The enum names WAND3, JUMP2 and WATER are saved, but HasSpell is asked for Fireball3,
		// Jump2 and Water, so the test covers that mapping, and the level readers must report 3
		// and 2.
		Save.AddSpell(PICKUP.WAND3.ToString());
		Save.AddSpell(PICKUP.JUMP2.ToString());
		Save.AddSpell(PICKUP.WATER.ToString());
		Assert.True(Save.HasSpell("Fireball3"));
		Assert.True(Save.HasSpell("Water"));
		Assert.True(Save.HasSpell("Jump2"));
		Assert.False(Save.HasSpell("Dash"));
		Assert.Equal(3, Save.GetWandLevel());
		Assert.Equal(2, Save.GetJumpLevel());
	}
}
