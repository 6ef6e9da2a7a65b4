/*
 * Checks CoreX input. Each build puts Settings with a build profile, CloudService and ControlInput
 * on one "CoreX" object, beside an EventSystem with Unity's standalone module, then steps once.
 * With Rewired on, keyboard keys reach ControlInput through the fallback controller and the event
 * system is patched with the CoreX module. With Rewired off, Unity's input axes and buttons are
 * read and the event system is left as it was. The last test covers profile variables and the
 * CoreX object that is created on demand after an engine reset.
 */
using CoreX;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class Job14ControllerInputTests : EngineTest
{
	ControlInput input;
	EventSystem events;

	/// <summary>
	/// Host state is cleared for each test so input from one test does not carry into the next.
	/// </summary>
	public Job14ControllerInputTests() { RewiredHost.Reset(); }

	void BuildScene(bool disableRewired)
	{
		EngineStandIn.Build(() =>
		{
			var settings = Make<Settings>("CoreX");
			settings.BuildProfile = ScriptableObject.CreateInstance<BuildProfile>();
			settings.BuildProfile.disableRewired = disableRewired;
			settings.BuildProfile.enableFallbackController = true;
			settings.BuildProfile.autoPatchEventSystem = true;
			settings.BuildProfile.variables = new[] { new BuildProfile.Variable { name = "theft_adbeforedaily", value = "1" } };
			settings.gameObject.AddComponent<CloudService>();
			input = settings.gameObject.AddComponent<ControlInput>();
			Make<InputManager>("InputManager");
			events = Make<EventSystem>("EventSystem");
			events.gameObject.AddComponent<StandaloneInputModule>();
		});
		CxApi.Settings.GetAppVersion();
		EngineStandIn.Step();
	}

	[Fact]
	public void ControllerInputDrivesRewiredFallbackAndPatchesEventSystems()
	{
		BuildScene(false);
		var module = events.GetComponent<CoreXStandaloneInputModule>();
		// Patching adds the CoreX module and makes it current, disables Unity's module and adds a
		// touch module.
		Assert.True(module && module.enabled && events.currentInputModule == module);
		Assert.False(events.GetComponent<StandaloneInputModule>().enabled);
		Assert.NotNull(events.GetComponent<TouchInputModule>());

		var button = Make<Button>("Play");
		int clicks = 0;
		button.onClick.AddListener(() => clicks++);
		events.SetSelectedGameObject(button.gameObject);
		EngineStandIn.SetKey(KeyCode.UpArrow, true);
		EngineStandIn.SetKey(KeyCode.LeftArrow, true);
		EngineStandIn.SetKey(KeyCode.Space, true);
		EngineStandIn.Step();
		// Up gives +1 vertical and Left gives −1 horizontal; Space presses Submit, which also
		// clicks the selected button once.
		Assert.Equal((1f, -1f, true, true), (input.GetAxis("Vertical"), input.GetAxis("Horizontal"), input.GetButtonDown("Submit"), input.WasControllerUsed()));
		Assert.Equal(1, clicks);
		EngineStandIn.SetKey(KeyCode.Space, false);
		EngineStandIn.Step();
		// Releasing Space reports Submit up on the next step.
		Assert.True(input.GetButtonUp("Submit"));

		EngineStandIn.SetKey(KeyCode.Escape, true);
		EngineStandIn.Step();
		// Escape maps to both Back and Cancel but not to Submit.
		Assert.Equal((true, true, false), (input.GetButton("Back"), input.GetButton("Cancel"), input.GetButton("Submit")));
		Assert.Empty(Errors);
	}

	[Fact]
	public void RewiredOffReadsUnityInputAndLeavesEventSystems()
	{
		BuildScene(true);
		EngineStandIn.SetAxis("Horizontal", 0.5f);
		EngineStandIn.SetButton("Submit", true);
		EngineStandIn.SetKey(KeyCode.Escape, true);
		EngineStandIn.Step();
		// With Rewired off, the axis value passes through unchanged and Escape still reads as
		// Back.
		Assert.Equal((false, 0.5f, true, true), (input.IsUsingRewired(), input.GetAxis("Horizontal"), input.GetButton("Submit"), input.GetButton("Back")));
		Assert.True(events.GetComponent<StandaloneInputModule>().enabled);
		Assert.Null(events.GetComponent<CoreXStandaloneInputModule>());
		Assert.Empty(Errors);
	}

	[Fact]
	public void BlockedFallbackControllerWritesNothing()
	{
		BuildScene(false);
		input.BlockFallbackController(true);
		EngineStandIn.SetKey(KeyCode.DownArrow, true);
		EngineStandIn.Step();
		// While blocked, the fallback writes nothing, so a held Down key gives 0; after
		// unblocking, the still-held key gives −1 on the next step.
		Assert.Equal(0f, input.GetAxis("Vertical"));
		input.BlockFallbackController(false);
		EngineStandIn.Step();
		Assert.Equal(-1f, input.GetAxis("Vertical"));
	}

	[Fact]
	public void SettingsVariablesAndCreatedCoreXObject()
	{
		BuildScene(false);
		// An unknown variable name returns an empty string.
		Assert.Equal(("1", ""), (CxApi.Settings.GetVariable("theft_adbeforedaily"), CxApi.Settings.GetVariable("missing")));

		// After the reset, reading CxApi.Settings creates a new "CoreX" object with CloudService
		// and ControlInput but without the earlier profile variables, and that object survives a
		// scene load.
		EngineStandIn.Reset();
		var settings = CxApi.Settings;
		var system = GameObject.Find("CoreX");
		Assert.Same(system, settings.gameObject);
		Assert.True(system.GetComponent<CloudService>() == CxApi.Cloud && system.GetComponent<ControlInput>());
		Assert.Equal("", settings.GetVariable("theft_adbeforedaily"));
		EngineStandIn.LoadScene("shop");
		Assert.Same(settings, CxApi.Settings);
	}
}
