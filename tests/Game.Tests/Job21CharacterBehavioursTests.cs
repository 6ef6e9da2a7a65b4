/*
 * Builds scenes with EngineStandIn.Build, then advances time with Run or Step and checks
 * behaviour-tree tasks, sight and character orders against the resulting state. The first test
 * chains one guard tree through input blocking, animation, movement, sight, UI, camera and
 * game-over tasks. The second reuses one zone tree for each character that enters. The third
 * checks what sight depends on and which tasks fail when a required part is absent. The fourth
 * checks how queued orders report while pending and when they are refused.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.FenmeLin;
using UnityEngine;
using Xunit;

public class Job21CharacterBehavioursTests : EngineTest
{
	/// <summary>
	/// One-second clip shared by every animation task in the cutscene; the Run durations below are
	/// chosen around this length.
	/// </summary>
	static readonly AnimationClip clip = new AnimationClip { length = 1 };

	/// <summary>
	/// Places a tagged character at (0, 0, z); tests use the tags Player and NPC to tell the hero
	/// from guards.
	/// </summary>
	static CharacterControl Character(string name, string tag, float z)
	{
		// The NavMeshAgent is made first and CharacterControl is added to the same GameObject, so
		// the agent can later be checked through GetComponent on the guard.
		var cc = Make<NavMeshAgent>(name).gameObject.AddComponent<CharacterControl>();
		cc.tag = tag;
		cc.transform.position = new Vector3(0, 0, z);
		return cc;
	}

	[Fact]
	public void AGuardCutsceneRunsEveryTaskThroughCharacterUiAndCameras()
	{
		// Locals start as null and are assigned inside the Build callback, because they are read
		// after Build returns.
		GameManager gm = null;
		UiManager ui = null;
		CameraManager cams = null;
		Camera main = null, security = null;
		CharacterControl guard = null, hero = null;
		BehaviorTree bt = null;
		EngineStandIn.Build(() =>
		{
			gm = Make<GameManager>("GameManager");
			// Set far beyond the 4.1 seconds (0.5 + 1.8 + 1.8) that the test advances in total.
			gm.gameOverDelay = 60;
			ui = Make<UiManager>("UI");
			ui.messageUI = Child("Message", ui.transform);
			ui.skipUI = Child("Skip", ui.transform);
			ui.gameOverUI = Child("GameOver", ui.transform);
			cams = Make<CameraManager>("Cameras");
			cams.transitionCamera = Make<Camera>("Transition");
			main = Make<Camera>("Main");
			main.tag = "MainCamera";
			security = Make<Camera>("Security");
			// The security camera starts off; SwitchToCam turns it on, and the final assertion
			// expects the tree's CancelSwitchCamera to have brought the main camera back.
			security.enabled = false;
			// The hero at z = 1.5 is ahead of the guard at z = -1, who faces +z by default, so the
			// sight tasks can find it; its TakeDownInteraction is what StartInteraction uses.
			hero = Character("Hero", "Player", 1.5f);
			hero.gameObject.AddComponent<TakeDownInteraction>();
			guard = Character("Guard", "NPC", -1);
			bt = guard.gameObject.AddComponent<BehaviorTree>();
			// The assertions assume these tasks run one after another in list order, with Success
			// reported only after SetGameOver.
			bt.tasks.AddRange(new Task[] {
				new BlockAllGameInput(), new ShowSkipUI(), new SetAnimationSpeed { speed = 2 },
				new OverrideAnimation { animationName = "take-down", animationClip = clip },
				new EnableNavigation { enableNavigation = false },
				new MoveNoNavigation { destination = Child("Post", null), duration = 1 },
				new SetStance { stanceToCrouch = true }, new PlayCustomAnimation { animationClip = clip },
				new PlayCustomAnimationLooped { animationClip = clip }, new SetSightModifier { sightModifier = 2 },
				new CanSee { target = hero.gameObject }, new CanSeeMultiple { storeSeen = new SharedGameObject { Name = "seen" } },
				new StopAimWeapon(), new SilhouetteDiffuseEffect(), new ClearEffect(), new SelectObjectUI(), new ClearSelectedObjectUI(),
				new ShowMessageUI { message = "HALT", displayTime = 1, waitForCompletion = true },
				new StartInteraction { interaction = hero.gameObject }, new CancelSwitchCamera(), new ShowGameOverUI(),
				new BlockOrders(), new Die { animationClip = clip }, new SetGameOver() });
		});
		// The switch lasts 10 seconds, longer than the whole run, so it is still under way when
		// CancelSwitchCamera runs.
		bt.EnableBehavior();
		cams.SwitchToCam(security, 10);
		EngineStandIn.Run(0.5f);
		Assert.Equal(TaskStatus.Running, bt.ExecutionStatus);
		// Half a second into the one-second MoveNoNavigation, the guard that started at z = -1 is
		// expected near z = -0.5.
		Assert.InRange(guard.GetPosition().z, -0.6f, -0.4f);
		Assert.True(gm.IsAllGameInputBlocked() && ui.skipUI.activeSelf);
		// EnableNavigation with false shows up as the guard's NavMeshAgent being disabled.
		Assert.False(guard.GetComponent<NavMeshAgent>().enabled);
		EngineStandIn.Run(1.8f);
		Assert.True(ui.IsShowingMessage() && guard.IsCrouched());
		// CanSeeMultiple stores what it saw in the tree variable named by storeSeen, here "seen",
		// and the hero is expected there.
		Assert.Same(hero.gameObject, bt.GetVariable("seen").GetValue());
		Assert.Null(ui.GetSelected());
		// ClearEffect runs after SilhouetteDiffuseEffect, so the effect is back to None.
		Assert.Equal(ObjectShaderFX.EffectHandler.None, guard.GetComponent<ObjectShaderFX>().effect);
		EngineStandIn.Run(1.8f);
		Assert.Equal(TaskStatus.Success, bt.ExecutionStatus);
		// Both are expected dead: the hero through the take-down started by StartInteraction, the
		// guard through the Die task.
		Assert.False(hero.IsAlive() || guard.IsAlive());
		Assert.True(main.enabled && !security.enabled && ui.gameOverUI.activeSelf && gm.IsGameOver());
		Assert.Equal(2, guard.sightModifier);
		Assert.Empty(Errors);
	}

	[Fact]
	public void AZoneTreeSelectsEachCharacterThatEntersThroughItsBoundVariable()
	{
		UiManager ui = null;
		TriggerZone zone = null;
		CharacterControl[] guards = null;
		EngineStandIn.Build(() =>
		{
			Make<GameManager>("GameManager");
			ui = Make<UiManager>("UI");
			Character("Hero", "Player", 0);
			guards = new[] { Character("GuardA", "NPC", 1), Character("GuardB", "NPC", 2) };
			zone = Make<TriggerZone>("Zone");
			zone.onEnterBehavior = zone.gameObject.AddComponent<BehaviorTree>();
			// The task reads its target from the variable m.target instead of a fixed object; the
			// zone is expected to bind each entering character to it.
			zone.onEnterBehavior.tasks.Add(new SelectObjectUI { selectObject = new SharedGameObject { Name = "m.target" } });
		});
		foreach (var guard in guards)
		{
			// Entry is simulated by sending OnTriggerEnter with a collider newly added to the
			// guard; one Step lets the zone's tree run before the selection is read.
			zone.SendMessage("OnTriggerEnter", guard.gameObject.AddComponent<BoxCollider>());
			EngineStandIn.Step();
			Assert.Same(guard.gameObject, ui.GetSelected());
		}
	}

	[Fact]
	public void SightNeedsRangeTimesModifiersFieldOfViewAndAClearRayAndTasksFailWithoutTheirParts()
	{
		CharacterControl guard = null, hero = null;
		GameObject pillar = null;
		EngineStandIn.Build(() =>
		{
			// No GameManager is made here, so SetLevelComplete first fails; one is created near
			// the end so the same task then succeeds.
			Make<GameProgressBridge>("Bridge");
			hero = Character("Hero", "Player", 3);
			guard = Character("Guard", "NPC", 0);
			pillar = Make<BoxCollider>("Pillar").gameObject;
			// The pillar stands between the guard at z = 0 and the hero at z = 3, blocking the
			// first sight check.
			pillar.transform.position = new Vector3(0, 1.7f, 1.5f);
		});
		// Each call puts one task on a fresh BehaviorTree, enables it and steps once, so every
		// task is judged after a single frame on its own tree.
		TaskStatus Run(Task task, GameObject on)
		{
			var tree = on.AddComponent<BehaviorTree>();
			tree.tasks.Add(task);
			tree.EnableBehavior();
			EngineStandIn.Step();
			return tree.ExecutionStatus;
		}
		Assert.Equal(TaskStatus.Failure, Run(new CanSee { target = hero.gameObject }, guard.gameObject));
		// With the pillar gone, a hero visibility modifier of 0.25 alone keeps it unseen; raising
		// visibilityModifier2 to 1 and the guard's sight modifier to 0.5 makes it visible, so
		// range depends on these modifiers.
		pillar.SetActive(false);
		hero.visibilityModifier = 0.25f;
		Assert.False(guard.CanSee(hero));
		hero.visibilityModifier2 = 1;
		guard.SetSightModifier(0.5f, true);
		Assert.True(guard.CanSee(hero));
		// Turned 90 degrees, the guard faces +x and the hero at +z leaves its field of view, so
		// CanSeeMultiple fails.
		guard.transform.rotation = Quaternion.Euler(0, 90, 0);
		Assert.Equal(TaskStatus.Failure, Run(new CanSeeMultiple(), guard.gameObject));
		// A plain object with no CharacterControl makes BlockOrders fail.
		Assert.Equal(TaskStatus.Failure, Run(new BlockOrders(), new GameObject("Crate")));
		Assert.Equal(TaskStatus.Failure, Run(new SetLevelComplete(), guard.gameObject));
		Assert.Equal(TaskStatus.Success, Run(new Die(), guard.gameObject));
		// Die ragdolls the guard, and a dead guard no longer sees the hero.
		Assert.True(guard.ragdolled && !guard.CanSee(hero));
		// Turned 180 degrees, the hero faces -z toward the guard; the four-flag CanSee with only
		// the last flag set returns that dead guard.
		hero.transform.rotation = Quaternion.Euler(0, 180, 0);
		Assert.Same(guard, hero.CanSee(false, false, false, true));
		Make<GameManager>("GameManager");
		Assert.Equal(TaskStatus.Success, Run(new SetLevelComplete(), hero.gameObject));
		// A successful SetLevelComplete loads the scene named levelcomplete.
		Assert.Equal("levelcomplete", Application.loadedLevelName);
	}

	[Fact]
	public void OrdersWaitTheirTurnAsPendingAndBlockedOrDeadCharactersTakeNone()
	{
		CharacterControl cc = null;
		CharacterItem pistol = null;
		EngineStandIn.Build(() =>
		{
			// A bare CharacterControl without NavMeshAgent; the pistol child is its only weapon
			// and serves as its own weaponObject.
			cc = Make<CharacterControl>("Guard");
			pistol = Make<CharacterItem>("Pistol", cc.transform);
			pistol.id = "pistol";
			pistol.weaponObject = pistol.gameObject;
		});
		// Orders are issued back to back, so each later one waits behind the earlier ones.
		cc.TurnTo(Vector3.right);
		cc.MoveNoNavigation(cc.transform, 1, false);
		cc.SelectWeapon("pistol");
		cc.AimWeapon(cc.gameObject);
		cc.UseWeapon();
		// The true argument counts orders still waiting: the turn alone is under way and passes
		// with false, while move, select, aim and use pass only with true.
		Assert.True(cc.IsTurning(false) && cc.IsMoving(true) && cc.IsWeaponSelected(true) && cc.IsAimingWeapon(true) && cc.IsAimingWeaponPending() && cc.IsUsingWeapon(true));
		Assert.False(cc.IsMoving(false) || cc.IsWeaponSelected(false) || cc.IsAimingWeapon(false) || cc.IsUsingWeapon(false));
		// Selection is pending, so GetSelectedWeapon already names the pistol while
		// GetCurrentWeaponItem is still null.
		Assert.Equal((pistol, null), (cc.GetSelectedWeapon(), cc.GetCurrentWeaponItem()));
		EngineStandIn.Run(2.1f);
		// After 2.1 seconds selection has finished, but aiming is still only pending.
		Assert.True(cc.IsWeaponSelected(false) && cc.IsAimingWeapon(true) && !cc.IsAimingWeapon(false));
		// While orders are blocked a new TurnTo is refused, and the waiting aim and use are
		// expected to be gone.
		cc.BlockOrders(true, true);
		cc.TurnTo(Vector3.left);
		Assert.False(cc.IsTurning(true) || cc.IsAimingWeapon(true) || cc.IsUsingWeapon(true));
		cc.BlockOrders(false, false);
		// A dead character ignores SetStance, so it is not crouched even after a second.
		cc.Die();
		cc.SetStance(CharacterControl.CharacterStance.Crouch);
		EngineStandIn.Run(1);
		Assert.False(cc.IsCrouched());
	}
}
