using System;

namespace GoogleMobileAds.Api {
	/// <summary>
	/// Event args passed in the OnCustomNativeTemplateAdLoaded event.
	/// </summary>
	public class CustomNativeEventArgs : EventArgs {

        /// <summary>
        /// Holds the loaded custom native template ad for event subscribers.
        /// </summary>
        public CustomNativeTemplateAd nativeAd { get; set; }
			
	}
}
