/*
 * Applies a shop offer when clicked: cash and diamond grants are added directly, and a lives grant
 * is paid for in diamonds.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiShopOffer : MonoBehaviour {
	public int earnCash;
	public int earnDiamonds;
	public int earnLives;
	public int priceDiamonds;
	public string priceIAP;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnClick() {
		if (earnCash>0) {
			Economy.AddCash(earnCash);
			GameObject.FindObjectOfType<UiShop>().CloseShop();
		}
		if (earnDiamonds>0) {
			Economy.AddDiamonds(earnDiamonds);
			GameObject.FindObjectOfType<UiShop>().CloseShop();
		}
		
		if (earnLives>0) {
			// show diamonds needed
			if (priceDiamonds>Economy.GetDiamonds()) {
				GameObject.FindObjectOfType<UiShop>().CloseShop();
				GameObject.FindObjectOfType<UiShop>().OpenShopUi(UiShop.ShopUiTab.Diamonds);
			} else {
				Economy.AddLives(earnLives);
				Economy.SpendDiamonds(priceDiamonds);
				GameObject.FindObjectOfType<UiShop>().CloseShop();
			}
		}
	}
}
