/*
 * Base component for the UI classes; holds only a public uiId string.
 */
using UnityEngine;

namespace FenmeLin.UI{

	public class UiElement : MonoBehaviour {
		public string uiId;
	}
}
