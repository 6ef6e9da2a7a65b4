using UnityEngine;

namespace CoreX
{
	// The UI input module ControlInput puts on event systems.
	public class CoreXStandaloneInputModule : Rewired.Integration.UnityUI.RewiredStandaloneInputModule
	{
	}
}
