/*
 * A weapon-use interaction. OnCheck passes only when the base check passes, a weapon id can be
 * chosen for the source and, if onlyWhenAlive is set, the target has a living CharacterControl.
 * OnInteract runs as a coroutine: turn to the target, select a weapon, re-aim if needed, fire,
 * then lower the aim. OnStop only raises the abort flag, which the wait loops poll once per frame.
 */
using UnityEngine;
using System.Collections;

//! @brief Use weapon interaction class
//! @ingroup Interactions
public class UseWeaponInteraction : ObjectInteraction
{
	/// <summary>
	/// Reset at the start of each OnInteract and set by OnStop; the coroutine skips its remaining
	/// steps once it is true.
	/// </summary>
	bool abort = false;
	//!the character will only use weapon when alive
	[Header("Use Weapon")]
	public bool onlyWhenAlive = true;
	
	//! The interaction is applied on target
	protected override IEnumerator OnInteract(GameObject source, Vector3 hitPos) {
		abort = false;
		CharacterControl tg = GetTarget().GetComponent<CharacterControl>();
		CharacterControl cc = source.GetComponent<CharacterControl>();
		if(cc != null) {
			Vector3 targetPos = GetTarget().transform.position;
			if(tg != null) {
				// A target with a CharacterControl is turned to at its GetPosition() rather than
				// its transform position.
				targetPos = tg.GetPosition();
			}
			if(!cc.IsAimingWeaponAt(GetTarget())) {
				cc.TurnTo(targetPos);
				while(cc.IsTurning(true) && !abort) {
					yield return new WaitForEndOfFrame();
				}				
			}
			CharacterItem w = cc.GetCurrentWeaponItem();
			string selectThisWeaponID = GetWeaponToUse(cc);
			// Selection is skipped when no weapon id was found or that weapon is already selected.
			if(!string.IsNullOrEmpty(selectThisWeaponID) && !abort && !cc.IsWeaponSelected(selectThisWeaponID)) {
				cc.SelectWeapon(selectThisWeaponID);
				while(!cc.IsWeaponSelected(false) && !abort) {
					yield return new WaitForEndOfFrame();	
				}				
			}
			w = cc.GetCurrentWeaponItem();		
			if(w && !abort) {
				if(!cc.IsAimingWeaponAt(GetTarget())) {
					Debug.Log("NOT AIMING AT TARGET!");
					// Any pending aim is let settle, then the current aim is stopped before aiming
					// again at this target.
					if(cc.IsAimingWeaponPending()) {
						while(cc.IsAimingWeapon(false) && !abort) {
							yield return new WaitForEndOfFrame();
						}						
					}
					if(cc.IsAimingWeapon(true)) {
						cc.StopAimWeapon();
						while(cc.IsAimingWeapon(false) && !abort) {
							yield return new WaitForEndOfFrame();
						}						
					}	
					if(!abort) {
						cc.AimWeapon(GetTarget());
						while(!cc.IsAimingWeapon(false) && !abort) {
							yield return new WaitForEndOfFrame();
						}						
					}
				}
				if(!abort) {
					cc.UseWeapon();
					// An abort while firing calls StopUsingWeapon; the aim is then stopped in
					// either case, and that last wait does not check abort.
					while(cc.IsUsingWeapon(true)) {
						if(abort) {
							cc.StopUsingWeapon();
							break;
						}
						yield return new WaitForEndOfFrame();
					}
					cc.StopAimWeapon();
					while(cc.IsAimingWeapon(false)) {
						yield return new WaitForEndOfFrame();	
					}				
				}
			}	
		}
		yield return null;
	}
	
	/// <summary>
	/// Returns the current weapon's id, else the first weapon that is ready for use, else the first
	/// weapon; null when the character has no weapons.
	/// </summary>
	string GetWeaponToUse(CharacterControl cc) {
		string ret = null;
		CharacterItem w = cc.GetCurrentWeaponItem();
		if(w == null) {
			var list = cc.GetWeaponItems();
			foreach(CharacterItem wi in list) {
				if(wi.IsReadyForUse()) {
					ret = wi.id;
					break;
				}
			}
			if(ret == null && cc.GetWeaponCount() > 0) {
				ret = cc.GetWeaponItemAt(0).id;
			}
		}
		else {
			ret = w.id;
		}
		return ret;
	}
	
	//! Called when the action is stopped
	protected override void OnStop() {
		abort = true;
	}
	
	protected override bool OnCheck(GameObject source, Vector3 hitPos) {	
		if(base.OnCheck(source, hitPos)) {
			CharacterControl cc = source.GetComponent<CharacterControl>();
			if(onlyWhenAlive) {
				// With onlyWhenAlive, a target that has no CharacterControl also fails the check.
				CharacterControl target = GetTarget().GetComponent<CharacterControl>();
				if(target == null || !target.IsAlive()) {
					return false;
				}
			}
			if(cc != null) {
				return !string.IsNullOrEmpty(GetWeaponToUse(cc));
			}
		}
		return false;
	}
}
