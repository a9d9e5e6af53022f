/*
 * Lists the account records stored in the local SQLite database, each with the sum of its linked
 * money entries, plus a grand total, and lets the user add, rename, delete or open an account, or
 * export the list to a shareable text file. OnCreate picks a UI language from marker files,
 * inflates the layout and wires the handlers. listfilemkttlist rebuilds the parallel
 * codefile/textfile arrays and the adapter, and it runs after every change and on resume. The
 * click handlers index those arrays by list position, so the arrays must stay in the adapter's row
 * order. Export relies on slhetfile, which scanslahyh or OnRequestPermissionsResult sets once
 * storage permission is known to be granted.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Ads;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using SQLite;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;
using static Private_Secretary.filesmkttview;
using AlertDialog = Android.App.AlertDialog;

namespace Private_Secretary
{
    [Activity(Theme = "@style/AppTheme")]
    public class filesmkttview: AppCompatActivity
    {
        /// <summary>
        /// Feeds TableItem rows into the ListView, binding each row's label and balance into the
        /// listfilemktt row layout.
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
                // The row id is just the position; handlers map a position to the database id
                // through codefile[position] instead.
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
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                var item = items[position];
                View view = convertView;
                if (view == null) // no view to re-use, create new
                    view = context.LayoutInflater.Inflate(Resource.Layout.listfilemktt, null);
                // Recycled views still hold an earlier row's text, so both fields are overwritten
                // on every call.
                view.FindViewById<TextView>(Resource.Id.asmalafl).Text = item.alasem;
                view.FindViewById<TextView>(Resource.Id.alraseedfl).Text = item.alraseed;
                return view;
            }
        }
        /// <summary>
        /// One list row: alasem holds the "Idfile-textfile" label and alraseed the summed amount as
        /// text, both built in listfilemkttlist.
        /// </summary>
        public class TableItem
        {
            public string alasem;
            public string alraseed;
            public TableItem(string alasem, string alraseed)
            {
                this.alasem = alasem;
                this.alraseed = alraseed;
            }
        }
        List<TableItem> tableItems;
        TextView tV1;
        /// <summary>
        /// No shown code sets it back to false, so once permission is confirmed it stays true for
        /// the life of the activity; both export and share check it.
        /// </summary>
        bool slhetfile = false;
        /// <summary>
        /// Label text from the em4 resource, placed in front of the grand total in tV1.
        /// </summary>
        string anoan = "";
        /// <summary>
        /// Path of the most recent export, handed to the share request.
        /// </summary>
        string pathfilename = "";
        int monthmove;
        int yearmove;
        SqliteDB sq = new SqliteDB();
        /// <summary>
        /// The same database file is also reached through sq for inserts, updates and deletes.
        /// </summary>
        string dbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "msaryfy.db3");
        /// <summary>
        /// Only the presence of these marker files matters; OnCreate never reads their contents.
        /// </summary>
        string en = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "en.txt");
        string fr = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "fr.txt");
        string ar = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "ar.txt");
        string de = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "de.txt");
        string ur = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "ur.txt");
        string hi = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "hi.txt");
        /// <summary>
        /// codefile and textfile are filled in query order, so index i holds the Idfile and name of
        /// the i-th list row.
        /// </summary>
        int[] codefile;
        /// <summary>
        /// Read from the starting intent with a default of 0 and passed on unchanged to
        /// kshftntheem.
        /// </summary>
        int tsneefbyanat;
        string[] textfile;
        int i;
        ListView listV1;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ShowInterstitial1();
            ShowInterstitial4();
            try
            {
                // The checks run in the order en, fr, ar, de, ur, hi, and each match overwrites
                // the last, so with both en.txt and ar.txt present the result is "ar". When no
                // marker exists the system locale is left as is.
                string strlang = "";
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
                    // The country is always "GB", so "fr" becomes fr_GB. The locale is applied
                    // before SetContentView so that inflated layouts and strings use it.
                    Java.Util.Locale.Default = new Java.Util.Locale(strlang, "GB");
                    Resources.Configuration.Locale = Java.Util.Locale.Default; Resources.UpdateConfiguration(Resources.Configuration, Resources.DisplayMetrics);
                }
            }
            catch
            {
            }
            base.OnCreate(savedInstanceState);
            // Platform.Init has to run before Share and Platform.CurrentActivity are used later in
            // the export path.
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            SetContentView(Resource.Layout.activity_filemktt);

            var goadd = FindViewById<ImageButton>(Resource.Id.goadd);
            var exportbtn = FindViewById<ImageButton>(Resource.Id.exporttotxt);
            tV1 = FindViewById<TextView>(Resource.Id.tV1);
            listV1 = FindViewById<ListView>(Resource.Id.listV1);
            tsneefbyanat = Intent.GetIntExtra("tsneefbyanat", 0);
            // Fills codefile and textfile before the click handlers can index them.
            listfilemkttlist();

            listV1.ItemClick += OnListItemClick;

            listV1.ItemLongClick += ListV1_ItemLongClick;

            goadd.Click += delegate
            {
                EditText input = new EditText(this);
                AlertDialog.Builder builderDialog = new AlertDialog.Builder(this);
                builderDialog.SetTitle(Resource.String.enterdata);
                builderDialog.SetIcon(Resource.Drawable.im44d);
                builderDialog.SetView(input);
                builderDialog.SetPositiveButton(Resource.String.add, delegate
                {
                    // Blank or whitespace-only names are ignored. The account is stored with an
                    // empty second value, then the list is rebuilt so that codefile includes the
                    // new row.
                    if (input.Text.Trim() != "")
                    {
                        sq.Insertfilemktt(input.Text.Trim(), "");
                        listfilemkttlist();
                        ShowInterstitial2();
                        ShowInterstitial4();
                    }
                });
                builderDialog.Show();
            };
            exportbtn.Click += delegate
            {
                ShowInterstitial3();
                ShowInterstitial4();
                exporttotxt();
                // Sharing goes ahead only while slhetfile is true; the file shared is whatever
                // path is held in pathfilename.
                if (!slhetfile)
                {
                    return;
                }
                try
                {
                    // The share sheet title is the activity title.
                    ShareFileRequest shareFileRequest = new ShareFileRequest
                    {

                        Title = Title,
                        File = new ShareFile(pathfilename)
                    };

                    // The returned task is not awaited, so the catch only sees exceptions thrown
                    // synchronously.
                    Xamarin.Essentials.Share.RequestAsync(shareFileRequest);
                }
                catch
                {
                }
            };

        }
        /// <summary>
        /// Builds an interstitial for one ad unit and shows it only after the listener reports it
        /// loaded and IsLoaded is still true. ShowInterstitial2, 3 and 4 do the same with their own
        /// unit ids.
        /// </summary>
        private void ShowInterstitial1()
        {
            InterstitialAd FinalInterstitialAd = AdWrapper.ConstructFullPageAdd(this, "ca-app-pub-0000000000000000/0000000001");
            adlistener ad = new adlistener();
            ad.AdLoaded += () =>
            {
                if (FinalInterstitialAd.IsLoaded)
                {
                    FinalInterstitialAd.Show();
                }
            };
            FinalInterstitialAd.AdListener = ad;
            AdWrapper.CustomBuild(FinalInterstitialAd);
        }
        private void ShowInterstitial2()
        {
            InterstitialAd FinalInterstitialAd = AdWrapper.ConstructFullPageAdd(this, "ca-app-pub-0000000000000000/0000000002");
            adlistener ad = new adlistener();
            ad.AdLoaded += () =>
            {
                if (FinalInterstitialAd.IsLoaded)
                {
                    FinalInterstitialAd.Show();
                }
            };
            FinalInterstitialAd.AdListener = ad;
            AdWrapper.CustomBuild(FinalInterstitialAd);
        }
        private void ShowInterstitial3()
        {
            InterstitialAd FinalInterstitialAd = AdWrapper.ConstructFullPageAdd(this, "ca-app-pub-0000000000000000/0000000003");
            adlistener ad = new adlistener();
            ad.AdLoaded += () => {
                    if (FinalInterstitialAd.IsLoaded)
                    {
                        FinalInterstitialAd.Show();
                    }
            };
            FinalInterstitialAd.AdListener = ad;
            AdWrapper.CustomBuild(FinalInterstitialAd);
        }
        private void ShowInterstitial4()
        {
            InterstitialAd FinalInterstitialAd = AdWrapper.ConstructFullPageAdd(this, "ca-app-pub-0000000000000000/0000000004");
            adlistener ad = new adlistener();
            ad.AdLoaded += () =>{if (FinalInterstitialAd.IsLoaded){FinalInterstitialAd.Show();}};
            FinalInterstitialAd.AdListener = ad;
            AdWrapper.CustomBuild(FinalInterstitialAd);
        }
        protected override void OnResume()
        {
            // The banner is reloaded on each resume, and the list is rebuilt so that changes made
            // in kshftntheem show up on return.
            var mAdView = FindViewById<AdView>(Resource.Id.adView);
            AdRequest adRequest = new AdRequest.Builder().Build();
            mAdView.LoadAd(adRequest);
            listfilemkttlist();
            base.OnResume();
        }
        /// <summary>
        /// Long press opens a menu: the positive button deletes, the negative button edits and the
        /// neutral button cancels. Delete asks for a second confirmation before removing anything.
        /// </summary>
        private void ListV1_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            AlertDialog.Builder builderDialog = new AlertDialog.Builder(this);
            builderDialog.SetTitle(Resource.String.selecttype);
            builderDialog.SetIcon(Resource.Drawable.im53);
            builderDialog.SetMessage(Resource.String.require);
            builderDialog.SetPositiveButton(Resource.String.delete, delegate
            {
                AlertDialog.Builder builderDialog1 = new AlertDialog.Builder(this);
                builderDialog1.SetTitle(Resource.String.ifdelfile);
                builderDialog1.SetIcon(Resource.Drawable.im54);
                builderDialog1.SetMessage(Resource.String.delfilesure);
                builderDialog1.SetPositiveButton(Resource.String.delete, delegate
                {
                    // e.Position is mapped through codefile to the database id, then the list is
                    // rebuilt so that positions match the arrays again.
                    sq.deletefilemktt(codefile[e.Position]);
                    listfilemkttlist();
                    ShowInterstitial1();
                    ShowInterstitial4();
                }
                );
                builderDialog1.SetNegativeButton(Resource.String.cancel, delegate
                {
                    ShowInterstitial2();
                    ShowInterstitial4();
                }
                );
                builderDialog1.Show();
            }
            );
            builderDialog.SetNegativeButton(Resource.String.edit, delegate
            {
                EditText input = new EditText(this);
                AlertDialog.Builder builderDialog1 = new AlertDialog.Builder(this);
                builderDialog1.SetTitle(Resource.String.enterdata);
                builderDialog1.SetIcon(Resource.Drawable.im44d);
                builderDialog1.SetView(input);
                // The editor is prefilled with the stored name only, without the "Idfile-" prefix
                // shown in the row.
                input.Text = textfile[e.Position];
                builderDialog1.SetPositiveButton(Resource.String.add, delegate
                {
                    // An empty edit is ignored, so a name can never be cleared to blank.
                    if (input.Text.Trim() != "")
                    {
                        sq.updatefilemktt(codefile[e.Position], input.Text.Trim());
                        listfilemkttlist();
                        ShowInterstitial1();
                        ShowInterstitial4();
                    }
                });
                builderDialog1.Show();
            }
            );
            builderDialog.SetNeutralButton(Resource.String.cancel, delegate
            {
                ShowInterstitial3();
                ShowInterstitial4();
            });
            builderDialog.Show();
        }
        private void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Opens kshftntheem for the tapped account, passing its id, its name and tsneefbyanat.
            var intent = new Intent(this, typeof(kshftntheem));
            intent.PutExtra("codefile", codefile[e.Position]);
            intent.PutExtra("textfile", textfile[e.Position]);
            intent.PutExtra("tsneefbyanat", tsneefbyanat);
            StartActivity(intent);
        }
        /// <summary>
        /// Reads every Filemktt row and, for each, sums mony over the Datamktt rows with the same
        /// Idfile to build one list row and a running total. For example, account 3 "Rent" with
        /// entries 100 and -25 gives the row "3-Rent" / "75" and adds 75 to the grand total.
        /// </summary>
        void listfilemkttlist()
        {
            decimal mablgklmlf = 0;
            decimal mablgklmaby = 0;
            // using var closes and disposes this connection when the method exits, including the
            // path with no rows.
            using var synd1 = new SQLiteConnection(dbPath, true);
            var listd =
                synd1.Query<SqliteDB.Filemktt>("SELECT * FROM Filemktt");
            tableItems = new List<TableItem>();
            i = 0;
            // The arrays are sized to the row count, so every list position has a matching index.
            codefile = new int[listd.Count];
            textfile = new string[listd.Count];
            // With no accounts the list and the total are emptied.
            tV1.Text = "";
            if (listd.Count > 0)
            {
                foreach (var item in listd)
                {
                    anoan = Resources.GetString(Resource.String.em4);
                    // A separate connection runs each per-account query and is closed once that
                    // account's sum is done.
                    var synd2 = new SQLiteConnection(dbPath, true);
                    var mablglf = synd2.Query<SqliteDB.Datamktt>("SELECT * FROM Datamktt Where Idfile=?", item.Idfile );
                    foreach (var item2 in mablglf)
                    {
                        mablgklmlf += (item2.mony);
                    }
                    synd2.Close();
                    tableItems.Add(new TableItem(item.Idfile.ToString() + "-" + item.textfile, mablgklmlf.ToString()));
                    mablgklmaby += mablgklmlf;
                    // Reset after each account so each row shows only its own sum and not a
                    // running total.
                    mablgklmlf = 0;
                    codefile[i] = item.Idfile;
                    textfile[i] = item.textfile;
                    i++;
                }
                
                synd1.Close();
                // Total shown as the em4 label, two spaces, then the sum, e.g. label + "  75".
                tV1.Text = anoan +"  "+ mablgklmaby.ToString();
                mablgklmaby = 0;
            }
            // The adapter is always replaced, so an empty query still clears the rows shown
            // before.
            listV1.Adapter = new HomeScreenAdapter(this, tableItems);
        }
        /// <summary>
        /// Checks permission through scanslahyh, then writes a report to Download/&lt;appname&gt;/.
        /// The report holds the title, one line per account with a nonzero sum, and a creation
        /// timestamp. Any failure shows the same toast as a missing permission.
        /// </summary>
        public async void  exporttotxt()
        {
            await scanslahyh();
            if (!slhetfile)
            {Toast.MakeText(this, Resource.String.filepntwrtn, ToastLength.Long).Show(); return;}
            try
            {
                string sourcefolder = System.IO.Path.Combine("/storage/emulated/0/Download/",this.Resources.GetString(Resource.String.appname) );
                // CreateDirectory leaves an existing folder untouched, so repeated exports reuse
                // the same folder.
                if (!(System.IO.File.Exists(sourcefolder)))
                {
                    System.IO.Directory.CreateDirectory(sourcefolder);
                }
                // Time since midnight, so Days is 0: at 14:05:09 the file is named
                // "0d14h5m9s.txt". Two exports within the same second share a name, and
                // StreamWriter overwrites the earlier file.
                var timespan = (DateTime.Now - DateTime.Today);
                var nameti = string.Format(CultureInfo.CurrentCulture, "{0}d{1}h{2}m{3}s", timespan.Days, timespan.Hours, timespan.Minutes, timespan.Seconds);
                pathfilename = System.IO.Path.Combine(sourcefolder,nameti + ".txt");
                using StreamWriter writer = new StreamWriter(pathfilename);
                decimal mablgklmlf = 0;
                decimal mablgklmaby = 0;

                using var synd1 = new SQLiteConnection(dbPath, true);
                var listd =
                    synd1.Query<SqliteDB.Filemktt>("SELECT * FROM Filemktt");
                // With no accounts only the empty file is created; no title, rows or footer are
                // written.
                if (listd.Count > 0)
                {
                    writer.WriteLine(Title);
                    writer.WriteLine("ــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــ");
                    foreach (var item in listd)
                    {
                        this.anoan = this.Resources.GetString(Resource.String.em4);
                        var synd2 = new SQLiteConnection(dbPath, true);
                        var mablglf = synd2.Query<SqliteDB.Datamktt>("SELECT * FROM Datamktt Where Idfile=?", item.Idfile );
                        foreach (var item2 in mablglf)
                        {
                            mablgklmlf += (item2.mony);
                        }
                        synd2.Close();
                        // Accounts whose entries sum to zero, or that have no entries, are left
                        // out of the report.
                        if (mablgklmlf != 0)
                        {
                            writer.WriteLine(item.Idfile.ToString() + "      " + item.textfile + "       " + mablgklmlf.ToString());
                        }
                        if (mablgklmlf != 0)
                        {
                            writer.WriteLine("ــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــ");
                        }
                        mablgklmaby += mablgklmlf;
                        mablgklmlf = 0;
                    }
                    // Footer: the createfileinthis text followed by the current date and time
                    // formatted in the current culture.
                    writer.WriteLine(this.Resources.GetString(Resource.String.createfileinthis) + DateTime.Now.ToString());
                    writer.Close();
                    synd1.Close();
                    mablgklmaby = 0;
                }
            }
            catch
            {
                Toast.MakeText(this, Resource.String.filepntwrtn, ToastLength.Long).Show(); return;
            }
        }
        async Task scanslahyh()
        {
            // Below Android 6 there are no runtime permissions, so export is allowed straight
            // away.
            if (Build.VERSION.SdkInt < BuildVersionCodes.M)
            {
                slhetfile = true;
                return;
            }
            // Up to API level 32 (SV2) the write-storage permission decides; above that,
            // ReadMediaImages is checked instead.
            if (Build.VERSION.SdkInt <= BuildVersionCodes.SV2)
            {
                if (ContextCompat.CheckSelfPermission(this, global::Android.Manifest.Permission.WriteExternalStorage) == Permission.Granted)
                {
                    slhetfile = true;
                    return ;
                }
            }
            if (Build.VERSION.SdkInt > BuildVersionCodes.SV2)
            {
                if (ContextCompat.CheckSelfPermission(this, global::Android.Manifest.Permission.ReadMediaImages) == Permission.Granted)
                {
                    slhetfile = true;
                    return;
                }
            }
            try
            {
                // When not yet granted, the matching permission is requested with code 101. The
                // answer arrives later in OnRequestPermissionsResult, so the export that triggered
                // this request still stops with the toast.
                if (ContextCompat.CheckSelfPermission(this, global::Android.Manifest.Permission.ReadMediaImages) != Permission.Granted)
                {
                    if (Build.VERSION.SdkInt > BuildVersionCodes.SV2)
                    {
                        ActivityCompat.RequestPermissions(Xamarin.Essentials.Platform.CurrentActivity, new String[] { Android.Manifest.Permission.ReadMediaImages }, 101);
                    }
                    else
                    {
                        ActivityCompat.RequestPermissions(Xamarin.Essentials.Platform.CurrentActivity, new String[] { Android.Manifest.Permission.WriteExternalStorage }, 101);
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// For code 101, an empty or denied result returns early and leaves slhetfile unchanged. A
        /// grant, or any other request code, is forwarded to Xamarin.Essentials and sets slhetfile,
        /// so the next export proceeds.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode,
            string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            switch (requestCode)
            {
                case 101:
                    if (grantResults.Length == 0 || grantResults[0] != Permission.Granted)
                    {
                        return;
                    }
                    break;
            }
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            slhetfile = true;
            base.OnRequestPermissionsResult(requestCode, permissions,
                grantResults);
        }
    }

}
