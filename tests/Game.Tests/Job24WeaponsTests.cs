/*
 * Checks guns, bullets and the weapon interaction. Gun makes a GunWeapon with two rounds, range
 * 20, damage 3 near and 1 far and a target tag, and keeps it in the gun field so a test can reach
 * the latest one. The first test shoots a prop from far and near and reads the summed damage from
 * its hit tree. The second fires each BulletKind at three props in a row. The third checks which
 * weapon UseWeaponInteraction picks and when it is available.
 */
using BehaviorDesigner.Runtime;
using UnityEngine;
using Xunit;
using State = ObjectInteraction.AvailabilityState;

public class Job24WeaponsTests : EngineTest
{
	/// <summary>
	/// Latest gun made by Gun; each call overwrites it.
	/// </summary>
	GunWeapon gun;

	GunWeapon Gun(Transform parent, string tag)
	{
		gun = Make<GunWeapon>("Gun", parent);
		gun.MaxBulletAmmo = 2;
		gun.RaycastMaxLength = 20;
		gun.damageNear = 3;
		gun.damageFar = 1;
		gun.TargetTag = tag;
		return gun;
	}

	[Fact]
	public void ShotsSpendRoundsAndThePropAddsUpDamageIntoItsTree()
	{
		CharacterItem pistol = null;
		PropControl crate = null;
		EngineStandIn.Build(() =>
		{
			var hero = Make<BoxCollider>("Hero").gameObject.AddComponent<CharacterControl>();
			pistol = Make<CharacterItem>("Pistol", hero.transform);
			pistol.weaponObject = Gun(pistol.transform, "Prop").gameObject;
			crate = Make<BoxCollider>("Crate").gameObject.AddComponent<PropControl>();
			crate.transform.position = new Vector3(0, 0, 15);
			crate.onHit = crate.gameObject.AddComponent<BehaviorTree>();
			crate.onHit.SetVariable("m.damage", new SharedInt());
			crate.onHit.SetVariable("m.prop", new SharedGameObject());
		});
		// The first shot at z = 15 deals damageFar 1, the next at z = 5 deals damageNear 3, and
		// the third finds no rounds left, so m.damage totals 4 and ammo ends at 0.
		pistol.UseItem(crate.gameObject, Vector3.zero);
		EngineStandIn.Run(2);
		crate.transform.position = new Vector3(0, 0, 5);
		for (int i = 0; i < 2; i++)
		{
			pistol.UseItem(crate.gameObject, Vector3.zero);
			EngineStandIn.Run(1);
		}
		Assert.Equal((0, 4), (pistol.GetWeaponRemainingAmmo(), crate.onHit.GetVariable("m.damage").GetValue()));
		// The hit tree also receives the prop itself in m.prop.
		Assert.Same(crate.gameObject, crate.onHit.GetVariable("m.prop").GetValue());
		Assert.Empty(Errors);
	}

