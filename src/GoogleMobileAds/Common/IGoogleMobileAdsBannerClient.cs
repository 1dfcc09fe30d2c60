using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // This interface provides a banner client for the GoogleMobileAds' Unity Plugin.
    internal interface IGoogleMobileAdsBannerClient
    {
        /// <summary>  Create a Banner View.  </summary>
        void CreateBannerView(
            string adUnitId, AdSize adSize, AdPosition position);

        /// <summary>  Call loadAds on Banner View object.  </summary>
        void LoadAd(AdRequest request);

        /// <summary>  Show a Banner Ad.  </summary>
        void ShowBannerView();

        /// <summary>  Hide a Banner Ad.  </summary>
        void HideBannerView();

        /// <summary>  Destroy a Banner View.  </summary>
        void DestroyBannerView();
    }
}
