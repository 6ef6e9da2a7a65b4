/*
 * Repeatedly toggles ragdolling on this object's CharacterControl: it waits four seconds, sets
 * ragdolled to true, waits six seconds, sets it to false, and repeats.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Test : MonoBehaviour {

	public CharacterControl player;
	private CharacterControl me;
	private CharacterControl cc;

	void Start ()
	{
		cc = GetComponent<CharacterControl> ();
		StartCoroutine (CycleRagdoll ());
	}

	IEnumerator CycleRagdoll ()
	{
		while (true) {
			yield return new WaitForSeconds (4f);
			cc.ragdolled = true;
			yield return new WaitForSeconds (6f);
			cc.ragdolled = false;
		}
	}

	void Update ()
	{
	}
}
