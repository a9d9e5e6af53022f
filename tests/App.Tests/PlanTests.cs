/*
 * Covers the plans hub on the sixth home row: three plan lists on rows 0 to 2, budget accounts on
 * row 3, and an upgrade offer shown when online. Plans turns the network off first so no offer
 * dialog gets in the way. The tests then add, edit, search, export and delete lines, checking both
 * the screen fields and the datatntheem and Datamktt tables.
 */
using static Private_Secretary.SqliteDB;

namespace App.Tests;

public class PlanTests : AppTest
{
    // Home, the plans hub, then its row; offline, so no upgrade offer.
    void Plans(int row)
    {
        // The network must be off before Home; online, the first hub row shows the upgrade dialog,
        // as TheUpgradeOfferShowsOnlineUntilTaken expects.
        device.Network(false);
        Home();
        device.Item(5);
        device.Item(row);
    }

    [Fact]
    public void TheHubOpensThePlanListsAndTheBudgetAccounts()
    {
        device.Network(false);
        Home();
        device.Item(5);
        Assert.Equal(S("shtgdyd"), device.Top.Title);
        for (int row = 0; row < 3; row++)
        {
            device.Item(row);
            // Each list row passes its 1-based number in the tsneefbyanat extra: row 0 gives 1,
            // row 2 gives 3.
            Assert.Equal(row + 1, device.Top.Intent.GetIntExtra("tsneefbyanat", 0));
            device.Back();
        }
        device.Item(3);
        Assert.Equal("filesmkttview", device.Top.GetType().Name);
    }

    [Fact]
    public void APlanListAddsLinesWithTotalsAndDeletesThem()
    {
        Plans(1);
        device.Tap("buttonAdd");
        // Plans(1) opens the second list, so the add form's title starts with "2".
        Assert.Equal("2  " + S("addma3a5shaagel"), device.Text("textView1"));
        device.Type("txt1", "rent");
        device.Type("txt2", "-20");
        device.Tap("button1");
        device.Tap("buttonAdd");
        device.Type("txt1", "bonus");
        device.Type("txt2", "50");
        device.Tap("button1");
        // Traced: lines of -20 and 50 give a balance of 30, income of 50 and outgoing of -20, and
        // txt4dds holds the list title.
        Assert.Equal(("2" + S("addma3a5shaagel"), "30", "50", "-20"), (device.Text("txt4dds"), device.Text("txt5dds"), device.Text("txt6dds"), device.Text("txt7dds")));
        device.HoldItem(0);
        device.Press("positive");
        // The long press on row 0 deletes rent, the first line added, leaving bonus, still tagged
        // with list 2 in Idfile.
        Assert.Contains("\"bonus\"", Assert.Single(device.Rows()));
        Assert.Equal(2, Rows<datatntheem>("SELECT * FROM datatntheem").Single().Idfile);
    }

    [Fact]
    public void APlanListSearchesAndExportsItsLines()
    {
        sq.Inserttntheem(1, "tea", 4);
        sq.Inserttntheem(1, "rice", 6);
        Plans(0);
        // Search matches a substring, so "ric" leaves only rice, and an empty search brings both
        // lines back.
        device.Tap("buttobn3");
        Dialog("ric");
        Assert.Contains("\"rice\"", Assert.Single(device.Rows()));
        device.Tap("buttobn3");
        Dialog("");
        Assert.Equal(2, device.Rows().Count);
        device.Tap("buttonSOW");
        device.Tap("buttonSOW");
        var file = Assert.Single(device.Shared);
        // The export goes under Download + ansglx, named with the list number and name.
        Assert.StartsWith(Download + S("ansglx") + "/1" + S("addalnaheema"), file);
        var lines = File.ReadAllLines(file);
        // Separator lines alternate with content: the title, then "n text amount" for each line,
        // then kabso with 4 + 6 = 10.
        Assert.Equal(new[] { "1" + S("addalnaheema"), "1 tea 4", "2 rice 6", S("kabso") + " 10" }, new[] { lines[0], lines[2], lines[4], lines[6] });
        device.HoldItem(0);
        device.Press("positive");
        // After the empty search, row 0 is tea again, so deleting it leaves rice.
        Assert.Contains("\"rice\"", Assert.Single(device.Rows()));
    }

    [Fact]
    public void TheUpgradeOfferShowsOnlineUntilTaken()
    {
        Home();
        device.Item(5);
        device.Item(0);
        // Online, the first hub row opens the offer; neutral declines with an upgradprodfalse
        // toast, positive opens a page containing details?id=, and after that no dialog appears.
        Assert.Contains(S("upgradpro"), device.Screen());
        device.Press("neutral");
        Assert.Equal(S("upgradprodfalse"), device.Toasts.Last());
        device.Back();
        device.Item(0);
        device.Press("positive");
        Assert.Contains("details?id=", Assert.Single(device.Opened));
        device.Back();
        device.Item(0);
        Assert.Null(device.Dialog);
    }

    [Fact]
    public void BudgetAccountsSumTheirLinesAndAreRenamedDeletedAndExported()
    {
        Plans(3);
        device.Tap("goadd");
        Dialog("Car");
        device.Tap("goadd");
        Dialog("Home");
        device.Item(0);
        device.Tap("buttonAdd");
        device.Type("txt1", "tyres");
        device.Type("txt2", "100");
        device.Tap("button1");
        device.Back();
        // The header tV1 shows em4 with the sum over all accounts: 100 from Car plus 0 from Home.
        Assert.Equal(S("em4") + "  100", device.Text("tV1"));
        // Rows read "Id-name" | "total", and Car holds the 100 line added inside it.
        Assert.Equal("\"1-Car\" | \"100\"", device.Rows()[0]);
        device.HoldItem(1);
        // Negative on the long-press dialog renames the account, and row 1 keeps its Id 2.
        device.Press("negative");
        Dialog("House");
        Assert.Equal("\"2-House\" | \"0\"", device.Rows()[1]);
        device.Tap("exporttotxt");
        device.Tap("exporttotxt");
        var lines = File.ReadAllLines(Assert.Single(device.Shared));
        // The exported account rows pad Id, name and total with spaces.
        Assert.Equal(new[] { S("app_name1"), "1      Car       100" }, new[] { lines[0], lines[2] });
        device.HoldItem(0);
        device.Press("positive");
        // Deleting an account needs two confirmations, and afterwards Car's line is gone from
        // Datamktt as well.
        device.Press("positive");
        Assert.Equal("\"2-House\" | \"0\"", Assert.Single(device.Rows()));
        Assert.Empty(Rows<Datamktt>("SELECT * FROM Datamktt"));
    }

    [Fact]
    public void APlanLineNeedsAnAmountAndItsEditChangesOnlyItself()
    {
        sq.Insertfilemktt("Car", "");
        sq.Insertmktt(1, "Car", "tyres", 100);
        sq.Inserttntheem(1, "tea", 4);
        Plans(3);
        device.Item(0);
        device.HoldItem(0);
        device.Press("neutral");
        // Both 0 and a non-number raise helpsgl7 and leave the form open for the next try.
        foreach (var amount in new[] { "0", "1x" })
        {
            device.Type("txt2", amount);
            device.Tap("button1");
            Assert.Equal(S("helpsgl7"), device.Toasts.Last());
        }
        device.Type("txt2", "120");
        device.Tap("button1");
        Assert.Equal("120", device.Text("txt5dds"));
        // Editing the budget line leaves the plan line tea unchanged.
        Assert.Equal("tea", Rows<datatntheem>("SELECT * FROM datatntheem").Single().bian);
    }
}
