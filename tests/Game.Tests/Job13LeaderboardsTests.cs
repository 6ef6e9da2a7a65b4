/*
 * Exercises the weekly leaderboard scene against the in-memory BrainCloud host. Scores are posted
 * straight to the host, the scene is loaded and stepped once, and the rows cloned beside each
 * template entry are read back. The builder increments loads on every scene build, so a reload
 * shows up as a higher count. The tests cover the window of rows around the signed-in player, the
 * previous version's results, renaming, the countdown to the board's reset and the offline panel.
 */
using System;
using System.Linq;
using BrainCloud;
using CoreX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Job13LeaderboardsTests : EngineTest
{
	/// <summary>
	/// Reference instant that the countdown test sets the host clock against.
	/// </summary>
	static readonly DateTime Monday = new DateTime(2024, 5, 6, 0, 0, 0, DateTimeKind.Utc);
	UiLeaderboards lb;
	int loads;

	public Job13LeaderboardsTests()
	{
		BrainCloudServerHost.Reset();
		EngineStandIn.SceneBuilder = name =>
		{
			loads++;
			lb = Make<UiLeaderboards>("Leaderboards");
			lb.leaderboardID = "weekly";
			lb.inputUserName = Make<InputField>("Input");
			(lb.rootCurrent, lb.rootResults) = (Child("Current", null), Child("Results", null));
			(lb.lbEntryWeeklyCurrent, lb.lbEntryWeeklyResults) = (Row(lb.rootCurrent), Row(lb.rootResults));
			lb.timeRemaining = Make<Text>("Time", lb.rootCurrent.transform);
			(lb.rootLoading, lb.rootNoConnection, lb.rootSetName) = (Child("Loading", null), Child("NoConnection", null), Child("SetName", null));
			Child("Panel", lb.rootSetName.transform);
			lb.reloadButton = Make<Button>("Reload");
		};
	}

	/// <summary>
	/// The template row sits under its own List child, so Rows can find the clones as its siblings.
	/// </summary>
	static UiLeaderboardEntry Row(GameObject root)
	{
		var row = new GameObject("Row", typeof(RectTransform)).AddComponent<UiLeaderboardEntry>();
		row.transform.SetParent(Child("List", root.transform).transform, false);
		(row.txtPlayerName, row.txtRank, row.txtScore) = (Make<Text>("Name", row.transform), Make<Text>("Rank", row.transform), Make<Text>("Score", row.transform));
		return row;
	}

	static UiLeaderboardEntry[] Rows(UiLeaderboardEntry template)
	{
		// Inactive rows are included and the template itself is excluded.
		return template.transform.parent.GetComponentsInChildren<UiLeaderboardEntry>(true).Where(r => r != template).ToArray();
	}

	static void Open()
	{
		EngineStandIn.LoadScene("leaderboards");
		EngineStandIn.Step();
	}

	static string SignIn()
	{
		CxApi.Cloud.Authenticate();
		return BrainCloudClient.Instance.AuthenticationService.ProfileId;
	}

	[Fact]
	public void LeaderboardsShowRowsAroundPlayerPreviousWeekAndRename()
	{
		string me = SignIn();
		for (int i = 1; i <= 25; i++) BrainCloudServerHost.PostScore("weekly", "p" + i, "Player" + i, i * 100);
		BrainCloudServerHost.PostScore("weekly", me, "Me", 550);
		// This entry is posted to the previous version, so it appears only under results.
		BrainCloudServerHost.PostScore("weekly", "old", "Oldie", 900, BrainCloudServerHost.CurrentVersionId - 1);
		Open();
		var rows = Rows(lb.lbEntryWeeklyCurrent);
		var mine = rows.Single(r => r.isPlayer);
		// 25 players score 100 to 2500 and the player scores 550, so 20 scores beat it and it
		// ranks 21. The 16 rows run from rank 11 (Player15, 1500) to rank 26, ten above the player
		// and five below.
		Assert.Equal((16, "11.", "Player15"), (rows.Length, rows[0].txtRank.text, rows[0].txtPlayerName.text));
		Assert.Equal(("21.", "550", Color.yellow, true), (mine.txtRank.text, mine.txtScore.text, mine.txtScore.color, lb.rootCurrent.activeSelf));
		Assert.StartsWith("TIME REMAINING: ", lb.timeRemaining.text);

		lb.ToggleResults();
		Assert.Equal("Oldie", Rows(lb.lbEntryWeeklyResults).Single().txtPlayerName.text);

		lb.EnterName();
		Assert.Equal("Me", lb.inputUserName.text);
		// The first Escape closes the name panel and stays in the scene; the later Escape, with no
		// panel open, leaves for main.
		EngineStandIn.TapKey(KeyCode.Escape);
		Assert.Equal((false, "leaderboards"), (lb.rootSetName.activeSelf, Application.loadedLevelName));
		lb.EnterName();
		lb.inputUserName.text = "The Greatest Thief Of All Time";
		lb.UpdateName();
		EngineStandIn.Step();
		// The 30-character name is cut to its first 24 characters, and the rename reloads the
		// scene, bringing loads to 2.
		Assert.Equal(("The Greatest Thief Of Al", 2), (BrainCloudServerHost.GetPlayerName(me), loads));
		EngineStandIn.TapKey(KeyCode.Escape);
		Assert.Equal("main", Application.loadedLevelName);
		Assert.Empty(Errors);
	}

	[Fact]
	public void NoEntryShowsTheTopPageNoSecondVersionNoResultsAndEmptyNameReloads()
	{
		for (int i = 1; i <= 30; i++) BrainCloudServerHost.PostScore("weekly", "p" + i, "Player" + i, i);
		Open();
		var rows = Rows(lb.lbEntryWeeklyCurrent);
		// Without sign-in the top page is shown: all 30 entries, with the best score, 30, first
		// and none flagged as the player.
		Assert.Equal((30, "30", false), (rows.Length, rows[0].txtScore.text, rows.Any(r => r.isPlayer)));
		lb.ToggleResults();
		Assert.Equal((0, false), (Rows(lb.lbEntryWeeklyResults).Length, lb.rootLoading.activeSelf));

		int requests = BrainCloudServerHost.RequestCount;
		lb.EnterName();
		lb.UpdateName();
		EngineStandIn.Step();
		// An empty name reloads the scene without sending any request.
		Assert.Equal((2, requests), (loads, BrainCloudServerHost.RequestCount));
	}

	[Fact]
	public void CountdownFoldsADayReachesZeroForReloadAndOfflineShowsNoConnection()
	{
		BrainCloudServerHost.Clock = () => Monday - new TimeSpan(1, 3, 4, 5, 500);
		SignIn();
		Open();
		// 1 day 3:04:05.5 before the reset reads as 27:04:05: the day folds into hours and the
		// half second is dropped.
		Assert.Equal("TIME REMAINING: 27:04:05", lb.timeRemaining.text);

		BrainCloudServerHost.Clock = () => Monday.AddMilliseconds(-1);
		Open();
		// One millisecond before the reset, the timer hides and the reload button appears.
		Assert.Equal((true, false), (lb.reloadButton.gameObject.activeSelf, lb.timeRemaining.gameObject.activeSelf));
		lb.ReloadAfterTimeUp();
		EngineStandIn.Run(4.1f);
		// This is the third build: two Opens plus the reload.
		Assert.Equal(3, loads);

		BrainCloudServerHost.ResetClient();
		BrainCloudServerHost.Offline = true;
		Open();
		Assert.Equal((true, false), (lb.rootNoConnection.activeSelf, lb.rootLoading.activeSelf));
	}
}
