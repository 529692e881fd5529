/*
 * Each test places a player holding WAND1, WAND2 and JUMP1 in one room, then drives keys frame by
 * frame until an enemy acts. It checks deaths, knockback and kills through the save. The first run
 * into an enemy is left to kill the player, and the test waits out the dying state and 40 more
 * frames. After that a touch may only throw the player back, which shows as an x speed below -3
 * while getDeaths stays at 1.
 */
using UnityEngine;
using Xunit;

// The slimes, spider, jellies, pods and water barriers of the rooms on the way, met as a player meets them.
public class EnemyTests : GameTest
{
	/// <summary>
	/// Horizontal speed of the player's Rigidbody. Below -3 while right is held means the player
	/// was pushed back left.
	/// </summary>
	static float VelocityX { get { return Player.GetComponent<Rigidbody>().velocity.x; } }

	void PlayWithTheWands(string room)
	{
		Play(room, "LeftDoor");
		// The spells go into the save after the room is built. The shots and jumps that follow
		// rely on them at once.
		foreach(var spell in new[] { "WAND1", "WAND2", "JUMP1" }) Save.AddSpell(spell);
	}

	[Fact]
	public void SlimesKillThrowBackAndDieToAStrongEnoughFireballCountedInTheSave()
	{
		PlayWithTheWands("ROOM_A16");
		Engine.PressKey("right");
		// Walking right into the first slime kills the player within 150 frames, and the save
		// counts one death.
		RunUntil(() => Data.PlayerIsDying(), 150);
		Engine.ReleaseKey("right");
		Assert.Equal(1, Save.getDeaths());
		RunUntil(() => !Data.PlayerIsDying());
		Frames(40);

		var red = Room.Find("RedSlime");
		// A level 1 fireball leaves the red slime's collider on. A wand shot then removes the
		// slime within 60 frames, and the save text counts Slime=1 and Red=1.
		Fire(1, red.gameObject);
		Assert.True(red.GetComponent<Collider>().enabled);
		ShootAt(red);
		RunUntil(() => red == null, 60);
		Assert.Contains("Slime=1", SaveText("SaveFile0.txt"));
		Assert.Contains("Red=1", SaveText("SaveFile0.txt"));

		Engine.PressKey("right");
		// Walking right again ends in a throw back, not a death: the x speed falls below -3 and
		// deaths stay at 1.
		RunUntil(() => VelocityX < -3, 150);
		Engine.ReleaseKey("right");
		Assert.Equal(1, Save.getDeaths());
	}

	[Fact]
	public void SlimesAboveDropOntoThePlayerBelowAndAWhiteOneKillsHim()
	{
		PlayWithTheWands("ROOM_A16");
		var blue = Room.Find("BlueSlime");
		// At 6 units left of the room's centre the player is under the blue slime, which is
		// already falling when WalkTo returns.
		WalkTo(Room.position.x - 6);
		Assert.True(blue.GetComponent<Blue_Slime_Fall>().falling);
		RunUntil(() => blue == null, 300);
		// The red and green slimes are shot down in turn, each given 150 frames to vanish.
		foreach(var name in new[] { "RedSlime", "GreenSlime" })
		{
			var slime = Room.Find(name);
			ShootAt(slime);
			RunUntil(() => slime == null, 150);
		}
		var white = Room.Find("WhiteSlime");
		// At 6 right of centre the white slime falls as well, and this one kills the player.
		WalkTo(Room.position.x + 6);
		RunUntil(() => Data.PlayerIsDying(), 150);
		Assert.True(white.GetComponent<White_Slime_Fall>().falling);
	}

