#if UNITY_ANDROID && !UNITY_EDITOR
using GoogleMobileAds.Android;
#endif

using GoogleMobileAds.Common;

namespace GoogleMobileAds
{
    /// <summary>
    /// The factory class for creating platform-specific Google Mobile Ads CLients.
    /// </summary>
    internal class GoogleMobileAdsClientFactory
    {
        #region Banner
        /// <summary>
        /// Creates a Google Mobile Ads Client for Banners.
        /// </summary>
        /// <returns>The Google Mobile Ads Client for Banners.</returns>
        internal static IGoogleMobileAdsBannerClient GetGoogleMobileAdsBannerClient(IAdListener listener)
        {
#if UNITY_ANDROID && !UNITY_EDITOR
            return new AndroidBannerClient(listener);
#else
            return null;
#endif
        }
        #endregion
    }
}
