using UnityEngine;

// Heat vision camera effect; shows the lights' heat models while enabled.
public class HeatVision : MonoBehaviour {

	void OnEnable() {
		ShowHeatModels(true);
	}

	void OnDisable() {
		ShowHeatModels(false);
	}

	void ShowHeatModels(bool heatOn) {
		foreach (LightHandler lh in LightHandler.GetAllLights()) {
			lh.HeatVision(heatOn);
		}
	}
}
