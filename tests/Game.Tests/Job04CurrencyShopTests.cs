/*
 * Drives the currency shop through one scene that has a cash offer, a diamonds offer and a lives
 * offer. It opens the shop on chosen tabs, clicks offers and checks the balances and which tab is
 * selected. Buying lives without enough diamonds is expected to keep the shop open and switch to
 * the diamonds tab. Once diamonds are bought, the same lives offer succeeds and closes the shop.
 * Opening with no tab selects the special tab, and Escape closes the shop and hides the loading
 * overlay.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Job03LoadoutShopTests;

public class Job04CurrencyShopTests : EngineTest
{
	/// <summary>
	/// A tab counts as selected only when all three hold: its content is shown, its outline is
	/// hidden and its button image is green.
	/// </summary>
	static bool Selected(UiShopTabButton tab)
	{
		return tab.rootContent.activeSelf && !tab.imgOutline.gameObject.activeSelf && tab.GetComponent<Image>().color == Color.green;
	}

	[Fact]
	public void CurrencyShopOpensOnTheAskedTabAndOffersPayOrSendToDiamonds()
	{
		UiShop shop = null;
		UiShopOffer cash = null, diamonds = null, lives = null;
		UiLoading loading = null;
		EngineStandIn.Build(() =>
		{
			shop = BuildShop(null);
			Make<UiShopManager>("ShopManager");
			(loading = Make<UiLoading>("Loading")).rootLoadingUI = Child("LoadingUI", loading.transform);
			UiShopOffer Offer(UiShopTabButton tab) { return Make<UiShopOffer>("Offer", tab.rootContent.transform); }
			cash = Offer(shop.tabCash);
			cash.earnCash = 5000;
			diamonds = Offer(shop.tabDiamonds);
			diamonds.earnDiamonds = 25;
			lives = Offer(shop.tabLives);
			lives.earnLives = 1;
			lives.priceDiamonds = 10;
		});
		EngineStandIn.Step();
		Assert.False(shop.IsShopOpen());

		shop.OpenShopUi(UiShop.ShopUiTab.Cash);
		Assert.True(Selected(shop.tabCash));
		Assert.False(Selected(shop.tabDiamonds) || Selected(shop.tabLives) || Selected(shop.tabSpecial));
		cash.OnClick();
		Assert.Equal(5000, Economy.GetCash());
		Assert.False(shop.IsShopOpen());

		// Two lives are removed so the lives offer has room to add one. The first click has 0
		// diamonds against a price of 10, so it fails and leaves 3 lives.
		Economy.AddLives(-2);
		shop.OpenShopUi(UiShop.ShopUiTab.Lives);
		lives.OnClick();
		Assert.True(shop.IsShopOpen() && Selected(shop.tabDiamonds) && !Selected(shop.tabLives));
		Assert.Equal(3, Economy.GetLives());
		diamonds.OnClick();
		Assert.Equal(25, Economy.GetDiamonds());

		shop.OpenShopUi(UiShop.ShopUiTab.Lives);
		lives.OnClick();
		// 25 diamonds bought minus the price of 10 leaves 15, and lives rise from 3 to 4.
		Assert.Equal((4, 15), (Economy.GetLives(), Economy.GetDiamonds()));
		Assert.False(shop.IsShopOpen());

		shop.OpenShopUi();
		Assert.True(Selected(shop.tabSpecial));
		EngineStandIn.TapKey(KeyCode.Escape);
		Assert.False(shop.IsShopOpen() || Selected(shop.tabSpecial) || loading.rootLoadingUI.activeSelf);
		Assert.Empty(Errors);
	}
}
