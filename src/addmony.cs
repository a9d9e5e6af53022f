/*
 * Shows a form for one money entry of an account file, either new or, when the launching intent
 * says so, an edit prefilled from the extras. OnCreate applies a language chosen by marker files,
 * reads the extras and wires the handlers. The image view picks a picture, and OnActivityResult
 * stores its path in path1 and txtv1. Saving checks the date and amount, removes the old row on an
 * edit, copies the picture into the shared Download folder, signs the amount by the chosen radio
 * button, and inserts through SqliteDB before going back. scanslahyh and
 * OnRequestPermissionsResult track storage permission in slaheyh.
 */
using System;
using Android.App;
using Android.OS;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Android.Util;
using System.IO;
using Xamarin.Essentials;
using System.Threading.Tasks;
using AndroidX.Core.Content;
using AndroidX.Core.App;
using Android.Graphics;
using Android.Runtime;
using System.Net;
using System.Globalization;
using Android.Gms.Ads;

namespace Private_Secretary
{
    #region addmony
    [Activity(Theme = "@style/AppTheme")]
    public class addmony : AppCompatActivity
    {
        /// <summary>
        /// Never assigned, so it stays 0 and serves as the request code both when starting the
        /// picker and when matching its result.
        /// </summary>
        static int SELECT_FROM_GALLERY;

        ImageView _imageView;
        TextView tV1;
        TextView txtv1;

        EditText txt11, txt12, txt13;
       
        /// <summary>
        /// Key of the row being edited; it is used only to delete that row before the replacement
        /// is inserted.
        /// </summary>
        int codekeed;
        /// <summary>
        /// Becomes true once storage or media permission is known to be granted; nothing sets it
        /// back to false.
        /// </summary>
        bool slaheyh;
        /// <summary>
        /// 1 means edit mode: the fields are prefilled from the extras and the old row is deleted
        /// on save.
        /// </summary>
        int tadeel;
        int Idfile;
        string texefile = "";
        /// <summary>
        /// Direction of the entry: 1 checks the first radio button and 2 the second, and 2 makes
        /// the saved amount negative.
        /// </summary>
        int noakeed;
        RadioButton rad1, rad2;
        SqliteDB sq = new SqliteDB();
        /// <summary>
        /// Category that picks the table: 4 saves to the ledger through Insertdkl and anything
        /// below 4 through Insert2, while values above 4 save nothing.
        /// </summary>
        int tsneefbyanat;
        /// <summary>
        /// Static, so the last picked or prefilled path is shared by every instance of this
        /// activity.
        /// </summary>
        internal static string path1 { get; set; }
        protected override void OnCreate(Bundle savedInstanceState)
        {
            string monyy, bian, datee;
            ImageButton Btimg2;
            try
            {
                // Each later check overrides an earlier one, so when several marker files exist
                // the winner is hi, then ur, de, ar, fr, en; with en.txt and ar.txt both present
                // the locale becomes ar.
                string strlang = "";
                if (File.Exists(en))
                {
                    strlang = "en";
                }
                if (File.Exists(fr))
                {
                    strlang = "fr";
                }
                if (File.Exists(ar))
                {
                    strlang = "ar";
                }
                if (File.Exists(de))
                {
                    strlang = "de";
                }

                if (File.Exists(ur))
                {
                    strlang = "ur";
                }
                if (File.Exists(hi))
                {
                    strlang = "hi";
                }

                if (strlang != "")
                   
                {
                    // The language comes from the marker file and the country is always GB; this
                    // runs before base.OnCreate and SetContentView so the layout and strings load
                    // in that locale.
                    Java.Util.Locale.Default = new Java.Util.Locale(strlang, "GB");
                    Resources.Configuration.Locale = Java.Util.Locale.Default;
                    Resources.UpdateConfiguration(Resources.Configuration, Resources.DisplayMetrics);
                }
                
            }
            catch 
            {
                
            }
            base.OnCreate(savedInstanceState);
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            SetContentView(Resource.Layout.addmony);
            noakeed = this.Intent.GetIntExtra("noakeed", 0);
            tsneefbyanat = this.Intent.GetIntExtra("tsneefbyanat", 0);

            Idfile = Intent.GetIntExtra("Idfile", 0);
			texefile = Intent.GetStringExtra("texefile");
			tadeel = Intent.GetIntExtra("tadeel", 0);
            monyy = Intent.GetStringExtra("monyy");
            bian = Intent.GetStringExtra("bian");
            datee = Intent.GetStringExtra("datee");
            path1 = this.Intent.GetStringExtra("pathpic");
            codekeed = Intent.GetIntExtra("codekeed", 0);
            Btimg2 = FindViewById<ImageButton>(Resource.Id.button1);
            _imageView = FindViewById<ImageView>(Resource.Id.imageexpend);
            rad1 = FindViewById<RadioButton>(Resource.Id.radioButton1);
            rad2 = FindViewById<RadioButton>(Resource.Id.radioButton2);
            txt11 = FindViewById<EditText>(Resource.Id.txt1);
            txt12 = FindViewById<EditText>(Resource.Id.txt2);
            txt13 = FindViewById<EditText>(Resource.Id.txt3);
            txtv1 = FindViewById<TextView>(Resource.Id.txtview1);

            // Defaults the date to today; an edit overwrites it below with the stored date.
            txt13.Text = DateTime.Now.ToShortDateString();
            tV1 = FindViewById<TextView>(Resource.Id.textView1);
            tV1.Text = Idfile.ToString() + "  " + texefile;

            // In edit mode monyy must parse as a decimal in the current culture or OnCreate
            // throws. The amount is shown without its sign, which is put back on save from
            // noakeed: a stored -250 appears as 250 and is saved as -250 while the second button
            // stays checked.
            if (tadeel==1)
            {
                decimal monynyy = decimal.Parse(monyy);
                if (monynyy < 0)
                {
                    monynyy = -monynyy;
                }
                txt11.Text = bian;
                txt12.Text = monynyy.ToString();
                txt13.Text = datee;
                // path1 must not be null in edit mode, since Trim is called on it; txtv1 holds the
                // image path that saving later copies and stores.
                txtv1.Text = path1.Trim();
                if (path1.Trim() != "")
                {
                    // Loading failures are swallowed so the form still opens, just without a
                    // picture.
                    try
                    {
                        var imageBitmap = GetImageBitmapFromUrl(path1);
                        _imageView.SetImageBitmap(imageBitmap);
                    }
                    catch 
                    {
                        
                    }
                   
                }


            }
            RadioGroup group1 = FindViewById<RadioGroup>(Resource.Id.radioGroup1);
            // Values other than 1 and 2 leave both buttons unchecked, noakeed keeps the passed
            // value, and the amount is saved positive.
            if (noakeed==1)
            {
                rad1.Checked = true;
            }
            if (noakeed == 2)
            {
                rad2.Checked = true;
            }
            _imageView.Click += _imageView_Click;
            _imageView.LongClick += _imageView_LongClick;
            Btimg2.Click += Btimg2_Click;
            group1.CheckedChange += Rdgroup_CheckedChange;
        }

