/*
 * Drives a mission-briefing screen: it picks a campaign and mission, fills the briefing texts and
 * support portraits, and moves the world map to the mission's coordinates. Refresh is the entry
 * point; when no mission is set it falls back to a mission of the unlocked campaign, then UpdateUI
 * hides the optional widgets and starts two coroutines that reveal them in timed steps.
 * PrevMission and NextMission step through the campaign's child objects by index, and NextMission
 * flashes a message instead of selecting a locked mission. Escape closes the campaign selector
 * first, otherwise loads the main scene unless the shop is open.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UiMissionsManager : MonoBehaviour
{
	public GameObject rootCampaignSelector;
	public GameObject rootLockedMessage;
	public Transform rootWorldMap;
	public Transform rootMapTarget;

	public Text txtMissionTitle;
	public Text txtCampaignTitle;
	public Text txtMissionCounter;
	public Text txtMissionDescription;
	public Text txtScore;
	public Text txtPrimaryObj;

	public Image imgMC1;
	public Text txtMC1;

	public Image imgMC2;
	public Text txtMC2;
	public GameObject rootOutOfContent;

	public CampaignInfo selectedCampaign;
	public MissionInfo selectedMission;

	void Start ()
	{
		rootLockedMessage.SetActive(false);
		// A stored flag of 1 opens the campaign selector once on entry; it is reset to 0 at once,
		// so later visits start on the briefing.
		if(StorageUtil.GetValueInt("missions.show-campaigns", 0) == 1) {
			StorageUtil.SetValueInt("missions.show-campaigns", 0);
			OpenCampaignSelector();
		}
		Refresh();
	}

	void Update ()
	{
		if(Input.GetKeyUp(KeyCode.Escape)) {
			if(rootCampaignSelector.activeSelf) {
				CloseCampaignSelector();
			} else {
				// While the shop reports itself open, Escape does not leave this screen.
				if(!FindObjectOfType<UiShop>().IsShopOpen()) {
					BackToLoadout();
				}
			}
		}
	}

	void UpdateUI()
	{
		// Every optional widget is hidden first, so a newly selected mission never shows the
		// previous mission's objective or support panels; the coroutines turn them back on.
		rootOutOfContent.SetActive(false);
		txtPrimaryObj.gameObject.SetActive(false);
		imgMC1.gameObject.SetActive(false);
		txtMC1.gameObject.SetActive(false);
		imgMC2.gameObject.SetActive(false);
		txtMC2.gameObject.SetActive(false);
		
		if(selectedMission) {
			if(selectedMission.outOfContent)
				rootOutOfContent.SetActive(true);

			// The map target stays hidden until ZoomToMapLocation finishes its 0.4 second wait.
			rootMapTarget.gameObject.SetActive(false);
			StartCoroutine("AppearLevelInfo");
			StartCoroutine("ZoomToMapLocation");
		}
	}

	IEnumerator AppearLevelInfo()
	{
		txtMissionTitle.text = string.Empty;
		txtCampaignTitle.text = ("CAMPAIGN: " + selectedCampaign.title.ToUpper());
		// The mission index is zero-based, so the second of five missions shows "2/5".
		txtMissionCounter.text = (selectedMission.GetMissionIndex() + 1) + "/" + selectedCampaign.GetMissionCount();

		txtMissionDescription.text = string.Empty;
		txtPrimaryObj.text = string.Empty;
		
		int score = GameProgress.GetMissionScore(selectedCampaign.GetCampaignIndex(), selectedMission.GetMissionIndex());
		// A score of zero or less counts as unplayed; this branch does not activate txtScore, so
		// its visibility is left as it was.
		if(score > 0) {
			txtScore.text = "STEALTH % " + score;
			txtScore.gameObject.SetActive(true);
		} else {
			txtScore.text = "NEW MISSION";
		}

		txtMissionTitle.text = selectedMission.title;

		// Each 0.1 second wait staggers the reveal: objective, first portrait, first text, the
		// optional second portrait and text, then description, 0.4 seconds in total without a
		// second panel and 0.6 with one.
		yield return new WaitForSeconds(0.1f);

		// An empty objective stays empty, so ActivateObj leaves the label hidden.
		txtPrimaryObj.text = string.IsNullOrEmpty(selectedMission.primaryObjective) ? string.Empty : selectedMission.primaryObjective;
		ActivateObj(txtPrimaryObj, 0);
			
		if(!string.IsNullOrEmpty(selectedMission.supportText1)) {
			txtMC1.text = selectedMission.supportText1;
		} else {
			// Missions without their own first support text get this fallback line.
			txtMC1.text = "INVY: I'll be supporting you from our HQ. Good luck!";
		}
		yield return new WaitForSeconds(0.1f);
		imgMC1.gameObject.SetActive(true);

		yield return new WaitForSeconds(0.1f);
		txtMC1.gameObject.SetActive(true);

		// The second panel appears only when the mission has a second sprite; if supportText2 is
		// empty, txtMC2 keeps whatever text it already had.
		if(selectedMission.missionSupport2) {
			imgMC2.sprite = selectedMission.missionSupport2;

			if(!string.IsNullOrEmpty(selectedMission.supportText2))
				txtMC2.text = selectedMission.supportText2;

			yield return new WaitForSeconds(0.1f);
			imgMC2.gameObject.SetActive(true);

			yield return new WaitForSeconds(0.1f);
			txtMC2.gameObject.SetActive(true);
		} else {
			imgMC2.gameObject.SetActive(false);
			txtMC2.gameObject.SetActive(false);
		}

		yield return new WaitForSeconds(0.1f);
		txtMissionDescription.text = selectedMission.description;
	}

	/// <summary>
	/// Shows the label only when it has text; objNr is not read.
	/// </summary>
	void ActivateObj(Text obj, int objNr)
	{
		if (!string.IsNullOrEmpty(obj.text))
			obj.gameObject.SetActive(true);
	}

    bool IsObjCompleted(int c, int m, int o)
    {
        return GameProgress.IsObjectiveCompleted(c, m, o);
    }

	IEnumerator ZoomToMapLocation()
	{
		// xMap and yMap become the map's x and y position and zoomMap its z, so zoom is expressed
		// as the depth of the map transform; the map jumps there at once and only the marker is
		// delayed.
		Vector3 moveTo = new Vector3(selectedMission.xMap, selectedMission.yMap, selectedMission.zoomMap);
		rootWorldMap.position = moveTo;		
		
		yield return new WaitForSeconds(0.4f);

		rootMapTarget.gameObject.SetActive(true);
	}

	IEnumerator ShowLocked()
	{
		rootLockedMessage.SetActive(true);
		yield return new WaitForSeconds(1.5f);
		rootLockedMessage.SetActive(false);
	}

	public void Refresh()
	{
		if(selectedMission == null)
			InitDefaultMission();

		UpdateUI();
	}

	/// <summary>
	/// When no campaign is assigned, the child of "CampaignMissionInfo" at the unlocked campaign's
	/// index is used, so child order must match campaign index. An in-progress campaign resumes at
	/// its current mission, any other starts at its first child.
	/// </summary>
	void InitDefaultMission()
	{
		if(selectedCampaign == null)
		{
			int unlockedCampaign = GameProgress.GetCampaignUnlocked();
			GameObject root = GameObject.Find("CampaignMissionInfo");
			selectedCampaign = root.transform.GetChild(unlockedCampaign).GetComponent<CampaignInfo>();
		}

		if(selectedCampaign.IsInProgress())
		{
			selectedMission = selectedCampaign.transform.GetChild(selectedCampaign.GetCurrentMission()).GetComponent<MissionInfo>();
		} else
		{
			selectedMission = selectedCampaign.transform.GetChild(0).GetComponent<MissionInfo>();
		}
	}

	public void CloseCampaignSelector()
	{
		rootCampaignSelector.SetActive(false);
	}

	public void OpenCampaignSelector()
	{
		rootCampaignSelector.SetActive(true);
	}

	public void PrevMission()
	{
		if(selectedMission) {
			int index = selectedMission.GetMissionIndex();
			// Pre-decrement: from the first mission (index 0) the index becomes -1 and the
			// selection is unchanged.
			if(--index >= 0) {
				selectedMission = selectedCampaign.transform.GetChild(index).GetComponent<MissionInfo>();
				Refresh();
			}
		}
	}

	public void NextMission()
	{
		if(selectedMission) {
			int index = selectedMission.GetMissionIndex();
			// Past the last mission nothing happens; a locked next mission shows the message and
			// keeps the current selection.
			if(++index < selectedCampaign.GetMissionCount()) {
				if(GameProgress.IsLocked(selectedCampaign.GetCampaignIndex(), index)) {
					StartCoroutine(ShowLocked());
				} else {
					selectedMission = selectedCampaign.transform.GetChild(index).GetComponent<MissionInfo>();
					Refresh();
				}
			}
		}
	}

	public void BackToLoadout()
	{
		FindObjectOfType<UiLoading>().LoadLevel("main", false);
	}

	public void StartMission()
	{
		// Does nothing unless both a campaign and a mission are selected.
		if (selectedMission && selectedCampaign) {
			InitScenePersistence.ClearPersistLevel();
			GameProgress.StartNewMission(selectedCampaign, selectedMission);
		}
	}
}
