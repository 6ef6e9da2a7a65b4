// Stand-in for the brainCloud client library (wrapper, client, authentication): it talks to the in-process server stand-in in BrainCloudServer.cs.
using System;
using LitJson;
using UnityEngine;

namespace BrainCloud
{
    /// <summary>
    /// The wrapper: initializes the client and signs in anonymously, keeping the anonymous id and the profile id in
    /// PlayerPrefs once a sign-in succeeds, so the next run signs in to the same profile.
    /// </summary>
    public class BrainCloudWrapper
    {
        public const string AnonymousIdKey = "brainCloud.anonymousId";
        public const string ProfileIdKey = "brainCloud.profileId";

        private static BrainCloudWrapper _instance;

        public static BrainCloudWrapper GetInstance()
        {
            return _instance ?? (_instance = new BrainCloudWrapper());
        }

        public static void Initialize()
        {
            GetInstance();
            BrainCloudClient.Instance.InitializeClient(PlayerPrefs.GetString(ProfileIdKey, ""));
        }

        public string GetStoredProfileId()
        {
            return PlayerPrefs.GetString(ProfileIdKey, "");
        }

        /// <summary>Signs in with the stored anonymous id (a new one when none is stored yet); creates the profile when the server does not know it.</summary>
        public void AuthenticateAnonymous(SuccessCallback success = null, FailureCallback failure = null, object cbObject = null)
        {
            string anonymousId = PlayerPrefs.GetString(AnonymousIdKey, "");
            if (anonymousId == "") anonymousId = Guid.NewGuid().ToString();
            BrainCloudServer.Authenticate(anonymousId, (response, cb) =>
            {
                string profileId = (string)JsonMapper.ToObject(response)["data"]["profileId"];
                PlayerPrefs.SetString(AnonymousIdKey, anonymousId);
                PlayerPrefs.SetString(ProfileIdKey, profileId);
                PlayerPrefs.Save();
                BrainCloudClient.Instance.StartSession(profileId);
                if (success != null) success(response, cb);
            }, failure, cbObject);
        }
    }

    /// <summary>The client singleton holding the session and the services.</summary>
    public class BrainCloudClient
    {
        private static BrainCloudClient _instance;
        public static BrainCloudClient Instance { get { return _instance ?? (_instance = new BrainCloudClient()); } }

        private bool _initialized;
        /// <summary>Profile id of the signed-in session; null when not authenticated.</summary>
        internal string SessionProfileId;

        public BrainCloudAuthentication AuthenticationService { get; } = new BrainCloudAuthentication();
        public BrainCloudIdentity IdentityService { get; } = new BrainCloudIdentity();
        public BrainCloudPlayerState PlayerStateService { get; } = new BrainCloudPlayerState();
        public BrainCloudSocialLeaderboard SocialLeaderboardService { get; } = new BrainCloudSocialLeaderboard();

        public bool IsInitialized() { return _initialized; }
        public bool IsAuthenticated() { return SessionProfileId != null; }

        internal void InitializeClient(string storedProfileId)
        {
            _initialized = true;
            if (SessionProfileId == null) AuthenticationService.ProfileId = storedProfileId;
        }

        internal void StartSession(string profileId)
        {
            SessionProfileId = profileId;
            AuthenticationService.ProfileId = profileId;
        }

        /// <summary>Back to a freshly started app: not initialized, no session.</summary>
        internal void ResetClient()
        {
            _initialized = false;
            SessionProfileId = null;
            AuthenticationService.ProfileId = null;
        }
    }

    public class BrainCloudAuthentication
    {
        /// <summary>The signed-in profile's id (after Initialize and before a sign-in: the stored one).</summary>
        public string ProfileId { get; internal set; }
    }

    /// <summary>Reached by the callers but none of its calls are used.</summary>
    public class BrainCloudIdentity
    {
    }
}
