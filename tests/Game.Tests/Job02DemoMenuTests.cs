/*
 * Builds a demo menu, loading screen, quit dialog and music source in one scene build, then checks
 * that Escape opens and closes the quit dialog and that StartDemo shows the loading screen at
 * once, has the music near half volume after one second and loads the museum scene only after 2.2
 * seconds.
 */
using UnityEngine;
using Xunit;

public class Job02DemoMenuTests : EngineTest
{
	[Fact]
	public void EscapeTogglesQuitDialogAndStartDemoFadesAudioThenLoadsMuseum()
	{
		UiQuitConfirmManager quit = null;
		UiDemoMenu menu = null;
		AudioSource music = null;
		GameObject loadingUi = null;
		EngineStandIn.Build(() =>
		{
			menu = Make<UiDemoMenu>("DemoMenu");
			var loading = Make<UiLoading>("Loading");
			loadingUi = Child("LoadingUI", loading.transform);
			loading.rootLoadingUI = loadingUi;
			quit = Make<UiQuitConfirmManager>("Quit");
			quit.rootUI = Child("Dialog", quit.transform);
			quit.rootUIBye = Child("Bye", quit.transform);
			music = Make<AudioSource>("Music");
		});
		EngineStandIn.Step();
		Assert.False(quit.IsUiActive());

		EngineStandIn.TapKey(KeyCode.Escape);
		Assert.True(quit.IsUiActive());
		EngineStandIn.TapKey(KeyCode.Escape);
		Assert.False(quit.IsUiActive());

		menu.StartDemo();
		Assert.True(loadingUi.activeSelf);
		EngineStandIn.Run(1f);
		Assert.InRange(music.volume, 0.4f, 0.6f);
		Assert.NotEqual("museum", Application.loadedLevelName);
		EngineStandIn.Run(1.2f);
		Assert.Equal("museum", Application.loadedLevelName);
		Assert.Empty(Errors);
	}
}
