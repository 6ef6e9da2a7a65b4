using UnityEngine;
using System;
using System.Collections;

// An interaction a source can run on this object.
public class ObjectInteraction : MonoBehaviour {

	public enum AvailabilityState {
		NotAvailable,
		Available,
		AvailableDisabled
	}

	public string interactionId;
	public string label;
	public string shortMessage;
	public bool allowDefaultActivation;

	public event Action<ObjectInteraction> OnCheckAvailibility;

	private bool _busy;
	private int _run;
	private GameObject _source;
	private AvailabilityState _availability;

	public void Interact(GameObject source, Vector3 hitPos) {
		_source = source;
		_busy = true;
		StartCoroutine(RunInteraction(++_run, source, hitPos));
	}

	// A stopped interaction is no longer busy at once; its routine may still wind down, and a
	// newer run is not cleared by it.
	IEnumerator RunInteraction(int run, GameObject source, Vector3 hitPos) {
		yield return OnInteract(source, hitPos);
		if (run == _run) {
			_busy = false;
		}
	}

	public bool IsBusy() {
		return _busy;
	}

	public void StopInteraction() {
		if (_busy) {
			OnStop();
			_busy = false;
		}
	}

	public GameObject GetTarget() {
		return gameObject;
	}

	public GameObject GetSource() {
		return _source;
	}

	public void SetAvailibility(AvailabilityState state) {
		_availability = state;
	}

	// The handlers read the source through GetSource and may disable the interaction with a
	// shortMessage.
	public AvailabilityState CheckAvailibility(GameObject source, Vector3 hitPos) {
		if (!OnCheck(source, hitPos)) {
			return AvailabilityState.NotAvailable;
		}
		_source = source;
		_availability = AvailabilityState.Available;
		if (OnCheckAvailibility != null) {
			OnCheckAvailibility(this);
		}
		return _availability;
	}

	protected virtual IEnumerator OnInteract(GameObject source, Vector3 hitPos) {
		yield break;
	}

	protected virtual void OnStop() {
	}

	protected virtual bool OnCheck(GameObject source, Vector3 hitPos) {
		return enabled && gameObject.activeInHierarchy;
	}
}
