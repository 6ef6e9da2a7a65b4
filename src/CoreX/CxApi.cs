using UnityEngine;

namespace CoreX
{
	// Entry point to the CoreX services; sets up the "CoreX" system object on first use.
	public static class CxApi
	{
		// Destroyed along with the system object (engine reset), so the next use sets it up again.
		static Settings _settings;
		static CloudService _cloud;
		static Ads _ads;
		static Analytics _analytics;

		public static Ads Ads
		{
			get { Init(); return _ads; }
		}

		public static Analytics Analytics
		{
			get { Init(); return _analytics; }
		}

		public static Settings Settings
		{
			get { Init(); return _settings; }
		}

		public static CloudService Cloud
		{
			get { Init(); return _cloud; }
		}

		// Uses the scene's Settings object, else creates "CoreX" with a default build profile, and
		// sends SystemInit with it to its system components.
		static void Init()
		{
			if (_settings != null)
			{
				return;
			}
			GameObject system;
			_settings = Object.FindObjectOfType<Settings>();
			if (_settings != null)
			{
				system = _settings.gameObject;
			}
			else
			{
				system = new GameObject("CoreX");
				_settings = system.AddComponent<Settings>();
				_settings.BuildProfile = ScriptableObject.CreateInstance<BuildProfile>();
				system.AddComponent<CloudService>();
				system.AddComponent<ControlInput>();
			}
			Object.DontDestroyOnLoad(system);
			_cloud = system.GetComponent<CloudService>();
			_ads = new Ads();
			_analytics = new Analytics();
			system.SendMessage("SystemInit", system);
		}
	}
}
