using System.Reflection;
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
    protected readonly Device device;

    protected AppTest()
    {
        Environment.SetEnvironmentVariable("HOME", home);
        device = new Device(typeof(Private_Secretary.Resource).Assembly);
    }

    protected static string Personal => Environment.GetFolderPath(Environment.SpecialFolder.Personal);

    static HashSet<string> Entries() => Directory.Exists(Download)
        ? Directory.GetFileSystemEntries(Download, "*", SearchOption.AllDirectories).ToHashSet() : new HashSet<string>();

    public void Dispose()
    {
        foreach (var path in Entries().Except(before).OrderByDescending(p => p.Length))
        {
            if (File.Exists(path)) File.Delete(path);
            else if (Directory.Exists(path)) Directory.Delete(path, true);
        }
        Directory.Delete(home, true);
    }

    // The unlock screen opens home when no password is saved.
    protected void Home()
    {
        device.Launch();
        device.Tap("imageButton1");
    }
}
