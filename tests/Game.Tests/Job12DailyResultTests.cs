/*
 * Checks the daily-mission result scene. The constructor seeds a rival score on the "weekly"
 * board, stores difficulty 3 with an incomplete flag, and prepares a manager holding a finished
 * score breakdown. It then loads the result scene, whose UI the builder wires up. One step later
 * the scene shows the breakdown, posts the final score and updates storage; the second test takes
 * the offline path and retries.
 */
using BrainCloud;
using CoreX;
using Lexic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Job12DailyResultTests : EngineTest
{
	UitRandomMissionComplete result;

	public Job12DailyResultTests()
	{
		BrainCloudServerHost.Reset();
		BrainCloudServerHost.PostScore("weekly", "rival", "Rival", 5000);
		StorageUtil.SetValueInt("random.diff", 3);
		StorageUtil.SetValueInt("random.incomplete", 1);
		var mm = new GameObject().AddComponent<TheftRandomMissionManager>();
		mm.GenerateMission(3);
		(mm.resultStealthScore, mm.resultTimeScore, mm.resultDifficultyScore, mm.resultSubScore) = (700, 570, 300, 1570);
		(mm.resultTries, mm.resultRetryPenalty, mm.resultFinalScore) = (2, 250, 1320);
		// The builder ignores the scene name, so any load rebuilds the result panel and rebinds
		// result.
		EngineStandIn.SceneBuilder = name =>
		{
			result = Make<UitRandomMissionComplete>("Result");
			result.leaderboardID = "weekly";
			Text T(string n) => Make<Text>(n, result.transform);
			(result.txtStealthScore, result.txtTimeScore, result.txtDiffScore, result.txtSubScore) = (T("Stealth"), T("Time"), T("Diff"), T("Sub"));
			(result.txtLabelRetries, result.txtPenalty, result.txtFinalScore) = (T("Retries"), T("Penalty"), T("Final"));
			(result.rootConnecting, result.rootConnectionFailed, result.rootButtons) = (T("Connecting").gameObject, Child("Failed", null), Child("Buttons", null));
			Make<NameGenerator>("Names");
		};
		EngineStandIn.LoadScene("random_missioncomplete");
	}

	/// <summary>
	/// Profile id of the signed-in client, used to read back the posted score and the generated
	/// name.
	/// </summary>
	static string Me { get { return BrainCloudClient.Instance.AuthenticationService.ProfileId; } }
	(bool, bool, bool) Panels() { return (result.rootConnecting.activeSelf, result.rootConnectionFailed.activeSelf, result.rootButtons.activeSelf); }

	[Fact]
	public void DailyMissionResultPostsScoreShowsRankNamesPlayerAndRaisesDifficulty()
	{
		EngineStandIn.Step();
		// The retries label shows resultTries minus one, so 2 tries reads as "RETRIES (1):".
		Assert.Equal(("700", "570", "300", "1570", "RETRIES (1):", "250", "1320"), (result.txtStealthScore.text, result.txtTimeScore.text,
			result.txtDiffScore.text, result.txtSubScore.text, result.txtLabelRetries.text, result.txtPenalty.text, result.txtFinalScore.text));
		Assert.Equal(1320, BrainCloudServerHost.GetScore("weekly", Me));
		// The rank is 2 because only the rival's 5000 beats 1320.
		Assert.Equal(("YOUR WEEKLY SCORE: 1320\nYOUR CURRENT RANK: 2", (true, false, true)), (result.rootConnecting.GetComponent<Text>().text, Panels()));
		Assert.Matches("^[A-Z][a-z]+[0-9]{1,3}$", BrainCloudServerHost.GetPlayerName(Me));
		// Difficulty rises from 3 to 4 and the incomplete flag clears, while the analytics event
		// records the difficulty that was played, 3.
		Assert.Equal((4, 0), (StorageUtil.GetValueInt("random.diff"), StorageUtil.GetValueInt("random.incomplete")));
		Assert.Contains("complete-daily:3", CxApi.Analytics.events);
		Assert.Empty(Errors);
	}

	[Fact]
	public void FailedPostShowsRetryThenSkipShowsButtonsAndTryAgainPosts()
	{
		BrainCloudServerHost.Offline = true;
		EngineStandIn.Step();
		// Storage is updated even though the post failed.
		Assert.Equal(((false, true, false), 4, 0), (Panels(), StorageUtil.GetValueInt("random.diff"), StorageUtil.GetValueInt("random.incomplete")));
		result.SubmitSkip();
		Assert.Equal((false, false, true), Panels());
		BrainCloudServerHost.Offline = false;
		result.SubmitTryAgain();
		// Once the server is back, try again posts 1320 and returns to the rank text with the
		// buttons still visible.
		Assert.Equal((1320L, (true, false, true)), (BrainCloudServerHost.GetScore("weekly", Me), Panels()));
	}
}
