using System;

namespace GoogleMobileAds.Api {
	/// <summary>
	/// Event args passed in the OnAdFailedToLoad event.
	/// </summary>
	public class AdFailedToLoadEventArgs : EventArgs {
		// <summary>
		/// Gets the message of the error.
		/// </summary>
        public string Message { get; set; }
    }
}
