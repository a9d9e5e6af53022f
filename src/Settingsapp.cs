/*
 * Lets the user change the app password from a settings screen. OnCreate first applies a language
 * chosen by marker files in the personal folder, then builds the layout and wires the single
 * button. On click, the stored password is read from the userapp table of the local SQLite
 * database. The current password is checked against it when one exists, and the two new entries
 * must agree before SqliteDB saves the new value and the screen closes. OnResume loads the banner
 * ads each time the screen comes back to the foreground.
 */
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using System;
using AndroidX.AppCompat.App;
using Xamarin.Essentials;
using System.IO;
using SQLite;
using Android.Gms.Ads;
using AlertDialog = Android.App.AlertDialog;

namespace Private_Secretary
{
    [Activity(Label = "@string/app_name1", Theme = "@style/AppTheme")]
    public class Settingsapp : AndroidX.AppCompat.App.AppCompatActivity
    {
        /// <summary>
        /// Current password, new password and its repeat, in that order; all three are compared
        /// after Trim, so leading or trailing spaces never matter.
        /// </summary>
        private EditText pass1, pass2, pass3;
        private ImageButton btn1;
        /// <summary>
        /// Marker files for the interface language; only whether they exist is checked, never their
        /// contents.
        /// </summary>
        private string en = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "en.txt");
        private string fr = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "fr.txt");
        private string ar = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "ar.txt");
        private string de = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "de.txt");
        private string ur = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "ur.txt");
        private string hi = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "hi.txt");

        /// <summary>
        /// Last password read from the database; it is kept between clicks and only overwritten
        /// when the table has rows.
        /// </summary>
        private string strpassold = "";
        /// <summary>
        /// Same database file that regpass reads at launch, so a password saved here is the one the
        /// entry screen checks.
        /// </summary>
        private string dbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "msaryfy.db3");
        private SqliteDB sq = new SqliteDB();
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Any failure while probing the files or switching the locale is swallowed, so the
            // screen still opens in the default language.
            try
            {
                // The checks run in order and each hit overwrites the previous one, so the last
                // existing file wins: with en.txt and ar.txt both present, strlang ends as ar.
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


                // With no marker file the device locale stays in place.
                if (strlang != "")
                {
                    // Only the language varies; the country is always GB. The configuration is
                    // updated before SetContentView so the layout inflates with the chosen
                    // language's strings.
                    Java.Util.Locale.Default = new Java.Util.Locale(strlang, "GB");
                    Resources.Configuration.Locale = Java.Util.Locale.Default;
                    Resources.UpdateConfiguration(this.Resources.Configuration, Resources.DisplayMetrics);
                }

            }
            catch
            { }
            base.OnCreate(savedInstanceState);
            // Required by Xamarin.Essentials before its APIs are used; pairs with the forwarding
            // in OnRequestPermissionsResult.
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            SetContentView(Resource.Layout.Settingsapp);
         

            pass1 = FindViewById<EditText>(Resource.Id.textpass1);
            pass2 = FindViewById<EditText>(Resource.Id.textpass2);
            pass3 = FindViewById<EditText>(Resource.Id.textpass3);
            btn1 = FindViewById<ImageButton>(Resource.Id.imageButton1);
            btn1.Click += delegate
            {
          
                // A new connection is opened per click and closed after the read; when several
                // rows exist, the loop keeps the password of the last one returned.
                var db = new SQLiteConnection(dbPath);
                var users = db.Query<SqliteDB.userapp>("SELECT * FROM userapp");
                foreach (var item in users)
                {
                    strpassold = item.passwordapp;

                }
                db.Close();
            // An empty stored password means none is set yet, so the current-password check is
            // skipped.
            if (strpassold!="")
                {
                    if (pass1.Text.Trim() !=strpassold.Trim())
                    {
                        AlertDialog.Builder alert = new AlertDialog.Builder(this);

                        alert.SetMessage(Resource.String.mssx);
                        alert.SetIcon(Resource.Drawable.error);
                        alert.SetNeutralButton(Resource.String.ok, delegate
                        {

                        });
                        alert.Show();
                        // Stops here so a wrong current password never reaches the save below.
                        return;
                    }

                }
                // Two empty boxes count as equal, so that case passes an empty string to
                // savepassworsapp; regpass treats an empty stored password as no password.
                if (pass2.Text.Trim() != pass3.Text.Trim())
                {
                    AlertDialog.Builder alert = new AlertDialog.Builder(this);

                    alert.SetMessage(Resource.String.mssppx);
                    alert.SetIcon(Resource.Drawable.error);
                    alert.SetNeutralButton(Resource.String.ok, delegate
                    {

                    });
                    alert.Show();
                }
                else
                {
                    sq.savepassworsapp(pass2.Text.Trim());
                    // Leaves the screen after saving and returns to whichever activity opened it.
                    OnBackPressed();

                }
            };
        }
    
 
        protected override void OnResume()
        {

            // Each ad view id must exist in the Settingsapp layout, since the lookup result is
            // used without a null check; a fresh request is built on every resume.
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
            base.OnResume();
        }
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Hands permission results to Xamarin.Essentials so its pending permission requests
            // can complete.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
