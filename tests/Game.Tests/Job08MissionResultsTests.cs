/*
 * Plays missions end to end through the results, game-over, campaign-complete and main-menu
 * screens, each built by Scenes when its scene loads. PlayMission opens the missions screen,
 * starts the selected mission and lets the level's TestMission complete or fail it. The tests then
 * read results text, stored scores, XP and unlocks. The lc and menu fields point at objects from
 * the latest load of their scene, so they are read only after that scene has loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Job07MissionSelectionTests;

public class Job08MissionResultsTests : EngineTest
{
	UiLevelCompleteManager lc;
	UiMainMenu menu;

	/// <summary>
	/// Replaces the scene builder for every test in this class, so missions, levels and result
	/// screens are all built by Scenes.
	/// </summary>
	public Job08MissionResultsTests() { EngineStandIn.SceneBuilder = Scenes; }

	void Scenes(string name)
	{
		// The shop scene reuses the missions layout, so a campaign-complete claim that loads the
		// shop finds a missions manager.
		if (name == "missions" || name == "shop") MissionsScene();
		// Both levels need only a TestMission to complete or fail the run.
		if (name == "bank" || name == "vault") Make<TestMission>("Test");
		if (name == "levelcomplete")
		{
			lc = Make<UiLevelCompleteManager>("Results");
			var t = lc.transform;
			lc.backButtonTop = Child("Back", t);
			lc.retryButton = Child("Retry", t);
			lc.menuButton = Child("Menu", t);
			lc.continueButton = Child("Continue", t);
			lc.campaignCompletedRoot = Child("CampaignDone", t);
			lc.txtCampaign = Txt(t);
			lc.txtMission = Txt(t);
			lc.txtScoreObj = Txt(t);
			lc.txtXPLabel = Txt(t);
			lc.txtXPTotal = Txt(t);
			lc.txtHighscore = Txt(t);
			var up = Make<UiLevelUp>("LevelUp");
			up.rootUI = Child("UI", up.transform);
			// The results back button doubles as the panel's top-bar button, which the panel hides
			// while it is open.
			up.backButtonTopBar = lc.backButtonTop;
			up.rewardRoot = Child("Reward", up.rootUI.transform);
			up.claim = Child("Claim", up.rootUI.transform);
			up.rootRewards = (RectTransform)new GameObject("Rewards", typeof(RectTransform)).transform;
			var bar = Make<UiEconomyBar>("Bar");
			// One text serves all four bar labels, since these tests never read them.
			bar.txtXpLevel = bar.txtCash = bar.txtDiamonds = bar.txtRegenLiveTime = Txt(bar.transform);
			bar.imgXpPercentage = Make<Image>("XpFill", bar.transform);
			bar.imgLives = new Image[0];
			Make<AudioSource>("Music");
		}
		if (name == "gameover")
		{
			var go = Make<UiGameOverManager>("GameOver");
			go.txtCampaign = Txt(go.transform);
			go.txtMission = Txt(go.transform);
		}
		if (name == "campaigncomplete")
		{
			var cc = Make<UiCampaignCompleteManager>("CampaignComplete");
			cc.txtCampaign = Txt(cc.transform);
			cc.txtCash = Txt(cc.transform);
		}
		if (name == "main")
		{
			menu = Make<UiMainMenu>("MainMenu");
			menu.demoImage = Make<Image>("Demo", menu.transform);
			menu.txtCampaign = Txt(menu.transform);
			menu.txtMissions = Txt(menu.transform);
			menu.txtStart = Txt(menu.transform);
			menu.txtRegenLiveTime = Txt(menu.transform);
			menu.imgLives = new Image[0];
		}
		// missions and shop already get these objects through MissionsScene, so they are not added
		// twice.
		if (name != "missions" && name != "shop") ShopAndLoading();
	}

	// Starts the screen's mission, then the level's TestMission completes or fails it.
	static void PlayMission(bool complete)
	{
		OpenMissions().StartMission();
		EngineStandIn.Step();
		if (complete) Object.FindObjectOfType<TestMission>().OnComplete();
		else Object.FindObjectOfType<TestMission>().OnFail();
		// 0.3 seconds lets the level hand over to the results or game-over scene.
		EngineStandIn.Run(0.3f);
	}

	[Fact]
	public void Job08MissionResults()
	{
		// A fixed seed makes the stealth score repeatable, though the test only requires a value
		// from 1 to 99.
		Random.InitState(3);
		PlayMission(true);
		Assert.Equal("levelcomplete", Application.loadedLevelName);
		Assert.False(GameProgress.HasMissionInProgress(out _, out _));
		int score = StorageUtil.GetValueInt("gp.result-stealth");
		Assert.InRange(score, 1, 99);
		EngineStandIn.Run(0.2f);
		Assert.Equal(("HEIST", "BANK", "" + score, "BEST STEALTH: " + score), (lc.txtCampaign.text, lc.txtMission.text, lc.txtScoreObj.text, lc.txtHighscore.text));
		Assert.Equal(score, GameProgress.GetMissionScore(0, 0));

		// 1100 XP, one point a frame: level 2 at 1000 opens the level-up panel, which holds back the buttons.
		EngineStandIn.Run(1.2f + 500 / 60f);
		Assert.InRange(Economy.GetXpPercentage(), 0.45f, 0.55f);
		// The remaining 600 points take 10 seconds at 60 frames a second, and 11 seconds leaves
		// room to spare.
		EngineStandIn.Run(11f);
		Assert.Equal(("1100", 2), (lc.txtXPTotal.text, Economy.GetXpLevel()));
		var up = Object.FindObjectOfType<UiLevelUp>();
		Assert.True(up.IsUiActive() && !lc.retryButton.activeSelf);
		// Claiming closes the panel and releases the held-back buttons. The campaign-done root
		// stays hidden because Bank is not the last Heist mission.
		up.OnClaim();
		EngineStandIn.Run(0.1f);
		Assert.True(lc.retryButton.activeSelf && lc.menuButton.activeSelf && lc.continueButton.activeSelf && !lc.campaignCompletedRoot.activeSelf);

		// Retry reloads the same level and marks campaign 0, mission 0 in progress again.
		lc.RetryMission();
		EngineStandIn.Step();
		Assert.Equal("bank", Application.loadedLevelName);
		Assert.True(GameProgress.HasMissionInProgress(out int c, out int m) && c == 0 && m == 0);
		Assert.Empty(Errors);
	}

	[Fact]
	public void AReplayKeepsTheBetterBestAndGivesNoXp()
	{
		// 99 is the top of the range the first test accepts, so the replay cannot beat it. A
		// replay is expected to show no XP label and add no XP.
		GameProgress.SetMissionScore(0, 0, 99);
		PlayMission(true);
		EngineStandIn.Run(1f);
		Assert.Equal(99, GameProgress.GetMissionScore(0, 0));
		Assert.Equal("BEST STEALTH: 99", lc.txtHighscore.text);
		Assert.False(lc.txtXPLabel.gameObject.activeSelf);
		Assert.Equal(0f, Economy.GetXpPercentage());
		Assert.True(lc.retryButton.activeSelf);
	}

	[Fact]
	public void AZeroScoreFirstCompletionIsKeptSoTheReplayGivesNoXp()
	{
		var m = OpenMissions();
		GameProgress.StartNewMission(m.selectedCampaign, m.selectedMission);
		// The first zero-score completion shows the XP label. The retry then counts as a replay
		// and shows none, so a score of 0 still marks the mission completed.
		for (int run = 0; run < 2; run++)
		{
			GameProgress.CompleteMission(0);
			EngineStandIn.LoadScene("levelcomplete");
			EngineStandIn.Run(0.5f);
			Assert.Equal(run == 0, lc.txtXPLabel.gameObject.activeSelf);
			lc.RetryMission();
		}
	}

	[Fact]
	public void TheFinalMissionCompletesTheCampaignAndContinueLeadsToANewCampaign()
	{
		var m = OpenMissions();
		// Bank is completed directly with a score of 50, so PlayMission then starts Vault, the
		// last Heist mission.
		GameProgress.StartNewMission(m.selectedCampaign, m.selectedMission);
		GameProgress.CompleteMission(50);
		PlayMission(true);
		Assert.Equal("VAULT", lc.txtMission.text);
		EngineStandIn.Run(2.5f);
		// On the final mission the screen offers Continue and the campaign-done root, and Retry
		// stays hidden.
		Assert.True(lc.continueButton.activeSelf && lc.campaignCompletedRoot.activeSelf && !lc.retryButton.activeSelf);
		lc.Continue();
		EngineStandIn.Run(0.1f);
		// Continue goes to main, where the menu is expected to offer a new campaign.
		Assert.Equal(("main", "START NEW CAMPAIGN...", "START"), (Application.loadedLevelName, menu.txtCampaign.text, menu.txtStart.text));
		Assert.Equal(1, GameProgress.GetCampaignUnlocked());
		Assert.Empty(Errors);
	}

	[Fact]
	public void GameOverShowsTheTitlesAndGoesToRetryMainOrShop()
	{
		// Failing loads gameover with the campaign and mission titles upper-cased, and clears the
		// in-progress mission.
		PlayMission(false);
		var go = Object.FindObjectOfType<UiGameOverManager>();
		Assert.Equal(("gameover", "HEIST", "BANK"), (Application.loadedLevelName, go.txtCampaign.text, go.txtMission.text));
		Assert.False(GameProgress.HasMissionInProgress(out _, out _));
		go.RetryMission();
		EngineStandIn.Step();
		Assert.True(Application.loadedLevelName == "bank" && GameProgress.HasMissionInProgress(out _, out _));
		Object.FindObjectOfType<TestMission>().OnFail();
		EngineStandIn.Run(0.3f);
		// GotoLoadout is expected to load the shop scene.
		Object.FindObjectOfType<UiGameOverManager>().GotoLoadout();
		EngineStandIn.Step();
		Assert.Equal("shop", Application.loadedLevelName);
		// Loaded directly, with no mission played, to check Escape on its own.
		EngineStandIn.LoadScene("gameover");
		EngineStandIn.TapKey(KeyCode.Escape);
		Assert.Equal("main", Application.loadedLevelName);
	}

	[Fact]
	public void CampaignCompletePaysAndOpensTheCampaignListOnce()
	{
		// The campaign-complete screen reads the finished campaign's title from storage and shows
		// it upper-cased.
		StorageUtil.SetValue("gp.last-campaign-title", "Heist");
		EngineStandIn.LoadScene("campaigncomplete");
		EngineStandIn.Step();
		var cc = Object.FindObjectOfType<UiCampaignCompleteManager>();
		Assert.Equal(("HEIST", "50000"), (cc.txtCampaign.text, cc.txtCash.text));
		// Claiming pays 50000 cash and loads the shop with the campaign list open.
		cc.OnClaim();
		EngineStandIn.Run(0.1f);
		Assert.Equal(("shop", 50000), (Application.loadedLevelName, Economy.GetCash()));
		Assert.True(Object.FindObjectOfType<UiMissionsManager>().rootCampaignSelector.activeSelf);
		// Loading the shop again shows the list closed, so the open request applies only once.
		EngineStandIn.LoadScene("shop");
		EngineStandIn.Step();
		Assert.False(Object.FindObjectOfType<UiMissionsManager>().rootCampaignSelector.activeSelf);
	}
}
