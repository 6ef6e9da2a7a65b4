using UnityEngine;

// Pans a security camera back and forth.
public class AutoPan : MonoBehaviour {

	public float panAngle = 45f;
	public float panSpeed = 20f;
}
