/*
 * Shows a fixed menu of four entries, each with a title, a description and an icon taken from
 * string and drawable resources. A tap opens another screen chosen by the row's position. OnCreate
 * applies a language from marker files before loading the layout and building the list. OnResume
 * loads three banner ads and rebuilds the list. The order of rows in thdeethlist must match the
 * positions tested in OnListItemClick.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using AndroidX.AppCompat.App;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Android.Gms.Ads;
using Xamarin.Essentials;
using System.IO;
using Java.Util;

namespace Private_Secretary
{
    [Activity(Label = "@string/app_name1", Theme = "@style/AppTheme")]
    public class tnthemmsrofat : AppCompatActivity
    {
        private ListView listV1;
        private List<TableItem> tableItems;


        /// <summary>
        /// Marker files for the language choice; only their existence is checked.
        /// </summary>
        string en = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "en.txt");
         string fr = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "fr.txt");
         string ar= System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "ar.txt");
         string de = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "de.txt");
         string ur = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "ur.txt");
         string hi = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "hi.txt");

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {


                // Later checks overwrite earlier ones, so if both fr.txt and ur.txt exist the
                // locale becomes "ur".
                String strlang = "";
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


                // Without a marker file, or if anything here throws, the device locale stays in
                // effect.
                if (strlang != "")
                {
                    Java.Util.Locale.Default = new Java.Util.Locale(strlang, "GB");
                    this.Resources.Configuration.Locale = Java.Util.Locale.Default;
                    this.Resources.UpdateConfiguration(this.Resources.Configuration, this.Resources.DisplayMetrics);
                }

            }
            catch { }
            // The locale is set before the layout loads so that the title and row texts come from
            // the chosen language's resources.
            base.OnCreate(savedInstanceState);
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            SetContentView(Resource.Layout.tnthem);
            Title = Resources.GetString(Resource.String.shtgdyd);
            listV1 = FindViewById<ListView>(Resource.Id.listV1);
            thdeethlist();
            listV1.ItemClick += OnListItemClick;

        }
      
        /// <summary>
        /// Loads three banners and then rebuilds the list, so row texts are read again from
        /// resources on each return to this screen.
        /// </summary>
        protected override void OnResume()
        {
            

            AdView banner = FindViewById<AdView>(Resource.Id.adView1);
            var adRequestBanner = new AdRequest.Builder().Build();
            banner.LoadAd(adRequestBanner);

            AdView bannerh = FindViewById<AdView>(Resource.Id.adView2);
            var adRequestBannerh = new AdRequest.Builder().Build();
            bannerh.LoadAd(adRequestBannerh);
           

            AdView bannerhh = FindViewById<AdView>(Resource.Id.adView3);
            var adRequestBannerhh = new AdRequest.Builder().Build();
            bannerhh.LoadAd(adRequestBannerhh);
            thdeethlist();
            base.OnResume();

        }
     
        /// <summary>
        /// Maps a tapped position to a target screen and an integer extra under the key
        /// "tsneefbyanat".
        /// </summary>
        private void OnListItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {


            // Positions 0, 1 and 2 all open kshftntheem, with the extra set to the position plus
            // one, so row 2 sends 3.
            if (e.Position == 0)
            {
                var intent = new Intent(this, typeof(kshftntheem));
                intent.PutExtra("tsneefbyanat", 1);
                this.StartActivity(intent);
            }

            if (e.Position == 1)
            {
                var intent = new Intent(this, typeof(kshftntheem));
                intent.PutExtra("tsneefbyanat", 2);
                this.StartActivity(intent);
            }
            if (e.Position == 2)
            {
                var intent = new Intent(this, typeof(kshftntheem));
                intent.PutExtra("tsneefbyanat", 3);
                this.StartActivity(intent);
            }
            if (e.Position == 3)
            {
                // The fourth row opens filesmkttview with extra 0. A position past 3 matches no
                // test and does nothing.
                var intent = new Intent(this, typeof(filesmkttview));
                intent.PutExtra("tsneefbyanat", 0);
                this.StartActivity(intent);
            }

        }
        /// <summary>
        /// Builds the four menu rows in a fixed order that OnListItemClick depends on: moving a
        /// line here changes which screen that row opens.
        /// </summary>
        private void thdeethlist()
        {

            tableItems = new List<TableItem>();
            tableItems.Add(new TableItem(Resources.GetString(Resource.String.malffhgah), Resources.GetString(Resource.String.malffhgahsstor), Resource.Drawable.malff1));
            tableItems.Add(new TableItem(Resources.GetString(Resource.String.hgfrfhd), Resources.GetString(Resource.String.hgfrfssstorfg), Resource.Drawable.hgfhl));
            tableItems.Add(new TableItem(Resources.GetString(Resource.String.hgklgh), Resources.GetString(Resource.String.hgklfghsstorfgk), Resource.Drawable.jkggfg));
            tableItems.Add(new TableItem(Resources.GetString(Resource.String.hgkshghk), Resources.GetString(Resource.String.hgkshghfgksstorfg), Resource.Drawable.ghlhn));
            // A new adapter replaces the old one on every call, so no rows build up across
            // repeated OnResume calls.
            listV1.Adapter = new HomeScreenAdapter(this, tableItems);
        }
      
        /// <summary>
        /// Adapter that shows each TableItem's name, description and icon, with item ids equal to
        /// list positions.
        /// </summary>
        public class HomeScreenAdapter : BaseAdapter<TableItem>
        {
            List<TableItem> items;
            Activity context;
            public HomeScreenAdapter(Activity context, List<TableItem> items)
                : base()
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

                View view = convertView;
                if (view == null) // no view to re-use, create new
                    view = context.LayoutInflater.Inflate(Resource.Layout.tnthmmsrofat, null);
                // Text and image are set on every call, so a reused view never keeps the content
                // of the row it showed before.
                view.FindViewById<TextView>(Resource.Id.title).Text = item.alasem;
                view.FindViewById<TextView>(Resource.Id.title2).Text = item.shrh;
                view.FindViewById<ImageView>(Resource.Id.imageView1).SetImageResource(item.ImageResourceId);
              
                return view;
            }
        }
        /// <summary>
        /// One menu row: alasem goes to the title view, shrh to the second line, and
        /// ImageResourceId is the drawable shown beside them.
        /// </summary>
        public class TableItem
        {
            public string alasem;
            public string shrh;
            public int ImageResourceId;
            public int color1;

            public TableItem(string alasem, string shrh, int ImageResourceId)
            {
                this.alasem = alasem;
                this.shrh = shrh;
               this.ImageResourceId = ImageResourceId;
             
            }

        }
    }
}
