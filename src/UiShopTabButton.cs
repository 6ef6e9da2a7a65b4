/*
 * Keeps at most one shop tab selected: activating a tab deactivates every other, swapping button
 * colour, outline and content visibility.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiShopTabButton : MonoBehaviour {
	public Image imgOutline;
	public Color selectedColor;
	public GameObject rootContent;
	
	private bool _initDone;
	public Color _normalColor;

	/// <summary>
	/// Runs lazily on the first ActivateTab, before any colour change, so the captured colour is
	/// the unselected one and replaces the Inspector value.
	/// </summary>
	private void Init() {
		_normalColor = GetComponent<Image>().color;
		_initDone = true;
	}
	
	public void ActivateTab(bool act) {
		if (!_initDone) {
			Init();
		}

		if (act) {
			UiShopTabButton[] tabs = Object.FindObjectsOfType<UiShopTabButton>();
			foreach (UiShopTabButton tab in tabs) {
				if (tab!=this) {
					tab.ActivateTab(false);
				}
			}
			GetComponent<Image>().color = selectedColor;
			imgOutline.gameObject.SetActive(false);
			if (rootContent) {
				rootContent.SetActive(true);
			}
		} else {
			GetComponent<Image>().color = _normalColor;
			imgOutline.gameObject.SetActive(true);
			if (rootContent) {
				rootContent.SetActive(false);
			}
		}
	}
	
	public void OnClick() {
		ActivateTab(true);
	}
}
