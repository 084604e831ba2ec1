/*
 * Drives the running game through its hub screens and checks what each one shows, one scenario per
 * public static method. Each [Fact] hands its scenario to Isolated.Run so that it starts from
 * fresh static state. Scenarios that must see what an earlier start saved run twice in a row
 * against one directory from Game.NewSaveDir. ToHub and ToBattle walk the shared path from login
 * to the hub or into a battle by clicking UI object paths built from the Root-based constants.
 * Text, Shown and Str read what the checks need, and Game.Until waits for anything that appears
 * later.
 */
using System.IO;
using UnityEngine;
using Xunit;

// Jobs J1 (its other branches), J2 hub, J11 Other screen, J16 dialogs, J17 resume a battle, J18 pause (J14: TutorialTests).
public class HubTests
{
    const string Main = Game.Root + "NewMainUI(Clone)/";
    const string Other = Game.Root + "OtherUI(Clone)/";
    const string Fight = Game.Root + "FightStageUI(Clone)/";
    /// <summary>
    /// Path of the one-button message box. Callers append its backdrop sprite, which closes the box
    /// when clicked, or Frame_01/... to reach its labels.
    /// </summary>
    const string OneBox = Game.Root + "System_Frame_One(Clone)/";
    /// <summary>
    /// Unlike OneBox, this path of the two-button question box already ends in Frame_01/, so
    /// callers append only Button_yes, Button_no or word_01.
    /// </summary>
    const string Box = Game.Root + "System_Frame(Clone)/Frame_01/";

    /// <summary>
    /// GameObject.Find returns null for a missing object, so this throws NullReferenceException
    /// unless the caller has waited for the label first.
    /// </summary>
    static string Text(string iPath) => GameObject.Find(iPath).GetComponent<UILabel>().text;
    /// <summary>
    /// A menu counts as shown only when GGUIController knows it and its root object is active. A
    /// menu that is loaded but hidden gives false.
    /// </summary>
    static bool Shown(string iMenu) => GGUIController.FindMenu(iMenu) != null && GGUIController.FindMenu(iMenu).m_GameObject.activeSelf;
    /// <summary>
    /// Looks up a text by its ID in the loaded strings table, so checks compare with whatever the
    /// data holds and not with fixed words.
    /// </summary>
    static string Str(int iID) => GLoadFileMgr.pStringsFile.GetTextByID(iID);

    // Without the tutorial the hub opens on the notices; closing them leads to the pending rewards.
    static void ToHub(string iName, string iSaveDir = null)
    {
        // Must be set before login so the new player skips the tutorial. The flag is static, and
        // each Isolated.Run gets its own copy of it.
        DefineProgram.mIsOpenTeach = false;
        Game.LoginNewPlayer(iName, iSaveDir);
        // Closes the notice box by clicking its backdrop, which lets the hub go on to the pending
        // rewards.
        Game.Click(OneBox + "SlicedSprite (Share_black_04a)");
        // Game.Screen() is the failure message, so a timeout reports what was on screen.
        Assert.True(Game.Until(() => Shown("LotteryUI")), Game.Screen());
    }

    [Fact]
    public void SecondStartLogsInAsSaved()
    {
        // Both runs share this directory: the first run leaves the player's save files in it, and
        // the second boots from them with fresh static state, as a second start would.
        string aDir = Game.NewSaveDir();
        Isolated.Run(typeof(HubTests), nameof(FirstStart), aDir);
        Isolated.Run(typeof(HubTests), nameof(SecondStart), aDir);
    }

    /// <summary>
    /// Only logs in. Everything SecondStart checks must come from the files this run leaves in
    /// iDir.
    /// </summary>
    public static void FirstStart(string iDir) => Game.LoginNewPlayer("Saved", iDir);

