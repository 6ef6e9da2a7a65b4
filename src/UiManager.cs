using UnityEngine;

// In-level UI: object selection with its interactions, messages, skip and game over.
public class UiManager : MonoBehaviour {

	public bool SelectObject(GameObject go) {
		throw new System.NotImplementedException();
	}

	public GameObject GetSelected() {
		throw new System.NotImplementedException();
	}

	public Vector3 GetSelectedHitpos() {
		throw new System.NotImplementedException();
	}

	public void ShowMessage(Sprite icon, string text, float seconds) {
		throw new System.NotImplementedException();
	}

	public void ShowMessage(string text, float seconds) {
		throw new System.NotImplementedException();
	}

	public bool IsShowingMessage() {
		throw new System.NotImplementedException();
	}

	public void ShowSkipUI(bool show, GameObject disableOnSkip, GameObject enableOnSkip) {
		throw new System.NotImplementedException();
	}

	public void ShowGameOverUI(bool show) {
		throw new System.NotImplementedException();
	}
}
