/*
 * Tests setting the app password and having it asked for after a fresh Install, and the refusal of
 * a change when the old password is wrong or the new one is not confirmed the same way twice.
 */
namespace App.Tests;

public class PasswordTests : AppTest
{
    [Fact]
    public void APasswordSetInSettingsIsAskedForAtTheNextStart()
    {
        Home();
        device.Menu("file1");
        device.Type("textpass2", "s3cret");
        device.Type("textpass3", "s3cret");
        // With no old password set, matching textpass2 and textpass3 saves the password and
        // returns to MainActivity.
        device.Tap("imageButton1");
        Assert.Equal("MainActivity", device.Top.GetType().Name);

        device = Install();
        device.Launch();
        // Once a password is saved, the field is enabled at launch, unlike the no-password start
        // that UnlockTests checks.
        Assert.True(device.Find("textpass1").Enabled);
        device.Type("textpass1", "s3cret");
        device.Tap("imageButton1");
        Assert.Equal("MainActivity", device.Top.GetType().Name);
    }

    [Fact]
    public void TheOldPasswordMustMatchAndTheNewOneBeConfirmed()
    {
        sq.savepassworsapp("old");
        device.Launch();
        device.Type("textpass1", "old");
        device.Tap("imageButton1");
        device.Menu("file1");
        device.Type("textpass1", "wrong");
        device.Tap("imageButton1");
        // A wrong old password shows the mssx dialog, which is closed with neutral before the next
        // attempt.
        Assert.Contains(S("mssx"), device.Screen());
        device.Press("neutral");
        device.Type("textpass1", "old");
        device.Type("textpass2", "new");
        device.Type("textpass3", "nwe");
        device.Tap("imageButton1");
        Assert.Contains(S("mssppx"), device.Screen());
        // After the mismatched confirmation, the stored passwordapp is still "old".
        Assert.Equal("old", Rows<Private_Secretary.SqliteDB.userapp>("SELECT * FROM userapp").Single().passwordapp);
    }
}
