// Stand-in for the Google Mobile Ads SDK, an ad service that is not rebuilt: an ad loads at once,
// nothing is drawn, and showing a loaded ad prints that it shows.
using System;

namespace GoogleMobileAds.Api {

	public class AdRequest { }

	public class AdSize {
		public static readonly AdSize Banner = new AdSize ();
	}

	public enum AdPosition { Bottom }

	public class Ad {
		readonly string adUnitId;
		bool loaded;

		protected Ad (string adUnitId) => this.adUnitId = adUnitId;

		public void LoadAd (AdRequest request) => loaded = true;

		public bool IsLoaded () => loaded;

		public void Show () {
			if (loaded)
				Console.WriteLine (GetType ().Name + " shows " + adUnitId);
		}

		public void Destroy () => loaded = false;
	}

	public class BannerView : Ad {
		public BannerView (string adUnitId, AdSize adSize, AdPosition position) : base (adUnitId) { }
	}

	public class InterstitialAd : Ad {
		public InterstitialAd (string adUnitId) : base (adUnitId) { }
	}
}
