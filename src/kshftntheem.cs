/*
 * Shows the entries of one account as a list with net, income and expense totals, and lets the
 * user add, edit, delete, search and export them. The mode number from the starting intent picks
 * one of two SQLite tables. Zero reads Datamktt through thdeethlistmktt and exporttotxtmktt, and a
 * positive value reads datatntheem through thdeethlist and exporttotxt; the load, delete and
 * export handlers all branch the same way. Each load rebuilds the row list together with parallel
 * arrays of ids, amounts and descriptions, which the long-press dialog indexes by list position.
 * Two search fields filter both the on-screen load and the export. The export writes only after
 * the storage check sets a shared flag, and the share step then reads that flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.OS;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using SQLite;           // Manage The Data Base
using Android.Content.PM;
using AndroidX.Core.App;
using Android.Gms.Ads;
using AppCompatActivity = AndroidX.AppCompat.App.AppCompatActivity;
using Environment = System.Environment;
using Android.Net;

namespace Private_Secretary
{
    /// <summary>
    /// Expects the extras codefile, textfile and tsneefbyanat; a missing int extra reads as 0,
    /// which selects the Datamktt mode.
    /// </summary>
    [Activity(Theme = "@style/AppTheme")]
    public class kshftntheem : AppCompatActivity
    {
        /// <summary>
        /// Search text, already trimmed, matched anywhere inside a description by the LIKE queries;
        /// it is only used while findd is true.
        /// </summary>
        string nsfind = "";
        string anoan = "";
        /// <summary>
        /// Path of the last export file, set by the export methods and read by the share step that
        /// runs after them.
        /// </summary>
        string pathfilename = "";
        /// <summary>
        /// Used only for deleting rows; loads and exports open their own connections to dbPath.
        /// </summary>
        SqliteDB sq = new SqliteDB();
        private List<TableItem> tableItems;
        /// <summary>
        /// Account number joined to its name with no separator, so 12 and "Home" give "12Home";
        /// used as the list header and as the prefix of export file names.
        /// </summary>
        string txtfiletxtcode = "";
        TextView tV1;
        /// <summary>
        /// Set once a storage check or permission grant succeeds; nothing shown here sets it back
        /// to false, so later exports skip the check's request branch.
        /// </summary>
        bool slhetfile = false;
        /// <summary>
        /// When true, loads and exports use the filtered query with nsfind instead of the full
        /// list.
        /// </summary>
        bool findd;
        string dbPath = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.Personal), "msaryfy.db3");
        /// <summary>
        /// Marker file whose presence suppresses the upgrade prompt; it is created only when the
        /// user accepts that prompt.
        /// </summary>
        string tkeemttbeek = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.Personal), "tkeemttbeek.txt");
        int[] code;
        /// <summary>
        /// Row ids of the last load, in the same order as the list rows; monyy and biann below
        /// follow the same order, so one list position indexes all three.
        /// </summary>
        int[] codekeed;
        int[] noakeed;
        int[] codenoakeed;
        int[] idsnd;
        string[] pathpic;
        string[] biann;
        string[] monyy;
        string[] datee1;
        int i;
        string texefile = "";
        ListView listV1;
        TextView txtv4;
        TextView txtv5;
        TextView txtv6;
        TextView txtv7;
        int codefile;
        /// <summary>
        /// Mode from the intent: 0 works on the Datamktt table, and a positive value works on
        /// datatntheem and also replaces codefile; a negative value matches neither branch, so no
        /// list is loaded.
        /// </summary>
        int tsneefbyanat;
        /// <summary>
        /// Language marker files; OnCreate applies the locale of whichever one exists, with later
        /// names in this list taking precedence.
        /// </summary>
        string en = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "en.txt");
        string fr = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "fr.txt");
        string ar = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ar.txt");
        string de = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "de.txt");
        string ur = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ur.txt");
        string hi = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "hi.txt");

        protected override void OnCreate(Bundle savedInstanceState)
        {

            // Any failure in the file checks or the locale update is ignored, and the device
            // language stays in effect.
            try
            {
                // Each later check overwrites strlang, so if several marker files exist the last
                // one checked wins: with en.txt and hi.txt both present the result is hi.
                string strlang = "";
                if (File.Exists(en))
                    strlang = "en";
                if (File.Exists(fr))
                    strlang = "fr";
                if (File.Exists(ar))
                    strlang = "ar";
                if (File.Exists(de))
                    strlang = "de";
                if (File.Exists(ur))
                    strlang = "ur";
                if (File.Exists(hi))
                    strlang = "hi";
                if (strlang != "")
                {
                    // The region is fixed to GB whatever the language; this runs before
                    // base.OnCreate and SetContentView so the layout and strings below load in the
                    // chosen language.
                    Java.Util.Locale.Default = new Java.Util.Locale(strlang, "GB");
                    Resources.Configuration.Locale = Java.Util.Locale.Default;
                    Resources.UpdateConfiguration(Resources.Configuration, Resources.DisplayMetrics);
                }
            }
            catch { }


            base.OnCreate(savedInstanceState);
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);

            // Create your application here
            SetContentView(Resource.Layout.activity_kshft);
            // Both ints default to 0 when the extra is absent.
            codefile = Intent.GetIntExtra("codefile", 0);
            tsneefbyanat = Intent.GetIntExtra("tsneefbyanat", 0);
            texefile = Intent.GetStringExtra("textfile");
            // In the datatntheem mode the mode number itself becomes the account, and accounts 1
            // to 3 take their name from string resources; any other number keeps the textfile
            // extra.
            if (tsneefbyanat > 0)
            {
                codefile = tsneefbyanat;
                if (codefile == 1)
                    texefile = Resources.GetString(Resource.String.addalnaheema);
                if (codefile == 2)
                    texefile = Resources.GetString(Resource.String.addma3a5shaagel);
                if (codefile == 3)
                    texefile = Resources.GetString(Resource.String.addma3mal);
            }
            ImageButton btnAdd = FindViewById<ImageButton>(Resource.Id.buttonAdd);
            ImageButton btnREC = FindViewById<ImageButton>(Resource.Id.buttonSOW);
            ImageButton btnfind = FindViewById<ImageButton>(Resource.Id.buttobn3);
            txtv4 = FindViewById<TextView>(Resource.Id.txt4dds);
            txtv5 = FindViewById<TextView>(Resource.Id.txt5dds);
            txtv6 = FindViewById<TextView>(Resource.Id.txt6dds);
            txtv7 = FindViewById<TextView>(Resource.Id.txt7dds);
            listV1 = FindViewById<ListView>(Resource.Id.lsitViewc);
            tV1 = FindViewById<TextView>(Resource.Id.tv1r);
            txtfiletxtcode = codefile.ToString() + texefile.ToString();
            tV1.Text = Resources.GetString(Resource.String.defaultmsg);

            // Initial load; OnResume runs right after OnCreate and loads again, so on first start
            // the list is filled twice.
            if (tsneefbyanat == 0)
                thdeethlistmktt();
            if (tsneefbyanat > 0)
                thdeethlist();

            // The upgrade prompt appears only while the marker file is missing and the device
            // reports internet access.
            if (!System.IO.File.Exists(tkeemttbeek))
            {
                var access = Xamarin.Essentials.Connectivity.NetworkAccess;
                if (access == Xamarin.Essentials.NetworkAccess.Internet)
                {
                    try
                    {
                        var alert = new Android.App.AlertDialog.Builder(this);
                        alert.SetTitle(Resources.GetString(Resource.String.upgrad));
                        alert.SetIcon(Resource.Drawable.cucumber);
                        alert.SetMessage(Resources.GetString(Resource.String.upgradpro));
                        alert.SetPositiveButton(Resources.GetString(Resource.String.upgradproepp), (e, ad) =>
                                                                   {
                                                                       // Accepting opens the store page and then copies the
                                                                       // bundled asset to the marker path, which keeps the
                                                                       // prompt from appearing on later starts.
                                                                       Android.Net.Uri uri = Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=com.companyname.Easy_Accountant");
                                                                       Intent intent = new Intent(Intent.ActionView, uri);
                                                                       StartActivity(intent);

                                                                       using (var input = Assets.Open("tkeemttbeek.txt"))
                                                                       using (var output = File.Create(tkeemttbeek))
                                                                           input.CopyTo(output);
                                                                   });
                        // Declining only shows a toast; the marker is not written, so the prompt
                        // returns the next time the activity is created.
                        alert.SetNeutralButton(Resources.GetString(Resource.String.upgradcacel), (e, ad) =>
                                                                                             {
                                                                                                 smstheemm(Resources.GetString(Resource.String.upgradprodfalse), Resource.Drawable.cucumber);
                                                                                             });
                        alert.Show();
                    }
                    catch
                    { }
                }
            }

            listV1.ItemLongClick += ListV1_ItemLongClick;
            // Opens the entry form for a new row, passing the account, its name and the mode; the
            // list refreshes through OnResume when the user comes back.
            btnAdd.Click += (e, ad) =>
            {
                Intent intent = new Intent(this, typeof(addtntheem));
                intent.PutExtra("Idfile", codefile);
                intent.PutExtra("texefile", texefile);
                intent.PutExtra("tsneefbyanat", tsneefbyanat);
                StartActivity(intent);
                ShowInterstitial1();
                ShowInterstitial4();

            };
            // Exports first and shares second. The order holds because scanslahyh contains no
            // await, so the async export runs its whole body before control returns here.
            btnREC.Click += (e, ad) =>
            {
                ShowInterstitial2();
                ShowInterstitial4();
                if (tsneefbyanat == 0)
                    exporttotxtmktt();
                if (tsneefbyanat > 0)
                    exporttotxt();
                // Sharing is skipped while permission is missing; the share request is started but
                // not awaited.
                if (slhetfile == true)
                {
                    try
                    {
                        Xamarin.Essentials.ShareFileRequest request = new Xamarin.Essentials.ShareFileRequest
                        {
                            Title = Title,
                            File = new Xamarin.Essentials.ShareFile(pathfilename)
                        };
                        Xamarin.Essentials.Share.RequestAsync(request);
                    }
                    catch
                    { }
                }
            };
            // Builds a dialog with a text field; its buttons set or clear the filter and then
            // reload the list for the current mode.
            btnfind.Click += (e, ad) =>
            {
                // set alert for executing the task
                EditText editText = new EditText(this);
                var builder = new Android.App.AlertDialog.Builder(this);
                builder.SetTitle(Resource.String.search);
                builder.SetIcon(Resource.Drawable.pink_binoculars_hi);
                builder.SetView(editText);
                builder.SetPositiveButton(Resource.String.search1, (s, ev) =>
                                          {
                                              // A non-blank entry turns the filter on, while a
                                              // blank entry or Cancel turns it off; when the
                                              // filter is off, the old nsfind is ignored.
                                              if (editText.Text.Trim() != "")
                                              {
                                                  findd = true;
                                                  // The characters % and _ in the entry act as LIKE
                                                  // wildcards, because the text is placed into the
                                                  // pattern unchanged.
                                                  nsfind = editText.Text.Trim();
                                                  if (tsneefbyanat == 0)
                                                      thdeethlistmktt();
                                                  if (tsneefbyanat > 0)
                                                      thdeethlist();
                                              }
                                              if (editText.Text.Trim() == "")
                                              {
                                                  findd = false;
                                                  if (tsneefbyanat == 0)
                                                      thdeethlistmktt();
                                                  if (tsneefbyanat > 0)
                                                      thdeethlist();
                                              }
                                          });
                builder.SetNeutralButton(Resource.String.cancel, (s, ev) =>
                                             {
                                                 findd = false;
                                                 if (tsneefbyanat == 0)
                                                     thdeethlistmktt();
                                                 if (tsneefbyanat > 0)
                                                     thdeethlist();
                                             });
                builder.Show();
                // The ads are requested as soon as the dialog opens, not after a button is
                // pressed.
                ShowInterstitial3();
                ShowInterstitial4();
            };
        }
        /// <summary>
        /// Shows a long custom toast built from the Nhzmahdad layout, with the message in its text
        /// field and the given drawable as its icon.
        /// </summary>
        void smstheemm(string agabh, int pic)
        {
            var view = LayoutInflater.Inflate(Resource.Layout.Nhzmahdad, null);
            var text = view.FindViewById<EditText>(Resource.Id.sad87);
            var iconn = view.FindViewById<ImageView>(Resource.Id.im87);
            iconn.SetImageResource(pic);
            text.Text = agabh;
            Toast toast = new Toast(this);
            toast.Duration = ToastLength.Long;
            toast.View = view;
            toast.Show();
        }
        /// <summary>
        /// Creates a fresh interstitial for this unit on every call and shows it only once the
        /// listener reports it loaded; ShowInterstitial2 to 4 do the same with their own units, and
        /// each caller pairs one of the first three with 4.
        /// </summary>
        void ShowInterstitial1()
        {
            var FinalInterstitialAd = AdWrapper.ConstructFullPageAdd(this, "ca-app-pub-XXXXXXXXXXXXXXXX/AD_UNIT_ID_1");
            adlistener l1 = new adlistener();
            l1.AdLoaded += delegate
            {
                // The IsLoaded check keeps Show from running on an ad that is not ready.
                if (FinalInterstitialAd.IsLoaded)
                    FinalInterstitialAd.Show();
            };
            FinalInterstitialAd.AdListener = l1;
            AdWrapper.CustomBuild(FinalInterstitialAd);
        }
        void ShowInterstitial2()
        {
            var FinalInterstitialAd = AdWrapper.ConstructFullPageAdd(this, "ca-app-pub-XXXXXXXXXXXXXXXX/AD_UNIT_ID_2");
            adlistener l1 = new adlistener();
            l1.AdLoaded += delegate
            {
                if (FinalInterstitialAd.IsLoaded)
                    FinalInterstitialAd.Show();
            };
            FinalInterstitialAd.AdListener = l1;
            AdWrapper.CustomBuild(FinalInterstitialAd);
        }
        void ShowInterstitial3()
        {
            var FinalInterstitialAd = AdWrapper.ConstructFullPageAdd(this, "ca-app-pub-XXXXXXXXXXXXXXXX/AD_UNIT_ID_3");
            adlistener l1 = new adlistener();
            l1.AdLoaded += delegate
            {
                if (FinalInterstitialAd.IsLoaded)
                    FinalInterstitialAd.Show();
            };
            FinalInterstitialAd.AdListener = l1;
            AdWrapper.CustomBuild(FinalInterstitialAd);
        }
        void ShowInterstitial4()
        {
            var FinalInterstitialAd = AdWrapper.ConstructFullPageAdd(this, "ca-app-pub-XXXXXXXXXXXXXXXX/AD_UNIT_ID_4");
            adlistener l1 = new adlistener();
            l1.AdLoaded += delegate
            {
                if (FinalInterstitialAd.IsLoaded)
                    FinalInterstitialAd.Show();
            };
            FinalInterstitialAd.AdListener = l1;
            AdWrapper.CustomBuild(FinalInterstitialAd);
        }
        /// <summary>
        /// Runs after OnCreate and on every return from another activity, such as the entry form,
        /// so added or edited rows appear; it also requests a new banner ad each time.
        /// </summary>
        protected override void OnResume()
        {
            // insert AdView into a UI control        
            AdView mAdView = FindViewById<AdView>(Resource.Id.adView);
            // build a request for place an ad    
            AdRequest request = new AdRequest.Builder().Build();
            // request for place an ad into the AdView    
            mAdView.LoadAd(request);

            // refresh list items
            if (tsneefbyanat == 0)
                thdeethlistmktt();
            if (tsneefbyanat > 0)
                thdeethlist();
            base.OnResume();
        }


        /// <summary>
        /// Offers delete, edit or cancel for the pressed row. e.Position indexes codekeed, monyy
        /// and biann, which match the adapter rows because both come from the same load.
        /// </summary>
        private void ListV1_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            var builder = new Android.App.AlertDialog.Builder(this);
            builder.SetTitle(Resource.String.editt);
            builder.SetIcon(Resource.Drawable.pink_newspaper_hi);
            builder.SetMessage(Resource.String.askdfelt);
            builder.SetPositiveButton(Resource.String.felt, (senderAlert, args) =>
                                      {
                                          // Delete removes the row by id from the table of the
                                          // current mode, then reloads, which also rebuilds the
                                          // arrays so positions stay aligned.
                                          if (tsneefbyanat == 0)
                                          {
                                              sq.deletemktt(codekeed[e.Position]);
                                              thdeethlistmktt();
                                          }
                                          if (tsneefbyanat > 0)
                                          {
                                              sq.deletetntheem(codekeed[e.Position]);
                                              thdeethlist();
                                          }
                                          ShowInterstitial1();
                                          ShowInterstitial4();
                                      });
            // Edit reopens the entry form with the row's id, amount and description, and sends
            // tadeel 1, an extra the add button does not send.
            builder.SetNeutralButton(Resource.String.edissta, (senderAlert, args) =>
                                        {
                                            Intent intent = new Intent(this, typeof(addtntheem));
                                            intent.PutExtra("Idfile", codefile);
                                            intent.PutExtra("codekeed", codekeed[e.Position]);
                                            intent.PutExtra("texefile", texefile);
                                            intent.PutExtra("monyy", monyy[e.Position]);
                                            intent.PutExtra("bian", biann[e.Position]);
                                            intent.PutExtra("tsneefbyanat", tsneefbyanat);
                                            intent.PutExtra("tadeel", 1);
                                            StartActivity(intent);
                                        });
            // Cancel only requests two ads.
            builder.SetNegativeButton(Resource.String.cancel, (senderAlert, args) =>
                                      {
                                          ShowInterstitial2();
                                          ShowInterstitial4();
                                      });
            builder.Show();
        }


        /// <summary>
        /// Reloads the datatntheem rows of the current account, rebuilds the list and the arrays,
        /// and shows the net, income and expense totals.
        /// </summary>
        void thdeethlist()
        {
            decimal monyall = 0;
            decimal monyth = 0;
            decimal monyd = 0;
            decimal monyn = 0;
            decimal monydall = 0;
            decimal monynall = 0;
            // Opens a new connection on each call and closes it before the adapter is set.
            var db = new SQLiteConnection(dbPath);
            // The full query is ordered by Id; the filtered query has no ORDER BY, so its rows
            // come in whatever order SQLite returns.
            List<SqliteDB.datatntheem> lidt = db.Query<SqliteDB.datatntheem>("SELECT * FROM datatntheem  WHERE Idfile=? ORDER BY Id ASC", codefile);
            // With the filter on, the unfiltered query still runs first, and its result is then
            // replaced.
            if (findd == true)
                lidt = db.Query<SqliteDB.datatntheem>("SELECT * FROM datatntheem  WHERE Idfile=? and bian like ?", codefile, "%" + nsfind + "%");
            // The arrays are sized to the row count, so with no rows they are empty and there is
            // no position to press.
            tableItems = new List<TableItem>();
            i = 0;
            code = new int[lidt.Count];
            monyy = new string[lidt.Count];
            biann = new string[lidt.Count];
            codekeed = new int[lidt.Count];
            // With no rows the net, income and expense are cleared; the header keeps the account.
            if (lidt.Count <= 0)
                txtv5.Text = txtv6.Text = txtv7.Text = "";
            if (lidt.Count > 0)
            {
                foreach (var c in lidt)
                {
                    // Every row gets color1 0 and image 0, so the adapter paints every amount red.
                    tableItems.Add(new TableItem(c.Id.ToString(), c.bian, c.mony.ToString(), "", 0, 0));
                    // For each row, a positive amount counts as income and a negative one as
                    // expense, while zero adds to neither. Amounts 100, -30 and 0 give net 70,
                    // income 100 and expense -30.
                    if (c.mony > 0)
                        monyd = c.mony;
                    if (c.mony < 0)
                        monyn = c.mony;
                    monyall = c.mony;
                    code[i] = c.Idfile;
                    monyy[i] = monyall.ToString();
                    biann[i] = c.bian;
                    codekeed[i] = c.Id;
                    i++;
                    monydall = monydall + monyd;
                    monynall = monynall + monyn;
                    // Resetting monyd and monyn keeps one row's value from carrying into the next
                    // row's sums.
                    monyd = 0;
                    monyn = 0;
                    monyth = monyth + monyall;
                    monyall = 0;
                }
                txtv4.Text = txtfiletxtcode;
                txtv5.Text = monyth.ToString();
                txtv6.Text = monydall.ToString();
                txtv7.Text = monynall.ToString();
                // A positive net shows red and a negative one teal; a net of zero keeps whatever
                // color an earlier load set.
                if (monyth > 0)
                    txtv5.SetTextColor(Android.Graphics.Color.Red);
                if (monyth < 0)
                    txtv5.SetTextColor(Android.Graphics.Color.Teal);
                monydall = 0;
                monynall = 0;
                monyth = 0;
            }
            db.Close();
            // Each load sets a new adapter that replaces the old one.
            listV1.Adapter = new HomeScreenAdapter(this, tableItems);
        }
        /// <summary>
        /// Does the same load as thdeethlist over the Datamktt table, with identical totals, colors
        /// and arrays, so the two methods must be changed together.
        /// </summary>
        void thdeethlistmktt()
        {
            decimal monyall = 0;
            decimal monyth = 0;
            decimal monyd = 0;
            decimal monyn = 0;
            decimal monydall = 0;
            decimal monynall = 0;
            var db = new SQLiteConnection(dbPath);
            // As in thdeethlist, only the unfiltered query is ordered by Id.
            List<SqliteDB.Datamktt> lidt = db.Query<SqliteDB.Datamktt>("SELECT * FROM Datamktt  WHERE Idfile=? ORDER BY Id ASC", codefile);
            if (findd == true)
                lidt = db.Query<SqliteDB.Datamktt>("SELECT * FROM Datamktt  WHERE Idfile=? and bian like ?", codefile, "%" + nsfind + "%");
            tableItems = new List<TableItem>();
            i = 0;
            code = new int[lidt.Count];
            monyy = new string[lidt.Count];
            biann = new string[lidt.Count];
            codekeed = new int[lidt.Count];
            if (lidt.Count <= 0)
                txtv5.Text = txtv6.Text = txtv7.Text = "";
            if (lidt.Count > 0)
            {
                foreach (var c in lidt)
                {
                    tableItems.Add(new TableItem(c.Id.ToString(), c.bian, c.mony.ToString(), "", 0, 0));

                    if (c.mony > 0)
                        monyd = c.mony;
                    if (c.mony < 0)
                        monyn = c.mony;
                    monyall = c.mony;
                    code[i] = c.Idfile;
                    monyy[i] = monyall.ToString();
                    biann[i] = c.bian;
                    codekeed[i] = c.Id;
                    i++;
                    monyth = monyth + monyall;
                    monyall = 0;
                    monydall = monydall + monyd;

                    monynall = monynall + monyn;
                    monyd = 0;
                    monyn = 0;
                }
                txtv4.Text = txtfiletxtcode;
                txtv5.Text = monyth.ToString();
                txtv6.Text = monydall.ToString();
                txtv7.Text = monynall.ToString();
                if (monyth > 0)
                    txtv5.SetTextColor(Android.Graphics.Color.Red);
                if (monyth < 0)
                    txtv5.SetTextColor(Android.Graphics.Color.Teal);


                monydall = 0;
                monynall = 0;
                monyth = 0;
            }
            db.Close();
            listV1.Adapter = new HomeScreenAdapter(this, tableItems);
        }

        /// <summary>
        /// Writes the current account's datatntheem rows to a text file in a subfolder of Download,
        /// after checking storage permission; it is async void, so callers cannot await it.
        /// </summary>
        public async void exporttotxt()
        {
            // When permission was only just requested, slhetfile is still false here, so the first
            // press shows the failure toast; a press after the grant writes the file.
            await scanslahyh();
            if (slhetfile == false)
            {
                Toast.MakeText(this, Resources.GetString(Resource.String.ads73), ToastLength.Long).Show();
                return;
            }
            try
            {
                var path = Path.Combine("/storage/emulated/0/Download/", Resources.GetString(Resource.String.ansglx));
                // File.Exists returns false for a directory, so CreateDirectory runs each time; it
                // does nothing when the folder already exists.
                if (!System.IO.File.Exists(path))
                {
                    System.IO.Directory.CreateDirectory(path);
                }
                // Time since midnight: at 14:05:09 this gives 0d14h5m9s, so the file is named like
                // "12Home0d14h5m9s.txt". Two exports in the same second share a name, and the
                // later one overwrites the earlier.
                var span = System.DateTime.Now - DateTime.Today;
                var n = string.Format(CultureInfo.CurrentCulture, "{0}d{1}h{2}m{3}s", span.Days, span.Hours, span.Minutes, span.Seconds);
                pathfilename = Path.Combine(path, txtfiletxtcode + n + ".txt");
                StreamWriter sw = new StreamWriter(pathfilename);
                // The header is taken from the screen, so it holds the account text set by the
                // last load that had rows.
                sw.WriteLine(txtv4.Text);
                sw.WriteLine("ــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــ");
                var db = new SQLiteConnection(dbPath);
                List<SqliteDB.datatntheem> lidt = db.Query<SqliteDB.datatntheem>("SELECT * FROM datatntheem  WHERE Idfile=? ORDER BY Id ASC", codefile);
                if (findd == true)
                    lidt = db.Query<SqliteDB.datatntheem>("SELECT * FROM datatntheem  WHERE Idfile=? and bian like ?", codefile, "%" + nsfind + "%");

                // The rows on screen and their arrays are left as the last load made them, so a
                // long press after an export still finds its line.
                // With no rows, the file holds only the header and separator, with no total or
                // date line.
                if (lidt.Count <= 0)
                    txtv5.Text = "";
                if (lidt.Count > 0)
                {
                    foreach (var c in lidt)
                    {
                        // Each row is written as its id, description and amount, separated by
                        // spaces.
                        sw.WriteLine(c.Id.ToString() + " " + c.bian + " " + c.mony.ToString());
                        sw.WriteLine("ــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــ");
                    }
                    // The total is the net shown on screen from the last load, not a sum of the
                    // rows written here.
                    sw.WriteLine(Resources.GetString(Resource.String.kabso) + " " + txtv5.Text);
                    sw.WriteLine("ــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــ");
                    sw.WriteLine(Resources.GetString(Resource.String.sdar) + DateTime.Now.ToString());


                }
                db.Close();
                sw.Close();

            }
            catch
            {
                // Any failure while creating the folder or the file, or while reading the table,
                // shows the same toast as missing permission.
                Toast.MakeText(this, Resources.GetString(Resource.String.ads73), ToastLength.Long).Show();
            }
        }
        /// <summary>
        /// Does the same export as exporttotxt over the Datamktt table, with the same naming,
        /// layout and failure toast.
        /// </summary>
        public async void exporttotxtmktt()
        {
            await scanslahyh();
            if (slhetfile == false)
            {
                Toast.MakeText(this, Resources.GetString(Resource.String.ads73), ToastLength.Long).Show();
                return;
            }
            try
            {
                var path = Path.Combine("/storage/emulated/0/Download/", Resources.GetString(Resource.String.ansglx));
                if (!System.IO.File.Exists(path))
                {
                    System.IO.Directory.CreateDirectory(path);
                }
                var span = System.DateTime.Now - DateTime.Today;
                var n = string.Format(CultureInfo.CurrentCulture, "{0}d{1}h{2}m{3}s", span.Days, span.Hours, span.Minutes, span.Seconds);
                pathfilename = Path.Combine(path, txtfiletxtcode + n + ".txt");
                StreamWriter sw = new StreamWriter(pathfilename);
                sw.WriteLine(txtv4.Text);
                sw.WriteLine("ــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــ");
                var db = new SQLiteConnection(dbPath);
                List<SqliteDB.Datamktt> lidt = db.Query<SqliteDB.Datamktt>("SELECT * FROM Datamktt  WHERE Idfile=? ORDER BY Id ASC", codefile);
                if (findd == true)
                    lidt = db.Query<SqliteDB.Datamktt>("SELECT * FROM Datamktt  WHERE Idfile=? and bian like ?", codefile, "%" + nsfind + "%");

                if (lidt.Count <= 0)
                    txtv5.Text = "";
                if (lidt.Count > 0)
                {
                    foreach (var c in lidt)
                    {
                        sw.WriteLine(c.Id.ToString() + " " + c.bian + " " + c.mony.ToString());
                        sw.WriteLine("ــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــ");
                    }
                    sw.WriteLine(Resources.GetString(Resource.String.kabso) + " " + txtv5.Text);
                    sw.WriteLine("ــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــ");
                    sw.WriteLine(Resources.GetString(Resource.String.sdar) + DateTime.Now.ToString());


                }
                db.Close();
                sw.Close();

            }
            catch
            {
                Toast.MakeText(this, Resources.GetString(Resource.String.ads73), ToastLength.Long).Show();
            }
        }
        /// <summary>
        /// Sets slhetfile when storage access is already available, and otherwise asks for it; it
        /// contains no await, so the task it returns is already complete.
        /// </summary>
        private async Task scanslahyh()
        {
            // Below API 23 permissions are granted at install, so the flag is set without a check.
            if (Android.OS.Build.VERSION.SdkInt < BuildVersionCodes.M)
            {
                slhetfile = true;
                return;
            }
            // Up to API 32 the check is for WriteExternalStorage; above API 32 it is for
            // ReadMediaImages.
            if (Android.OS.Build.VERSION.SdkInt <= BuildVersionCodes.SV2)
                if (AndroidX.Core.Content.ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.WriteExternalStorage) == Android.Content.PM.Permission.Granted)
                {
                    slhetfile = true;
                    return;
                }
            if (Android.OS.Build.VERSION.SdkInt > BuildVersionCodes.SV2)
                if (AndroidX.Core.Content.ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.ReadMediaImages) == Android.Content.PM.Permission.Granted)
                {
                    slhetfile = true;
                    return;
                }

            try
            {
                // A request started here returns at once with the flag still false; the answer
                // arrives later in OnRequestPermissionsResult under code 101.
                if (AndroidX.Core.Content.ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.ReadMediaImages) != Android.Content.PM.Permission.Granted)
                {
                    if (Android.OS.Build.VERSION.SdkInt > BuildVersionCodes.SV2)
                        AndroidX.Core.App.ActivityCompat.RequestPermissions(Xamarin.Essentials.Platform.CurrentActivity, new string[] { Manifest.Permission.ReadMediaImages }, 101);
                    else
                        AndroidX.Core.App.ActivityCompat.RequestPermissions(Xamarin.Essentials.Platform.CurrentActivity, new string[] { Manifest.Permission.WriteExternalStorage }, 101);
                    return;
                }

            }
            catch
            { }
        }
        /// <summary>
        /// A denied or empty answer to request 101 returns before the Essentials and base handlers
        /// run and leaves the flag unchanged; otherwise the result is forwarded and slhetfile is
        /// set, for any other request code as well.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            if (requestCode == 101)
                if (grantResults.Length == 0 || grantResults[0] != Permission.Granted)
                    return;
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            slhetfile = true;
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
        /// <summary>
        /// Binds the TableItem list to rows of the listviewkshft layout, reusing the recycled view
        /// when the list passes one in.
        /// </summary>
        public class HomeScreenAdapter : BaseAdapter<TableItem>
        {
            List<TableItem> items;
            Activity context;

            public HomeScreenAdapter(Activity context, List<TableItem> items) : base()
            {
                this.context = context;
                this.items = items;
            }
            /// <summary>
            /// The id is the list position, not the database id; the database id is kept in
            /// codekeed.
            /// </summary>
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
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                var item = items[position];
                View view = convertView;
                if (view == null) // no view to re-use, create new
                    view = context.LayoutInflater.Inflate(Resource.Layout.listviewkshft, null);
                view.FindViewById<TextView>(Resource.Id.ky1).Text = item.alrkm;
                view.FindViewById<TextView>(Resource.Id.bby2).Text = item.albian;
                view.FindViewById<TextView>(Resource.Id.mby3).Text = item.alraseed;
                view.FindViewById<TextView>(Resource.Id.tby4).Text = item.altareek;
                view.FindViewById<ImageView>(Resource.Id.bot5).SetImageResource(item.ImageResourceId);
                // A color1 of 0 paints the amount red and 1 paints it teal; any other value leaves
                // whatever color a reused view already had.
                if (item.color1 == 0)
                    view.FindViewById<TextView>(Resource.Id.mby3).SetTextColor(Android.Graphics.Color.Red);
                if (item.color1 == 1)
                    view.FindViewById<TextView>(Resource.Id.mby3).SetTextColor(Android.Graphics.Color.Teal);
                return view;
            }
        }
        /// <summary>
        /// Holds one list row as display strings plus a color code and an image resource. The
        /// constructor takes color1 before imageResourceId, the reverse of the field order, so
        /// arguments must follow the constructor's order.
        /// </summary>
        public class TableItem
        {
            public string alrkm;
            public string albian;
            public string alraseed;
            public string altareek;
            public int ImageResourceId;
            public int color1;
            public TableItem(string alrkm, string albian, string alraseed, string altareek, int color1, int imageResourceId)
            {
                this.alrkm = alrkm;
                this.albian = albian;
                this.alraseed = alraseed;
                this.altareek = altareek;
                this.color1 = color1;
                this.ImageResourceId = imageResourceId;
            }
        }

    }
}
