using UnityEngine;

public enum BulletKind {
	Normal,
	Explosive,
	ExplosiveOnlyTarget
}

// A gun: a ray shot, or a GunBullet launched when it has one.
public class GunWeapon : WeaponKitBase {

	public int MaxBulletAmmo;
	public float RaycastMaxLength;
	public string TargetTag;
	public int damageFar;
	public int damageNear;
	public GunBullet BulletPrefab;

	public void Fire(Vector3 targetPos) {
		throw new System.NotImplementedException();
	}
}
