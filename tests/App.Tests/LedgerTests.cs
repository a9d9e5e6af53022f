/*
 * Covers the ledger opened from the fifth home row: its list, its total, in-place editing and the
 * text export, and checks that ledger rows stay apart from Datahsab.
 */
using static Private_Secretary.SqliteDB;

namespace App.Tests;

public class LedgerTests : AppTest
{
    [Fact]
    public void TheLedgerListsItsRowsAndEditingOneLeavesTheAccountEntries()
    {
        sq.Insert2(1, "", "account entry", DateTime.Today, 5, "");
        sq.Insertdkl(1, "", "loan", DateTime.Today, -300, "");
        Home();
        device.Item(4);
        Assert.Equal(S("alaomadkl"), device.Text("TextT"));
        Assert.Equal("-300", device.Text("txtv5"));
        device.HoldItem(0);
        // Neutral on the long-press dialog opens the edit form; the typed 200 keeps the row's
        // negative sign, so the total goes from -300 to -200.
        device.Press("neutral");
        device.Type("txt2", "200");
        device.Tap("button1");
        Assert.Equal("-200", device.Text("txtv5"));
        Assert.Single(device.Rows());
        // Editing the ledger row must leave the single Datahsab entry in place with Id 1.
        Assert.Equal(1, Rows<Datahsab>("SELECT * FROM Datahsab").Single().Id);
    }

    [Fact]
    public void TheLedgerExportListsEachRowWithItsId()
    {
        sq.Insertdkl(1, "", "loan", DateTime.Today, -300, "");
        sq.Insertdkl(1, "", "repaid", DateTime.Today, 100, "");
        Home();
        device.Item(4);
        // The export icon is tapped twice before the file is shared, as in the statement export.
        device.Tap("img_txtfile");
        device.Tap("img_txtfile");
        var lines = File.ReadAllLines(Assert.Single(device.Shared));
        Assert.Equal(S("alaomadkl"), lines[0]);
        Assert.Equal("1 loan -300 " + Today, lines[2]);
        Assert.Equal("2 repaid 100 " + Today, lines[4]);
        Assert.Equal(S("aalacda") + " -200", lines[7]);
    }
}