    public static void SecondStart(string iDir)
    {
        Game.Boot(iDir);
        // The hub must appear with no click on the login screen.
        Assert.True(Game.Until(() => GGUIController.FindMenu("NewMainUI") != null), "no automatic login " + Game.Screen());
        Assert.Equal("Saved", GGameEngine.GameMgr.mBaseType.Name.Text);
        // Record 1 of the login-kind save file must hold FASTLOGIN after this automatic login.
        Assert.Equal((byte)LOGINKIND.FASTLOGIN, GLoadFileMgr.pLoginKindSaveFile.GetRecordByID(1).LoginKind);
    }

    [Fact]
    public void NameChecksShowTheirMessages() => Isolated.Run(typeof(HubTests), nameof(NameChecks));

    public static void NameChecks()
    {
        Game.Boot();
        Game.Click(Game.Login + "Login/But_event_01/But_Fastlogin");
        Game.Click(Game.Login + "Hitmessage/Button_Sure");
        // Each pair is a rejected name and the string ID of the message expected for it: a single
        // letter, and a name of only spaces.
        foreach ((string aName, int aText) in new[] { ("A", 240), ("   ", 323) })
        {
            Assert.True(Game.Until(() => GameObject.Find(Game.Login + "KeyName/KeyInPanel/IDInput") != null));
            GameObject.Find(Game.Login + "KeyName/KeyInPanel/IDInput").GetComponent<UIInput>().text = aName;
            Game.Click(Game.Login + "KeyName/KeyInPanel/Button_Sure");
            Game.Click(OneBox + "SlicedSprite (Share_black_04a)");
            // The box label must equal the strings-table text for that pair's ID.
            Assert.Equal(Str(aText), Text(OneBox + "Frame_01/word_01"));
            // Gives the screen a few frames before the next round waits for the name input again.
            Game.Frames(5);
        }
        // The input holds 8 characters at most, so a longer name is cut and goes on (241 never shows).
        Player.Command("type " + Game.Login + "KeyName/KeyInPanel/IDInput LongerName", System.Console.Out);
        Game.Click(Game.Login + "KeyName/KeyInPanel/Button_Sure");
        // Reaching the pet choice proves that the cut name passed every check.
        Assert.True(Game.Until(() => Game.Clickable(Game.Login + "SelectPet/Button_fire")));
    }

    [Fact]
    public void HubShowsPlayerAndOpensEachScreen() => Isolated.Run(typeof(HubTests), nameof(Hub));

    public static void Hub()
    {
        DefineProgram.mIsOpenTeach = false;
        Game.LoginNewPlayer("Hubber");
        // Waits for the notice box before reading its labels, because Text throws on a missing
        // object.
        Assert.True(Game.Until(() => Game.Clickable(OneBox + "SlicedSprite (Share_black_04a)")));
        // The notice title is string 320, and the body contains the first entry of mPostString.
        Assert.Equal(Str(320), Text(OneBox + "Frame_01/word_title"));
        Assert.Contains(GGameEngine.GameMgr.mPostString[0], Text(OneBox + "Frame_01/word_01"));
        TBaseType aRole = GGameEngine.GameMgr.mBaseType;
        Assert.Equal("Hubber", Text(Main + "MainUi_sWord/player_Name"));
        // The level label is string 159 followed directly by the level number.
        Assert.Equal(Str(159) + aRole.LV, Text(Main + "MainUi_sWord/Word_level"));
        Assert.Equal(aRole.Money.ToString(), Text(Main + "MainUi_sWord/Word_money"));
        // Only the part before the slash, the current stamina, is compared.
        Assert.StartsWith(aRole.Stamina + "/", Text(Main + "MainUi_sWord/Word_UP"));
        // The scrolling label's current text must be found in mRunwordString.
        Assert.Contains(Text(Main + "MainUi_sWord/Runword"), GGameEngine.GameMgr.mRunwordString);
        Game.Click(OneBox + "SlicedSprite (Share_black_04a)");
        // aShown tracks the menu last opened. After the notices the hub sits on LotteryUI, so the
        // first press must replace that menu.
        string aShown = "LotteryUI";
        Assert.True(Game.Until(() => Shown(aShown)));
        foreach ((string aBtn, string aMenu) in new[] { ("hero", "HeroUI"), ("store", "StoreUI"), ("lottery", "LotteryUI"),
            ("friend", "FriendUI"), ("other", "OtherUI"), ("fight", "FightStageUI") })
        {
            Game.Click(Main + "MainUI_Btn/But_" + aBtn);
            // Each press must show its menu and hide the one before, so the screens swap rather
            // than stack. PlayerLoop.LastException explains a failure.
            Assert.True(Game.Until(() => Shown(aMenu) && !Shown(aShown)), aMenu + " " + PlayerLoop.LastException);
            aShown = aMenu;
            // Lets the new menu finish moving in before the next press.
            Game.Frames(20);
        }
    }

