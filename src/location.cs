using UnityEngine;

using FenmeLin.MultiTag;

public class Location : MonoBehaviour {

	public LightHandler withinLight;
	public LightHandler[] multipleLights;

	// Use this for initialization
	void Start () {
		// assign callbacks
		if (withinLight != null) {
			withinLight.OnChangeState += OnLightChange;
		}
		foreach (LightHandler lh in multipleLights) {
			if (lh != null) {
				lh.OnChangeState += OnLightChange;
			}
		}

		// check on lighting state
		UpdateLightState ();
	}

	void OnDestroy () {
		// release the callbacks, so lights that live on no longer reach this location
		if (withinLight != null) {
			withinLight.OnChangeState -= OnLightChange;
		}
		foreach (LightHandler lh in multipleLights) {
			if (lh != null) {
				lh.OnChangeState -= OnLightChange;
			}
		}
	}

	/// <summary>
	/// The location counts as lit if withinLight or any non-null entry in multipleLights reports
	/// on; it is dark only when none do.
	/// </summary>
	private void UpdateLightState() {
		bool lightOn = false;
		if (withinLight != null) {
			lightOn = withinLight.IsOn (true);
		}
		// if no within light defined or to check further than there are more light handlers in the properties, then let's check each
		if (!lightOn && multipleLights.Length > 0) {
			foreach (LightHandler lh in multipleLights) {
				if (lh != null) {
					if (lh.IsOn (true)) {
						lightOn = true;
						break;
					}
				}
			}
		}
		SetLocationTag (lightOn);
	}

	private void OnLightChange(bool lightOn) {
		UpdateLightState ();
	}

	/// <summary>
	/// Removing both tags before adding one keeps exactly one of LocationLight and LocationDark on
	/// the object after every light change.
	/// </summary>
	private void SetLocationTag(bool lightOn) {

		// remove both tags first
		Tags.RemoveTag (this.gameObject, "LocationDark");
		Tags.RemoveTag (this.gameObject, "LocationLight");

		// now let's add the correct one
		if (lightOn) {
			Tags.AddTag (this.gameObject, "LocationLight");
		} else {
			Tags.AddTag (this.gameObject, "LocationDark");
		}
	}
}
