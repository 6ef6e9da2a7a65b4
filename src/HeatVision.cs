using UnityEngine;

// Heat vision camera effect; shows the lights' heat models while enabled.
public class HeatVision : MonoBehaviour {
}
