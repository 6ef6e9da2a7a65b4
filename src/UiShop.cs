using UnityEngine;

public class UiShop : MonoBehaviour {
	public enum ShopUiTab {
		Default,
		Cash,
		Diamonds,
		Lives,
		SpecialOffers
	};

	public bool showOnStart;
	public GameObject uiRoot;
	public UiShopTabButton tabSpecial;
	public UiShopTabButton tabLives;
	public UiShopTabButton tabCash;
	public UiShopTabButton tabDiamonds;

	// Use this for initialization
	void Start () {
		if (showOnStart) {
			OpenShopUi();
		} else {
			uiRoot.SetActive(false);
		}
	}

	/// <summary>
	/// Escape closes only an open shop; UiShopManager checks IsShopOpen before leaving to the main
	/// menu. It closes after every Update has run, so those checks still see it open.
	/// </summary>
	void LateUpdate() {
		if (Input.GetKeyUp(KeyCode.Escape) && uiRoot.activeSelf) {
			CloseShop();
		}
	}
	
	public bool IsShopOpen() {
		return uiRoot.activeSelf;
	}

	public void OpenShopUi(ShopUiTab tab) {
		Debug.Log ("SHOW SHOP!");

		// Default maps to the special offers tab.
		if (tab==ShopUiTab.SpecialOffers || tab==ShopUiTab.Default) {
			// Activating a tab already deactivates every other tab, so only one stays selected.
			tabSpecial.ActivateTab(true);
		}
		if (tab==ShopUiTab.Cash) {
			tabCash.ActivateTab(true);
		}
		if (tab==ShopUiTab.Lives) {
			tabLives.ActivateTab(true);
		}
		if (tab==ShopUiTab.Diamonds) {
			tabDiamonds.ActivateTab(true);
		}

		uiRoot.SetActive(true);
	}

	public void OpenShopUi() {
		OpenShopUi(ShopUiTab.Default);
	}

	public void CloseShop() {
		tabCash.ActivateTab(false);
		tabDiamonds.ActivateTab(false);
		tabSpecial.ActivateTab(false);
		tabLives.ActivateTab(false);

		uiRoot.SetActive(false);
	}
}
