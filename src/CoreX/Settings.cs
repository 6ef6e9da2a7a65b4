using UnityEngine;

namespace CoreX
{
	// Holds the build profile and the app settings of the CoreX system object.
	public class Settings : MonoBehaviour
	{
		public BuildProfile BuildProfile;

		public string GetAppVersion()
		{
			throw new System.NotImplementedException();
		}

		public string GetVariable(string name)
		{
			throw new System.NotImplementedException();
		}
	}
}
