/*
 * A single-screen viewer built wholly in OnCreate: it sets the layout, then finds the image view
 * and gives it the decoded file.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using AndroidX.AppCompat.App;

namespace Private_Secretary
{
    /// <summary>
    /// Shows the picture at the path handed in the extra "pathpic".
    /// </summary>
    [Activity(Theme = "@style/AppTheme")]
    public class viewimage : AppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            SetContentView(Resource.Layout.viewimage);
            ImageView image = FindViewById<ImageView>(Resource.Id.imageView1);
            // DecodeFile gives null for a missing or undecodable file, which leaves the view empty
            // instead of failing.
            image.SetImageBitmap(BitmapFactory.DecodeFile(Intent.GetStringExtra("pathpic")));
        }
    }
}
