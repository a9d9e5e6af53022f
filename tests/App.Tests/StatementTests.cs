/*
 * Checks an account statement. Statement goes to Home, opens the given period row (0 for today, 3
 * for all) and then the first account. The tests seed entries across accounts and dates, then
 * check which rows show, the balance, income and outgoing fields, search, the long-press dialog
 * and the text export.
 */
using static Private_Secretary.SqliteDB;

namespace App.Tests;

public class StatementTests : AppTest
{
    // Home, the day's accounts, then the first account's statement.
    void Statement(int period = 0)
    {
        Home();
        device.Item(period);
        device.Item(0);
    }

    [Fact]
    public void TheStatementShowsThePeriodsEntriesWithBalanceIncomeAndOutgoing()
    {
        sq.Insert2(1, "", "salary", DateTime.Today, 50, "");
        sq.Insert2(1, "", "food", DateTime.Today, -20, "");
        sq.Insert2(1, "", "old", DateTime.Today.AddYears(-1), 7, "");
        sq.Insert2(2, "", "other", DateTime.Today, 9, "");
        Statement();
        // Only account 1's two entries from today show; the year-old entry and account 2's entry
        // are left out.
        Assert.Equal(2, device.Rows().Count);
        Assert.Equal(S("dconfery") + Today, device.Text("TextT"));
        // Traced: 50 + (-20) gives a balance of 30, income 50 and outgoing -20.
        Assert.Equal(("30", "50", "-20"), (device.Text("txtv5"), device.Text("txtv6"), device.Text("txtv7")));
    }

    [Fact]
    public void SearchFiltersByDescriptionAndBlankOrCancelClearsIt()
    {
        sq.Insert2(1, "", "groceries", DateTime.Today, -20, "");
        sq.Insert2(1, "", "salary", DateTime.Today, 50, "");
        Statement(3);
        device.Tap("seargfile");
        Dialog("groc");
        Assert.Contains("\"groceries\"", Assert.Single(device.Rows()));
        device.Tap("seargfile");
        // A blank search clears the filter, and so does cancelling with neutral after "sal" had
        // narrowed the list.
        Dialog(" ");
        Assert.Equal(2, device.Rows().Count);
        device.Tap("seargfile");
        Dialog("sal");
        device.Tap("seargfile");
        Dialog("sal", "neutral");
        Assert.Equal(2, device.Rows().Count);
    }

    [Fact]
    public void ALongPressDeletesEditsOrCancels()
    {
        sq.Insert2(1, "", "food", DateTime.Today, -20, "");
        sq.Insert2(1, "", "salary", DateTime.Today, 50, "");
        Statement();
        device.HoldItem(1);
        // Negative cancels and leaves both rows; positive then deletes row 1, salary.
        device.Press("negative");
        Assert.Equal(2, device.Rows().Count);
        device.HoldItem(1);
        device.Press("positive");
        Assert.Contains("\"food\"", Assert.Single(device.Rows()));
        device.HoldItem(0);
        device.Press("neutral");
        // The edit form shows the amount without its sign and marks aldfor as chosen, so the 25
        // saved below is stored as -25.
        Assert.Equal(("food", "20"), (device.Text("txt1"), device.Text("txt2")));
        Assert.Contains("(x) \"" + S("aldfor") + "\"", device.Screen());
        // "2x" is refused with helpsgl7 before the valid 25 is typed.
        device.Type("txt2", "2x");
        device.Tap("button1");
        Assert.Equal(S("helpsgl7"), device.Toasts.Last());
        device.Type("txt2", "25");
        device.Tap("button1");
        Assert.Equal(-25m, Rows<Datahsab>("SELECT * FROM Datahsab").Single().mony);
    }

    [Fact]
    public void TheExportWritesTheStatementAndSharesIt()
    {
        sq.Insert2(1, "", "salary", DateTime.Today, 50, "");
        sq.Insert2(1, "", "food", DateTime.Today, -20, "");
        Statement();
        device.Tap("img_txtfile");
        device.Tap("img_txtfile");
        var file = Assert.Single(device.Shared);
        // The file sits under Download + alsfla and is named with the account's Id and name.
        Assert.StartsWith(Download + S("alsfla") + "/1" + S("zarakh"), file);
        var lines = File.ReadAllLines(file);
        Assert.Equal(S("dconfery") + Today + "|1" + S("zarakh"), lines[0]);
        Assert.Equal(new[] { "salary 50", "food -20" }, new[] { lines[2], lines[4] });
        Assert.Equal(S("alvsy") + " 50|" + S("aldfor") + " -20", lines[6]);
        Assert.Equal(S("aalacda") + " 30", lines[7]);
    }
}
