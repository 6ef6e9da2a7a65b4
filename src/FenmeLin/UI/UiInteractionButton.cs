/*
 * One entry in an interaction menu. Init binds an ObjectInteraction together with its source
 * object and hit position, and copies the label and short message into the UI. InitCancel makes an
 * entry with a label and icon but no interaction. On click, a bound interaction is performed and
 * UiInteractionContext is told through SendMessage; an entry without one clears the UiManager
 * selection instead.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FenmeLin.UI{
	public class UiInteractionButton : UiButton {

		public Text labelUI;
		public Text shortMessageUI;
		public Image iconUI;

		//exclusive for interaction buttons..
		private ObjectInteraction attachedInteraction;
		private GameObject source;

		private string label;
		private string shortMessage;
		private Sprite icon;
		private Vector3 hitPos = Vector3.zero;

		public void onClickAction(){
			if (attachedInteraction) {
				attachedInteraction.Interact (source, hitPos);
				// SendMessage calls OnClickListItem by name on the components of the first
				// UiInteractionContext found in the scene.
				FindObjectOfType<UiInteractionContext>().SendMessage ("OnClickListItem");
			} else {
				FindObjectOfType<UiManager>().SelectObject(null);
			}
		}

		void OnEnable () {
			OnClick += onClickAction;
		}

		void OnDisable () {
			OnClick -= onClickAction;
		}

		public void Init (ObjectInteraction oi, GameObject src,Vector3 hit) {
			attachedInteraction = oi;
			source = src;
			hitPos = hit;
			label = oi.label;
			shortMessage = oi.shortMessage;
			UpdateUI ();
		}
			
		private void UpdateUI(){
			if (labelUI) {
				labelUI.text = label;
			}
			if (shortMessageUI) {
				shortMessageUI.text = shortMessage;
			}
			if (iconUI) {
				iconUI.sprite = icon;
			}
		}


		public void InitCancel (string lbl,Sprite ico) {
			attachedInteraction = null;
			source = null;
			hitPos = Vector3.zero;
			label = lbl;
			icon = ico;
			shortMessage = string.Empty;
			UpdateUI ();
		}

		public bool HasInteraction () {
			return attachedInteraction != null;
		}

		public ObjectInteraction GetInteraction () {
			return attachedInteraction;
		}

	}
}
