/*
 * Checks the boot and login path of the game, each scenario in fresh static state through
 * Isolated.Run. One test runs Boot and then BootAgain on one save directory and compares the
 * bundle's write time across them. InternalBoot uses the internal-data setting, and FastLogin
 * creates a role.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class LoginTests
{
    // The first boot downloads the data bundle and the pictures (progress screen), the second one no bundle again.
    [Fact]
    public void BootShowsLoginScreenWithDataLoaded()
    {
        string aDir = Game.NewSaveDir();
        Isolated.Run(typeof(LoginTests), nameof(Boot), aDir);
        // The write time is taken between the two runs. If it is unchanged after BootAgain, the
        // second boot did not write the bundle again.
        DateTime aBundleTime = File.GetLastWriteTimeUtc(Path.Combine(aDir, "Bundle", "Data.unity3d"));
        Isolated.Run(typeof(LoginTests), nameof(BootAgain), aDir);
        Assert.Equal(aBundleTime, File.GetLastWriteTimeUtc(Path.Combine(aDir, "Bundle", "Data.unity3d")));
    }

    public static void Boot(string iSaveDir)
    {
        Game.Boot(iSaveDir);
        // The progress screen must show on the way to the login screen.
        Assert.True(Game.Until(() => GGUIController.FindMenu("loadin_filebar") != null), "progress screen");
        Assert.True(Game.Until(() => Game.Clickable(Game.Login + "Login/But_event_01/But_Fastlogin")), "login screen");
        Assert.True(File.Exists(Path.Combine(iSaveDir, "Bundle", "Data.unity3d")));
        Assert.NotNull(GLoadFileMgr.pPetFile.GetRecordByID(1));
        Assert.False(string.IsNullOrEmpty(GLoadFileMgr.pStringsFile.GetTextByID(123)));
        // The first pet's icon, its photo and the first story picture must each be saved as a PNG
        // under Bundle.
        foreach (string aPic in new[] { "Head/" + GLoadFileMgr.pPetFile.GetRecordByID(1).Icon, "Figure/" + GLoadFileMgr.pPetFile.GetRecordByID(1).Photo, "ShowPic/" + GLoadFileMgr.pStroyPicFile.GetRecordByIndex(0).StroyPicName })
            Assert.True(File.Exists(Path.Combine(iSaveDir, "Bundle", aPic + ".png")), aPic);
    }

    public static void BootAgain(string iSaveDir)
    {
        Game.Boot(iSaveDir);
        Assert.True(Game.Until(() => Game.Clickable(Game.Login + "Login/But_event_01/But_Fastlogin")), "login screen");
        Assert.NotNull(GLoadFileMgr.pPetFile.GetRecordByID(1));
    }

    // The internal-data setting reads the tables from Resources/Data and downloads nothing.
    [Fact]
    public void InternalDataBootLoadsTables() => Isolated.Run(typeof(LoginTests), nameof(InternalBoot));

    public static void InternalBoot()
    {
        // Must be set before Boot. Its effect is checked through the missing bundle file in a new
        // directory.
        DefineProgram.mIsInternalRes = true;
        string aDir = Game.NewSaveDir();
        Game.Boot(aDir);
        Assert.True(Game.Until(() => Game.Clickable(Game.Login + "Login/But_event_01/But_Fastlogin")), "login screen");
        Assert.NotNull(GLoadFileMgr.pPetFile.GetRecordByID(1));
        Assert.False(File.Exists(Path.Combine(aDir, "Bundle", "Data.unity3d")));
    }

    [Fact]
    public void FastLoginCreatesRoleAndReachesMainScreen() => Isolated.Run(typeof(LoginTests), nameof(FastLogin));

    public static void FastLogin()
    {
        Game.LoginNewPlayer("Tester");
        Assert.Equal("Tester", GGameEngine.GameMgr.mBaseType.Name.Text);
        // The name must also appear, quoted, in the screen dump.
        Assert.True(Game.Until(() => Game.Screen().Contains("\"Tester\"")), Game.Screen());
    }
}
