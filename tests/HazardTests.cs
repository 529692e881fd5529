/*
 * Checks the hazards of the early rooms against direct actions: fireballs that Fire makes at a
 * chosen level, wand shots, contact with an enemy and its bullets, and the blocks and platform of
 * ROOM_A7. Each test puts the player in a room with Play and sets spells and positions directly on
 * the objects. It then watches colliders, the save and the player's body; a collider turning off
 * marks a hit that counted.
 */
using UnityEngine;
using Xunit;

public class HazardTests : GameTest
{
	[Fact]
	public void BarriersBreakOnlyForAStrongEnoughFireball()
	{
		Play("ROOM_A4", "LeftDoor");
		var barrier = Player.currentRoom.transform.Find("Barrier2").gameObject;
		// A level 1 fireball leaves Barrier2 solid after 30 frames and brings the
		// NEEDBETTERFIREBALL_2 text, either still playing or already seen. Level 2 disables the
		// collider within Fire's single frame, and the object is destroyed within 100 frames.
		Fire(1, barrier);
		Frames(30);
		Assert.True(barrier != null && barrier.GetComponent<Collider>().enabled);
		Assert.True(Data.textFactory.IsPlaying("NEEDBETTERFIREBALL_2") || Save.hasSeenStory("NEEDBETTERFIREBALL_2"));
		Fire(2, barrier);
		Assert.False(barrier.GetComponent<Collider>().enabled);
		RunUntil(() => barrier == null, 100);
	}

	[Fact]
	public void AShotFromTheWandFliesAndBreaksABarrier()
	{
		Play("ROOM_A4", "LeftDoor");
		Save.AddSpell("WAND1");
		// The player is set 3 units left of and 1 below Barrier1, with a negative x scale so he
		// faces right. The wand shot then disables the barrier's collider within 100 frames.
		Player.transform.position = Player.currentRoom.transform.Find("Barrier1").position + new Vector3(-3, -1, 0);
		Player.transform.localScale = new Vector3(-1, 1, 1);
		Frames(2);
		Hold("x", 1);
		var barrier = Player.currentRoom.transform.Find("Barrier1").gameObject;
		RunUntil(() => !barrier.GetComponent<Collider>().enabled, 100);
	}

	[Fact]
	public void EnemyBulletsAndEnemiesKillThePlayer()
	{
		Play("ROOM_A5", "LeftDoor");
		var plant = Player.currentRoom.transform.Find("RedPlant");
		// From 4 units left of the red plant, without moving, the player is killed within 300
		// frames, and the death is counted.
		Player.transform.position = plant.position + new Vector3(-4, 0, 0);
		RunUntil(() => Data.PlayerIsDying(), 300);
		Assert.Equal(1, Save.getDeaths());
		RunUntil(() => !Data.PlayerIsDying());
		Frames(40);
		// After respawning, the player is set 1.1 units away and pushed right at speed 5, and
		// contact kills within 30 frames.
		Player.transform.position = plant.position + new Vector3(-1.1f, 0, 0);
		Player.GetComponent<Rigidbody>().velocity = new Vector3(5, 0, 0);
		RunUntil(() => Data.PlayerIsDying(), 30);
	}

	[Fact]
	public void EnemiesDieToAStrongEnoughFireballAndTheKillIsSaved()
	{
		Play("ROOM_A5", "LeftDoor");
		var plant = Player.currentRoom.transform.Find("RedPlant").gameObject;
		// As with barriers, level 1 fails and level 2 kills. The kill is written to SaveFile0.txt
		// as Red=1 and Plant=1.
		Fire(1, plant);
		Assert.True(plant.GetComponent<Collider>().enabled);
		Fire(2, plant);
		Assert.False(plant.GetComponent<Collider>().enabled);
		RunUntil(() => plant == null, 100);
		Assert.Contains("Red=1", SaveText("SaveFile0.txt"));
		Assert.Contains("Plant=1", SaveText("SaveFile0.txt"));
	}

	[Fact]
	public void ForcedShrinkJumpThroughBlocksAndPlatformsActOnThePlayer()
	{
		Play("ROOM_A7", "LeftDoor");
		var room = Player.currentRoom.transform;
		// Standing in the block, the player passes its barrier; a fireball he shoots out of it leaves
		// the barrier hidden.
		Save.AddSpell("WAND1");
		// GameObject.Find sees only active objects, so a false result means Outside_Barrier is
		// hidden while the player stands in the block. It stays hidden 30 frames after a wand shot
		// fired from inside.
		Player.transform.position = room.Find("JumpThrough").position;
		Frames(30);
		Assert.False(GameObject.Find("Outside_Barrier"));
		Hold("x", 1);
		Assert.NotEmpty(Engine.Active<Fireball_Script>());
		Frames(30);
		Assert.False(GameObject.Find("Outside_Barrier"));

		Player.transform.position = room.Find("ForcedShrink").position;
		// SHRINK is added after the move. Holding down for 3 frames takes the player's x scale to
		// 0.5 in size, whichever way he faces.
		Save.AddSpell("SHRINK");
		Hold("down", 3);
		Frames(3);
		Assert.Equal(0.5f, Mathf.Abs(Player.transform.localScale.x));

		// Shrunk, the player standing in the block still keeps the barrier hidden.
		Player.transform.position = room.Find("JumpThrough").position;
		Frames(2);
		Assert.False(GameObject.Find("Outside_Barrier"));

		var platform = room.Find("MovingPlatform");
		Vector3 start = platform.position;
		// Set 0.8 above the moving platform, the player is grounded on it 10 frames later and has
		// risen with it.
		Player.transform.position = platform.position + new Vector3(0, 0.8f, 0);
		Frames(10);
		Assert.True(platform.position.y > start.y);
		Assert.True(Player.grounded);
		Assert.True(Player.transform.position.y > platform.position.y);
	}
}
