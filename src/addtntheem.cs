/*
 * Shows a form for one line of a plan or budget file, either new or, in edit mode, prefilled with
 * its description and amount from the intent extras. OnCreate applies the language picked by
 * marker files and wires the save button. Saving checks the amount, deletes the old row on an
 * edit, then inserts the new one through SqliteDB, with tsneefbyanat choosing the table, and goes
 * back to the previous screen. OnResume reloads seven banner ads.
 */
using System;
using Android.App;
using Android.OS;
using Android.Content;
using Android.Widget;
using AndroidX.AppCompat.App;
using Android.Util;
using System.IO;
using Android.Views;
using Android.Content.PM;
using Xamarin.Essentials;
using Android.Gms.Ads;
using Android.Net;
using AndroidX.Core.Content;
using AndroidX.Core.App;
using Android.Graphics;
using Android.Content.Res;
using Android;


namespace Private_Secretary
{
    [Activity(Theme = "@style/AppTheme")]
    public class addtntheem : AppCompatActivity
    {
        static int SELECT_FROM_GALLERY;

        EditText txt11, txt12, txt13;
        TextView tV1;
        /// <summary>
        /// Key of the row being edited; that row is deleted before the replacement is inserted.
        /// </summary>
        int codekeed;
        bool slaheyh;
        /// <summary>
        /// 1 means edit mode: the fields are prefilled and the old row is removed on save.
        /// </summary>
        int tadeel;
        int Idfile;
        string texefile = "";
        int noakeed;
        /// <summary>
        /// 0 sends the line to the budget table together with the file text, and any positive value
        /// sends it to the plan table without that text; a negative value saves nothing.
        /// </summary>
        int tsneefbyanat;
        SqliteDB sq = new SqliteDB();
        internal static string path1 { get; set; }
        protected override void OnCreate(Bundle savedInstanceState)
        {
            string monyy, bian;
            ImageButton Btimg2;
            try
            {
                string strlang = "";
                // Later checks win, so when several marker files exist the order of precedence is
                // hi, ur, de, ar, fr, en; with fr.txt and de.txt both present the locale becomes
                // de.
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
                    // Runs before base.OnCreate and SetContentView so the layout loads in the
                    // chosen language, always with GB as the country.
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

            SetContentView(Resource.Layout.addtntheem);
            tsneefbyanat = this.Intent.GetIntExtra("tsneefbyanat", 0);
            Idfile = Intent.GetIntExtra("Idfile", 0);
            texefile = Intent.GetStringExtra("texefile");
            tadeel = Intent.GetIntExtra("tadeel", 0);
            monyy = Intent.GetStringExtra("monyy");
            bian = Intent.GetStringExtra("bian");
            codekeed = Intent.GetIntExtra("codekeed", 0);
            Btimg2 = FindViewById<ImageButton>(Resource.Id.button1);
            txt11 = FindViewById<EditText>(Resource.Id.txt1);
            txt12 = FindViewById<EditText>(Resource.Id.txt2);
            tV1 = FindViewById<TextView>(Resource.Id.textView1);
            tV1.Text = Idfile.ToString() + "  " + texefile;
            // In edit mode monyy must parse as a decimal in the current culture or OnCreate
            // throws. The amount is shown with its sign kept, so a stored -40 appears as -40 and
            // is saved back as typed.
            if (tadeel == 1)
            {
                decimal monynyy = decimal.Parse(monyy);
                txt11.Text = bian;
                txt12.Text = monynyy.ToString();
            }


            Btimg2.Click += Btimg2_Click;
            
        }
         
        private async void Btimg2_Click(object sender, EventArgs e)
        {
            // An empty field, the literal 0 and text that is no number in the current culture are
            // refused before an edit deletes its old row; 0.0 or 00 pass and are saved as zero.
            if (txt12.Text.Trim()=="" || txt12.Text.Trim()=="0" || !decimal.TryParse(txt12.Text, out _))
            {
                Toast.MakeText(this, Resources.GetString(Resource.String.helpsgl7), ToastLength.Short).Show();
                return;
            }
            // An edit deletes its own old row by codekeed and then inserts a fresh one below:
            // deletetntheem for a plan line, deletemktt for a budget line (tsneefbyanat 0).
            if (tadeel==1 & tsneefbyanat > 0)
            {
                sq.deletetntheem(codekeed);
            }
            if (tadeel==1 & tsneefbyanat==0)
            {
                sq.deletemktt(codekeed);
            }
            // Uses the same culture as the TryParse above, so any text that passed converts here.
            decimal monyy = Convert.ToDecimal(txt12.Text);
            if (tsneefbyanat == 0)
            {
                // Budget lines keep the file text next to the file id.
                sq.Insertmktt(Idfile,texefile, txt11.Text.Trim(),monyy);
            }
           
            if (tsneefbyanat > 0)
            {
                // Plan lines are stored with the file id, description and amount only.
                sq.Inserttntheem(Idfile, txt11.Text.Trim(), monyy);
            }

            // Returns to the previous screen once the row is written.
            this.OnBackPressed();
        }
        /// <summary>
        /// Every resume sends a fresh request to all seven banners before the base call.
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
            base.OnResume();
        }

        /// <summary>
        /// Marker files in the app's personal folder; whichever one exists chooses the UI language
        /// in OnCreate.
        /// </summary>
        private string en = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "en.txt");
        private string fr = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "fr.txt");
        private string ar = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "ar.txt");
        private string de = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "de.txt");
        private string ur = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "ur.txt");
        private string hi = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "hi.txt");
        
    }
}
