/*
 * Keeps night vision and heat vision mutually exclusive. Enabling one first switches the other
 * off, while disabling one leaves the other alone. Start looks up one instance of each effect and
 * turns both off, so the other methods rely on Start having run.
 */
using UnityEngine;

public class GoggleManager : MonoBehaviour {

	private NightVision _nightVision;
	private HeatVision _heatVision;

	// Use this for initialization
	void Start () {
		_nightVision = FindObjectOfType<NightVision> ();
		_heatVision = FindObjectOfType<HeatVision> ();

		_nightVision.enabled = false;
		_heatVision.enabled = false;
	}

	public void EnableNightVision(bool isEnabled){
		if (isEnabled && _heatVision.enabled) {
			EnableHeatVision(false);
		}
		_nightVision.enabled = isEnabled;
	}

	public void EnableHeatVision(bool isEnabled){
		if (isEnabled && _nightVision.enabled) {
			EnableNightVision(false);
		}
		_heatVision.enabled = isEnabled;
	}

	public void DisableAll(){
		if (IsHeatVisionEnabled ()) {
			EnableHeatVision(false);
		}

		if (IsNightVisionEnabled ()) {
			EnableNightVision(false);
		}
	}

	public bool IsNightVisionEnabled(){
		return _nightVision.enabled;
	}

	public bool IsHeatVisionEnabled(){
		return _heatVision.enabled;
	}
}
