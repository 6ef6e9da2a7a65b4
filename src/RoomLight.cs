/*
 * Empty component whose Start and Update do nothing.
 */
using UnityEngine;
using HeavyDutyInspector;
public class RoomLight : MonoBehaviour {
	
	void Start () {
		
	}
	

	void Update () {
		
	}
}
