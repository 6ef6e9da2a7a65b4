/*
 * Shows the CoreX app version in the attached Text, prefixed by "VERSION: ".
 */
using UnityEngine;
using CoreX;
using UnityEngine.UI;

public class ShowVersion : MonoBehaviour {
	// Use this for initialization
	void Start () {
        string ver = CoreX.CxApi.Settings.GetAppVersion();
        GetComponent<Text>().text = "VERSION: "+ver;
	}
}
