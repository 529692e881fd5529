/*
 * Delegate receiving a turn-based match and whether it should launch automatically.
 */
namespace GooglePlayGames.BasicApi.Multiplayer
{
    public delegate void MatchDelegate (TurnBasedMatch match, bool shouldAutoLaunch);
}
