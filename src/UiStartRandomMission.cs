/*
 * Prepares and launches a generated daily mission. Awake destroys any leftover
 * TheftRandomMissionManager instance and may show an ad; Start then creates a fresh manager,
 * generates a mission at the stored difficulty and fills the briefing. Starting needs cloud
 * authentication and then a player-attribute update, and only when both succeed are gadget counts
 * set from the XP level, the mission marked incomplete and its first template scene loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using BrainCloud;

public class UiStartRandomMission : MonoBehaviour
{
	public Text txtObjective;
	public Text txtBriefing;
	public Text txtCheckpoints;
	public Image imgDifficulty;
	public Text txtNoConnection;
	public Text txtConnecting;

	private TheftRandomMissionManager _mm;

	void Awake()
	{
		txtNoConnection.gameObject.SetActive(false);
		txtConnecting.gameObject.SetActive(false);

		// The old manager is destroyed and the static reference cleared before Start creates a new
		// one.
		if(TheftRandomMissionManager.instance) {
			Destroy(TheftRandomMissionManager.instance.gameObject);
			TheftRandomMissionManager.instance = null;
		}

		if(CoreX.CxApi.Settings.GetVariable("theft_adbeforedaily") == "1") {
			CoreX.CxApi.Ads.ShowAd();
		}
	}

	void Start()
	{
		int diff = StorageUtil.GetValueInt("random.diff", 1);
		// "random.incomplete" is set to 1 when a mission loads; if it is still 1 here, difficulty
		// drops by one but never below 1. Example: stored 4 with the flag set becomes 3, and the
		// flag is cleared.
		if(diff > 1 && StorageUtil.GetValueInt("random.incomplete", 0) >= 1) {
			diff--;
			StorageUtil.SetValueInt("random.incomplete", 0);
			StorageUtil.SetValueInt("random.diff", diff);
		}

		_mm = new GameObject().AddComponent<TheftRandomMissionManager>();
		_mm.GenerateMission(diff);

		txtBriefing.text = _mm.fullBriefing;
		txtCheckpoints.text = string.Empty + _mm.GetNrOfCheckpoint(false);
		txtObjective.text = _mm.shortObjective;
		// The bar shows difficulty in tenths, so difficulty 3 fills 30% and 10 fills it
		// completely.
		imgDifficulty.fillAmount = diff * 0.1f;
	}

	void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape)) {
			BackToMain();
		}
	}

	public void BackToMain()
	{
		FindObjectOfType<UiLoading>().LoadLevel("main", false);
	}

	public static void CalcStaticMissionInfo()
	{
		int xpLevel = Economy.GetXpLevel();
		// Two EMPs from XP level 8, thermal goggles from 6 and kung fu from 7; night goggles, map
		// and stun are always 1.
		MissionInfo.gadget_emp = xpLevel >= 8 ? 2 : 1;
		MissionInfo.gadget_gogglesNight = 1;
		MissionInfo.gadget_gogglesThermo = xpLevel >= 6 ? 1 : 0;
		MissionInfo.gadget_map = 1;
		MissionInfo.gadget_stun = 1;
		MissionInfo.gadget_kungFu = xpLevel >= 7 ? 1 : 0;
	}

	void _StartRandomMission()
	{
		// The visible "connecting" label doubles as a busy flag, so presses while a request is
		// pending are ignored; each failure callback hides it again.
		if(txtConnecting.gameObject.activeSelf)
			return;

		txtNoConnection.gameObject.SetActive(false);
		txtConnecting.gameObject.SetActive(true);

		CoreX.CxApi.Cloud.Authenticate((string aResponse, object acbObject) => {
			// The attribute JSON is built by concatenation with single-quoted keys, recording the
			// estimated server time and the current difficulty.
			BrainCloudClient.Instance.PlayerStateService.UpdateAttributes("{ 'lastDailyMillis' : '" + CoreX.CxApi.Cloud.serverTimeMillisEstimated + "', 'lastDiff' : '" + StorageUtil.GetValueInt("random.diff", 1) + "'  }", 
			true, 
			(string response, object cbObject) => { //success
				_InitLoadMission();
			}, (int status, int reasonCode, string jsonError, object cbObject) => { // fail
				txtNoConnection.gameObject.SetActive(true);
				txtConnecting.gameObject.SetActive(false);
			}, null);
		}, (int status, int reasonCode, string jsonError, object cbObject) => { // fail
			txtNoConnection.gameObject.SetActive(true);
			txtConnecting.gameObject.SetActive(false);
		}, null);
	}

	void _InitLoadMission()
	{
		CalcStaticMissionInfo();

		StorageUtil.SetValueInt("random.incomplete", 1);
		// Only the first template in the generated list is loaded.
		FindObjectOfType<UiLoading>().LoadLevel(_mm.templateList[0], false);
	}

	public void StartRandomMission()
	{
		UiDailyButton.ClearCache();
		_StartRandomMission();
	}
 }
