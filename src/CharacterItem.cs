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
		throw new System.NotImplementedException();
	}

	public bool IsReadyForUse() {
		throw new System.NotImplementedException();
	}

	public int GetWeaponRemainingAmmo() {
		throw new System.NotImplementedException();
	}

	public void UseItem(GameObject target, Vector3 hitPos) {
		throw new System.NotImplementedException();
	}
}
