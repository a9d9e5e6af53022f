/*
 * Shows a home screen that sums money amounts from a local SQLite database into six list rows and
 * opens other activities when a row is tapped. Before the layout is inflated, OnCreate applies a
 * UI language chosen by which marker file exists in the personal folder, and on first run it seeds
 * eleven default entries through SqliteDB. The options menu makes a backup copy of the database
 * under the Download folder, opens a backup list, switches language by writing a marker file and
 * recreating the activity, and opens web pages. Backup actions first call scanslahyh, which
 * records permission state in the shared slaheyh flag that OnRequestPermissionsResult may later
 * set. Full-page ads are built through AdWrapper and show themselves once loaded, and banner ads
 * reload on every resume.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Xamarin.Essentials;
using SQLite;
using System.IO;
using System.Threading.Tasks;
using System.Globalization;

using Android;
using Android.Content.PM;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Android.Util;
using Android.Graphics;
using Android.Gms.Ads;
using AlertDialog = Android.App.AlertDialog;

namespace Private_Secretary
{
    [Activity(Label = "@string/app_name1", Theme = "@style/AppTheme1")]
    public class MainActivity : AppCompatActivity
    {
        /// <summary>
        /// List view for the summary rows; it must be found before thdeethlist runs, because that
        /// method assigns its adapter.
        /// </summary>
        ListView listV1;
        /// <summary>
        /// Rebuilt from scratch on every thdeethlist call, so it always mirrors the latest database
        /// totals.
        /// </summary>
        List<TableItem> tableItems;

        /// <summary>
        /// Backup name. The file4 menu case fills it with a default built from the current date and
        /// time, then replaces it with whatever the user leaves in the dialog's text box.
        /// </summary>
        string namedatabackub = "";

       
        /// <summary>
        /// Shared database helper; this activity calls Insert1 to seed entries on first run and
        /// Insert199 to record a finished backup.
        /// </summary>
        SqliteDB sq = new SqliteDB();

        /// <summary>
        /// The same database file that CopyDBToSdcard copies; thdeethlist opens a new connection on
        /// it for each total.
        /// </summary>
        string dbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "msaryfy.db3");

        /// <summary>
        /// First-run marker: while this file is absent, OnCreate seeds default entries and then
        /// creates it, so seeding happens once.
        /// </summary>
        string addhsabat = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "addhsabat.txt");

        /// <summary>
        /// Folder in which the backup dialog looks for a file named sglbukupdata.db3 before it
        /// records a backup.
        /// </summary>
        string dbPath1 = @"/storage/emulated/0/Download/msaryfy/";
        /// <summary>
        /// Language marker files. Only their existence is tested; each language menu case deletes
        /// the other five and then writes its own file from the langfile.txt asset.
        /// </summary>
        string en = 
             System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "en.txt");
        string fr =
                System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "fr.txt");

        string ar =
               System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "ar.txt");
        string de =
              System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "de.txt");
        string ur =
              System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "ur.txt");
        string hi =
              System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "hi.txt");
        /// <summary>
        /// Permission flag read by the backup menu actions. scanslahyh and
        /// OnRequestPermissionsResult only ever set it to true; it starts as false.
        /// </summary>
        bool slaheyh;

        /// <summary>
        /// The locale is set before base.OnCreate and SetContentView so that the layout and every
        /// resource string are loaded in the chosen language.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Both ads only start loading here; each shows itself later, when its load completes.
            ShowInterstitial1();
            ShowInterstitial4();
            try
            {
                // The checks run in a fixed order and each match overwrites the previous one, so
                // if several marker files exist the last one checked wins: with en.txt and ar.txt
                // both present, strlang ends as "ar".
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

                // An empty strlang means no marker file exists, and the device's own locale is
                // left in place.
                if (strlang != "")
                {

                    // Every language is paired with the country code "GB", here and in the menu
                    // cases.
                    Java.Util.Locale.Default = new Java.Util.Locale(strlang, "GB");

                    Resources.Configuration.Locale = Java.Util.Locale.Default;
                    Resources.UpdateConfiguration(Resources.Configuration, Resources.DisplayMetrics);
                }
            }
            catch
            {
            }
            base.OnCreate(savedInstanceState);
            // Xamarin.Essentials must be initialised before Connectivity and
            // Platform.CurrentActivity are used by the menu handlers and scanslahyh.
            Platform.Init(this, savedInstanceState);
            SetContentView(Resource.Layout.activity_main);
            listV1 = FindViewById<ListView>(Resource.Id.listV1);
            // Needs listV1 from the line above. OnResume runs after OnCreate and calls this again,
            // so the list is built twice at launch.
            thdeethlist();
          
            // First run: the eleven default names come from string resources, so they are stored
            // in whatever language is active at that moment.
            if (!File.Exists(addhsabat))
            {
                sq.Insert1(Resources.GetString(Resource.String.zarakh), "");
                sq.Insert1(Resources.GetString(Resource.String.mharng), "");
                sq.Insert1(Resources.GetString(Resource.String.aqtisadi), "");
                sq.Insert1(Resources.GetString(Resource.String.kstr), "");
                sq.Insert1(Resources.GetString(Resource.String.sfry), "");
                sq.Insert1(Resources.GetString(Resource.String.smnoutfar), "");
                sq.Insert1(Resources.GetString(Resource.String.hdaya), "");
                sq.Insert1(Resources.GetString(Resource.String.alawrad), "");
                sq.Insert1(Resources.GetString(Resource.String.alntr), "");
                sq.Insert1(Resources.GetString(Resource.String.alslaaa), "");
                sq.Insert1(Resources.GetString(Resource.String.alaghlab), "");

                // The marker file is written only after all eleven inserts have returned, so it is
                // never created when an insert throws before this point.
                using (Stream input = Assets.Open("addhsabat.txt"))
                using (FileStream output = File.Create(addhsabat))
                    input.CopyTo(output);

            }
            // Attach item event handler
            listV1.ItemClick += OnListItemClick;
        }


        /// <summary>
        /// Builds a full-page ad for one ad unit. The listener's AdLoaded handler shows the ad only
        /// if IsLoaded is true, and the listener is attached before CustomBuild starts loading.
        /// </summary>
        private void ShowInterstitial1()
        {
            var interstitialAd = AdWrapper.ConstructFullPageAdd(this, "ca-app-pub-XXXXXXXXXXXXXXXX/AD_UNIT_1");
            var intlistener = new adlistener();
            intlistener.AdLoaded += () => { if (interstitialAd.IsLoaded) interstitialAd.Show(); };
            interstitialAd.AdListener = intlistener; AdWrapper.CustomBuild(interstitialAd);
        }
        
        
        
        
        /// <summary>
        /// Same load-then-show pattern as ShowInterstitial1, for a second ad unit.
        /// </summary>
        private void ShowInterstitial2()
        {
            var interstitialAd = AdWrapper.ConstructFullPageAdd(this, "ca-app-pub-XXXXXXXXXXXXXXXX/AD_UNIT_2");
            var intlistener = new adlistener();
            intlistener.AdLoaded += () => { if (interstitialAd.IsLoaded) interstitialAd.Show(); };
            interstitialAd.AdListener = intlistener; AdWrapper.CustomBuild(interstitialAd);
        }
        
        
        /// <summary>
        /// Same load-then-show pattern, for a third ad unit.
        /// </summary>
        private void ShowInterstitial3()
        {
            var interstitialAd = AdWrapper.ConstructFullPageAdd(this, "ca-app-pub-XXXXXXXXXXXXXXXX/AD_UNIT_3");
            var intlistener = new adlistener();
            intlistener.AdLoaded += () =>
            {
                if (interstitialAd.IsLoaded)
                    interstitialAd.Show();
            };
            interstitialAd.AdListener = intlistener;
            AdWrapper.CustomBuild(interstitialAd);
        }
        
        
        /// <summary>
        /// Same load-then-show pattern, for a fourth ad unit; OnCreate and most menu cases pair it
        /// with another interstitial.
        /// </summary>
        private void ShowInterstitial4()
        {
            var interstitialAd = AdWrapper.ConstructFullPageAdd(this, "ca-app-pub-XXXXXXXXXXXXXXXX/AD_UNIT_4");
            var intlistener = new adlistener();
            intlistener.AdLoaded += () =>
            {
                if (interstitialAd.IsLoaded)
                    interstitialAd.Show();
            };
            interstitialAd.AdListener = intlistener;
            AdWrapper.CustomBuild(interstitialAd);
        }
        
        
        
        /// <summary>
        /// Runs on first start and on every return from another activity. It sends a fresh request
        /// to each of the three banners and recomputes the totals, so entries changed elsewhere
        /// show up here.
        /// </summary>
        protected override void OnResume()
        {

            Android.Gms.Ads.AdView admob1 = FindViewById<Android.Gms.Ads.AdView>(Resource.Id.adView);
            Android.Gms.Ads.AdRequest adRequest = new AdRequest.Builder().Build();
            admob1.LoadAd(adRequest);

            Android.Gms.Ads.AdView admob2 = FindViewById<Android.Gms.Ads.AdView>(Resource.Id.adView1);
            Android.Gms.Ads.AdRequest adRequest11 = new AdRequest.Builder().Build();
            admob2.LoadAd(adRequest11);

            Android.Gms.Ads.AdView admob3 = FindViewById<Android.Gms.Ads.AdView>(Resource.Id.adView2);
            Android.Gms.Ads.AdRequest adRequest111 = new AdRequest.Builder().Build();
            admob3.LoadAd(adRequest111);
            thdeethlist();
            base.OnResume();
        }

        /// <summary>
        /// Positions follow the order in which thdeethlist adds its rows: 0 day, 1 month, 2 year, 3
        /// all Datahsab rows, 4 the Datadkl total, 5 the fixed last row. No other positions exist,
        /// because the list has six rows.
        /// </summary>
        void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {

            // Positions 0 to 3 open the same activity and pass the tapped position as
            // tsneefbyanat, so tapping the month row sends 1.
            if (e.Position == 0)
            {

                Intent notesclass1 = new Intent(this, typeof(fileshsabatview));

                notesclass1.PutExtra("tsneefbyanat", 0);
                StartActivity(notesclass1);
            }
            if (e.Position == 1)
            {

                Intent notesclass1 = new Intent(this, typeof(fileshsabatview));

                notesclass1.PutExtra("tsneefbyanat", 1);
                StartActivity(notesclass1);
            }
            if (e.Position == 2)
            {

                Intent notesclass1 = new Intent(this, typeof(fileshsabatview));

                notesclass1.PutExtra("tsneefbyanat", 2);
                StartActivity(notesclass1);
            }
            if (e.Position == 3)
            {

                Intent notesclass1 = new Intent(this, typeof(fileshsabatview));

                notesclass1.PutExtra("tsneefbyanat", 3);
                StartActivity(notesclass1);
            }
            // The Datadkl row opens a different activity with codefile 1, the dll string as its
            // text and tsneefbyanat 4.
            if (e.Position == 4)
            {

                Intent notesclass1 = new Intent(this, typeof(kashfhsabfile));
                notesclass1.PutExtra("codefile", 1);
                notesclass1.PutExtra("textfile", Resources.GetString(Resource.String.dll));
                notesclass1.PutExtra("tsneefbyanat", 4);
                StartActivity(notesclass1);
            }
            // The last row has no total and opens tnthemmsrofat with no extras.
            if (e.Position == 5)
            {
                Intent notesclass1 = new Intent(this, typeof(tnthemmsrofat));
                StartActivity(notesclass1);
            }

        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Inflate the menu; this adds items to the action bar if it is present.
            MenuInflater.Inflate(Resource.Menu.toolbar_main, menu);
            return base.OnCreateOptionsMenu(menu);
        }

        /// <summary>
        /// Each case ends with break, so every path reaches the base call at the end of the method.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {

            switch (item.ItemId)
            {
                // Opens settings and requests two interstitials, which show over it once they
                // load.
                case Resource.Id.file1:

                    Intent notesclass11 = new Intent(this, typeof(Settingsapp));
                    StartActivity(notesclass11);
                    ShowInterstitial2();
                    ShowInterstitial4();
                    break;

                
                
                case Resource.Id.file4:

                    ShowInterstitial3();
                    ShowInterstitial4();
                    // DateTime.Now minus DateTime.Today is the time elapsed since midnight, so
                    // Days is always 0; at 14:05:09 textm becomes "0d14h5m9s".
                    TimeSpan timeWithDays = DateTime.Now - DateTime.Today;

                    var textm = string.Format(CultureInfo.CurrentCulture, "{0}d{1}h{2}m{3}s", timeWithDays.Days, timeWithDays.Hours, timeWithDays.Minutes, timeWithDays.Seconds);
                    // Day, month and year are joined with no separators or zero padding, so day 3
                    // and month 7 give "37" ahead of the year digits, followed by textm.
                    namedatabackub = DateTime.Now.Date.Day.ToString() + DateTime.Now.Date.Month.ToString() + DateTime.Now.Date.Year.ToString() + textm;
                    EditText edittext;

                    // The text box is prefilled with the generated name, so the user can accept it
                    // or type another.
                    edittext = new EditText(this);
                    edittext.Text = namedatabackub;

                    AlertDialog.Builder dialog = new AlertDialog.Builder(this);
                    dialog.SetTitle(Resource.String.hftks);
                    dialog.SetIcon(Resource.Drawable.ic_action_alert);
                    dialog.SetView(edittext);

                    // The handler reads the text box only when the button is pressed, then checks
                    // permission and makes the copy.
                    dialog.SetPositiveButton(Resource.String.m5tsr, async delegate
                    {

                        namedatabackub = edittext.Text;


                        // When scanslahyh has to ask for permission it returns without setting
                        // slaheyh, so on a first attempt this shows the toast and the user must
                        // press the button again after granting.
                        await scanslahyh();
                        if (slaheyh)
                        {
                            try
                            {

                                // Insert199 records the backup name only when CopyDBToSdcard made
                                // a new copy and a file named sglbukupdata.db3 exists in dbPath1.
                                if (CopyDBToSdcard(namedatabackub + ".db3") && File.Exists(dbPath1 + "sglbukupdata.db3"))
                                {
                                    sq.Insert199(namedatabackub);
                                }
                            }
                            catch
                            {
                                // Reached when the copy or Insert199 throws; CopyDBToSdcard
                                // catches its own errors, so mostly Insert199 failures land here.
                                Toast.MakeText(this, Resources.GetString(Resource.String.lmtsfhltsfhh), ToastLength.Long).Show();
                            }
                        }
                        else
                        {
                            // Shown when storage permission has not been granted.
                            Toast.MakeText(this, Resource.String.aldahahdky, ToastLength.Long).Show();
                        }

                    });
                    dialog.Show();

                    break;
               
                
                
                // Opens the backup list only when slaheyh is true. If scanslahyh raised a
                // permission request, the answer arrives later in OnRequestPermissionsResult.
                case Resource.Id.file5:
                    ShowInterstitial1();
                    ShowInterstitial4();
                    scanslahyh();
                    if (slaheyh)
                    {
                        Intent notesclass12 = new Intent(this, typeof(listbukup));
                        StartActivity(notesclass12);
                    }
                    else
                    {
                        Toast.MakeText(this, Resources.GetString(Resource.String.lmtsfhltsfhh), ToastLength.Long).Show();
                    }
                    break;
                
               
                
                // Deleting all six marker files makes the next OnCreate keep the device locale.
                // The activity is not recreated, so the current screen keeps its language until it
                // is created again.
                case Resource.Id.file6:

                    try
                    {
                        File.Delete(en);
                        File.Delete(fr);
                        File.Delete(de);
                        File.Delete(ur);
                        File.Delete(hi);
                        File.Delete(ar);
                        ShowInterstitial2();
                        ShowInterstitial4();

                    }
                    catch
                    {

                    }
                    break;
                
              
                
                
                // Sets English for the process, updates the resource configuration and recreates
                // the activity to reload every string. The rest of this case still runs during
                // this call and writes en.txt, so the choice persists on later launches.
                case Resource.Id.file6EN:

                    try
                    {
                        Java.Util.Locale.Default = new Java.Util.Locale("en", "GB");

                        Resources.Configuration.Locale = Java.Util.Locale.Default;
                        Resources.UpdateConfiguration(Resources.Configuration, Resources.DisplayMetrics);
                        Recreate();
                        // When en.txt already exists nothing is written. Otherwise the other five
                        // markers are removed first, so only one marker remains and the OnCreate
                        // order cannot pick a stale one.
                        if (File.Exists(en))
                        {
                        }
                        else
                        {
                            File.Delete(fr);
                            File.Delete(ar);
                            File.Delete(de);
                            File.Delete(ur);
                            File.Delete(hi);
                            using (Stream input = Assets.Open("langfile.txt"))
                            using (FileStream output = File.Create(en))
                                input.CopyTo(output);
                        }
                    }
                    catch
                    {

                    }
                    break;
                
                
                
                
                
                
                
                
                // French: same steps as the English case, with fr.txt as the marker that persists
                // the choice.
                case Resource.Id.file6FR:
                    try
                    {

                        Java.Util.Locale.Default = new Java.Util.Locale("fr", "GB");

                        Resources.Configuration.Locale = Java.Util.Locale.Default;
                        Resources.UpdateConfiguration(Resources.Configuration, Resources.DisplayMetrics);
                        Recreate();
                        if (File.Exists(fr))
                        {
                        }
                        else
                        {
                            File.Delete(en);
                            File.Delete(ar);
                            File.Delete(de);
                            File.Delete(ur);
                            File.Delete(hi);
                            using (Stream input = Assets.Open("langfile.txt"))
                            using (FileStream output = File.Create(fr))
                                input.CopyTo(output);
                        }
                    }
                    catch
                    {

                    }
                    break;
                
                
                
                
                
                
                
                // Arabic: same steps as the English case, with ar.txt as the marker.
                case Resource.Id.file6AR:
                    try
                    {
                        Java.Util.Locale.Default = new Java.Util.Locale("ar", "GB");

                        Resources.Configuration.Locale = Java.Util.Locale.Default;
                        Resources.UpdateConfiguration(Resources.Configuration, Resources.DisplayMetrics);
                        Recreate();
                        if (File.Exists(ar))
                        {
                        }
                        else
                        {
                            File.Delete(en);
                            File.Delete(fr);
                            File.Delete(de);
                            File.Delete(ur);
                            File.Delete(hi);
                            using (Stream input = Assets.Open("langfile.txt"))
                            using (FileStream output = File.Create(ar))
                                input.CopyTo(output);
                        }
                    }
                    catch
                    {

                    }
                    break;
                
                
                
                
                
                // German: same steps as the English case, with de.txt as the marker.
                case Resource.Id.file6DE:
                    try
                    {
                        Java.Util.Locale.Default = new Java.Util.Locale("de", "GB");

                        Resources.Configuration.Locale = Java.Util.Locale.Default;
                        Resources.UpdateConfiguration(Resources.Configuration, Resources.DisplayMetrics);
                        Recreate();
                        if (File.Exists(de))
                        {
                        }
                        else
                        {
                            File.Delete(en);
                            File.Delete(ar);
                            File.Delete(fr);
                            File.Delete(ur);
                            File.Delete(hi);
                            using (Stream input = Assets.Open("langfile.txt"))
                            using (FileStream output = File.Create(de))
                                input.CopyTo(output);
                        }
                    }
                    catch
                    {

                    }
                    break;
                
                
                
                
                // Urdu: same steps as the English case, with ur.txt as the marker.
                case Resource.Id.file6Ur:
                    try
                    {
                        Java.Util.Locale.Default = new Java.Util.Locale("ur", "GB");

                        Resources.Configuration.Locale = Java.Util.Locale.Default;
                        Resources.UpdateConfiguration(Resources.Configuration, Resources.DisplayMetrics);
                        Recreate();
                        if (File.Exists(ur))
                        {
                        }
                        else
                        {
                            File.Delete(en);
                            File.Delete(ar);
                            File.Delete(de);
                            File.Delete(fr);
                            File.Delete(hi);
                            using (Stream input = Assets.Open("langfile.txt"))
                            using (FileStream output = File.Create(ur))
                                input.CopyTo(output);
                        }
                    }
                    catch
                    {

                    }
                    break;
                
           
                
                // Hindi: same steps as the English case, with hi.txt as the marker.
                case Resource.Id.file6Hi:
                    try
                    {
                        Java.Util.Locale.Default = new Java.Util.Locale("hi", "GB");

                        Resources.Configuration.Locale = Java.Util.Locale.Default;
                        Resources.UpdateConfiguration(Resources.Configuration, Resources.DisplayMetrics);
                        Recreate();
                        if (File.Exists(hi))
                        {
                        }
                        else
                        {
                            File.Delete(en);
                            File.Delete(ar);
                            File.Delete(de);
                            File.Delete(ur);
                            File.Delete(fr);
                            using (Stream input = Assets.Open("langfile.txt"))
                            using (FileStream output = File.Create(hi))
                                input.CopyTo(output);
                        }
                    }
                    catch
                    {

                    }
                    break;
                
                
                
                // The page opens in an external viewer only when Connectivity reports full
                // Internet access. Limited or local-only access shows a toast instead.
                case Resource.Id.file7:

                    ShowInterstitial3();
                    ShowInterstitial4();
                    try
                    {
                        var current = Connectivity.NetworkAccess;

                        if (current == NetworkAccess.Internet)
                        {
                            var uri = Android.Net.Uri.Parse("https://privacy.example/");
                            Intent intent = new Intent(Intent.ActionView, uri);
                            this.StartActivity(intent);
                        }
                        else
                        {
                            Toast.MakeText(this, "not Net", ToastLength.Long).Show();
                        }
                        // A further interstitial is requested whether or not the page was opened.
                        ShowInterstitial1();
                    }
                    catch
                    {

                    }
                    break;
                
                
                
                
                
                // Same connectivity check and view intent as file7, for a second web page.
                case Resource.Id.file8:

                    ShowInterstitial3();
                    ShowInterstitial4();
                    try
                    {
                        var current = Connectivity.NetworkAccess;

                        if (current == NetworkAccess.Internet)
                        {
                            var uri = Android.Net.Uri.Parse("https://blog.example/");
                            Intent intent = new Intent(Intent.ActionView, uri);
                            this.StartActivity(intent);
                        }
                        else
                        {
                            Toast.MakeText(this, "not Net", ToastLength.Long).Show();
                        }
                        ShowInterstitial1();
                    }
                    catch
                    {

                    }
                    break;
            }

            return base.OnOptionsItemSelected(item);
        }



        /// <summary>
        /// Copies the live database to Download/&lt;nmmn string&gt;/dbName. It returns true only
        /// when a new copy was written; it returns false when the source is missing, when a file of
        /// that name already exists (with a toast), or when any step throws (with a toast).
        /// </summary>
        public bool CopyDBToSdcard(string dbName)
        {
            try
            {
                string fulldbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "msaryfy.db3");

                string folderPath = @"/storage/emulated/0/Download/";
                folderPath = System.IO.Path.Combine(folderPath, Resources.GetString(Resource.String.nmmn));
                if (!File.Exists(folderPath))
                {
                    // Directory.CreateDirectory does nothing when the folder already exists, and
                    // it also creates any missing parent folders.
                    System.IO.Directory.CreateDirectory(folderPath);
                }
                string backupfile = @"/storage/emulated/0/Download/" + Resources.GetString(Resource.String.nmmn) + @"/" + dbName;

                if (File.Exists(fulldbPath))
                {

                    // An existing backup with the same name is never replaced; the user gets a
                    // toast and the method returns false.
                    if (File.Exists(backupfile))
                    {
                        Toast.MakeText(this, Resource.String.ikatbadef, ToastLength.Long).Show();
                    }
                    else
                    {
                        File.Copy(fulldbPath, backupfile, true);
                        Toast.MakeText(this, Resource.String.ysnekh, ToastLength.Long).Show();
                        return true;
                    }
                }
            }
            catch
            {
                Toast.MakeText(this, Resources.GetString(Resource.String.lmtsfhltsfhh), ToastLength.Long).Show();
            }
            return false;
        }


        /// <summary>
        /// Sets slaheyh when the storage permission suited to the API level is already held;
        /// otherwise it raises one request with code 101 and returns. It contains no await, so it
        /// finishes before its Task is returned.
        /// </summary>
        private async Task scanslahyh()
        {
            // Below API 23 (M), permissions are granted at install time, so no check is needed.
            if (Build.VERSION.SdkInt < BuildVersionCodes.M)
            {
                slaheyh = true;
                return;
            }
            // Up to API 32 (SV2) the write-storage permission is checked; the next block checks
            // the media-images permission on newer versions.
            if (Build.VERSION.SdkInt <= BuildVersionCodes.SV2)
            {

                if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.WriteExternalStorage) == Permission.Granted)
                {
                    slaheyh = true;
                    return;
                }
            }
            if (Build.VERSION.SdkInt > BuildVersionCodes.SV2)
            {
                if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.ReadMediaImages) == Permission.Granted)
                {
                    slaheyh = true;
                    return;
                }
            }

            // Reached only when the check above failed. The request chooses its permission by API
            // level, matching the checks above, and uses code 101, which
            // OnRequestPermissionsResult handles.
            try
            {
                if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.ReadMediaImages) != Permission.Granted)
                {
                    if (Build.VERSION.SdkInt > BuildVersionCodes.SV2)
                    {
                        ActivityCompat.RequestPermissions(Xamarin.Essentials.Platform.CurrentActivity, new[] { Manifest.Permission.ReadMediaImages }, 101);
                        return;
                    }
                    else
                    {
                        ActivityCompat.RequestPermissions(Xamarin.Essentials.Platform.CurrentActivity, new[] { Manifest.Permission.WriteExternalStorage }, 101);
                        return;
                    }
                }
            }
            catch
            {

            }



        }


#pragma warning disable XA0003 // You should handle denied permission results. http://aka.ms/platform-permissions
        /// <summary>
        /// For code 101, an empty result (for example an interrupted request) or a denial returns
        /// without touching slaheyh or forwarding the result. A grant sets slaheyh and forwards to
        /// Xamarin.Essentials and to the base class. Any other code is forwarded and also sets
        /// slaheyh, whatever its result.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            if (requestCode == 101)
            {
                if (grantResults.Length == 0 || grantResults[0] != Permission.Granted)
                {
                    return;
                }
                else
                {
                    Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
                    slaheyh = true;
                    base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
                    return;
                }

            }

            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            slaheyh = true;
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }





       

        /// <summary>
        /// Computes five totals, each with its own short-lived connection that is closed after
        /// summing mony, and then builds the six rows. A query that returns no rows leaves its
        /// total at 0.
        /// </summary>
        private void thdeethlist()
        {

            decimal monyalyom = 0;
            decimal monyalshhr = 0;
            decimal monyalsnh = 0;
            decimal etmale = 0;
            decimal dl = 0;

            int image1 = 0;
            int color1 = 0;







            string yom1 = "";
            string shhr1 = "";
            string snh1 = "";



            yom1 = DateTime.Now.Date.Day.ToString();
            shhr1 = DateTime.Now.Date.Month.ToString();
            snh1 = DateTime.Now.Date.Year.ToString();


            DateTime date = DateTime.Now.Date;

            tableItems = new List<TableItem>();

            var db1 = new SQLiteConnection(dbPath);
            // Today's date at midnight is passed as a parameter, so only rows whose txtdate
            // matches that value count toward the day total.
            var hsabatDB1 = db1.Query<SqliteDB.Datahsab>("SELECT * FROM Datahsab WHERE txtdate=?", date);

            if (hsabatDB1.Count > 0)
            {
                foreach (var con in hsabatDB1)
                {
                    monyalyom = con.mony + monyalyom;
                }
            }
            db1.Close();


            var db2 = new SQLiteConnection(dbPath);
            // Month and year are compared as unpadded strings, so July matches shhr "7", not "07".
            var hsabatDB2 = db2.Query<SqliteDB.Datahsab>("SELECT * FROM Datahsab WHERE shhr=? and snh=?", shhr1, snh1);

            if (hsabatDB2.Count > 0)
            {
                foreach (var con in hsabatDB2)
                {
                    monyalshhr = con.mony + monyalshhr;
                }
            }
            db2.Close();


            var db3 = new SQLiteConnection(dbPath);
            var hsabatDB3 = db3.Query<SqliteDB.Datahsab>("SELECT * FROM Datahsab WHERE snh=?", snh1);

            if (hsabatDB3.Count > 0)
            {
                foreach (var con in hsabatDB3)
                {
                    monyalsnh = con.mony + monyalsnh;
                }
            }
            db3.Close();


            var db4 = new SQLiteConnection(dbPath);
            // Sums mony over every Datahsab row, with no date filter.
            var hsabatDB4 = db4.Query<SqliteDB.Datahsab>("SELECT * FROM Datahsab");

            if (hsabatDB4.Count > 0)
            {
                foreach (var con in hsabatDB4)
                {
                    etmale = con.mony + etmale;
                }
            }
            db4.Close();


            var db5 = new SQLiteConnection(dbPath);
            // The fifth total comes from the separate Datadkl table.
            var hsabatDB5 = db5.Query<SqliteDB.Datadkl>("SELECT * FROM Datadkl");

            if (hsabatDB5.Count > 0)
            {
                foreach (var con in hsabatDB5)
                {
                    dl = con.mony + dl;
                }
            }
            db5.Close();








            // color1 is 1 for zero or negative totals and 0 for positive ones, and the adapter
            // shows 0 in red and 1 in teal: a day total of 25.50 is red, and a day with no rows
            // (0) is teal.
            if (monyalyom <= 0)
            {
                color1 = 1;

            }
            else if (monyalyom > 0)
            {
                color1 = 0;
            }
            tableItems.Add(new TableItem(Resources.GetString(Resource.String.alyom), monyalyom.ToString(), yom1, Resource.Drawable.calendar, color1));

            if (monyalshhr <= 0)
            {
                color1 = 1;

            }
            else if (monyalshhr > 0)
            {
                color1 = 0;
            }
            tableItems.Add(new TableItem(Resources.GetString(Resource.String.alshhr), monyalshhr.ToString(), shhr1, Resource.Drawable.hourglass, color1));

            if (monyalsnh <= 0)
            {
                color1 = 1;

            }
            else if (monyalsnh > 0)
            {
                color1 = 0;
            }
            tableItems.Add(new TableItem(Resources.GetString(Resource.String.alsnh), monyalsnh.ToString(), snh1, Resource.Drawable.time, color1));

            if (etmale <= 0)
            {
                color1 = 1;

            }
            else if (etmale > 0)
            {
                color1 = 0;
            }
            tableItems.Add(new TableItem(Resources.GetString(Resource.String.asfyasty), etmale.ToString(), "", Resource.Drawable.alln, color1));

            // The Datadkl row also switches its icon: ni for zero or less, vi for a positive
            // total.
            if (dl <= 0)
            {
                color1 = 1;
                image1 = Resource.Drawable.ni;

            }
            else if (dl > 0)
            {
                color1 = 0;
                image1 = Resource.Drawable.vi;
            }
            tableItems.Add(new TableItem(Resources.GetString(Resource.String.dll), dl.ToString(), "",image1, color1));



            // Fixed last row with no amount or subtitle, so it is always drawn with color 0.
            tableItems.Add(new TableItem(Resources.GetString(Resource.String.alktba), "", "", Resource.Drawable.pa1, 0));


            // A new adapter replaces the old one on each call, so the list redraws with the
            // rebuilt items.
            listV1.Adapter = new HomeScreenAdapter(this, tableItems);



        }


        /// <summary>
        /// Adapter over the rows built by thdeethlist; the item id is simply the row position.
        /// </summary>
        public class HomeScreenAdapter : BaseAdapter<TableItem>
        {
            List<TableItem> items;
            Activity context;
            public HomeScreenAdapter(Activity context, List<TableItem> items)
            {
                this.context = context;
                this.items = items;
            }
            public override long GetItemId(int position)
            {
                return position;
            }
            public override TableItem this[int position]
            {
                get { return items[position]; }
            }
            public override int Count
            {
                get { return items.Count; }
            }

            /// <summary>
            /// Reuses convertView when the list passes one, and inflates itemhome with no parent
            /// only when it does not. Every field is rewritten, so a recycled view shows no stale
            /// values.
            /// </summary>
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                var item = items[position];
                View view = convertView;
                if (view == null) 
                    view = context.LayoutInflater.Inflate(Resource.Layout.itemhome, null);
                view.FindViewById<Android.Widget.TextView>(Resource.Id.txt1).Text = item.alasem;
                view.FindViewById<Android.Widget.TextView>(Resource.Id.txt2).Text = item.alraseed;
                view.FindViewById<Android.Widget.TextView>(Resource.Id.txt3).Text = item.alhalh;
                view.FindViewById<Android.Widget.ImageView>(Resource.Id.image).SetImageResource(item.ImageResourceId);

                // Both colour cases are set explicitly so that a recycled view does not keep the
                // previous row's colour; a value other than 0 or 1 would leave that colour
                // unchanged.
                if (item.color1 == 0)
                {
                    view.FindViewById<Android.Widget.TextView>(Resource.Id.txt2).SetTextColor(Color.Red);
                }
                if (item.color1 == 1)
                {
                    view.FindViewById<Android.Widget.TextView>(Resource.Id.txt2).SetTextColor(Color.Teal);
                }

                return view; 
            }
        }

        /// <summary>
        /// Row data for HomeScreenAdapter: the three strings fill txt1, txt2 and txt3,
        /// ImageResourceId is a drawable id, and color1 takes 0 or 1 as described in thdeethlist.
        /// </summary>
        public class TableItem
        {
            public string alasem;
            public string alraseed;
            public string alhalh;
            public int ImageResourceId;

            public int color1;
            public TableItem(string alasem, 
              
                string alraseed, 
                string alhalh, 
                int ImageResourceId, 
                
                int color1)
            {
                this.alasem = alasem;
                this.alraseed = alraseed;              
                this.alhalh = alhalh;
               
                this.ImageResourceId = ImageResourceId;
                
                this.color1 = color1;


            }
        }
    }
}
