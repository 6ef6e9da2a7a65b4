/*
 * Runs the main menu. On load it shows or caches an ad through CxApi.Ads, labels the start button
 * from stored campaign progress, and jumps straight to the level-complete scene when a result is
 * still pending. Buttons load other scenes through the scene's UiLoading object, some after
 * setting a "shop-mode" preference. Link buttons log an analytics event before opening a page, and
 * Escape toggles a quit confirmation.
 */
using System.Xml.Serialization;
using CoreX;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UiMainMenu : MonoBehaviour
{
	public Image demoImage;
	public Text txtCampaign;
	public Text txtMissions;
    public Text txtStart;
	public Text txtRegenLiveTime;
	public Image[] imgLives;

    /// <summary>
    /// Shows an ad only if one is already available; otherwise it starts caching one.
    /// </summary>
    private void Awake()
    {
        if (CxApi.Ads.HasAd())
        {
            CxApi.Ads.ShowAd();
        }
        else
        {
            CxApi.Ads.CacheAd();
        }
    }
	
	// Use this for initialization
	private void Start ()
	{
		// Restores the normal time scale so the menu runs at full speed whatever scale an earlier
		// scene left.
		Time.timeScale = 1.0f;
		// Fades the demo image to half opacity over one second and back, repeating without end
		// because of the -1 loop count.
		demoImage.DOFade(0.5f, 1.0f).SetLoops(-1, LoopType.Yoyo);
		if (!string.IsNullOrEmpty(StorageUtil.GetValue("gp.max-campaign-title", string.Empty)))
		{
			txtCampaign.text = StorageUtil.GetValue("gp.max-campaign-title", string.Empty);
			// The stored mission index is shown plus one, so max-mission 2 with a count of 10
			// reads "MISSION 3/10".
			txtMissions.text = "MISSION " + (StorageUtil.GetValueInt("gp.max-mission", 0) + 1) + "/" + StorageUtil.GetValueInt("gp.max-missioncount", 0);
		    txtStart.text = "CONTINUE";
		}
		else
		{
			txtCampaign.gameObject.SetActive(false);
			txtMissions.gameObject.SetActive(false);
            txtStart.text = "START";
        }

        // A pending result takes priority and loads the level-complete scene; the new-campaign
        // check runs only otherwise and overrides the continue labels.
        if (StorageUtil.GetValueInt("gp.result-pending", 0) == 1)
        {
            FindObjectOfType<UiLoading>().LoadLevel("levelcomplete");
        }
        else
        {
            if (StorageUtil.GetValueInt("gp.new-campaign", 0) == 1)
            {
                txtCampaign.text = "START NEW CAMPAIGN...";
                txtMissions.text = string.Empty;
                txtStart.text = "START";
            }
        }


    }

    // Update is called once per frame
    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Escape closes the quit dialog when it is showing and opens it otherwise.
            var quitManager = FindObjectOfType<UiQuitConfirmManager>();
            if (quitManager.IsUiActive())
            {
                quitManager.OnContinue();
            }
            else
            {
                quitManager.ShowQuitConfirm();
            }
        }

        UpdateUI();
    }

    /// <summary>
    /// Runs every frame and keeps every life icon and the regeneration timer hidden.
    /// </summary>
    private void UpdateUI()
    {
        foreach (var img in imgLives)
        {
            img.gameObject.SetActive(false);
        }

        txtRegenLiveTime.gameObject.SetActive(false);
    }
	
	
	/// START DEMO
	public void StartDemo()
	{
		FindObjectOfType<UiLoading>().LoadLevel("testScene", true);
	}

    /// OPEN SHOP
    public void OpenShop()
    {
        PlayerPrefs.SetInt("shop-mode", 0);
        FindObjectOfType<UiLoading>().LoadLevel("shop");
    }

    /// GET MORE GAMES
    public void GetMoreGames()
    {
        CxApi.Ads.ShowGetMoreGames();
    }

    /// START CAMPAIGN
    public void StartCampaign()
	{
        // Sets shop-mode to 1 here, where OpenShop sets 0, before loading the next scene.
        PlayerPrefs.SetInt("shop-mode", 1);
        FindObjectOfType<UiLoading>().LoadLevel("missions");
    }

    /// START RANDOM GAME
    public void StartRandomGame()
    {
        FindObjectOfType<UiLoading>().LoadLevel("random_startmission");
    }

    /// START QUICK GAME
    public void StartQuickGame()
    {
    }

    /// OPEN LEADERBOARDS
    public void OpenLeaderboards()
    {
        FindObjectOfType<UiLoading>().LoadLevel("leaderboards");
    }

    /// RESET
    public void TestResetSaved()
    {
        PlayerPrefs.DeleteAll();
    }

    public void OpenPeldaVio()
    {
        CxApi.Analytics.TrackEvent("game.openWebsite");
        Application.OpenURL("http://www.studio.example");
    }

    public void OpenFacebook()
    {
        CxApi.Analytics.TrackEvent("game.openFacebook");
        Application.OpenURL("https://www.facebook.com/ExampleStudio/");
    }

    public void OpenYoutube()
    {
        CxApi.Analytics.TrackEvent("game.openYoutbue");
        Application.OpenURL("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID");
    }

    public void OpenTwitter()
    {
        CxApi.Analytics.TrackEvent("game.openTwitter");
        Application.OpenURL("https://twitter.com/ExampleStudio");
    }
}
