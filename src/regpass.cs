/*
 * Launch screen that guards the app with the password stored in the userapp table of the local
 * SQLite database. OnCreate applies the language chosen by marker files, shows a custom toast,
 * builds the layout and reads the stored password once into strpassold. The enter button compares
 * the typed text with that value and opens MainActivity on a match, or goes straight there when no
 * password is stored. A help button offers two video addresses, and another button ends the
 * process. OnResume loads the screen's banner ads.
 */
using System;
using System.IO;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Xamarin.Essentials;
using AndroidX.AppCompat.App;
using Android.Content.Res;
using Java.Util;
using SQLite;
using Android.Gms.Ads;
using System.Diagnostics;
using Android.Net;
using AlertDialog = Android.App.AlertDialog;

namespace Private_Secretary
{
    /// <summary>
    /// MainLauncher makes this the activity started from the launcher, so the password check runs
    /// before MainActivity is reached.
    /// </summary>
    [Activity(Label = "@string/app_name1", Theme = "@style/AppTheme", MainLauncher = true)]
    public class regpass : AndroidX.AppCompat.App.AppCompatActivity
    {
        private EditText pass1;
        private ImageButton btn1, btn2;
        private Button bt1;
        /// <summary>
        /// Same database file that Settingsapp writes, so a password changed there is checked here
        /// on the next launch.
        /// </summary>
        private string dbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "msaryfy.db3");
        private SqliteDB sq = new SqliteDB();
        /// <summary>
        /// Read only in OnCreate, so a change saved in Settingsapp while this activity stays alive
        /// is not seen until OnCreate runs again.
        /// </summary>
        private string strpassold = "";
        /// <summary>
        /// Language marker files; only whether they exist matters.
        /// </summary>
        private string en = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "en.txt");
        private string fr = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "fr.txt");
        private string ar = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "ar.txt");
        private string de = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "de.txt");
        private string ur = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "ur.txt");
        private string hi = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "hi.txt");
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // A failure while probing the files or switching the locale is ignored, and the
            // default language stays.
            try
            {
                // Later checks overwrite earlier ones, so with fr.txt and hi.txt both present the
                // language becomes hi.
                var strlang = "";
                if (System.IO.File.Exists(en))
                { strlang = "en"; }
                if (System.IO.File.Exists(fr))
                { strlang = "fr"; }
                if (System.IO.File.Exists(ar))
                { strlang = "ar"; }
                if (System.IO.File.Exists(de))
                { strlang = "de"; }
                if (System.IO.File.Exists(ur))
                { strlang = "ur"; }
                if (System.IO.File.Exists(hi))
                { strlang = "hi"; }

                if (strlang != "")
                {
                    // Only the language varies; the country is always GB. The configuration is
                    // updated before the layout is set, so the inflated views use that language's
                    // strings.
                    Java.Util.Locale.Default = new Java.Util.Locale(strlang, "GB");
                    Resources.Configuration.Locale = Java.Util.Locale.Default;
                    Resources.UpdateConfiguration(this.Resources.Configuration, Resources.DisplayMetrics);
                }

            }
            catch { }
            // Resources.GetString already sees the locale set above, so the toast text appears in
            // the chosen language.
            smstheemm(Resources.GetString(Resource.String.rpass), Resource.Drawable.icon);
            base.OnCreate(savedInstanceState);
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            SetContentView(Resource.Layout.regpass);
            // A single read at startup; with several rows the last one returned supplies the
            // password, and an empty table leaves strpassold empty.
            var db = new SQLiteConnection(dbPath);
            var users = db.Query<SqliteDB.userapp>("SELECT * FROM userapp");
            foreach (var item in users)
            {
                strpassold = item.passwordapp;
            }
            db.Close();

            pass1 = FindViewById<EditText>(Resource.Id.textpass1);
            btn1 = FindViewById<ImageButton>(Resource.Id.imageButton1);
            btn2 = FindViewById<ImageButton>(Resource.Id.imageButton2);
            bt1 = FindViewById<Button>(Resource.Id.button1);
            // Nothing stored means no lock: the password box is disabled and the enter button
            // skips all checks.
            if(strpassold=="")
            {
                pass1.Enabled = false;
            }
            // Help dialog whose neutral and negative buttons each open a different fixed video
            // address in whatever app handles ActionView.
            bt1.Click += delegate 
            {
               

                AlertDialog.Builder alert = new AlertDialog.Builder(this);

                alert.SetMessage(Resource.String.mssssgg);
                alert.SetIcon(Resource.Drawable.icon);
                alert.SetNeutralButton(Resource.String.vdp, delegate
                {
                    // The address is opened only with internet access; otherwise a fixed-text long
                    // toast is shown instead.
                    var access = Connectivity.NetworkAccess;

                    if (access == NetworkAccess.Internet)
                    {
                        Android.Net.Uri uri = Android.Net.Uri.Parse("https://www.youtube.com/watch?v=Z5itULul17M");
                        var intent = new Intent(Intent.ActionView, uri);
                        StartActivity(intent);
                    }
                    else
                    {
                        Toast.MakeText(this, "لايوجد اتصال انترنت", ToastLength.Long).Show();
                    }
                   
                });
                alert.SetNegativeButton(Resource.String.vdpp, delegate
                {
                    var access = Connectivity.NetworkAccess;

                    if (access == NetworkAccess.Internet)
                    {
                        Android.Net.Uri uri = Android.Net.Uri.Parse("https://www.youtube.com/watch?v=i34buV7POms");
                        var intent = new Intent(Intent.ActionView, uri);
                        StartActivity(intent);
                    }
                    else
                    {
                        Toast.MakeText(this, "لايوجد اتصال انترنت", ToastLength.Long).Show();
                    }
                });
                alert.Show();

            };

            btn1.Click += delegate 
            {
                // Matches the disabled box: with no stored password, the enter button opens
                // MainActivity directly.
                if(strpassold=="")
                {
                    var mainaActivity = new Intent(this, typeof(MainActivity));
                    StartActivity(mainaActivity);
                    return;
                }    
                // An empty entry gets its own message before the comparison, so mss and mssx tell
                // missing input apart from wrong input.
                if(pass1.Text.Trim()=="")
                {
                    AlertDialog.Builder alert = new AlertDialog.Builder(this);

                    alert.SetMessage(Resource.String.mss);
                    alert.SetIcon(Resource.Drawable.error);
                    alert.SetNeutralButton(Resource.String.ok, delegate
                    {

                    });
                    alert.Show();
                    return;
                }   
                // Both sides are trimmed, so spaces around the typed or stored password never
                // cause a mismatch.
                if (strpassold.Trim()!=  pass1.Text.Trim())
                {
                    AlertDialog.Builder alert = new AlertDialog.Builder(this);

                    alert.SetMessage(Resource.String.mssx);
                    alert.SetIcon(Resource.Drawable.error);
                    alert.SetNeutralButton(Resource.String.ok, delegate
                    {

                    });
                    alert.Show();
                }
                else
                {

                    // This activity is not finished, so it stays on the back stack behind
                    // MainActivity.
                    var mainaActivity = new Intent(this, typeof(MainActivity));
                    StartActivity(mainaActivity);
                }

            };

            btn2.Click += delegate 
            {
                // Ends the whole process at once rather than finishing the activity, so no further
                // lifecycle callbacks run.
                Process.GetCurrentProcess().Kill();
            };
        }
        /// <summary>
        /// Shows agabh beside the drawable pic as a long custom toast built from the toast layout;
        /// pic must be a drawable resource id.
        /// </summary>
        void smstheemm(string agabh, int pic)
        {
            View view = LayoutInflater.Inflate(Resource.Layout.toast, null);
            // The message view in that layout is looked up as an EditText, so its id must name an
            // EditText there.
            EditText text = view.FindViewById<EditText>(Resource.Id.toast_text);
            ImageView iconn = view.FindViewById<ImageView>(Resource.Id.icon);
            iconn.SetImageResource(pic);

            text.Text = agabh;
            Toast toast = new Toast(this);
            toast.Duration = ToastLength.Long;
            toast.View = view;
            toast.Show();


        }
        protected override void OnResume()
        {
            // All nine ad view ids must exist in the regpass layout, since each lookup is used
            // without a null check; every resume builds a new request for each.
            AdView mAdView = FindViewById<AdView>(Resource.Id.adView);
            AdRequest adRequest = new AdRequest.Builder().Build();
            mAdView.LoadAd(adRequest);
            AdView mAdView1 = FindViewById<AdView>(Resource.Id.adView1);
            AdRequest adRequest1 = new AdRequest.Builder().Build();
            mAdView1.LoadAd(adRequest1);
            AdView mAdView2 = FindViewById<AdView>(Resource.Id.adView2);
            AdRequest adRequest2 = new AdRequest.Builder().Build();
            mAdView2.LoadAd(adRequest2);
            AdView mAdView3 = FindViewById<AdView>(Resource.Id.adView3);
            AdRequest adRequest3 = new AdRequest.Builder().Build();
            mAdView3.LoadAd(adRequest3);
            AdView mAdView4 = FindViewById<AdView>(Resource.Id.adView4);
            AdRequest adRequest4 = new AdRequest.Builder().Build();
            mAdView4.LoadAd(adRequest4);
            AdView mAdView5 = FindViewById<AdView>(Resource.Id.adView5);
            AdRequest adRequest5 = new AdRequest.Builder().Build();
            mAdView5.LoadAd(adRequest5);
            AdView mAdView6 = FindViewById<AdView>(Resource.Id.adView6);
            AdRequest adRequest6 = new AdRequest.Builder().Build();
            mAdView6.LoadAd(adRequest6);
            AdView mAdView7 = FindViewById<AdView>(Resource.Id.adView7);
            AdRequest adRequest7 = new AdRequest.Builder().Build();
            mAdView7.LoadAd(adRequest7);
            AdView mAdView8 = FindViewById<AdView>(Resource.Id.adView8);
            AdRequest adRequest8 = new AdRequest.Builder().Build();
            mAdView8.LoadAd(adRequest8);

            base.OnResume();
        }
    }
}
