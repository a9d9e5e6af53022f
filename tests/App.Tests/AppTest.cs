using System.Xml.Linq;
using Private_Secretary;
using SQLite;
using StandIn;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace App.Tests;

// Each test installs the app on a new stand-in device, with its own HOME, and removes what it
// wrote under the shared Download folder.
public abstract class AppTest : IDisposable
{
    protected const string Download = "/storage/emulated/0/Download/";
    readonly string home = Directory.CreateTempSubdirectory("app-test").FullName;
    readonly HashSet<string> before = Entries();
    protected Device device;
    protected readonly SqliteDB sq;

    protected AppTest()
    {
        Environment.SetEnvironmentVariable("HOME", home);
        device = Install();
        sq = new SqliteDB();
    }

    protected static Device Install() => new Device(typeof(Resource).Assembly);

    protected static string Personal => Environment.GetFolderPath(Environment.SpecialFolder.Personal);
    protected static string Today => DateTime.Today.ToShortDateString();

    static HashSet<string> Entries() => Directory.Exists(Download)
        ? Directory.GetFileSystemEntries(Download, "*", SearchOption.AllDirectories).ToHashSet() : new HashSet<string>();

    protected static List<string> Written(string folder) => Entries().Where(p => p.StartsWith(Download + folder + "/")).ToList();

    public void Dispose()
    {
        foreach (var path in Entries().Except(before).OrderByDescending(p => p.Length))
        {
            if (File.Exists(path)) File.Delete(path);
            else if (Directory.Exists(path)) Directory.Delete(path, true);
        }
        Directory.Delete(home, true);
    }

    protected string S(string name) => device.String(name);

    // A string as the language's own file holds it ("" for the default file).
    protected string S(string language, string name) =>
        XDocument.Load(Path.Combine(device.AppDir, "Resources", language == "" ? "values" : "values-" + language, "strings.xml")).Root
            .Elements("string").Single(e => (string)e.Attribute("name") == name).Value;

    protected List<T> Rows<T>(string sql) where T : new()
    {
        var db = new SQLiteConnection(Path.Combine(Personal, "msaryfy.db3"));
        var rows = db.Query<T>(sql);
        db.Close();
        return rows;
    }

    // The unlock screen opens home when no password is saved.
    protected void Home()
    {
        device.Launch();
        device.Tap("imageButton1");
    }

    // Fills the entry screen and saves it.
    protected void Save(string bian, string amount, string date = null, bool expense = false)
    {
        device.Type("txt1", bian);
        device.Type("txt2", amount);
        if (date != null) device.Type("txt3", date);
        device.Check(expense ? "radioButton2" : "radioButton1");
        device.Tap("button1");
    }

    protected void Dialog(string text, string button = "positive")
    {
        device.Type("dialog", text);
        device.Press(button);
    }
}
