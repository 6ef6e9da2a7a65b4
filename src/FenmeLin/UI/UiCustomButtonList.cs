using UnityEngine;
using System.Collections.Generic;

namespace FenmeLin.UI{
	/// <summary>
	/// Rebuilds its buttons from the children of templateRoot whenever the current player or that
	/// player's item count changes.
	/// </summary>
	public class UiCustomButtonList : UiElement {

		//Template root to setup childs that will be created via code
		public Transform templateRoot;
		//Content area 
		public Transform contentSection;

		private UiManager _uimanager;
		private GameManager _gm;
		private CharacterControl trackedPlayer;

		void OnDestroy(){
			// Unsubscribes from the GameManager and the tracked player so neither calls into a
			// destroyed list.
			_gm.OnChangePlayer -= onChangePlayer;
			if (trackedPlayer) {
				trackedPlayer.OnChangeItemCount -= onPlayerItemCountChange;
			}
		}

		void onChangePlayer(CharacterControl cc){
			// Moves the item-count subscription to the new player so the list follows only that
			// player.
			if (trackedPlayer) {
				trackedPlayer.OnChangeItemCount -= onPlayerItemCountChange;
			}
			trackedPlayer = cc;
			if (trackedPlayer) {
				trackedPlayer.OnChangeItemCount += onPlayerItemCountChange;
			}
			ClearList ();
			PopulateInventoryList ();
		}

		void onPlayerItemCountChange(){
			ClearList ();
			PopulateInventoryList ();
		}

		// Use this for initialization
		void Start () {
			_uimanager = FindObjectOfType<UiManager>();
			_gm = FindObjectOfType<GameManager>();
			// Templates are hidden so only the clones in contentSection show.
			templateRoot.gameObject.SetActive (false);
			ClearList ();
			onChangePlayer (_gm.GetCurrentPlayer());
			_gm.OnChangePlayer += onChangePlayer;
		}

		/// <summary>
		/// Destroy is deferred to the end of frame, so the old children still count during the
		/// repopulation that follows.
		/// </summary>
		protected virtual void OnClearList(){
			for(int i=0; i<contentSection.childCount;i++){
				Destroy (contentSection.GetChild (i).gameObject);
			}
		}

		protected virtual void OnActivateItem(GameObject item){
			item.transform.localScale = Vector3.one;
			item.SetActive (true);
		}

		protected virtual void OnDeactivateItem(GameObject item){
			item.SetActive (false);
		}

		public void ActivateItem(GameObject go){
			OnActivateItem (go);
		}

		public void DeactivateItem (GameObject go) {
			OnDeactivateItem (go);
		}

		/// <summary>
		/// Get the total number of items in this list. Might not be the same as active items.
		/// </summary>
		/// <returns>The list count.</returns>
		public int GetListCount () {
			return contentSection.childCount;
		}

		/// <summary>
		/// Gets the count of currently active items.
		/// </summary>
		/// <returns>The active item count.</returns>
		public int GetActiveItemCount () {
			int activeItems = 0;
			for (int i = 0; i < contentSection.childCount; i++) {
				if (contentSection.GetChild (i).gameObject.activeSelf) {
					activeItems++;
				}
			}
			return activeItems;
		}

		/// <summary>
		/// Gets an avaliable item from the list.   //If no avaliable item then createupdate a new one.. Otherwise if has avaliable item updateresand reactivate.
		/// </summary>
		/// <returns>The list item.</returns>
		/// <param name="index">Index.</param>
		public GameObject GetListItem (int index) {

			if (index >= contentSection.childCount) {
				//create new
				Transform t = Instantiate (contentSection.GetChild (0));
				t.SetParent (contentSection);
				ActivateItem (t.gameObject);
				return t.gameObject;
			} else {
				ActivateItem (contentSection.GetChild (index).gameObject);
				return contentSection.GetChild (index).gameObject;
			}
		}


		/// <summary>
		/// Clears the list.
		/// </summary>
		public void ClearList () {
			OnClearList ();
		}

		// ------

		private void PopulateInventoryList () {
			for (int i = 0; i < templateRoot.childCount; i++) {
				CreateFromTemplate (templateRoot.GetChild (i));
			}
		}

		//Instantiation
		private void CreateFromTemplate(Transform template) {
			UiCustomButton templateButton = template.gameObject.GetComponent<UiCustomButton> ();
			if (templateButton) {
				//if is items creation type
				if(templateButton.creationType == UiCustomButton.CreationType.ItemsCurrentPlayer){
					CharacterControl cc = _gm.GetCurrentPlayer ();
					if (cc) {
						string id = templateButton.filterId;
						string group = templateButton.filterGroup;
						List<CharacterItem> items = new List<CharacterItem>();
						if (!string.IsNullOrEmpty (id)) {
							CharacterItem ci = cc.GetItem (id);
							if (ci) {
								items.Add (ci);
							}
						} else {
							// With an id filter only that one item is listed and the group filter
							// is ignored.
							items = cc.GetItems (group);
						}
						//create based on items
						foreach (CharacterItem ci in items) {
							Transform t = Instantiate (template);
							t.SetParent (contentSection);
							UiCustomButton button = t.gameObject.GetComponent<UiCustomButton> ();
							// Each clone is bound to one item, giving one button per matching
							// player item.
							button.Init (ci);
							ActivateItem (t.gameObject);
						}
					}
				} else { //if is a static except player items
					Transform t = Instantiate (template);
					t.SetParent (contentSection);
					UiCustomButton button = t.gameObject.GetComponent<UiCustomButton> ();
					button.Init ();
					ActivateItem (t.gameObject);
				}
			} else {
				//common template
				Transform t = Instantiate (template);
				t.SetParent (contentSection);
				ActivateItem (t.gameObject);
			}
		}

	}
}
