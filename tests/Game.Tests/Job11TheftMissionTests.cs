using FenmeLin.MultiTag;
using UnityEngine;
using Xunit;

public class Job11TheftMissionTests : EngineTest
{
	TheftRandomMissionManager mm;
	GameProgressBridge bridge;
	GameObject loot, vase, stand;
	RandomItemPlaceholder spot, backup;
	Location lit;
	RandomPatrolLocation patrol;
	string lootName = "Statue";
	bool withSpot = true;

	/// <summary>
	/// BuildLevel runs only for a scene named "museum", so Start only works while the generated
	/// mission's first template has that name; any other scene leaves the fields null.
	/// </summary>
	public Job11TheftMissionTests()
	{
		EngineStandIn.SceneBuilder = name => { if (name == "museum") BuildLevel(); };
	}

	/// <summary>
	/// Each object gets its own x position, so comparing positions shows which placeholder or
	/// location received the loot or patrol.
	/// </summary>
	static T At<T>(string name, float x) where T : Component
	{
		var c = Make<T>(name);
		c.transform.position = Vector3.right * x;
		return c;
	}

	void BuildLevel()
	{
		Make<GameManager>("GameManager");
		(bridge = Make<GameProgressBridge>("Bridge")).stealthScore = 100;
		(loot, vase) = (new GameObject(lootName), new GameObject("Bust"));
		if (withSpot) (spot = At<RandomItemPlaceholder>("Spot", 1)).replaceInSceneItem = vase;
		(backup = At<RandomItemPlaceholder>("Backup", 2)).isBackupPlaceholder = true;
		backup.backUpRoot = stand = new GameObject("Stand");
		At<RandomDoor>("DoorA", 3)._isPlayerStart = true;
		At<RandomDoor>("DoorB", 4);
		At<RandomDoor>("DoorC", 5);
		var lamp = Make<LightHandler>("Lamp");
		lamp.isStaticSource = true;
		(lit = At<Location>("Lit", 6)).withinLight = lamp;
		// LitUsed is in the same static light as Lit but already has the LocationUsed tag, and
		// Dark has no light, so Lit is the only free lit location for the patrol.
		var used = At<Location>("LitUsed", 7);
		used.withinLight = lamp;
		Tags.AddTag(used.gameObject, "LocationUsed");
		At<Location>("Dark", 8);
		patrol = Make<RandomPatrolLocation>("Patrol");
	}

	void Start(int diff)
	{
		mm = new GameObject().AddComponent<TheftRandomMissionManager>();
		mm.GenerateMission(diff);
		EngineStandIn.LoadScene(mm.templateList[0]);
		EngineStandIn.Step();
	}

	(int, int, int, int, int, int) Results()
	{
		return (mm.resultStealthScore, mm.resultTimeScore, mm.resultDifficultyScore, mm.resultSubScore, mm.resultRetryPenalty, mm.resultFinalScore);
	}

	[Fact]
	public void TheftMissionPlacesLootDoorsPatrolsRestartsAtCheckpointAndScores()
	{
		Start(3);
		// With the regular spot present, the loot moves onto it, the vase it replaces is hidden
		// and the unused backup is deactivated.
		Assert.Equal((spot.transform.position, false, false), (loot.transform.position, vase.activeSelf, backup.gameObject.activeSelf));
		// Spare is added after generation; all four draws returning it show that the spot and
		// backup already in use are no longer offered.
		var spare = At<RandomItemPlaceholder>("Spare", 9);
		for (int i = 0; i < 4; i++) Assert.Same(spare, RandomItemPlaceholder.GetRandomPlaceholder());
		// Exactly one door reports itself as the player start.
		Assert.Single(Object.FindObjectsOfType<RandomDoor>(), d => d.IsPlayerStart());
		// The patrol moves onto Lit, which then gets the LocationUsed tag.
		Assert.Equal((lit.transform.position, true), (patrol.transform.position, Tags.HasTag(lit.gameObject, "LocationUsed")));

		bridge.stealthScore = 60;
		GameManager.instance.GameOver();
		EngineStandIn.Run(2.1f);
		// After game over with a checkpoint, tries rises to 2 and stealth 60 carries over in
		// InitScenePersistence. bridge now refers to the rebuilt scene's bridge, which BuildLevel
		// resets to 100.
		Assert.Equal((2, 2, 60, true, 100), (mm.resultTries, mm.GetNrOfCheckpoint(true), InitScenePersistence.stealthScore, InitScenePersistence.isCheckpointRestart, bridge.stealthScore));

		bridge.stealthScore = 70;
		EngineStandIn.Step(30);
		GameManager.instance.LevelComplete();
		EngineStandIn.Step();
		// The same manager instance carries into the result scene.
		Assert.Equal(("random_missioncomplete", mm), (Application.loadedLevelName, TheftRandomMissionManager.instance));
		// The breakdown adds up: 700 + 570 + 300 = 1570 subtotal, and 1570 − 250 retry penalty =
		// 1320 final.
		Assert.Equal((700, 570, 300, 1570, 250, 1320), Results());
		Assert.Empty(Errors);
	}

	[Fact]
	public void LoneBackupTakesTheLootAndWithoutCheckpointsTheMissionFails()
	{
		(withSpot, lootName) = (false, "Diamond");
		Start(10);
		// With no regular spot, the backup placeholder takes the loot and its stand object stays
		// active.
		Assert.Equal((backup.transform.position, true), (loot.transform.position, stand.activeSelf));
		GameManager.instance.GameOver();
		EngineStandIn.Run(2.1f);
		// At this difficulty, game over returns to main with no checkpoint restart and clears the
		// manager instance.
		Assert.Equal(("main", false, null), (Application.loadedLevelName, InitScenePersistence.isCheckpointRestart, TheftRandomMissionManager.instance));
	}

	[Fact]
	public void ScoreBreakdownFloorsTimeAndPenaltyAtZero()
	{
		Start(1);
		(bridge.stealthScore, mm.resultTries, mm.timeBonus) = (0, 4, 10);
		EngineStandIn.Step(11);
		GameManager.instance.LevelComplete();
		// Time and final both come out at 0; difficulty 100 equals the subtotal, and the 100
		// penalty cancels it out.
		Assert.Equal((0, 0, 100, 100, 100, 0), Results());
	}
}
