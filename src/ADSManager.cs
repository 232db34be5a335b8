/*
 * Creates a bottom banner and an interstitial through the Google Mobile Ads plug-in. bannerObjesi
 * and reklamObjesi hold the current ads between calls. ShowInterstital needs CreateInterstital to
 * have run first, and it shows the ad only once that ad reports it has loaded.
 */
using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;

public class ADSManager : MonoBehaviour {

	private BannerView bannerObjesi;
	private InterstitialAd reklamObjesi;

	public void CreateBannerBottom () {
		this.bannerObjesi = new BannerView ("YOUR_ADMOB_BANNER_UNIT_ID", AdSize.Banner, AdPosition.Bottom);
		AdRequest request = new AdRequest.Builder ().Build();
		bannerObjesi.LoadAd (request);
	}

	public void RemoveBanner () {
		if (bannerObjesi != null) {
			bannerObjesi.Destroy ();
			bannerObjesi = null;
		}
	}

	public void CreateInterstital () {
		this.reklamObjesi = new InterstitialAd ("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
		AdRequest request = new AdRequest.Builder ().Build();
		reklamObjesi.LoadAd (request);
	}

	public void ShowInterstital () {
		if (reklamObjesi.IsLoaded ()) {
			reklamObjesi.Show ();
		}
	}
}
