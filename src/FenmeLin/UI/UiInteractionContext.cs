using UnityEngine;

namespace FenmeLin.UI{
	// Context list of interaction buttons for the selected object.
	public class UiInteractionContext : UiDynamicList {

		public void OnClickListItem () {
			throw new System.NotImplementedException();
		}
	}
}
