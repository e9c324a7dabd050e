/*
 * Requests an interstitial at Start and again after every ShowInterstitial, whether or not one
 * showed, and RequestBanner replaces the static banner, destroying any older one so a single
 * banner stays live.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class Demo : MonoBehaviour {

	public static Demo Instance;
	public static BannerView bannerView;

	InterstitialAd interstitial;

	public string bannerAdUnitId = "YOUR_BANNER_AD_UNIT_ID";
	public string interstitialAdUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

	void Awake(){
		// Instance is the last Demo to wake.
		Instance = this;
	}

	void Start () {
		RequestInterstitial ();
	}

	public void RequestBanner(){
		if (bannerView != null) {
			bannerView.Destroy ();
		}

		bannerView = new BannerView (bannerAdUnitId, AdSize.Banner, AdPosition.Bottom);
		bannerView.LoadAd (new AdRequest ());
	}

	void RequestInterstitial(){
		interstitial = new InterstitialAd (interstitialAdUnitId);
		interstitial.LoadAd (new AdRequest ());
	}

	public void ShowInterstitial(){
		if (interstitial.IsLoaded ()) {
			interstitial.Show ();
		}

		// An interstitial shows once, so the next one is loaded now.
		RequestInterstitial ();
	}
}
