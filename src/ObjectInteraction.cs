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

	public void Interact(GameObject source, Vector3 hitPos) {
		throw new System.NotImplementedException();
	}

	public bool IsBusy() {
		throw new System.NotImplementedException();
	}

	public void StopInteraction() {
		throw new System.NotImplementedException();
	}

	public GameObject GetTarget() {
		throw new System.NotImplementedException();
	}

	public GameObject GetSource() {
		throw new System.NotImplementedException();
	}

	public void SetAvailibility(AvailabilityState state) {
		throw new System.NotImplementedException();
	}

	public AvailabilityState CheckAvailibility(GameObject source, Vector3 hitPos) {
		throw new System.NotImplementedException();
	}

	protected virtual IEnumerator OnInteract(GameObject source, Vector3 hitPos) {
		throw new System.NotImplementedException();
	}

	protected virtual void OnStop() {
		throw new System.NotImplementedException();
	}

	protected virtual bool OnCheck(GameObject source, Vector3 hitPos) {
		throw new System.NotImplementedException();
	}
}
