using UnityEngine;

// A button of InteractionsUIHandler.
public class InteractionButtonUI : MonoBehaviour {

	public void SetInteraction(ObjectInteraction oi, GameObject source, Vector3 pos) {
		throw new System.NotImplementedException();
	}

	public void SetCancelInteraction(ObjectInteraction oi) {
		throw new System.NotImplementedException();
	}

	public void SetCancelUI() {
		throw new System.NotImplementedException();
	}

	public void DoInteraction() {
		throw new System.NotImplementedException();
	}
}
