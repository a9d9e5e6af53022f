/*
 * Keeps the app's records in a SQLite database through sqlite-net, plus a second small database
 * that lists named backups in a fixed download folder. Each construction makes sure every table
 * exists. Every method except Insert199 goes through Run, which opens the main file, does one
 * insert, update or delete and closes it again. Two pairs of tables work as account and entries,
 * joined by Idfile, and deleting an account through delete1 or deletefilemktt also removes its
 * entries.
 */
using System;
using System.IO;
using SQLite;

namespace Private_Secretary
{
    /// <summary>
    /// The app's database msaryfy.db3 in the personal folder, and the backup registry
    /// sglbukupdata.db3 in the backup folder. Each call opens its own connection, so a restore
    /// that copies a backup over the file is seen by the next call.
    /// </summary>
    public class SqliteDB
    {
        /// <summary>
        /// The main database file; the constructor and Run both open it by this path.
        /// </summary>
        string dbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "msaryfy.db3");
        /// <summary>
        /// A folder path with a trailing slash, so appending a file name gives a path inside it;
        /// the backup registry file sglbukupdata.db3 lives here.
        /// </summary>
        string dbPath1 = @"/storage/emulated/0/Download/msaryfy/";

        public class userapp
        {
            public string passwordapp { get; set; }
        }
        /// <summary>
        /// An account: SQLite assigns Idfile on insert, and Datahsab rows refer to it through their
        /// own Idfile.
        /// </summary>
        public class Filehsab
        {
            [PrimaryKey, AutoIncrement]
            public int Idfile { get; set; }
            public string textfile { get; set; }
            public string bian { get; set; }
        }
        public class Datahsab
        {
            [PrimaryKey, AutoIncrement]
            public int Id { get; set; }
            public int Idfile { get; set; }
            public string textfile { get; set; }
            public string bian { get; set; }
            public decimal mony { get; set; }
            public DateTime txtdate { get; set; }
            public string pathimage { get; set; }
            // The entry's month and year as text, which is how the screens filter them.
            public string shhr { get; set; }
            public string snh { get; set; }
        }
        /// <summary>
        /// Same columns as Datahsab but without the month and year text; Insertdkl fills it and
        /// deletedkl removes a row by Id.
        /// </summary>
        public class Datadkl
        {
            [PrimaryKey, AutoIncrement]
            public int Id { get; set; }
            public int Idfile { get; set; }
            public string textfile { get; set; }
            public string bian { get; set; }
            public decimal mony { get; set; }
            public DateTime txtdate { get; set; }
            public string pathimage { get; set; }
        }
        public class Filemktt
        {
            [PrimaryKey, AutoIncrement]
            public int Idfile { get; set; }
            public string textfile { get; set; }
            public string bian { get; set; }
        }
        public class Datamktt
        {
            [PrimaryKey, AutoIncrement]
            public int Id { get; set; }
            public int Idfile { get; set; }
            public string textfile { get; set; }
            public string bian { get; set; }
            public decimal mony { get; set; }
        }
        public class datatntheem
        {
            [PrimaryKey, AutoIncrement]
            public int Id { get; set; }
            public int Idfile { get; set; }
            public string bian { get; set; }
            public decimal mony { get; set; }
        }
        public class sglbukup
        {
            [PrimaryKey, AutoIncrement]
            public int Id { get; set; }
            public string namebukup { get; set; }
            public DateTime txtdate { get; set; }
        }

        /// <summary>
        /// CreateTable leaves an existing table and its rows in place, so constructing another
        /// SqliteDB does not reset data.
        /// </summary>
        public SqliteDB()
        {
            // Any failure here is swallowed, so the constructor never throws from these steps and
            // the registry part below still runs.
            try
            {
                var db = new SQLiteConnection(dbPath);
                db.CreateTable<userapp>();
                db.CreateTable<Filehsab>();
                db.CreateTable<Datahsab>();
                db.CreateTable<Datadkl>();
                db.CreateTable<Filemktt>();
                db.CreateTable<Datamktt>();
                db.CreateTable<datatntheem>();
                db.Close();
            }
            catch { }
            // Storage access may be refused; the screens then simply find no registry.
            try
            {
                // SQLite creates a missing file but not its folder, so the folder is made first;
                // CreateDirectory also succeeds when the folder already exists.
                Directory.CreateDirectory(dbPath1);
                var db1 = new SQLiteConnection(dbPath1 + "sglbukupdata.db3");
                db1.CreateTable<sglbukup>();
                db1.Close();
            }
            catch { }
        }

