using UnityEngine;

// Campaign progress and the running mission, kept in the gp.* storage keys.
public static class GameProgress {

	public static int GetMissionScore(int campaign, int mission) {
		throw new System.NotImplementedException();
	}

	public static void SetMissionScore(int campaign, int mission, int score) {
		throw new System.NotImplementedException();
	}

	public static bool IsCompleted(int campaign, int mission) {
		throw new System.NotImplementedException();
	}

	public static bool IsLocked(int campaign, int mission) {
		throw new System.NotImplementedException();
	}

	public static bool IsObjectiveCompleted(int campaign, int mission, int objective) {
		throw new System.NotImplementedException();
	}

	public static int GetCampaignUnlocked() {
		throw new System.NotImplementedException();
	}

	public static void StartNewMission(CampaignInfo campaign, MissionInfo mission) {
		throw new System.NotImplementedException();
	}

	public static bool HasMissionInProgress(out int campaign, out int mission) {
		throw new System.NotImplementedException();
	}

	public static void CompleteMission(int score) {
		throw new System.NotImplementedException();
	}

	public static void FailMission() {
		throw new System.NotImplementedException();
	}

	public static void RestartMission() {
		throw new System.NotImplementedException();
	}
}
