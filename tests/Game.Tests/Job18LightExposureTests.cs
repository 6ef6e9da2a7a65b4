/*
 * Checks light exposure. Lamps with a detection radius of 10 at head height add to the player's
 * visibility, and a wall can block a raycasting lamp. A lamp that is shot goes dark and marks its
 * location dark, and a distant flickering lamp cycles on and off.
 */
using FenmeLin.MultiTag;
using UnityEngine;
using Xunit;

public class Job18LightExposureTests : EngineTest
{
	static LightHandler Lamp(float x, bool raycast)
	{
		var lamp = Make<BoxCollider>("Lamp" + x).gameObject.AddComponent<LightHandler>();
		lamp.transform.position = new Vector3(x, 1.7f, 0);
		lamp.attachedLight = lamp.gameObject.AddComponent<Light>();
		lamp.lightDetection = lamp.gameObject.AddComponent<LightDetectionManager>();
		lamp.lightDetection.lightRadius = 10;
		lamp.lightDetection.marginHighIntensity = 3;
		lamp.lightDetection.raycastLight = raycast;
		lamp.gameObject.AddComponent<PropControl>();
		return lamp;
	}

	[Fact]
	public void LightsSumIntoPlayerVisibilityAndAShotLightGoesDarkForItsLocationAndBodies()
	{
		CharacterControl hero = null, guard = null;
		LightHandler ring = null, blocked = null, flicker = null;
		Location spot = null;
		GameObject wall = null;
		EngineStandIn.Build(() =>
		{
			Make<GameManager>("GameManager");
			Make<RoomManager>("RoomManager");
			hero = Make<CharacterControl>("Hero");
			hero.tag = "Player";
			hero.gameObject.AddComponent<BoxCollider>().size = new Vector3(1, 4, 1);
			guard = Make<CharacterControl>("Guard");
			guard.tag = "NPC";
			guard.transform.position = new Vector3(12, 0, 0);
			guard.gameObject.AddComponent<GuardRagdollVisibility>();
			// Ring at x=8 and Blocked at x=−8 are both within radius 10 of the hero at the origin.
			// The wall at x=−4 sits between Blocked and the hero, and Flicker at x=40 is out of
			// range.
			ring = Lamp(8, false);
			blocked = Lamp(-8, true);
			wall = Make<BoxCollider>("Wall").gameObject;
			wall.transform.position = new Vector3(-4, 1.7f, 0);
			flicker = Lamp(40, false);
			flicker.flicker = true;
			spot = Make<Location>("Spot");
			spot.withinLight = ring;
		});
		EngineStandIn.Step();
		// With the wall up, only Ring counts, giving 0.5; once the wall is off, both lamps count,
		// giving 1.
		Assert.Equal((0.5f, 0.5f), (hero.visibilityModifier, hero.visibilityModifier2));
		wall.SetActive(false);
		EngineStandIn.Step();
		Assert.Equal((1f, 0f), (hero.visibilityModifier, hero.visibilityModifier2));
		Assert.True(Tags.HasTag(spot.gameObject, "LocationLight"));

		guard.Die();
		ring.SendMessage("OnWeaponHit", 1);
		bool wasOff = false, wasOn = false;
		// 90 frames give Flicker time to show zero intensity at least once and be on at least
		// once.
		for (int i = 0; i < 90; i++)
		{
			EngineStandIn.Step();
			wasOff |= flicker.attachedLight.intensity == 0;
			wasOn |= flicker.IsOn(false);
		}
		Assert.True(wasOff && wasOn);
		Assert.False(ring.IsOn(true));
		Assert.True(Tags.HasTag(spot.gameObject, "LocationDark"));
		// With Ring off, only Blocked reaches the hero, giving 0.5 again. The dead guard at x=12
		// is 4 from the dark Ring and 20 from Blocked, so its first modifier is 0.
		Assert.Equal((0.5f, 0.5f), (hero.visibilityModifier, hero.visibilityModifier2));
		Assert.Equal((0f, 0.5f), (guard.visibilityModifier, guard.visibilityModifier2));
		Assert.Empty(Errors);
	}
}
