using UnityEngine;

// Damage and force for the weapons: hits send OnWeaponHit(int) to objects with the target tag.
public class WeaponKitBase : MonoBehaviour {

	public void HitExplosion(string tag, float force, float radius, Vector3 pos, int damageFar, int damageNear) {
		throw new System.NotImplementedException();
	}

	public void HitExplosionOnTarget(Collider target, string tag, float force, float radius, Vector3 pos, int damage) {
		throw new System.NotImplementedException();
	}

	public void HitNoForce(Rigidbody target, int damage, string tag) {
		throw new System.NotImplementedException();
	}
}
