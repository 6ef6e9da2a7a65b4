/*
 * Checks take-downs driven by the player's double tap and the carrying of level state into the
 * next load. Level builds one scene: managers, a security system with alarm UI, a hero with two
 * kung-fu clips, two gadget guns and persistence, two guards with take-down interactions, then
 * camera, interaction bar and InputManager. DoubleTap aims the camera at a guard and clicks twice,
 * stepping after each press and release. The first test loads Level by name so it can be reloaded
 * after persisting; the second builds it once to check the default loadout and the rules of
 * CanTakeDown.
 */
using FenmeLin.MultiTag;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Job22TakeDownTests : EngineTest
{
	/// <summary>
	/// Finds a GameObject by name and returns its T component; the object must exist.
	/// </summary>
	static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

	static void Level(string name)
	{
		Make<GameManager>("GameManager");
		Make<RoomManager>("RoomManager");
		Make<GameProgressBridge>("Bridge");
		var ssm = Make<AudioSource>("Security").gameObject.AddComponent<SecuritySystemManager>();
		ssm.audioAlarm = ssm.GetComponent<AudioSource>();
		var ui = new GameObject("AlarmedUI");
		Make<Text>("AlarmedUI_Title", ui.transform);
		Make<Text>("AlarmedUI_Time", ui.transform);
		var hero = Make<CharacterControl>("Hero");
		hero.tag = "Player";
		var ph = hero.gameObject.AddComponent<PlayerHandler>();
		// Successive take-downs use these in turn: the first lasts 1 second and kills at 0.2, the
		// second lasts 2 seconds and kills at 0.5.
		ph.animKungFu = new[] { new AnimationClip { length = 1 }, new AnimationClip { length = 2 } };
		ph.animKillDelay = new[] { 0.2f, 0.5f };
		ph.takeDownAudio = new AudioClip();
		var isp = hero.gameObject.AddComponent<InitScenePersistence>();
		foreach (string id in new[] { "emp", "stun" })
		{
			var item = Make<CharacterItem>(id, hero.transform);
			item.id = id;
			item.weaponObject = Make<GunWeapon>(id + "Gun", item.transform).gameObject;
			item.weaponObject.GetComponent<GunWeapon>().RaycastMaxLength = 20;
			if (id == "emp") isp.empWeapon = item; else isp.stunWeapon = item;
		}
		for (int i = 1; i <= 2; i++)
		{
			var guard = Make<AudioSource>("Guard" + i).gameObject.AddComponent<CharacterControl>();
			guard.tag = "NPC";
			guard.transform.position = new Vector3(i, 0, 0);
			// The takeDownFar point one unit behind each guard is where the hero is expected to
			// stand before the kill, at (i, 0, -1).
			Child("takeDownFar", guard.transform).transform.localPosition = new Vector3(0, 0, -1);
			guard.gameObject.AddComponent<BoxCollider>();
			guard.gameObject.AddComponent<TakeDownInteraction>().allowDefaultActivation = true;
		}
		// Input listed after the hero, as a level may have it.
		Make<Camera>("Main").tag = "MainCamera";
		Make<UiManager>("UI");
		var slot = Make<InteractionButtonUI>("Slot");
		slot.gameObject.AddComponent<Button>();
		slot.messageText = slot.gameObject.AddComponent<Text>();
		Make<InteractionsUIHandler>("Bar").interactionsUI = new[] { slot.gameObject };
		Make<InputManager>("Input");
	}

	static void DoubleTap(float x)
	{
		// The camera at (x, 0, -5) lines the guard at x up with the clicked screen point (640,
		// 360).
		Camera.main.transform.position = new Vector3(x, 0, -5);
		EngineStandIn.SetMousePosition(new Vector3(640, 360, 0));
		for (int tap = 0; tap < 2; tap++)
		{
			EngineStandIn.SetMouseButton(0, true);
			EngineStandIn.Step();
			EngineStandIn.SetMouseButton(0, false);
			EngineStandIn.Step();
		}
	}

	[Fact]
	public void KungFuTakeDownsCycleAndLevelDataCarriesIntoTheNextLoad()
	{
		// Persisted level data and MissionInfo gadget values are static, so they are set first and
		// reset at the end to keep them out of other tests.
		InitScenePersistence.ClearPersistLevel();
		MissionInfo.gadget_emp = 2;
		MissionInfo.gadget_stun = 0;
		MissionInfo.gadget_kungFu = 1;
		// With SceneBuilder set, LoadScene builds the level by name, which the reload below relies
		// on.
		EngineStandIn.SceneBuilder = Level;
		EngineStandIn.LoadScene("vault");
		EngineStandIn.Step();
		var hero = Find<CharacterControl>("Hero");
		// On first load the emp gun reports 2 rounds from gadget_emp and range 30 instead of the
		// 20 set in Level; with gadget_stun at 0 the hero has no stun item.
		Assert.Equal((2, 30f, false), (Find<GunWeapon>("empGun").MaxBulletAmmo, Find<GunWeapon>("empGun").RaycastMaxLength, hero.HasWeaponItem("stun")));
		for (int i = 1; i <= 2; i++)
		{
			var guard = Find<CharacterControl>("Guard" + i);
			var takeDown = guard.GetComponent<TakeDownInteraction>();
			// Kill time 0.3 * i - 0.1 gives 0.2 for the first guard and 0.5 for the second,
			// matching animKillDelay.
			float delay = 0.3f * i - 0.1f;
			DoubleTap(i);
			// Just before the kill the guard is alive and the hero is at its takeDownFar point;
			// 0.2 seconds later the guard is dead, tagged DeadGuard, has played a one-shot, and
			// the interaction is still busy.
			EngineStandIn.Run(delay - 0.1f);
			Assert.True(guard.IsAlive() && hero.GetPosition() == new Vector3(i, 0, -1));
			EngineStandIn.Run(0.2f);
			Assert.False(guard.IsAlive() || !takeDown.IsBusy());
			Assert.True(Tags.HasTag(guard.gameObject, "DeadGuard") && guard.GetComponent<AudioSource>().LastOneShot);
			// Running to 0.1 past the clip's end (length i) frees the interaction for the next
			// guard.
			EngineStandIn.Run(i - delay + 0.1f);
			Assert.False(takeDown.IsBusy());
		}

		// The empty emp gun and the alarm raised here must survive PersistLevelData and the
		// reload.
		Find<GunWeapon>("empGun").MaxBulletAmmo = 0;
		Object.FindObjectOfType<SecuritySystemManager>().OnSecurityLazerDetection(null);
		EngineStandIn.Run(1);
		hero.GetComponent<InitScenePersistence>().PersistLevelData();
		EngineStandIn.LoadScene("vault");
		EngineStandIn.Step();
		// After reload the emptied gun keeps 0 rounds and range 20, and the alarm, its UI and a
		// stealth score of 80 carry over.
		Assert.Equal((0, 20f, false), (Find<GunWeapon>("empGun").MaxBulletAmmo, Find<GunWeapon>("empGun").RaycastMaxLength, Find<CharacterControl>("Hero").HasWeaponItem("stun")));
		Assert.InRange(Object.FindObjectOfType<SecuritySystemManager>().timeRemaining, 118, 119.1f);
		Assert.True(GameObject.Find("AlarmedUI").activeSelf);
		Assert.Equal(80, Object.FindObjectOfType<GameProgressBridge>().stealthScore);
		Assert.Empty(Errors);
		InitScenePersistence.ClearPersistLevel();
		MissionInfo.gadget_emp = -1;
	}

	[Fact]
	public void TestLoadoutWithoutMissionInfoAndTakeDownNeedsALiveTargetInReachWithNoneUnderWay()
	{
		InitScenePersistence.ClearPersistLevel();
		MissionInfo.gadget_emp = -1;
		// A leftover static score of 35 must not reach a level built directly, which starts at
		// 100.
		InitScenePersistence.stealthScore = 35; // left by an earlier level
		EngineStandIn.Build(() => Level("vault"));
		EngineStandIn.Step();
		var hero = Find<CharacterControl>("Hero");
		var near = Find<CharacterControl>("Guard1");
		var far = Find<CharacterControl>("Guard2");
		// With gadget_emp at -1 the gadgets keep a default of 2 rounds each instead of MissionInfo
		// values.
		Assert.Equal((2, 2, 100), (hero.GetItem("emp").GetWeaponRemainingAmmo(), hero.GetItem("stun").GetWeaponRemainingAmmo(), Object.FindObjectOfType<GameProgressBridge>().stealthScore));
		// At x = 5 the far guard is out of reach.
		far.transform.position = new Vector3(5, 0, 0);
		Assert.True(hero.CanTakeDown(near));
		Assert.False(hero.CanTakeDown(far) || hero.CanTakeDown(hero) || hero.CanTakeDown(null));
		hero.TakeDown(near);
		// While a take-down is pending even the near guard cannot be targeted; StopTakeDown
		// cancels it and leaves the guard alive and targetable.
		Assert.True(hero.IsTakeDownPending() && hero.IsTakingDown(false));
		Assert.False(hero.CanTakeDown(near));
		hero.StopTakeDown();
		EngineStandIn.Run(1);
		Assert.True(near.IsAlive() && hero.CanTakeDown(near));
		// A dead guard cannot be taken down.
		near.Die();
		Assert.False(hero.CanTakeDown(near));
	}
}
