// The host's part of a Unity player, for the game's first scene "main": Unity is not here, so this
// builds the scene as its scene file would hold it and steps the engine stand-in.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
	static UiMainMenu menu;

	static int Main(string[] args)
	{
		string prefs = Path.GetFullPath("playerprefs.txt");
		EngineStandIn.SetPlayerPrefsFile(prefs);
		EngineStandIn.SetVersion("1.0.4");
		EngineStandIn.SceneBuilder = name => { if (name == "main") BuildMain(); };
		EngineStandIn.LoadScene("main");
		EngineStandIn.Run(3);

		Console.WriteLine("PlayerPrefs file: " + prefs);
		// The menu may load another scene by itself, e.g. the results of a finished mission.
		if (Application.loadedLevelName != "main")
		{
			Console.WriteLine("Loads:    " + Application.loadedLevelName);
			PlayerPrefs.Save();
			return 0;
		}
		Console.WriteLine("Campaign: " + Shown(menu.txtCampaign));
		Console.WriteLine("Missions: " + Shown(menu.txtMissions));
		Console.WriteLine("Start:    " + menu.txtStart.text);
		Console.WriteLine("Version:  " + GameObject.Find("Version").GetComponent<Text>().text);

		if (args.Length > 0)
		{
			Action press;
			switch (args[0])
			{
				case "start": case "missions": press = menu.StartCampaign; break;
				case "shop": press = menu.OpenShop; break;
				case "daily": press = menu.StartRandomGame; break;
				case "leaderboards": press = menu.OpenLeaderboards; break;
				case "demo": press = menu.StartDemo; break;
				default:
					Console.WriteLine("Menu actions: missions, shop, daily, leaderboards, demo");
					return 2;
			}
			press();
			for (int frame = 0; frame < 600 && Application.loadedLevelName == "main"; frame++) EngineStandIn.Step();
			Console.WriteLine("Loads:    " + Application.loadedLevelName);
		}
		// Unity writes the preferences when the player quits.
		PlayerPrefs.Save();
		return 0;
	}

	static string Shown(Text t) { return t.gameObject.activeInHierarchy ? t.text : "(hidden)"; }

	static Text Label(string name, Transform parent)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		return go.AddComponent<Text>();
	}

	// The "main" scene as its scene file holds it.
	static void BuildMain()
	{
		Transform canvas = new GameObject("Canvas").AddComponent<Canvas>().transform;
		menu = new GameObject("MainMenu").AddComponent<UiMainMenu>();
		menu.transform.SetParent(canvas, false);
		menu.demoImage = new GameObject("DemoImage").AddComponent<Image>();
		menu.demoImage.transform.SetParent(canvas, false);
		menu.txtCampaign = Label("Campaign", canvas);
		menu.txtMissions = Label("Missions", canvas);
		menu.txtStart = Label("Start", canvas);
		menu.txtRegenLiveTime = Label("RegenTime", canvas);
		menu.imgLives = new Image[5];
		for (int i = 0; i < menu.imgLives.Length; i++)
		{
			menu.imgLives[i] = new GameObject("Life" + i).AddComponent<Image>();
			menu.imgLives[i].transform.SetParent(canvas, false);
		}

		var loading = new GameObject("Loading").AddComponent<UiLoading>();
		loading.rootLoadingUI = new GameObject("Overlay");
		loading.rootLoadingUI.transform.SetParent(loading.transform, false);

		var quit = new GameObject("QuitConfirm").AddComponent<UiQuitConfirmManager>();
		quit.rootUI = new GameObject("Dialog");
		quit.rootUI.transform.SetParent(quit.transform, false);
		quit.rootUIBye = new GameObject("Bye");
		quit.rootUIBye.transform.SetParent(quit.transform, false);

		Label("Version", canvas).gameObject.AddComponent<ShowVersion>();
		new GameObject("Music").AddComponent<AudioSource>().gameObject.AddComponent<MenuMusicManager>();
	}
}
