/*
 * Static wrappers over Unity's PlayerPrefs for string, float and int values, each stored under a
 * key name; every getter returns its default when that key has not been set.
 */
using UnityEngine;

public class StorageUtil : UnityEngine.Object {
	public static string GetValue(string name, string defValue = "") {
		return PlayerPrefs.GetString(name, defValue);
	}

	public static void SetValue(string name, string val) {
		PlayerPrefs.SetString(name, val);
	}

	public static float GetValueFloat(string name, float defValue = 0) {
		return PlayerPrefs.GetFloat(name, defValue);
	}

	public static void SetValueFloat(string name, float val) {
		PlayerPrefs.SetFloat(name, val);
	}

	public static int GetValueInt(string name, int defValue = 0) {
		return PlayerPrefs.GetInt(name, defValue);
	}

	public static void SetValueInt(string name, int val) {
		PlayerPrefs.SetInt(name, val);
	}
}