	[Fact]
	public void JelliesKillOrThrowBackPodsAndJellyLaunchAndSwallowFireballsAndJellyPlatformsLetThePlayerThrough()
	{
		PlayWithTheWands("ROOM_A28");
		var red = Room.Find("RedJelly");
		// Jumping right from 1.2 units left of the red jelly lands the player on it, and that
		// kills him within 90 frames.
		WalkTo(red.position.x - 1.2f);
		Hold("z", 1);
		Hold("right", 8);
		RunUntil(() => Data.PlayerIsDying(), 90);
		RunUntil(() => !Data.PlayerIsDying());
		Frames(40);

		var pod = Room.Find("Pod");
		// The pod takes the shot: no Fireball(Clone) remains within 40 frames, while the pod
		// itself stays for the position check below.
		ShootAt(pod);
		RunUntil(() => GameObject.Find("Fireball(Clone)") == null, 40);
		// Over the red jelly, through the jelly platform on the way down.
		WalkTo(Room.Find("RedJelly").position.x - 1.5f);
		Hold("z", 1);
		Engine.PressKey("right");
		// Landing below y = -1.9 marks the lower floor. An x past the pod's shows the jump cleared
		// the red jelly.
		RunUntil(() => Player.grounded && Player.transform.position.y < -1.9f, 90);
		Engine.ReleaseKey("right");
		Assert.True(Player.transform.position.x > pod.position.x);
		// Back onto the pod, launched up through the platform.
		var platform = Room.Find("JellyPlatform");
		Engine.PressKey("left");
		// An upward speed above 5 within 30 frames counts as the launch. Rising one unit above the
		// platform shows the player passed through it.
		RunUntil(() => Player.GetComponent<Rigidbody>().velocity.y > 5, 30);
		Engine.ReleaseKey("left");
		RunUntil(() => Player.transform.position.y > platform.position.y + 1, 60);
		// Holding right for 25 frames carries the player off the platform so he falls back to the
		// lower floor.
		Hold("right", 25);
		RunUntil(() => Player.grounded && Player.transform.position.y < -1.9f, 90);
		// Onto the jelly patch, launched up.
		var repel = Room.Find("JellyRepel");
		Engine.PressKey("right");
		RunUntil(() => Player.GetComponent<Rigidbody>().velocity.y > 5, 90);
		// The launch has to happen within 1.5 units of JellyRepel's x, which ties it to the patch.
		Assert.True(Mathf.Abs(Player.transform.position.x - repel.position.x) < 1.5f);
		RunUntil(() => Player.GetComponent<Rigidbody>().velocity.y < 0, 60);
		Engine.ReleaseKey("right");
		RunUntil(() => Player.grounded && Player.transform.position.y < -1.9f, 90);
		// Landing on the green jelly, thrown back.
		var green = Room.Find("GreenJelly");
		WalkTo(green.position.x - 1.2f);
		Hold("z", 1);
		Hold("right", 8);
		// Landing on the green jelly throws the player back instead of killing him. The single
		// death is still the one from the red jelly.
		RunUntil(() => VelocityX < -3, 90);
		Assert.Equal(1, Save.getDeaths());
	}

	[Fact]
	public void ASpiderDropsOnThePlayerBelowSwallowsFireballsAndClimbsBackForAPlayerWhoWaits()
	{
		PlayWithTheWands("ROOM_A25");
		Engine.PressKey("right");
		// As in the slime room, the first walk right ends in a death that is waited out.
		RunUntil(() => Data.PlayerIsDying(), 150);
		Engine.ReleaseKey("right");
		RunUntil(() => !Data.PlayerIsDying());
		Frames(40);

		var spider = Room.Find("SpiderDrop/FallSpider");
		// The spider's starting position, compared exactly at the end once it has climbed back.
		Vector3 top = spider.position;
		WalkTo(Room.position.x - 2.3f);
		// Standing 2.3 left of centre brings the spider below y = -1 within 60 frames.
		RunUntil(() => spider.position.y < -1, 60);
		// A level 3 fireball at the hanging spider leaves no Fireball(Clone) one frame later.
		Fire(3, spider.gameObject);
		Frames(1);
		Assert.Null(GameObject.Find("Fireball(Clone)"));
		RunUntil(() => spider.position.y > -0.5f, 30);
		// At 3 right of centre the player is out of reach: no new death, and the spider is back at
		// its exact start within 90 frames.
		WalkTo(Room.position.x + 3);
		Assert.Equal(1, Save.getDeaths());
		RunUntil(() => spider.position == top, 90);
	}

	[Fact]
	public void TheWaterBarriersStandOnlyForThePlayersThatTheirSpellsName()
	{
		PlayWithTheWands("ROOM_A8");
		// Without WATER, ROOM_A8's barrier stands and no SideDoor is found, while ROOM_A11's
		// barrier is inactive.
		Assert.True(Room.Find("WaterBarrier").gameObject.activeSelf);
		Assert.Null(Room.Find("SideDoor"));
		Data.NewPlayer("ROOM_A11", "LeftDoor");
		Frames(2);
		Assert.False(Room.Find("Room11_Barrier").gameObject.activeSelf);

		// With WATER the A8 barrier is gone, and a jump from the room's centre leads to ROOM_A8-2
		// within 60 frames. Back in ROOM_A11 a barrier now stands, with the Room11_NewBarrier
		// text.
		Save.AddSpell("WATER");
		Data.NewPlayer("ROOM_A8", "LeftDoor");
		Frames(2);
		Assert.False(Room.Find("WaterBarrier").gameObject.activeSelf);
		WalkTo(Room.position.x);
		Hold("z", 1);
		RunUntil(() => Player.currentRoom.name == "ROOM_A8-2(Clone)", 60);
		Data.NewPlayer("ROOM_A11", "LeftDoor");
		Frames(2);
		Assert.True(Room.Find("Room11_Barrier/Barrier").gameObject.activeInHierarchy);
		Assert.True(Data.textFactory.IsPlaying("Room11_NewBarrier"));
		// Adding JUMP2 and rebuilding ROOM_A11 removes its barrier again, so each barrier follows
		// the spells saved when the room is built.
		Save.AddSpell("JUMP2");
		Data.NewPlayer("ROOM_A11", "LeftDoor");
		Frames(2);
		Assert.False(Room.Find("Room11_Barrier").gameObject.activeSelf);
	}
}