	[Fact]
	public void BulletsMoveTimeOutOrHitEachKindLeavingTheirEffect()
	{
		// Shoot changes _BulletKind on this prefab before each Fire, so each spawned bullet takes
		// the new kind.
		GunBullet prefab = EngineStandIn.Asset(() =>
		{
			var b = Make<Rigidbody>("Bullet").gameObject.AddComponent<GunBullet>();
			b.gameObject.AddComponent<BoxCollider>();
			b.HitEffect = new GameObject("Spark").transform;
			b.Speed = 50;
			b.LifeTime = 0.05f;
			b.RigidBodyHitRadious = 4;
			return b;
		});
		var hits = new int[3];
		EngineStandIn.Build(() =>
		{
			Gun(null, "Prop").BulletPrefab = prefab;
			gun.MaxBulletAmmo = 9;
			for (int i = 0; i < 3; i++)
			{
				var p = Make<Rigidbody>("Prop" + i).gameObject.AddComponent<PropControl>();
				p.gameObject.AddComponent<BoxCollider>();
				// Props sit at z = 4, 6.5 and 9, each adding the damage it receives to its own
				// slot in hits.
				p.transform.position = new Vector3(0, 0, 4 + i * 2.5f);
				int n = i;
				p.OnHit += d => hits[n] += d;
			}
		});
		EngineStandIn.Step();
		GunBullet Shoot(BulletKind kind)
		{
			prefab._BulletKind = kind;
			gun.Fire(new Vector3(0, 0, 10));
			EngineStandIn.Step(0.02f);
			return Object.FindObjectOfType<GunBullet>();
		}
		// After 0.02 seconds at speed 50 the bullet has moved 1 unit to z = 1, and one of nine
		// rounds is spent.
		Assert.Equal((1f, 8), (Shoot(BulletKind.Explosive).transform.position.z, gun.MaxBulletAmmo));
		EngineStandIn.Run(0.1f, 0.02f);
		// The explosive bullet is expected to deal 3 to prop 0 and 1 to prop 1 within its 4-unit
		// radius, leaving prop 2 at z = 9 untouched.
		Assert.Equal(new[] { 3, 1, 0 }, hits);
		Assert.NotNull(GameObject.Find("Spark(Clone)"));

		// An ExplosiveOnlyTarget hit on prop 1 and a Normal hit on prop 2 each add 3, giving 3, 4,
		// 3.
		Shoot(BulletKind.ExplosiveOnlyTarget).SendMessage("OnCollisionEnter", new Collision { collider = GameObject.Find("Prop1").GetComponent<Collider>() });
		Shoot(BulletKind.Normal).SendMessage("OnCollisionEnter", new Collision { collider = GameObject.Find("Prop2").GetComponent<Collider>() });
		var guard = Make<Rigidbody>("Guard").gameObject.AddComponent<CharacterControl>();
		guard.tag = gun.TargetTag = "NPC";
		// With the target tag now NPC, a Normal bullet entering the guard's trigger kills it.
		guard.SendMessage("OnTriggerEnter", Shoot(BulletKind.Normal).GetComponent<Collider>());
		EngineStandIn.Run(0.6f);
		Assert.Equal(new[] { 3, 4, 3 }, hits);
		Assert.False(guard.IsAlive());
		// After 0.6 seconds no bullet or spark remains.
		Assert.True(Object.FindObjectOfType<GunBullet>() == null && GameObject.Find("Spark(Clone)") == null);
		Assert.Empty(Errors);
	}

	[Fact]
	public void UseWeaponPicksTheCurrentThenTheFirstReadyThenTheFirstWeaponAndNeedsALiveTarget()
	{
		CharacterControl hero = null, guard = null;
		UseWeaponInteraction use = null;
		EngineStandIn.Build(() =>
		{
			hero = Make<CharacterControl>("Hero");
			foreach (string id in new[] { "knife", "pistol" })
			{
				var item = Make<CharacterItem>(id, hero.transform);
				item.id = id;
				item.weaponObject = Gun(item.transform, "NPC").gameObject;
				gun.MaxBulletAmmo = id == "knife" ? 0 : 1;
			}
			guard = Make<BoxCollider>("Guard").gameObject.AddComponent<CharacterControl>();
			guard.tag = "NPC";
			guard.transform.position = new Vector3(5, 0, 0);
			use = guard.gameObject.AddComponent<UseWeaponInteraction>();
		});
		// The knife has no rounds and the pistol one, so the interaction uses the pistol, kills
		// the guard and leaves the hero not aiming.
		Assert.Equal(State.Available, use.CheckAvailibility(hero.gameObject, Vector3.zero));
		use.Interact(hero.gameObject, Vector3.zero);
		EngineStandIn.Run(3);
		Assert.False(use.IsBusy() || guard.IsAlive());
		Assert.Equal(("pistol", false), (hero.GetCurrentWeaponItem().id, hero.IsAimingWeapon(true)));
		// Once the guard is dead the interaction is unavailable while onlyWhenAlive holds.
		Assert.Equal(State.NotAvailable, use.CheckAvailibility(hero.gameObject, Vector3.zero));
		// With onlyWhenAlive off and the hero holstered, no weapon is current or ready, so it
		// falls back to the first weapon, the knife.
		use.onlyWhenAlive = false;
		hero.HolsterWeapon(true);
		EngineStandIn.Step();
		use.Interact(hero.gameObject, Vector3.zero);
		EngineStandIn.Run(3);
		Assert.Equal("knife", hero.GetCurrentWeaponItem().id);
		Assert.Equal(State.NotAvailable, use.CheckAvailibility(guard.gameObject, Vector3.zero));
		Assert.Empty(Errors);
	}
}
