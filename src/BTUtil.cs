/*
 * Each typed setter passes its value boxed as object to one helper, so a single lookup path serves
 * every variable type, and a name the tree lacks is skipped rather than created.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

// Sets a behavior tree's variables by name, when the tree has them.
public static class BTUtil {

	public static void SetGameObject(BehaviorTree bt, string name, GameObject value) {
		Set(bt, name, value);
	}

	public static void SetBool(BehaviorTree bt, string name, bool value) {
		Set(bt, name, value);
	}

	public static void SetInt(BehaviorTree bt, string name, int value) {
		Set(bt, name, value);
	}

	public static void SetString(BehaviorTree bt, string name, string value) {
		Set(bt, name, value);
	}

	public static void SetVector3(BehaviorTree bt, string name, Vector3 value) {
		Set(bt, name, value);
	}

	static void Set(BehaviorTree bt, string name, object value) {
		SharedVariable v = bt.GetVariable(name);
		// A null lookup leaves the tree unchanged.
		if (v != null) {
			v.SetValue(value);
		}
	}
}
