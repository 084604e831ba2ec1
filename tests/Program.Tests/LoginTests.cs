using UnityEngine;
using Xunit;

public class LoginTests
{
    [Fact]
    public void BootShowsLoginScreenWithDataLoaded() => Isolated.Run(typeof(LoginTests), nameof(Boot));

    public static void Boot()
    {
        Game.Boot();
        Assert.Contains("LoginUI(Clone)/Login/But_event_01/But_Fastlogin", Game.Screen());
        Assert.True(Game.Until(() => GLoadFileMgr.pPetFile.GetRecordAmount() > 0), "data tables");
        Assert.NotNull(GLoadFileMgr.pPetFile.GetRecordByID(1));
        Assert.False(string.IsNullOrEmpty(GLoadFileMgr.pStringsFile.GetTextByID(123)));
    }

    [Fact]
    public void FastLoginCreatesRoleAndReachesMainScreen() => Isolated.Run(typeof(LoginTests), nameof(FastLogin));

    public static void FastLogin()
    {
        Game.LoginNewPlayer("Tester");
        Assert.Equal("Tester", GGameEngine.GameMgr.mBaseType.Name.Text);
        Assert.True(Game.Until(() => Game.Screen().Contains("\"Tester\"")), Game.Screen());
    }
}
