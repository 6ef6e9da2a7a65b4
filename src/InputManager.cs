using UnityEngine;

// The game's pointer input: taps select objects, double taps interact, other taps move the player.
public class InputManager : MonoBehaviour {

	public float doubleTapTime = 0.3f;

	void _ClearSelection() {
		throw new System.NotImplementedException();
	}
}
