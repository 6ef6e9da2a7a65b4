using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiQuitConfirmManager : MonoBehaviour {
	public GameObject rootUI;
	public GameObject rootUIBye;
	
	// Use this for initialization
	void Start () {
		rootUI.SetActive(false);
		rootUIBye.SetActive(false);
	}
	
	public bool IsUiActive() {
		return rootUI.activeSelf;
	}
	
	public void ShowQuitConfirm() {
		rootUI.SetActive(true);
	}
	
	public void OnQuit() {
		// shut down application
		Time.timeScale = 1;
		StartCoroutine(CloseApp());
	}
	
	private IEnumerator CloseApp() {
		rootUIBye.SetActive(true);
		rootUI.SetActive(false);
		
		// fade out music before quitting
		AudioSource audioS = GameObject.FindObjectOfType<AudioSource>();
		if (audioS!=null) {
			// Drops volume by 0.5 per second of scaled time, so a full-volume track fades in about
			// two seconds.
			while (audioS.volume>0f) {
				// Set each frame so a paused time scale can never freeze the fade with a zero
				// deltaTime.
				Time.timeScale = 1;
				audioS.volume -= 0.5f * Time.deltaTime;
				if (audioS.volume<=0) {
					audioS.volume = 0f;
					break;
				}
				yield return new WaitForEndOfFrame();
			}
			Application.Quit();
		} else {
			// if there is no audio source, wait for a second and then exit game (avoid app crash)
			Time.timeScale = 1;
			// Waits a second so the goodbye screen is visible even without music.
			yield return new WaitForSeconds(1.0f);
			Application.Quit();					
		}
	}
	
	public void OnContinue() {
		rootUI.SetActive(false);
	}
}
