using UnityEngine;

namespace CoreX
{
	// Per-build switches and named values, read through Settings.
	public class BuildProfile : ScriptableObject
	{
		[System.Serializable]
		public class Variable
		{
			public string name;
			public string value;
		}

		public bool disableRewired;
		public bool enableFallbackController;
		public bool autoPatchEventSystem;
		public Variable[] variables;
	}
}
