// Stands in for the Google Mobile Ads plug-in's InterstitialAd (GoogleMobileAds.Api): a load gets
// an ad unless a test says none is there; showing it prints that it showed and closed, and uses it.
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class InterstitialAd
	{
		/// Whether the network fills the next load; true unless a test sets it to false.
		public static bool AdAvailable = true;

		private readonly string _adUnitId;
		private bool _loaded;

		public InterstitialAd(string adUnitId)
		{
			_adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			_loaded = AdAvailable;
			Debug.Log("[AdMob] interstitial " + _adUnitId + (_loaded ? " loaded" : " failed to load: no fill"));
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
