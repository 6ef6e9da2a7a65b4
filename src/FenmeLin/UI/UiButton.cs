/*
 * Wraps a Unity Button so that clicks and state changes reach the rest of the code through plain
 * C# delegates. Awake finds the GameManager and UiManager and replaces the button's onClick with a
 * fresh event wired to onClickHandler. It also takes the first child Toggle, including inactive
 * ones, as a visual indicator and turns it off. A click becomes OnClick only if there is no
 * GameManager, or if input is not blocked or paused under the two flags. SetInteractable and
 * SetToggle raise OnChangeState only when the value really changes. Start raises OnInitialized and
 * then one OnChangeState, so subscribers added in OnEnable see the initial state.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace FenmeLin.UI{
	[RequireComponent (typeof (Button))]
	public class UiButton : UiElement {

		public System.Action OnChangeState;
		public System.Action OnClick;
		public System.Action OnInitialized;

		public bool disableOnBlockInput = true;
		public bool disableOnPaused = true;

		protected Button _button;
		protected Toggle _toggle;

		private Button.ButtonClickedEvent eventClicked;

		/// <summary>
		/// Kept in step with _button.interactable; Awake forces the button to true so the two agree
		/// from the start.
		/// </summary>
		private bool _interactable = true;//default interactable
		private bool _toggled = false;

		protected GameManager _gm;
		protected UiManager _uimanager;

		void Awake () {
			_gm = FindObjectOfType<GameManager>();
			_uimanager = FindObjectOfType<UiManager>();
			_button = gameObject.GetComponent<Button> ();
			_button.interactable = true;
			eventClicked = new Button.ButtonClickedEvent ();
			// Assigning a new event discards any listeners set in the Inspector, so onClickHandler
			// is the only route from a click to OnClick.
			_button.onClick = eventClicked;
			eventClicked.AddListener (onClickHandler);

			Toggle[] toggles = GetComponentsInChildren<Toggle> (true);
			if (toggles != null && toggles.Length > 0) {
				_toggle = toggles [0];
				_toggle.isOn = false;
			}
		}

		void Start () {
			FireOnInitialized ();
			FireStateChange ();
		}

		public void SetInteractable(bool interactableOn){
			// Compared before assigning, so calling SetInteractable(false) twice raises
			// OnChangeState once, while the Unity button is still written both times.
			bool statusChanged = (_interactable != interactableOn);
			_interactable = interactableOn;
			_button.interactable = _interactable;
			if (statusChanged) {
				FireStateChange ();
			}
		}

		public bool IsInteractable(){
			return _interactable;
		}

		public void SetToggle(bool selected){
			bool statusChanged = (_toggled != selected);
			_toggled = selected;
			// _toggled is tracked even when no child Toggle exists, so IsToggled works without
			// one.
			if (_toggle != null) {
				_toggle.isOn = _toggled;
			}
			if (statusChanged) {
				FireStateChange ();
			}
		}

		public bool IsToggled(){
			return _toggled;
		}

		protected void FireStateChange(){
			if (OnChangeState != null) {
				OnChangeState ();
			}
		}

		protected void FireOnInitialized(){
			if (OnInitialized != null) {
				OnInitialized ();
			}
		}

		protected void FireOnClick(){
			if (OnClick != null) {
				OnClick();
			}
		}

		public void onClickHandler(){
			if (_gm != null) {
				// Blocked input is checked before pause; either one with its flag set swallows the
				// click silently.
				if (disableOnBlockInput && _gm.IsAllGameInputBlocked ()) {
					//do not allow
				} else if (disableOnPaused && _gm.IsPaused ()) {
					//do not allow
				} else {
					FireOnClick();
				}
			} else {
				FireOnClick ();
			}
		}

	}
}
