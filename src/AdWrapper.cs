/*
 * Builds a full-screen interstitial ad bound to a given ad unit id. An extension method then
 * starts loading it with a default request and returns the same instance, so the two calls chain.
 */
using Android.Gms.Ads;

namespace Private_Secretary
{
    public static class AdWrapper
    {
        public static InterstitialAd ConstructFullPageAdd(Android.Content.Context con, string UnitID)
        {
            InterstitialAd ad = new InterstitialAd(con);
            ad.AdUnitId = UnitID;

            return ad;
        }
        public static InterstitialAd CustomBuild(this InterstitialAd ad)
        {
            var adRequestBuilder = new AdRequest.Builder();

            ad.LoadAd(adRequestBuilder.Build());

            return ad;

        }
    }
}
