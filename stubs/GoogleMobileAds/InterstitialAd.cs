// Stands in for the Google Mobile Ads plug-in's InterstitialAd (GoogleMobileAds.Api): a load gets
// an ad; showing it prints that it showed and closed, and uses it.
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class InterstitialAd
	{
		private readonly string _adUnitId;
		private bool _loaded;

		public InterstitialAd(string adUnitId)
		{
			_adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			_loaded = true;
			Debug.Log("[AdMob] interstitial " + _adUnitId + " loaded");
		}

		public bool IsLoaded()
		{
			return _loaded;
		}

		public void Show()
		{
			if (!_loaded) return;
			_loaded = false;
			Debug.Log("[AdMob] interstitial " + _adUnitId + " shown and closed");
		}
	}
}
