using UnityEngine;
using UnityEngine.UI;

namespace FenmeLin.UI{
	/// <summary>
	/// Pooled list: clearing only deactivates children, and GetListItem reuses them by index before
	/// cloning more.
	/// </summary>
	public class UiDynamicList : UiElement {

		//Content area 
		public Transform contentSection;

		// Use this for initialization
		void Awake () {
			// Runs in Awake so the pool starts empty before subclasses set up in OnInit.
			ClearList ();
			OnInit ();
		}

		protected virtual void OnInit(){
		}

		protected virtual void OnClearList(){
			for(int i=0; i < contentSection.childCount;i++){
				DeactivateItem (contentSection.GetChild (i).gameObject);
			}
		}

		protected virtual void OnActivateItem(GameObject item){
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
				Transform t = Instantiate (contentSection.GetChild(0));
				t.SetParent (contentSection);
				ActivateItem (t.gameObject);
				return t.gameObject;
			} else {
				// Reusing by index keeps earlier children and their state; callers must refresh
				// their content.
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
	}
}
