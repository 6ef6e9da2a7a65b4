using UnityEngine;
using System.Collections.Generic;

// Damage and force for the weapons: hits send OnWeaponHit(int) to objects with the target tag.
public class WeaponKitBase : MonoBehaviour {

	// Each body in the radius is pushed once and takes the near damage inside half the radius.
	public void HitExplosion(string tag, float force, float radius, Vector3 pos, int damageFar, int damageNear) {
		HashSet<GameObject> done = new HashSet<GameObject>();
		foreach (Collider c in Physics.OverlapSphere(pos, radius)) {
			Rigidbody rb = c.attachedRigidbody;
			GameObject go = rb ? rb.gameObject : c.gameObject;
			if (done.Add(go)) {
				if (rb) {
					rb.AddExplosionForce(force, pos, radius);
				}
				Damage(go, Vector3.Distance(pos, go.transform.position) <= radius / 2 ? damageNear : damageFar, tag);
			}
		}
	}

	public void HitExplosionOnTarget(Collider target, string tag, float force, float radius, Vector3 pos, int damage) {
		Rigidbody rb = target.attachedRigidbody;
		if (rb) {
			rb.AddExplosionForce(force, pos, radius);
		}
		Damage(rb ? rb.gameObject : target.gameObject, damage, tag);
	}

	public void HitNoForce(Rigidbody target, int damage, string tag) {
		if (target) {
			Damage(target.gameObject, damage, tag);
		}
	}

	// An empty tag hits anything.
	protected void Damage(GameObject go, int damage, string tag) {
		if (string.IsNullOrEmpty(tag) || go.CompareTag(tag)) {
			go.SendMessage("OnWeaponHit", damage, SendMessageOptions.DontRequireReceiver);
		}
	}
}
