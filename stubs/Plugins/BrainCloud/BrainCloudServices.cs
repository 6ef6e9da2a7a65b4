// Stand-in for the brainCloud client library's player-state and leaderboard services: each call goes to the in-process server stand-in (BrainCloudServer.cs) and its callback runs before the call returns.
using LitJson;

namespace BrainCloud
{
    public class BrainCloudPlayerState
    {
        /// <summary>Success: {"status":200,"data":{"attributes":{key: value, ...}}}.</summary>
        public void GetAttributes(SuccessCallback success = null, FailureCallback failure = null, object cbObject = null)
        {
            BrainCloudServer.Call(success, failure, cbObject, p => BrainCloudServer.GetAttributes(p));
        }

        /// <summary>jsonAttributes is a one-level JSON object (parsed here, like the client does; invalid JSON throws).
        /// wipeExisting drops the stored attributes first. Success: {"status":200,"data":null}.</summary>
        public void UpdateAttributes(string jsonAttributes, bool wipeExisting, SuccessCallback success = null, FailureCallback failure = null, object cbObject = null)
        {
            JsonData attributes = JsonMapper.ToObject(jsonAttributes);
            BrainCloudServer.Call(success, failure, cbObject, p => BrainCloudServer.UpdateAttributes(p, attributes, wipeExisting));
        }

        /// <summary>Success: {"status":200,"data":{"playerName":name}}.</summary>
        public void UpdatePlayerName(string name, SuccessCallback success = null, FailureCallback failure = null, object cbObject = null)
        {
            BrainCloudServer.Call(success, failure, cbObject, p => BrainCloudServer.UpdatePlayerName(p, name));
        }
    }

    public class BrainCloudSocialLeaderboard
    {
        public enum SortOrder
        {
            HIGH_TO_LOW,
            LOW_TO_HIGH
        }

        /// <summary>Entries around the signed-in player in the current version (none when the player has no entry).</summary>
        public void GetGlobalLeaderboardView(string leaderboardId, SortOrder sortOrder, int beforeCount, int afterCount, bool includeLeaderboardSize,
            SuccessCallback success = null, FailureCallback failure = null, object cbObject = null)
        {
            BrainCloudServer.Call(success, failure, cbObject, p => BrainCloudServer.View(leaderboardId, sortOrder, beforeCount, afterCount, includeLeaderboardSize, p));
        }

        /// <summary>Entries startIndex..endIndex (0-based, inclusive) of the current version.</summary>
        public void GetGlobalLeaderboardPage(string leaderboardId, SortOrder sortOrder, int startIndex, int endIndex, bool includeLeaderboardSize,
            SuccessCallback success = null, FailureCallback failure = null, object cbObject = null)
        {
            BrainCloudServer.Call(success, failure, cbObject, p => BrainCloudServer.Page(leaderboardId, sortOrder, startIndex, endIndex, includeLeaderboardSize, -1));
        }

        /// <summary>Like GetGlobalLeaderboardPage for the given version (-1: the current one).</summary>
        public void GetGlobalLeaderboardPageByVersion(string leaderboardId, SortOrder sortOrder, int startIndex, int endIndex, bool includeLeaderboardSize, int versionId,
            SuccessCallback success = null, FailureCallback failure = null, object cbObject = null)
        {
            BrainCloudServer.Call(success, failure, cbObject, p => BrainCloudServer.Page(leaderboardId, sortOrder, startIndex, endIndex, includeLeaderboardSize, versionId));
        }

        /// <summary>Success: data.versions[] newest (current) first, each with versionId, startingAt, endingAt.</summary>
        public void GetGlobalLeaderboardVersions(string leaderboardId, SuccessCallback success = null, FailureCallback failure = null, object cbObject = null)
        {
            BrainCloudServer.Call(success, failure, cbObject, p => BrainCloudServer.Versions(leaderboardId));
        }

        /// <summary>Keeps the player's best score of the current version; jsonOtherData ("" or null: none) is stored with it.
        /// Success: {"status":200,"data":null}.</summary>
        public void PostScoreToLeaderboard(string leaderboardId, long score, string jsonOtherData,
            SuccessCallback success = null, FailureCallback failure = null, object cbObject = null)
        {
            JsonData data = string.IsNullOrEmpty(jsonOtherData) ? null : JsonMapper.ToObject(jsonOtherData);
            BrainCloudServer.Call(success, failure, cbObject, p =>
            {
                BrainCloudServer.PostScore(leaderboardId, p.Id, score, data, -1);
                return null;
            });
        }
    }
}
