/*
 * Shows one interaction as a button in one of three modes: the interaction itself, a cancel for a
 * running interaction, or a plain cancel. A click re-checks availability for the stored source and
 * position before running, so a change since the list was drawn is caught. Cancel modes stop the
 * interaction when there is one, and every click that acts clears the selection.
 */
using UnityEngine;
using UnityEngine.UI;

// A button of InteractionsUIHandler.
public class InteractionButtonUI : MonoBehaviour {

	public Text labelText;
	public Text messageText;
	public string cancelLabel = "CANCEL";

	private ObjectInteraction _oi;
	private GameObject _source;
	private Vector3 _pos;
	private bool _cancel;

	public void SetInteraction(ObjectInteraction oi, GameObject source, Vector3 pos) {
		_oi = oi;
		_source = source;
		_pos = pos;
		_cancel = false;
		// An AvailableDisabled interaction still gets a button, shown as not interactable with its
		// short message.
		bool available = oi.CheckAvailibility(source, pos) == ObjectInteraction.AvailabilityState.Available;
		Show(oi.label, oi.shortMessage, available);
	}

	public void SetCancelInteraction(ObjectInteraction oi) {
		_oi = oi;
		_cancel = true;
		Show(cancelLabel, oi.label, true);
	}

	public void SetCancelUI() {
		_oi = null;
		_cancel = true;
		Show(cancelLabel, string.Empty, true);
	}

	void Show(string label, string message, bool interactable) {
		Button b = GetComponent<Button>();
		if (b) {
			b.interactable = interactable;
		}
		if (labelText) {
			labelText.text = label;
		}
		if (messageText) {
			messageText.text = message;
		}
	}

	// A disabled interaction does nothing; the others close the selection.
	public void DoInteraction() {
		if (_cancel) {
			if (_oi) {
				_oi.StopInteraction();
			}
		} else if (_oi.CheckAvailibility(_source, _pos) == ObjectInteraction.AvailabilityState.Available) {
			_oi.Interact(_source, _pos);
		} else {
			return;
		}
		FindObjectOfType<UiManager>().SelectObject(null);
	}
}
