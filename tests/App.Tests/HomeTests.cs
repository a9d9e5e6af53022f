/*
 * Checks the home screen: the one-time seeding of eleven accounts on the first start, and the
 * totals its first rows show for each period.
 */
using static Private_Secretary.SqliteDB;

namespace App.Tests;

public class HomeTests : AppTest
{
    [Fact]
    public void TheFirstStartSeedsTheElevenAccountsOnce()
    {
        Home();
        // Install runs again after a first Home, and there are still 11 rows afterwards, so the
        // seeding must not repeat.
        device = Install();
        Home();
        device.Item(0);
        Assert.Equal(11, device.Rows().Count);
        // Rows are " | "-separated quoted fields; the second field of the first row is "1-" plus
        // zarakh.
        Assert.Equal("1-" + S("zarakh"), device.Rows()[0].Split(" | ")[1].Trim('"'));
        Assert.True(File.Exists(Path.Combine(Personal, "addhsabat.txt")));
    }

    [Fact]
    public void AnEntryAddedToAnAccountShowsInTheHomeTotals()
    {
        // This 70 is written before the app starts and is expected only in row 4, not in rows 0 to
        // 3.
        sq.Insertdkl(1, "", "cash", DateTime.Today, 70, "");
        Home();
        device.Item(0);
        device.Item(0);
        device.Tap("add_img_hsab");
        Save("salary", "100");
        device.Back();
        device.Back();
        var rows = device.Rows();
        // The 100 saved through the form shows in all of the first four rows, the earlier 70 only
        // in row 4, and row 5 holds alktba.
        Assert.All(rows.Take(4), r => Assert.Contains("\"100\"", r));
        Assert.Contains("\"70\"", rows[4]);
        Assert.Contains(S("alktba"), rows[5]);
    }

    [Fact]
    public void TheRowsCountTodayThisMonthThisYearAndAll()
    {
        var today = DateTime.Today;
        sq.Insert2(1, "", "a", today, 1, "");
        // The dates put each amount in one widening period: b is another day of this month (the
        // 2nd when today is the 1st), c is another month of this year, and d is last year. So 1,
        // 10, 100 and 1000 give totals of 1, 11, 111 and 1111.
        sq.Insert2(1, "", "b", today.AddDays(today.Day == 1 ? 1 : -1), 10, "");
        sq.Insert2(1, "", "c", new DateTime(today.Year, today.Month == 1 ? 2 : 1, 1), 100, "");
        sq.Insert2(1, "", "d", today.AddYears(-1), 1000, "");
        Home();
        var rows = device.Rows();
        Assert.Contains("\"1\"", rows[0]);
        Assert.Contains("\"11\"", rows[1]);
        Assert.Contains("\"111\"", rows[2]);
        Assert.Contains("\"1111\"", rows[3]);
    }
}
