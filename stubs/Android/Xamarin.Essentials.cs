// Stand-in for Xamarin.Essentials: platform set-up, connectivity and file sharing, answered by the
// stand-in Device (online unless switched off; shares are recorded). Not Xamarin.Essentials itself.
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using StandIn;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static void Init(Activity activity, Bundle bundle) { }

        // Like the real library, it follows the activity on top rather than the one passed to Init.
        public static Activity CurrentActivity => Device.Current.Top;

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
    }

    public enum NetworkAccess { Unknown = 0, None = 1, Internet = 4 }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => Device.Current.Online ? NetworkAccess.Internet : NetworkAccess.None;
    }

    public class ShareFile
    {
        public ShareFile(string fullPath) { FullPath = fullPath; }

        public string FullPath { get; }
    }

    public class ShareFileRequest
    {
        public string Title { get; set; }
        public ShareFile File { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareFileRequest request)
        {
            Device.Current.Shared.Add(request.File.FullPath);
            return Task.CompletedTask;
        }
    }
}
