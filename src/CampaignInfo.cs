using UnityEngine;

// A campaign of the "CampaignMissionInfo" list; its children are its missions in order.
public class CampaignInfo : MonoBehaviour {

	public string title;

	public int GetCampaignIndex() {
		return transform.GetSiblingIndex();
	}

	public int GetMissionCount() {
		return transform.childCount;
	}

	// The first mission not completed; the mission count once all are.
	public int GetCurrentMission() {
		int c = GetCampaignIndex();
		int m = 0;
		while (m < GetMissionCount() && GameProgress.IsCompleted(c, m))
			m++;
		return m;
	}

	public bool IsLocked() {
		return GetCampaignIndex() > GameProgress.GetCampaignUnlocked();
	}

	public bool IsInProgress() {
		return !IsLocked() && GetCurrentMission() < GetMissionCount();
	}
}
