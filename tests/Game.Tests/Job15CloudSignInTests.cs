/*
 * Checks CloudService sign-in against the BrainCloud host. A repeated sign-in reuses the session,
 * and the server time is estimated from the response plus the elapsed time. A cleared client signs
 * in again, and an offline one reports failure.
 */
using System;
using BrainCloud;
using CoreX;
using UnityEngine;
using Xunit;

public class Job15CloudSignInTests : EngineTest
{
	readonly CloudService cloud;
	int successes;
	string response;
	int failedStatus;

	public Job15CloudSignInTests()
	{
		BrainCloudServerHost.Reset();
		cloud = CxApi.Cloud;
		EngineStandIn.Run(3f);
	}

	void SignIn()
	{
		// On success, counts the call and keeps the raw response; on failure, keeps only the
		// status.
		cloud.Authenticate((r, cb) => { successes++; response = r; }, (status, reason, error, cb) => failedStatus = status);
	}

	[Fact]
	public void CloudSignInOnceAndEstimateServerTime()
	{
		SignIn();
		string first = response;
		SignIn();
		// The second call succeeds from the live session without a new request and returns the
		// same response.
		Assert.Equal((2, 1, first, true), (successes, BrainCloudServerHost.RequestCount, response, cloud.IsAuthenticated()));

		EngineStandIn.Run(2.5f);
		double millis = (long)LitJson.JsonMapper.ToObject(first)["data"]["server_time"];
		// server_time is in milliseconds, so after 2.5 s the estimate is that value plus 2500.
		Assert.Equal(millis + 2500, cloud.serverTimeMillisEstimated, 1.0);
		Assert.Equal(DateTime.UnixEpoch.AddMilliseconds(millis + 2500), cloud.serverTimeEstimated, TimeSpan.FromMilliseconds(1));
		Assert.Empty(Errors);
	}

	[Fact]
	public void SignedOutSignsInAgainAndOfflineCallsFailure()
	{
		SignIn();
		BrainCloudServerHost.ResetClient();
		SignIn();
		Assert.Equal((2, 2), (successes, BrainCloudServerHost.RequestCount));

		BrainCloudServerHost.ResetClient();
		BrainCloudServerHost.Offline = true;
		SignIn();
		BrainCloudServerHost.Offline = false;
		// Signing in offline reports status 900 and leaves the client signed out.
		Assert.Equal((2, 900, false), (successes, failedStatus, cloud.IsAuthenticated()));
	}
}
