/*
 * Checks the daily mission button on the main menu against a cloud server host with a fixed clock,
 * so countdown texts are exact. The constructor resets the host, pins its clock, clears the
 * button's cache and builds the button whenever a scene loads. Open loads main and returns the
 * available text, the start text and whether the button can be pressed. The button requires XP
 * level 5 and a connection, and waits a day after the last daily mission.
 */
using System;
using BrainCloud;
using CoreX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Job09DailyButtonTests : EngineTest
{
	static readonly DateTime Now = new DateTime(2024, 5, 1, 12, 0, 0, DateTimeKind.Utc);
	UiDailyButton daily;

	public Job09DailyButtonTests()
	{
		BrainCloudServerHost.Reset();
		BrainCloudServerHost.Clock = () => Now;
		// Clears UiDailyButton's static cache so values from an earlier test are not reused.
		UiDailyButton.ClearCache();
		EngineStandIn.SceneBuilder = name =>
		{
			daily = Make<UiDailyButton>("Daily");
			(daily.txtAvailable, daily.txtStart) = (Make<Text>("Available", daily.transform), Make<Text>("Start", daily.transform));
			(daily.imgStart, daily.imgBorder) = (Make<Image>("Img", daily.transform), Make<Image>("Border", daily.transform));
			daily.button = daily.gameObject.AddComponent<Button>();
		};
	}

	(string, string, bool) Open()
	{
		EngineStandIn.LoadScene("main");
		EngineStandIn.Step();
		return (daily.txtAvailable.text, daily.txtStart.text, daily.button.interactable);
	}

	[Fact]
	public void DailyMissionButtonWaitsADayAfterTheLastMission()
	{
		// 4000 XP is level 5 at 1000 XP per level, the minimum the button asks for.
		Economy.AddXp(4000);
		CxApi.Cloud.Authenticate();
		string me = BrainCloudClient.Instance.AuthenticationService.ProfileId;
		// The last daily mission is set two hours before the fixed clock, in Unix milliseconds. A
		// one-day wait then leaves just under 22 hours.
		BrainCloudServerHost.SetAttribute(me, "lastDailyMillis", "" + (long)(Now.AddHours(-2) - DateTime.UnixEpoch).TotalMilliseconds);
		BrainCloudServerHost.SetAttribute(me, "lastDiff", "3");
		Assert.Equal(("WAITING FOR NEW MISSION: 21:59:59", "LOCKED", false), Open());

		Time.timeScale = 0; // the lock runs on real time: 22 hours without fixed steps
		EngineStandIn.Step(22 * 3600);
		Time.timeScale = 1;
		Assert.Equal(("", "START", true), (daily.txtAvailable.text, daily.txtStart.text, daily.button.interactable));

		// Reopening after the wait makes no new server request, so the button is expected to reuse
		// what it already fetched.
		int requests = BrainCloudServerHost.RequestCount;
		Assert.Equal(("", "START", true), Open());
		Assert.Equal(requests, BrainCloudServerHost.RequestCount);
		Assert.Empty(Errors);
	}

	[Fact]
	public void LowLevelIsLockedOfflineNeedsConnectionAndNewPlayerCanStart()
	{
		// Below level 5 the button locks without contacting the server.
		Assert.Equal(("requires XP level 5", "LOCKED", false), Open());
		Assert.Equal(0, BrainCloudServerHost.RequestCount);
		Economy.AddXp(4000);
		BrainCloudServerHost.Offline = true;
		Assert.Equal(("requires online connection!", "...", false), Open());
		BrainCloudServerHost.Offline = false;
		Assert.Equal(("", "START", true), Open());
	}
}
