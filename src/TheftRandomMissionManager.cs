using UnityEngine;
using System.Collections.Generic;

// The daily random theft mission: generation, checkpoints and results.
public class TheftRandomMissionManager : MonoBehaviour {

	public static TheftRandomMissionManager instance;

	public List<string> templateList;
	public string shortObjective;
	public string fullBriefing;

	public int resultStealthScore;
	public int resultTimeScore;
	public int resultDifficultyScore;
	public int resultSubScore;
	public int resultTries;
	public int resultRetryPenalty;
	public int resultFinalScore;

	public void GenerateMission(int diff) {
		throw new System.NotImplementedException();
	}

	public int GetNrOfCheckpoint(bool remaining) {
		throw new System.NotImplementedException();
	}
}
