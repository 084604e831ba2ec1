using System.IO;
using UnityEngine;
using Xunit;

// Jobs J14 (the new-player tutorial, from the first login to its end) and J3's stamina check.
public class TutorialTests
{
    const string Main = Game.Root + "NewMainUI(Clone)/", Fight = Game.Root + "FightStageUI(Clone)/", Teach = Game.Root + "NewPlayerTeach(Clone)/";
    const string Hero = Game.Root + "HeroUI(Clone)/", Pets = Hero + "PetSelect/PetMainPanel/", Lottery = Game.Root + "LotteryUI(Clone)/";
    const string Board = Game.Root + "FightUI(Clone)/Puzzle/", Comic = Game.Root + "ShowPic(Clone)/Picture/Picture";
    const string OneBox = Game.Root + "System_Frame_One(Clone)/SlicedSprite (Share_black_04a)", Yes = Game.Root + "System_Frame(Clone)/Frame_01/Button_yes";

    static int Stage => GLoadFileMgr.pPlayerTeachSaveFile.GetRecordByID(1).Stage;
    static string Text(string iPath) => GameObject.Find(iPath)?.GetComponent<UILabel>().text;

    // Waits for the tutorial's step (the stage saved in PlayerTeach.bin), then taps what it points at.
    static void At(int iStage, string iTap = null)
    {
        // On failure the message gives the step reached so far and the screen, to show where the
        // tutorial stopped.
        Assert.True(Game.Until(() => Stage == iStage), "step " + iStage + " (at " + Stage + ")\n" + Game.Screen());
        // Ten frames pass after the step is saved before the tap is sent.
        Game.Frames(10);
        if (iTap != null) Game.Click(iTap);
    }

    // Taps the tutorial's speech bubble, once it takes taps, until the step is reached.
    static void Bubbles(int iStage)
    {
        // This makes at most 20 taps and stops as soon as the step is reached. At then asserts the
        // step, so a stuck bubble fails there.
        for (int i = 0; i < 20 && Stage < iStage; i++)
        {
            // The wait's result is ignored, so the bubble is tapped even if its collider never
            // turned on.
            Game.Until(() => Stage >= iStage || GameObject.Find(Teach + "hint_Frame")?.GetComponent<BoxCollider>().enabled == true);
            Player.Command("click " + Teach + "hint_Frame", System.Console.Out);
            Game.Frames(5);
        }
        At(iStage);
    }

    // The drag the tutorial's table asks for at this step: press a jewel (column, row), pass over the others, let go.
    static void Drag(int iStage, params (int, int)[] iWay)
    {
        At(iStage);
        Assert.True(Game.Until(() => Puzzle.Self.mState == Puzzle.eState.WaitDrag), "board " + Puzzle.Self.mState);
        Player.Command("press " + Gem(iWay[0]), System.Console.Out);
        for (int i = 1; i < iWay.Length; i++) { Player.Command("hover " + Gem(iWay[i]), System.Console.Out); Game.Frames(3); }
        Player.Command("release " + Gem(iWay[0]), System.Console.Out);
    }

    // Taps a stage-menu button once the menu has moved in.
    static void Tap(string iPath)
    {
        Game.Frames(45);
        Game.Click(iPath);
    }

    /// <summary>
    /// Drag coordinates count rows from the board's row 5, so (4, 0) names the button with mCol 4
    /// and mRow 5. First throws if no jewel matches.
    /// </summary>
    static string Gem((int, int) iAt) => Board + System.Linq.Enumerable.First(GameObject.Find(Board).GetComponentsInChildren<PuzzleEleBtn>(),
        b => b.mRange.mCol == iAt.Item1 && b.mRange.mRow == iAt.Item2 + 5).name;

    /// <summary>
    /// The test runs the static method by name, and nameof keeps the link when it is renamed.
    /// </summary>
    [Fact]
    public void TutorialRunsFromFirstLoginToItsEnd() => Isolated.Run(typeof(TutorialTests), nameof(Tutorial));

