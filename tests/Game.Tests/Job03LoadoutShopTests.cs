/*
 * Drives a loadout shop scene built in code: economy, loadout, currency shop, an item list with
 * one row per good, weapon, gadget and upgrade blades and their buttons. Ui and Wire make UI
 * objects and fill a script's empty reference fields with new children, and Scene wires everything
 * inside a scene build so scripts wake only once all links are set. The tests buy, equip and
 * upgrade weapons and check prices, labels, attribute cells and saved flags, keep the two newest
 * gadgets, move a blade pushed by its child, and check the purchase rules of virtual goods.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using VG = VirtualGoodData.VirtualGoodType;

public class Job03LoadoutShopTests : EngineTest
{
	// A UI object; all but text and images draw an Image.
	internal static T Ui<T>(string name, Transform parent) where T : Component
	{
		var go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent, false);
		if (typeof(T) != typeof(Text) && typeof(T) != typeof(Image)) go.AddComponent<Image>();
		return go.AddComponent<T>();
	}

	// Links a script's empty Text/Image/Button/GameObject fields to new children.
	internal static T Wire<T>(T c) where T : Component
	{
		// GetFields gives only public instance fields and only null ones are filled, so a field
		// set before Wire, such as the gadget blade's upgrades label, stays as it is; fields of
		// other types stay null, and each new child takes the field's name.
		foreach (var f in c.GetType().GetFields().Where(f => f.GetValue(c) == null))
		{
			if (f.FieldType == typeof(GameObject)) f.SetValue(c, Child(f.Name, c.transform));
			else if (f.FieldType == typeof(Text)) f.SetValue(c, Ui<Text>(f.Name, c.transform));
			else if (f.FieldType == typeof(Image)) f.SetValue(c, Ui<Image>(f.Name, c.transform));
			else if (f.FieldType == typeof(Button)) f.SetValue(c, Ui<Button>(f.Name, c.transform));
		}
		return c;
	}

	/// <summary>
	/// priceC1 is the cash price and priceC2 the diamond price; with no upgrades given the params
	/// array is empty, not null.
	/// </summary>
	static VirtualGoodData Good(string name, VG type, int cash, int diamonds = 0, params VirtualGoodData[] upgrades)
	{
		var g = ScriptableObject.CreateInstance<VirtualGoodData>();
		g.name = g.itemName = name;
		(g.itemType, g.priceC1, g.priceC2, g.upgrades) = (type, cash, diamonds, upgrades);
		return g;
	}

	// The currency shop: tabs under a hidden root, their pages off in the scene file.
	internal static UiShop BuildShop(Transform parent)
	{
		var shop = Make<UiShop>("Shop", parent);
		shop.uiRoot = Child("ShopUI", shop.transform);
		UiShopTabButton Tab(string name)
		{
			var tab = Wire(Ui<UiShopTabButton>(name, shop.uiRoot.transform));
			tab.selectedColor = Color.green;
			// Every tab page starts hidden, so a test can tell which page the shop opened.
			tab.rootContent.SetActive(false);
			return tab;
		}
		(shop.tabSpecial, shop.tabLives, shop.tabCash, shop.tabDiamonds) = (Tab("Special"), Tab("Lives"), Tab("Cash"), Tab("Diamonds"));
		return shop;
	}

	VirtualGoodData pistol, revolver, rifle; VirtualGoodData[] gadgets;
	Economy eco; LoadoutManager loadout; UiShop shop; UiTabButton tab; UiBlade list;
	UiVirtualGoodButton[] rows; UiWeaponBlade blade; UiGadgetBlade gadgetBlade; UiWeaponUpgradesBlade upgrades;
	UiBuyEquipButton buy; UiAttributeBar bar; UiLoadoutCounter gadgetCount;

	public Job03LoadoutShopTests()
	{
		// The pistol costs 300 cash and has two upgrades; ExtMag adds 6 to the magazine size and 1
		// to accuracy.
		pistol = Good("Pistol", VG.PrimaryPistol, 300, 0, Good("ExtMag", VG.Upgrade, 100), Good("Silencer", VG.Upgrade, 900));
		(pistol.magSize, pistol.magCount, pistol.accuracy) = (12, 3, 3);
		(pistol.upgrades[0].magSize, pistol.upgrades[0].accuracy) = (6, 1);
		// The revolver has only a price of 20 diamonds, and the rifle is locked behind 5000 XP.
		revolver = Good("Revolver", VG.PrimaryPistol, 0, 20);
		rifle = Good("Rifle", VG.PrimaryPistol, 400);
		rifle.required_xp = 5000;
		gadgets = new[] { Good("Emp", VG.Gadget, 10), Good("Stun", VG.Gadget, 10), Good("Map", VG.Gadget, 10) };
	}

	/// <summary>
	/// Assigns the test's fields afresh, so after a scene reload they point at the new objects.
	/// </summary>
	void Scene()
	{
		eco = Make<Economy>("Economy");
		(eco.spriteCash, eco.spriteDiamonds) = (new Sprite(), new Sprite());
		loadout = Make<LoadoutManager>("Loadout");
		Make<UiShopManager>("ShopManager");
		var canvas = Make<Canvas>("Canvas").transform;
		shop = BuildShop(canvas);
		list = Ui<UiBlade>("ItemList", canvas);
		tab = Wire(Ui<UiTabButton>("TabItems", canvas));
		tab.startBlade = list;
		blade = Wire(Ui<UiWeaponBlade>("WeaponBlade", canvas));
		gadgetBlade = Ui<UiGadgetBlade>("GadgetBlade", canvas);
		// The label is set before Wire, so it sits on its own Upgrades button and Wire leaves that
		// field alone.
		gadgetBlade.txtUpgradesButton = Ui<Text>("Label", Ui<Button>("Upgrades", gadgetBlade.transform).transform);
		Wire(gadgetBlade);
		blade.parentBlade = gadgetBlade.parentBlade = list;
		// Row order gives the indexes the tests use: 0 pistol, 1 revolver, 2 rifle, 3 to 5 the
		// gadgets.
		rows = new[] { pistol, revolver, rifle }.Concat(gadgets).Select(g =>
		{
			var row = Wire(Ui<UiVirtualGoodButton>(g.name, list.transform));
			(row.virtualGood, row.itemUiBlade) = (g, g.itemType == VG.Gadget ? (UiBlade)gadgetBlade : blade);
			return row;
		}).ToArray();
		buy = Ui<UiBuyEquipButton>("Buy", blade.transform);
		buy.gameObject.AddComponent<Button>();
		buy.txtButtonLabel = Ui<Text>("Label", buy.transform);
		bar = Ui<UiAttributeBar>("Bar", blade.transform);
		// Five cells; the pistol's accuracy of 3 lights three of them.
		bar.attribsUI = Enumerable.Range(0, 5).Select(i => Child("Cell" + i, bar.transform)).ToArray();
		gadgetCount = Wire(Ui<UiLoadoutCounter>("Gadgets", canvas));
		gadgetCount.type = VG.Gadget;
		upgrades = Ui<UiWeaponUpgradesBlade>("Upgrades", canvas);
		upgrades.parentBlade = blade;
		// The upgrades blade is given this row as its template; the upgrade rows found later carry
		// the upgrade names.
		var template = Wire(Ui<UiUpgradeButton>("UpgradeRow", upgrades.transform));
		template.attribUI = Ui<UiAttributeBar>("Bar", template.transform);
		upgrades.upgradeItemTemplate = template.gameObject;
	}

	void OpenTab()
	{
		EngineStandIn.Build(Scene);
		EngineStandIn.Step();
		tab.OnClickTab();
		EngineStandIn.Run(0.1f);
	}

	void View(int row)
	{
		rows[row].OnClickView();
		EngineStandIn.Run(0.2f);
	}

	[Fact]
	public void LoadoutShopBuysEquipsUpgradesAndRestoresTheLoadout()
	{
		// 450 cash pays for the pistol (300) and then ExtMag (100), leaving 150 and then 50.
		Economy.AddCash(450);
		OpenTab();
		Assert.True(list.IsShowing());
		View(0);
		Assert.Same(pistol, loadout.GetItemFocus());
		Assert.Equal(("MAG SIZE: 12", "300", "BUY"), (blade.txtMagSize.text, blade.txtPrice.text, buy.txtButtonLabel.text));
		Assert.Same(eco.spriteCash, blade.imgCash.sprite);
		Assert.Equal(3, bar.attribsUI.Count(c => c.activeSelf));

		buy.OnProcessClick();
		EngineStandIn.Step();
		Assert.Equal(150, Economy.GetCash());
		Assert.Same(pistol, loadout.GetPistol());
		// After buying, the button offers to unequip, and neither of the pistol's two upgrades is
		// owned yet.
		Assert.Equal(("UNEQUIP", "UPGRADES 0/2"), (buy.txtButtonLabel.text, blade.txtUpgradesButton.text));

		upgrades.ShowBlade(true);
		EngineStandIn.Run(0.1f);
		var upgradeRows = upgrades.GetComponentsInChildren<UiUpgradeButton>();
		Assert.Equal(new[] { "ExtMag", "Silencer" }, upgradeRows.Select(r => r.name));
		upgradeRows[0].OnClickBuy();
		EngineStandIn.Run(0.2f);
		Assert.Equal(50, Economy.GetCash());
		Assert.True(upgradeRows[0].imageOwned.activeSelf);
		// ExtMag raises the magazine from 12 to 18, so three magazines hold 3 x 18 = 54 rounds,
		// and accuracy 3 + 1 lights four cells.
		Assert.Equal("MAGS: 3 (3x18 = 54)", blade.txtMagCount.text);
		Assert.Equal(4, bar.attribsUI.Count(c => c.activeSelf));

		// The revolver has only a diamond price and no diamonds are owned, so buying opens the
		// currency shop on its diamonds tab.
		View(1);
		buy.OnProcessClick();
		Assert.True(shop.IsShopOpen() && shop.tabDiamonds.rootContent.activeSelf && !shop.tabCash.rootContent.activeSelf);
		Assert.Same(eco.spriteDiamonds, blade.imgCash.sprite);
		View(2);
		// The rifle's 5000 XP requirement replaces the buy label.
		Assert.Equal("REQUIRES XP: 5000", buy.txtButtonLabel.text);
		Assert.Equal(1, StorageUtil.GetValueInt("selected.Pistol"));

		// Reloading the shop rebuilds every object, and the new loadout must come up with the
		// pistol equipped again.
		EngineStandIn.SceneBuilder = name => Scene();
		EngineStandIn.LoadScene("shop");
		Assert.Same(pistol, loadout.GetPistol());
		Assert.Empty(Errors);
	}

	[Fact]
	public void GadgetSlotsKeepTheTwoNewestAndFlagsFollowTheLoadout()
	{
		// Each gadget is owned once so it can be equipped.
		foreach (var g in gadgets) g.AddQuantity();
		OpenTab();
		// Equips Emp, Stun and Map in that order; with two slots Emp drops out, so the flags read
		// 0, 1, 1 and the gadget blade shows MAP.
		foreach (var row in rows.Skip(3))
		{
			row.OnClickEquipToggle();
			EngineStandIn.Run(0.1f);
		}
		Assert.Equal(new[] { gadgets[1], gadgets[2] }, loadout.GetGadgets());
		Assert.Equal(("2/2", "MAP"), (gadgetCount.txtLabel.text, gadgetBlade.txtGadgetName.text));
		Assert.Equal(new[] { 0, 1, 1 }, gadgets.Select(g => StorageUtil.GetValueInt("selected." + g.name)));

		// rows[4] is Stun; toggling it again unequips it, freeing a slot and clearing its flag.
		rows[4].OnClickEquipToggle();
		EngineStandIn.Step();
		Assert.Equal(("1/2", 0), (gadgetCount.txtLabel.text, StorageUtil.GetValueInt("selected.Stun")));
	}

	[Fact]
	public void AParentHidesWhereItStandsOnceItsPushingChildClosedAtOnce()
	{
		// The child stands 500 units right of the parent and pushes it, so once the child is shown
		// the parent sits at -500; closing the child at once and then hiding the parent leaves the
		// parent there, inactive.
		UiBlade parent = null, child = null;
		EngineStandIn.Build(() =>
		{
			var canvas = Make<Canvas>("Canvas").transform;
			parent = Ui<UiBlade>("Parent", canvas);
			child = Ui<UiBlade>("Child", canvas);
			child.transform.position = new Vector3(500, 0, 0);
			(child.parentBlade, child.pushParent) = (parent, true);
		});
		EngineStandIn.Step();
		parent.ShowBlade(true);
		EngineStandIn.Run(0.1f);
		child.ShowBlade(true);
		EngineStandIn.Run(0.5f);
		Assert.Equal(-500f, parent.transform.position.x);
		child.CloseInstant();
		parent.ShowBlade(false);
		EngineStandIn.Run(0.5f);
		Assert.Equal((-500f, false), (parent.transform.position.x, parent.gameObject.activeSelf));
	}

	[Fact]
	public void VirtualGoodRules()
	{
		// Upgrade chain Gun, Mid, Deep: Deep silences and adds two magazines, Mid adds nothing
		// itself.
		var deep = Good("Deep", VG.Upgrade, 1);
		(deep.silenced, deep.magCount) = (true, 2);
		var mid = Good("Mid", VG.Upgrade, 1, 0, deep);
		var gun = Good("Gun", VG.AltWeapon, 100, 5, mid);
		gun.magCount = 1;
		// An unowned gun has no effective magazines despite magCount 1.
		Assert.Equal(0, gun.GetEffectiveMagCount());
		gun.AddQuantity(); deep.AddQuantity();
		// Deep is owned but Mid is not, so Deep's bonus does not count yet; once Mid is owned it
		// does: 1 + 2 = 3 magazines, silenced.
		Assert.Equal((1, false), (gun.GetEffectiveMagCount(), gun.IsEffectivelySilenced()));
		mid.AddQuantity();
		Assert.Equal((3, true), (gun.GetEffectiveMagCount(), gun.IsEffectivelySilenced()));

		// 99 cash is short of the 100 price, so the first Buy takes 5 of the 7 diamonds, leaving
		// 2, and quantity rises from 1 to 2.
		Economy.AddCash(99); Economy.AddDiamonds(7);
		gun.Buy();
		Assert.Equal((99, 2, 2), (Economy.GetCash(), Economy.GetDiamonds(), gun.GetQuantity()));
		Assert.False(gun.HasMaxQuantity());
		Economy.AddCash(1);
		// With exactly 100 cash the second Buy pays in cash, leaving none, and 2 diamonds cannot
		// cover another.
		gun.Buy();
		Assert.Equal((0, 2, false), (Economy.GetCash(), Economy.GetDiamonds(), gun.CanBuy()));
		// With a limit of 3 the gun now counts as full.
		gun.maxQuantity = 3;
		Assert.True(gun.HasMaxQuantity());
		Economy.AddCash(1000);
		// Cash alone does not unlock the rifle; 5000 XP does.
		Assert.False(rifle.CanBuy());
		Economy.AddXp(5000);
		Assert.True(rifle.CanBuy());
	}
}
