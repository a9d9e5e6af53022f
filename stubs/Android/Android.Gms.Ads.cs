// Stand-in for Google Mobile Ads (Android.Gms.Ads): no ad is fetched from anywhere. Banner loads
// and interstitial shows are recorded by the stand-in Device; an interstitial loads an empty ad at
// once. Not the ads SDK itself.
using Android.Content;
using Android.Views;
using StandIn;

namespace Android.Gms.Ads
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdListener
    {
        public virtual void OnAdLoaded() { }
    }

    public class AdView : View
    {
        public AdView(Context context) : base(context) { }

        public void LoadAd(AdRequest adRequest) => Device.Current.Ads.Add("banner " + Device.Current.Name("Id", Id));
    }

    public class InterstitialAd
    {
        public InterstitialAd(Context context) { }

        public string AdUnitId { get; set; }
        public AdListener AdListener { get; set; }
        public bool IsLoaded { get; private set; }

        public void LoadAd(AdRequest adRequest)
        {
            IsLoaded = true;
            AdListener?.OnAdLoaded();
        }

        public void Show() => Device.Current.Ads.Add("interstitial " + AdUnitId);
    }
}
