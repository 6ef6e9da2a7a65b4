/*
 * Lowers the stealth score by 20 on an alarm or 5 otherwise by default, stopping at zero.
 */
using UnityEngine;

// The level's stealth score.
public class GameProgressBridge : MonoBehaviour {

	public int stealthScore;
	public int alarmPenalty = 20;
	public int suspicionPenalty = 5;

	public void StealthScoreHit(bool alarm) {
		stealthScore = Mathf.Max(0, stealthScore - (alarm ? alarmPenalty : suspicionPenalty));
	}
}
