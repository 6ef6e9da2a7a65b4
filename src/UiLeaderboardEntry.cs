using UnityEngine;
using UnityEngine.UI;

// One leaderboard row.
public class UiLeaderboardEntry : MonoBehaviour {

	public Text txtPlayerName;
	public Text txtRank;
	public Text txtScore;
	public bool isPlayer;
}
