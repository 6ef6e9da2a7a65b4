/*
 * Checks the interaction flow. A tap on a guard selects it and fills the button bar and context
 * menu, and a second tap runs its default takedown. A tap on the floor walks the hero along a
 * rendered path, and weapon shots and drags are started and stopped through the UI. Availability
 * reasons are checked for a lamp and a guard, and composite interactions are driven frame by
 * frame. The UI manager's selection events, timed messages and skip button are tested in a scene
 * of their own.
 */
using BehaviorDesigner.Runtime;
using FenmeLin.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Job20InteractionsTests : EngineTest
{
	UiManager ui;
	InteractionsUIHandler bar;
	UiInteractionContext menu;
	CharacterControl hero, guardA, guardB;
	GunWeapon gun;

	static CharacterControl Guard(string name, float x)
	{
		var g = Make<BoxCollider>(name).gameObject;
		g.tag = "NPC";
		g.transform.position = new Vector3(x, 0.5f, 3);
		// Default activation lets a second tap on the guard run the takedown.
		g.AddComponent<TakeDownInteraction>().allowDefaultActivation = true;
		g.AddComponent<UseWeaponInteraction>();
		g.AddComponent<CheckInteractionAvailability>();
		return g.AddComponent<CharacterControl>();
	}

	void BuildLevel()
	{
		EngineStandIn.Build(() =>
		{
			guardA = Guard("GuardA", 0);
			guardB = Guard("GuardB", 6);
			Make<GameManager>("GameManager");
			ui = Make<UiManager>("UI");
			Make<InputManager>("Input");
			Make<LineRenderer>("Path").gameObject.AddComponent<RenderPath>();
			var cam = Make<Camera>("Main");
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3(0, 1, -5);
			Make<BoxCollider>("Floor").size = new Vector3(100, 0.1f, 100);
			bar = Make<InteractionsUIHandler>("Bar");
			// The bar has three slots; the menu has a single row under Rows.
			bar.interactionsUI = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				var s = Make<InteractionButtonUI>("Button" + i, bar.transform);
				s.gameObject.AddComponent<Button>();
				s.messageText = s.gameObject.AddComponent<Text>();
				bar.interactionsUI[i] = s.gameObject;
			}
			bar.stopInteractionUI = Make<StopDragButton>("StopDrag", bar.transform);
			menu = Make<UiInteractionContext>("Menu");
			menu.contentSection = Child("Rows", menu.transform).transform;
			var row = Make<UiInteractionButton>("Row", menu.contentSection);
			row.iconUI = row.gameObject.AddComponent<Image>();
			menu.cancelIcon = new Sprite();
			hero = Make<CharacterControl>("Hero");
			hero.tag = "Player";
			hero.gameObject.AddComponent<NavMeshAgent>();
			// The hero stands at x=1.5, between GuardA at x=0 and GuardB at x=6.
			hero.transform.position = new Vector3(1.5f, 0, 3);
			var item = Make<CharacterItem>("Gun", hero.transform);
			item.id = item.group = "gun";
			gun = Make<GunWeapon>("Pistol", item.transform);
			item.weaponObject = gun.gameObject;
			// One bullet, so a single shot leaves the gun empty.
			gun.MaxBulletAmmo = gun.damageNear = 1;
			gun.RaycastMaxLength = 50;
		});
		EngineStandIn.Step();
	}

	/// <summary>
	/// Presses and releases over two frames at screen x 640. From the camera at (0, 1, −5), y 300
	/// lands on GuardA and y 100 on the floor.
	/// </summary>
	static void Tap(float y)
	{
		EngineStandIn.SetMousePosition(new Vector3(640, y, 0));
		EngineStandIn.SetMouseButton(0, true);
		EngineStandIn.Step();
		EngineStandIn.SetMouseButton(0, false);
		EngineStandIn.Step();
	}

	InteractionButtonUI Slot(int i) { return bar.interactionsUI[i].GetComponent<InteractionButtonUI>(); }

	[Fact]
	public void Job20SelectionListsInteractionsButtonsRunAndCancelThemDoubleTapRunsDefault()
	{
		BuildLevel();
		Tap(300);
		Assert.Same(guardA.gameObject, ui.GetSelected());
		// With no weapon drawn, the second slot is shown disabled with its reason, and the third
		// slot is active.
		Assert.True(bar.interactionsUI[2].activeSelf && !Slot(1).GetComponent<Button>().interactable);
		Assert.Equal("need to select weapon", Slot(1).messageText.text);
		Assert.Equal(3, menu.GetActiveItemCount());
		// The menu lists three items, and the last one is the cancel entry with the cancel icon.
		Assert.Same(menu.cancelIcon, menu.contentSection.GetChild(2).GetComponent<UiInteractionButton>().iconUI.sprite);
		Tap(300);
		EngineStandIn.Run(1.2f);
		// The second tap runs the default takedown; after 1.2 s the guard is dead and nothing is
		// selected.
		Assert.False(guardA.IsAlive() || ui.GetSelected());

		Tap(100);
		var path = Object.FindObjectOfType<RenderPath>();
		Assert.True(path.HasPath());
		EngineStandIn.Run(2f);
		// The hero walks to the tapped floor point, and the path clears when it arrives.
		Assert.True(Vector3.Distance(new Vector3(0, 0.05f, -2.72f), hero.transform.position) < 0.05f);
		Assert.False(path.HasPath());

		hero.SelectWeapon("gun");
		EngineStandIn.Run(0.6f);
		ui.SelectObject(guardB.gameObject);
		Slot(0).DoInteraction();
		EngineStandIn.Run(0.1f);
		ui.SelectObject(guardB.gameObject);
		// Pressing the same slot again 0.1 s later stops the shot, so a second later GuardB is
		// still alive and the interaction is idle.
		Slot(0).DoInteraction();
		EngineStandIn.Run(1f);
		Assert.True(guardB.IsAlive() && !guardB.GetComponent<UseWeaponInteraction>().IsBusy());
		ui.SelectObject(guardB.gameObject);
		// With the gun drawn, the last menu item is enabled. Invoking the first item clears the
		// selection, and two seconds later the shot has killed GuardB and used up the only bullet.
		Assert.True(menu.contentSection.GetChild(menu.GetActiveItemCount() - 1).GetComponent<Button>().interactable);
		menu.contentSection.GetChild(0).GetComponent<Button>().onClick.Invoke();
		Assert.Null(ui.GetSelected());
		EngineStandIn.Run(2f);
		Assert.False(guardB.IsAlive());
		Assert.Equal(0, gun.MaxBulletAmmo);

		hero.Drag(guardA);
		EngineStandIn.Run(0.6f);
		// Dragging the dead GuardA shows the stop button, and StopDrag hides it after one step.
		Assert.True(bar.stopInteractionUI.gameObject.activeSelf);
		bar.stopInteractionUI.StopDrag();
		EngineStandIn.Step();
		Assert.False(bar.stopInteractionUI.gameObject.activeSelf);
		Assert.Empty(Errors);
	}

	[Fact]
	public void DisabledShotsNameTheMissingEmpRangeOrAmmo()
	{
		BuildLevel();
		var lamp = Make<LightHandler>("Lamp").gameObject.AddComponent<UseWeaponInteraction>();
		lamp.onlyWhenAlive = false;
		lamp.gameObject.AddComponent<CheckInteractionAvailability>();
		var shot = guardA.GetComponent<UseWeaponInteraction>();
		// Joins the availability state and the short message, so an available shot reads
		// "Available " with an empty message.
		System.Func<ObjectInteraction, string> reason = oi => oi.CheckAvailibility(hero.gameObject, Vector3.zero) + " " + oi.shortMessage;
		hero.SelectWeapon("gun");
		EngineStandIn.Run(0.6f);
		// The lamp's interaction needs an EMP, so with the gun drawn it is disabled.
		Assert.Equal("AvailableDisabled need to select emp", reason(lamp));
		Assert.Equal("Available ", reason(shot));
		hero.GetItem("gun").weaponRange = 1;
		// A range of 1 is shorter than the hero's distance to GuardA, about 1.58 from (1.5, 0, 3)
		// to (0, 0.5, 3).
		Assert.Equal("AvailableDisabled out of range", reason(shot));
		gun.MaxBulletAmmo = 0;
		// With the range still 1 and no ammo left, the ammo reason is the one reported.
		Assert.Equal("AvailableDisabled out of ammo", reason(shot));
	}

	[Fact]
	public void CompositeLoopsPingPongUntilStoppedAndADisabledOneIsNotAvailable()
	{
		CompositeInteraction run = new GameObject("Patrol").AddComponent<CompositeInteraction>();
		var steps = new CompositeInteraction[3];
		for (int i = 0; i < 3; i++) steps[i] = new GameObject().AddComponent<CompositeInteraction>();
		run.interactionList = steps;
		run.loop = run.pingPong = true;
		var order = "";
		run.Interact(null, Vector3.zero);
		// One step is busy per frame; the looping ping-pong walks 0, 1, 2, 1, 0, 1, 2 without
		// repeating the end steps.
		for (int f = 0; f < 7; f++, EngineStandIn.Step()) order += System.Array.FindIndex(steps, s => s.IsBusy());
		Assert.Equal("0121012", order);
		run.StopInteraction();
		// Stopping clears the composite and its current step at once; the other steps are idle
		// shortly after.
		Assert.False(run.IsBusy() || steps[2].IsBusy());
		EngineStandIn.Run(0.1f);
		Assert.True(System.Array.TrueForAll(steps, s => !s.IsBusy()));
		var idle = new GameObject("Idle").AddComponent<CompositeInteraction>();
		(idle.interactionList, idle.loop) = (new ObjectInteraction[2], true);
		// Null entries in a looping list must not block Interact; running it on a task with a
		// 2-second wait catches a call that never returns.
		Assert.True(System.Threading.Tasks.Task.Run(() => idle.Interact(null, Vector3.zero)).Wait(2000));
		EngineStandIn.Step();
		Assert.True(idle.IsBusy());
		steps[0].enabled = false;
		// A disabled component reports NotAvailable.
		Assert.Equal(ObjectInteraction.AvailabilityState.NotAvailable, steps[0].CheckAvailibility(null, Vector3.zero));
	}

	[Fact]
	public void SelectionNotifiesPropsMessagesHideAfterTheirTimeOrStayAndSkipSwapsTrees()
	{
		UiManager ui = null;
		PropControl crate = null, safe = null;
		BehaviorTree cutscene = null, after = null;
		EngineStandIn.Build(() =>
		{
			Make<GameManager>("GameManager");
			Make<CharacterControl>("Hero").tag = "Player";
			ui = Make<UiManager>("UI");
			ui.messageUI = Child("Message", ui.transform);
			ui.skipUI = Child("Skip", ui.transform);
			crate = Make<PropControl>("Crate");
			Child("Lid", crate.transform);
			safe = Make<PropControl>("Safe");
			cutscene = Make<BehaviorTree>("Cutscene");
			after = Make<BehaviorTree>("After");
		});
		EngineStandIn.Step();
		string log = "";
		crate.OnSelectUI += () => log += "+";
		crate.OnDeselectUI += () => log += "-";
		// Selecting a child object resolves to the object carrying the PropControl.
		Assert.True(ui.SelectObject(crate.transform.Find("Lid").gameObject));
		Assert.Same(crate.gameObject, ui.GetSelected());
		ui.SelectObject(safe.gameObject);
		Assert.False(ui.SelectObject(null));
		// Selecting the Safe prop deselects Crate, and selecting null returns false, so the log
		// holds one select and one deselect.
		Assert.Equal("+-", log);

		ui.ShowMessage("VAULT OPEN", 1);
		EngineStandIn.Run(0.5f);
		ui.ShowMessage("RUN", 0);
		EngineStandIn.Run(1f);
		// A time of zero keeps a message up, and the newer message also overrides the earlier
		// message's 1-second timer.
		Assert.True(ui.IsShowingMessage() && ui.messageUI.activeSelf);
		ui.ShowMessage("GO", 0.5f);
		EngineStandIn.Run(0.6f);
		// A 0.5 s message is gone after 0.6 s.
		Assert.False(ui.IsShowingMessage() || ui.messageUI.activeSelf);

		cutscene.EnableBehavior();
		ui.ShowSkipUI(true, cutscene.gameObject, after.gameObject);
		Assert.True(ui.skipUI.activeSelf);
		ui.OnClickSkip();
		Assert.False(ui.skipUI.activeSelf);
		// Skipping hides the button, stops the cutscene tree and starts the tree given as the next
		// one.
		Assert.Equal("Inactive Running", cutscene.ExecutionStatus + " " + after.ExecutionStatus);
	}
}
