/*
 * Drives the entry form through the device and checks both the screen and the Datahsab rows that
 * are written. NewEntry goes from Home through two list items to the add button, so each test that
 * calls it starts on the form. Picture writes a small image file that the picture tests then pick
 * through the device.
 */
using static Private_Secretary.SqliteDB;

namespace App.Tests;

public class EntryTests : AppTest
{
    // A PNG header of the given size: all the stand-in's picture decoder reads.
    static string Picture(string folder)
    {
        // The file name is fixed, so a second call on the same folder overwrites the first file.
        var path = Path.Combine(folder, "receipt.png");
        File.WriteAllBytes(path, new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 3, 0, 0, 0, 2 });
        return path;
    }

    void NewEntry()
    {
        Home();
        // Item(0) is tapped twice and then the add button, the same path HomeTests takes before
        // Save.
        device.Item(0);
        device.Item(0);
        device.Tap("add_img_hsab");
    }

    [Fact]
    public void ABadDateOrAnEmptyOrZeroAmountIsRefused()
    {
        NewEntry();
        // Each tuple pairs an input with the message it must raise: a malformed date gives
        // helpsgl9, and a blank or a zero amount both give helpsgl7.
        foreach (var (date, amount, message) in new[] { ("31/31/2026x", "5", "helpsgl9"), (Today, " ", "helpsgl7"), (Today, "0", "helpsgl7") })
        {
            Save("x", amount, date);
            Assert.Equal(S(message), device.Toasts.Last());
            // After each refusal the form (addmony) stays on top, so the next pass of the loop
            // types into the same form.
            Assert.Equal("addmony", device.Top.GetType().Name);
        }
        // None of the three attempts may leave a row in Datahsab.
        Assert.Empty(Rows<Datahsab>("SELECT * FROM Datahsab"));
    }

    [Fact]
    public void AnExpenseIsSavedNegativeAndIncomePositive()
    {
        NewEntry();
        Save("food", "25", expense: true);
        // The second tap reopens the form after the first save; expense: true is the only
        // difference between the two saves.
        device.Tap("add_img_hsab");
        Save("pay", "40");
        var rows = Rows<Datahsab>("SELECT * FROM Datahsab ORDER BY Id");
        // Worked: 25 saved as an expense reads back as -25, and 40 saved as income stays 40, in Id
        // order.
        Assert.Equal(new[] { -25m, 40m }, rows.Select(r => r.mony));
        // shhr and snh are expected to hold today's month and year as plain integer strings, for
        // example "3" rather than "03".
        Assert.Equal((DateTime.Today.Month.ToString(), DateTime.Today.Year.ToString()), (rows[0].shhr, rows[0].snh));
    }

    [Fact]
    public void APickedPictureIsShownAndCopiedUnderDownloadOnSave()
    {
        var picture = Picture(Personal);
        NewEntry();
        // The first tap only raises the helpsgl8 toast; the picker is used after the second tap.
        device.Tap("imageexpend");
        Assert.Equal(S("helpsgl8"), device.Toasts.Last());
        device.Tap("imageexpend");
        device.Pick(picture);
        // txtview1 shows the picked path itself, before any copy is made.
        Assert.Equal(picture, device.Text("txtview1"));
        Save("receipt", "12");
        var copy = Rows<Datahsab>("SELECT * FROM Datahsab").Single().pathimage;
        // The saved row must point at a copy under Download + appname + "/image/" whose bytes
        // equal the source file's bytes.
        Assert.StartsWith(Download + S("appname") + "/image/", copy);
        Assert.Equal(File.ReadAllBytes(picture), File.ReadAllBytes(copy));
    }

    [Fact]
    public void ALongPressOnThePictureShowsItInTheViewer()
    {
        NewEntry();
        device.Tap("imageexpend");
        device.Tap("imageexpend");
        device.Pick(Picture(Personal));
        // A long press rather than a tap opens viewimage, and the screen dump must list the image
        // view with its bitmap.
        device.Hold("imageexpend");
        Assert.Equal("viewimage", device.Top.GetType().Name);
        Assert.Contains("ImageView imageView1 [bitmap 3x2]", device.Screen());
    }
}
