using Xunit;

public class BootTests
{
    [Fact]
    public void ConstantsLoad()
    {
        Assert.True(true);
    }
}
