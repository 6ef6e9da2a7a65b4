/*
 * Switches the rendered camera either at once or through a transition camera that glides from the
 * old camera's pose and field of view to the new one's. Awake must run before any switch, since it
 * takes the starting camera from Camera.main. Each switch shifts _current into _prev, so
 * SwitchToPrevCam can go back, and CancelSwitch restores both.
 */
using UnityEngine;
using System.Collections;

// Switches between cameras, through the transition camera.
public class CameraManager : MonoBehaviour {

	public Camera transitionCamera;

	private Camera _current;
	private Camera _prev;
	/// <summary>
	/// Keeps _prev as it stood before the latest switch, so CancelSwitch can undo one step of
	/// history.
	/// </summary>
	private Camera _prevBeforeSwitch;
	private Coroutine _switch;

	void Awake() {
		_current = Camera.main;
		transitionCamera.enabled = false;
	}

	public Camera GetTransitionCamera() {
		return transitionCamera;
	}

	public void SwitchToCam(Camera cam, float seconds) {
		Switch(cam, seconds, false);
	}

	public void SwitchToPrevCam(float seconds, bool easeInOut) {
		Switch(_prev, seconds, easeInOut);
	}

	// Only a switch under way is cancelled: the camera it started from comes back at once.
	public void CancelSwitch() {
		if (_switch != null) {
			StopCoroutine(_switch);
			_switch = null;
			transitionCamera.enabled = false;
			_current = _prev;
			_prev = _prevBeforeSwitch;
			_current.enabled = true;
		}
	}

	void Switch(Camera cam, float seconds, bool easeInOut) {
		// Stops a running transition first so only one coroutine moves the transition camera.
		if (_switch != null) {
			StopCoroutine(_switch);
			_switch = null;
		}
		Camera from = _current;
		_prevBeforeSwitch = _prev;
		_prev = from;
		_current = cam;
		from.enabled = false;
		if (seconds > 0) {
			_switch = StartCoroutine(Transition(from, cam, seconds, easeInOut));
		} else {
			transitionCamera.enabled = false;
			cam.enabled = true;
		}
	}

	// The transition camera travels from one camera's pose and field of view to the other's.
	IEnumerator Transition(Camera from, Camera to, float seconds, bool easeInOut) {
		Transform t = transitionCamera.transform;
		transitionCamera.enabled = true;
		// With seconds 2 and frames of 0.5, k runs 0, 0.25, 0.5, 0.75; the full pose comes from
		// enabling the target camera.
		for (float time = 0; time < seconds; time += Time.deltaTime) {
			float k = easeInOut ? Mathf.SmoothStep(0, 1, time / seconds) : time / seconds;
			t.position = Vector3.Lerp(from.transform.position, to.transform.position, k);
			t.rotation = Quaternion.Slerp(from.transform.rotation, to.transform.rotation, k);
			transitionCamera.fieldOfView = Mathf.Lerp(from.fieldOfView, to.fieldOfView, k);
			yield return null;
		}
		transitionCamera.enabled = false;
		to.enabled = true;
		_switch = null;
	}
}
