using UnityEngine;

/// <summary>
/// Achievements are kept in the shared save and reported to Play Games; one is held when either has it.
/// </summary>
public static class AchievementManager
{
	private static Game_Data GameData()
	{
		return GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	public static bool HasAchievement(AchID theID)
	{
		return GameData().SaveFileAlpha().HasAchievement(theID) || Gplay.HasAchievement(theID.ToString());
	}
	
	public static void GetAchievement(AchID theID)
	{
		GameData().SaveFileAlpha().UnlockedAchievement(theID);
		Gplay.GetAchievement(theID.ToString());
	}
}
