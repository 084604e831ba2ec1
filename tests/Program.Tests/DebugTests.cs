using System.IO;
using UnityEngine;
using Xunit;

// Job J19: the internal build's debug tools (OnGUI buttons), used through the Player's gui and guitype commands.
public class DebugTests
{
    const string Main = Game.Root + "NewMainUI(Clone)/", Comic = Game.Root + "ShowPic(Clone)/Picture/Picture";

    [Fact]
    public void InternalBuildPassesTheTutorialAndDeletesTheSave() => Isolated.Run(typeof(DebugTests), nameof(Tools));

    public static void Tools()
    {
        // Set before login so the internal build's tools are drawn from the start.
        DefineProgram.mbInternal_Use = true;
        Game.LoginNewPlayer("Debugger");
        // The opening comic takes two taps, with frames between for it to react.
        Game.Click(Comic);
        Game.Frames(10);
        Game.Click(Comic);

        // The hub's DebugPassTeach skips the tutorial: its battle ends won, then the tutorial is marked done.
        Assert.True(Game.Until(() => Game.Screen().Contains("GUI button \"PassTeach\"")), Game.Screen());
        Player.Command("gui PassTeach", System.Console.Out);
        Game.Click(Game.Root + "System_Frame_Clear(Clone)/Frame_01/Button_yes");
        Assert.True(Game.Until(() =>
        {
            // The result screen is clicked each frame until it closes (up to 900 frames).
            // TextWriter.Null keeps the repeated output quiet.
            Player.Command("click " + Game.Root + "Clearing(Clone)/Share_black_03a", TextWriter.Null);
            return GGUIController.FindMenu("Clearing") == null;
        }, 900), "result screen");
        Assert.True(Game.Until(() => GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, 3997)), "flag 3997");
        // Passing the tutorial also records stage 63 in the tutorial save.
        Assert.Equal(63, GLoadFileMgr.pPlayerTeachSaveFile.GetRecordByID(1).Stage);

        // DebugDeleteSave on the Other screen (its code is the sixth field, after DebugPassTeach's five).
        Game.Click(Game.Root + "System_Frame_One(Clone)/SlicedSprite (Share_black_04a)");
        Game.Click(Main + "MainUI_Btn/But_other");
        Assert.True(Game.Until(() => Game.Screen().Contains("GUI button \"Delete\"")), Game.Screen());
        // The path is taken before the delete so the folder can be checked afterwards.
        string aData = Application.persistentDataPath + GGameConst.mDataPath;
        // With code 1234 the delete does nothing; with 1111 the whole data folder goes.
        Player.Command("guitype 6 1234", System.Console.Out);
        Player.Command("gui Delete", System.Console.Out);
        Game.Frames(2);
        Assert.True(Directory.Exists(aData));
        Player.Command("guitype 6 1111", System.Console.Out);
        Player.Command("gui Delete", System.Console.Out);
        Game.Frames(2);
        Assert.False(Directory.Exists(aData));
    }
}
