// Stand-in for the CoreX ad service: caches and "shows" ads (no ad network), logging each step.
using UnityEngine;

namespace CoreX
{
	public class Ads
	{
		private bool _cached;

		public bool HasAd()
		{
			return _cached;
		}

		public void CacheAd()
		{
			_cached = true;
			Debug.Log("[core-x] Ads: ad cached");
		}

		public void ShowAd()
		{
			if (_cached)
			{
				_cached = false;
				Debug.Log("[core-x] Ads: showing ad");
			}
			else
			{
				Debug.Log("[core-x] Ads: no ad cached, nothing shown");
			}
		}

		public void ShowGetMoreGames()
		{
			Debug.Log("[core-x] Ads: showing more games");
		}
	}
}
