/*
 * Tests the regpass unlock screen that Launch shows first. With no password the field is disabled
 * and the button goes straight to MainActivity; a saved password must be typed exactly. Help opens
 * a video page only when online, and the exit button ends the process. The last test runs
 * Device.dll as a separate process fed with commands on standard input.
 */
using System.Diagnostics;

namespace App.Tests;

public class UnlockTests : AppTest
{
    [Fact]
    public void WithoutPasswordTheFieldIsDisabledAndTheButtonOpensHome()
    {
        device.Launch();
        Assert.Equal("regpass", device.Top.GetType().Name);
        Assert.False(device.Find("textpass1").Enabled);
        device.Tap("imageButton1");
        Assert.Equal("MainActivity", device.Top.GetType().Name);
        // The home list has six rows, the ones that the Home and Plan tests reach by index 0 to 5.
        Assert.Equal(6, device.Rows().Count);
    }

    [Fact]
    public void ASavedPasswordMustBeTypedRight()
    {
        sq.savepassworsapp("abc");
        device.Launch();
        device.Tap("imageButton1");
        // An empty entry shows mss and a wrong one shows mssx, and each dialog is closed with
        // neutral before the next try.
        Assert.Contains(S("mss"), device.Screen());
        device.Press("neutral");
        device.Type("textpass1", "abd");
        device.Tap("imageButton1");
        Assert.Contains(S("mssx"), device.Screen());
        device.Press("neutral");
        device.Type("textpass1", "abc");
        device.Tap("imageButton1");
        Assert.Equal("MainActivity", device.Top.GetType().Name);
    }

    [Fact]
    public void HelpOpensTheVideosOnlineAndSaysSoOffline()
    {
        device.Launch();
        device.Tap("button1");
        Assert.Contains(S("mssssgg"), device.Screen());
        // Online, neutral opens one video page; offline, negative opens nothing new and shows a
        // fixed toast.
        device.Press("neutral");
        Assert.Equal("https://www.youtube.com/watch?v=Z5itULul17M", Assert.Single(device.Opened));
        device.Network(false);
        device.Tap("button1");
        device.Press("negative");
        Assert.Single(device.Opened);
        Assert.Equal("لايوجد اتصال انترنت", device.Toasts.Last());
    }

    [Fact]
    public void TheExitButtonEndsTheApp()
    {
        // Commands reach Device.dll through standard input, and closing that input ends the
        // command stream.
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Device.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true
        };
        using var console = Process.Start(start);
        // After imageButton2, the next tap must never reach MainActivity: the output shows regpass
        // but not MainActivity, and the exit code is non-zero.
        console.StandardInput.Write("tap imageButton2\ntap imageButton1\n");
        console.StandardInput.Close();
        var output = console.StandardOutput.ReadToEnd();
        console.WaitForExit();
        Assert.Contains("regpass: ", output);
        Assert.DoesNotContain("MainActivity", output);
        Assert.NotEqual(0, console.ExitCode);
    }
}
