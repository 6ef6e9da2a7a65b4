/*
 * Does nothing at runtime: Start and Update have empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiOutfit : MonoBehaviour {
	void Start () {
	
	}
	
	void Update () {
	
	}
}
