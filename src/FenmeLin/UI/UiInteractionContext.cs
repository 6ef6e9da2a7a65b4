using UnityEngine;

namespace FenmeLin.UI{
	// Context list of interaction buttons for the selected object.
	public class UiInteractionContext : UiDynamicList {

		public string cancelLabel = "CANCEL";
		public Sprite cancelIcon;

		private int _count;

		public void AddInteraction (ObjectInteraction oi, GameObject source, Vector3 hitPos, bool interactable) {
			UiInteractionButton b = GetListItem (_count++).GetComponent<UiInteractionButton> ();
			b.Init (oi, source, hitPos);
			b.SetInteractable (interactable);
		}

		public void AddCancel () {
			UiInteractionButton b = GetListItem (_count++).GetComponent<UiInteractionButton> ();
			b.InitCancel (cancelLabel, cancelIcon);
			b.SetInteractable (true);
		}

		protected override void OnClearList () {
			base.OnClearList ();
			_count = 0;
		}

		// A pressed row closes the list along with the selection.
		public void OnClickListItem () {
			FindObjectOfType<UiManager> ().SelectObject (null);
		}
	}
}
