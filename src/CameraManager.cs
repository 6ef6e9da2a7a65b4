using UnityEngine;

// Switches between cameras, through the transition camera.
public class CameraManager : MonoBehaviour {

	public Camera GetTransitionCamera() {
		throw new System.NotImplementedException();
	}

	public void SwitchToCam(Camera cam, float seconds) {
		throw new System.NotImplementedException();
	}

	public void SwitchToPrevCam(float seconds, bool easeInOut) {
		throw new System.NotImplementedException();
	}

	public void CancelSwitch() {
		throw new System.NotImplementedException();
	}
}
