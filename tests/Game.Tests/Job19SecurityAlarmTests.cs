/*
 * Checks the security alarm in a vault with a security camera, a lamp that ignores the alarm,
 * laser doors, a timed laser sharing one trigger zone, and a 10-second close-down. Detections
 * raise the alarm once, each new detection costs stealth score, and the countdown ends in game
 * over and the gameover scene. A continued alarm or a dead guard leaves the score unchanged. The
 * last test checks that level complete acts only once and blocks game over.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Job19SecurityAlarmTests : EngineTest
{
	SecuritySystemManager ssm;
	GameProgressBridge bridge;
	Text title, time;
	Collider hero, crate;
	CharacterControl guard;
	TriggerZone pass, zone;
	LightHandler cam, lamp;
	GameObject beams, timed;

	static LightHandler Lamp(string name)
	{
		var lh = Make<LightHandler>(name);
		lh.attachedLight = lh.gameObject.AddComponent<Light>();
		lh.lightDetection = lh.gameObject.AddComponent<LightDetectionManager>();
		lh.lightDetection.lightRadius = 4;
		return lh;
	}

	void BuildVault()
	{
		EngineStandIn.Build(() =>
		{
			Make<GameManager>("GameManager");
			Make<RoomManager>("Rooms");
			bridge = Make<GameProgressBridge>("Bridge");
			bridge.stealthScore = 100;
			var ui = new GameObject("AlarmedUI").transform;
			title = Make<Text>("AlarmedUI_Title", ui);
			title.text = "ALARM";
			time = Make<Text>("AlarmedUI_Time", ui);
			ssm = Make<AudioSource>("Security").gameObject.AddComponent<SecuritySystemManager>();
			ssm.audioAlarm = Make<AudioSource>("Siren");
			// 441000 samples at 44100 Hz make a 10-second clip, used for both the siren and the
			// alarmed ambience.
			ssm.audioAlarm.clip = ssm.audioAmbientAlarmed = AudioClip.Create("siren", 441000, 1, 44100, false);
			ssm.secondsToCloseDown = 10;
			cam = Lamp("Cam");
			cam.isSecurityCam = true;
			lamp = Lamp("Lamp");
			lamp.blockAlarmEffect = true;
			hero = Make<BoxCollider>("Hero");
			hero.tag = "Player";
			hero.gameObject.AddComponent<CharacterControl>().transform.position = new Vector3(20, 0, 0);
			guard = Make<CharacterControl>("Guard");
			crate = Make<BoxCollider>("Crate");
			crate.gameObject.AddComponent<PropControl>();
			var door = Make<DoorLazers>("Door");
			beams = door.rootLazers = Child("Beams", door.transform);
			// Pass counts props for the door's NPC lasers and also acts as the timed laser's
			// player zone.
			door.tzNPCLazerPass = pass = Make<TriggerZone>("Pass");
			pass.triggerType = TriggerZone.TriggerType.PropControl;
			door.tzPlayer = zone = Make<TriggerZone>("Zone");
			zone.onEnterBehavior = zone.gameObject.AddComponent<BehaviorDesigner.Runtime.BehaviorTree>();
			zone.onEnterBehavior.SetVariable("m.target", new BehaviorDesigner.Runtime.SharedGameObject());
			var tl = Make<TimedLazer>("Timed");
			timed = tl.rootLazers = Child("TimedBeams", tl.transform);
			tl.tzPlayer = pass;
		});
		EngineStandIn.Step();
	}

	[Fact]
	public void Job19DetectionsStartTheAlarmOnceCountDownAndEndTheGame()
	{
		// Marks a mission as running so the test can see game over clear it.
		StorageUtil.SetValueInt("gp.running", 1);
		BuildVault();
		pass.SendMessage("OnTriggerEnter", crate);
		pass.SendMessage("OnTriggerEnter", hero);
		zone.SendMessage("OnTriggerEnter", hero);
		EngineStandIn.Step();
		// While the crate is inside Pass, nothing alarms yet: the beams, alarm UI and timed beams
		// all stay off.
		Assert.False(beams.activeSelf || title.gameObject.activeInHierarchy || timed.activeSelf);
		// Pass is a prop zone, so the hero counts only in Zone.
		Assert.Equal(new[] { 1, 0, 1 }, new[] { pass.PropsInZoneCount(), pass.CharactersInZoneCount(), zone.CharactersInZoneCount() });
		Assert.Equal(hero.gameObject, zone.onEnterBehavior.GetVariable("m.target").GetValue());

		pass.SendMessage("OnTriggerExit", crate);
		EngineStandIn.Step();
		// The crate leaving Pass sets off the alarm and takes 20 off stealth, from 100 to 80.
		Assert.True(beams.activeSelf && title.gameObject.activeInHierarchy && ssm.audioAlarm.isPlaying);
		Assert.Equal(80, bridge.stealthScore);
		// The camera turns red, while the lamp with blockAlarmEffect stays white.
		Assert.Equal(Color.red, cam.attachedLight.color);
		Assert.Equal(Color.white, lamp.attachedLight.color);
		zone.SendMessage("OnTriggerExit", hero);
		hero.transform.position = cam.transform.position;
		ssm.OnGuardDetection(guard.gameObject);
		EngineStandIn.Run(1.6f);
		Assert.Equal("DETECTED BY GUARD", title.text);
		// 1.6 s into the 10-second countdown leaves 8.4 s, which shows as 00:08.
		Assert.Equal("00:08", time.text);
		Assert.True(timed.activeSelf);
		EngineStandIn.Run(1.5f);
		// The guard-detection title has reverted to the starting "ALARM", but no score has been
		// taken for it yet.
		Assert.Equal("ALARM", title.text);
		Assert.Equal(80, bridge.stealthScore);
		Assert.True(ssm.GetComponent<AudioSource>().isPlaying);
		EngineStandIn.Run(2f);
		// The cost of the guard detection arrives later, dropping stealth from 80 to 60.
		Assert.Equal(60, bridge.stealthScore);

		EngineStandIn.Run(5.1f);
		// 1.6 + 1.5 + 2 + 5.1 = 10.2 s, which passes the 10-second close-down.
		Assert.True(GameManager.instance.IsGameOver());
		Assert.False(GameProgress.HasMissionInProgress(out int c, out int m));
		EngineStandIn.Run(2.1f);
		Assert.Equal("gameover", Application.loadedLevelName);
		Assert.Empty(Errors);
	}

	[Fact]
	public void ContinuedAlarmResumesWithoutScoreHitAndSuspicionCostsFiveUnlessTheGuardIsDead()
	{
		BuildVault();
		ssm.OnContinueAlarm(75);
		EngineStandIn.Step();
		Assert.True(title.gameObject.activeInHierarchy);
		// 75 s remaining minus one frame shows as 01:14, and continuing the alarm costs no score.
		Assert.Equal("01:14", time.text);
		// Suspicion from a live guard costs 5; suspicion from a dead guard, like the body
		// detection below, costs nothing.
		ssm.OnGuardSuspision(guard.gameObject);
		Assert.Equal(95, bridge.stealthScore);
		guard.Die();
		ssm.OnGuardSuspision(guard.gameObject);
		ssm.OnGuardBodyDetection(guard.gameObject);
		Assert.Equal(95, bridge.stealthScore);
	}

	[Fact]
	public void LevelCompleteActsOnceAndBlocksGameOver()
	{
		EngineStandIn.Build(() =>
		{
			Make<GameManager>("GameManager");
			Make<GameProgressBridge>("Bridge").stealthScore = 70;
		});
		GameManager gm = GameManager.instance;
		gm.LevelComplete();
		Assert.Equal(70, StorageUtil.GetValueInt("gp.result-stealth"));
		StorageUtil.SetValueInt("gp.result-stealth", 0);
		gm.LevelComplete();
		gm.GameOver();
		// The second LevelComplete does not rewrite the result, and GameOver after it has no
		// effect.
		Assert.Equal(0, StorageUtil.GetValueInt("gp.result-stealth"));
		Assert.True(gm.IsLevelComplete() && !gm.IsGameOver());
		EngineStandIn.Run(2.5f);
		Assert.Equal("levelcomplete", Application.loadedLevelName);
	}
}
