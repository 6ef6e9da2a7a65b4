/*
 * Builds the missions screen in code and steps through campaign and mission selection, starting a
 * level and returning after completions. MissionsScene lays out two campaigns under
 * CampaignMissionInfo, with one button per campaign. The constructor registers it as the builder
 * for the missions scene, so each load of that name rebuilds the scene. Other test classes reuse
 * MissionsScene, ShopAndLoading, Txt and OpenMissions through a static import. Progress is kept in
 * GameProgress and storage, so the order of calls inside a test matters: completing and scoring a
 * mission before reopening changes which mission is selected.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Job07MissionSelectionTests : EngineTest
{
	/// <summary>
	/// Every text gets the same name, so tests reach texts through the fields they are assigned to,
	/// not by name.
	/// </summary>
	internal static Text Txt(Transform parent) { return Make<Text>("Text", parent); }

	// The missions scene: "CampaignMissionInfo" (Heist: Bank, Vault; Escape: Docks), the closed campaign list, briefing and map.
	internal static void MissionsScene()
	{
		// Child order under this object gives the indices used by GameProgress: Heist is campaign
		// 0 and Escape is campaign 1; Bank is mission 0 and Vault is mission 1.
		var info = new GameObject("CampaignMissionInfo").transform;
		var heist = Make<CampaignInfo>("Heist", info);
		heist.title = "Heist";
		Mission(heist, "Bank", 1100);
		Mission(heist, "Vault", 30);
		Make<CampaignInfo>("Escape", info).title = "Escape";
		Mission(info.GetChild(1).GetComponent<CampaignInfo>(), "Docks", 50);

		var m = Make<UiMissionsManager>("Missions");
		var t = m.transform;
		m.rootCampaignSelector = Child("Campaigns", t);
		foreach (Transform c in info)
		{
			// Buttons are made in campaign order; the tests read Button(0) as Heist and Button(1)
			// as Escape.
			var b = Make<UiCampaignButton>("Btn" + c.name, m.rootCampaignSelector.transform);
			// Needed so the test can check that a locked campaign's button is not interactable.
			b.gameObject.AddComponent<Button>();
			b.campaignInfo = c.GetComponent<CampaignInfo>();
			b.txtTitle = Txt(b.transform);
			b.txtProgress = Txt(b.transform);
			b.txtSelect = Txt(b.transform);
			b.bgImageSelect = Make<Image>("Bg", b.transform);
			b.lockImage = Child("Lock", b.transform);
			b.completedImage = Child("Done", b.transform);
		}
		// Starts closed; OpenCampaignSelector shows it, and Escape or a choice hides it.
		m.rootCampaignSelector.SetActive(false);
		m.rootLockedMessage = Child("Locked", t);
		m.rootWorldMap = Child("Map", t).transform;
		m.rootMapTarget = Child("Target", m.rootWorldMap).transform;
		m.txtMissionTitle = Txt(t);
		m.txtCampaignTitle = Txt(t);
		m.txtMissionCounter = Txt(t);
		m.txtMissionDescription = Txt(t);
		m.txtScore = Txt(t);
		m.txtPrimaryObj = Txt(t);
		m.imgMC1 = Make<Image>("MC1", t);
		m.txtMC1 = Txt(t);
		m.imgMC2 = Make<Image>("MC2", t);
		m.txtMC2 = Txt(t);
		m.rootOutOfContent = Child("OutOfContent", t);
		// The shop and loading objects are part of every missions scene.
		ShopAndLoading();
	}

	internal static void ShopAndLoading()
	{
		var shop = Make<UiShop>("Shop");
		shop.uiRoot = Child("ShopUI", shop.transform);
		var loading = Make<UiLoading>("Loading");
		loading.rootLoadingUI = Child("LoadingUI", loading.transform);
	}

	/// <summary>
	/// Adds one mission as a child of the campaign, giving it a title, description, objective,
	/// level name, XP and map position.
	/// </summary>
	static void Mission(CampaignInfo c, string title, int xp)
	{
		var mi = Make<MissionInfo>(title, c.transform);
		mi.title = title;
		mi.description = title + " job";
		mi.primaryObjective = "Steal the " + title;
		// The lower-case title is the scene the mission loads; for example, Bank loads "bank".
		mi.levelName = title.ToLower();
		// Bank's 1100 XP is enough for one level-up from zero, which the results tests rely on.
		mi.xp = xp;
		// The sibling index plus 1 puts Bank at x = 1, so selecting it moves the map to (1, 2,
		// -5).
		mi.xMap = mi.transform.GetSiblingIndex() + 1;
		mi.yMap = 2;
		mi.zoomMap = -5;
	}

	internal static UiMissionsManager OpenMissions()
	{
		EngineStandIn.LoadScene("missions");
		// The description is still empty right after loading and is filled within a second, so
		// callers get the settled screen.
		EngineStandIn.Run(1f);
		return Object.FindObjectOfType<UiMissionsManager>();
	}

	/// <summary>
	/// Indexes the campaign buttons in the order FindObjectsOfType returns them.
	/// </summary>
	static UiCampaignButton Button(int i) { return Object.FindObjectsOfType<UiCampaignButton>()[i]; }

	/// <summary>
	/// xUnit creates a new instance for each test, so each test registers its own builder.
	/// </summary>
	public Job07MissionSelectionTests() { EngineStandIn.SceneBuilder = name => { if (name == "missions") MissionsScene(); }; }

	[Fact]
	public void Job07CampaignAndMissionSelection()
	{
		EngineStandIn.LoadScene("missions");
		// Step(0) shows that the title is set at once while the description waits.
		EngineStandIn.Step(0);
		var m = Object.FindObjectOfType<UiMissionsManager>();
		Assert.Equal("Bank", m.txtMissionTitle.text);
		Assert.Equal("", m.txtMissionDescription.text);
		EngineStandIn.Run(1f);
		Assert.Equal(new[] { "CAMPAIGN: HEIST", "1/2", "NEW MISSION", "Bank job", "Steal the Bank" },
			new[] { m.txtCampaignTitle.text, m.txtMissionCounter.text, m.txtScore.text, m.txtMissionDescription.text, m.txtPrimaryObj.text });
		Assert.True(m.txtMC1.gameObject.activeSelf && m.rootMapTarget.gameObject.activeSelf && !m.txtMC2.gameObject.activeSelf);
		Assert.Equal(new Vector3(1, 2, -5), m.rootWorldMap.position);

		// Vault stays locked until Bank is complete. Moving forward shows the locked message for
		// about 1.6 seconds and keeps Bank selected.
		m.NextMission();
		Assert.True(m.rootLockedMessage.activeSelf);
		EngineStandIn.Run(1.6f);
		Assert.False(m.rootLockedMessage.activeSelf);
		Assert.Equal("Bank", m.selectedMission.title);

		m.OpenCampaignSelector();
		Assert.Equal("1/2", Button(0).txtProgress.text);
		Assert.Equal("LOCKED", Button(1).txtSelect.text);
		Assert.False(Button(1).GetComponent<Button>().interactable);
		EngineStandIn.TapKey(KeyCode.Escape);
		Assert.False(m.rootCampaignSelector.activeSelf);

		// Starting loads the mission's level and records campaign 0, mission 0 as in progress. It
		// is expected to hand out one EMP gadget.
		m.StartMission();
		EngineStandIn.Step();
		Assert.Equal("bank", Application.loadedLevelName);
		Assert.True(GameProgress.HasMissionInProgress(out int c, out int mi) && c == 0 && mi == 0);
		Assert.Equal(1, MissionInfo.gadget_emp);

		// The level and the results screen record the mission; the screen then opens on the next one.
		GameProgress.CompleteMission(64);
		// The score of 64 later reads STEALTH % 64. The counter becomes 2/2 because Vault is now
		// the current mission.
		GameProgress.SetMissionScore(0, 0, 64);
		m = OpenMissions();
		Assert.Equal("Vault", m.txtMissionTitle.text);
		m.PrevMission();
		EngineStandIn.Run(1f);
		Assert.Equal("STEALTH % 64", m.txtScore.text);
		m.OpenCampaignSelector();
		Assert.Equal("2/2", Button(0).txtProgress.text);
		Assert.Equal("CONTINUE", Button(0).txtSelect.text);
		Button(0).OnClickButton();
		Assert.False(m.rootCampaignSelector.activeSelf);
		// Escape from the missions screen is expected to return to the main scene.
		EngineStandIn.TapKey(KeyCode.Escape);
		EngineStandIn.Step();
		Assert.Equal("main", Application.loadedLevelName);
		Assert.Empty(Errors);
	}

	[Fact]
	public void LocksFollowCompletionAndAFinalMissionUnlocksTheNextCampaign()
	{
		var m = OpenMissions();
		CampaignInfo heist = m.selectedCampaign, escape = GameObject.Find("Escape").GetComponent<CampaignInfo>();
		Assert.True(GameProgress.IsLocked(0, 1) && GameProgress.IsLocked(1, 0) && escape.IsLocked());

		// A mission counts as done only after StartNewMission followed by CompleteMission.
		// Completing Bank unlocks Vault but not the next campaign.
		GameProgress.StartNewMission(heist, heist.transform.GetChild(0).GetComponent<MissionInfo>());
		GameProgress.CompleteMission(10);
		Assert.False(GameProgress.IsLocked(0, 1));
		Assert.True(GameProgress.IsLocked(1, 0));
		Assert.Equal(1, heist.GetCurrentMission());

		GameProgress.StartNewMission(heist, heist.transform.GetChild(1).GetComponent<MissionInfo>());
		// Finishing the last Heist mission unlocks campaign 1 and moves progress to Escape. The
		// stored max-mission and max-missioncount are expected to be 1 and 2.
		GameProgress.CompleteMission(10);
		Assert.Equal(1, GameProgress.GetCampaignUnlocked());
		Assert.True(!GameProgress.IsLocked(1, 0) && !heist.IsInProgress() && escape.IsInProgress());
		Assert.Equal(new[] { 1, 2 }, new[] { StorageUtil.GetValueInt("gp.max-mission"), StorageUtil.GetValueInt("gp.max-missioncount") });

		m = OpenMissions();
		Assert.Equal("CAMPAIGN: ESCAPE", m.txtCampaignTitle.text);
		m.OpenCampaignSelector();
		// A completed campaign shows its done image instead of a progress count.
		Assert.True(Button(0).completedImage.activeSelf && !Button(0).txtProgress.gameObject.activeSelf);
		Assert.Equal(("SELECT", "1/1"), (Button(0).txtSelect.text, Button(1).txtProgress.text));
	}
}
