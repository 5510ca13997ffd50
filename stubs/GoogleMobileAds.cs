// Stand-in for Google's mobile ads service: it shows no ad. An ad loads on request unless the
// service has none to give (fill), and showing it raises opening, then closed, as the service does.
using System;

namespace GoogleMobileAds.Api {
	public class AdRequest {
		public class Builder {
			public AdRequest Build(){ return new AdRequest(); }
		}
	}

	public class CustomNativeTemplateAd {}

	public class InterstitialAd {
		public static bool fill = true; //host: whether the service has an ad to give
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		bool loaded;

		public InterstitialAd(string adUnitId){}

		public void LoadAd(AdRequest request){
			if(!fill) return;
			loaded = true;
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public bool IsLoaded(){ return loaded; }

		public void Destroy(){ loaded = false; }

		public void Show(){
			if(!loaded) return;
			loaded = false;
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}
}
