/*
 * Test hooks that end the running mission as a success or a failure through GameProgress, then
 * load the matching results scene after a short delay.
 */
using UnityEngine;
using System.Collections;

public class TestMission : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnComplete() {
        int campaign = 0;
        int mission = 0;
        if (GameProgress.HasMissionInProgress(out campaign, out mission)) {
            // A random score from 0 to 100 is truncated to an int, so 73.9 becomes 73.
            float s = UnityEngine.Random.Range(0.0f, 100.0f);
            GameProgress.CompleteMission((int)s);
        }
        else {
            Debug.LogError("NO RUNNING MISSION!");
        }

        //continue to the results view
        LoadLevel("levelcomplete");
	}

    /// <summary>
    /// The scene loads 0.2 seconds later, and it loads even when no mission was running.
    /// </summary>
    void LoadLevel(string levelName) {
        StartCoroutine(_LoadLevel(levelName));
    }

    IEnumerator _LoadLevel(string name) {
        yield return new WaitForSeconds(0.2f);
        Application.LoadLevel(name);
    }

    public void OnFail() {
        int campaign = 0;
        int mission = 0;
        if (GameProgress.HasMissionInProgress(out campaign, out mission)) {
            GameProgress.FailMission();
        }
        else {
            Debug.LogError("NO RUNNING MISSION!");
        }

        //continue to the game over view
        LoadLevel("gameover");
    }
}
