using System;
using CoreX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Job01MainMenuTests : EngineTest
{
	UiMainMenu menu;
	UiQuitConfirmManager quit;
	Text campaign, missions, start, version;

	public Job01MainMenuTests()
	{
		// Any other scene name builds nothing, so after a route the loaded scene is empty and the
		// next Open has to load main again.
		EngineStandIn.SceneBuilder = name => { if (name == "main") BuildMenu(); };
	}

	/// <summary>
	/// Runs inside the scene build, so Awake and OnEnable of these scripts wait until every field
	/// below has been assigned.
	/// </summary>
	void BuildMenu()
	{
		menu = Make<UiMainMenu>("MainMenu");
		menu.demoImage = Make<Image>("Demo", menu.transform);
		menu.txtCampaign = campaign = Make<Text>("Campaign", menu.transform);
		menu.txtMissions = missions = Make<Text>("Missions", menu.transform);
		menu.txtStart = start = Make<Text>("Start", menu.transform);
		menu.txtRegenLiveTime = Make<Text>("Regen", menu.transform);
		menu.imgLives = new[] { Make<Image>("Life", menu.transform) };
		var loading = Make<UiLoading>("Loading");
		loading.rootLoadingUI = Child("LoadingUI", loading.transform);
		quit = Make<UiQuitConfirmManager>("Quit");
		quit.rootUI = Child("Dialog", quit.transform);
		quit.rootUIBye = Child("Bye", quit.transform);
		version = Make<Text>("Version");
		version.gameObject.AddComponent<ShowVersion>();
		Make<MenuMusicManager>("Music").gameObject.AddComponent<AudioSource>();
	}

	static void Open()
	{
		EngineStandIn.LoadScene("main");
		EngineStandIn.Step();
	}

	[Fact]
	public void MainMenuShowsProgressRoutesLinksAdsQuitAndVersion()
	{
		EngineStandIn.SetVersion("2.4.1");
		StorageUtil.SetValue("gp.max-campaign-title", "HEIST ONE");
		StorageUtil.SetValueInt("gp.max-mission", 2);
		StorageUtil.SetValueInt("gp.max-missioncount", 5);
		Open();
		// Two missions stored out of five shows as MISSION 3/5, and with a campaign title stored
		// the start label reads CONTINUE.
		Assert.Equal(("HEIST ONE", "MISSION 3/5", "CONTINUE", "VERSION: 2.4.1"), (campaign.text, missions.text, start.text, version.text));
		// An ad is reported after the first opening and none after the second.
		Assert.True(CxApi.Ads.HasAd());
		Open();
		Assert.False(CxApi.Ads.HasAd());

		// Each Escape tap flips the quit dialog: the first opens it, the second closes it again.
		EngineStandIn.TapKey(KeyCode.Escape);
		Assert.True(quit.IsUiActive());
		EngineStandIn.TapKey(KeyCode.Escape);
		Assert.False(quit.IsUiActive());

		menu.OpenPeldaVio(); menu.OpenFacebook(); menu.OpenYoutube(); menu.OpenTwitter();
		Assert.Equal(new[] { "http://www.studio.example", "https://www.facebook.com/ExampleStudio/", "https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID", "https://twitter.com/ExampleStudio" }, EngineStandIn.OpenedUrls);
		Assert.Equal(new[] { "game.openWebsite", "game.openFacebook", "game.openYoutbue", "game.openTwitter" }, CxApi.Analytics.events);

		// Quitting fades the music first: one second in, the volume is about half and no quit has
		// been asked for; 2.2 seconds in, the quit is requested.
		quit.OnQuit();
		var music = UnityEngine.Object.FindObjectOfType<AudioSource>();
		EngineStandIn.Run(1f);
		Assert.InRange(music.volume, 0.4f, 0.6f);
		Assert.False(EngineStandIn.QuitRequested);
		EngineStandIn.Run(1.2f);
		Assert.True(EngineStandIn.QuitRequested);

		// Each entry pairs a menu action with the scene it must load and the shop-mode value it
		// must store; only the shop action stores 0.
		var routes = new (Action<UiMainMenu> click, string scene, int shopMode)[]
		{
			(m => m.OpenShop(), "shop", 0), (m => m.StartCampaign(), "missions", 1), (m => m.StartRandomGame(), "random_startmission", 1),
			(m => m.OpenLeaderboards(), "leaderboards", 1), (m => m.StartDemo(), "testScene", 1),
		};
		foreach (var route in routes)
		{
			Open();
			route.click(menu);
			EngineStandIn.Run(0.1f);
			// -1 is the default, so a route that stores no shop mode fails here.
			Assert.Equal((route.scene, route.shopMode), (Application.loadedLevelName, PlayerPrefs.GetInt("shop-mode", -1)));
		}
		Assert.Empty(Errors);
	}

	[Fact]
	public void NoProgressShowsStartNewCampaignOverridesAndPendingResultWins()
	{
		Open();
		// With nothing stored the campaign title is hidden and the start label reads START.
		Assert.Equal((false, "START"), (campaign.gameObject.activeSelf, start.text));

		StorageUtil.SetValue("gp.max-campaign-title", "HEIST ONE");
		// The new-campaign flag replaces the stored title with a prompt and empties the mission
		// line.
		StorageUtil.SetValueInt("gp.new-campaign", 1);
		Open();
		Assert.Equal(("START NEW CAMPAIGN...", "", "START"), (campaign.text, missions.text, start.text));

		// A pending result still shows the stored title, but within 0.1 seconds the menu moves on
		// to the levelcomplete scene.
		StorageUtil.SetValueInt("gp.result-pending", 1);
		Open();
		Assert.Equal("HEIST ONE", campaign.text);
		EngineStandIn.Run(0.1f);
		Assert.Equal("levelcomplete", Application.loadedLevelName);
		Assert.Empty(Errors);
	}
}
