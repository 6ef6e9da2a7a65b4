/*
 * Toggles night vision through the GoggleManager on each click. Every frame it copies the goggles'
 * current state onto the button.
 */
using UnityEngine;
using FenmeLin.UI;

public class NightVisionButtonHandler : MonoBehaviour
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
		_goggles.EnableNightVision(!_goggles.IsNightVisionEnabled());
	}

	// Update is called once per frame
	void Update ()
	{
		_button.SetToggle (_goggles.IsNightVisionEnabled ());
        // Once InitScenePersistence.night is zero or less, the button removes its own GameObject.
        if (InitScenePersistence.night <= 0) Destroy(gameObject);
    }
}
