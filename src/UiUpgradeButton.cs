/*
 * Shows one upgrade in one of three states, redrawn every frame: owned, locked by XP, or buyable
 * at its cash price. Buying goes through the good's own CanBuy and Buy.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiUpgradeButton : MonoBehaviour {
	public VirtualGoodData virtualGood;
	
	public Text txtItemName;
	public Text txtPrice;
	public GameObject imageCash;
	public GameObject imageLocked;
	public GameObject imageOwned;
	public Button buttonBuy;
	
	public UiAttributeBar attribUI;
	private LoadoutManager _loadout;
	
	void OnEnable () {
		if (_loadout!=null) {
			// OK
		} else {
			_loadout = GameObject.FindObjectOfType<LoadoutManager>();
		}
	}
	
	void Update () {
		UpdateUI ();
	}
	
	private void UpdateUI() {
		txtItemName.text = virtualGood.itemName.ToUpper();
		// Binds the attribute bar to this upgrade only if nothing else has been assigned to it.
		if (attribUI.vgOverride == null) {
			attribUI.vgOverride = virtualGood;
		}
		
		// Ownership is checked before the XP lock, so an owned upgrade never shows as locked.
		if (virtualGood.GetQuantity()>0) {
			buttonBuy.gameObject.SetActive(false);
			txtPrice.gameObject.SetActive(false);
			imageLocked.SetActive(false);
			imageOwned.SetActive(true);
			imageCash.SetActive(false);
		} else if (virtualGood.IsXpLocked()) {
			// xp locked
			txtItemName.text = "REQUIRES XP: " + virtualGood.required_xp;
			buttonBuy.gameObject.SetActive(false);
			txtPrice.gameObject.SetActive(false);
			imageLocked.SetActive(true);
			imageOwned.SetActive(false);
			imageCash.SetActive(false);
		} else {
			buttonBuy.gameObject.SetActive(true);
			txtPrice.text = "" + virtualGood.priceC1;
			txtPrice.gameObject.SetActive(true);
			imageLocked.SetActive(false);
			imageOwned.SetActive(false);
			imageCash.SetActive(true);
		}
	}
	
	public void OnClickBuy() {
		if (virtualGood.CanBuy(1)) {
			virtualGood.Buy(1);
			UpdateUI();
		} else {
			// Can't afford it: opens the shop on Cash when the upgrade has a cash price, otherwise
			// on Diamonds.
			UiShop uiShop = GameObject.FindObjectOfType<UiShop>();
			if (uiShop!=null) {
				uiShop.OpenShopUi(virtualGood.priceC1 > 0 ? UiShop.ShopUiTab.Cash : UiShop.ShopUiTab.Diamonds);
			}
		}
	}
}
