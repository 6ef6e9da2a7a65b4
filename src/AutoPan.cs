/*
 * Swings the object about its local up axis around its starting rotation, reversing at each limit.
 */
using UnityEngine;

// Pans a security camera back and forth.
public class AutoPan : MonoBehaviour {

	public float panAngle = 45f;
	public float panSpeed = 20f;

	private Quaternion _start;
	private float _angle;
	private float _direction = 1;

	void Start() {
		_start = transform.localRotation;
	}

	void Update() {
		_angle += _direction * panSpeed * Time.deltaTime;
		if (Mathf.Abs(_angle) >= panAngle) {
			// Clamping drops any overshoot: with panAngle 45, an angle of 46.2 becomes 45 and the
			// swing heads back.
			_angle = Mathf.Clamp(_angle, -panAngle, panAngle);
			_direction = -_direction;
		}
		transform.localRotation = _start * Quaternion.AngleAxis(_angle, Vector3.up);
	}
}