        /// <summary>
        /// Opens the viewer with whatever path txtv1 shows at that moment, which is the picked path
        /// before a save and the copied one after.
        /// </summary>
        private void _imageView_LongClick(object sender, View.LongClickEventArgs e)
        {
            Intent intent = new Intent(this, typeof(viewimage));
            intent.PutExtra("pathpic", txtv1.Text.Trim());
            StartActivity(intent);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // A cancelled pick or a missing result leaves the current picture and path unchanged.
            if (resultCode != Result.Ok || data == null)
                return;
            Android.Net.Uri uri = data.Data;
            // The resolved file path is kept for the later copy, while the preview is set straight
            // from the content URI.
            string realpath = IOUtil.getPath(this, uri);
            if (resultCode == Result.Ok)
            {

                // Only results for the picker's request code, 0, are handled.
                if (requestCode == SELECT_FROM_GALLERY)
                {
                    try
                    {
                        path1 = realpath;
                        _imageView.SetImageURI(data.Data);
                        txtv1.Text = path1;
                    }
                    catch 
                    {
                        Toast.MakeText(this, Resources.GetString(Resource.String.helpsgl8), ToastLength.Short).Show();
                    }
                }
            }
        }
        private async void Btimg2_Click(object sender, EventArgs e)
        {
            DateTime dif;
            // The date is parsed in the current culture, and a failure stops here before any row
            // is deleted.
            if (DateTime.TryParse(txt13.Text, out dif) == false)
            {
                Toast.MakeText(this, Resources.GetString(Resource.String.helpsgl9), ToastLength.Short).Show();
                return;
            }
            // Empty, the literal 0 and text that is no number are refused before an edit deletes
            // its old row; 0.0 passes.
            if (txt12.Text.Trim() == "" || txt12.Text.Trim()=="0" || !decimal.TryParse(txt12.Text, out _))
            {
                Toast.MakeText(this, Resources.GetString(Resource.String.helpsgl7), ToastLength.Short).Show();
                return;
            }
            // An edit deletes its own old row by codekeed and inserts a fresh one below: delete2
            // for an account entry, deletedkl for the ledger (category 4).
            if (tadeel == 1 & tsneefbyanat < 4)
            {
                sq.delete2(codekeed);
            }
            if (tadeel==1 & tsneefbyanat==4)
            {
                sq.deletedkl(codekeed);
            }
            if (txt13.Text.Trim() == "")
            {
                txt13.Text = DateTime.Now.ToShortDateString();
                return;
            }
            // A picture is copied only when permission is held; without it the toast shows, but
            // saving goes on and stores the picked path as it is.
            if (txtv1.Text.Trim() != "")
            {
                // Check for permissions
                await scanslahyh();
                // If we have been granted permissions
                if (slaheyh == true)
                {
                    await CopyimageToSdcard();
                }
                else
                {
                    Toast.MakeText(this, Resources.GetString(Resource.String.helpsgl8), ToastLength.Short).Show();
                }
                   
            }
            // Convert uses the current culture like the TryParse above, so any text that passed
            // converts here.
            decimal monyy = Convert.ToDecimal(txt12.Text);
            // Amounts are typed as positive numbers; the second radio button stores them negated,
            // so 75 becomes -75.
            if (noakeed == 2)
            {
                monyy = -monyy;
            }
            DateTime datee = Convert.ToDateTime(txt13.Text);
            if (tsneefbyanat==4)
            {
                sq.Insertdkl(Idfile,texefile, txt11.Text.Trim(), datee, monyy, txtv1.Text.Trim());
            }
            if (tsneefbyanat<4)
            {
                sq.Insert2(Idfile,texefile, txt11.Text.Trim(), datee, monyy, txtv1.Text.Trim());
            }

            // Returns to the previous screen once the row is written.
            this.OnBackPressed();
        }
        /// <summary>
        /// Copies path1 into Download/&lt;appname&gt;/image under a time-based name and points
        /// txtv1 at the copy once it is written. IO errors only show a toast, and txtv1 keeps the
        /// picked path.
        /// </summary>
        private async Task CopyimageToSdcard()
        {
            try
            {

                string GeneratedDir = System.IO.Path.Combine(@"/storage/emulated/0/Download/" + Resources.GetString(Resource.String.appname) + "/");
                // File.Exists is false for a directory, so CreateDirectory runs every time; it
                // does nothing when the folder already exists.
                if (!System.IO.File.Exists(GeneratedDir))
                {
                    System.IO.Directory.CreateDirectory(GeneratedDir);
                }
                string Subdir = GeneratedDir + "image";
                if (!System.IO.File.Exists(Subdir))
                {
                    System.IO.Directory.CreateDirectory(Subdir);
                }
               
                // Time since midnight, so Days is always 0; at 14:07:09 this part reads 0d14h7m9s.
                TimeSpan time = DateTime.Now - DateTime.Today;
                string formattedTimeSpan = string.Format(CultureInfo.CurrentCulture,"{0}d{1}h{2}m{3}s", time.Days, time.Hours, time.Minutes, time.Seconds);
                // Day, month and year are joined without padding or separators ahead of the time
                // part, so two saves within the same second get the same name.
                string namefile = DateTime.Now.Day.ToString() + DateTime.Now.Month.ToString() + DateTime.Now.Year.ToString() + formattedTimeSpan + ".png";

                string copy = Subdir + "/" + namefile;
                // Skips the copy when path1 already is this target.
                if (copy != path1.Trim())
                {
                    if (System.IO.File.Exists(path1.Trim()))
                    {
                        // A file with the same name is removed first, before Copy writes the new
                        // one with overwrite on.
                        if (System.IO.File.Exists(copy))
                        {
                            System.IO.File.Delete(copy);
                        }
                        System.IO.File.Copy(path1.Trim(), copy, true);
                        txtv1.Text = copy;
                    }

                }
            }
            catch 
            {
                Toast.MakeText(this, Resources.GetString(Resource.String.helpsgl8), ToastLength.Short).Show();
            }
        }
        /// <summary>
        /// Reads the bytes at the given address and decodes them, returning null when nothing
        /// arrives or the bytes are not an image. Exceptions reach the caller, which catches them.
        /// </summary>
        private Bitmap GetImageBitmapFromUrl(string url)
        {
            Bitmap imageBitmap = null;

            using (var webClient = new WebClient())
            {
                var imageBytes = webClient.DownloadData(url);
                if (imageBytes != null && imageBytes.Length > 0)
                {
                    imageBitmap = Android.Graphics.BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                }
            }

            return imageBitmap;
        }
        /// <summary>
        /// Asks for permission first; if it is not yet granted, this tap only shows the toast, and
        /// the picker opens on a later tap.
        /// </summary>
        private async void _imageView_Click(object sender, EventArgs e)
        {
            
            await scanslahyh();
            // If we have been granted permissions
            if (slaheyh == true)
            {
                // Replaces the activity's Intent property with the picker request; the launch
                // extras were already read in OnCreate.
                Intent = new Intent();
                Intent.SetType("image/*");
                Intent.SetAction(Intent.ActionGetContent);
                StartActivityForResult(
                    Intent.CreateChooser(Intent, "Select Picture"),
                    SELECT_FROM_GALLERY);
            }
            else
            {
                Toast.MakeText(this, Resources.GetString(Resource.String.helpsgl8), ToastLength.Short).Show();
            }
        }
        /// <summary>
        /// Wraps the given array in a new MemoryStream positioned at its start.
        /// </summary>
        public Stream BytesToStream(byte[] bytes)
        {
            Stream stream = new MemoryStream(bytes);
            return stream;
        }
        /// <summary>
        /// Keeps noakeed in step with the buttons so that saving uses the latest choice.
        /// </summary>
        private void Rdgroup_CheckedChange(object sender, RadioGroup.CheckedChangeEventArgs e)
        {
            if (rad1.Checked)
            {
                noakeed = 1;
            }
            if (rad2.Checked)
            {
                noakeed = 2;
            }
        }
        /// <summary>
        /// Every resume sends a fresh request to all three banners before the base call.
        /// </summary>
        protected override void OnResume()
        {
            AdView mAdView = FindViewById<AdView>(Resource.Id.adView);
            AdRequest adRequest = new AdRequest.Builder().Build();
            mAdView.LoadAd(adRequest);

            AdView mAdView2 = FindViewById<AdView>(Resource.Id.adView2);
            AdRequest adRequest2 = new AdRequest.Builder().Build();
            mAdView2.LoadAd(adRequest2);
            AdView mAdView3 = FindViewById<AdView>(Resource.Id.adView3);
            AdRequest adRequest3 = new AdRequest.Builder().Build();
            mAdView3.LoadAd(adRequest3);
            base.OnResume();
        }
        /// <summary>
        /// Before Android 6 permissions are granted at install. Up to API 32 the check is for
        /// writing external storage and above it for reading media images. When the permission is
        /// missing, a request with code 101 goes out and the method returns at once without
        /// waiting, so slaheyh stays unchanged until OnRequestPermissionsResult runs.
        /// </summary>
        private async Task scanslahyh()
        {
            if (Android.OS.Build.VERSION.SdkInt < BuildVersionCodes.M)
            {
                slaheyh = true;
                return;
            }
            if (Android.OS.Build.VERSION.SdkInt <= BuildVersionCodes.SV2 && AndroidX.Core.Content.ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.WriteExternalStorage) == Android.Content.PM.Permission.Granted)
            {
                slaheyh = true;
                return;
            }
            if (Android.OS.Build.VERSION.SdkInt > BuildVersionCodes.SV2 && AndroidX.Core.Content.ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.ReadMediaImages) == Android.Content.PM.Permission.Granted)
            {
                slaheyh = true;
                return;
            }
            try
            {
                // Returns without a request when reading media images is already granted.
                if (AndroidX.Core.Content.ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.ReadMediaImages) != Android.Content.PM.Permission.Granted)
                {
                   
                    if (Android.OS.Build.VERSION.SdkInt > BuildVersionCodes.SV2)
                    {
                        AndroidX.Core.App.ActivityCompat.RequestPermissions(Platform.CurrentActivity, new string[] { Android.Manifest.Permission.ReadMediaImages, }, 101);
                    }
                    else
                    {
                        AndroidX.Core.App.ActivityCompat.RequestPermissions(Platform.CurrentActivity, new string[] { Android.Manifest.Permission.WriteExternalStorage, }, 101);

                    }
                    return;
                }
                else
                {
                    return;
                }
            }
            catch 
            {
              
            }
        }


        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // A denied or cancelled request 101 returns early, leaving slaheyh unchanged and
            // skipping the base call.
            if (requestCode == 101)
            {
                if (grantResults.Length == 0 || grantResults[0] != Android.Content.PM.Permission.Granted)
                {
                    return;
                }
            }
            // Every other outcome, including any other request code, marks permission as granted.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            slaheyh = true;

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        /// <summary>
        /// Marker files in the app's personal folder; whichever exists picks the UI language in
        /// OnCreate.
        /// </summary>
        private string en = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "en.txt");
        private string fr = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "fr.txt");
        private string ar = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "ar.txt");
        private string de = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "de.txt");
        private string ur = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "ur.txt");
        private string hi = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "hi.txt");
    }
    #endregion addmony

}
