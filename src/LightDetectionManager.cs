using UnityEngine;

// Exposure area of a light.
public class LightDetectionManager : MonoBehaviour {

	public float lightRadius;
	public float marginHighIntensity;
	public bool raycastLight;
}