    [Fact]
    public void OtherScreenSavesSettingsRenamesAndLogsOut() => Isolated.Run(typeof(HubTests), nameof(OtherScreen));

    public static void OtherScreen()
    {
        ToHub("Otto");
        Game.Click(Main + "MainUI_Btn/But_other");
        // The news pages by five: back from the last, partial page shows the page before it, and next again.
        GGameEngine.GameMgr.mNewsString.Clear();
        // Twelve items make the pages N0–N4 and N5–N9, plus a partial page with N10 and N11.
        for (int i = 0; i < 12; i++) GGameEngine.GameMgr.mNewsString.Add("N" + i);
        Game.Click(Other + "OtherMainPanel/ClipPanel/FightBtn1/event");
        Game.Click(Other + "News/MainPanel/But_Next");
        // The second Next reaches the partial third page.
        Game.Click(Other + "News/MainPanel/But_Next");
        Game.Click(Other + "News/MainPanel/But_Previous");
        // Previous from the partial page must show the full second page, not a shortened one.
        Assert.Equal("N5\nN6\nN7\nN8\nN9", Text(Other + "News/MainPanel/word_NewsWord"));
        Assert.True(Game.Clickable(Other + "News/MainPanel/But_Next"));
        Game.Click(Other + "News/But_title/Btn_back");
        Game.Click(Other + "OtherMainPanel/ClipPanel/FightBtn5/event");
        // Turning the background sound off is written to System.bin straight away, with
        // mIsPlayBGSound set to 2, and the off button then disables itself.
        Game.Click(Other + "Setting/Menu_All/Butto_off_01a");
        Assert.Contains("\"mIsPlayBGSound\":2", File.ReadAllText(Application.persistentDataPath + GGameConst.mDataPath + "System.bin"));
        Assert.False(GameObject.Find(Other + "Setting/Menu_All/Butto_off_01a").GetComponent<UIButton>().isEnabled);
        Game.Click(Other + "Setting/But_title/Btn_back");
        // The third item of the list opens the rename panel.
        Game.Click(Other + "OtherMainPanel/ClipPanel/FightBtn3/event");
        Assert.True(Game.Until(() => Game.Clickable(Other + "ChangeName/KeyName/But_Sure")));
        Player.Command("type " + Other + "ChangeName/KeyName/IDInput Renamed", System.Console.Out);
        Game.Click(Other + "ChangeName/KeyName/But_Sure");
        Game.Click(OneBox + "SlicedSprite (Share_black_04a)");
        // String 73 is the message expected after a successful rename.
        Assert.Equal(Str(73), Text(OneBox + "Frame_01/word_01"));
        // The hub's name label updates to the new name.
        Assert.Equal("Renamed", Text(Main + "MainUi_sWord/player_Name"));
        // A drag moves the list up: the lower items come into view.
        Assert.True(Game.Until(() => Game.Clickable(Other + "OtherMainPanel/ClipPanel/FightBtn1/event")));
        // Before the drag, the tenth item is not clickable.
        Assert.False(Game.Clickable(Other + "OtherMainPanel/ClipPanel/FightBtn10/event"));
        Player.Command("drag " + Other + "OtherMainPanel/ClipPanel/FightBtn1/event 0 600", System.Console.Out);
        // The tenth item logs out, which brings back the login screen.
        Game.Click(Other + "OtherMainPanel/ClipPanel/FightBtn10/event");
        Assert.True(Game.Until(() => Game.Clickable(Game.Login + "Login/But_event_01/But_Fastlogin")), Game.Screen());
        // After logout, record 1 of the login kind is NONE.
        Assert.Equal((byte)LOGINKIND.NONE, GLoadFileMgr.pLoginKindSaveFile.GetRecordByID(1).LoginKind);
        Game.Click(Game.Login + "Login/But_event_01/But_Fastlogin");
        // A fresh fast login finds the renamed role.
        Assert.True(Game.Until(() => Game.Screen().Contains("player_Name \"Renamed\"")), Game.Screen());
    }

