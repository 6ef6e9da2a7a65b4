/*
 * Toggles the minimap from a UI button, keeps the button's toggle in step with the map each frame,
 * and destroys the button once InitScenePersistence.map is zero or less.
 */
using UnityEngine;
using FenmeLin.UI;

public class MiniMapButtonHandler : MonoBehaviour {

	UiCustomButton _button;
	MiniMapManager _map;

	void Start () {
		_map = FindObjectOfType<MiniMapManager>();
		_button = GetComponent<UiCustomButton>();
		_button.OnClick += onClickButtonHandler;
	}

	void onClickButtonHandler() {
		_map.ShowMap(!_map.IsShowing());
	}

	void Update () {
		_button.SetToggle(_map.IsShowing());
		if(InitScenePersistence.map <= 0) {
			Destroy(gameObject);
		}
	}
}
