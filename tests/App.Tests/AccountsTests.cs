namespace App.Tests;

public class AccountsTests : AppTest
{
    [Fact]
    public void TheDayListSumsEachAccountUnderTheGrandTotal()
    {
        // Today's entries sum to 100 + (-40) = 60 for the header; the -5 dated yesterday appears
        // only after the list steps back a day.
        sq.Insert2(1, "", "a", DateTime.Today, 100, "");
        sq.Insert2(2, "", "b", DateTime.Today, -40, "");
        sq.Insert2(2, "", "c", DateTime.Today.AddDays(-1), -5, "");
        Home();
        device.Item(0);
        Assert.Equal(S("chosendate") + " " + Today + "  60", device.Text("textView2"));
        Assert.Contains("\"100\" | \"" + S("positive") + "\"", device.Rows()[0]);
        Assert.Contains("\"-40\" | \"" + S("negative") + "\"", device.Rows()[1]);
        device.Tap("nextdate");
        Assert.Contains("\"-5\"", device.Rows()[1]);
    }

    [Fact]
    public void TheMonthStepsWrapTheYear()
    {
        int year = DateTime.Today.Year;
        // The two entries sit one day apart across New Year, so stepping back from month 1 must
        // land on month 12 of the previous year.
        sq.Insert2(1, "", "dec", new DateTime(year - 1, 12, 31), 12, "");
        sq.Insert2(1, "", "jan", new DateTime(year, 1, 1), 1, "");
        Home();
        device.Item(1);
        device.Tap("refreshdata");
        Dialog("1");
        Assert.Contains("\"1\"", device.Rows()[0]);
        device.Tap("nextdate");
        Assert.EndsWith(" 12-" + (year - 1) + "  12", device.Text("textView2"));
        device.Tap("forwarddate");
        Assert.EndsWith(" 1-" + year + "  1", device.Text("textView2"));
    }

    [Fact]
    public void TheYearAndAllListsFilterByYearOrNothing()
    {
        sq.Insert2(1, "", "now", DateTime.Today, 3, "");
        sq.Insert2(1, "", "then", DateTime.Today.AddYears(-1), 4, "");
        Home();
        device.Item(2);
        Assert.Contains("\"3\"", device.Rows()[0]);
        device.Tap("nextdate");
        Assert.Contains("\"4\"", device.Rows()[0]);
        device.Back();
        device.Item(3);
        // The all list sums both years, 3 + 4 = 7, and hides its date step.
        Assert.Contains("\"7\"", device.Rows()[0]);
        Assert.Contains("nextdate [] hidden", device.Screen());
    }

    [Fact]
    public void ABadDateMonthOrYearIsRefused()
    {
        Home();
        // Each case pairs a list with an input it refuses: day 32 and month 13 for the day list, a
        // month name for the month list and a year with a letter for the year list; the header
        // must stay unchanged.
        foreach (var (row, input, message) in new[] { (0, "32/13/x", "Practicesetup"), (1, "May", "Enterdatenumbers"), (2, "20x6", "Enterdatenumbers") })
        {
            device.Item(row);
            var header = device.Text("textView2");
            device.Tap("refreshdata");
            Dialog(input);
            Assert.Equal(S(message), device.Toasts.Last());
            Assert.Equal(header, device.Text("textView2"));
            device.Back();
        }
    }

    [Fact]
    public void AccountsAreAddedRenamedAndDeletedWithTheirEntries()
    {
        Home();
        device.Item(3);
        device.Tap("backbutton");
        // A blank name adds no account, so the list keeps its 11 rows; "Rent" then becomes the
        // 12th, numbered 12.
        Dialog("  ");
        Assert.Equal(11, device.Rows().Count);
        device.Tap("backbutton");
        Dialog("Rent");
        Assert.Contains("\"12-Rent\"", device.Rows()[11]);
        sq.Insert2(12, "Rent", "flat", DateTime.Today, -500, "");
        // Holding a row offers rename (negative) and delete (positive); account 12's entry shows
        // its -500 after the rename and must vanish with the delete.
        device.HoldItem(11);
        device.Press("negative");
        Assert.Contains("field \"Rent\"", device.Screen());
        Dialog("Flat");
        Assert.Contains("\"12-Flat\" | \"-500\"", device.Rows()[11]);
        device.HoldItem(11);
        device.Press("positive");
        Assert.Contains(S("filedeleteafteryourdetails"), device.Screen());
        device.Press("positive");
        Assert.Equal(11, device.Rows().Count);
        Assert.Empty(Rows<Private_Secretary.SqliteDB.Datahsab>("SELECT * FROM Datahsab"));
    }

    [Fact]
    public void TheExportWritesTheReportAndSharesIt()
    {
        sq.Insert2(1, "", "a", DateTime.Today, 100, "");
        sq.Insert2(3, "", "b", DateTime.Today, -30, "");
        Home();
        device.Item(3);
        device.Tap("dataview");
        // The first export tap only toasts errorexport and shares nothing; the second writes one
        // file in the report folder and shares that path.
        Assert.Equal(S("errorexport"), device.Toasts.Last());
        Assert.Empty(device.Shared);
        device.Tap("dataview");
        var file = Assert.Single(device.Shared);
        Assert.Equal(Assert.Single(Written(S("filenamereport"))), file);
        var lines = File.ReadAllLines(file);
        Assert.Equal(S("allfileandparimeters") + "|" + S("todateall"), lines[0]);
        Assert.Equal("1     " + S("zarakh") + "        100", lines[2]);
        Assert.Equal("3     " + S("aqtisadi") + "        -30", lines[4]);
        Assert.Equal(S("totaltd") + " 70", lines[6]);
        device.Item(0);
        Assert.Equal("1" + S("zarakh"), device.Text("txtv4"));
    }
}
