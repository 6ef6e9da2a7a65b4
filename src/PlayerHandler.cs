/*
 * Swaps in the next kung-fu take-down animation and victim death sound whenever the player's
 * CharacterControl reports a pending take-down, once per take-down.
 */
using UnityEngine;
using System.Collections;

public class PlayerHandler : MonoBehaviour {

	public	AnimationClip[]	animKungFu;
	public	float[] animKillDelay;
	public	AudioClip	takeDownAudio;

	private	int	animIndex;
	private	CharacterControl _player;
	private	bool	takeDownIssued;

	// Use this for initialization
	IEnumerator Start ()
	{
		_player = GetComponent<CharacterControl> ();
		yield return new WaitForEndOfFrame();
	}

	/// <summary>
	/// Walks through the arrays in order and wraps back to 0, so animKillDelay needs at least as
	/// many entries as animKungFu.
	/// </summary>
	void SetKungFuAnim()
	{
		_player.takeDownVictimDieDelay = animKillDelay [animIndex];
		_player.OverrideAnimation("take-down", animKungFu[animIndex]);
		animIndex++;
		if (animIndex >= animKungFu.Length) {
			animIndex=0;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		float fltCurrent = _player.visibilityModifier;
		float fltOpposite = 1 - fltCurrent;
		_player.SetVisibilityModifier(fltOpposite, true);

		if (_player.IsTakeDownPending ()) {
			// takeDownIssued limits this to one run per take-down. It clears only once no
			// take-down is pending and IsTakingDown(false) returns false.
			if(InitScenePersistence.kungFu > 0 && !takeDownIssued) {
				SetKungFuAnim();
				CharacterControl c = _player.GetTakeDownTarget();
				if(c) {
					CharacterSounds cs = c.GetComponent<CharacterSounds>();
					if(cs == null) {
						// The victim gets a CharacterSounds if it has none, so its death plays
						// takeDownAudio.
						cs = c.gameObject.AddComponent<CharacterSounds>();
					}
					cs.audioDie = takeDownAudio;
					_player.takeDownVictimMarker = c.transform.FindChild("takeDownFar");
				}
				takeDownIssued=true;
			}
		} else {
			// revert to default after take down resolves
			if(takeDownIssued) {
				if (!_player.IsTakingDown (false)) {
					takeDownIssued = false;
				}
			}
		}
	}
}
