/*
 * Toggles heat vision through the GoggleManager on each click. Every frame it mirrors the goggles'
 * state on the button, and it destroys itself once InitScenePersistence.thermo is zero or less.
 */
using UnityEngine;
using FenmeLin.UI;

public class HeatVisionButtonHandler : MonoBehaviour
{
	private UiCustomButton _button;
	private GoggleManager _goggles;

	// Use this for initialization
	void Start ()
	{
		_goggles = FindObjectOfType<GoggleManager>();

		_button = GetComponent<UiCustomButton>();
		_button.OnClick += onClickButtonHandler;
	}

	void onClickButtonHandler(){
		_goggles.EnableHeatVision(!_goggles.IsHeatVisionEnabled());
	}

	// Update is called once per frame
	void Update ()
	{
		_button.SetToggle (_goggles.IsHeatVisionEnabled ());
		if(InitScenePersistence.thermo <= 0) Destroy(gameObject);
	}
}
