namespace GoogleMobileAds.Common
{
    // This interface is the base interface required to establish communication between
    // all ad Listener classes. 
    internal interface IAdListener
    {
        /// <summary>  Banner listener facilitator for AdLoaded.  </summary>
        void FireAdLoaded();
        /// <summary> Banner listener facilitator calls when AdFailedToLoad.  </summary>
        void FireAdFailedToLoad(string message);
        /// <summary>  Banner listener facilitator for AdOpened.  </summary>
        void FireAdOpened();
        /// <summary>  Banner listener facilitator for AdClosing.  </summary>
        void FireAdClosing();
        /// <summary>  Banner listener facilitator for AdClosed.  </summary>
        void FireAdClosed();
        /// <summary>  Banner listener facilitator for AdLeftApplication.  </summary>
        void FireAdLeftApplication();
    }
}
