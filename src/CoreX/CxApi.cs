using UnityEngine;

namespace CoreX
{
	// Entry point to the CoreX services; sets up the "CoreX" system object on first use.
	public static class CxApi
	{
		public static Ads Ads
		{
			get { throw new System.NotImplementedException(); }
		}

		public static Analytics Analytics
		{
			get { throw new System.NotImplementedException(); }
		}

		public static Settings Settings
		{
			get { throw new System.NotImplementedException(); }
		}

		public static CloudService Cloud
		{
			get { throw new System.NotImplementedException(); }
		}
	}
}
