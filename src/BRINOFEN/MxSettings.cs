/*
 * A ScriptableObject that holds a game name, along with static strings for a resource name and an
 * asset directory.
 */
using System;
using UnityEngine;


namespace BRINOFEN {
	[Serializable]
	public class MxSettings : ScriptableObject {
		public string gameName;
		public static string resourceName = "FenmeLin";
		public static string assetDirectory = "_Game/Resources/Settings";
	}
}
