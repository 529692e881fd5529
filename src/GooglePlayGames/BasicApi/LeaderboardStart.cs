/*
 * Where leaderboard results start: top scores (1) or player-centered (2).
 */
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart
    {
        TopScores = 1,
        PlayerCentered = 2
    }
}
