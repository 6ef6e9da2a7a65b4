/*
 * Manages one scene light: its on/off state, a wobbling or flickering intensity, its death when
 * hit, and how strongly it lights a player. Awake stores the light's starting intensity,
 * subscribes to the PropControl hit event and adds the instance to a static list that OnDestroy
 * empties again. The died and currentlyOn flags are shared by the coroutines, TurnOn and IsOn, and
 * CalcLightOnPlayer reads IsOn to score each player as 0, 0.5 or 1. Death turns the light off,
 * stops the coroutines and then asks nearby dead guards to update their visibility.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FenmeLin;
using FenmeLin.UI;
using HeavyDutyInspector;

public class LightHandler : MonoBehaviour {

	public bool isStaticSource;
	public bool isSecurityCam;
	public bool blockAlarmEffect;

	[HideConditional("isStaticSource", false)]
	public Light attachedLight;
	public LightDetectionManager lightDetection;
	[HideConditional("isStaticSource", false)]
	public GameObject modelAlive;
	[HideConditional("isStaticSource", false)]
	public GameObject modelDead;
	[HideConditional("isStaticSource", false)]
	public GameObject modelHeat;

	[HideConditional("isStaticSource", false)]
	public float intensityWobble;
	[HideConditional("isStaticSource", false)]
	public float intensityWobbleSpeed = 1f;
	[HideConditional("isStaticSource", false)]
	public bool flicker;

	private float intensityOrig;
	private GameManager _gm;
	private bool died;
	private Transform _parentModelHeat;
	private bool currentlyOn = true;

	public event System.Action<bool> OnChangeState;
	/// <summary>
	/// GetAllLights hands out this same list object, so it reflects every instance that has run
	/// Awake and not yet been destroyed.
	/// </summary>
	static List<LightHandler> _allLights = new List<LightHandler>();
	// Use this for initialization
	void Awake () {

		// TurnOn(true) and the wobble's upward phase both restore the light to this stored value.
		if(attachedLight) {
			intensityOrig = attachedLight.intensity;
		}

		PropControl pc = GetComponent<PropControl>();
		if(pc) {
			pc.OnHit += onHit;
		}

		_gm = FindObjectOfType<GameManager>();

		_allLights.Add(this);	



		// The original parent is kept so HeatVision(false) can reattach the detached model;
		// calling it here starts the heat model hidden.
		if(modelHeat) {
			_parentModelHeat = modelHeat.transform.parent;
			HeatVision(false);
		}
		
	}


	/// <summary>
	/// Scores are 1 inside lightRadius minus marginHighIntensity, 0.5 in the outer ring and 0
	/// beyond the radius; with radius 10 and margin 3, distance 6 gives 1, 8 gives 0.5 and 11 gives
	/// 0. When raycastLight is set, a score is returned only if the first collider hit toward this
	/// transform has a LightHandler, otherwise the result is 0.
	/// </summary>
	public float CalcLightOnPlayer(CharacterControl cc) {
		// Passing false means a flicker's off moment counts as dark, while a static source always
		// counts as lit.
		if(!IsOn(false)) {
			return 0;
		}

		float radius = lightDetection.lightRadius;
		Vector3 lightPos = lightDetection.transform.position;

		float dist =  Vector3.Distance(cc.GetPositionHead(), lightPos);
		if(dist <= radius) {

			if(lightDetection.raycastLight) { 
				lightPos = transform.position;

				Vector3 dir = lightPos - cc.GetPositionHead();
				Debug.DrawRay(cc.GetPositionHead(), dir, Color.yellow, 2);

				RaycastHit hit;
				// The mask skips layer 8, so colliders on that layer cannot block the ray.
				if(Physics.Raycast(cc.GetPositionHead(), dir.normalized, out hit, Mathf.Infinity, ~(1 << 8))) {	
					if(hit.collider.gameObject.GetComponent<LightHandler>() != null) {
						if(dist <= lightDetection.lightRadius - lightDetection.marginHighIntensity) {
							return 1;
						} else {
							return 0.5f;
						}
					}
				}	
			} else {
				if(dist <= lightDetection.lightRadius - lightDetection.marginHighIntensity) {
					return 1;
				} else {
					return 0.5f;
				}
							
			}

		}
		return 0;
	}

	void OnDestroy() {
		_allLights.Remove(this);	
	}

	public void OnAlarmed() {
		// Stopping before starting restarts the wobble, which then takes its lower target from the
		// current intensity.
		if(died == false && enabled && gameObject.activeInHierarchy && intensityWobble > 0f) {
			StopCoroutine("WobbleIntensity");
			StartCoroutine("WobbleIntensity");
		}
	}

	void OnEnable() {
		if(!died) {
			// Wobble takes precedence, so flicker runs only when intensityWobble is zero or less.
			if(intensityWobble > 0) {
				StartCoroutine("WobbleIntensity");
			} else if(flicker) {
				StartCoroutine("FlickerIntensity");
			}
		}
	}

	IEnumerator FlickerIntensity() {
		while(true) {
			TurnOn(false);
			// Each off or on phase lasts 0.01 to 0.25 seconds, and each TurnOn call raises
			// OnChangeState.
			yield return new WaitForSeconds(Random.Range(0.01f, 0.25f));
			TurnOn(true);
			yield return new WaitForSeconds(Random.Range(0.01f, 0.25f));
		}

	}

	IEnumerator WobbleIntensity() {
		// The target is fixed when the coroutine starts: an intensity of 2 with a wobble of 0.5
		// falls to 1 at intensityWobbleSpeed per second, then rises back to intensityOrig, and
		// repeats.
		float targetIntensity = attachedLight.intensity *  intensityWobble;
		while(true) {
			while(attachedLight.intensity > targetIntensity)  {
				attachedLight.intensity -= Time.deltaTime * intensityWobbleSpeed;
				yield return new WaitForEndOfFrame();
			}
			while(attachedLight.intensity < intensityOrig) {
				attachedLight.intensity += Time.deltaTime * intensityWobbleSpeed;
				yield return new WaitForEndOfFrame();
			}
		}
	}

	void onHit(int damage) {
		// died is set first, so IsOn reports false throughout the blinking in DestroyLight even
		// when TurnOn(true) is called.
		died = true;
		currentlyOn = false;
		StopCoroutine("WobbleIntensity");
		StopCoroutine("FlickerIntensity");
		StartCoroutine(DestroyLight());
	}

	/// <summary>
	/// Does the same as a hit but skips the blink sequence and updates guard visibility at once.
	/// </summary>
	public void KillInstant() {
		died = true;
		currentlyOn = false;
		StopCoroutine("WobbleIntensity");
		StopCoroutine("FlickerIntensity");

		float intens = attachedLight.intensity;
		if(isSecurityCam) {
				AutoPan ap = GetComponent<AutoPan>();
				AudioSource audioS = GetComponent<AudioSource>();
				if(audioS) {
					audioS.Stop();
					audioS.enabled = false;
				}
				if(ap) {
					ap.enabled = false;
				}
		}
		TurnOn(false);
		RecalcGuardVisibility();
	}

	public void TurnOn(bool turnOn) {
		attachedLight.intensity = turnOn ? intensityOrig : 0;	

		// The models are swapped only when both are assigned; the event fires on every call, even
		// when the state does not change.
		if(modelAlive && modelDead) {
			modelAlive.SetActive(turnOn);
			modelDead.SetActive(!turnOn);
		}
		currentlyOn = turnOn;

		if(OnChangeState != null) {
			OnChangeState(turnOn);
		}
	}

	public bool IsOn(bool ignoreFlicker) {
		if(isStaticSource) {
			return true;
		}
		if(died) {
			return false;
		} else if(currentlyOn == true) {
			return true;
		} else {
			// A light that is off but not dead counts as on when ignoreFlicker is true.
			return ignoreFlicker;
		}
	}

	IEnumerator DestroyLight() {
		float intens = attachedLight.intensity;

		if(isSecurityCam) {
				AutoPan ap = GetComponent<AutoPan>();
				AudioSource audioS = GetComponent<AudioSource>();
				if(audioS) {
					audioS.Stop();
					audioS.enabled = false;
				}
				if(ap) {
					ap.enabled = false;
				}
		}
		TurnOn(false);

		yield return new WaitForSeconds(0.1f);

		// After a 0.1 second pause, runs six off, on, off cycles with waits of 0.01 to 0.1
		// seconds, so the light always ends off.
		for(int i = 0; i < 6; i++) {
			TurnOn(false);
			yield return new WaitForSeconds(Random.Range(0.01f, 0.1f));
			TurnOn(true);
			yield return new WaitForSeconds(Random.Range(0.01f, 0.1f));
			TurnOn(false);
		}	
		RecalcGuardVisibility();
	}

	public static List<LightHandler> GetAllLights() {
		return _allLights;
	}

	void RecalcGuardVisibility() {
		var deadGuards = FenmeLin.MultiTag.Tags.FindGameObjectsWithTag("DeadGuard");

		foreach(GameObject go in deadGuards) {
			var cc = go.GetComponent<CharacterControl>();
			float dist = Vector3.Distance(cc.GetPosition(), lightDetection.transform.position);
			// Only dead guards within the light's radius are asked to recalculate, and objects
			// without a matching method are ignored.
			if(dist <= lightDetection.lightRadius) {
				go.SendMessage("RecalculateRagdollVisibility", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public void HeatVision(bool heatOn) {
		if(modelHeat) {
			if(heatOn) {
				// The model is unparented while shown so it no longer follows the light's
				// transform, and it is parented again when hidden.
				modelHeat.transform.parent = null;
				modelHeat.SetActive(true);
			} else {
				modelHeat.SetActive(false);
				modelHeat.transform.parent = _parentModelHeat;
			}
		}
	}

}
