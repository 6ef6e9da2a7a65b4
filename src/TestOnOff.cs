/*
 * Holds an object array, an index and a flag, but Start and Update have empty bodies.
 */
using UnityEngine;

public class TestOnOff : MonoBehaviour {

	public GameObject[] activateObjects;

	int ind;

	bool isOn;

	void Start () {
		
	}
	

	void Update () {
		



	}
}
