/*
 * Shows the list of backups recorded in a SQLite catalogue file under the device's Download folder
 * and restores the chosen one by copying its .db3 file over the app's own msaryfy.db3. OnCreate
 * applies a language from marker files, wires the views and fills the list through thdeethlist,
 * which OnResume calls again. Tapping a row copies its backup name into txtv3, which the button
 * reads. The restore dialog first runs scanslahyh to set the shared slaheyh flag, and only then
 * calls resetDBToSdcard. That method may ask for the password stored inside the backup before it
 * overwrites anything.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Gms.Ads;
using AndroidX.AppCompat.App;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Xamarin.Essentials;
using SQLite;
using System.IO;
using Java.Util;
using Android.Util;
using AlertDialog = Android.App.AlertDialog;

namespace Private_Secretary
{
    [Activity(Theme = "@style/AppTheme")]
    public class listbukup : AppCompatActivity
    {
        /// <summary>
        /// Row data for the list adapter, rebuilt on every thdeethlist call.
        /// </summary>
        private List<TableItem> tableItems;
        Button btn;
        /// <summary>
        /// Backup names in the same order as tableItems, so a list position indexes straight into
        /// this array.
        /// </summary>
        string[] namebukup;
        /// <summary>
        /// Set to true once storage access is known to be granted, by scanslahyh or
        /// OnRequestPermissionsResult; the restore only runs after a check that finds it true.
        /// </summary>
        private bool slaheyh = false;
        SqliteDB sq = new SqliteDB();
        private TextView txtv3;
        int i;
        private ListView listV1;
        /// <summary>
        /// Password read from the userapp table of the backup being restored; it is cleared before
        /// each read so a value from an earlier backup cannot carry over.
        /// </summary>
        private string strpassold = "";
        /// <summary>
        /// Folder that holds the sglbukupdata.db3 catalogue read by thdeethlist.
        /// </summary>
        string dbPath1 = "/storage/emulated/0/Download/msaryfy/";
        /// <summary>
        /// Marker files for the language choice: only whether each file exists matters, not what it
        /// contains.
        /// </summary>
        string en = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "en.txt");
        string fr = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "fr.txt");
        string ar = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "ar.txt");
        string de = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "de.txt");
        string ur = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "ur.txt");
        string hi = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "hi.txt");

        /// <summary>
        /// The locale is set before base.OnCreate and SetContentView so that the layout and string
        /// resources load in the chosen language.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {


                // Each later check overwrites strlang, so if several marker files exist the last
                // one wins; with en.txt and hi.txt both present the result is "hi".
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


                // With no marker file, strlang stays empty and the device's own locale is kept;
                // any exception here is swallowed with the same result.
                if (strlang != "")
                {
                    Java.Util.Locale.Default = new Java.Util.Locale(strlang, "GB");
                    this.Resources.Configuration.Locale = Java.Util.Locale.Default;
                    this.Resources.UpdateConfiguration(this.Resources.Configuration, this.Resources.DisplayMetrics);
                }

            }
            catch { }
            base.OnCreate(savedInstanceState);
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            SetContentView(Resource.Layout.listbukup);
            btn = FindViewById<Button>(Resource.Id.btndel);
            txtv3 = FindViewById<TextView>(Resource.Id.txtv3);
            listV1 = FindViewById<ListView>(Resource.Id.listV1);
            // The list is filled before ItemClick is attached, so namebukup already exists when
            // the first tap arrives.
            thdeethlist();
            listV1.ItemClick += OnListItemClick;
            btn.Click += async delegate
            {
                // An empty txtv3 means no row has been tapped yet, so there is no backup name to
                // restore.
                if (txtv3.Text == "")
                {

                    Toast.MakeText(this, Resource.String.alertnonamebukup, ToastLength.Long).Show();

                    return;
                }
              
                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                alert.SetTitle(Resource.String.restorebukup);
                alert.SetIcon(Resource.Drawable.opacity);
                alert.SetMessage(Resource.String.restorebukupmsg);
                // The positive button carries the cancel label; it leaves this screen by starting
                // MainActivity without restoring.
                alert.SetPositiveButton(Resource.String.btncancel, (c, ev) =>
                {
                    var intent = new Intent(this, typeof(MainActivity));
                    this.StartActivity(intent);
                    return;
                });

                // The neutral button is the one that restores: it checks permission first and uses
                // txtv3 plus ".db3" as the backup file name.
                alert.SetNeutralButton(Resource.String.btntsgyl, async (eza, ek) =>
                {

                    await scanslahyh();
                    // If scanslahyh had to ask for permission, the flag is still false here and
                    // nothing is restored on this tap. Once the user grants it,
                    // OnRequestPermissionsResult sets the flag, and a later tap proceeds.
                    if (slaheyh == true)
                    {
                        await resetDBToSdcard(txtv3.Text + ".db3");
                    }
                });

                alert.Show();
            };
        }

        /// <summary>
        /// Loads both banner ads and rereads the catalogue, so returning to this screen shows
        /// backups added or removed meanwhile.
        /// </summary>
        protected override void OnResume()
        {
            AdView banner = FindViewById<AdView>(Resource.Id.adView1);
            var adRequestBanner = new AdRequest.Builder().Build();
            banner.LoadAd(adRequestBanner);

            AdView bannerh = FindViewById<AdView>(Resource.Id.adView2);
            var adRequestBannerh = new AdRequest.Builder().Build();
            bannerh.LoadAd(adRequestBannerh);
            thdeethlist();
            base.OnResume();
        }
        /// <summary>
        /// Works because thdeethlist fills namebukup and the adapter rows in the same loop, keeping
        /// position n in both pointing at the same backup.
        /// </summary>
        private void OnListItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            txtv3.Text = namebukup[e.Position];
        }

        /// <summary>
        /// Restores a backup in up to two stages. It reads the password stored in the backup file;
        /// an empty one restores at once, otherwise a dialog asks for it. The copy then happens in
        /// the dialog's click handler, after this method has already returned. Any exception
        /// outside that handler ends in the alertdeletebukup toast.
        /// </summary>
        async Task resetDBToSdcard(string dbName)
        {
            try
            {
                string dbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "msaryfy.db3");
                // The backup path comes from the foldername string resource under Download, not
                // from dbPath1.
                string backupfile = "/storage/emulated/0/Download/" + Resources.GetString(Resource.String.foldername) + "/" + dbName;

                try
                {
                    strpassold = "";
                    using var db = new SQLiteConnection(backupfile, true);
                    List<SqliteDB.userapp> users = db.Query<SqliteDB.userapp>("SELECT * FROM userapp");

                    // If userapp has several rows, the last row's password is the one kept.
                    foreach (var item in users)
                    {

                        strpassold = item.passwordapp;
                    }
                    db.Close();
                }
                catch
                {
                    // If the backup cannot be opened or has no readable userapp table, an alert is
                    // shown and the restore stops with the current database untouched.
                    AlertDialog.Builder alertz1 = new AlertDialog.Builder(this);
                    alertz1.SetTitle(Resource.String.alertbaknoappas);
                    alertz1.SetMessage(Resource.String.alertpassworederrorz);
                    alertz1.SetIcon(Resource.Drawable.opacity);
                    alertz1.SetNeutralButton(Resource.String.btnok, delegate
                    {
                        return;
                    });
                    alertz1.Show();
                    return;

                }
                // A blank or whitespace-only stored password means the backup is not protected, so
                // it is copied over without a prompt.
                if (strpassold.Trim() == "")
                {

                    // When the backup file is missing, nothing is copied and no message is shown.
                    // An existing msaryfy.db3 is deleted first and then replaced by the copy.
                    if (File.Exists(backupfile))
                    {
                        if (File.Exists(dbPath))
                        {
                            System.IO.File.Delete(dbPath);
                        }

                        System.IO.File.Copy(backupfile, dbPath, true);
                        Toast.MakeText(this, Resource.String.btnrestorebukup, ToastLength.Long).Show();
                    }

                    return;
                }
                EditText input = new EditText(this);
                input.Text = "";
                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                alert.SetTitle(Resource.String.passwordhg);
                alert.SetIcon(Resource.Drawable.passwordicon);
                alert.SetView(input);
                alert.SetPositiveButton(Resource.String.btnok, (c, ev) =>
                {
                    // Blank input just closes the dialog without restoring or showing an error.
                    if (input.Text.Trim() == "")
                    {
                        return;
                    }
                    // A trimmed input equal to this fixed string restores without comparing
                    // against the stored password.
                    if (input.Text.Trim() == "RECOVERY_PASSWORD_PLACEHOLDER")
                    {
                        if (File.Exists(backupfile))
                        {
                            if (File.Exists(dbPath))
                            {
                                System.IO.File.Delete(dbPath);
                            }

                            System.IO.File.Copy(backupfile, dbPath, true);
                            Toast.MakeText(this, Resource.String.btnrestorebukup, ToastLength.Long).Show();
                        }

                        return;
                    }


                 


                    // The comparison is exact and ordinal on the untrimmed input, so "abc " does
                    // not match a stored "abc", even though the blank test above trims.
                    if (!string.Equals(strpassold, input.Text, StringComparison.Ordinal))
                    {
                        AlertDialog.Builder alertz = new AlertDialog.Builder(this);
                        alertz.SetTitle(Resource.String.alertbaknoappas);
                        alertz.SetMessage(Resource.String.alertpassworederror);
                        alertz.SetIcon(Resource.Drawable.opacity);
                        alertz.SetNeutralButton(Resource.String.btnok, delegate
                        {
                            return;
                        });
                        alertz.Show();
                        return;
                    }

                    // Same copy step as the unprotected case: it runs only if the backup still
                    // exists and replaces msaryfy.db3.
                    if (File.Exists(backupfile))
                    {
                        if (File.Exists(dbPath))
                        {
                            System.IO.File.Delete(dbPath);
                        }

                        System.IO.File.Copy(backupfile, dbPath, true);
                        Toast.MakeText(this, Resource.String.btnrestorebukup, ToastLength.Long).Show();
                    }
                });

                alert.Show();

            }
            catch { Toast.MakeText(this, Resources.GetString(Resource.String.alertdeletebukup), ToastLength.Long).Show(); }
        }

        /// <summary>
        /// Sets slaheyh when the storage permission this Android version needs is already granted.
        /// Otherwise it asks for that permission and returns with the flag unchanged. Request code
        /// 101 ties the answer to OnRequestPermissionsResult.
        /// </summary>
        async Task scanslahyh()
        {


            // Below API 23 permissions are granted at install time, so no runtime check is needed.
            if (Android.OS.Build.VERSION.SdkInt < BuildVersionCodes.M)
            {
                slaheyh = true;
                return;
            }
            else if (Android.OS.Build.VERSION.SdkInt <= BuildVersionCodes.SV2)
            {
                // Up to API 32 the check is for WriteExternalStorage; newer versions use
                // ReadMediaImages in the branch below.
                if (AndroidX.Core.Content.ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.WriteExternalStorage) == Android.Content.PM.Permission.Granted)
                {
                  
                    slaheyh = true;
                    return;
                }
            }
            else if (Android.OS.Build.VERSION.SdkInt > BuildVersionCodes.SV2)
            {
                if (AndroidX.Core.Content.ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.ReadMediaImages) == Android.Content.PM.Permission.Granted)
                {
                  
                    slaheyh = true;
                    return;
                }
            }
      
            try
            {


                // Reached only when the version-specific check above found no grant.
                if (AndroidX.Core.Content.ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.ReadMediaImages) != Android.Content.PM.Permission.Granted)
                {
                    if (Android.OS.Build.VERSION.SdkInt > BuildVersionCodes.SV2)
                        {
                        // Above API 32 it asks for ReadMediaImages, otherwise for
                        // WriteExternalStorage, both under code 101.
                        AndroidX.Core.App.ActivityCompat.RequestPermissions(Xamarin.Essentials.Platform.CurrentActivity, new string[] { Android.Manifest.Permission.ReadMediaImages }, 101);
                      
                    }
                  else{
                      
                        AndroidX.Core.App.ActivityCompat.RequestPermissions(Xamarin.Essentials.Platform.CurrentActivity, new string[] { Android.Manifest.Permission.WriteExternalStorage }, 101);
                    }
                    // The request is answered later in OnRequestPermissionsResult, so this return
                    // leaves slaheyh unchanged for the current click.
                    return;

                }
            }
            catch
            {


                return;
            }
            return;
        }
        /// <summary>
        /// Completes the permission flow started by scanslahyh: a grant for code 101 sets slaheyh
        /// so the next restore tap can proceed.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
           
            if (requestCode == 101)
            {
                // An empty result array occurs when the request is cancelled. A denial or a cancel
                // returns without forwarding the result to Xamarin.Essentials or the base class.
                if (grantResults.Length == 0 || grantResults[0] != Android.Content.PM.Permission.Granted)
                {
                 
                    return;
                }
                else
                {
                  
                    Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
                    slaheyh = true;
                    base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

                }
            }
            else
            {
              
                // For any other request code the flag is set and the result is forwarded, whatever
                // was granted.
                Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
                slaheyh = true;
                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            }
        }
        /// <summary>
        /// Rebuilds the list from every row of the sglbukup table in the catalogue file. On any
        /// failure, such as an unreadable catalogue, it shows a toast and leaves the current
        /// adapter in place.
        /// </summary>
        private void thdeethlist()
        {
            try
            {
                using var db1 = new SQLiteConnection(dbPath1 + "sglbukupdata.db3", true);
                List<SqliteDB.sglbukup> listd = db1.Query<SqliteDB.sglbukup>("SELECT * FROM sglbukup");
                tableItems = new List<TableItem>();
                i = 0;
                // Sized to the row count, so an empty table gives an empty array and an empty
                // list.
                namebukup = new String[listd.Count];
                if (listd.Count > 0)
                {
                
                    foreach (var s in listd)
                    {

                        // The row text joins Id, name and date with no separator. For example, Id
                        // 3 and name "work" give a heading that starts "3work", followed by the
                        // date text.
                        tableItems.Add(new TableItem(s.Id.ToString() + s.namebukup + s.txtdate.ToString(), Resource.Drawable.key));
                        namebukup[i] = s.namebukup;
                        i++;
                    }
                }
                db1.Close();

                // A new adapter is set on every call, so the list always shows the latest
                // catalogue contents.
                listV1.Adapter = new HomeScreenAdapter(this, tableItems);
            }
            catch { Toast.MakeText(this, Resources.GetString(Resource.String.alertdeletebukup), ToastLength.Long).Show(); }
        }
       
        /// <summary>
        /// Adapter that shows each TableItem as its heading and icon, using item ids equal to their
        /// positions.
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

            /// <summary>
            /// A recycled convertView is reused as is; the text and image are still set each time,
            /// so stale content from an earlier row is overwritten.
            /// </summary>
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                var item = items[position];

                View view = convertView;
                if (view == null) // no view to re-use, create new
                    view = context.LayoutInflater.Inflate(Resource.Layout.fffutor, null);
                view.FindViewById<TextView>(Resource.Id.title).Text = item.Heading;
                view.FindViewById<ImageView>(Resource.Id.imageView1).SetImageResource(item.ImageResourceId);


                return view;
            }
        }

        /// <summary>
        /// One list row: the text to show and the drawable resource id of its icon.
        /// </summary>
        public class TableItem
        {
            public string Heading;
            public int ImageResourceId;


            public TableItem(string Heading, int ImageResourceId)
            {
                this.Heading = Heading;
                this.ImageResourceId = ImageResourceId;


            }

        }


    }
}
