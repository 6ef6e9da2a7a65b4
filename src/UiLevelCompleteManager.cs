/*
 * Shows a finished mission's results: it reads the stored mission details, shows the stealth
 * score, saves a new best, and on a first completion feeds the earned XP into the economy one
 * point per frame. Start runs InitResults before starting the ShowResults coroutine, which uses
 * the best score, first-completion flag and XP loaded there. Navigation buttons stay hidden until
 * any UiLevelUp panel has closed, and their handlers move on through UiLoading or GameProgress.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UiLevelCompleteManager : MonoBehaviour {
    public GameObject backButtonTop;

    public GameObject retryButton;
    public GameObject menuButton;
    public GameObject continueButton;

    public GameObject campaignCompletedRoot;

    public Text txtCampaign;
    public Text txtMission;
    public Text txtScoreObj;
    public Text txtXPLabel;
    public Text txtXPTotal;
    public Text txtHighscore;

    public Image imgMC1;
    public Text txtMC1;

    private int _campaign;
    private int _mission;

    private string _textCampaignTitle = "The Campaign";
    private string _textMissionTitle = "Mission X";
    private string _textMainObj = "Test";
    private string _textSecObj1 = "Test obj";
    private string _textSecObj2 = "Test obj";
    private string _textSecObj3 = "Test obj";

    private int earnXP;

    private bool _secObj1;
    private bool _secObj2 = true;
    private bool _secObj3;

    private bool _secObjPay1;
    private bool _secObjPay2 = true;
    private bool _secObjPay3;

    private int _highscore;
    private bool _newMission;

    private int _cashMain = 10000;
    private int _cashSec = 5000;

    private int _scoreMain = 10000;
    private int _scoreSec = 5000;
    private int _scoreTime = 2000;

    private int _kills = 2;
    private int _scorePerKill = 500;
    private int _stealthbonus = 3000;

    private string _supportMessage;

    // Use this for initialization
    void Start () {
	    // Reset timescale here
	    Time.timeScale = 1f;
            
	    backButtonTop.SetActive(false);

        retryButton.SetActive(false);
        menuButton.SetActive(false);
        continueButton.SetActive(false);

        campaignCompletedRoot.SetActive(false);


        // InitResults must come first because ShowResults reads the fields it fills; the
        // WaitForSeconds calls there use scaled time, so they only finish because the time scale
        // was reset to 1 above.
        InitResults();

	    StartCoroutine(ShowResults());
    }

    void Update() {
        // Escape works as the back button only once that button is visible and the shop is closed;
        // this assumes a UiShop exists in the scene.
        if (Input.GetKeyUp(KeyCode.Escape) && !FindObjectOfType<UiShop>().IsShopOpen() && backButtonTop.activeSelf) {
            GotoMainMenu();
        }
    }

    void InitResults()
    {
	    StorageUtil.SetValueInt("gp.result-pending", 0);

	    _campaign = StorageUtil.GetValueInt("gp.last-campaign", 0);
	    _mission = StorageUtil.GetValueInt("gp.last-mission", 0);

	    _textCampaignTitle = StorageUtil.GetValue("gp.last-campaign-title", string.Empty).ToUpper();
	    _textMissionTitle = StorageUtil.GetValue("gp.last-mission-title", string.Empty).ToUpper();
	    
	    _textMainObj = StorageUtil.GetValue("gp.last-mission-obj", string.Empty);
	    
	    earnXP = StorageUtil.GetValueInt("gp.last-mission-xp", 0);
	    
	    _supportMessage = StorageUtil.GetValue("gp.last-mission-supptxt", string.Empty);

	    // This is read before ShowResults saves anything, so it holds the previous best, not this
	    // run's score.
	    _highscore = GameProgress.GetMissionScore(_campaign, _mission);
	    // Only a mission with no stored score counts as a first completion.
	    _newMission = !GameProgress.HasMissionScore(_campaign, _mission);

	    _stealthbonus = StorageUtil.GetValueInt("gp.result-stealth", 0);

	    txtCampaign.text = _textCampaignTitle;
	    txtMission.text = _textMissionTitle;
	    txtScoreObj.text = string.Empty;
	    txtXPTotal.text = string.Empty;
	    txtHighscore.text = string.Empty;

	    // Returning players earn no XP, so the label and total are hidden rather than left blank.
	    if (!_newMission) {
	        txtXPTotal.gameObject.SetActive(false);
		    txtXPLabel.gameObject.SetActive(false);
	    }
	    
	    if (StorageUtil.GetValueInt("gp.last-final", 0) == 1) {
		    // Campaign completed, unlock the next campaign
		    StorageUtil.SetValueInt("gp.new-campaign", 1);
	    }
    }

    /// <summary>
    /// The text object needs at least two children: child 0 shows for a completed objective and
    /// child 1 otherwise, so exactly one of the pair is visible.
    /// </summary>
    void SecObjSetDoneUI(Text txtObj, bool completed)
    {
	    txtObj.transform.GetChild(0).gameObject.SetActive(completed);
		txtObj.transform.GetChild(1).gameObject.SetActive(!completed);
    }

    IEnumerator ShowResults()
    {
	    int objScore = 0;

		// A best of 0 is treated as none, so no best line appears until a score is saved below.
		if (_highscore > 0) {
			txtHighscore.text = "BEST STEALTH: " + _highscore;
		}

		yield return new WaitForSeconds(0.2f);

		objScore = _stealthbonus;
		txtScoreObj.text = string.Empty + objScore;
		
		// Update highscore
		int totalScore = objScore;
		// The score is saved on a first completion or when it beats the old best, so a tie or a
		// lower score leaves the stored value unchanged.
		if (totalScore > _highscore || _newMission) {
			// For example, with an old best of 2000, a run of 3000 shows and stores 3000, while a
			// run of 1500 leaves the line at 2000.
			txtHighscore.text = "BEST STEALTH: " + totalScore;
			GameProgress.SetMissionScore(_campaign, _mission, totalScore);
		}

		// Award XP for a newly completed mission
		if (_newMission) {
			yield return new WaitForSeconds(1.2f);

			// Adding one point per frame makes the total climb visibly; 300 XP means 300 AddXp
			// calls over 300 frames.
			int xpscore = earnXP;
			txtXPTotal.text = string.Empty + xpscore;
			for(var i = 0; i < xpscore; i++) {
				Economy.AddXp(1);
				yield return new WaitForEndOfFrame();
		    }
		}
		
		yield return new WaitForEndOfFrame();

		// A first completion of a campaign's final mission shows only Continue and the
		// campaign-completed panel; otherwise all four buttons appear through ShowOnceXpGone.
		if (StorageUtil.GetValueInt("gp.last-final", 0) == 1 && _newMission) {
			// Like the other buttons, Continue waits until the level-up panel is closed.
			while (FindObjectOfType<UiLevelUp>().IsUiActive()) {
				yield return new WaitForEndOfFrame();
			}
			continueButton.SetActive(true);
			campaignCompletedRoot.SetActive(true);
		}
		else {
		    StartCoroutine(ShowOnceXpGone());
		}
    }

    /// <summary>
    /// This polls each frame until the level-up panel closes, and it assumes a UiLevelUp exists.
    /// </summary>
    IEnumerator ShowOnceXpGone() {
        UiLevelUp uilu = FindObjectOfType<UiLevelUp>();
        while (uilu.IsUiActive()) {
            yield return new WaitForEndOfFrame();
	    }

        backButtonTop.SetActive(true);
        retryButton.SetActive(true);
        menuButton.SetActive(true);
        continueButton.SetActive(true);
    }

    public void Continue() {
        // This repeats the final-mission test from ShowResults, so a first campaign finish goes to
        // the main scene and anything else goes to the mission list.
        if (StorageUtil.GetValueInt("gp.last-final", 0) == 1 && _newMission) {
            FindObjectOfType<UiLoading>().LoadLevel("main");
		} else {
		    FindObjectOfType<UiLoading>().LoadLevel("missions");
		}
	}
	
	public void GotoMainMenu()
	{
		FindObjectOfType<UiLoading>().LoadLevel("main");
	}

    public void RetryMission()
    {
	    GameProgress.RestartMission();
    }
}
