/*
 * Shows every account with the sum of its amounts for one day, one month, one year or all time. It
 * lets the user add, rename or delete accounts, open one, or export the totals to a text file and
 * share it. The period kind comes from the tsneefbyanat extra. The chosen day is held in
 * dconfert1, and the month and year in the strings shhr1 and snh1. The toolbar buttons change
 * these fields and then call thdeethlist, which reads the SQLite file, fills the list through
 * HomeScreenAdapter and rebuilds codefile and textfile, which the click handlers index by list
 * position. exporttotxt computes the same sums into a file once scanslahyh has set slhetfile, and
 * the share step reads the path that the export leaves in pathfilename.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Threading.Tasks;
using System.Diagnostics;
using AndroidX.Core.Content;
using AndroidX.Core.App;
using Android.Runtime;
using Android;
using Xamarin.Essentials;
using SQLite;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Net.NetworkInformation;
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.AppCompat.App;
using Android.Graphics;

using Android.Widget;
using Android.Views;
using Android.Gms.Ads;
using static Android.Views.ViewGroup;
using System.Runtime;

using Android.Content.PM;
using System.Timers;
using System.Resources;
using Android.Content.Res;
using AlertDialog = Android.App.AlertDialog;

namespace Private_Secretary
{
    /// <summary>
    /// The fields below hold the period being viewed and the per-row lookup arrays, which the
    /// button handlers, thdeethlist and exporttotxt all share.
    /// </summary>
    [Activity(Theme = "@style/AppTheme")]


    public class fileshsabatview : AndroidX.AppCompat.App.AppCompatActivity

    {
        /// <summary>
        /// Today's day, month and year as strings. Only shhr1 and snh1 feed the queries; yom1 is
        /// only passed on to the next activity.
        /// </summary>
        String yom1 = "", shhr1 = "", snh1 = "";
        /// <summary>
        /// Header caption built by thdeethlist for the current period. exporttotxt writes it
        /// unchanged as the file's first line, so it reflects the last list rebuild.
        /// </summary>
        String anoan = "";
        /// <summary>
        /// Path of the last file written by exporttotxt; the share handler reads it after the
        /// export returns.
        /// </summary>
        String pathfilename = "";
        SqliteDB sq = new SqliteDB();
        /// <summary>
        /// The SQLite file that thdeethlist and exporttotxt open for every query, in the app's
        /// personal folder.
        /// </summary>
        private string dbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(
                         System.Environment.SpecialFolder.Personal),
           "msaryfy.db3");
        /// <summary>
        /// Marker files for the interface language. OnCreate checks which of them exist and
        /// switches the locale to match.
        /// </summary>
        private string en = System.IO.Path.Combine(System.Environment.GetFolderPath(
System.Environment.SpecialFolder.Personal),
"en.txt");
        private string fr = System.IO.Path.Combine(System.Environment.GetFolderPath(
System.Environment.SpecialFolder.Personal),
"fr.txt");
        private string ar = System.IO.Path.Combine(System.Environment.GetFolderPath(
System.Environment.SpecialFolder.Personal),
"ar.txt"); private string de = System.IO.Path.Combine(System.Environment.GetFolderPath(
System.Environment.SpecialFolder.Personal),
"de.txt");
        private string ur = System.IO.Path.Combine(System.Environment.GetFolderPath(
System.Environment.SpecialFolder.Personal),
"ur.txt");
        private string hi = System.IO.Path.Combine(System.Environment.GetFolderPath(
System.Environment.SpecialFolder.Personal),
"hi.txt");
        /// <summary>
        /// Rows handed to HomeScreenAdapter; the whole list is replaced on each thdeethlist call.
        /// </summary>
        private List<TableItem> tableItems;
        TextView tV1;
        /// <summary>
        /// Day used when tsneefbyanat is 0. It starts at today with no time part and is stepped one
        /// day at a time.
        /// </summary>
        DateTime dconfert1;
        /// <summary>
        /// Becomes true once storage access is known to be granted. The shown code never sets it
        /// back to false, so after one grant later exports go straight ahead.
        /// </summary>
        Boolean slhetfile = false;
        int monthmove, yearmove;
        /// <summary>
        /// Account id and name for each list position, filled in the same order as tableItems so
        /// that e.Position in the click handlers points to that row's account.
        /// </summary>
        int[] codefile;
        /// <summary>
        /// Period kind: 0 filters by the exact date, 1 by month and year, 2 by year, and 3 takes
        /// every amount. Any other value leaves every sum at zero and the caption unset.
        /// </summary>
        int tsneefbyanat = 0;
        string[] textfile;
        /// <summary>
        /// Write index into codefile and textfile during thdeethlist.
        /// </summary>
        int i;
        ListView listV1;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Two interstitial requests start before the view exists; each ad is shown only when
            // its own load callback fires.
            ShowInterstitial1();
            ShowInterstitial4();
            // Any failure while reading the markers or switching the locale is swallowed, and the
            // activity then starts in the device language.
            try
            {
                // Later checks overwrite earlier ones, so when several marker files exist the last
                // match wins. For example, with en.txt and ar.txt both present the locale becomes
                // ar.
                String strlang = "";
                if (System.IO.File.Exists(en))
                {
                    strlang = "en";
                }
                if (System.IO.File.Exists(fr))
                {
                    strlang = "fr";
                }
                if (System.IO.File.Exists(ar))
                {
                    strlang = "ar";
                }

                if (System.IO.File.Exists(de))
                {
                    strlang = "de";
                }
                if (System.IO.File.Exists(ur))
                {
                    strlang = "ur";
                }
                if (System.IO.File.Exists(hi))
                {
                    strlang = "hi";
                }
                if (strlang != "")
                {

                    // The locale is set before base.OnCreate and SetContentView so the layout and
                    // later GetString calls resolve in that language. The country part is always
                    // GB.
                    Java.Util.Locale.Default = new Java.Util.Locale(strlang, "GB");

                    Resources.Configuration.Locale = Java.Util.Locale.Default;
                    Resources.UpdateConfiguration(Resources.Configuration, Resources.DisplayMetrics);
                }
            }
            catch { }
            base.OnCreate(savedInstanceState);
            // Xamarin.Essentials must be set up before Share.RequestAsync and
            // Platform.CurrentActivity are used by the export and permission code.
            Platform.Init(this, savedInstanceState);
            SetContentView(Resource.Layout.allviewsabat);
            ImageButton backbutton = FindViewById<ImageButton>(Resource.Id.backbutton);
            ImageButton dataview = FindViewById<ImageButton>(Resource.Id.dataview);
            ImageButton nextdate = FindViewById<ImageButton>(Resource.Id.nextdate);
            ImageButton forwarddate = FindViewById<ImageButton>(Resource.Id.forwarddate);
            ImageButton refreshdata = FindViewById<ImageButton>(Resource.Id.refreshdata);
            tV1 = FindViewById<TextView>(Resource.Id.textView2);

            listV1 = FindViewById<ListView>(Resource.Id.listv1);
            // A missing extra defaults to 0, the single-day view.
            tsneefbyanat = Intent.GetIntExtra("tsneefbyanat", 0);
            // DateTime.Now.Month.ToString() gives "3", not "03", and the month and year queries
            // pass the strings in this form.
            yom1 = DateTime.Now.Day.ToString();
            shhr1 = DateTime.Now.Month.ToString();
            snh1 = DateTime.Now.Year.ToString();
            dconfert1 = DateTime.Now.Date;
            // The list is built here and again in OnResume, so on first start the sums are
            // computed twice.
            thdeethlist();
            // The all-time view has no period to step or pick, so its three period buttons are
            // hidden.
            if (tsneefbyanat == 3)
            {
                nextdate.Visibility = ViewStates.Invisible;
                forwarddate.Visibility = ViewStates.Invisible;
                refreshdata.Visibility = ViewStates.Invisible;
            }

            listV1.ItemClick += OnListItemClick;
            listV1.ItemLongClick += ListV1_ItemLongClick;
            // Asks for a new period of the current kind. No branch matches kind 3, so the button
            // would do nothing there even if it were visible.
            refreshdata.Click += delegate
            {
                if (tsneefbyanat == 0)
                {
                    EditText input = new EditText(this);
                    AlertDialog.Builder builder = new AlertDialog.Builder(this);
                    builder.SetTitle(Resource.String.chosendate);
                    builder.SetIcon(Resource.Drawable.schedule);
                    builder.SetView(input);

                    builder.SetPositiveButton(Resources.GetString(Resource.String.done), (o, e) =>
                    {

                        DateTime dt;
                        // The entry is parsed with the current culture. Text that will not parse
                        // shows a toast and keeps the old date.
                        if (!DateTime.TryParse(input.Text.Trim(), out dt))
                        {
                            Toast.MakeText(this, Resources.GetString(Resource.String.Practicesetup), ToastLength.Long).Show();
                            return;

                        }

                        if (input.Text.Trim() != "")
                        {
                            dconfert1 = DateTime.Parse(input.Text);
                            thdeethlist();
                        }

                    });


                    builder.Show();
                }
                if (tsneefbyanat == 1)
                {
                    EditText input = new EditText(this);
                    AlertDialog.Builder builder = new AlertDialog.Builder(this);
                    builder.SetTitle(Resource.String.chosenmonth);
                    builder.SetIcon(Resource.Drawable.schedule);
                    builder.SetView(input);

                    builder.SetPositiveButton(Resources.GetString(Resource.String.done), (o, e) =>
                    {
                        int dt;
                        // Any whole number passes, so values outside 1 to 12 and forms such as
                        // "03" are stored as typed and used as-is in the month query.
                        if (!int.TryParse(input.Text.Trim(), out dt))
                        {
                            Toast.MakeText(this, Resources.GetString(Resource.String.Enterdatenumbers), ToastLength.Long).Show();
                            return;

                        }
                        if (input.Text.Trim() != "")
                        {
                            shhr1 = input.Text.Trim();
                            thdeethlist();
                        }

                    });


                    builder.Show();
                }
                if (tsneefbyanat == 2)
                {
                    EditText input = new EditText(this);
                    AlertDialog.Builder builder = new AlertDialog.Builder(this);
                    builder.SetTitle(Resource.String.chosenyear);
                    builder.SetIcon(Resource.Drawable.schedule);
                    builder.SetView(input);


                    builder.SetPositiveButton(Resources.GetString(Resource.String.done), (o, e) =>
                    {
                        int dt;
                        if (!int.TryParse(input.Text.Trim(), out dt))
                        {
                            Toast.MakeText(this, Resources.GetString(Resource.String.Enterdatenumbers), ToastLength.Long).Show();
                            return;

                        }
                        if (input.Text.Trim() != "")
                        {
                            // The year text is stored exactly as typed; the step buttons later
                            // reparse it with int.Parse.
                            snh1 = input.Text.Trim();
                            thdeethlist();
                        }

                    });


                    builder.Show();
                }


            };
            // Steps the period one unit back by kind: a day, a month or a year.
            nextdate.Click += delegate
            {
                if (tsneefbyanat == 0)
                {
                    dconfert1 = dconfert1.AddDays(-1);
                }
                if (tsneefbyanat == 1)
                {
                    monthmove = int.Parse(shhr1);
                    // Month 1 wraps: monthmove is set to 13 so the decrement below gives 12, and
                    // snh1 drops by one. From month 5 the result is simply 4.
                    if (monthmove == 1)
                    {
                        monthmove = 13;
                        yearmove = int.Parse(snh1);
                        yearmove = yearmove - 1;
                        snh1 = yearmove.ToString();
                    }
                    monthmove = monthmove - 1;
                    shhr1 = monthmove.ToString();
                }
                if (tsneefbyanat == 2)
                {
                    yearmove = int.Parse(snh1);

                    yearmove = yearmove - 1;
                    snh1 = yearmove.ToString();
                }
                thdeethlist();
                Toast.MakeText(this, this.Resources.GetString(Resource.String.forwarddate) + "  " + this.Title, ToastLength.Long).Show();

            };
            // Steps the period one unit forward; it mirrors the back button.
            forwarddate.Click += delegate
            {
                if (tsneefbyanat == 0)
                {
                    dconfert1 = dconfert1.AddDays(1);
                }
                if (tsneefbyanat == 1)
                {

                    monthmove = int.Parse(shhr1);
                    // Month 12 wraps to 0 so the increment below gives 1, and snh1 goes up by one.
                    if (monthmove == 12)
                    {
                        monthmove = 0;
                        yearmove = int.Parse(snh1);
                        yearmove = yearmove + 1;
                        snh1 = yearmove.ToString();
                    }
                    monthmove = monthmove + 1;
                    shhr1 = monthmove.ToString();
                }
                if (tsneefbyanat == 2)
                {
                    yearmove = int.Parse(snh1);

                    yearmove = yearmove + 1;
                    snh1 = yearmove.ToString();
                }
                thdeethlist();
                Toast.MakeText(this, this.Resources.GetString(Resource.String.nextdate) + "  " + this.Title, ToastLength.Long).Show();

            };

            // Asks for a name. When the name is not blank, it passes the trimmed text to
            // sq.Insert1 and rebuilds the list so the new row and its codefile entry appear
            // together.
            backbutton.Click +=
           delegate
           {
               EditText input = new EditText(this);
               AlertDialog.Builder builder = new AlertDialog.Builder(this);
               builder.SetTitle(Resource.String.Enterfilename);
               builder.SetIcon(Resource.Drawable.schedule);
               builder.SetView(input);

               builder.SetPositiveButton(Resources.GetString(Resource.String.done), (o, e) =>
               {
                   if (input.Text.Trim() != "")
                   {
                       sq.Insert1(input.Text.Trim(), "");
                       ShowInterstitial2();
                       ShowInterstitial4();
                       thdeethlist();

                   }

               });


               builder.Show();






           };
            // scanslahyh contains no await, so it returns a finished task and exporttotxt runs to
            // its end before this handler checks slhetfile. The file is therefore already written,
            // or the error toast already shown.
            dataview.Click +=
           delegate
           {
               ShowInterstitial3();
               ShowInterstitial4();
               exporttotxt();
               // Without storage access there is no file to share. The permission prompt raised by
               // scanslahyh lets a later tap succeed.
               if (slhetfile == false)
               {

                   return;
               }

               try
               {
                   // The file shared is the one at pathfilename, named from the time the export
                   // ran.
                   ShareFileRequest shareFileRequest = new ShareFileRequest
                   {
                       Title = this.Title,
                       File = new ShareFile(pathfilename)
                   };

                   // The share request is started but not awaited, so this catch only sees
                   // exceptions thrown before the call returns.
                   Share.RequestAsync(shareFileRequest);
               }
               catch { }


           };

        }
        /// <summary>
        /// Builds a new full-page ad for its own ad unit and shows it from the AdLoaded handler,
        /// and only when IsLoaded reports true. The three methods below follow the same pattern
        /// with other units.
        /// </summary>
        void ShowInterstitial1()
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
        /// <summary>
        /// Same pattern as ShowInterstitial1 with a different ad unit.
        /// </summary>
        void ShowInterstitial2()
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
        void ShowInterstitial3()
        {

            InterstitialAd FinalInterstitialAd = AdWrapper.ConstructFullPageAdd(this, "ca-app-pub-0000000000000000/0000000003");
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
        void ShowInterstitial4()
        {

            InterstitialAd FinalInterstitialAd = AdWrapper.ConstructFullPageAdd(this, "ca-app-pub-0000000000000000/0000000004");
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
        /// <summary>
        /// Reloads the banner and rebuilds the list each time the activity returns to the front, so
        /// totals are read afresh from the database after another screen has been used.
        /// </summary>
        protected override void OnResume()
        {


            AdView mAdView3 = FindViewById<AdView>(Resource.Id.adfileshsabatview);
            AdRequest adRequest = new AdRequest.Builder().Build();
            mAdView3.LoadAd(adRequest);
            thdeethlist();
            base.OnResume();
        }

        /// <summary>
        /// Long press offers delete or rename for the pressed row. e.Position indexes codefile and
        /// textfile, which match the rows because the same thdeethlist call filled them.
        /// </summary>
        void ListV1_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {


            AlertDialog.Builder alertb = new AlertDialog.Builder(this);
            alertb.SetTitle(Resource.String.isarh);
            alertb.SetIcon(Resource.Drawable.delete);
            alertb.SetMessage(Resource.String.sureofdeletfile);
            // Delete needs a second confirmation. Only that dialog's yes button calls sq.delete1
            // with the row's account id and rebuilds the list, so the arrays again match the rows.
            alertb.SetPositiveButton(Resource.String.yes, delegate
            {
                AlertDialog.Builder alertb2 = new AlertDialog.Builder(this);
                alertb2.SetTitle(Resource.String.isarh);
                alertb2.SetIcon(Resource.Drawable.delete);
                alertb2.SetMessage(Resource.String.filedeleteafteryourdetails);
                alertb2.SetPositiveButton(Resource.String.yes, (obj, ev) =>
                {
                    sq.delete1(codefile[e.Position]);
                   
                    thdeethlist();
                    ShowInterstitial1();
                    ShowInterstitial4();
                });

                alertb2.SetNegativeButton(Resource.String.no, (obj, ev) =>
                {
                    ShowInterstitial2();
                    ShowInterstitial4();
                });

                alertb2.Show();
            }
            );
            // The negative button opens a rename dialog prefilled with the current name. A blank
            // entry is ignored; otherwise sq.update1 gets the id and trimmed text and the list is
            // rebuilt.
            alertb.SetNegativeButton(Resource.String.update, (o, e1) =>
            {


                EditText input = new EditText(this);
                AlertDialog.Builder builder = new AlertDialog.Builder(this);
                builder.SetTitle(Resource.String.Enterfilename);
                builder.SetIcon(Resource.Drawable.schedule);
                builder.SetView(input);
                input.Text = textfile[e.Position];
                builder.SetPositiveButton(Resources.GetString(Resource.String.done), (o2, e2) =>
                {
                    if (input.Text.Trim() != "")
                    {
                        sq.update1(codefile[e.Position], input.Text.Trim());
                        thdeethlist();

                    }

                });
                ShowInterstitial3();
                ShowInterstitial4();
                builder.Show();
            }
            );

            alertb.Show();


        }
        /// <summary>
        /// Opens kashfhsabfile for the tapped account and passes the whole period state so it can
        /// apply the same filter. dconfert1 is sent as text formatted in the current culture.
        /// </summary>
        void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {

            Intent intent = new Intent(this, typeof(kashfhsabfile));
            intent.PutExtra("codefile", codefile[e.Position]);
            intent.PutExtra("textfile", textfile[e.Position]);
            intent.PutExtra("tsneefbyanat", tsneefbyanat);
            intent.PutExtra("yom1", yom1);
            intent.PutExtra("shhr1", shhr1);
            intent.PutExtra("snh1", snh1);
            intent.PutExtra("dconfert1", dconfert1.ToString());
            StartActivity(intent);

        }

        /// <summary>
        /// Turns each TableItem into a row of the olashfile layout; item ids are simply positions.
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

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                var item = items[position];
                // A recycled view is reused and every field is set again, so no text from an
                // earlier row stays visible.
                View view = convertView;
                if (view == null)
                {

                    view = context.LayoutInflater.Inflate(Resource.Layout.olashfile, null);
                }
                view.FindViewById<TextView>(Resource.Id.text1).Text = item.alasem;
                view.FindViewById<TextView>(Resource.Id.text2).Text = item.alraseed;
                view.FindViewById<TextView>(Resource.Id.text3).Text = item.alhalh;

                view.FindViewById<ImageView>(Resource.Id.imageView1).SetImageResource(item.ImageResourceId);
                // The two branches cover the values 0 and 1, the only ones thdeethlist produces,
                // so a recycled row always gets its text colour set anew.
                if (item.color1 == 0)
                {
                    view.FindViewById<TextView>(Resource.Id.text2).SetTextColor(Color.Red);
                }
                if (item.color1 == 1)
                {
                    view.FindViewById<TextView>(Resource.Id.text2).SetTextColor(Color.Teal);
                }

                return view;
            }

        }
        /// <summary>
        /// One list row: alasem goes to text1, alraseed to text2 and alhalh to text3, next to the
        /// image and the colour code.
        /// </summary>
        public class TableItem
        {
            public string alasem;
            public string alraseed;
            public string alhalh;
            public int ImageResourceId;
            public int color1;
            public TableItem(string alasem, string alraseed, string alhalh, int ImageResourceId, int color1)
            {
                this.alasem = alasem;
                this.alraseed = alraseed;
                this.alhalh = alhalh;
                this.ImageResourceId = ImageResourceId;
                this.color1 = color1;
            }
        }
        /// <summary>
        /// Rebuilds the whole list from the database. For each account it sums the mony of the
        /// matching Datahsab rows into su, adds su to sum for the header, and records the id and
        /// name at the same index in codefile and textfile. Every handler that changes accounts or
        /// the period calls this afterwards.
        /// </summary>
        void thdeethlist()
        {
            decimal su;
            su = 0;
            decimal sum;
            sum = 0;
            int image1 = 0;
            string alhalh = "";
            // The outer connection reads every account. The using declaration disposes it even
            // when the list is empty and Close is never reached.
            using var db = new SQLiteConnection(dbPath, true);
            var listd = db.Query<SqliteDB.Filehsab>("SELECT * FROM Filehsab");


            tableItems = new List<TableItem>();
            i = 0;
            // The arrays are sized to the account count, so their indexes line up with list
            // positions 0 to Count-1.
            codefile = new int[listd.Count];
            textfile = new string[listd.Count];


            // With no accounts the header text is emptied, and the adapter is given an empty list.
            tV1.Text = "";
            if (listd.Count > 0)
            {

                foreach (var a in listd)
                {
                    // Only the branch for the current kind runs, each on a fresh connection closed
                    // after its loop. anoan is rebuilt for every account with the same result.
                    if (tsneefbyanat == 0)
                    {
                        anoan = this.Resources.GetString(Resource.String.chosendate)+" "+dconfert1.ToShortDateString();
                        var db1 = new SQLiteConnection(dbPath, true);
                        // Amounts are included only when txtdate equals dconfert1 as it is passed
                        // to the query.
                        var list1 = db1.Query<SqliteDB.Datahsab>("SELECT * FROM Datahsab WHERE Idfile=? and txtdate=?", a.Idfile, dconfert1);
                        foreach (var b in list1)
                        {
                            su = su + b.mony;
                        }
                        db1.Close();
                    }
                    if (tsneefbyanat == 1)
                    {
                        anoan = this.Resources.GetString(Resource.String.chosenmonth) + " " + shhr1+"-"+snh1;
                        var db1 = new SQLiteConnection(dbPath, true);
                        // shhr1 and snh1 go in as strings, exactly as they are held in the fields.
                        var list1 = db1.Query<SqliteDB.Datahsab>("SELECT * FROM Datahsab WHERE Idfile=? and shhr=? and snh=?", a.Idfile, shhr1,snh1);
                        foreach (var b in list1)
                        {
                            su = su + b.mony;
                        }
                        db1.Close();
                    }
                    if (tsneefbyanat == 2)
                    {
                        anoan = this.Resources.GetString(Resource.String.chosenyear) + " " + snh1;
                        var db1 = new SQLiteConnection(dbPath, true);
                        var list1 = db1.Query<SqliteDB.Datahsab>("SELECT * FROM Datahsab WHERE Idfile=? and snh=?", a.Idfile, snh1);
                        foreach (var b in list1)
                        {
                            su = su + b.mony;
                        }
                        db1.Close();
                    }
                    if (tsneefbyanat == 3)
                    {
                        anoan = this.Resources.GetString(Resource.String.todateall);
                        var db1 = new SQLiteConnection(dbPath, true);
                        var list1 = db1.Query<SqliteDB.Datahsab>("SELECT * FROM Datahsab WHERE Idfile=?", a.Idfile);
                        foreach (var b in list1)
                        {
                            su = su + b.mony;
                        }
                        db1.Close();
                    }
                    // When su is positive, color1 is 0 and the adapter paints the balance red;
                    // when it is negative or zero, color1 is 1 and the balance is teal.
                    int color1 = 0;
                    // Example: amounts 100 and -30 give su 70, which selects the green image and
                    // the positive label.
                    if (su > 0)
                    {
                        image1 = Resource.Drawable.green;
                        alhalh = this.Resources.GetString(Resource.String.positive);
                        color1 = 0;

                    }
                    if (su < 0)
                    {
                        image1 = Resource.Drawable.red;
                        alhalh = this.Resources.GetString(Resource.String.negative);
                        color1 = 1;
                    }
                    // A zero total gets the grey image and a dash as its label.
                    if (su == 0)
                    {
                        image1 = Resource.Drawable.grey;
                        alhalh = "-";
                        color1 = 1;
                    }
                    // The row title is the id and name joined by a dash, such as 7-Home. The
                    // balance is su formatted in the current culture.
                    tableItems.Add(new TableItem(a.Idfile.ToString() + "-" + a.textfile, su.ToString(), alhalh, image1, color1));
                    sum = sum + su;
                    // su is reset before the next account so one account's amounts never carry
                    // into the next.
                    su = 0;
                    codefile[i] = a.Idfile;
                    textfile[i] = a.textfile;
                    i = i + 1;
                }
                
                db.Close();
                // The header shows the caption and the total over all accounts; for example,
                // account totals 70 and -20 give 50.
                tV1.Text = anoan + "  " + sum.ToString();
                sum = 0;


            }
            // The adapter is replaced even when the list is empty, which clears any old rows.
            listV1.Adapter = new HomeScreenAdapter(this, tableItems);
        }
        /// <summary>
        /// Writes the same per-account sums as the list into a new text file: only accounts whose
        /// sum is not zero, then the total and the export time. It returns early with a toast when
        /// storage access has not yet been granted.
        /// </summary>
        public async void exporttotxt()
        {
            await scanslahyh();

            if (slhetfile == false)
            {
                Toast.MakeText(this, Resources.GetString(Resource.String.errorexport), ToastLength.Long).Show();
                return;
            }

            try
            {




                // The file goes into a folder named by the filenamereport string inside the shared
                // Download folder. CreateDirectory does nothing when the folder already exists.
                String newPath = System.IO.Path.Combine("/storage/emulated/0/Download/", Resources.GetString(Resource.String.filenamereport));

                if (!System.IO.File.Exists(newPath))
                {
                    Directory.CreateDirectory(newPath);
                }
                // The name comes from the time since midnight, so Days is always 0; at 14:05:09
                // the file is 0d14h5m9s.txt. Two exports within the same second get the same path,
                // and the later one replaces the earlier.
                TimeSpan ts = DateTime.Now - DateTime.Today;
                string nameti = string.Format(CultureInfo.CurrentCulture, "{0}d{1}h{2}m{3}s", ts.Days, ts.Hours, ts.Minutes, ts.Seconds);
                pathfilename = System.IO.Path.Combine(newPath, nameti + ".txt");
                using StreamWriter writer = new StreamWriter(pathfilename);

                decimal su;
                su = 0;
                decimal sum;
                sum = 0;
                using var db = new SQLiteConnection(dbPath, true);
                var listd = db.Query<SqliteDB.Filehsab>("SELECT * FROM Filehsab");

                // The rows that thdeethlist put on screen are left as they are, so a click after
                // an export still finds its account.
                if (listd.Count > 0)
                {
                    // The header line joins the export title and the caption from the last
                    // thdeethlist call, separated by a bar.
                    writer.WriteLine(Resources.GetString(Resource.String.allfileandparimeters) + "|" + anoan);
                    writer.WriteLine("ـــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــ");
                    foreach (var a in listd)
                    {


                        if (tsneefbyanat == 0)
                        {

                            var db1 = new SQLiteConnection(dbPath, true);
                            var list1 = db1.Query<SqliteDB.Datahsab>("SELECT * FROM Datahsab WHERE Idfile=? and txtdate=?", a.Idfile, dconfert1);
                            foreach (var b in list1)
                            {
                                su = su + b.mony;
                            }
                            db1.Close();
                        }
                        if (tsneefbyanat == 1)
                        {

                            var db1 = new SQLiteConnection(dbPath, true);
                            var list1 = db1.Query<SqliteDB.Datahsab>("SELECT * FROM Datahsab WHERE Idfile=? and shhr=? and snh=?", a.Idfile, shhr1, snh1);
                            foreach (var b in list1)
                            {
                                su = su + b.mony;
                            }
                            db1.Close();
                        }
                        if (tsneefbyanat == 2)
                        {

                            var db1 = new SQLiteConnection(dbPath, true);
                            var list1 = db1.Query<SqliteDB.Datahsab>("SELECT * FROM Datahsab WHERE Idfile=? and snh=?", a.Idfile, snh1);
                            foreach (var b in list1)
                            {
                                su = su + b.mony;
                            }
                            db1.Close();
                        }
                        if (tsneefbyanat == 3)
                        {

                            var db1 = new SQLiteConnection(dbPath, true);
                            var list1 = db1.Query<SqliteDB.Datahsab>("SELECT * FROM Datahsab WHERE Idfile=?", a.Idfile);
                            foreach (var b in list1)
                            {
                                su = su + b.mony;
                            }
                            db1.Close();
                        }
                        // Accounts whose sum is zero are left out of the file but add nothing to
                        // sum, so the written total matches the on-screen header for the same
                        // period.
                        if (su != 0)
                        {
                            writer.WriteLine(a.Idfile.ToString() + "     " + a.textfile + "        " + su.ToString());

                        }

                        if (su != 0)
                        {
                            writer.WriteLine("ـــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــ");
                        }


                        sum = sum + su;
                        su = 0;



                    }
                    // The total covers every account, including those not listed above.
                    writer.WriteLine(Resources.GetString(Resource.String.totaltd) + " " + sum.ToString());
                    writer.WriteLine("ـــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــ");
                    writer.WriteLine(Resources.GetString(Resource.String.export) + DateTime.Now.ToString());
                    // Closing here flushes the text before the handler shares the file. With no
                    // accounts nothing is written, and the file exists but stays empty.
                    writer.Close();
                    db.Close();

                    sum = 0;


                }










            }
            catch
            {
                Toast.MakeText(this, Resources.GetString(Resource.String.errorexport), ToastLength.Long).Show();


            }

        }
        /// <summary>
        /// Sets slhetfile when storage access is already available for this Android version.
        /// Otherwise it asks for access and returns with slhetfile still false; the answer arrives
        /// later in OnRequestPermissionsResult.
        /// </summary>
        private async Task scanslahyh()
        {
            // Before Android 6.0, permissions are granted at install, so no check is made.
            if (Build.VERSION.SdkInt < BuildVersionCodes.M)
            {

                slhetfile = true;
                return;
            }

            // Up to API 32 the write-storage permission is checked; from API 33, ReadMediaImages
            // is the one checked and requested.
            if (Build.VERSION.SdkInt <= BuildVersionCodes.SV2 && ContextCompat.CheckSelfPermission(this, Manifest.Permission.WriteExternalStorage) == Permission.Granted)
            {
                slhetfile = true;
                return;

            }
            if (Build.VERSION.SdkInt > BuildVersionCodes.SV2 && ContextCompat.CheckSelfPermission(this, Manifest.Permission.ReadMediaImages) == Permission.Granted)
            {

                slhetfile = true;
                return;
            }
            try
            {
                if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.ReadMediaImages) != Permission.Granted)
                {
                    if (Build.VERSION.SdkInt > BuildVersionCodes.SV2)
                    {
                        // Request code 101 is the one OnRequestPermissionsResult looks for.
                        ActivityCompat.RequestPermissions(Xamarin.Essentials.Platform.CurrentActivity, new string[] { Manifest.Permission.ReadMediaImages }, 101);
                    }
                    else
                    {
                        ActivityCompat.RequestPermissions(Xamarin.Essentials.Platform.CurrentActivity, new string[] { Manifest.Permission.WriteExternalStorage }, 101);
                    }

                }
            }
            catch { }





        }
        /// <summary>
        /// A request 101 that is cancelled or denied returns at once, leaving slhetfile false and
        /// skipping base. A grant forwards the result to Xamarin.Essentials and sets slhetfile so
        /// the next export tap goes ahead.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {

            if (requestCode == 101)
            {

                if (grantResults.Length == 0 || grantResults[0] != Permission.Granted)
                {

                    return;
                }
            }

            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            slhetfile = true;
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

    }

}
