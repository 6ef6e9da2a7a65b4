/*
 * Configurable list button that is either static or built for one item of the current player. Init
 * attaches the optional CharacterItem, runs the onCreated behavior tree and fills the UI. OnEnable
 * hooks onClickAction to UiButton's OnClick and onChangeStateEvent to OnChangeState. A click runs
 * the built-in item or static logic, then the onClick tree with player and selection data; a state
 * change runs the onChangeState tree. Update polls the GameManager's current player every frame to
 * keep the label, ammo, toggle and visibility current, so those paths assume a current player
 * exists.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using HeavyDutyInspector;
using BehaviorDesigner.Runtime;

namespace FenmeLin.UI{
	public class UiCustomButton : UiButton {

		public enum LogicHandlingItem {
			None,
			useItem,
			selectHolsterWeapon
		}

		public enum LogicHandlingStatic {
			None,
			automaticToggle,
			dropDragBody,
			toggleStance
		}

		public enum CreationType {
			StaticButton,
			ItemsCurrentPlayer
		}

		[Header("Creation")]
		public CreationType creationType;
		[HideConditional("creationType", (int)CreationType.ItemsCurrentPlayer)]
		public string filterId;
		[HideConditional("creationType", (int)CreationType.ItemsCurrentPlayer)]
		public string filterGroup;

		[Header("Logic & Behaviors")]
		[HideConditional("creationType", (int)CreationType.ItemsCurrentPlayer)]
		public LogicHandlingItem builtInLogicItem;
		[HideConditional("creationType", (int)CreationType.StaticButton)]
		public LogicHandlingStatic builtInLogic;
		[HideConditional("creationType", (int)CreationType.StaticButton)]
		public BehaviorTree onCreated;
		public BehaviorTree onClick;
		public BehaviorTree onChangeState;

		[HideConditional("creationType", (int)CreationType.ItemsCurrentPlayer)]
		[Header("Binding")]
		public Image iconUI;
		[HideConditional("creationType", (int)CreationType.ItemsCurrentPlayer)]
		public Text labelUI;
		[HideConditional("creationType", (int)CreationType.ItemsCurrentPlayer)]
		public Text ammoAmount;
		[HideConditional("creationType", (int)CreationType.ItemsCurrentPlayer)]
		public Text ammoPacksAmount;

		/// <summary>
		/// Starts false; only SetVisible changes it, together with the scale.
		/// </summary>
		private bool _visible;

		private CharacterItem attachedItem;
		private GameObject owner;
		private string label;
		private Sprite icon;

		/// <summary>
		/// Static buttons pass no item. onCreated runs with playerAndSelectionInfo false, so it
		/// gets only the button, toggle, interactable and optional item variables.
		/// </summary>
		public void Init(CharacterItem ci = null){
			attachedItem = ci;
			StartBehavior (onCreated, false);
			UpdateUI ();
		}

		void OnEnable () {
			// Pairs with OnDisable so that re-enabling the object does not subscribe the handlers
			// twice.
			OnClick += onClickAction;
			OnChangeState += onChangeStateEvent;
		}

		void OnDisable () {
			OnClick -= onClickAction;
			OnChangeState -= onChangeStateEvent;
		}

		void UpdateUI(){
			if (attachedItem) {
				if (labelUI) {
					labelUI.text = attachedItem.label;
				}
				if (iconUI) {
					iconUI.sprite = attachedItem.icon;
				}
				if (ammoAmount) {
					// Concatenating with an empty string turns the remaining ammo count into text.
					ammoAmount.text = ""+attachedItem.GetWeaponRemainingAmmo ();
				}
				//state toggle update
				if (attachedItem && builtInLogicItem == LogicHandlingItem.selectHolsterWeapon && attachedItem != null) {
					// Polled every frame, but SetToggle raises a state change only when the
					// selection flips, so onChangeState does not run every frame.
					SetToggle(_gm.GetCurrentPlayer ().IsWeaponSelected (attachedItem.id));
				}
			} else if(builtInLogic == LogicHandlingStatic.dropDragBody){
				// Buttons without an item that use dropDragBody are shown only while the player is
				// dragging.
				SetVisible (_gm.GetCurrentPlayer().IsDragging (false));
			} 
		}

		void Update () {
			UpdateUI ();

			// Keeps the toggle matched to the crouch state even when the stance changes somewhere
			// other than this button.
			if (builtInLogic == LogicHandlingStatic.toggleStance) {
				SetToggle (_gm.GetCurrentPlayer ().IsCrouched ());
			}
		}

		public bool HasItem () {
			return attachedItem != null;
		}

		public CharacterItem GetItem () {
			return attachedItem;
		}

		/// <summary>
		/// Writes "m."-prefixed variables into the tree and then enables it; a null tree is
		/// ignored. Item variables are set only when an item is attached, and player, selection and
		/// hit position only when the flag is set.
		/// </summary>
		void StartBehavior(BehaviorTree bt, bool playerAndSelectionInfo){
			if (bt == null) {
				return;
			}
			BTUtil.SetGameObject (bt, "m.button", gameObject);
			BTUtil.SetBool (bt, "m.toggled", IsToggled());
			BTUtil.SetBool (bt, "m.interactable", IsInteractable());
			if (attachedItem) {//optional
				BTUtil.SetGameObject (bt, "m.item", attachedItem.gameObject);
				BTUtil.SetString (bt, "m.itemid", attachedItem.id);
			}
			if (playerAndSelectionInfo) {
				CharacterControl cc = _gm.GetCurrentPlayer ();
				if (cc) {
					BTUtil.SetGameObject (bt, "m.player", cc.gameObject);
				}
				BTUtil.SetGameObject (bt, "m.selected", _uimanager.GetSelected ());
				BTUtil.SetVector3 (bt, "m.hitpos", _uimanager.GetSelectedHitpos ());
			}
			bt.EnableBehavior ();
		}

		public void onClickAction(){			
			if (attachedItem) {
				if (builtInLogicItem == LogicHandlingItem.selectHolsterWeapon && attachedItem.IsWeapon()) {
					//handle selectHolster logic
					if (_gm.GetCurrentPlayer ().IsWeaponSelected (attachedItem.id)) {
						_gm.GetCurrentPlayer ().HolsterWeapon (false);
					} else if (_gm.GetCurrentPlayer ().IsWeaponSelected (false)) {
						StartCoroutine (_HolsterSelectWeapon (attachedItem.id));
					} else {
						_gm.GetCurrentPlayer ().SelectWeapon (attachedItem.id);
					}
				} else if (builtInLogicItem == LogicHandlingItem.useItem) {
					attachedItem.UseItem (_uimanager.GetSelected (), _uimanager.GetSelectedHitpos ());
				}
			} else if(builtInLogic == LogicHandlingStatic.toggleStance){
				CharacterControl cc = _gm.GetCurrentPlayer ();
				if (cc.IsCrouched ()) {
					cc.SetStance (CharacterControl.CharacterStance.Normal);
				} else {
					cc.SetStance (CharacterControl.CharacterStance.Crouch);
				}
			} else if(builtInLogic == LogicHandlingStatic.automaticToggle){
				SetToggle (!IsToggled ());
			} else if(builtInLogic == LogicHandlingStatic.dropDragBody){
				if (_gm.GetCurrentPlayer ().IsDragging (true)) {
					_gm.GetCurrentPlayer ().StopDrag ();
				}
			}
			//begin
			StartBehavior (onClick, true);
		}

		public void SetVisible(bool showOn){
			bool statusChanged = (_visible != showOn);
			_visible = showOn;
			// Hidden through zero scale rather than deactivation, so Update keeps running and can
			// show the button again.
			transform.localScale = showOn ? Vector3.one : Vector3.zero;
			if (statusChanged) {
				FireStateChange ();
			}
		}

		public bool IsVisible(){
			return _visible;
		}

		public void onChangeStateEvent () {
			//begin
			StartBehavior (onChangeState, true);
		}

		/// <summary>
		/// Waits frame by frame until the current weapon is no longer selected, selects the new
		/// one, then waits one more frame.
		/// </summary>
		IEnumerator _HolsterSelectWeapon (string idWeapon) {
			if (_gm.GetCurrentPlayer ().IsWeaponSelected (false)) {//if has a weapon being used
				_gm.GetCurrentPlayer ().HolsterWeapon (false);
				while (_gm.GetCurrentPlayer ().IsWeaponSelected (false)) {
					yield return new WaitForEndOfFrame ();
				}
			}
			_gm.GetCurrentPlayer ().SelectWeapon (idWeapon);
			yield return new WaitForEndOfFrame ();
		}

	}
}