    [Fact]
    public void BackKeyAsksToQuit() => Isolated.Run(typeof(HubTests), nameof(QuitDialog));

    public static void QuitDialog()
    {
        ToHub("Quitter");
        Game.Click(Main + "MainUI_Btn/But_other");
        Assert.True(Game.Until(() => Game.Clickable(Other + "OtherMainPanel/ClipPanel/FightBtn1/event")));
        // The back key opens the two-button question box.
        Player.Command("back", System.Console.Out);
        Game.Click(Box + "Button_no");
        // The label is read after No was clicked: the box must still hold string 333.
        Assert.Equal(Str(333), Text(Box + "word_01"));
        Assert.True(Game.Until(() => GGUIController.FindMenu("System_Frame") == null));
        // Answering No closes the box and asks for no quit.
        Assert.False(PlayerLoop.QuitRequested);
        Player.Command("back", System.Console.Out);
        Game.Click(Box + "Button_yes");
        // Yes requests the quit, and the stamina notification record is already saved by then.
        Assert.True(PlayerLoop.QuitRequested);
        Assert.NotNull(GLoadFileMgr.pNotifiSaveFile.GetRecordByID((int)TGameMgr.NotifiIndex.StaminaNoti));
    }

    [Fact]
    public void PauseSetsNotificationsAndResumeLogsInAgain() => Isolated.Run(typeof(HubTests), nameof(PauseResume));

    public static void PauseResume()
    {
        ToHub("Sleeper");
        // Pausing saves the stamina notification and drops the socket.
        Player.Command("pause", System.Console.Out);
        Assert.NotNull(GLoadFileMgr.pNotifiSaveFile.GetRecordByID((int)TGameMgr.NotifiIndex.StaminaNoti));
        Assert.False(GGameEngine.GameMgr.pSocketMgr.Connected);
        Player.Command("resume", System.Console.Out);
        // Resuming removes every notification record, then the socket manager reconnects.
        Assert.Equal(0, GLoadFileMgr.pNotifiSaveFile.GetRecordAmount());
        Assert.True(Game.Until(() => GGameEngine.GameMgr.pSocketMgr.mbReConnect), "no login again");
        Game.Click(Main + "MainUI_Btn/But_friend");
        // After the reconnect, the hub still opens its screens.
        Assert.True(Game.Until(() => Shown("FriendUI")));
    }

    [Fact]
    public void InterruptedBattleIsOfferedOnNextStart()
    {
        // StartBattle leaves an unfinished, saved battle in aDir, and ResumeBattle boots from it.
        string aDir = Game.NewSaveDir();
        Isolated.Run(typeof(HubTests), nameof(StartBattle), aDir);
        Isolated.Run(typeof(HubTests), nameof(ResumeBattle), aDir);
    }

