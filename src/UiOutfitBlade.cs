/*
 * Shows the item the LoadoutManager has in focus: its name and description, then either its
 * fitted-upgrade count when owned or its price and upgrade count when not. OnEnable and OnRefresh
 * read the focus, and Update redraws every frame so purchases show without an explicit refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiOutfitBlade : UiBlade {
	private LoadoutManager _loadout;
	private VirtualGoodData _selected;
	private Economy _eco;
	#region UI references
	public Text txtGadgetName;
	public Text txtDescription;
	public Image imgCash;
	public Text txtPrice;
	public Text txtUpgradesButton;
	public Text txtUpgradesNotPurchased;
	#endregion
	/// <summary>
	/// Looks up LoadoutManager and Economy only on the first enable; later enables reuse the cached
	/// references.
	/// </summary>
	void OnEnable () {
		if (_loadout!=null) {
			//OK
		} else {
			_loadout = GameObject.FindObjectOfType<LoadoutManager>();
		}
		
		if (_eco!=null) {
			//OK
		} else {
			_eco = GameObject.FindObjectOfType<Economy>();
		}
		
		
		_selected = _loadout.GetItemFocus();
		UpdateUI();
	}
	
	void OnDisable() {
	
	}
	
	protected override void OnRefresh () {
		base.OnRefresh ();
		_selected = _loadout.GetItemFocus();
	}
	
	void Update () {
		UpdateUI();
	}
	
	/// <summary>
	/// Counts upgrades with quantity above zero; with three upgrades of which two are owned it
	/// returns 2, shown as UPGRADES 2/3.
	/// </summary>
	private int GetUpgradesFitted() {
		int quantity = 0;
		foreach (VirtualGoodData vg in _selected.upgrades) {
			if (vg.GetQuantity()>0) {
				quantity++;
			}
		}
		return quantity;
	}
	
	private void UpdateUI() {
		if ((_selected!=null)) {
			txtGadgetName.text = _selected.itemName.ToUpper();
			txtDescription.text = _selected.description;
			
			if (_selected.GetQuantity() > 0) {
				// An owned item with no upgrades hides the whole upgrades button through its
				// parent object.
				if (_selected.upgrades.Length==0) {
					txtUpgradesButton.transform.parent.gameObject.SetActive(false);
				} else {
					txtUpgradesButton.transform.parent.gameObject.SetActive(true);
					txtUpgradesButton.text = "UPGRADES " + GetUpgradesFitted() + "/" + _selected.upgrades.Length;
				}
				
				imgCash.gameObject.SetActive(false);
				txtPrice.gameObject.SetActive(false);
				txtUpgradesNotPurchased.gameObject.SetActive(false);
			} else {
				imgCash.gameObject.SetActive(true);
				txtPrice.gameObject.SetActive(true);
				txtUpgradesNotPurchased.gameObject.SetActive(true);
				txtUpgradesNotPurchased.text = "AVAILABLE UPGRADES: " + _selected.upgrades.Length;
				
				// buy settings
				if (_selected.priceC1 > 0) {
					txtPrice.text = "" + _selected.priceC1;
					imgCash.sprite = _eco.spriteCash;
					imgCash.color = _eco.colorCash;
				} else if (_selected.priceC2>0) {
					imgCash.sprite = _eco.spriteDiamonds;
					imgCash.color = _eco.colorDiamonds;
					txtPrice.text = "" + _selected.priceC2;
				}
			}
		}
	}
}
