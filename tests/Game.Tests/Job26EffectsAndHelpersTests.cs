using FenmeLin.Generic;
using FenmeLin.MultiTag;
using FenmeLin.Utillities;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Job26EffectsAndHelpersTests : EngineTest
{
	[Fact]
	public void SilhouetteIsAppliedAndOriginalRestoredAndLocationTagsFollowItsLight()
	{
		Renderer body = null;
		ObjectShaderFX fx = null;
		LightHandler lamp = null;
		Location spot = null;
		// The original material is red on the standard shader, so a restore can be confirmed by
		// both shader name and colour.
		var skin = new Material(Shader.Find("Standard")) { name = "skin", color = Color.red };
		EngineStandIn.Build(() =>
		{
			fx = Make<ObjectShaderFX>("Guard");
			body = Child("Body", fx.transform).AddComponent<MeshRenderer>();
			body.sharedMaterial = skin;
			lamp = Make<LightHandler>("Lamp");
			lamp.attachedLight = lamp.gameObject.AddComponent<Light>();
			lamp.lightDetection = lamp.gameObject.AddComponent<LightDetectionManager>();
			lamp.intensityWobble = 0.5f;
			spot = Make<Location>("Spot");
			spot.withinLight = lamp;
		});
		EngineStandIn.Step();

		// mainColor is set before the effect, so the silhouette material is expected to come out
		// blue, with outlineWidth copied into _Outline.
		fx.mainColor = Color.blue;
		fx.effect = ObjectShaderFX.EffectHandler.SilhouetteDiffuse;
		Assert.Equal("FenmeLin/Silhouetted Diffuse", body.sharedMaterial.shader.name);
		Assert.Equal(Color.blue, body.sharedMaterial.color);
		Assert.Equal(fx.outlineWidth, body.sharedMaterial.GetFloat("_Outline"));
		fx.effect = ObjectShaderFX.EffectHandler.None;
		Assert.Equal("Standard", body.sharedMaterial.shader.name);
		Assert.Equal(Color.red, body.sharedMaterial.color);

		// Because the spot's withinLight points at the lamp, the spot is expected to carry
		// LocationLight before any time has passed.
		Assert.True(Tags.HasTag(spot.gameObject, "LocationLight"));
		EngineStandIn.Run(0.2f);
		// With intensityWobble set to 0.5, the test expects the intensity only to fall somewhere
		// between 0.5 and 0.9.
		Assert.InRange(lamp.attachedLight.intensity, 0.5f, 0.9f);
		// After KillInstant and 0.5 s, the light should be at zero and the spot should have moved
		// from LocationLight to LocationDark, as the only object with that tag.
		lamp.KillInstant();
		EngineStandIn.Run(0.5f);
		Assert.Equal(0, lamp.attachedLight.intensity);
		Assert.False(Tags.HasTag(spot.gameObject, "LocationLight"));
		Assert.Equal(new[] { spot.gameObject }, Tags.FindGameObjectsWithTag("LocationDark"));
		Assert.Empty(Errors);
	}

	[Fact]
	public void DisablingTheEffectRestoresAndEnablingReapplies()
	{
		Renderer body = null;
		ObjectShaderFX fx = null;
		var skin = new Material(Shader.Find("Standard"));
		var glow = new Material(Shader.Find("Glow"));
		EngineStandIn.Build(() =>
		{
			fx = Make<ObjectShaderFX>("Prop");
			fx.allRenderers = false;
			body = fx.gameObject.AddComponent<MeshRenderer>();
			body.sharedMaterial = skin;
			fx.effectMaterial = glow;
		});
		// No frame is stepped here, so applying the effect, disabling the component and
		// re-enabling it are each expected to swap the material at once.
		fx.effect = ObjectShaderFX.EffectHandler.CustomMaterial;
		Assert.Same(glow, body.sharedMaterial);
		fx.enabled = false;
		Assert.Equal("Standard", body.sharedMaterial.shader.name);
		fx.enabled = true;
		Assert.Same(glow, body.sharedMaterial);
	}

	[Fact]
	public void DebugXWritesTheBoundTextUntilItsObjectIsDestroyed()
	{
		Text log = null;
		DebugX debug = null;
		EngineStandIn.Build(() =>
		{
			debug = Make<DebugX>("Debug");
			log = debug.gameObject.AddComponent<Text>();
			debug.bindLogText = log;
		});
		EngineStandIn.Step();
		DebugX.Log("guard spotted");
		Assert.Equal("guard spotted", log.text);
		// After the bound object is destroyed, Log should still update lastMessage, but the old
		// Text should keep its earlier line.
		Object.Destroy(debug.gameObject);
		EngineStandIn.Step();
		DebugX.Log("later");
		Assert.Equal("later", DebugX.lastMessage);
		Assert.Equal("guard spotted", log.text);
	}

	[Fact]
	public void TagsAreSeveralPerObjectAndOnlyActiveObjectsAreFound()
	{
		var a = new GameObject("A");
		var b = new GameObject("B");
		Tags.AddTag(a, "Loot");
		Tags.AddTag(a, "Heavy");
		// Adding Loot a second time must not break lookups, and removing Heavy must leave Loot in
		// place.
		Tags.AddTag(a, "Loot");
		Tags.AddTag(b, "Loot");
		Tags.RemoveTag(a, "Heavy");
		Assert.True(Tags.HasTag(a, "Loot"));
		Assert.False(Tags.HasTag(a, "Heavy"));
		// b is deactivated, so only a should be found with Loot.
		b.SetActive(false);
		Assert.Equal(new[] { a }, Tags.FindGameObjectsWithTag("Loot"));
	}

	[Fact]
	public void VersionsMatchLooselyWithoutPatchAndRangesAreInclusive()
	{
		// A loose match ignores the patch (1.2.7 against 1.2.3), a strict match compares it, and a
		// change in the minor number fails even loosely.
		var v = new VersionInformation("Heist", 1, 2, 3);
		Assert.True(v.Match(new VersionInformation("Heist", 1, 2, 7), true));
		Assert.False(v.Match(new VersionInformation("Heist", 1, 2, 7), false));
		Assert.False(v.Match(new VersionInformation("Heist", 1, 3, 3), true));
		Assert.Equal("Heist 1.2.3", v.ToString());

		// Both bounds are inclusive; an inverted range with Min 2 and Max 1 rejects 1.5.
		var r = new Range { Min = 1, Max = 2 };
		Assert.True(r.WithinRange(1) && r.WithinRange(2));
		Assert.False(r.WithinRange(2.01f));
		Assert.False(new Range { Min = 2, Max = 1 }.WithinRange(1.5f));
	}

	[Fact]
	public void GizmoCircleHasOneChordPerDivisionAndArrowTwoBarbs()
	{
		// A radius of 2 with 8 divisions gives 45° chords, each of length 2·2·sin 22.5° ≈ 1.531,
		// and each chord starts on the circle at distance 2 from the centre.
		GizmosExtra.GizmosDrawCircle(Vector3.zero, Vector3.up, 2, 8);
		Assert.Equal(8, EngineStandIn.GizmoLines.Count);
		foreach (var line in EngineStandIn.GizmoLines)
		{
			Assert.Equal(2, line.from.magnitude, 3);
			Assert.Equal(2 * 2 * Mathf.Sin(22.5f * Mathf.Deg2Rad), Vector3.Distance(line.from, line.to), 3);
		}
		// Clearing the recorded lines keeps the circle's segments out of the arrow's count.
		EngineStandIn.GizmoLines.Clear();
		// The arrow gives three lines, a shaft and two barbs; barb 1 has length 1 and ends at (4 −
		// √0.5, −√0.5, 0), which is 1 unit from the tip at 45°.
		GizmosExtra.GizmosDrawArrow(Vector3.zero, new Vector3(4, 0, 0), 1);
		Assert.Equal(3, EngineStandIn.GizmoLines.Count);
		Assert.Equal(1, Vector3.Distance(EngineStandIn.GizmoLines[1].from, EngineStandIn.GizmoLines[1].to), 3);
		Assert.True(new Vector3(4 - Mathf.Sqrt(0.5f), -Mathf.Sqrt(0.5f), 0) == EngineStandIn.GizmoLines[1].to);
	}
}
