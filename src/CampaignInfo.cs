using UnityEngine;

// A campaign of the "CampaignMissionInfo" list; its children are its missions in order.
public class CampaignInfo : MonoBehaviour {

	public string title;

	public int GetCampaignIndex() {
		throw new System.NotImplementedException();
	}

	public int GetMissionCount() {
		throw new System.NotImplementedException();
	}

	public int GetCurrentMission() {
		throw new System.NotImplementedException();
	}

	public bool IsLocked() {
		throw new System.NotImplementedException();
	}

	public bool IsInProgress() {
		throw new System.NotImplementedException();
	}
}
