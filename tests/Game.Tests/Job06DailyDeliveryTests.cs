/*
 * Plays the daily delivery panel from arrival to countdown. A fresh save finds the delivery ready,
 * and claiming pays 25000 cash and switches the panel to a 24-hour countdown. The reward view
 * closes itself within about two seconds, and showing a blade hides the panel and its 3D box.
 */
using UnityEngine;
using Xunit;
using static Job03LoadoutShopTests;

public class Job06DailyDeliveryTests : EngineTest
{
	[Fact]
	public void DailyDeliveryArrivesIsClaimedThenCountsDownAndHidesUnderABlade()
	{
		UiDailyDelivery delivery = null;
		UiBlade blade = null;
		EngineStandIn.Build(() =>
		{
			delivery = Wire(Make<UiDailyDelivery>("DailyDelivery"));
			blade = Ui<UiBlade>("Blade", null);
		});
		EngineStandIn.Step();
		Assert.Equal("DELIVERY ARRIVED!", delivery.txtTitle.text);
		Assert.True(delivery.butClaim.gameObject.activeSelf && !delivery.txtTime.gameObject.activeSelf);

		delivery.ClaimDelivery();
		EngineStandIn.Step();
		Assert.True(delivery.rootShowReward.activeSelf);
		Assert.Equal(("25000", 25000), (delivery.txtAmount.text, Economy.GetCash()));
		Assert.Equal("DAILY DELIVERY", delivery.txtTitle.text);
		Assert.Contains(delivery.txtTime.text, new[] { "TIME TO DELIVERY:\n24:00:00", "TIME TO DELIVERY:\n23:59:59" });
		Assert.False(delivery.butClaim.gameObject.activeSelf);
		// 2.1 seconds is enough for the reward view to close itself.
		EngineStandIn.Run(2.1f);
		Assert.False(delivery.rootShowReward.activeSelf);

		blade.ShowBlade(true);
		EngineStandIn.Step();
		Assert.False(delivery.gameObject.activeSelf || delivery.box3d.activeSelf);
		Assert.Empty(Errors);
	}
}
