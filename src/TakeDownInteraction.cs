using UnityEngine;
using System.Collections;

//! @brief Takedown interaction class
//! @ingroup Interactions
public class TakeDownInteraction : ObjectInteraction
{
	//! The interaction is applied on target
	protected override IEnumerator OnInteract(GameObject source, Vector3 hitPos) {		
		// A source without a CharacterControl does nothing and the interaction ends at once.
		CharacterControl cc = source.GetComponent<CharacterControl>();
		if(cc != null) {
			cc.TakeDown(GetTarget().GetComponent<CharacterControl>());
			// Polls once per frame, so the interaction only finishes after the takedown has ended.
			while(cc.IsTakingDown(false)) {
				yield return new WaitForEndOfFrame();
			}
		}
		yield return null;
	}
	
	//! Called when the take down is stopped
	protected override void OnStop() {
		CharacterControl cc = GetSource().GetComponent<CharacterControl>();
		if(cc != null) cc.StopTakeDown();
	}
	
	//! Checks whether the source character can take down the target
	protected override bool OnCheck(GameObject source, Vector3 hitPos) {	
		// The base check must pass first; a source without a CharacterControl can never take down.
		if(base.OnCheck(source, hitPos)) {
			CharacterControl cc = source.GetComponent<CharacterControl>();
			if(cc != null) {
				return cc.CanTakeDown(GetTarget().GetComponent<CharacterControl>());
			}
		}
		return false;
	}
}
