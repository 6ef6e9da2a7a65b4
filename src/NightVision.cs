using UnityEngine;

// Night vision camera effect.
public class NightVision : MonoBehaviour {
}
