using System;
using Lanretor.Util;

namespace Lanretor.Ads
{
	/// <summary>
	/// Base of the game's ad manager: a subclass shows the ads through its ad networks and reports
	/// what happened with the Did methods, which raise the matching events.
	/// </summary>
	public abstract class AdManager : SingletonBehaviour<AdManager>
	{
		public event Action<AdManager> ShowedVideoAd;
		public event Action<AdManager> LoadedVideoAd;
		public event Action<AdManager> FinishedVideoAd;
		public event Action<AdManager> ClosedVideoAd;
		public event Action<AdManager> FailedToShowVideoAd;
		public event Action<AdManager> FailedToLoadVideoAd;

		public abstract void ShowVideoAd();

		public abstract void ShowInterstitialAd();

		protected void DidShowVideoAd()
		{
			Raise(ShowedVideoAd);
		}

		protected void DidLoadVideoAd()
		{
			Raise(LoadedVideoAd);
		}

		/// <summary>
		/// The video was watched to the end.
		/// </summary>
		protected void DidFinishVideoAd()
		{
			Raise(FinishedVideoAd);
		}

		protected void DidCloseVideoAd()
		{
			Raise(ClosedVideoAd);
		}

		protected void DidFailToShowVideoAd()
		{
			Raise(FailedToShowVideoAd);
		}

		protected void DidFailToLoadVideoAd()
		{
			Raise(FailedToLoadVideoAd);
		}

		private void Raise(Action<AdManager> handler)
		{
			if (handler != null)
			{
				handler(this);
			}
		}
	}
}
