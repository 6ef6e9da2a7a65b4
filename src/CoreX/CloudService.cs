/*
 * Authenticates anonymously against the BrainCloud backend, caches the raw response and estimates
 * server time from it. The static _Authenticate reuses the cached response when the client is
 * already authenticated; otherwise it initializes the wrapper if needed and authenticates, and on
 * success stores the response, the local realtime clock and the parsed server_time before calling
 * the success callback. The time properties add the realtime elapsed since then to that stored
 * server time.
 */
using UnityEngine;
using BrainCloud;
using LitJson;
using System;

namespace CoreX
{
	/**
	 * Provides services related to the cloud backend servers.
	 */
	public class CloudService : MonoBehaviour
	{
		private BuildProfile _bp;

		void SystemInit(GameObject sett)
		{
			Settings settings = sett.GetComponent<Settings>();
			_bp = settings.BuildProfile;
		}
  
		internal static string _authenticationData;
        internal static float _realTimeSinceAuthentication;
        private static double _serverTimeAtAuthentication;

		internal static void _Authenticate(SuccessCallback in_success = null, FailureCallback in_failure = null, object in_cbObject = null)
        {
            // Both checks are needed: an authenticated client with no cached response still goes
            // through a fresh authentication, so callers always receive response data.
            if (BrainCloudClient.Instance.IsAuthenticated() && !string.IsNullOrEmpty(_authenticationData))
            {
                if (in_success != null)
                {
                    in_success(_authenticationData, in_cbObject);
                }
            }
            else
            {
                if (!BrainCloudClient.Instance.IsInitialized())
                {
                    BrainCloudWrapper.Initialize();
                }
                BrainCloudWrapper.GetInstance().AuthenticateAnonymous((string response, object cbObject) =>
                {
                    // Stored before the success callback runs, so GetAuthenticationInfo already
                    // returns this response inside the callback.
                    _authenticationData = response;
                    _realTimeSinceAuthentication = UnityEngine.Time.realtimeSinceStartup;

                    var responseJson = LitJson.JsonMapper.ToObject(_authenticationData);
                    double serverTime = 0;
                    // If server_time does not parse, the previous value (0 at first) is kept, and
                    // the time estimates count from it.
                    if (double.TryParse(responseJson["data"]["server_time"].ToString(), out serverTime))
                    {
                        _serverTimeAtAuthentication = serverTime;
                    }

                    if (in_success != null)
                    {
                        in_success(_authenticationData, in_cbObject);
                    }
                }, (int status, int reasonCode, string jsonError, object cbObject) =>
                {
                    if (in_failure != null)
                    {
                        in_failure(status, reasonCode, jsonError, cbObject);
                    }
                }, null);
            }
        }
		
		public void Authenticate(SuccessCallback in_success = null, FailureCallback in_failure = null, object in_cbObject = null)
        {
            // this method was created to have an instance... It calls down to the static anyway.
            _Authenticate(in_success, in_failure, in_cbObject);
		}

        public string GetAuthenticationInfo()
        {
            return _authenticationData;
        }

		public BrainCloudClient GetBrainCloudClient()
		{
			return BrainCloudClient.Instance;
		}

		public bool IsAuthenticated()
		{
			return BrainCloudClient.Instance.IsAuthenticated();
		}

        public float realTimeSinceAuthentication
        {
            // Before any successful authentication the stored time is 0, so this returns the whole
            // time since startup.
            get { return Time.realtimeSinceStartup - _realTimeSinceAuthentication; }
        }

        public double serverTimeMillisEstimated
        {
            // Seconds are scaled to milliseconds, e.g. a stored 1,000,000 ms plus 2.5 s elapsed
            // gives 1,002,500 ms.
            get { return _serverTimeAtAuthentication + (realTimeSinceAuthentication * 1000.0f); }
        }

        public System.DateTime serverTimeEstimated
        {
            // Reads the estimate as milliseconds since the Unix epoch, in UTC.
            get { return new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(serverTimeMillisEstimated); }
        }
    }
}
