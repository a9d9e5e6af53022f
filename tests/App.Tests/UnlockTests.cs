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
        Assert.Equal(6, device.Rows().Count);
    }
}
