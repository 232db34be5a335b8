/*
 * Loads an AdMob interstitial at Start and shows it once a coroutine, polling IsLoaded every
 * frame, finds it ready.
 */
using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;

public class TamEkranReklam : MonoBehaviour {

	private InterstitialAd reklamObjesi;

	void Start () 
	{
		this.reklamObjesi = new InterstitialAd ("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
		AdRequest request = new AdRequest.Builder ().Build();
		reklamObjesi.LoadAd (request);
		StartCoroutine (ReklamiGoster());
	}

	void Update () {

	}

	IEnumerator ReklamiGoster(){
		while (!reklamObjesi.IsLoaded ())
		{
			yield return null;
		}
		reklamObjesi.Show ();
	}
}
