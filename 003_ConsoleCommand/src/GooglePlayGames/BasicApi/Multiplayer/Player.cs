/*
 * Represents a multiplayer player as a user profile, passing the name, id and avatar URL to the
 * base.
 */
namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>
    /// A player.
    /// </summary>
    public class Player : PlayGamesUserProfile
    {
        internal Player(string displayName, string playerId, string avatarUrl)
            : base(displayName, playerId, avatarUrl)
        {
        }
    }
}
