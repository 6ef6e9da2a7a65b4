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

	// Each shot spends a round; the ray skips its own character and takes the near damage inside
	// half its length.
	public void Fire(Vector3 targetPos) {
		if (MaxBulletAmmo <= 0) {
			return;
		}
		MaxBulletAmmo--;
		Vector3 dir = targetPos - transform.position;
		if (BulletPrefab) {
			GunBullet bullet = Instantiate(BulletPrefab, transform.position, Quaternion.LookRotation(dir));
			bullet.refGun = this;
			return;
		}
		foreach (RaycastHit hit in Physics.RaycastAll(transform.position, dir, RaycastMaxLength)) {
			if (!hit.transform.IsChildOf(transform.root)) {
				Damage(hit.collider.gameObject, hit.distance <= RaycastMaxLength / 2 ? damageNear : damageFar, TargetTag);
				return;
			}
		}
	}
}
