/*
 * Keeps campaign progress in storage keys prefixed gp., with per-mission entries named by
 * MissionKey. StartNewMission writes the chosen mission's data and sets gp.running before loading
 * its level. CompleteMission or FailMission later clear gp.running, and RestartMission sets it
 * again and reloads gp.root-level. A mission opens once the mission before it is completed, and a
 * campaign opens when the last mission of the campaign before it is completed.
 */
using UnityEngine;

// Campaign progress and the running mission, kept in the gp.* storage keys.
public static class GameProgress {

	static string MissionKey(string what, int campaign, int mission) {
		// For example, score for campaign 1, mission 3 gives gp.score-1-3.
		return "gp." + what + "-" + campaign + "-" + mission;
	}

	public static int GetMissionScore(int campaign, int mission) {
		return StorageUtil.GetValueInt(MissionKey("score", campaign, mission), 0);
	}

	public static bool HasMissionScore(int campaign, int mission) {
		return PlayerPrefs.HasKey(MissionKey("score", campaign, mission));
	}

	public static void SetMissionScore(int campaign, int mission, int score) {
		StorageUtil.SetValueInt(MissionKey("score", campaign, mission), score);
	}

	public static bool IsCompleted(int campaign, int mission) {
		return StorageUtil.GetValueInt(MissionKey("completed", campaign, mission), 0) == 1;
	}

	public static bool IsLocked(int campaign, int mission) {
		// Example: with gp.campaign-unlocked at 1, campaign 2 is locked, mission 0 of campaign 1
		// is open, and mission 2 opens once mission 1 is completed.
		return campaign > GetCampaignUnlocked() || (mission > 0 && !IsCompleted(campaign, mission - 1));
	}

	// Only the primary objective (0) is tracked; it is done with the mission.
	public static bool IsObjectiveCompleted(int campaign, int mission, int objective) {
		return objective == 0 && IsCompleted(campaign, mission);
	}

	public static int GetCampaignUnlocked() {
		// The default of 0 means campaign 0 is never locked by the campaign check.
		return StorageUtil.GetValueInt("gp.campaign-unlocked", 0);
	}

	public static void StartNewMission(CampaignInfo campaign, MissionInfo mission) {
		int m = mission.GetMissionIndex();
		StorageUtil.SetValueInt("gp.last-campaign", campaign.GetCampaignIndex());
		StorageUtil.SetValueInt("gp.last-mission", m);
		StorageUtil.SetValue("gp.last-campaign-title", campaign.title);
		StorageUtil.SetValue("gp.last-mission-title", mission.title);
		StorageUtil.SetValue("gp.last-mission-obj", mission.primaryObjective);
		StorageUtil.SetValueInt("gp.last-mission-xp", mission.xp);
		StorageUtil.SetValue("gp.last-mission-supptxt", mission.supportText1);
		StorageUtil.SetValueInt("gp.last-missioncount", campaign.GetMissionCount());
		// Marks the campaign's last mission: with 5 missions, index 4 gives 1. CompleteMission
		// reads this to unlock the next campaign.
		StorageUtil.SetValueInt("gp.last-final", m == campaign.GetMissionCount() - 1 ? 1 : 0);
		StorageUtil.SetValue("gp.root-level", mission.levelName);
		StorageUtil.SetValueInt("gp.new-campaign", 0);
		StorageUtil.SetValueInt("gp.running", 1);

		UiStartRandomMission.CalcStaticMissionInfo();
		Application.LoadLevel(mission.levelName);
	}

	public static bool HasMissionInProgress(out int campaign, out int mission) {
		campaign = StorageUtil.GetValueInt("gp.last-campaign", 0);
		mission = StorageUtil.GetValueInt("gp.last-mission", 0);
		// The out values are filled even when nothing is running, from the last mission started,
		// or 0 if none was.
		return StorageUtil.GetValueInt("gp.running", 0) == 1;
	}

	public static void CompleteMission(int score) {
		int c = StorageUtil.GetValueInt("gp.last-campaign", 0);
		int m = StorageUtil.GetValueInt("gp.last-mission", 0);
		StorageUtil.SetValueInt("gp.result-stealth", score);
		StorageUtil.SetValueInt("gp.result-pending", 1);
		StorageUtil.SetValueInt(MissionKey("completed", c, m), 1);

		// Only the last mission raises the unlock, and it never lowers it: finishing campaign 0
		// while 1 is already unlocked changes nothing.
		if (StorageUtil.GetValueInt("gp.last-final", 0) == 1 && c + 1 > GetCampaignUnlocked())
			StorageUtil.SetValueInt("gp.campaign-unlocked", c + 1);

		// gp.max-* name the furthest mission completed, for the main menu.
		int maxC = StorageUtil.GetValueInt("gp.max-campaign", -1);
		// Example: with the maximum at campaign 1 mission 4, completing campaign 1 mission 2
		// leaves it as it is, while completing campaign 2 mission 0 replaces it. The -1 default
		// means the first completion is always recorded.
		if (c > maxC || (c == maxC && m > StorageUtil.GetValueInt("gp.max-mission", 0))) {
			StorageUtil.SetValueInt("gp.max-campaign", c);
			StorageUtil.SetValueInt("gp.max-mission", m);
			StorageUtil.SetValue("gp.max-campaign-title", StorageUtil.GetValue("gp.last-campaign-title", string.Empty));
			StorageUtil.SetValueInt("gp.max-missioncount", StorageUtil.GetValueInt("gp.last-missioncount", 0));
		}
		StorageUtil.SetValueInt("gp.running", 0);
	}

	public static void FailMission() {
		StorageUtil.SetValueInt("gp.running", 0);
	}

	// Starts the level afresh with the mission loadout, as the missions screen does.
	public static void RestartMission() {
		// Unlike StartNewMission, this keeps the gp.last-* keys, so a later completion is credited
		// to the same mission.
		StorageUtil.SetValueInt("gp.running", 1);
		InitScenePersistence.ClearPersistLevel();
		UiStartRandomMission.CalcStaticMissionInfo();
		Application.LoadLevel(StorageUtil.GetValue("gp.root-level", string.Empty));
	}
}
