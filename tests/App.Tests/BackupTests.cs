/*
 * Backs up and restores the app's database through the menu. The tests check the copied file under
 * the Download folder and the registry database that records each backup by name. They also check
 * the toasts and dialogs along the way.
 */
using SQLite;
using static Private_Secretary.SqliteDB;

namespace App.Tests;

public class BackupTests : AppTest
{
    const string Folder = Download + "msaryfy/";
    /// <summary>
    /// A fresh name per test keeps backups from earlier runs out of the registry lookups and row
    /// picks.
    /// </summary>
    readonly string name = "test" + Guid.NewGuid().ToString("N");

    void Backup()
    {
        device.Menu("file4");
        Dialog(name);
    }

    // A backup of what is saved now; the first try asks for storage access.
    void BackupTwice()
    {
        Backup();
        Backup();
    }

    void Restore()
    {
        device.Menu("file5");
        device.Item(device.Rows().FindIndex(r => r.Contains(name)));
        device.Tap("btndel");
        device.Press("neutral");
    }

    [Fact]
    public void ABackupCopiesTheDatabaseAndIsRecordedOnceByName()
    {
        Home();
        // The first backup only asks for access and writes nothing; the second copies the database
        // byte for byte and records one registry row; a third with the same name is refused.
        Backup();
        Assert.Equal(S("aldahahdky"), device.Toasts.Last());
        Assert.False(File.Exists(Folder + name + ".db3"));
        Backup();
        Assert.Equal(S("ysnekh"), device.Toasts.Last());
        Assert.Equal(File.ReadAllBytes(Path.Combine(Personal, "msaryfy.db3")), File.ReadAllBytes(Folder + name + ".db3"));
        var registry = new SQLiteConnection(Folder + "sglbukupdata.db3");
        Assert.Single(registry.Query<sglbukup>("SELECT * FROM sglbukup WHERE namebukup=?", name));
        registry.Close();
        Backup();
        Assert.Equal(S("ikatbadef"), device.Toasts.Last());
    }

    [Fact]
    public void ARestoreNeedsAChoiceAndCopiesTheBackupOverTheDatabase()
    {
        sq.Insert2(1, "", "kept", DateTime.Today, 5, "");
        Home();
        BackupTwice();
        sq.Insert2(1, "", "later", DateTime.Today, 7, "");
        device.Menu("file5");
        // Restoring with no backup chosen toasts alertnonamebukup; a real restore then drops the
        // entry added after the backup.
        device.Tap("btndel");
        Assert.Equal(S("alertnonamebukup"), device.Toasts.Last());
        device.Back();
        Restore();
        Assert.Equal(S("btnrestorebukup"), device.Toasts.Last());
        Assert.Equal("kept", Rows<Datahsab>("SELECT * FROM Datahsab").Single().bian);
    }

    [Fact]
    public void ABackupWithAPasswordIsRestoredOnlyWithIt()
    {
        sq.savepassworsapp("pw");
        sq.Insert2(1, "", "kept", DateTime.Today, 5, "");
        device.Launch();
        device.Type("textpass1", "pw");
        device.Tap("imageButton1");
        BackupTwice();
        sq.Insert2(1, "", "later", DateTime.Today, 7, "");
        Restore();
        Assert.Contains(S("passwordhg"), device.Screen());
        // A wrong password leaves both entries in place; after dismissing, a second try with the
        // right one restores the backup.
        Dialog("wrong");
        Assert.Contains(S("alertpassworederror"), device.Screen());
        device.Press("neutral");
        Assert.Equal(2, Rows<Datahsab>("SELECT * FROM Datahsab").Count);
        device.Tap("btndel");
        device.Press("neutral");
        Dialog("pw");
        Assert.Equal("kept", Rows<Datahsab>("SELECT * FROM Datahsab").Single().bian);
    }
}
