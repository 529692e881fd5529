using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests : GameTest
{
	// The light explosion takes the player back to the door he entered the boss room by.
	static void AssertReturnedPastTheBossDoor(string bossRoom, string roomBefore)
	{
		RunUntil(() => Player.currentRoom.name == roomBefore + "(Clone)", 1500);
		Assert.Equal("RightDoor", Save.currentDoor);
		DismissPopups();
		Player.transform.position = Room.Find("RightDoor").position;
		Frames(2);
		Assert.Equal(bossRoom + "_FINISHED(Clone)", Player.currentRoom.name);
	}

	// Enters the boss room with the spells the way there gives and walks into the fight's trigger.
	static void WalkIntoTheFight(string room, string wand, string trigger, float past)
	{
		Play(room, "LeftDoor");
		Save.AddSpell(wand);
		Save.AddSpell("JUMP1");
		WalkTo(Room.Find(trigger).position.x + past);
	}

	[Fact]
	public void ThePlantBossDiesToItsMinionsInOrderAndItsAchievement()
	{
		WalkIntoTheFight("ROOM_A14_PLANTBOSS", "WAND2", "PlantBossTrigger", 1);
		Assert.True(Player.myHearts.gameObject.activeSelf);
		var pod = Room.Find("BigPod").GetComponent<BigPod_Script>();
		BeatThePlants(pod);
		Assert.True(Data.SaveFile().plantBossDead);
		Assert.True(Data.SaveFileAlpha().HasAchievement(AchID.Achievement_PlantBoss));
		Assert.Equal(3, Player.myHearts.GetHealth());
		AssertReturnedPastTheBossDoor("ROOM_A14_PLANTBOSS", "ROOM_A13");
		Assert.Contains("plantBossDead:True", SaveText("SaveFile0.txt"));
	}

	[Fact]
	public void TheSlimeBossDiesOnceItsSlimesAreGoneAndThePlayerLandsOnIt()
	{
		WalkIntoTheFight("ROOM_A23_SLIMEBOSSFIGHT", "WAND3", "SlimeBossTrigger", 1);
		var boss = Room.Find("SlimeBoss").GetComponent<SlimeBoss>();
		RunUntil(() => !boss.startSucking, 200);
		// Shots along the floor hit the boss, which then spits its slimes, and the slimes that land.
		WalkTo(Room.position.x - 6);
		for(int i = 0; i < 300 && !boss.myHearts.IsDead(); i++) ShootAt(boss.transform);
		Assert.True(boss.myHearts.IsDead());
		// The beaten boss runs between its run points; the player jumps as it comes and lands on it.
		WalkTo(Room.Find("LeftRunPos").position.x + 0.5f);
		// Running left, the boss faces left: a positive x scale.
		RunUntil(() => boss.transform.localScale.x > 0 && boss.transform.position.x - Player.transform.position.x < 2.1f, 900);
		Hold("z", 1);
		RunUntil(() => Save.slimeBossDead, 200);
		Assert.True(Data.SaveFileAlpha().HasAchievement(AchID.Achievement_SlimeBoss));
		AssertReturnedPastTheBossDoor("ROOM_A23_SLIMEBOSSFIGHT", "ROOM_A22");
	}

	[Fact]
	public void TheSlimeBossesSlimesThatKillTakeAHeartInTheFight()
	{
		WalkIntoTheFight("ROOM_A23_SLIMEBOSSFIGHT", "WAND3", "SlimeBossTrigger", 1);
		var boss = Room.Find("SlimeBoss").GetComponent<SlimeBoss>();
		RunUntil(() => !boss.startSucking, 200);
		ShootAt(boss.transform);
		RunUntil(() => Player.myHearts.GetHealth() < 3, 900);
		Assert.False(Data.PlayerIsDying());
	}

	[Fact]
	public void TheSpiderQueenDiesWhenHerThreeWebsBreak()
	{
		WalkIntoTheFight("ROOM_A26_BOSSROOM_SPIDER", "WAND3", "WebTrigger", 1);
		var spider = Room.Find("Arena/QueenSpider").GetComponent<QueenSpider_Script>();
		foreach(var web in new[] { spider.Web1, spider.Web2, spider.Web3 })
			Kill(web.transform, web.myHearts, web.transform.position.x - 2);
		RunUntil(() => Save.spiderBossDead, 300);
		Assert.True(Data.SaveFileAlpha().HasAchievement(AchID.Achievement_SpiderBoss));
		// Dead, she shoots no more while the light takes the player out.
		DismissPopups();
		for(int i = 0; i < 600 && Player.currentRoom.name.StartsWith("ROOM_A26"); i++)
		{
			Frames(1);
			Assert.Empty(Engine.Active<Exploding_EnemyBullet>());
		}
		AssertReturnedPastTheBossDoor("ROOM_A26_BOSSROOM_SPIDER", "ROOM_A25");
	}

	[Fact]
	public void TheJellyBossGathersItsJelliesAndDiesWhenAllFourBlobsDo()
	{
		WalkIntoTheFight("ROOM_A35_JELLYBOSS", "WAND3", "JellyBossTrigger", 0);
		var collection = Room.Find("JellyBossCollection").GetComponent<JellyBossCollection>();
		var blobs = collection.jellyBosses.ToList();
		RunUntil(() => blobs.All(b => b.gameObject.activeSelf), 600);
		Assert.True(Player.myHearts.gameObject.activeSelf);
		KillBlobs(blobs);
		RunUntil(() => Save.jellyBossDead, 300);
		Assert.True(Data.SaveFileAlpha().HasAchievement(AchID.Achievement_JellyBoss));
		AssertReturnedPastTheBossDoor("ROOM_A35_JELLYBOSS", "ROOM_A34");
	}
}
