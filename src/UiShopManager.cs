/*
 * Handles shop-scene navigation: Escape returns to the main menu unless the shop is open, and
 * buttons call methods to load other scenes, reset all blades and tabs, or wipe saved PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiShopManager : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// handle escape key
		if (Input.GetKeyUp(KeyCode.Escape)){
			if (!GameObject.FindObjectOfType<UiShop>().IsShopOpen()) {
				GotoMainMenu();
			}
		}
	}
	
	public void TestCleanData() {
		PlayerPrefs.DeleteAll();
	}
	
	/// <summary>
	/// Closes every blade instantly and resets every tab button's colours, so no tab looks
	/// selected.
	/// </summary>
	public void HideAllBlades() {
		UiBlade[] blades = GameObject.FindObjectsOfType<UiBlade>();
		foreach (UiBlade blade in blades) {
			blade.CloseInstant();
		}
		
		UiTabButton[] tabButtons = GameObject.FindObjectsOfType<UiTabButton>();
		foreach (UiTabButton tabButton in tabButtons) {
			tabButton.OnCloseTab();
		}
	}
	
	public void GotoMainMenu() {
		GameObject.FindObjectOfType<UiLoading>().LoadLevel("main", false);
	}
	
	public void GotoMissions() {
		GameObject.FindObjectOfType<UiLoading>().LoadLevel("missions", false);
	}	
}
