/*
 * Tracks one selected object and rebuilds its interaction lists on every selection. It also shows
 * a timed message, runs a skip button that swaps behaviour trees, and toggles the game over panel.
 * SelectObject passes the object through CharacterUtil and sends _OnDeselectUI and _OnSelectUI
 * only when the selection changes. It then fills InteractionsUIHandler and UiInteractionContext,
 * each of which may be absent. Interactions are checked for GameManager's current player, so a
 * player must exist whenever something is selected.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using BehaviorDesigner.Runtime;
using FenmeLin.UI;

// In-level UI: object selection with its interactions, messages, skip and game over.
public class UiManager : MonoBehaviour {

	public GameObject messageUI;
	public Text messageText;
	public Image messageIcon;
	public GameObject skipUI;
	public GameObject gameOverUI;

	private GameManager _gm;
	private InteractionsUIHandler _interactionsUI;
	private UiInteractionContext _contextUI;
	private GameObject _selected;
	private Vector3 _selectedHitpos;
	private bool _showingMessage;
	private Coroutine _hideMessage;
	private GameObject _disableOnSkip;
	private GameObject _enableOnSkip;

	void Awake() {
		_gm = FindObjectOfType<GameManager>();
		_interactionsUI = FindObjectOfType<InteractionsUIHandler>();
		_contextUI = FindObjectOfType<UiInteractionContext>();
	}

	/// <summary>
	/// Uses the object's own position as the hit point; null clears the selection and returns
	/// false.
	/// </summary>
	public bool SelectObject(GameObject go) {
		go = CharacterUtil.GetNormalizedObject(go);
		return SelectObject(go, go != null ? go.transform.position : Vector3.zero);
	}

	public bool SelectObject(GameObject go, Vector3 hitPos) {
		go = CharacterUtil.GetNormalizedObject(go);
		// Reselecting the same object sends no messages but still stores the new hit point and
		// rebuilds the lists.
		if (_selected != go) {
			if (_selected) {
				_selected.SendMessage("_OnDeselectUI", SendMessageOptions.DontRequireReceiver);
			}
			_selected = go;
			if (_selected) {
				_selected.SendMessage("_OnSelectUI", SendMessageOptions.DontRequireReceiver);
			}
		}
		_selectedHitpos = hitPos;
		ShowInteractions();
		return _selected != null;
	}

	// Lists the selected object's interactions for the current player: a cancel button for a busy
	// one, the available and disabled ones, then a closing cancel button.
	void ShowInteractions() {
		if (_interactionsUI) {
			_interactionsUI.ClearUI();
		}
		if (_contextUI) {
			_contextUI.ClearList();
		}
		if (_selected == null) {
			return;
		}
		GameObject source = _gm.GetCurrentPlayer().gameObject;
		int count = 0;
		foreach (ObjectInteraction oi in _selected.GetComponents<ObjectInteraction>()) {
			// A busy interaction is not checked again: only the button list gets a cancel for it,
			// and the context list shows nothing.
			if (oi.IsBusy()) {
				if (_interactionsUI) {
					_interactionsUI.AddInteractionCancel(oi);
				}
				count++;
				continue;
			}
			ObjectInteraction.AvailabilityState state = oi.CheckAvailibility(source, _selectedHitpos);
			// AvailableDisabled entries stay in the lists, and the context list marks them as
			// unavailable.
			if (state == ObjectInteraction.AvailabilityState.NotAvailable) {
				continue;
			}
			if (_interactionsUI) {
				_interactionsUI.AddInteractionItem(oi, source, _selectedHitpos);
			}
			if (_contextUI) {
				_contextUI.AddInteraction(oi, source, _selectedHitpos, state == ObjectInteraction.AvailabilityState.Available);
			}
			count++;
		}
		// Example: one busy and one unavailable interaction give a cancel for the busy one, then
		// the closing cancel; when nothing is listed, no cancel is added.
		if (count > 0) {
			if (_interactionsUI) {
				_interactionsUI.AddCancelUI();
			}
			if (_contextUI) {
				_contextUI.AddCancel();
			}
		}
	}

	public GameObject GetSelected() {
		return _selected;
	}

	public Vector3 GetSelectedHitpos() {
		return _selectedHitpos;
	}

	// A message shown for 0 seconds or less stays until the next one.
	public void ShowMessage(Sprite icon, string text, float seconds) {
		// Stopping the earlier hide keeps its timer from closing this message early.
		if (_hideMessage != null) {
			StopCoroutine(_hideMessage);
			_hideMessage = null;
		}
		if (messageText) {
			messageText.text = text;
		}
		if (messageIcon) {
			messageIcon.sprite = icon;
			messageIcon.enabled = icon != null;
		}
		if (messageUI) {
			messageUI.SetActive(true);
		}
		_showingMessage = true;
		// With no timer, _showingMessage stays true until a later timed message runs out.
		if (seconds > 0) {
			_hideMessage = StartCoroutine(HideMessage(seconds));
		}
	}

	public void ShowMessage(string text, float seconds) {
		ShowMessage(null, text, seconds);
	}

	IEnumerator HideMessage(float seconds) {
		yield return new WaitForSeconds(seconds);
		_showingMessage = false;
		_hideMessage = null;
		if (messageUI) {
			messageUI.SetActive(false);
		}
	}

	public bool IsShowingMessage() {
		return _showingMessage;
	}

	public void ShowSkipUI(bool show, GameObject disableOnSkip, GameObject enableOnSkip) {
		// The pair is stored even when the button is hidden, so a later OnClickSkip uses the last
		// pair given.
		_disableOnSkip = disableOnSkip;
		_enableOnSkip = enableOnSkip;
		if (skipUI) {
			skipUI.SetActive(show);
		}
	}

	// The skip button's click: stops the first object's trees and starts the second's.
	public void OnClickSkip() {
		if (skipUI) {
			skipUI.SetActive(false);
		}
		if (_disableOnSkip) {
			foreach (BehaviorTree bt in _disableOnSkip.GetComponents<BehaviorTree>()) {
				bt.DisableBehavior();
			}
		}
		if (_enableOnSkip) {
			foreach (BehaviorTree bt in _enableOnSkip.GetComponents<BehaviorTree>()) {
				bt.EnableBehavior();
			}
		}
	}

	public void ShowGameOverUI(bool show) {
		if (gameOverUI) {
			gameOverUI.SetActive(show);
		}
	}
}
