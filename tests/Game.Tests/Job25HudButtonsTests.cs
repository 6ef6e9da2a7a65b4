/*
 * Checks a UiCustomButtonList that builds HUD buttons from templates under templateRoot into
 * contentSection. Item gives the owner a gun item with an id and group; Template makes a button
 * with a static logic choice; GunButtons adds a first template repeated once per item of group gun
 * held by the current player. The first test clicks weapon, gadget, stance, drop and auto buttons
 * and reads what their trees receive. The second checks that a list built before any player exists
 * fills in once one is found.
 */
using BehaviorDesigner.Runtime;
using FenmeLin.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Job25HudButtonsTests : EngineTest
{
	/// <summary>
	/// No Step follows the click; the tests advance time themselves.
	/// </summary>
	static void Click(Component c) { c.GetComponent<Button>().onClick.Invoke(); }

	static CharacterItem Item(string id, string group, Transform owner)
	{
		var item = Make<CharacterItem>(id, owner);
		item.id = id;
		item.group = group;
		var gun = Make<GunWeapon>(id + "Gun", item.transform);
		item.weaponObject = gun.gameObject;
		gun.MaxBulletAmmo = 2;
		gun.RaycastMaxLength = 50;
		gun.damageNear = 1;
		return item;
	}

	static UiCustomButton Template(string name, Transform root, UiCustomButton.LogicHandlingStatic logic)
	{
		var b = Make<UiCustomButton>(name, root);
		b.builtInLogic = logic;
		return b;
	}

	// A HUD list whose first template makes one button per gun of the current player.
	static UiCustomButton GunButtons(out UiCustomButtonList hud)
	{
		hud = Make<UiCustomButtonList>("Hud");
		hud.templateRoot = Child("Templates", hud.transform).transform;
		hud.contentSection = Child("Content", hud.transform).transform;
		var weapon = Template("Weapon", hud.templateRoot, 0);
		weapon.creationType = UiCustomButton.CreationType.ItemsCurrentPlayer;
		weapon.filterGroup = "gun";
		return weapon;
	}

	[Fact]
	public void Job25ButtonsPerPlayerItemToggleWeaponsStanceDragAndAutoAndFeedTheirTrees()
	{
		UiCustomButtonList hud = null;
		CharacterControl hero = null, guard = null;
		EngineStandIn.Build(() =>
		{
			Make<GameManager>("GameManager");
			Make<UiManager>("UI");
			hero = Make<CharacterControl>("Hero");
			hero.tag = "Player";
			Item("pistol", "gun", hero.transform);
			Item("rifle", "gun", hero.transform);
			Item("emp", "emp", hero.transform);
			guard = Make<BoxCollider>("Guard").gameObject.AddComponent<CharacterControl>();
			guard.transform.position = new Vector3(0, 0, 5);
			var weapon = GunButtons(out hud);
			weapon.builtInLogicItem = UiCustomButton.LogicHandlingItem.selectHolsterWeapon;
			var tree = weapon.onClick = weapon.gameObject.AddComponent<BehaviorTree>();
			foreach (string n in new[] { "m.button", "m.item", "m.player", "m.selected" }) tree.SetVariable(n, new SharedGameObject());
			tree.SetVariable("m.itemid", new SharedString());
			tree.SetVariable("m.hitpos", new SharedVector3());
			var emp = Template("Emp", hud.templateRoot, 0);
			emp.creationType = UiCustomButton.CreationType.ItemsCurrentPlayer;
			emp.filterId = "emp";
			emp.builtInLogicItem = UiCustomButton.LogicHandlingItem.useItem;
			Template("Stance", hud.templateRoot, UiCustomButton.LogicHandlingStatic.toggleStance);
			Template("Drop", hud.templateRoot, UiCustomButton.LogicHandlingStatic.dropDragBody);
			var auto = Template("Auto", hud.templateRoot, UiCustomButton.LogicHandlingStatic.automaticToggle);
			auto.onChangeState = auto.gameObject.AddComponent<BehaviorTree>();
			auto.onChangeState.SetVariable("m.toggled", new SharedBool());
		});
		EngineStandIn.Step();
		// Two gun items give two weapon buttons, plus one each for emp, stance, drop and auto:
		// six.
		var buttons = hud.contentSection.GetComponentsInChildren<UiCustomButton>();
		Assert.Equal(6, buttons.Length);

		// A weapon click selects that weapon and toggles its button; clicking the other button
		// switches weapon and untoggles the first.
		Click(buttons[0]);
		EngineStandIn.Run(0.6f);
		Assert.True(hero.IsWeaponSelected("pistol") && buttons[0].IsToggled());
		Click(buttons[1]);
		EngineStandIn.Run(1.2f);
		Assert.True(hero.IsWeaponSelected("rifle") && buttons[1].IsToggled() && !buttons[0].IsToggled());
		// With the guard selected, clicking the current weapon again leaves no weapon selected,
		// and its tree receives the item id, item, player, selected guard, the guard's position as
		// hit point, and the button.
		GameManager.instance.GetUiManager().SelectObject(guard.gameObject);
		Click(buttons[1]);
		EngineStandIn.Run(0.6f);
		Assert.False(hero.IsWeaponSelected(false));
		System.Func<string, object> m = n => buttons[1].onClick.GetVariable("m." + n).GetValue();
		Assert.Equal(new object[] { "rifle", hero.GetItem("rifle").gameObject, hero.gameObject, guard.gameObject, guard.transform.position, buttons[1].gameObject },
			new[] { m("itemid"), m("item"), m("player"), m("selected"), m("hitpos"), m("button") });

		// The emp button uses its item on the selected guard, killing it and spending one of two
		// rounds.
		Click(buttons[2]);
		EngineStandIn.Run(2f);
		Assert.False(guard.IsAlive());
		Assert.Equal(1, hero.GetItem("emp").GetWeaponRemainingAmmo());
		Click(buttons[3]);
		EngineStandIn.Run(0.4f);
		Assert.True(hero.IsCrouched() && buttons[3].IsToggled());
		// The drop button is hidden until the hero drags a body, and clicking it ends the drag.
		Assert.False(buttons[4].IsVisible());
		hero.Drag(guard);
		EngineStandIn.Run(0.6f);
		Assert.True(buttons[4].IsVisible());
		Click(buttons[4]);
		Assert.False(hero.IsDragging(true));

		// The first click writes true into m.toggled; the button is then expected still toggled
		// after the clicks made under blocked input and with time stopped.
		Click(buttons[5]);
		Assert.Equal(true, buttons[5].onChangeState.GetVariable("m.toggled").GetValue());
		GameManager.instance.BlockAllGameInput(true);
		Click(buttons[5]);
		GameManager.instance.BlockAllGameInput(false);
		Time.timeScale = 0;
		Click(buttons[5]);
		Assert.True(buttons[5].IsToggled());
		Time.timeScale = 1;

		// Deleting the rifle removes its button at the next step, leaving five.
		hero.DeleteItem("rifle");
		EngineStandIn.Step();
		Assert.Equal(5, hud.GetListCount());
		Assert.Empty(Errors);
	}

	[Fact]
	public void AListStartedWithNoPlayerFollowsTheFirstOne()
	{
		UiCustomButtonList hud = null;
		CharacterControl hero = null;
		EngineStandIn.Build(() =>
		{
			Make<GameManager>("GameManager");
			hero = Make<CharacterControl>("Hero");
			Item("pistol", "gun", hero.transform);
			GunButtons(out hud);
		});
		// No object is tagged Player yet, so the list starts empty; after tagging, asking
		// GameManager for the current player adds the pistol button at once, without a Step.
		EngineStandIn.Step();
		Assert.Equal(0, hud.GetListCount());
		hero.tag = "Player";
		GameManager.instance.GetCurrentPlayer();
		Assert.Equal(1, hud.GetListCount());
		Assert.Empty(Errors);
	}
}
