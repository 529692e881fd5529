/*
 * Exercises the player controls through keys, on-screen touch buttons and Program.Press, and
 * checks how spells added to the save mid-test change jumping, dashing, shrinking, firing and
 * swimming. The death tests check the death counter, the save file, the respawn at the entry door,
 * hearts and invincibility. Most tests first run frames so the player has landed before positions
 * or velocities are sampled.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
	static void Touch(string button, TouchPhase phase)
	{
		// Sends a single touch with finger 1 at the screen point of the named button, as seen by
		// the interface camera, then runs one frame so the touch is handled.
		Engine.SetTouches(new Touch { fingerId = 1, phase = phase, position = Program.ScreenPoint(Data.InterfaceCamera, Find(button).transform.position) });
		Frames(1);
	}

	[Fact]
	public void KeysWalkJumpAndLightTheirButtons()
	{
		Play();
		Frames(30);
		float x = Player.transform.position.x;
		Engine.PressKey("left");
		Frames(10);
		Assert.True(Player.transform.position.x < x - 0.5f);
		Assert.True(Data.theInterface.leftArrow.keyLight.activeSelf);
		Engine.ReleaseKey("left");
		Frames(1);
		Assert.False(Data.theInterface.leftArrow.keyLight.activeSelf);

		Hold("z", 2);
		// Without JUMP1 the upward speed must lie between 2 and 10/3; after the spell it must lie
		// between 9 and 10.
		Assert.InRange(Player.GetComponent<Rigidbody>().velocity.y, 2, 10f / 3);
		// Forty frames bring the player back to the ground before the next jump.
		Frames(40);
		Save.AddSpell("JUMP1");
		Hold("z", 2);
		Assert.InRange(Player.GetComponent<Rigidbody>().velocity.y, 9, 10);
	}

	[Fact]
	public void DoubleJumpDashShrinkAndFireballNeedTheirSpells()
	{
		Play();
		Frames(30);
		Save.AddSpell("JUMP2");
		// A one-frame press right after the five-frame hold must raise the vertical speed above
		// that of the first jump; the spell that grants this is added just before.
		Hold("z", 5);
		float high = Player.GetComponent<Rigidbody>().velocity.y;
		Hold("z", 1);
		Assert.True(Player.GetComponent<Rigidbody>().velocity.y > high);
		Frames(60);

		Hold("x", 1);
		// Without a wand spell, x spawns no fireball; after WAND2 exactly one is active and it
		// carries level 2.
		Assert.Empty(Engine.Active<Fireball_Script>());
		Save.AddSpell("WAND2");
		Hold("x", 1);
		var fireball = Assert.Single(Engine.Active<Fireball_Script>());
		Assert.Equal(2, fireball.GetLevel());

		Engine.PressKey("down");
		Frames(3);
		// The absolute value ignores the sign of the x scale. Holding down does nothing until
		// SHRINK is saved, and the key that is still held then halves the scale without a new
		// press.
		Assert.Equal(1f, Mathf.Abs(Player.transform.localScale.x));
		Save.AddSpell("SHRINK");
		Frames(3);
		Assert.Equal(0.5f, Mathf.Abs(Player.transform.localScale.x));
		Engine.ReleaseKey("down");
		Frames(3);

		float x = Player.transform.position.x;
		// Ten frames of plain walking set the baseline distance; after DASH is added, two frames
		// of left run before the measured ten, and that run must cover more than 1.5 times the
		// baseline.
		Hold("left", 10);
		float walked = x - Player.transform.position.x;
		Save.AddSpell("DASH");
		Hold("left", 2);
		x = Player.transform.position.x;
		Hold("left", 10);
		Assert.True(x - Player.transform.position.x > walked * 1.5f);
	}

	[Fact]
	public void OnScreenButtonsMoveThePlayerByTouch()
	{
		Engine.SetPlatform(RuntimePlatform.Android);
		Play("ROOM_A2", "LeftDoor");
		Frames(30);
		// A single finger slides from the right arrow onto the left arrow, switching moveDir from
		// 1 to -1, and lifting it resets moveDir to 0.
		Touch("RightArrow", TouchPhase.Began);
		Assert.Equal(1, Data.moveDir);
		Touch("LeftArrow", TouchPhase.Moved);
		Assert.Equal(-1, Data.moveDir);
		Touch("LeftArrow", TouchPhase.Ended);
		Assert.Equal(0, Data.moveDir);
		Touch("JumpButton", TouchPhase.Began);
		Assert.True(Player.GetComponent<Rigidbody>().velocity.y > 1);
	}

	[Fact]
	public void TheStartHoldsOnScreenButtonsByTouchAndGivesTheKeysBack()
	{
		Play("ROOM_A2", "LeftDoor");
		Frames(30);
		float x = Player.transform.position.x;
		// Program.Press keeps the button down across frames without any touch; after 30 frames the
		// player must have moved more than 2 units to the right.
		Program.Press("RightArrow", true);
		Frames(30);
		Assert.True(Player.transform.position.x > x + 2);
		Assert.True(Data.theInterface.rightArrow.keyLight.activeSelf);
		Program.Press("RightArrow", false);
		Assert.False(Data.theInterface.rightArrow.keyLight.activeSelf);

		Save.AddSpell("SHRINK");
		Program.Press("ShrinkButton", true);
		Frames(5);
		Assert.Equal(0.5f, Mathf.Abs(Player.transform.localScale.x));
		Program.Press("ShrinkButton", false);
		Frames(5);
		Assert.Equal(1f, Mathf.Abs(Player.transform.localScale.x));

		x = Player.transform.position.x;
		// With the buttons released, the left key must still walk the player.
		Hold("left", 10);
		Assert.True(Player.transform.position.x < x - 0.5f);
	}

	[Fact]
	public void QwertzJumpsWithYAndTheBookNamesIt()
	{
		ClickAndSettle("MainMenu_OPTIONS");
		Click("Keyboard_QWERTZ");
		ClickAndSettle("OptionsMenu_BACK");
		Play();
		Frames(30);
		Hold("z", 1);
		// After QWERTZ is chosen, z no longer jumps and y does, and the info book's first page
		// names the Y key.
		Assert.True(Player.GetComponent<Rigidbody>().velocity.y < 1);
		Hold("y", 1);
		Assert.True(Player.GetComponent<Rigidbody>().velocity.y > 1);
		Data.theInterface.infoBook.SetText(0);
		Assert.Contains("'Y'", Data.theInterface.infoBook.infoText.text);
	}

	[Fact]
	public void DeathIsCountedSavedAndThePlayerComesBackAtTheDoor()
	{
		Play("ROOM_A5", "LeftDoor");
		Engine.PressKey("right");
		// Holding right in ROOM_A5 must lead to a death within 300 frames; the count and the save
		// text are checked at once.
		RunUntil(() => Data.PlayerIsDying(), 300);
		Engine.ReleaseKey("right");
		Assert.Equal(1, Save.getDeaths());
		Assert.Contains("deaths:1", SaveText("SaveFile0.txt"));
		int first = 0;
		// The respawn wait is counted in frames, capped at 600, and the player must then stand
		// within 1 unit of the left door's spawn x.
		while(Data.PlayerIsDying() && first < 600) { Frames(1); first++; }
		Assert.False(Data.PlayerIsDying());
		Assert.Equal(Player.currentRoom.transform.Find("LeftDoor").GetComponent<Room_To_Room>().GetSpawnPoint().x, Player.transform.position.x, 1);

		Frames(40);
		Player.PlayerDied();
		int second = 0;
		while(Data.PlayerIsDying()) { Frames(1); second++; }
		// A death started directly through PlayerDied, after 40 frames alive, must take fewer
		// frames than the first death.
		Assert.True(second < first);
		Assert.Equal(2, Save.getDeaths());
	}

	[Fact]
	public void HeartsTakeTheHitsAndTheInvincibleSpellPreventsDeath()
	{
		Play();
		Frames(20);
		// With hearts on, the first two hits lower health to 1 without killing, and the third
		// starts the death.
		Player.ActivateHearts();
		Player.PlayerDied();
		Player.PlayerDied();
		Assert.Equal(1, Player.myHearts.GetHealth());
		Assert.False(Data.PlayerIsDying());
		Player.PlayerDied();
		Assert.True(Data.PlayerIsDying());
		RunUntil(() => !Data.PlayerIsDying());

		// After INVINCIBLE a hit starts no death, and the count stays at the single death from the
		// hearts run.
		Save.AddSpell("INVINCIBLE");
		Player.PlayerDied();
		Assert.False(Data.PlayerIsDying());
		Assert.Equal(1, Save.getDeaths());
	}

	[Fact]
	public void SwimmingWithTheWaterSpellSlowsThePlayerDown()
	{
		Play("ROOM_A6", "LeftDoor");
		Frames(20);
		Save.AddSpell("WATER");
		Player.transform.position = Player.currentRoom.transform.Find("Water").position;
		Frames(2);
		// Entering the water sets the rigidbody drag to 5, and with WATER a one-frame jump must
		// still give an upward speed above 5.
		Assert.Equal(5, Player.GetComponent<Rigidbody>().drag);
		Hold("z", 1);
		Assert.True(Player.GetComponent<Rigidbody>().velocity.y > 5);
	}
}
