// Stand-in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms), answered by the Play Games stand-in.
using System;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool, string> callback);
    }

    public interface IScore
    {
        string userID { get; }
        int rank { get; }
    }
}

// Named only in the game's using lines.
namespace UnityEngine.SocialPlatforms.GameCenter { internal static class NamespaceHolder { } }

namespace UnityEngine
{
    public static class Social
    {
        public static ILocalUser localUser => PlayGamesPlatform.Instance.localUser;

        public static void ReportScore(long score, string board, Action<bool> callback) =>
            PlayGamesPlatform.Instance.ReportScore(score, board, callback);

        /// <summary>
        /// Calls back at once with one profile per id, each made from the id alone; Unity asks the
        /// active platform and answers later.
        /// </summary>
        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) =>
            callback?.Invoke(Array.ConvertAll(userIDs, id => (IUserProfile)new PlayGamesPlatform.Profile(id)));

        public static void ShowAchievementsUI() => EngineHost.Log?.Invoke("ShowAchievementsUI");

        public static void ShowLeaderboardUI() => EngineHost.Log?.Invoke("ShowLeaderboardUI");
    }
}
