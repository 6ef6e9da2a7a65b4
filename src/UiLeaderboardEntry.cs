using UnityEngine;
using UnityEngine.UI;

// One leaderboard row.
public class UiLeaderboardEntry : MonoBehaviour {

	public Text txtPlayerName;
	public Text txtRank;
	public Text txtScore;
	public bool isPlayer;
	public Color colorPlayer = Color.yellow;

	// isPlayer is set right after the row is cloned, so it is read at Start.
	void Start() {
		if(isPlayer) {
			txtPlayerName.color = colorPlayer;
			txtRank.color = colorPlayer;
			txtScore.color = colorPlayer;
		}
	}
}
