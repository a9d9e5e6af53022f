/*
 * Checks behaviour around the app's screens: a language switch that survives a reinstall, links
 * that need the network, and ad requests.
 */
namespace App.Tests;

// Language, links and ads: what the app does around its screens.
public class AppTests : AppTest
{
    [Fact]
    public void EachLanguageShowsItsStringsOnEveryScreenFromTheNextStartOn()
    {
        Home();
        // Each menu item switches the strings at once; row 1 of home shows that language's alshhr,
        // and the empty code reads the default file.
        foreach (var (item, language) in new[] { ("file6FR", "fr"), ("file6AR", "ar"), ("file6DE", "de"), ("file6Ur", "ur"), ("file6Hi", "hi"), ("file6EN", "") })
        {
            device.Menu(item);
            Assert.Contains(S(language, "alshhr"), device.Rows()[1]);
        }
        device.Menu("file6DE");
        // Install keeps the same HOME, so a new device sees the saved language on its next start,
        // as the German rpass toast shows.
        device = Install();
        device.Launch();
        Assert.Equal(S("de", "rpass"), device.Toasts.Last());
        device.Tap("imageButton1");
        device.Menu("file1");
        device.Type("textpass2", "a");
        device.Tap("imageButton1");
        Assert.Contains(S("de", "mssppx"), device.Screen());
        device.Press("neutral");
        device.Back();
        // file6 goes back to the default strings, checked again after a reinstall.
        device.Menu("file6");
        device = Install();
        device.Launch();
        Assert.Equal(S("", "rpass"), device.Toasts.Last());
    }

    [Fact]
    public void TheLinksOpenOnlineAndSayNotNetOffline()
    {
        Home();
        device.Menu("file7");
        device.Menu("file8");
        Assert.Equal(new[] { "https://privacy.example/", "https://blog.example/" }, device.Opened);
        // Offline, file7 toasts "not Net" and the count of opened links stays at two.
        device.Network(false);
        device.Menu("file7");
        Assert.Equal("not Net", device.Toasts.Last());
        Assert.Equal(2, device.Opened.Count);
    }

    [Fact]
    public void InterstitialsAreShownOnceLoadedAndBannersRequested()
    {
        Home();
        Assert.Contains("interstitial ca-app-pub-XXXXXXXXXXXXXXXX/AD_UNIT_1", device.Ads);
        Assert.Contains("interstitial ca-app-pub-XXXXXXXXXXXXXXXX/AD_UNIT_4", device.Ads);
        Assert.Contains("banner adView8", device.Ads);
        device.Item(0);
        Assert.Contains("interstitial ca-app-pub-0000000000000000/0000000001", device.Ads);
        Assert.Contains("banner adfileshsabatview", device.Ads);
    }
}
