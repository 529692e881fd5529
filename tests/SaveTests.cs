/*
 * Checks the values the save derives, the completion percentage and the time text, and that the
 * dontSave flag blocks writes to disk while the in-memory data keeps changing until it is
 * reloaded.
 */
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
	[Fact]
	public void PercentageCountsVisitedRoomsOutOfAllRooms()
	{
		Assert.Equal(0, Save.getPercentage());
		Play();
		// Each room name gets "(Clone)" appended before UpdateRoom, and visiting all 55 rooms
		// gives 100 percent.
		foreach(var room in MainScene.AllRooms()) Save.UpdateRoom(room + "(Clone)", "LeftDoor");
		Assert.Equal(100, Save.getPercentage());
		Assert.Equal(55, Save.roomsVisited.Count);
		Assert.Equal(55, Data.GetTotalRooms());
	}

	[Fact]
	public void TimeIsShownAsHoursMinutesAndSecondsAndJudgedForTheAchievement()
	{
		Play();
		Save.timePlayed = 3725.5f;
		// 3725.5 seconds is 1 hour, 2 minutes and 5 seconds with the half second dropped; 29
		// minutes counts as under the achievement time.
		Assert.Equal("1:02:05", Save.getTimePlayed_str());
		Assert.False(Save.TimeIsUnderAchievementTime());
		Save.timePlayed = 29 * 60;
		Assert.True(Save.TimeIsUnderAchievementTime());
	}

	[Fact]
	public void NothingIsWrittenWhileDontSaveIsSetAndAReloadReadsTheDisk()
	{
		Play();
		Save.AddRune("RUNE_X");
		Data.dontSave = true;
		Save.SetPlantBossDead();
		Save.PlayerDied();
		Assert.DoesNotContain("plantBossDead:True", SaveText("SaveFile0.txt"));
		// The rune added before dontSave was set survives the reload, while the boss flag and the
		// death set afterwards are gone.
		Save.LoadSaveData();
		Assert.False(Save.plantBossDead);
		Assert.Equal(0, Save.getDeaths());
		Assert.True(Save.HasRune("RUNE_X"));
		Data.dontSave = false;
		Save.SetSlimeBossDead();
		// The relaunch reads slot 0 again, so its slime boss flag shows that writing resumed; slot
		// 1 must not have it.
		Launch();
		Assert.True(Data.SaveFile(0).slimeBossDead);
		Assert.True(Data.SaveFile(0).HasRune("RUNE_X"));
		Assert.False(Data.SaveFile(1).slimeBossDead);
	}
}
