/// <summary>
/// Lists ten achievement identifiers, from AllRunes through JellyBoss.
/// </summary>
public enum AchID
{
	Achievement_AllRunes	,
	Achievement_100Percent	,
	Achievement_FinishGame	,
	Achievement_SlimeBoss	,
	Achievement_SpiderBoss	,
	Achievement_PlantBoss	,
	Achievement_ChallengeMode,
	Achievement_TimedGame	,
	Achievement_NoDeaths	,
	Achievement_JellyBoss
}
