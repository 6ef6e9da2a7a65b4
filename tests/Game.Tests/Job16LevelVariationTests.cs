/*
 * Checks level variation. A manager with a fixed seed and a fixed style list rolls each spawn
 * object on the first step and applies the force-off and link rules. It also picks per-style
 * materials and prefabs and removes whatever lost its roll. Survivors rebuilds the scene from a
 * reset engine so two runs with the same seed can be compared.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class Job16LevelVariationTests : EngineTest
{
	static LgVariableSpawnObject Spawn(string name, float chance)
	{
		var s = Make<LgVariableSpawnObject>(name);
		s.spawnChance = chance;
		return s;
	}

	/// <summary>
	/// Seed and style are fixed so rolls and style checks repeat from run to run.
	/// </summary>
	static LgVariableManager Manager(int seed, params string[] styles)
	{
		var m = Make<LgVariableManager>("Manager");
		m.randomizeSeed = false;
		m.seed = seed;
		m.styleList = styles;
		m.randomizeStyle = false;
		return m;
	}

	[Fact]
	public void GenerateRollsForcesOffLinksPicksStyleMaterialsAndFinalizes()
	{
		LgVariableSpawnObject always = null, never = null, forced = null, linked = null, flipped = null;
		Renderer renderer = null;
		Material london = new Material(Shader.Find("Standard")) { name = "london" };
		EngineStandIn.Build(() =>
		{
			Manager(7, "London");
			always = Spawn("Always", 1);
			never = Spawn("Never", 0);
			forced = Spawn("Forced", 1);
			always.forceOffWhenActive = new[] { forced };
			linked = Spawn("Linked", 1);
			linked.gameObject.AddComponent<LgVariableLinkObjects>().sourceObject = never;
			flipped = Spawn("Flipped", 1);
			var flip = flipped.gameObject.AddComponent<LgVariableLinkObjects>();
			flip.sourceObject = never;
			flip.flipLink = true;
			Make<LgVariableLinkObjects>("LooseLink").sourceObject = never;
			var prop = Make<LgVariableStaticPropMaterial>("Prop");
			prop.styleList = new[] { "*tok", "*LON", "" };
			prop.materialList = new[] { new Material(Shader.Find("Standard")) { name = "tokyo" }, london, null };
			renderer = prop.gameObject.AddComponent<MeshRenderer>();
		});
		EngineStandIn.Step();

		// A chance of 1 always survives and a chance of 0 never does; Assert.False on a destroyed
		// Unity object passes.
		Assert.True(always && always.IsActive());
		Assert.False(never);
		// Forced has a chance of 1 but is forced off by Always, so it is removed.
		Assert.False(forced);
		// Linked follows Never, which lost, so it is removed too; Flipped inverts the same link
		// and stays. LooseLink has no spawn object of its own and must raise no error.
		Assert.False(linked);
		Assert.True(flipped && flipped.IsActive());
		// Style "London" matches "*LON" by case-insensitive containment. The "" entry would match
		// any style, yet the london entry listed before it is the one applied.
		Assert.Same(london, renderer.sharedMaterial);
		Assert.Empty(Errors);
	}

	static string[] Survivors(int seed)
	{
		EngineStandIn.Reset();
		EngineStandIn.Build(() =>
		{
			Manager(seed);
			for (int i = 0; i < 12; i++) Spawn("S" + i, 0.5f);
		});
		EngineStandIn.Step();
		return Object.FindObjectsOfType<LgVariableSpawnObject>().Select(s => s.name).ToArray();
	}

	[Fact]
	public void TheSameSeedRollsTheSameObjects()
	{
		string[] first = Survivors(42);
		Assert.Equal(first, Survivors(42));
		// Twelve coin flips: the same seed gives the same names, and the range rules out all of
		// them or none surviving.
		Assert.InRange(first.Length, 1, 11);
	}

	[Fact]
	public void StyleTagsMatchIgnoringCaseWithStarAsContains()
	{
		EngineStandIn.Build(() => Manager(1, "London-Night"));
		var m = Object.FindObjectOfType<LgVariableManager>();
		Assert.True(m.CheckStyle("london-night"));
		Assert.True(m.CheckStyle("*NIGHT"));
		// Without a star the tag must equal the whole style, so "london" does not match
		// "London-Night".
		Assert.False(m.CheckStyle("london"));
		Assert.True(m.CheckStyle(""));
		// An empty tag matches by default; passing false as the second argument makes it fail.
		Assert.False(m.CheckStyle("", false));
	}

	[Fact]
	public void ForceOffCountsEachHolderAndReleaseNeverReactivates()
	{
		LgVariableSpawnObject a = null, b = null, target = null;
		EngineStandIn.Build(() =>
		{
			Manager(3).autoFinalize = false;
			a = Spawn("A", 1);
			b = Spawn("B", 1);
			target = Spawn("Target", 1);
		});
		Assert.True(target.IsActive());
		// Force-off holds are counted, so two holds need two releases, and Activate does nothing
		// while any hold remains.
		target.ForceOff(true);
		target.ForceOff(true);
		Assert.False(target.IsActive());
		target.ForceOff(false);
		target.Activate(true);
		// One hold is still in place here.
		Assert.False(target.IsActive());
		target.ForceOff(false);
		// Releasing the last hold does not reactivate the object; a later Activate does.
		Assert.False(target.IsActive());
		target.Activate(true);
		Assert.True(target.IsActive());
	}

	[Fact]
	public void RandomObjectSpawnsOnlyPrefabsTheStyleSupports()
	{
		GameObject tokyo = EngineStandIn.Asset(() => new GameObject("TokyoCrate"));
		// The prefabs are created as assets outside the scene, so only clones made by the spawner
		// appear in it.
		EngineStandIn.Asset(() => tokyo.AddComponent<LgVariableInstance>()).supportedStyles = new[] { "tokyo" };
		GameObject london = EngineStandIn.Asset(() => new GameObject("LondonCrate"));
		EngineStandIn.Asset(() => london.AddComponent<LgVariableInstance>()).supportedStyles = new[] { "*lon" };
		LgVariableRandomObject spawner = null;
		EngineStandIn.Build(() =>
		{
			Manager(5, "london");
			spawner = Make<LgVariableRandomObject>("Crate");
			spawner.spawnChance = 1;
			spawner.prefabs = new[] { tokyo, london };
			spawner.randomizeLocation = new Vector3(0, 0, -2);
		});
		EngineStandIn.Step();
		Assert.Equal("LondonCrate(Clone)", spawner.GetInstance().name);
		// randomizeLocation (0, 0, −2) places the clone along z between −2 and just below 0,
		// measured from the spawner at the origin.
		Assert.InRange(spawner.GetInstance().transform.position.z, -2f, -0.001f);
		Assert.True(spawner.GetInstance().activeInHierarchy);
		// The Tokyo prefab does not support "london", so it is never cloned.
		Assert.Null(GameObject.Find("TokyoCrate(Clone)"));
	}
}
