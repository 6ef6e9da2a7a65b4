using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// The daily random theft mission: generation, checkpoints and results.
public class TheftRandomMissionManager : MonoBehaviour {

	public static TheftRandomMissionManager instance;

	// Built in code by UiStartRandomMission, so these defaults are the mission data.
	public List<string> theftLevels = new List<string> { "museum" };
	// Ordered by value: the difficulty picks the loot, higher difficulties the later ones.
	public List<string> lootList = new List<string> { "Painting", "Vase", "Statue", "Jewels", "Diamond" };
	public int maxCheckpoints = 3;
	public int diffPerLostCheckpoint = 3;
	public int stealthFactor = 10;
	public int timeBonus = 600;
	public int diffFactor = 100;
	public int retryPenalty = 250;
	public float gameOverDelay = 2f;
	public string resultLevelName = "random_missioncomplete";

	public List<string> templateList = new List<string>();
	public string shortObjective;
	public string fullBriefing;

	public int resultStealthScore;
	public int resultTimeScore;
	public int resultDifficultyScore;
	public int resultSubScore;
	public int resultTries;
	public int resultRetryPenalty;
	public int resultFinalScore;

	private int _diff;
	private int _checkpoints;
	private string _loot;
	private float _levelStartTime;

	void Awake() {
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy() {
		if(instance == this) {
			instance = null;
		}
	}

	public void GenerateMission(int diff) {
		_diff = diff;
		templateList.Clear();
		templateList.Add(theftLevels[Random.Range(0, theftLevels.Count)]);
		_loot = lootList[Mathf.Clamp(diff - 1, 0, lootList.Count - 1)];
		// Every few difficulty steps cost a checkpoint: 1-3 give 3, 4-6 give 2, 7-9 give 1, then none.
		_checkpoints = Mathf.Max(0, maxCheckpoints - (diff - 1) / diffPerLostCheckpoint);
		resultTries = 1;
		// A fresh mission keeps nothing from an earlier checkpoint restart.
		InitScenePersistence.ClearPersistLevel();

		shortObjective = "Steal the " + _loot.ToUpper() + " and escape";
		fullBriefing = "Tonight's target is the " + _loot.ToUpper() + ", hidden somewhere in the " + templateList[0].ToUpper()
			+ ". Get in through the marked door, find it and leave through any exit. Difficulty " + diff + ", "
			+ _checkpoints + " checkpoint" + (_checkpoints == 1 ? "" : "s") + ".";
	}

	public int GetNrOfCheckpoint(bool remaining) {
		return remaining ? _checkpoints - (resultTries - 1) : _checkpoints;
	}

	void OnLevelWasLoaded(int level) {
		// Only the live mission stays: GameManager hands any level's end to an existing instance.
		if(Application.loadedLevelName == resultLevelName) {
			return;
		}
		if(Application.loadedLevelName != templateList[0]) {
			Destroy(gameObject);
			return;
		}
		_levelStartTime = Time.time;

		RandomItemPlaceholder.InitPlaceholders();
		GameObject item = GameObject.Find(_loot);
		if(item) {
			RandomItemPlaceholder.GetRandomPlaceholder().AssignPlaceholder(item);
		} else {
			// Nothing to place in this level: the backup spot stays off too.
			RandomItemPlaceholder.DiscardPlaceholders();
		}

		RandomDoor[] doors = FindObjectsOfType<RandomDoor>();
		int start = Random.Range(0, doors.Length);
		for(int i = 0; i < doors.Length; i++) {
			if(i == start) {
				doors[i].SetPlayerStart();
			} else {
				doors[i].SetPlayerExit();
			}
		}
	}

	// GameManager's game over in a theft level: one more try from the checkpoint while any remain.
	public void OnGameOver() {
		if(GetNrOfCheckpoint(true) > 0) {
			InitScenePersistence.PersistForRandomRestart();
			resultTries++;
			StartCoroutine(_LoadLevel(templateList[0]));
		} else {
			// Failed: random.incomplete stays set, so the next daily is one step easier.
			StartCoroutine(_LoadLevel("main"));
		}
	}

	// GameManager's level complete in a theft level: the score breakdown, then the result screen.
	public void OnLevelComplete() {
		float seconds = Time.time - _levelStartTime;
		resultStealthScore = FindObjectOfType<GameProgressBridge>().stealthScore * stealthFactor;
		// One point for every second under timeBonus.
		resultTimeScore = Mathf.Max(0, timeBonus - (int)seconds);
		resultDifficultyScore = _diff * diffFactor;
		resultSubScore = resultStealthScore + resultTimeScore + resultDifficultyScore;
		resultRetryPenalty = Mathf.Min(resultSubScore, (resultTries - 1) * retryPenalty);
		resultFinalScore = resultSubScore - resultRetryPenalty;
		Application.LoadLevel(resultLevelName);
	}

	IEnumerator _LoadLevel(string levelName) {
		yield return new WaitForSeconds(gameOverDelay);
		Application.LoadLevel(levelName);
	}
}
