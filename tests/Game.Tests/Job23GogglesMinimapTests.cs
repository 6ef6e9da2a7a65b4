/*
 * Checks goggle-mode and minimap buttons and camera switching. The first test sets the persisted
 * night, thermo and map flags, then clicks the heat, night and map buttons, checking that the two
 * vision modes exclude each other. It also checks that the minimap copies scene items under a
 * [root-items] root on the map layer and keeps a linked marker on its character. The second test
 * checks that CancelSwitch undoes only a switch still in progress.
 */
using FenmeLin.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Job23GogglesMinimapTests : EngineTest
{
	/// <summary>
	/// Invokes the button's click handlers, then steps once so their effects can be read.
	/// </summary>
	static void Click(Component c) { c.GetComponent<Button>().onClick.Invoke(); EngineStandIn.Step(); }

	static UiCustomButton Button<T>(string name) where T : Component
	{
		var b = Make<UiCustomButton>(name);
		b.gameObject.AddComponent<T>();
		return b;
	}

	[Fact]
	public void Job23OneGoggleModeButtonsFollowMapShownThroughCameraSwitchMarkersFollowAndHide()
	{
		// These static flags enable the night, thermo and map features; night is cleared near the
		// end to check the night button goes away.
		InitScenePersistence.night = InitScenePersistence.thermo = InitScenePersistence.map = 1;
		Camera main = null, map = null, transition = null;
		GoggleManager goggles = null;
		UiCustomButton night = null, heat = null, mapButton = null;
		LightHandler lamp = null;
		MiniMapSceneItem marker = null, vent = null;
		CharacterControl guard = null;
		var flat = new Material(Shader.Find("Unlit"));
		EngineStandIn.Build(() =>
		{
			Make<GameManager>("GameManager");
			main = Make<Camera>("Main");
			main.tag = "MainCamera";
			main.gameObject.AddComponent<NightVision>();
			main.gameObject.AddComponent<HeatVision>();
			Make<CameraManager>("Cameras").transitionCamera = transition = Make<Camera>("Transition");
			map = Make<Camera>("MapCam");
			// The map camera renders only layer 9, the layer the minimap copies are expected on.
			map.cullingMask = 1 << 9;
			map.enabled = false;
			var mm = Make<MiniMapManager>("MiniMap");
			mm.mapCamera = map;
			mm.defaultItemMaterial = flat;
			goggles = Make<GoggleManager>("Goggles");
			lamp = Make<LightHandler>("Lamp");
			lamp.modelHeat = Child("Heat", lamp.transform);
			night = Button<NightVisionButtonHandler>("Night");
			heat = Button<HeatVisionButtonHandler>("Thermo");
			mapButton = Button<MiniMapButtonHandler>("Map");
			Make<MeshRenderer>("Wall").gameObject.AddComponent<MiniMapSceneItem>();
			guard = Make<CharacterControl>("Guard");
			marker = Make<MiniMapSceneItem>("Marker");
			marker.staticScenery = false;
			marker.linkTo = guard.gameObject;
			marker.autoHandleLink = true;
			(vent = Make<MeshRenderer>("Vent").gameObject.AddComponent<MiniMapSceneItem>()).startDisabled = true;
		});
		EngineStandIn.Step();

		// Turning night vision on turns heat vision, its toggle and the lamp's heat model off.
		Click(heat);
		Assert.True(goggles.IsHeatVisionEnabled() && heat.IsToggled() && lamp.modelHeat.activeSelf);
		Click(night);
		Assert.True(goggles.IsNightVisionEnabled() && night.IsToggled());
		Assert.False(goggles.IsHeatVisionEnabled() || heat.IsToggled() || lamp.modelHeat.activeSelf);

		// The marker's parent is the item root; its first child is a copy on layer 9 using
		// defaultItemMaterial, while Wall itself stays on layer 0.
		Transform root = marker.transform.parent, clone = root.GetChild(0);
		Assert.Equal("[root-items]", root.name);
		Assert.Equal(9, clone.gameObject.layer);
		Assert.Same(flat, clone.GetComponent<Renderer>().sharedMaterial);
		Assert.Equal(0, GameObject.Find("Wall").layer);
		// startDisabled hides only the copy Vent(Clone), not the Vent object.
		Assert.True(vent.gameObject.activeSelf && !root.Find("Vent(Clone)").gameObject.activeSelf);

		// During the switch the transition camera borrows the map's mask 1 << 9, and gets its own
		// mask back once the map camera takes over after half a second.
		int mask = transition.cullingMask;
		Click(mapButton);
		Assert.True(transition.enabled && !main.enabled && transition.cullingMask == 1 << 9);
		EngineStandIn.Run(0.5f);
		Assert.True(map.enabled && !transition.enabled && mapButton.IsToggled() && transition.cullingMask == mask);
		// With autoHandleLink the marker follows the guard's position each step and hides once the
		// guard dies.
		guard.transform.position = new Vector3(3, 0, 1);
		EngineStandIn.Step();
		Assert.Equal(guard.transform.position, marker.transform.position);
		guard.Die();
		EngineStandIn.Step();
		Assert.False(marker.gameObject.activeSelf);
		Click(mapButton);
		// A second click returns to the main camera and hides the item root.
		Assert.True(main.enabled && !map.enabled && !root.gameObject.activeSelf);

		InitScenePersistence.night = 0;
		EngineStandIn.Step();
		// Assert.False on a Unity object uses Unity's truth test, so this passes once the night
		// button has been destroyed.
		Assert.False(night);
		Assert.Empty(Errors);
	}

	[Fact]
	public void CancelSwitchReturnsToTheStartCameraOnlyWhileASwitchIsUnderWay()
	{
		Camera main = null, other = null;
		CameraManager cams = null;
		EngineStandIn.Build(() =>
		{
			main = Make<Camera>("Main");
			main.tag = "MainCamera";
			other = Make<Camera>("Other");
			other.enabled = false;
			cams = Make<CameraManager>("Cameras");
			cams.transitionCamera = Make<Camera>("Transition");
		});
		// Cancelling halfway through a one-second switch restores the main camera and turns off
		// the transition camera.
		cams.SwitchToCam(other, 1);
		EngineStandIn.Run(0.5f);
		cams.CancelSwitch();
		Assert.True(main.enabled && !other.enabled && !cams.transitionCamera.enabled);
		// A zero-length switch ends at once, so CancelSwitch finds nothing to undo and the other
		// camera stays on.
		cams.SwitchToCam(other, 0);
		cams.CancelSwitch();
		Assert.True(other.enabled && !main.enabled);
		// SwitchToPrevCam goes back to main over 0.2 seconds.
		cams.SwitchToPrevCam(0.2f, true);
		EngineStandIn.Run(0.3f);
		Assert.True(main.enabled && !other.enabled);
		Assert.Empty(Errors);
	}
}
