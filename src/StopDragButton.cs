using UnityEngine;

// Button that stops the current player's drag.
public class StopDragButton : MonoBehaviour {

	public bool CheckForActive() {
		throw new System.NotImplementedException();
	}
}
