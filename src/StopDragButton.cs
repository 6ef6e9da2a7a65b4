using UnityEngine;

// Button that stops the current player's drag.
public class StopDragButton : MonoBehaviour {

	public bool CheckForActive() {
		CharacterControl cc = GameManager.instance.GetCurrentPlayer();
		return cc != null && cc.IsDragging(false);
	}

	// The button's click.
	public void StopDrag() {
		GameManager.instance.GetCurrentPlayer().StopDrag();
	}
}
