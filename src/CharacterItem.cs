using UnityEngine;

// An item a character carries (a child of its CharacterControl); weapons hold a GunWeapon.
public class CharacterItem : MonoBehaviour {

	public string id;
	public string group;
	public string label;
	public Sprite icon;
	public GameObject weaponObject;
	public float weaponRange;

	public bool IsWeapon() {
		return weaponObject != null;
	}

	public bool IsReadyForUse() {
		return GetWeaponRemainingAmmo() > 0;
	}

	public int GetWeaponRemainingAmmo() {
		GunWeapon gun = weaponObject ? weaponObject.GetComponent<GunWeapon>() : null;
		return gun ? gun.MaxBulletAmmo : 0;
	}

	// The owner selects this weapon, aims it at the target and fires.
	public void UseItem(GameObject target, Vector3 hitPos) {
		CharacterControl owner = GetComponentInParent<CharacterControl>();
		if (owner && IsWeapon() && target) {
			owner.SelectWeapon(id);
			owner.AimWeapon(target);
			owner.UseWeapon();
		}
	}
}
