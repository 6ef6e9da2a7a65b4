using UnityEngine;

namespace CoreX
{
	// Holds the build profile and the app settings of the CoreX system object.
	public class Settings : MonoBehaviour
	{
		public BuildProfile BuildProfile;

		public string GetAppVersion()
		{
			return Application.version;
		}

		// The profile's named value; empty when it has none of that name.
		public string GetVariable(string name)
		{
			foreach (BuildProfile.Variable variable in BuildProfile.variables)
			{
				if (variable.name == name)
				{
					return variable.value;
				}
			}
			return string.Empty;
		}
	}
}
