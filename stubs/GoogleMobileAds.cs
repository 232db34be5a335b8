// Stand-in for the ad service's plug-in (GoogleMobileAds.Api): no ad network is reached. An ad loads at
// once when asked; showing or destroying one prints a line.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build () { return new AdRequest (); }
		}
	}

	public enum AdSize { Banner }

	public enum AdPosition { Bottom }

	public class InterstitialAd
	{
		private readonly string adUnitId;
		private bool loaded;
		public InterstitialAd (string adUnitId) { this.adUnitId = adUnitId; }
		public void LoadAd (AdRequest request) { loaded = true; }
		public bool IsLoaded () { return loaded; }
		public void Show () { Console.WriteLine ("Ads: interstitial " + adUnitId + " shown"); }
	}

	public class BannerView
	{
		private readonly string adUnitId;
		private readonly AdPosition position;
		public BannerView (string adUnitId, AdSize size, AdPosition position) { this.adUnitId = adUnitId; this.position = position; }
		public void LoadAd (AdRequest request) { Console.WriteLine ("Ads: banner " + adUnitId + " shown at " + position); }
		public void Destroy () { Console.WriteLine ("Ads: banner " + adUnitId + " removed"); }
	}
}
