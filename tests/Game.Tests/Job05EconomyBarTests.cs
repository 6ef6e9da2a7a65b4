/*
 * Checks the economy bar, the level-up reward panel and the Economy rules behind them. BuildScene
 * wires a bar with six life images and a level-up panel with three reward children. Tests
 * therefore seed storage and the economy before calling it. Life regeneration is driven by a
 * stored Unix time, which RegenStartedAgo backdates to simulate minutes passing.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Job03LoadoutShopTests;

public class Job05EconomyBarTests : EngineTest
{
	UiEconomyBar bar;
	UiLevelUp levelUp;

	// Stores when the next life started regenerating, minutes ago.
	static void RegenStartedAgo(int minutes)
	{
		// Seconds since the Unix epoch, moved back by minutes times 60; for example, 5 gives a
		// start 300 seconds ago.
		StorageUtil.SetValue("eco.lives-time", (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - minutes * 60).ToString());
	}

	void BuildScene()
	{
		EngineStandIn.Build(() =>
		{
			Make<AudioSource>("Audio");
			bar = Wire(Make<UiEconomyBar>("EconomyBar"));
			// Six images, one more than the five-life cap seen in the last test, so the sixth can
			// be checked as turned off.
			bar.imgLives = Enumerable.Range(0, 6).Select(i => Ui<Image>("Life" + i, bar.transform)).ToArray();
			levelUp = Wire(Make<UiLevelUp>("LevelUp"));
			levelUp.rootRewards = (RectTransform)Ui<Image>("Rewards", levelUp.rootUI.transform).transform;
			// One reward child per level, named Level1 to Level3. The panel is expected to show
			// only the one for the level just reached.
			for (int i = 1; i <= 3; i++) Child("Level" + i, levelUp.rootRewards);
		});
		EngineStandIn.Step();
	}

	[Fact]
	public void EconomyBarShowsTheEconomyAndALevelRiseOpensTheRewardToClaim()
	{
		Economy.AddXp(1900);
		Economy.AddCash(70);
		Economy.AddLives(-2);
		RegenStartedAgo(5);
		BuildScene();
		// 1900 XP is level 2 with 900 of the next 1000 earned, so the fill reads 0.9.
		Assert.Equal(("2", "70", "0"), (bar.txtXpLevel.text, bar.txtCash.text, bar.txtDiamonds.text));
		Assert.Equal(0.9f, bar.imgXpPercentage.fillAmount, 3);
		// 5 minus 2 leaves 3 red lives; the two missing lives are grey and the sixth image is off.
		Assert.Equal(new[] { "red", "red", "red", "grey", "grey", "off" },
			bar.imgLives.Select(l => !l.gameObject.activeSelf ? "off" : l.color == Color.red ? "red" : "grey"));
		// Started 5 minutes ago, 15:00 remains. The last test gives two lives back and 15:00
		// remaining after 45 minutes, both fitting one life every 20 minutes. 14:59 allows a
		// second to tick.
		Assert.Contains(bar.txtRegenLiveTime.text, new[] { "15:00", "14:59" });
		Assert.False(levelUp.IsUiActive());

		// 100 more XP reaches 2000, which is level 3, so only the Level3 child is expected active.
		// The top-bar back button stays hidden while the panel is up.
		Economy.AddXp(100);
		EngineStandIn.Step();
		Assert.True(levelUp.IsUiActive() && !levelUp.backButtonTopBar.activeSelf);
		Assert.Equal(new[] { false, false, true }, levelUp.rootRewards.Cast<Transform>().Select(t => t.gameObject.activeSelf));
		// One second lets the panel reveal its claim button.
		EngineStandIn.Run(1f);
		Assert.True(levelUp.claim.activeSelf);
		levelUp.OnClaim();
		// The reward adds 10000 cash to the 70 and gives 50 diamonds. Lives stay at 3 because the
		// top-up in the next test needs the second campaign unlocked.
		Assert.Equal((10070, 50, 3), (Economy.GetCash(), Economy.GetDiamonds(), Economy.GetLives()));
		Assert.True(!levelUp.IsUiActive() && levelUp.backButtonTopBar.activeSelf);
		Assert.Empty(Errors);
	}

	[Fact]
	public void ClaimTopsUpLivesOnceTheSecondCampaignIsUnlockedAndFullLivesHideTheTimer()
	{
		// With the second campaign unlocked, the claim is expected to refill lives to 5 and hide
		// the regen timer.
		StorageUtil.SetValueInt("gp.campaign-unlocked", 1);
		Economy.AddLives(-4);
		BuildScene();
		Assert.True(bar.txtRegenLiveTime.gameObject.activeSelf);
		levelUp.ShowLevelUpUI();
		levelUp.OnClaim();
		EngineStandIn.Step();
		Assert.False(bar.txtRegenLiveTime.gameObject.activeSelf);
		Assert.Equal(5, bar.imgLives.Count(l => l.color == Color.red));
	}

	[Fact]
	public void EconomyLevelsRegenAndDeliveryTimes()
	{
		// Levels step every 1000 XP: 999 is level 1 at 0.999, and one more point rolls over to
		// level 2 at 0.
		Economy.AddXp(999);
		Assert.Equal((1, 0.999f), (Economy.GetXpLevel(), Economy.GetXpPercentage()));
		Economy.AddXp(1);
		Assert.Equal((2, 0f), (Economy.GetXpLevel(), Economy.GetXpPercentage()));

		Assert.True(Economy.HasMaxLives());
		Economy.AddLives(-3);
		RegenStartedAgo(45);
		Assert.Equal(4, Economy.GetLives());
		Assert.Contains(Economy.GetLiveRegenRamainingString(), new[] { "15:00", "14:59" });
		// 300 minutes is long enough to refill every missing life.
		RegenStartedAgo(300);
		Assert.Equal((true, 5), (Economy.HasMaxLives(), Economy.GetLives()));

		Assert.True(Economy.HasDeliveryReady());
		Economy.ClaimDelivery();
		Assert.False(Economy.HasDeliveryReady());
		// Claiming starts a 24-hour countdown; 23:59:59 allows a second to pass.
		Assert.Contains(Economy.GetDeliveryRamainingString(), new[] { "24:00:00", "23:59:59" });
		// Storing a time one second in the past is expected to make the delivery ready again.
		StorageUtil.SetValue("eco.delivery-time", (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 1).ToString());
		Assert.True(Economy.HasDeliveryReady());
	}
}
