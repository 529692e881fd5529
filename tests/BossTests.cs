using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests : GameTest
{
	static Transform Room { get { return Player.currentRoom.transform; } }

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

	[Fact]
	public void ThePlantBossDiesToItsMinionsInOrderAndItsAchievement()
	{
		Play("ROOM_A14_PLANTBOSS", "LeftDoor");
		Player.transform.position = Room.Find("PlantBossTrigger").position;
		Frames(2);
		Assert.True(Player.myHearts.gameObject.activeSelf);
		var pod = Room.Find("BigPod").GetComponent<BigPod_Script>();
		foreach(var plant in new[] { pod.GreenPlant, pod.RedPlant, pod.WhitePlant })
		{
			Kill(plant.gameObject, plant.myHearts);
			Frames(20);
			Fire(4, pod.gameObject);
			Frames(5);
		}
		Assert.True(pod.myHearts.IsDead());
		Assert.True(Data.SaveFile().plantBossDead);
		Assert.True(Data.SaveFileAlpha().HasAchievement(AchID.Achievement_PlantBoss));
		AssertReturnedPastTheBossDoor("ROOM_A14_PLANTBOSS", "ROOM_A13");
		Assert.Contains("plantBossDead:True", SaveText("SaveFile0.txt"));
	}

	[Fact]
	public void TheSlimeBossDiesOnceItsSlimesAreGoneAndThePlayerLandsOnIt()
	{
		Play("ROOM_A23_SLIMEBOSSFIGHT", "LeftDoor");
		Player.transform.position = Room.Find("SlimeBossTrigger").position;
		Frames(2);
		var boss = Room.Find("SlimeBoss").GetComponent<SlimeBoss>();
		RunUntil(() => !boss.startSucking, 200);
		Player.transform.position = Room.Find("LeftDoor").position + new Vector3(1.5f, 0, 0);
		for(int volley = 0; volley < 20 && !boss.myHearts.IsDead(); volley++)
		{
			Fire(4, boss.gameObject);
			Frames(60);
			foreach(var slime in Engine.Active<Slime_Patrol_Script>().ToList())
				if(!slime.IsSpinning()) Fire(4, slime.gameObject);
			Frames(5);
		}
		Assert.True(boss.myHearts.IsDead());
		Frames(2);
		Player.transform.position = boss.transform.position + new Vector3(0, 2, 0);
		RunUntil(() => Save.slimeBossDead, 100);
		Assert.True(Data.SaveFileAlpha().HasAchievement(AchID.Achievement_SlimeBoss));
		AssertReturnedPastTheBossDoor("ROOM_A23_SLIMEBOSSFIGHT", "ROOM_A22");
	}

	[Fact]
	public void TheSpiderQueenDiesWhenHerThreeWebsBreak()
	{
		Play("ROOM_A26_BOSSROOM_SPIDER", "LeftDoor");
		Player.transform.position = Room.Find("WebTrigger").position;
		Frames(2);
		var spider = Room.Find("Arena/QueenSpider").GetComponent<QueenSpider_Script>();
		foreach(var web in new[] { spider.Web1, spider.Web2, spider.Web3 })
		{
			RunUntil(() => web.gameObject.activeSelf, 600);
			Kill(web.gameObject, web.myHearts);
		}
		RunUntil(() => Save.spiderBossDead, 300);
		Assert.True(Data.SaveFileAlpha().HasAchievement(AchID.Achievement_SpiderBoss));
		AssertReturnedPastTheBossDoor("ROOM_A26_BOSSROOM_SPIDER", "ROOM_A25");
	}

	[Fact]
	public void TheJellyBossGathersItsJelliesAndDiesWhenAllFourBlobsDo()
	{
		Play("ROOM_A35_JELLYBOSS", "LeftDoor");
		Player.transform.position = Room.Find("JellyBossTrigger").position;
		Frames(2);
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
