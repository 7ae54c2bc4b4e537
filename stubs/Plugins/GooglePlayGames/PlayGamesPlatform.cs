// Stand-in for the Google Play Games plug-in: the platform can be made the active social
// platform; its user is not signed in, so sign-in, reports and loads answer "not signed in".
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesUserProfile
    {
        readonly string mDisplayName;
        readonly string mPlayerId;
        readonly string mAvatarUrl;

        protected internal PlayGamesUserProfile(string displayName, string playerId, string avatarUrl)
        {
            mDisplayName = displayName;
            mPlayerId = playerId;
            mAvatarUrl = avatarUrl;
        }

        public string userName => mDisplayName;
        public string id => mPlayerId;
        public bool isFriend => false;
        public Texture2D image => null;
    }

    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform s_Instance;

        /// <summary>Answers for the signed-out user.</summary>
        readonly Local mSignedOut = new Local();

        public static PlayGamesPlatform Instance => s_Instance ?? (s_Instance = new PlayGamesPlatform());

        /// <summary>Makes Google Play Games the active social platform.</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => mSignedOut.localUser;

        public void SignOut() { }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback) => mSignedOut.ReportProgress(achievementID, progress, callback);
        public void LoadAchievements(Action<IAchievement[]> callback) => mSignedOut.LoadAchievements(callback);
        public void ShowAchievementsUI() { }
        public void ShowLeaderboardUI() { }
    }
}
