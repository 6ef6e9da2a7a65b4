// Stand-in for the brainCloud server: an in-process server whose state lives in static fields, plus its host-side switches (BrainCloudServerHost, not part of brainCloud's API).
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace BrainCloud
{
    /// <summary>
    /// Host side of the stand-in server, for tests and the example: go offline, reset, move the clock, post scores
    /// for other profiles and read what the server holds.
    /// </summary>
    public static class BrainCloudServerHost
    {
        /// <summary>While true every call fails as a lost connection: status 900, reason 90001.</summary>
        public static bool Offline;

        /// <summary>The server's UTC clock (server_time, weekly versions, timeBeforeReset).</summary>
        public static Func<DateTime> Clock = DefaultClock;

        /// <summary>Calls sent to the server (failed ones included).</summary>
        public static int RequestCount;

        private static DateTime DefaultClock() { return DateTime.UtcNow; }

        /// <summary>Empties the server, goes back online, restores the clock and restarts the client (no session, not initialized).
        /// PlayerPrefs are left alone.</summary>
        public static void Reset()
        {
            BrainCloudServer.Profiles.Clear();
            BrainCloudServer.Boards.Clear();
            Offline = false;
            Clock = DefaultClock;
            RequestCount = 0;
            ResetClient();
        }

        /// <summary>The client as after an app restart: not initialized, no session; the server keeps its state.</summary>
        public static void ResetClient()
        {
            BrainCloudClient.Instance.ResetClient();
        }

        /// <summary>The weekly version at the server's clock (weeks start Monday 00:00 UTC; version 1 is the week of 1970-01-05).</summary>
        public static int CurrentVersionId { get { return BrainCloudServer.VersionAt(BrainCloudServer.Now()); } }

        /// <summary>Posts a score for any profile id (created when unknown), naming it when playerName is not null;
        /// versionId 0 means the current week. The best score per profile and version is kept.</summary>
        public static void PostScore(string leaderboardId, string profileId, string playerName, long score, int versionId = 0)
        {
            BrainCloudServer.Profile p = BrainCloudServer.GetOrCreateProfile(profileId);
            if (playerName != null) p.Name = playerName;
            BrainCloudServer.PostScore(leaderboardId, profileId, score, null, versionId > 0 ? versionId : -1);
        }

        /// <summary>The best score of a profile in a version (0: current); null when it has none.</summary>
        public static long? GetScore(string leaderboardId, string profileId, int versionId = 0)
        {
            BrainCloudServer.Board b;
            Dictionary<string, BrainCloudServer.Entry> entries;
            BrainCloudServer.Entry e;
            int v = versionId > 0 ? versionId : CurrentVersionId;
            if (BrainCloudServer.Boards.TryGetValue(leaderboardId, out b) && b.Entries.TryGetValue(v, out entries) && entries.TryGetValue(profileId, out e))
                return e.Score;
            return null;
        }

        /// <summary>A profile's player name ("" when never set); null for an unknown profile.</summary>
        public static string GetPlayerName(string profileId)
        {
            BrainCloudServer.Profile p;
            return BrainCloudServer.Profiles.TryGetValue(profileId ?? "", out p) ? p.Name : null;
        }

        /// <summary>An attribute of a profile as text; null when absent.</summary>
        public static string GetAttribute(string profileId, string key)
        {
            BrainCloudServer.Profile p;
            JsonData v;
            if (!BrainCloudServer.Profiles.TryGetValue(profileId ?? "", out p) || !p.Attributes.TryGetValue(key, out v)) return null;
            return v == null ? null : v.IsString ? (string)v : v.ToJson();
        }

        /// <summary>Sets a string attribute of a profile (created when unknown); null removes it.</summary>
        public static void SetAttribute(string profileId, string key, string value)
        {
            BrainCloudServer.Profile p = BrainCloudServer.GetOrCreateProfile(profileId);
            if (value == null) p.Attributes.Remove(key);
            else p.Attributes[key] = new JsonData(value);
        }
    }

    /// <summary>The server: profiles (anonymous id, name, attributes) and leaderboards (best score per profile per weekly version).</summary>
    internal static class BrainCloudServer
    {
        internal class Profile
        {
            public string Id, AnonymousId, Name = "";
            public long CreatedAt;
            public int LoginCount;
            public readonly Dictionary<string, JsonData> Attributes = new Dictionary<string, JsonData>();
        }

        internal class Entry
        {
            public string PlayerId;
            public long Score, CreatedAt, UpdatedAt;
            public JsonData Data;
        }

        internal class Board
        {
            public int FirstVersion;
            public readonly Dictionary<int, Dictionary<string, Entry>> Entries = new Dictionary<int, Dictionary<string, Entry>>();
        }

        internal static readonly Dictionary<string, Profile> Profiles = new Dictionary<string, Profile>();
        internal static readonly Dictionary<string, Board> Boards = new Dictionary<string, Board>();

        private static readonly DateTime WeekEpoch = new DateTime(1970, 1, 5, 0, 0, 0, DateTimeKind.Utc); // a Monday

        internal static DateTime Now()
        {
            DateTime t = BrainCloudServerHost.Clock();
            return t.Kind == DateTimeKind.Local ? t.ToUniversalTime() : DateTime.SpecifyKind(t, DateTimeKind.Utc);
        }

        internal static long Millis(DateTime t) { return (long)Math.Floor((t - DateTime.UnixEpoch).TotalMilliseconds); }
        internal static int VersionAt(DateTime t) { return (int)Math.Floor((t - WeekEpoch).TotalDays / 7) + 1; }
        internal static DateTime VersionStart(int v) { return WeekEpoch.AddDays(7.0 * (v - 1)); }

        internal static Profile GetOrCreateProfile(string profileId)
        {
            Profile p;
            if (!Profiles.TryGetValue(profileId, out p))
                Profiles[profileId] = p = new Profile { Id = profileId, CreatedAt = Millis(Now()) };
            return p;
        }

        // ---- transport ----

        /// <summary>Counts the request; when offline answers it with the lost-connection failure and returns false.</summary>
        private static bool Send(FailureCallback failure, object cbObject)
        {
            BrainCloudServerHost.RequestCount++;
            if (!BrainCloudServerHost.Offline) return true;
            Fail(failure, 900, 90001, "Network error: the server could not be reached", cbObject);
            return false;
        }

        private static void Fail(FailureCallback failure, int status, int reasonCode, string message, object cbObject)
        {
            JsonData e = new JsonData();
            e["status"] = status;
            e["reason_code"] = reasonCode;
            e["status_message"] = message;
            if (failure != null) failure(status, reasonCode, e.ToJson(), cbObject);
        }

        private static void Succeed(SuccessCallback success, JsonData data, object cbObject)
        {
            JsonData r = new JsonData();
            r["status"] = 200;
            r["data"] = data;
            if (success != null) success(r.ToJson(), cbObject);
        }

        private static JsonData NewObject() { JsonData o = new JsonData(); o.SetJsonType(JsonType.Object); return o; }
        private static JsonData NewArray() { JsonData a = new JsonData(); a.SetJsonType(JsonType.Array); return a; }

        /// <summary>A call of a signed-in session: 403 / 40304 (no session) when the client is not authenticated.</summary>
        internal static void Call(SuccessCallback success, FailureCallback failure, object cbObject, Func<Profile, JsonData> operation)
        {
            if (!Send(failure, cbObject)) return;
            Profile p;
            string id = BrainCloudClient.Instance.SessionProfileId;
            if (id == null || !Profiles.TryGetValue(id, out p))
            {
                Fail(failure, 403, 40304, "No session", cbObject);
                return;
            }
            Succeed(success, operation(p), cbObject);
        }

        // ---- authentication ----

        internal static void Authenticate(string anonymousId, SuccessCallback success, FailureCallback failure, object cbObject)
        {
            if (!Send(failure, cbObject)) return;
            Profile p = Profiles.Values.FirstOrDefault(x => x.AnonymousId == anonymousId);
            bool newUser = p == null;
            if (newUser)
            {
                p = GetOrCreateProfile(Guid.NewGuid().ToString());
                p.AnonymousId = anonymousId;
            }
            p.LoginCount++;
            JsonData d = new JsonData();
            d["profileId"] = p.Id;
            d["playerName"] = p.Name;
            d["newUser"] = newUser ? "true" : "false";
            d["loginCount"] = p.LoginCount;
            d["createdAt"] = p.CreatedAt;
            d["server_time"] = Millis(Now());
            Succeed(success, d, cbObject);
        }

        // ---- player state ----

        internal static JsonData GetAttributes(Profile p)
        {
            JsonData attributes = NewObject();
            foreach (KeyValuePair<string, JsonData> kv in p.Attributes) attributes[kv.Key] = kv.Value;
            JsonData d = new JsonData();
            d["attributes"] = attributes;
            return d;
        }

        internal static JsonData UpdateAttributes(Profile p, JsonData attributes, bool wipeExisting)
        {
            if (wipeExisting) p.Attributes.Clear();
            if (attributes.IsObject)
                foreach (string key in attributes.Keys) p.Attributes[key] = attributes[key];
            return null;
        }

        internal static JsonData UpdatePlayerName(Profile p, string name)
        {
            p.Name = name ?? "";
            JsonData d = new JsonData();
            d["playerName"] = p.Name;
            return d;
        }

        // ---- leaderboards ----

        private static Board GetBoard(string leaderboardId)
        {
            Board b;
            if (!Boards.TryGetValue(leaderboardId, out b))
                Boards[leaderboardId] = b = new Board { FirstVersion = VersionAt(Now()) };
            return b;
        }

        /// <summary>Keeps the best (highest) score per profile and version; versionId -1 is the current week.</summary>
        internal static void PostScore(string leaderboardId, string profileId, long score, JsonData data, int versionId)
        {
            Board b = GetBoard(leaderboardId);
            int v = versionId < 0 ? VersionAt(Now()) : versionId;
            b.FirstVersion = Math.Min(b.FirstVersion, v);
            Dictionary<string, Entry> entries;
            if (!b.Entries.TryGetValue(v, out entries)) b.Entries[v] = entries = new Dictionary<string, Entry>();
            long now = Millis(Now());
            Entry e;
            if (!entries.TryGetValue(profileId, out e))
                entries[profileId] = new Entry { PlayerId = profileId, Score = score, Data = data, CreatedAt = now, UpdatedAt = now };
            else if (score > e.Score)
            {
                e.Score = score;
                e.Data = data;
                e.UpdatedAt = now;
            }
        }

        /// <summary>A version's entries in display order; equal scores keep the order in which they were reached.</summary>
        private static List<Entry> Sorted(Board b, int version, BrainCloudSocialLeaderboard.SortOrder order)
        {
            Dictionary<string, Entry> entries;
            if (!b.Entries.TryGetValue(version, out entries)) return new List<Entry>();
            IEnumerable<Entry> all = entries.Values;
            return (order == BrainCloudSocialLeaderboard.SortOrder.LOW_TO_HIGH ? all.OrderBy(e => e.Score) : all.OrderByDescending(e => e.Score))
                .ThenBy(e => e.UpdatedAt).ThenBy(e => e.PlayerId, StringComparer.Ordinal).ToList();
        }

        /// <summary>data for a view or page: leaderboard[] rows from..to (inclusive, index 0-based, rank = index + 1).</summary>
        private static JsonData Rows(string leaderboardId, int version, List<Entry> sorted, int from, int to, bool includeSize)
        {
            DateTime now = Now();
            int current = VersionAt(now);
            int first = Math.Max(0, from), last = Math.Min(to, sorted.Count - 1);
            JsonData rows = NewArray();
            for (int i = first; i <= last; i++)
            {
                Entry e = sorted[i];
                Profile p;
                JsonData row = new JsonData();
                row["playerId"] = e.PlayerId;
                row["score"] = e.Score;
                row["data"] = e.Data;
                row["createdAt"] = e.CreatedAt;
                row["updatedAt"] = e.UpdatedAt;
                row["index"] = i;
                row["rank"] = i + 1;
                row["name"] = Profiles.TryGetValue(e.PlayerId, out p) ? p.Name : "";
                row["summaryFriendData"] = null;
                row["pictureUrl"] = null;
                rows.Add(row);
            }
            JsonData d = new JsonData();
            d["leaderboardId"] = leaderboardId;
            d["versionId"] = version;
            d["leaderboard"] = rows;
            d["moreBefore"] = rows.Count > 0 && first > 0;
            d["moreAfter"] = rows.Count > 0 && last < sorted.Count - 1;
            if (includeSize) d["leaderboardSize"] = sorted.Count;
            if (version == current) d["timeBeforeReset"] = Millis(VersionStart(current + 1)) - Millis(now);
            d["server_time"] = Millis(now);
            return d;
        }

        internal static JsonData Page(string leaderboardId, BrainCloudSocialLeaderboard.SortOrder order, int startIndex, int endIndex, bool includeSize, int versionId)
        {
            int v = versionId < 0 ? VersionAt(Now()) : versionId;
            return Rows(leaderboardId, v, Sorted(GetBoard(leaderboardId), v, order), startIndex, endIndex, includeSize);
        }

        internal static JsonData View(string leaderboardId, BrainCloudSocialLeaderboard.SortOrder order, int beforeCount, int afterCount, bool includeSize, Profile player)
        {
            int v = VersionAt(Now());
            List<Entry> sorted = Sorted(GetBoard(leaderboardId), v, order);
            int at = sorted.FindIndex(e => e.PlayerId == player.Id);
            if (at < 0) return Rows(leaderboardId, v, sorted, 0, -1, includeSize);
            return Rows(leaderboardId, v, sorted, at - Math.Max(0, beforeCount), at + Math.Max(0, afterCount), includeSize);
        }

        internal static JsonData Versions(string leaderboardId)
        {
            Board b = GetBoard(leaderboardId);
            JsonData versions = NewArray();
            for (int v = VersionAt(Now()); v >= b.FirstVersion; v--)
            {
                JsonData version = new JsonData();
                version["versionId"] = v;
                version["startingAt"] = Millis(VersionStart(v));
                version["endingAt"] = Millis(VersionStart(v + 1));
                versions.Add(version);
            }
            JsonData d = new JsonData();
            d["leaderboardId"] = leaderboardId;
            d["leaderboardType"] = "HIGH_VALUE";
            d["rotationType"] = "WEEKLY";
            d["versions"] = versions;
            return d;
        }
    }
}
