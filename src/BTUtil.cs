using UnityEngine;
using BehaviorDesigner.Runtime;

// Sets a behavior tree's variables by name, when the tree has them.
public static class BTUtil {

	public static void SetGameObject(BehaviorTree bt, string name, GameObject value) {
		throw new System.NotImplementedException();
	}

	public static void SetBool(BehaviorTree bt, string name, bool value) {
		throw new System.NotImplementedException();
	}

	public static void SetInt(BehaviorTree bt, string name, int value) {
		throw new System.NotImplementedException();
	}

	public static void SetString(BehaviorTree bt, string name, string value) {
		throw new System.NotImplementedException();
	}

	public static void SetVector3(BehaviorTree bt, string name, Vector3 value) {
		throw new System.NotImplementedException();
	}
}
