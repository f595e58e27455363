// Stand-in for Google Play Games for Unity (GooglePlayGames*): a local player named by env GPG_PLAYER; saved games and leaderboard scores in files under EngineHost.DataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static PlayGamesPlatform instance;
        bool authenticated, savedGamesEnabled;
        internal readonly ILocalUser localUser;
        readonly ISavedGameClient savedGameClient = new SavedGameClient();

        PlayGamesPlatform() { localUser = new LocalUser(this); }

        public static PlayGamesPlatform Instance => instance ??= new PlayGamesPlatform();
        public static bool DebugLogEnabled { get; set; }

        // A new instance is a new session: nobody is signed in yet.
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) =>
            instance = new PlayGamesPlatform { savedGamesEnabled = configuration.savedGames };

        public static PlayGamesPlatform Activate() => Instance;

        internal static string PlayerName => Environment.GetEnvironmentVariable("GPG_PLAYER") is { Length: > 0 } n ? n : "player";
        internal static string PlayerId => "local_" + PlayerName;
        static string DataFile(string name) { Directory.CreateDirectory(EngineHost.DataPath); return Path.Combine(EngineHost.DataPath, name); }

        public bool IsAuthenticated() => authenticated;
        public void SignOut() { authenticated = false; }
        public string GetUserId() => authenticated ? PlayerId : "0";
        public ISavedGameClient SavedGame => authenticated && savedGamesEnabled ? savedGameClient : null;

        /// <summary>
        /// Achievements are not stored: both calls only report whether a player is signed in,
        /// whereas the real plugin sends the progress to Play Games.
        /// </summary>
        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback) => callback?.Invoke(authenticated);
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback?.Invoke(authenticated);

        // gpg_scores.txt: one "board<TAB>user id<TAB>best score" a line.
        static List<string[]> ReadScores()
        {
            string file = DataFile("gpg_scores.txt");
            return File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t')).Where(p => p.Length == 3).ToList() : new List<string[]>();
        }

        internal void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!authenticated) { callback?.Invoke(false); return; }
            var rows = ReadScores();
            var mine = rows.FirstOrDefault(p => p[0] == board && p[1] == PlayerId);
            if (mine == null) rows.Add(new[] { board, PlayerId, score.ToString() });
            else if (score > long.Parse(mine[2])) mine[2] = score.ToString();
            File.WriteAllLines(DataFile("gpg_scores.txt"), rows.Select(p => string.Join("\t", p)));
            callback?.Invoke(true);
        }

        /// <summary>
        /// start, collection and timeSpan are ignored: rows always come from the local score file,
        /// centred on the player, unlike the real plugin, which honours them.
        /// </summary>
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            if (!authenticated) { callback?.Invoke(new LeaderboardScoreData(ResponseStatus.NotAuthorized, null, new IScore[0])); return; }
            var ranked = ReadScores().Where(p => p[0] == leaderboardId).OrderByDescending(p => long.Parse(p[2])).ThenBy(p => p[1])
                .Select((p, i) => new Score(p[1], i + 1)).ToList();
            int me = ranked.FindIndex(s => s.userID == PlayerId);
            int first = me < 0 ? 0 : Math.Max(0, Math.Min(me - rowCount / 2, ranked.Count - rowCount));
            callback?.Invoke(new LeaderboardScoreData(ResponseStatus.Success, me < 0 ? new Score(PlayerId, 0) : ranked[me],
                ranked.Skip(first).Take(rowCount).ToArray<IScore>()));
        }

        internal sealed class Score : IScore
        {
            internal Score(string userID, int rank) { this.userID = userID; this.rank = rank; }
            public string userID { get; }
            public int rank { get; }
        }

        internal class Profile : IUserProfile
        {
            internal Profile(string id) { this.id = id; }
            public string id { get; }
            public string userName => id.StartsWith("local_") ? id.Substring(6) : id;
        }

        sealed class LocalUser : Profile, ILocalUser
        {
            readonly PlayGamesPlatform platform;
            internal LocalUser(PlayGamesPlatform platform) : base(PlayerId) { this.platform = platform; }
            /// <summary>
            /// Sign-in always succeeds at once, with no prompt and no error text; the real plugin
            /// goes through Play services and can fail or be cancelled.
            /// </summary>
            public void Authenticate(Action<bool, string> callback) { platform.authenticated = true; callback?.Invoke(true, ""); }
        }

        // Saved games: one file per player and slot, gpg_<player>_<name>.bin.
        sealed class SavedGameClient : ISavedGameClient
        {
            sealed class Metadata : ISavedGameMetadata
            {
                internal string file;
                public bool IsOpen { get; internal set; }
            }

            /// <summary>
            /// Opening always succeeds and ignores source and resolutionStrategy; the real client
            /// can fail and resolves conflicts between saved copies.
            /// </summary>
            public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
                Action<SavedGameRequestStatus, ISavedGameMetadata> callback) =>
                callback(SavedGameRequestStatus.Success, new Metadata { file = DataFile("gpg_" + PlayerName + "_" + filename + ".bin"), IsOpen = true });

            public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
            {
                string file = ((Metadata)metadata).file;
                completedCallback(SavedGameRequestStatus.Success, File.Exists(file) ? File.ReadAllBytes(file) : new byte[0]);
            }

            public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
                Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
            {
                var m = (Metadata)metadata;
                File.WriteAllBytes(m.file, updatedBinaryData);
                callback(SavedGameRequestStatus.Success, new Metadata { file = m.file, IsOpen = false });
            }
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum DataSource { ReadCacheOrNetwork }
    public enum LeaderboardStart { PlayerCentered }
    public enum LeaderboardCollection { Public }
    public enum LeaderboardTimeSpan { AllTime }
    public enum ResponseStatus { Success, SuccessWithStale, NotAuthorized }

    public struct PlayGamesClientConfiguration
    {
        internal bool savedGames;

        public class Builder
        {
            bool savedGames;
            public Builder EnableSavedGames() { savedGames = true; return this; }
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration { savedGames = savedGames };
        }
    }

    public class LeaderboardScoreData
    {
        internal LeaderboardScoreData(ResponseStatus status, IScore playerScore, IScore[] scores)
        { Status = status; PlayerScore = playerScore; Scores = scores; }
        public ResponseStatus Status { get; }
        public IScore PlayerScore { get; }
        public IScore[] Scores { get; }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus { Success }
    public enum ConflictResolutionStrategy { UseUnmerged }

    public interface ISavedGameMetadata
    {
        bool IsOpen { get; }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }

    // The saved game's description, played time and cover are not kept: only its bytes are.
    public struct SavedGameMetadataUpdate
    {
        public struct Builder
        {
            public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime) => this;
            public Builder WithUpdatedDescription(string description) => this;
            public Builder WithUpdatedPngCoverImage(byte[] newPngCoverImage) => this;
            public SavedGameMetadataUpdate Build() => new SavedGameMetadataUpdate();
        }
    }
}