    public static void StartBattle(string iDir)
    {
        ToHub("Fighter", iDir);
        GGameEngine.GameMgr.pSocketMgr.Send_34_15_FinishTeach();    // as the tutorial's end does
        ToBattle();
        Assert.True(Game.Until(() => GGUIController.FindMenu("FightUI") != null), Game.Screen());
        // The mark that GMark checks at 3997 in CommonSF must be set by the time the fight shows.
        Assert.True(GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, 3997));
        // the battle saves its state (FightData.bin) as it goes; the program ends during the fight
        Assert.True(Game.Until(() => GLoadFileMgr.pFightSaveFile.GetRecordByID(1)?.bInitial == true), "no saved battle");
    }

    // Forest Path (5 stamina) with the first helper.
    static void ToBattle()
    {
        // Pressed in order. FightBtn1 is pressed twice, so the screen after the first press must
        // again have a FightBtn1 at that path.
        foreach (string aPath in new[] { Main + "MainUI_Btn/But_fight", Fight + "FightMainPanel/ClipPanel/FightBtn1/event",
            Fight + "FightMainPanel/ClipPanel/FightBtn1/event", Fight + "FriendHelp/ClipPanel/FriendPanel1/FriendBtn0/Button_01",
            Main + "Confirm/InfoPanel/BtnPanel/Button_Sure", Fight + "Organize/OtherPanel/Button_star" })
        {
            Game.Frames(45);    // each menu moves in first
            Game.Click(aPath);
        }
    }

    /// <summary>
    /// The clock shift is an Action built in this outer context, so it moves the one GameServer
    /// that all isolated runs share, not a copy loaded inside the run.
    /// </summary>
    [Fact]
    public void StaminaComesBackEachTenMinutes() =>
        Isolated.Run(typeof(HubTests), nameof(StaminaOverTime), (System.Action)(() => GameServer.sClockShift += System.TimeSpan.FromMinutes(10)));

    // A battle takes 5 of the 21 points; ten minutes later on the server's clock, one is back.
    public static void StaminaOverTime(System.Action iTenMinutesLater)
    {
        ToHub("Rested");
        ToBattle();
        // Gives up only once the board waits for input, so the stamina has already been taken.
        Assert.True(Game.Until(() => Puzzle.Self?.mState == Puzzle.eState.WaitDrag), "battle " + PlayerLoop.LastException);
        Player.Command("click " + Game.Root + "FightUI(Clone)/Button_menu", System.Console.Out);    // give up
        Game.Click(Game.Root + "WarMenuUI(Clone)/War_menu/Btn_All/Button_end");
        Game.Click(Box + "Button_yes");
        Game.Click(Game.Root + "System_Frame_Clear(Clone)/Frame_01/Button_yes");
        // 21 points minus the 5 the battle took shows as 16/21 on the hub.
        Assert.True(Game.Until(() => GameObject.Find(Main + "MainUi_sWord/Word_UP") != null && Text(Main + "MainUi_sWord/Word_UP") == "16/21 (+0)"), Game.Screen());
        iTenMinutesLater();
        // After ten minutes on the server clock, one point is back: 17/21.
        Assert.True(Game.Until(() => Text(Main + "MainUi_sWord/Word_UP") == "17/21 (+0)"), Game.Screen());
    }

    // The next start, with the tutorial on as built (the prompt needs it finished).
    public static void ResumeBattle(string iDir)
    {
        // The tutorial flag keeps its built value here, because ResumeBattle does not change it.
        Game.Boot(iDir);
        // Yes on the question box. Its label is read afterwards and must be string 353.
        Game.Click(Box + "Button_yes");
        Assert.Equal(Str(353), Text(Box + "word_01"));
        // The board reaches WaitDrag without any stage being chosen, so the battle comes from the
        // saved state.
        Assert.True(Game.Until(() => Puzzle.Self != null && Puzzle.Self.mState == Puzzle.eState.WaitDrag), "not resumed " + PlayerLoop.LastException);
        Assert.True(GGUIController.FindMenu("FightUI") != null);
    }
}
