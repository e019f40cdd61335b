using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Event args passed when an ad fails to load an ad.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the error message that occurred when loading an ad.
        /// </summary>
        /// <value>The error message.</value>
        public string Message { get; set; }
    }
}