    public static void Tutorial()
    {
        Game.LoginNewPlayer("Newbie");
        Game.Click(Comic);                                     // comics 1 and 2
        Game.Frames(10);
        Game.Click(Comic);
        At(2, Fight + "FightMainPanel/ClipPanel/FightBtn3/event");   // the tutorial's area, its stage, a helper, start
        Assert.Equal(GLoadFileMgr.pStringsFile.GetTextByID(263), Text(Teach + "hint_Frame/word_Novice_01A"));
        At(3, Fight + "FightMainPanel/ClipPanel/FightBtn1/event");
        At(4, Fight + "FriendHelp/ClipPanel/FriendPanel1/FriendBtn0/Button_01");
        At(5, Main + "Confirm/InfoPanel/BtnPanel/Button_Sure");
        At(6, Fight + "Organize/OtherPanel/Button_star");

        // The battle: four rounds. The bubbles present the screen, then each round falls to one drag of the table;
        // the third asks first to pick the target; in the last the boss outlives three drags and falls to the leader's skill.
        Bubbles(15);
        // The drags below are written for exactly four rounds.
        Assert.Equal(4, GGameEngine.GameMgr.mBaseType.MRS.RoundNums);
        Drag(15, (4, 0), (5, 0));
        At(18, Teach + "hint_Frame_P");                        // round 2
        Bubbles(20);
        Drag(20, (1, 2), (2, 2));
        At(23);                                                // round 3: pick the target
        Player.Command("press " + Game.Root + "FightUI(Clone)/Emeny/Enemy0", System.Console.Out);
        Bubbles(25);
        Drag(25, (5, 3), (4, 2), (4, 1), (3, 1), (2, 0));
        Bubbles(30);                                           // round 4: the boss
        Drag(30, (4, 0), (5, 0));
        Bubbles(33);
        Drag(33, (4, 0), (5, 0));
        Bubbles(36);
        Drag(36, (2, 0), (3, 0));
        Bubbles(39);
        // The boss must still be alive and the leader's skill ready, or the press below would not
        // be the skill.
        Assert.True(Puzzle.Self.mEnemy[0].mHp > 0 && Puzzle.Self.mPetBtn[0].mSkillAct, "boss and skill");
        Player.Command("press " + Game.Root + "FightUI(Clone)/PetBtn0/Background/Background", System.Console.Out);
        Player.Command("release " + Game.Root + "FightUI(Clone)/PetBtn0/Background/Background", System.Console.Out);
        Game.Click(Yes);

        // The result, the helper's points; the story stages open.
        Game.Click(Game.Root + "System_Frame_Clear(Clone)/Frame_01/Button_yes");
        Assert.True(Game.Until(() => GGUIController.FindMenu("Clearing") != null), Game.Screen());
        // Each try taps the result screen again, with its output discarded, until the menu has
        // closed or the wait runs out.
        Assert.True(Game.Until(() =>    // the result screen takes the tap once it has counted up
        {
            Player.Command("click " + Game.Root + "Clearing(Clone)/Share_black_03a", TextWriter.Null);
            return GGUIController.FindMenu("Clearing") == null;
        }, 900), "result screen");
        Game.Frames(45);
        Game.Click(Game.Root + "FriendPointUI(Clone)/Friend/Button_Sure");
        Game.Click(OneBox);

        // Pets: power up the leader with the boss's egg and another pet, then see that no more can be picked.
        At(42, Main + "MainUI_Btn/But_hero");
        At(43, Hero + "HeroMainPanel/ClipPanel/FightBtn2/event");
        At(44, Pets + "PetIconPanel/IconPanel1/PetIcon0/Head/Head_Sprite");
        At(45, Main + "Confirm/InfoPanel/BtnPanel/Button_Sure");
        At(46, Hero + "PetMIX/MainPanel/Button_choices");
        At(47, Pets + "PetIconPanel/IconPanel1/PetIcon4/Head/Head_Sprite");
        At(48, Pets + "PetIconPanel/IconPanel1/PetIcon5/Head/Head_Sprite");
        At(49, Pets + "PetSellPanel/Button_Sure");
        At(50, Hero + "PetMIX/MainPanel/Button_Stat");
        // Step 51 points at nothing to tap. The power-up plays until PetMIX's collider turns on,
        // and then PetMIX itself is tapped.
        At(51);
        Assert.True(Game.Until(() => GameObject.Find(Hero + "PetMIX").GetComponent<BoxCollider>().enabled, 600), "power-up played");
        Game.Click(Hero + "PetMIX");
        At(52, Hero + "PetMIX/MainPanel/Button_choices");
        At(53, Pets + "PetIconPanel/IconPanel1/PetIcon4/Head/Head_Sprite");
        Game.Frames(10);
        // Only the label's first line holds the count. Zero selected after the power-up means no
        // pet is left to pick.
        Assert.Equal("Selected:0/5", Text(Pets + "PetSellPanel/word_Own").Split('\n')[0]);
        Game.Click(Pets + "PetSellPanel/Button_Sure");
        At(54, Hero + "PetMIX/But_title/Btn_back");

        // Rewards and a friend-point draw: the new pet's card, then the last comics.
        At(55, Main + "MainUI_Btn/But_fight");
        At(56, Main + "MainUI_Btn/But_lottery");
        At(57, Lottery + "LotteryMainPanel/ClipPanel/FightBtn3/event");
        At(58, Lottery + "Reward/ClipPanel/RewardBtn1/Button_Ongoing");
        At(59, Game.Root + "Reward_Frame(Clone)/SlicedSprite (Share_black_04a)");
        Game.Click(Lottery + "Reward/But_title/Btn_back");
        At(60, Lottery + "LotteryMainPanel/ClipPanel/FightBtn1/event");
        Game.Click(Yes);
        At(61, "cho_01h(Clone)/Box02");
        Game.Click(Main + "Information/title/Btn_back");
        for (int i = 0; i < 4; i++) { Game.Click(Comic); Game.Frames(10); }    // comics 3 to 6

        // The end: the server marks the tutorial done (34.15); the next tap closes it and the main screen is free.
        At(63);
        Assert.True(Game.Until(() => GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, 3997)), "flag 3997");
        string aSave = Application.persistentDataPath + GGameConst.mDataPath + GGameEngine.GameMgr.mBaseType.ManID + "/PlayerTeach.bin";
        // The saved record must hold the last step, 63.
        Assert.Contains("\"Stage\":63", File.ReadAllText(aSave));
        Game.Click(Main + "MainUI_Btn/But_fight");
        Game.Click(OneBox);                                    // the notices, as after every later login
        Assert.True(Game.Until(() => GGUIController.FindMenu("NewPlayerTeach") == null && Game.Screen().Contains("\"Story Stages\"")), Game.Screen());
        // Each tap waits 45 frames for the menu to move in.
        for (int i = 0; i < 2; i++) { Game.Frames(45); Game.Click(Fight + "FightMainPanel/But_cutover/cutover"); }    // weekly, then normal stages
        Assert.True(Game.Until(() => Game.Screen().Contains("\"Green Forest\"")), Game.Screen());
        Assert.DoesNotContain("\"Tutorial\"", Game.Screen());  // its stage is gone from the list
    }

    [Fact]
    public void StartsTakeTheStagesStaminaUntilItMustBeRestored() => Isolated.Run(typeof(TutorialTests), nameof(Stamina));

    // A new player (21 stamina, tutorial off) starts Forest Path (5 each) and gives up, four times; then the stage
    // asks to restore the stamina with diamonds (30), and does.
    public static void Stamina()
    {
        // This must be set before the login, so the new player skips the tutorial.
        DefineProgram.mIsOpenTeach = false;
        Game.LoginNewPlayer();
        Game.Click(OneBox);
        Game.Click(Main + "MainUI_Btn/But_fight");
        // Stamina starts at 21 and each start costs 5: 16, 11, 6, 1. That is four starts, leaving
        // less than one stage's cost.
        for (int aLeft = 16; aLeft > 0; aLeft -= 5)
        {
            Assert.True(Game.Until(() => Game.Screen().Contains("\"Normal Stages\"")), Game.Screen());
            Tap(Fight + "FightMainPanel/ClipPanel/FightBtn1/event");
            Tap(Fight + "FightMainPanel/ClipPanel/FightBtn1/event");
            Tap(Fight + "FriendHelp/ClipPanel/FriendPanel1/FriendBtn0/Button_01");
            Tap(Main + "Confirm/InfoPanel/BtnPanel/Button_Sure");
            Tap(Fight + "Organize/OtherPanel/Button_star");
            // Puzzle.Self is null between battles, as the wait at the end of each pass requires.
            Assert.True(Game.Until(() => Puzzle.Self?.mState == Puzzle.eState.WaitDrag), "battle " + PlayerLoop.LastException);
            Assert.Equal(aLeft, GGameEngine.GameMgr.mBaseType.Stamina);
            Player.Command("click " + Game.Root + "FightUI(Clone)/Button_menu", System.Console.Out);
            Game.Click(Game.Root + "WarMenuUI(Clone)/War_menu/Btn_All/Button_end");
            Game.Click(Yes);
            Assert.True(Game.Until(() => Puzzle.Self.mState == Puzzle.eState.none), "given up " + Puzzle.Self.mState);
            Game.Click(Game.Root + "System_Frame_Clear(Clone)/Frame_01/Button_yes");
            Assert.True(Game.Until(() => Puzzle.Self == null), "given up");
        }
        // After the four starts, 1 of 21 is left.
        Assert.True(Game.Until(() => Text(Main + "MainUi_sWord/Word_UP") == "1/21 (+0)"), Game.Screen());
        Tap(Fight + "FightMainPanel/ClipPanel/FightBtn1/event");
        Tap(Fight + "FightMainPanel/ClipPanel/FightBtn1/event");
        // With too little stamina, the stage asks for the restore, text 92, instead of opening.
        Assert.True(Game.Until(() => Text(Game.Root + "System_Frame(Clone)/Frame_01/word_01") == GLoadFileMgr.pStringsFile.GetTextByID(92)), Game.Screen());
        Game.Click(Yes);
        Assert.True(Game.Until(() => Text(Main + "MainUi_sWord/Word_UP") == "21/21 (+0)"), Game.Screen());
        // Restoring costs 30 diamonds, so 70 left means 100 before.
        Assert.Equal("70", Text(Main + "MainUi_sWord/Word_gem"));
    }
}
