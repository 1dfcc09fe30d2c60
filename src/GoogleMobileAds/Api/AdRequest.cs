namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The request passed to LoadAd; made with new AdRequest.Builder().Build().
    /// </summary>
    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }
}
