/*
 * Cycles a laser group off for timeOff seconds and then on for timeOn seconds. While the lasers
 * are on and not destroyed, any character in the trigger zone is reported to the security system
 * on every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimedLazer : MonoBehaviour {

	public float timeOff = 1f;
	public float timeOn = 1f;

	public GameObject rootLazers;
	public TriggerZone tzPlayer;

	bool isDestroyed;
	bool isOn = true;
	bool isOptimizedOff;

	SecuritySystemManager _ssm;
	// Use this for initialization
	void Start () {
		_ssm = FindObjectOfType<SecuritySystemManager>();
		StartCoroutine(ToggleLazer());

	}

	IEnumerator ToggleLazer() {
		// The cycle runs only while both durations are positive; otherwise the coroutine ends
		// without calling TurnOn.
		while(timeOff > 0 && timeOn > 0) {
			if(timeOff > 0) {
				TurnOn(false);
				yield return new WaitForSeconds(timeOff);
			}

			if(timeOn > 0) {
				TurnOn(true);
				yield return new WaitForSeconds(timeOn);
			}			
		}
		yield return new WaitForEndOfFrame();
	}
	

	// Update is called once per frame
	void Update () {

		if(isOn && isDestroyed == false) {
			if(tzPlayer.CharactersInZoneCount() > 0) {
				_ssm.OnSecurityLazerDetection(gameObject);
			}
		}
		
	}

	public void KillLazers(bool killed) {
		isDestroyed = killed;	
		UpdateLazersActive();
	}

	public void TurnOn(bool turnOn) {
		isOn = turnOn;
		UpdateLazersActive();
	}

	void UpdateLazersActive() {
		// Being destroyed or optimized off hides the lasers whatever isOn says, while isOn keeps
		// its value for when they are shown again.
		if(isDestroyed || isOptimizedOff) {
			rootLazers.SetActive(false);	
		} else {
			rootLazers.SetActive(isOn);
		}	
	}
}