        /// <summary>
        /// Opens a fresh connection for each call, so callers need no open or close order and share
        /// no connection state.
        /// </summary>
        void Run(Action<SQLiteConnection> work)
        {
            var db = new SQLiteConnection(dbPath);
            work(db);
            db.Close();
        }

        public void Insert1(string textfile, string bian) => Run(db => db.Insert(new Filehsab { textfile = textfile, bian = bian }));
        /// <summary>
        /// Renames only: bian is left as it was, and an Idfile with no row changes nothing without
        /// error.
        /// </summary>
        public void update1(int Idfile, string textfile) => Run(db => db.Execute("UPDATE Filehsab SET textfile=? WHERE Idfile=?", textfile, Idfile));
        // The account goes with its entries.
        public void delete1(int Idfile) => Run(db =>
        {
            // Delete<T> takes the primary key, here Idfile; the next statement then removes the
            // account's entries by their Idfile column.
            db.Delete<Filehsab>(Idfile);
            db.Execute("DELETE FROM Datahsab WHERE Idfile=?", Idfile);
        });

        /// <summary>
        /// shhr and snh are derived here from txtdate, so they always match it: a txtdate in the
        /// third month gives shhr "3", with no leading zero, and snh the year as text.
        /// </summary>
        public void Insert2(int Idfile, string textfile, string bian, DateTime txtdate, decimal mony, string pathimage) => Run(db => db.Insert(new Datahsab
        {
            Idfile = Idfile, textfile = textfile, bian = bian, txtdate = txtdate, mony = mony, pathimage = pathimage,
            shhr = txtdate.Month.ToString(), snh = txtdate.Year.ToString()
        }));
        /// <summary>
        /// Removes one entry by its own Id, not by the account's Idfile.
        /// </summary>
        public void delete2(int Id) => Run(db => db.Delete<Datahsab>(Id));

        public void Insertdkl(int Idfile, string textfile, string bian, DateTime txtdate, decimal mony, string pathimage) => Run(db => db.Insert(new Datadkl
        {
            Idfile = Idfile, textfile = textfile, bian = bian, txtdate = txtdate, mony = mony, pathimage = pathimage
        }));
        public void deletedkl(int Id) => Run(db => db.Delete<Datadkl>(Id));

        public void Insertfilemktt(string textfile, string bian) => Run(db => db.Insert(new Filemktt { textfile = textfile, bian = bian }));
        public void updatefilemktt(int Idfile, string textfile) => Run(db => db.Execute("UPDATE Filemktt SET textfile=? WHERE Idfile=?", textfile, Idfile));
        public void deletefilemktt(int Idfile) => Run(db =>
        {
            db.Delete<Filemktt>(Idfile);
            db.Execute("DELETE FROM Datamktt WHERE Idfile=?", Idfile);
        });

        public void Insertmktt(int Idfile, string textfile, string bian, decimal mony) => Run(db => db.Insert(new Datamktt { Idfile = Idfile, textfile = textfile, bian = bian, mony = mony }));
        public void deletemktt(int Id) => Run(db => db.Delete<Datamktt>(Id));

        public void Inserttntheem(int Idfile, string bian, decimal mony) => Run(db => db.Insert(new datatntheem { Idfile = Idfile, bian = bian, mony = mony }));
        public void deletetntheem(int Id) => Run(db => db.Delete<datatntheem>(Id));

        // One password row: the new one replaces the last.
        public void savepassworsapp(string passwordapp) => Run(db =>
        {
            db.DeleteAll<userapp>();
            db.Insert(new userapp { passwordapp = passwordapp });
        });

        /// <summary>
        /// Opens the registry file itself rather than using Run, which only reaches the main
        /// database; txtdate is DateTime.Now, in local time.
        /// </summary>
        public void Insert199(string namebukup)
        {
            var db1 = new SQLiteConnection(dbPath1 + "sglbukupdata.db3");
            db1.Insert(new sglbukup { namebukup = namebukup, txtdate = DateTime.Now });
            db1.Close();
        }
    }
}
