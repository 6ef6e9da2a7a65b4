/*
 * A top-level tab that hides all blades, clears the loadout focus, opens its start blade and
 * highlights itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiTabButton : MonoBehaviour {
	public UiBlade startBlade;
	public Text txtLabel;
	public Color colorBgSelected;
	
	private LoadoutManager _loadout;
	private UiShopManager _uimanager;
	
	private Color colorNormal;
	
	void Awake() {
		_loadout = GameObject.FindObjectOfType<LoadoutManager>();
		_uimanager = GameObject.FindObjectOfType<UiShopManager>();
		colorNormal = GetComponent<Image>().color;
	}
	
	public void OnCloseTab() {
		txtLabel.color = Color.white;
		GetComponent<Image>().color = colorNormal;
	}
	
	public void OnClickTab() {
		// Runs first because it resets every tab, this one included; the highlight below must come
		// after it.
		_uimanager.HideAllBlades();
		_loadout.SetItemFocus(null);
		if (startBlade!=null) {
			startBlade.ShowBlade(true);
		}
		
		txtLabel.color = Color.green;
		GetComponent<Image>().color = colorBgSelected;
	}
}
