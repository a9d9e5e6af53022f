/*
 * Shows the money entries of one record, or of the Datadkl table, from a local SQLite file,
 * filtered by a mode read from the intent. It totals the income, the outgoings and the balance,
 * and lets the user search, delete, edit, add, export and share entries. The refresh methods
 * rebuild tableItems and a set of parallel arrays in the same row order. The long-press handler
 * later indexes those arrays by list position, so a refresh must follow every change. The export
 * click depends on slhetfile, which the permission check sets before the text file is written and
 * shared.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Ads;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using SQLite;
using Xamarin.Essentials;

namespace Private_Secretary
{
    [Activity(Theme = "@style/AppTheme")]
    public class kashfhsabfile : AppCompatActivity
    {
        /// <summary>
        /// Rows on screen. Each refresh creates a new list and hands it to a new HomeScreenAdapter.
        /// </summary>
        List<TableItem> tableItems;
        TextView tV1;
        /// <summary>
        /// Export is allowed only when this is true. It is set by scanslahyh or by a permission
        /// grant, and no code in this class sets it back to false, so after one grant later exports
        /// go straight to writing.
        /// </summary>
        bool slhetfile;
        /// <summary>
        /// While true, both refresh methods and both exports run the LIKE query on bian with nsfind
        /// instead of the full query. The search dialog sets and clears it.
        /// </summary>
        bool findd;
        /// <summary>
        /// Date for mode 0. A row matches only when its txtdate equals this value exactly, time of
        /// day included.
        /// </summary>
        DateTime dconfert1;
        string dconfert0;
        int[] code;
        /// <summary>
        /// Together with codenoakeed, monyy, biann, datee1 and pathpic, this array is sized to
        /// every row the query returned and filled at index i in the same order as tableItems. A
        /// list position therefore picks the same row in each array, and slots past i stay 0 or
        /// null when the mode filter skips rows.
        /// </summary>
        int[] codekeed;
        int[] noakeed;
        /// <summary>
        /// 2 for a negative amount, otherwise 1. It is passed as "noakeed" when an entry is opened
        /// for editing.
        /// </summary>
        int[] codenoakeed;
        int[] idsnd;
        string[] pathpic;
        string[] biann;
        string[] monyy;
        string[] datee1;
        /// <summary>
        /// Next free slot in the parallel arrays. Each refresh resets it to 0, and it moves on only
        /// when a row is added to tableItems.
        /// </summary>
        int i;
        ListView listV1;
        TextView txtv4;
        TextView txtv5;
        TextView txtv6;
        TextView txtv7;
        int codefile;
        /// <summary>
        /// Selects what is listed: 0 one date, 1 a month of a year, 2 a year, 3 every entry of the
        /// record, 4 the Datadkl table. Values above 4 run neither refresh.
        /// </summary>
        int tsneefbyanat;
        string nsfind = "";
        /// <summary>
        /// Header text, set inside the refresh loops. It goes to tV1 and to the first line of an
        /// export, and it keeps its old value when the query returns no rows.
        /// </summary>
        string anoan = "";
        string yom1 = "";
        string shhr1 = "";
        string snh1 = "";
        /// <summary>
        /// Path of the latest export. The share step in the export click reads it.
        /// </summary>
        string pathfilename = "";
        SqliteDB sq = new SqliteDB();
        /// <summary>
        /// codefile followed by the record text. For example, 7 and "Home" give "7Home". It is
        /// shown in txtv4 and used as the start of the export file name.
        /// </summary>
        string txtfiletxtcode = "";
        string texefile = "";
        string dbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal),"msaryfy.db3");
        /// <summary>
        /// Marker files, one per language. OnCreate checks which of them exist to choose the UI
        /// locale.
        /// </summary>
        string en = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "en.txt");
        string fr = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "fr.txt");
        string ar = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "ar.txt");
        string de = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "de.txt");
        string ur = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "ur.txt");
        string hi = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "hi.txt");

        /// <summary>
        /// The locale has to be changed before base.OnCreate and SetContentView, so that the layout
        /// and strings are loaded in the chosen language.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                string strlang = "";
                // These checks have no else, so the last existing file wins. With both en.txt and
                // ar.txt present the language becomes "ar". Any exception is swallowed and the
                // device locale stays.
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
                    // The region is fixed to "GB" whatever language is chosen.
                    Java.Util.Locale.Default = new Java.Util.Locale(strlang, "GB");
                    Resources.Configuration.Locale = Java.Util.Locale.Default;
                    Resources.UpdateConfiguration(Resources.Configuration, Resources.DisplayMetrics);
                }
            }
            catch { }

            base.OnCreate(savedInstanceState);

            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            SetContentView(Resource.Layout.kashfhsabfile);

            // Missing int extras fall back to 0, so an intent without "tsneefbyanat" opens in mode
            // 0.
            codefile = Intent.GetIntExtra("codefile", 0);
            tsneefbyanat = Intent.GetIntExtra("tsneefbyanat", 0);

            texefile = Intent.GetStringExtra("textfile");
            yom1 = Intent.GetStringExtra("yom1");
            shhr1 = Intent.GetStringExtra("shhr1");
            snh1 = Intent.GetStringExtra("snh1");

            if (tsneefbyanat < 4)
            {
                // Modes 0 to 3 need the date text. DateTime.Parse throws if the extra is missing
                // or isn't a date in the current culture, and nothing here catches that.
                dconfert0 = Intent.GetStringExtra("dconfert1");
                dconfert1 = DateTime.Parse(dconfert0);
            }

            ImageButton add_img_hsab = FindViewById<ImageButton>(Resource.Id.add_img_hsab);
            ImageButton img_txtfile = FindViewById<ImageButton>(Resource.Id.img_txtfile);
            ImageButton seargfile = FindViewById<ImageButton>(Resource.Id.seargfile);

            txtv4 = FindViewById<TextView>(Resource.Id.txtv4);
            txtv5 = FindViewById<TextView>(Resource.Id.txtv5);
            txtv6 = FindViewById<TextView>(Resource.Id.txtv6);
            txtv7 = FindViewById<TextView>(Resource.Id.txtv7);

            listV1 = FindViewById<ListView>(Resource.Id.listView1);
            tV1 = FindViewById<TextView>(Resource.Id.TextT);

            // The "textfile" extra is expected. Without it texefile is null and the ToString call
            // throws.
            txtfiletxtcode = codefile.ToString() + texefile.ToString();
            // Mode 4 reads the Datadkl table, and lower modes read the record's Datahsab rows.
            // OnResume, the search dialog and the delete action repeat this same choice.
            if (tsneefbyanat == 4)
            {
                thdeethlistdkl();
            }
            if (tsneefbyanat < 4)
            {
                thdeethlist();
            }

            listV1.ItemLongClick += ListV1_ItemLongClick;

            // In mode 4 addmony gets noakeed 2 and the mode. Otherwise it gets noakeed 1 and no
            // mode. The new entry shows up through the refresh in OnResume when the user returns.
            add_img_hsab.Click += delegate
            {
                ShowInterstitial1();
                ShowInterstitial4();
                if (tsneefbyanat == 4)
                {
                    Intent addmony = new Intent(this, typeof(addmony));
                    addmony.PutExtra("noakeed", 2);
                    addmony.PutExtra("Idfile", codefile);
                    addmony.PutExtra("texefile", texefile);
                    addmony.PutExtra("tsneefbyanat", tsneefbyanat);
                    StartActivity(addmony);
                }
                else
                {
                    Intent addmony = new Intent(this, typeof(addmony));
                    addmony.PutExtra("noakeed", 1);
                    addmony.PutExtra("Idfile", codefile);
                    addmony.PutExtra("texefile", texefile);
                    StartActivity(addmony);
                }
            };


            // The export methods are async void and aren't awaited. scanslahyh contains no await,
            // though, so the whole export runs before slhetfile is checked below. If permission
            // was only just requested, slhetfile is still false, nothing is shared, and the user
            // must tap again after granting.
            img_txtfile.Click += delegate
            {
                ShowInterstitial2();
                ShowInterstitial4();
                if (tsneefbyanat == 4)
                {
                    exporttotxtdkl();
                }
                if (tsneefbyanat < 4)
                {
                    exporttotxt();
                }

                if (slhetfile == true)
                {
                    try
                    {
                        ShareFileRequest request = new ShareFileRequest();
                        request.Title = Title;
                        request.File = new ShareFile(pathfilename);
                        // RequestAsync isn't awaited. The catch covers only exceptions thrown
                        // before the task is returned.
                        Share.RequestAsync(request);
                    }
                    catch { }
                }
            };

            seargfile.Click += delegate
            {
                EditText editText = new EditText(this);
                Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
                alert.SetTitle(Resource.String.bhth);
                alert.SetIcon(Resource.Drawable.logohg);
                alert.SetView(editText);
                // Non-empty trimmed text switches the filter on with that text. Empty text, like
                // Cancel, switches it off. The list is rebuilt in every case.
                alert.SetPositiveButton(Resource.String.btn_ok, (senderAlert, args) =>
                {
                    if (editText.Text.Trim() != "")
                    {
                        findd = true;
                        // The query wraps this text in % on both sides. A % or _ typed by the user
                        // still works as a LIKE wildcard.
                        nsfind = editText.Text.Trim();
                        if (tsneefbyanat == 4)
                        {
                            thdeethlistdkl();
                        }
                        if (tsneefbyanat < 4)
                        {
                            thdeethlist();
                        }
                    }
                    if (editText.Text.Trim() == "")
                    {
                        findd = false;
                        if (tsneefbyanat == 4)
                        {
                            thdeethlistdkl();
                        }
                        if (tsneefbyanat < 4)
                        {
                            thdeethlist();
                        }
                    }
                });
                alert.SetNeutralButton(Resource.String.btn_cancel, (senderAlert, args) =>
                {
                    findd = false;
                    if (tsneefbyanat == 4)
                    {
                        thdeethlistdkl();
                    }
                    if (tsneefbyanat < 4)
                    {
                        thdeethlist();
                    }
                });
                alert.Show();
                ShowInterstitial3();
                ShowInterstitial4();
            };
        }




        /// <summary>
        /// A new interstitial is built on every call. It is shown only when the listener's AdLoaded
        /// fires and IsLoaded is true, so if no ad loads nothing appears. The four ShowInterstitial
        /// methods differ only in the ad unit id.
        /// </summary>
        private void ShowInterstitial1()
        {
            var FinalInterstitialAd = AdWrapper.ConstructFullPageAdd(this, "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_AD_UNIT_1");
            adlistener ad = new adlistener();
            ad.AdLoaded += delegate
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
            var FinalInterstitialAd = AdWrapper.ConstructFullPageAdd(this, "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_AD_UNIT_2");
            adlistener ad = new adlistener();
            ad.AdLoaded += delegate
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
            var FinalInterstitialAd = AdWrapper.ConstructFullPageAdd(this, "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_AD_UNIT_3");
            adlistener ad = new adlistener();
            ad.AdLoaded += delegate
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
        /// Called together with one of the other three in every button and dialog handler, so one
        /// tap can request two ads.
        /// </summary>
        private void ShowInterstitial4()
        {
            var FinalInterstitialAd = AdWrapper.ConstructFullPageAdd(this, "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_AD_UNIT_4");
            adlistener ad = new adlistener();
            ad.AdLoaded += delegate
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
        /// The banner is reloaded and the list rebuilt on each resume, so entries added or edited
        /// in addmony appear on return. On first start this follows the build done in OnCreate.
        /// </summary>
        protected override void OnResume()
        {
            AdView mAdView = FindViewById<AdView>(Resource.Id.adView);
            AdRequest adRequest = new AdRequest.Builder().Build();
            mAdView.LoadAd(adRequest);
            if (tsneefbyanat == 4)
            {
                thdeethlistdkl();
            }
            if (tsneefbyanat < 4)
            {
                thdeethlist();
            }
            base.OnResume();
        }

        /// <summary>
        /// e.Position indexes the parallel arrays filled by the latest refresh, which follow the
        /// adapter's row order.
        /// </summary>
        void ListV1_ItemLongClick(object sender, Android.Widget.AdapterView.ItemLongClickEventArgs e)
        {

            Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
            alert.SetTitle(Resource.String.delete);
            alert.SetIcon(Resource.Drawable.max);
            alert.SetMessage(Resource.String.dccde);
            alert.SetPositiveButton(Resource.String.delete, (senderAlert, args) =>
           {
               // Deletes by the row Id kept in codekeed. Mode 4 uses deletedkl and the other modes
               // use delete2. The rebuild afterwards keeps list positions and arrays in step.
               if (tsneefbyanat == 4)
               {
                   sq.deletedkl(codekeed[e.Position]);
                   thdeethlistdkl();

               }
               if (tsneefbyanat < 4)
               {
                   sq.delete2(codekeed[e.Position]);
                   thdeethlist();

               }
               ShowInterstitial1();
               ShowInterstitial4();
           });
            // Opens addmony with the row's Id, amount text, description, date text and image path.
            // tadeel is 1 here and is never sent by the add button.
            alert.SetNeutralButton(Resource.String.btn_update, (senderAlert, args) =>
           {
               Intent addmony = new Intent(this, typeof(addmony));
               addmony.PutExtra("noakeed", codenoakeed[e.Position]);
               addmony.PutExtra("Idfile", codefile);
               addmony.PutExtra("codekeed", codekeed[e.Position]);
               addmony.PutExtra("texefile", texefile);
               addmony.PutExtra("monyy", monyy[e.Position]);
               addmony.PutExtra("bian", biann[e.Position]);
               addmony.PutExtra("datee", datee1[e.Position]);
               addmony.PutExtra("pathpic", pathpic[e.Position]);
               addmony.PutExtra("tsneefbyanat", tsneefbyanat);
               addmony.PutExtra("tadeel", 1);
               StartActivity(addmony);
           });
            alert.SetNegativeButton(Resource.String.btn_cancel, (senderAlert, args) =>
           {
               ShowInterstitial2();
               ShowInterstitial4();
           });
            alert.Show();



        }


        /// <summary>
        /// Reads the record's Datahsab rows and keeps those that fit the mode, adding each kept row
        /// to tableItems and the parallel arrays. For each row, monyd, monyn and monyall are set
        /// only inside the matching branch, then added to the totals and cleared, so a skipped row
        /// adds 0. For example, kept amounts 50, -20 and 0 give a balance of 30, income 50 and
        /// outgoings -20.
        /// </summary>
        private void thdeethlist()
        {
            decimal monyall = 0;
            decimal monyd = 0;
            decimal monyn = 0;
            decimal monyth = 0;
            decimal monydall = 0;
            decimal monynall = 0;

            int image1 = 0;
            SQLiteConnection db = new SQLiteConnection(dbPath);
            // Sorted by date. The search query below has no ORDER BY, so search results aren't
            // sorted by date.
            var table = db.Query<SqliteDB.Datahsab>("SELECT * FROM Datahsab  WHERE Idfile=? ORDER BY txtdate ASC", codefile);
            if (findd == true)
            {
                table = db.Query<SqliteDB.Datahsab>("SELECT * FROM Datahsab  WHERE Idfile=? and bian like ?", codefile, "%" + nsfind + "%");
            }

            tableItems = new List<TableItem>();
            i = 0;
            // Sized to every returned row, not only the ones the mode keeps.
            code = new int[table.Count];
            codenoakeed = new int[table.Count];

            monyy = new string[table.Count];
            biann = new string[table.Count];
            datee1 = new string[table.Count];

            codekeed = new int[table.Count];
            idsnd = new int[table.Count];

            noakeed = new int[table.Count];
            pathpic = new string[table.Count];
            int selfcolor = 0;
            // With no rows the balance, income and outgoing texts are cleared. The header and the
            // balance colour keep whatever the previous refresh set.
            if (table.Count <= 0)
            {
                txtv5.Text = txtv6.Text = txtv7.Text = "";
            }
            if (table.Count > 0)
            {
                foreach (var item in table)
                {
                    if (tsneefbyanat == 0)
                    {
                        if (item.txtdate == dconfert1)
                        {
                            // A positive amount gets the arbah icon and colour 0, which the
                            // adapter shows in red. A negative amount gets arkhsar and a zero
                            // amount gets arsafr, both with colour 1, shown in teal.
                            if (item.mony > 0)
                            {
                                image1 = Resource.Drawable.arbah;
                                selfcolor = 0;
                            }
                            if (item.mony < 0)
                            {
                                image1 = Resource.Drawable.arkhsar;
                                selfcolor = 1;
                            }
                            if (item.mony == 0)
                            {
                                image1 = Resource.Drawable.arsafr;
                                selfcolor = 1;
                            }
                            // Arguments: row Id, description, amount text, short date, colour
                            // flag, icon.
                            tableItems.Add(new TableItem(item.Id.ToString(), item.bian, item.mony.ToString(), item.txtdate.ToShortDateString(), selfcolor, image1));
                            if (item.mony > 0)
                            {
                                monyd = item.mony;
                            }
                            if (item.mony < 0)
                            {
                                monyn = item.mony;
                            }
                            monyall = item.mony;
                            code[i] = item.Idfile;
                            monyy[i] = monyall.ToString();
                            biann[i] = item.bian;
                            codekeed[i] = item.Id;
                            codenoakeed[i] = item.mony < 0 ? 2 : 1;
                            pathpic[i] = item.pathimage;
                            datee1[i] = item.txtdate.ToString();
                            i = i + 1;
                        }
                        // Set for every returned row, matching or not, so the header changes
                        // whenever the query returned anything.
                        anoan = Resources.GetString(Resource.String.dconfery) + dconfert1.ToShortDateString();

                    }
                    if (tsneefbyanat == 1)
                    {
                        // Plain text comparison of the stored month and year with the extras. Both
                        // sides are evaluated because & is used.
                        if (item.shhr == shhr1 & item.snh == snh1)
                        {
                            if (item.mony > 0)
                            {
                                image1 = Resource.Drawable.arbah;
                                selfcolor = 0;
                            }
                            if (item.mony < 0)
                            {
                                image1 = Resource.Drawable.arkhsar;
                                selfcolor = 1;
                            }
                            if (item.mony == 0)
                            {
                                image1 = Resource.Drawable.arsafr;
                                selfcolor = 1;
                            }
                            tableItems.Add(new TableItem(item.Id.ToString(), item.bian, item.mony.ToString(), item.txtdate.ToShortDateString(), selfcolor, image1));
                            if (item.mony > 0)
                            {
                                monyd = item.mony;
                            }
                            if (item.mony < 0)
                            {
                                monyn = item.mony;
                            }
                            monyall = item.mony;
                            code[i] = item.Idfile;
                            monyy[i] = monyall.ToString();
                            biann[i] = item.bian;
                            codekeed[i] = item.Id;
                            codenoakeed[i] = item.mony < 0 ? 2 : 1;
                            pathpic[i] = item.pathimage;
                            datee1[i] = item.txtdate.ToString();
                            i = i + 1;
                        }
                        anoan = Resources.GetString(Resource.String.shrhza) + shhr1 + "-" + snh1;
                    }
                    if (tsneefbyanat == 2)
                    {
                        if (item.snh == snh1)
                        {
                            if (item.mony > 0)
                            {
                                image1 = Resource.Drawable.arbah;
                                selfcolor = 0;
                            }
                            if (item.mony < 0)
                            {
                                image1 = Resource.Drawable.arkhsar;
                                selfcolor = 1;
                            }
                            if (item.mony == 0)
                            {
                                image1 = Resource.Drawable.arsafr;
                                selfcolor = 1;
                            }
                            tableItems.Add(new TableItem(item.Id.ToString(), item.bian, item.mony.ToString(), item.txtdate.ToShortDateString(), selfcolor, image1));
                            if (item.mony > 0)
                            {
                                monyd = item.mony;
                            }
                            if (item.mony < 0)
                            {
                                monyn = item.mony;
                            }
                            monyall = item.mony;
                            code[i] = item.Idfile;
                            monyy[i] = monyall.ToString();
                            biann[i] = item.bian;
                            codekeed[i] = item.Id;
                            codenoakeed[i] = item.mony < 0 ? 2 : 1;
                            pathpic[i] = item.pathimage;
                            datee1[i] = item.txtdate.ToString();
                            i = i + 1;
                        }
                        anoan = Resources.GetString(Resource.String.snhza) + snh1;
                    }
                    // Mode 3 keeps every row of the record.
                    if (tsneefbyanat == 3)
                    {
                        if (item.mony > 0)
                        {
                            image1 = Resource.Drawable.arbah;
                            selfcolor = 0;
                        }
                        if (item.mony < 0)
                        {
                            image1 = Resource.Drawable.arkhsar;
                            selfcolor = 1;
                        }
                        if (item.mony == 0)
                        {
                            image1 = Resource.Drawable.arsafr;
                            selfcolor = 1;
                        }
                        anoan = Resources.GetString(Resource.String.altareekhkl);
                        tableItems.Add(new TableItem(item.Id.ToString(), item.bian, item.mony.ToString(), item.txtdate.ToShortDateString(), selfcolor, image1));
                        if (item.mony > 0)
                        {
                            monyd = item.mony;
                        }
                        if (item.mony < 0)
                        {
                            monyn = item.mony;
                        }
                        monyall = item.mony;
                        code[i] = item.Idfile;
                        monyy[i] = monyall.ToString();
                        biann[i] = item.bian;
                        codekeed[i] = item.Id;
                        codenoakeed[i] = item.mony < 0 ? 2 : 1;
                        pathpic[i] = item.pathimage;
                        datee1[i] = item.txtdate.ToString();
                        i = i + 1;
                    }
                    // The per-row values are added to the running totals and then cleared, so the
                    // next row starts from zero.
                    monydall = monydall + monyd;
                    monynall = monynall + monyn;
                    monyd = 0; monyn = 0;
                    monyth = monyth + monyall;
                    monyall = 0;
                }

                tV1.Text = anoan;
                txtv4.Text = txtfiletxtcode;
                txtv5.Text = monyth.ToString();
                txtv6.Text = monydall.ToString();
                txtv7.Text = monynall.ToString();
                // A positive balance is red and a negative one teal. A zero balance keeps whatever
                // colour the view already had.
                if (monyth > 0)
                {
                    txtv5.SetTextColor(Color.Red);
                }
                if (monyth < 0)
                {
                    txtv5.SetTextColor(Color.Teal);
                }
                monydall = 0; monynall = 0;
                monyth = 0;
            }
            db.Close();
            // A new adapter is set even when no rows came back, which empties the list.
            listV1.Adapter = new HomeScreenAdapter(this, tableItems);
        }

        /// <summary>
        /// Works like thdeethlist, but on the Datadkl table with no record or mode filter, only the
        /// optional search. Every returned row is listed, and both tV1 and txtv4 get the alaomadkl
        /// label.
        /// </summary>
        private void thdeethlistdkl()
        {

            decimal monyall = 0;
            decimal monyd = 0;
            decimal monyn = 0;
            decimal monyth = 0;
            decimal monydall = 0;
            decimal monynall = 0;

            int image1 = 0;
            SQLiteConnection db = new SQLiteConnection(dbPath);
            var table = db.Query<SqliteDB.Datadkl>("SELECT * FROM Datadkl  ORDER BY txtdate ASC");
            if (findd == true)
            {
                table = db.Query<SqliteDB.Datadkl>("SELECT * FROM Datadkl  WHERE bian like ?", "%" + nsfind + "%");
            }

            tableItems = new List<TableItem>();
            i = 0;
            code = new int[table.Count];
            codenoakeed = new int[table.Count];

            monyy = new string[table.Count];
            biann = new string[table.Count];
            datee1 = new string[table.Count];

            codekeed = new int[table.Count];
            idsnd = new int[table.Count];

            noakeed = new int[table.Count];
            pathpic = new string[table.Count];
            int selfcolor = 0;
            if (table.Count <= 0)
            {
                txtv5.Text = txtv6.Text = txtv7.Text = "";
            }
            if (table.Count > 0)
            {
                foreach (var item in table)
                {

                    if (item.mony > 0)
                    {
                        image1 = Resource.Drawable.arbah;
                        selfcolor = 0;
                    }
                    if (item.mony < 0)
                    {
                        image1 = Resource.Drawable.arkhsar;
                        selfcolor = 1;
                    }
                    if (item.mony == 0)
                    {
                        image1 = Resource.Drawable.arsafr;
                        selfcolor = 1;
                    }

                    tableItems.Add(new TableItem(item.Id.ToString(), item.bian, item.mony.ToString(), item.txtdate.ToShortDateString(), selfcolor, image1));
                    if (item.mony > 0)
                    {
                        monyd = item.mony;
                    }
                    if (item.mony < 0)
                    {
                        monyn = item.mony;
                    }
                    monyall = item.mony;
                    code[i] = item.Idfile;
                    monyy[i] = monyall.ToString();
                    biann[i] = item.bian;
                    codekeed[i] = item.Id;
                    codenoakeed[i] = item.mony < 0 ? 2 : 1;
                    pathpic[i] = item.pathimage;
                    datee1[i] = item.txtdate.ToString();
                    i = i + 1;
                    anoan = Resources.GetString(Resource.String.alaomadkl);


                    // The totals are added up in a different order from thdeethlist, but the sums
                    // come out the same.
                    monyth = monyth + monyall;
                    monyall = 0;
                    monydall = monydall + monyd;
                    monynall = monynall + monyn;
                    monyd = 0; monyn = 0;
                }

                tV1.Text = anoan;
                txtv4.Text = anoan;

                txtv5.Text = monyth.ToString();
                txtv6.Text = monydall.ToString();
                txtv7.Text = monynall.ToString();


                if (monyth > 0)
                {
                    txtv5.SetTextColor(Color.Red);
                }
                if (monyth < 0)
                {
                    txtv5.SetTextColor(Color.Teal);
                }
                monydall = 0; monynall = 0;
                monyth = 0;
            }
            db.Close();
            listV1.Adapter = new HomeScreenAdapter(this, tableItems);
        }


        /// <summary>
        /// Writes the rows of the current mode and search to a text file. It runs the same queries
        /// as thdeethlist, but the footer totals are read from the text views the latest refresh
        /// filled and aren't recomputed.
        /// </summary>
        public async void exporttotxt()
        {
            // get permission export
            await scanslahyh();
            if (slhetfile == false)
            {
                Toast.MakeText(this, Resources.GetString(Resource.String.fajw), ToastLength.Long).Show();
                return;
            }

            try
            {
                // The target folder is Download plus the localized alsfla name. File.Exists is
                // false for a directory, so CreateDirectory runs each time. It does nothing if the
                // folder already exists.
                string folderPath = System.IO.Path.Combine("/storage/emulated/0/Download/", Resources.GetString(Resource.String.alsfla));
                if (!System.IO.File.Exists(folderPath))
                {
                    System.IO.Directory.CreateDirectory(folderPath);
                }
                // Time since midnight. Days is normally 0 because the span is under a day: at
                // 14:05:09 the name part is "0d14h5m9s", giving "7Home0d14h5m9s.txt". Two exports
                // in the same second share a name, and the StreamWriter overwrites the earlier
                // file.
                TimeSpan starttime = DateTime.Now - DateTime.Today;
                string nameti = String.Format(CultureInfo.CurrentCulture, "{0}d{1}h{2}m{3}s", starttime.Days, starttime.Hours, starttime.Minutes, starttime.Seconds);
                pathfilename = System.IO.Path.Combine(folderPath, (txtfiletxtcode + nameti + ".txt"));
                // Create a file to write to.
                StreamWriter sw = new StreamWriter(pathfilename);
                // Header: the mode label, a bar, then the record text from txtv4.
                sw.WriteLine(anoan + "|" + txtv4.Text);
                sw.WriteLine("ــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــ");
                SQLiteConnection db = new SQLiteConnection(dbPath);
                var table = db.Query<SqliteDB.Datahsab>("SELECT * FROM Datahsab  WHERE Idfile=? ORDER BY txtdate ASC", codefile);
                if (findd == true)
                {
                    table = db.Query<SqliteDB.Datahsab>("SELECT * FROM Datahsab  WHERE Idfile=? and bian like ?", codefile, "%" + nsfind + "%");
                }
                if (table.Count > 0)
                {
                    foreach (var item in table)
                    {
                        // Mode 0 lines leave out the date, since every kept row has the same one.
                        if (tsneefbyanat == 0)
                        {
                            if (item.txtdate == dconfert1)
                            {

                                sw.WriteLine(item.bian + " " + item.mony.ToString());
                                sw.WriteLine("ــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــ");

                            }
                        }
                        if (tsneefbyanat == 1)
                        {
                            if (item.shhr == shhr1 & item.snh == snh1)
                            {

                                sw.WriteLine(item.bian + " " + item.mony.ToString() + " " + item.txtdate.ToShortDateString());
                                sw.WriteLine("ــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــ");

                            }
                        }
                        if (tsneefbyanat == 2)
                        {
                            if (item.snh == snh1)
                            {
                                sw.WriteLine(item.bian + " " + item.mony.ToString() + " " + item.txtdate.ToShortDateString());
                                sw.WriteLine("ــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــ");
                            }
                        }
                        if (tsneefbyanat == 3)
                        {
                            sw.WriteLine(item.bian + " " + item.mony.ToString() + " " + item.txtdate.ToShortDateString());
                            sw.WriteLine("ــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــ");

                        }
                    }
                    // The footer is written only when the query returned rows. Otherwise the file
                    // holds just the header and a separator.
                    sw.WriteLine(Resources.GetString(Resource.String.alvsy) + " " + txtv6.Text + "|" + Resources.GetString(Resource.String.aldfor) + " " + txtv7.Text);
                    sw.WriteLine(Resources.GetString(Resource.String.aalacda) + " " + txtv5.Text);
                    sw.WriteLine("ــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــ");
                    sw.WriteLine(Resources.GetString(Resource.String.tdkhalthjya) + System.DateTime.Now.ToString());

                }
                db.Close();
                sw.Close();

            }
            catch
            {
                // Any failure in the try, whether in the folder, the file or the query, shows the
                // same message as a refused permission.
                Toast.MakeText(this, Resources.GetString(Resource.String.fajw), ToastLength.Long).Show();
            }

        }


        /// <summary>
        /// The Datadkl version of exporttotxt. The header is the label alone, every row is written
        /// starting with its Id, and the footer totals again come from the text views.
        /// </summary>
        public async void exporttotxtdkl()
        {
            // get permission export
            await scanslahyh();
            if (slhetfile == false)
            {
                Toast.MakeText(this, Resources.GetString(Resource.String.fajw), ToastLength.Long).Show();
                return;
            }

            try
            {
                string folderPath = System.IO.Path.Combine("/storage/emulated/0/Download/", Resources.GetString(Resource.String.alsfla));
                if (!System.IO.File.Exists(folderPath))
                {
                    System.IO.Directory.CreateDirectory(folderPath);
                }
                TimeSpan starttime = DateTime.Now - DateTime.Today;
                string nameti = String.Format(CultureInfo.CurrentCulture, "{0}d{1}h{2}m{3}s", starttime.Days, starttime.Hours, starttime.Minutes, starttime.Seconds);
                pathfilename = System.IO.Path.Combine(folderPath, (txtfiletxtcode + nameti + ".txt"));
                // Create a file to write to.
                StreamWriter sw = new StreamWriter(pathfilename);
                sw.WriteLine(anoan);
                sw.WriteLine("ــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــ");
                SQLiteConnection db = new SQLiteConnection(dbPath);
                var table = db.Query<SqliteDB.Datadkl>("SELECT * FROM Datadkl  ORDER BY txtdate ASC");
                if (findd == true)
                {
                    table = db.Query<SqliteDB.Datadkl>("SELECT * FROM Datadkl  WHERE bian like ?", "%" + nsfind + "%");
                }
                if (table.Count > 0)
                {
                    foreach (var item in table)
                    {
                        sw.WriteLine(item.Id.ToString() + " " + item.bian + " " + item.mony.ToString() + " " + item.txtdate.ToShortDateString());
                        sw.WriteLine("ــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــ");
                    }
                    sw.WriteLine(Resources.GetString(Resource.String.alvsy) + " " + txtv6.Text + "|" + Resources.GetString(Resource.String.aldfor) + " " + txtv7.Text);
                    sw.WriteLine(Resources.GetString(Resource.String.aalacda) + " " + txtv5.Text);
                    sw.WriteLine("ــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــــ");
                    sw.WriteLine(Resources.GetString(Resource.String.tdkhalthjya) + System.DateTime.Now.ToString());

                }
                db.Close();
                sw.Close();

            }
            catch
            {
                Toast.MakeText(this, Resources.GetString(Resource.String.fajw), ToastLength.Long).Show();
            }

        }


        /// <summary>
        /// Sets slhetfile when writing is already allowed, and otherwise asks for permission.
        /// Asking doesn't wait for the answer: this returns with slhetfile unchanged, and the
        /// answer arrives later in OnRequestPermissionsResult.
        /// </summary>
        async Task scanslahyh()
        {
            // Before Android M, permissions are granted at install, so no runtime check is done.
            if (Build.VERSION.SdkInt < BuildVersionCodes.M)
            {
                slhetfile = true;
                return;
            }
            //اذا كان اصدار الاندرويد يعمل بالاذن وكان الاذن مفعل
            if (Build.VERSION.SdkInt <= BuildVersionCodes.SV2 && ContextCompat.CheckSelfPermission(this, Manifest.Permission.WriteExternalStorage) == Permission.Granted)
            {
                slhetfile = true;
                return;
            }
            // Versions above SV2 check ReadMediaImages instead of WriteExternalStorage.
            if (Build.VERSION.SdkInt > BuildVersionCodes.SV2 && ContextCompat.CheckSelfPermission(this, Manifest.Permission.ReadMediaImages) == Permission.Granted)
            {
                slhetfile = true;
                return;
            }
            //اذا كان اصدار الاندرويد يعمل بالاذن وكان الاذن غير مفعل
            try
            {
                // The request uses code 101, which OnRequestPermissionsResult checks for. Any
                // exception while asking is swallowed.
                if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.ReadMediaImages) != Permission.Granted)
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
            catch { }
        }

        /// <summary>
        /// For code 101, a refusal or an empty result returns early, skipping both Essentials and
        /// the base call. Every other outcome, including other request codes, sets slhetfile, so
        /// the next export tap goes ahead.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            if (requestCode == 101)
            {
                if (grantResults.Length == 0 || grantResults[0] != Android.Content.PM.Permission.Granted)
                {

                    return;
                }
            }
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            slhetfile = true;
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }



        /// <summary>
        /// Binds TableItem values to the inst row layout. It keeps the list it was given, and each
        /// refresh passes a new list to a new adapter.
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
            /// The id is just the position, not the database Id. The long-press handler reads the
            /// Id from codekeed instead.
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
                TableItem item = items[position];
                View view = convertView;
                // Recycled views keep their old settings, so the amount colour is set again for
                // flag values 0 and 1. Any other value would keep the recycled colour.
                if (view == null) // no view to re-use, create new
                    view = context.LayoutInflater.Inflate(Resource.Layout.inst, null);

                view.FindViewById<TextView>(Resource.Id.txt1).Text = item.alrkm;
                view.FindViewById<TextView>(Resource.Id.txt2).Text = item.albian;
                view.FindViewById<TextView>(Resource.Id.txt3).Text = item.alraseed;
                view.FindViewById<TextView>(Resource.Id.txttt3).Text = item.altareek;
                view.FindViewById<ImageView>(Resource.Id.img_inst).SetImageResource(item.ImageResourceId);
                if (item.color1 == 0)
                {
                    view.FindViewById<TextView>(Resource.Id.txt3).SetTextColor(Android.Graphics.Color.Red);
                }
                if (item.color1 == 1)
                {
                    view.FindViewById<TextView>(Resource.Id.txt3).SetTextColor(Android.Graphics.Color.Teal);
                }
                return view;
            }
        }


        /// <summary>
        /// Display values for one list row: the row Id, description, amount and date as text, a
        /// colour flag of 0 or 1, and a drawable id. In the constructor the colour comes before the
        /// image id, the same order the refresh calls use.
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
