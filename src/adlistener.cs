using System;
using Android.Gms.Ads;

namespace Private_Secretary
{
    /// <summary>
    /// The app's interstitial listener: raises AdLoaded once the ad reports that it has loaded.
    /// </summary>
    public class adlistener : AdListener
    {
        public event Action AdLoaded;

        public override void OnAdLoaded()
        {
            base.OnAdLoaded();
            AdLoaded?.Invoke();
        }
    }
}
