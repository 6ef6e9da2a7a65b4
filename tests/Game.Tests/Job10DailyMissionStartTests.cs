/*
 * Checks the daily mission start screen and the mission generator behind it. The constructor
 * resets the cloud host and builds the start screen whenever random_startmission loads, and Open
 * loads it and steps once. Starting a mission is expected to save the try on the server and
 * locally, hand out gadgets and load the museum level. The same TheftRandomMissionManager instance
 * is kept across that load; offline, or after Escape, no mission starts.
 */
using BrainCloud;
using CoreX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Job10DailyMissionStartTests : EngineTest
{
	UiStartRandomMission start;

	public Job10DailyMissionStartTests()
	{
		BrainCloudServerHost.Reset();
		EngineStandIn.SceneBuilder = name =>
		{
			if (name != "random_startmission") return;
			start = Make<UiStartRandomMission>("StartMission");
			Text T(string n) => Make<Text>(n, start.transform);
			(start.txtObjective, start.txtBriefing, start.txtCheckpoints) = (T("Objective"), T("Briefing"), T("Checkpoints"));
			(start.txtNoConnection, start.txtConnecting) = (T("NoConnection"), T("Connecting"));
			start.imgDifficulty = Make<Image>("Difficulty", start.transform);
			Make<UiLoading>("Loading").rootLoadingUI = Child("LoadingUI", null);
		};
	}

	static void Open()
	{
		EngineStandIn.LoadScene("random_startmission");
		EngineStandIn.Step();
	}

	[Fact]
	public void DailyMissionStartShowsTheMissionSavesTheTryAndLoadsItsLevel()
	{
		// 6000 XP passes the level gate. A stored difficulty of 4 with an unfinished try is
		// expected to drop to 3 and clear the flag when the screen opens.
		Economy.AddXp(6000);
		StorageUtil.SetValueInt("random.diff", 4);
		StorageUtil.SetValueInt("random.incomplete", 1);
		Open();
		var mm = TheftRandomMissionManager.instance;
		Assert.Equal((3, 0), (StorageUtil.GetValueInt("random.diff"), StorageUtil.GetValueInt("random.incomplete")));
		// Difficulty 3 shows 3 checkpoints and a fill of 0.3, a tenth per difficulty step.
		Assert.Equal((mm.fullBriefing, mm.shortObjective, "3", 0.3f), (start.txtBriefing.text, start.txtObjective.text, start.txtCheckpoints.text, start.imgDifficulty.fillAmount));
		Assert.Contains("STATUE", mm.fullBriefing);

		// A second start makes no more requests, so a double tap saves the try only once.
		start.StartRandomMission();
		int requests = BrainCloudServerHost.RequestCount;
		start.StartRandomMission();
		Assert.Equal(requests, BrainCloudServerHost.RequestCount);
		string me = BrainCloudClient.Instance.AuthenticationService.ProfileId;
		Assert.Equal("3", BrainCloudServerHost.GetAttribute(me, "lastDiff"));
		// The stored time must match the cloud's estimated server time within one second.
		Assert.Equal(CxApi.Cloud.serverTimeMillisEstimated, double.Parse(BrainCloudServerHost.GetAttribute(me, "lastDailyMillis")), 1000.0);
		// random.incomplete is set back to 1 at start, marking the try unfinished.
		Assert.Equal((1, 1, 1, 1), (MissionInfo.gadget_emp, MissionInfo.gadget_gogglesThermo, MissionInfo.gadget_kungFu, StorageUtil.GetValueInt("random.incomplete")));
		EngineStandIn.Run(0.1f);
		Assert.Equal(("museum", mm), (Application.loadedLevelName, TheftRandomMissionManager.instance));
		Assert.Empty(Errors);
	}

	[Fact]
	public void OfflineShowsNoConnectionAndEscapeLeavesTheMission()
	{
		Open();
		BrainCloudServerHost.Offline = true;
		start.StartRandomMission();
		Assert.Equal((true, false), (start.txtNoConnection.gameObject.activeSelf, start.txtConnecting.gameObject.activeSelf));
		EngineStandIn.TapKey(KeyCode.Escape);
		EngineStandIn.Run(0.1f);
		// Leaving returns to main and clears the mission manager instance.
		Assert.Equal(("main", null), (Application.loadedLevelName, TheftRandomMissionManager.instance));
	}

	[Fact]
	public void EveryThreeDifficultyStepsCostACheckpointAndRaiseTheLoot()
	{
		var mm = new GameObject().AddComponent<TheftRandomMissionManager>();
		// Checkpoints drop by one every three difficulty steps, from 3 at difficulty 1 to 0 at 10,
		// and the loot rises from painting to jewels to diamond.
		foreach (var (diff, checkpoints, loot) in new[] { (1, 3, "PAINTING"), (4, 2, "JEWELS"), (7, 1, "DIAMOND"), (10, 0, "DIAMOND") })
		{
			mm.GenerateMission(diff);
			// The substring keeps only "Steal the " (10 characters) plus the loot word and ignores
			// the rest of the objective.
			Assert.Equal((checkpoints, "Steal the " + loot), (mm.GetNrOfCheckpoint(false), mm.shortObjective.Substring(0, 10 + loot.Length)));
		}
	}
}
