// Stand-in for the device's ad SDK (the plugin's Android banner client): no network and no ad. It keeps
// the banner's state, prints each change as "banner: ...", and reports a finished load to the listener.
using System;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Android
{
    internal class AndroidBannerClient : IGoogleMobileAdsBannerClient
    {
        private IAdListener listener;

        // For the host: created, loaded, shown, hidden or destroyed.
        public static string state;

        public AndroidBannerClient(IAdListener listener)
        {
            this.listener = listener;
        }

        private void Change(string to)
        {
            state = to;
            Console.WriteLine("banner: " + to);
        }

        public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            Change("created " + adSize.Width + "x" + adSize.Height + " at " + position);
        }

        public void LoadAd(AdRequest request)
        {
            Change("loaded");
            listener.FireAdLoaded();
        }

        public void ShowBannerView()
        {
            Change("shown");
        }

        public void HideBannerView()
        {
            Change("hidden");
        }

        public void DestroyBannerView()
        {
            Change("destroyed");
        }
    }
}
