// Stand-in for the AndroidX libraries (AppCompat, Core) that the app calls: the activity base and
// the runtime-permission helpers, answered by the stand-in Device. Not AndroidX itself.
using Android.App;
using Android.Content;
using Android.Content.PM;
using StandIn;

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Activity { }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static Permission CheckSelfPermission(Context context, string permission) =>
            Device.Current.Granted.Contains(permission) ? Permission.Granted : Permission.Denied;
    }
}

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode) =>
            Device.Current.RequestPermissions(activity, permissions, requestCode);
    }
}
