using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs J3 (stages, sweep), J4 (the puzzle battle), J5 (result, defeat and revive), J6 (helper as friend), J15 (comics).
public class BattleTests
{
    const string Stage = Game.Root + "FightStageUI(Clone)/", Board = Game.Root + "FightUI(Clone)/Puzzle/";
    const string Confirm = Game.Root + "NewMainUI(Clone)/Confirm/InfoPanel/BtnPanel/Button_Sure";
    const string Yes = Game.Root + "System_Frame(Clone)/Frame_01/Button_yes", No = Game.Root + "System_Frame(Clone)/Frame_01/Button_no";
    const string OneBox = Game.Root + "System_Frame_One(Clone)/SlicedSprite (Share_black_04a)";
    /// <summary>
    /// Null while no battle is on.
    /// </summary>
    static Puzzle P => Puzzle.Self;

    // A new player (the tutorial switched off: it is J14) reads the server's notice and opens the stage menu.
    static void ToStages()
    {
        DefineProgram.mIsOpenTeach = false;
        Game.LoginNewPlayer();
        Game.Click(OneBox);
        Game.Click(Game.Root + "NewMainUI(Clone)/MainUI_Btn/But_fight");
        Assert.True(Game.Until(() => Game.Screen().Contains("\"Normal Stages\"")), Game.Screen());
    }

    // Clicks a stage-menu button once the menu has moved in.
    static void Tap(string iPath)
    {
        // At 30 frames a second, 45 frames is a second and a half.
        Game.Frames(45);
        Game.Click(iPath);
    }

    // Area, stage, a helper ("Friend": the friend Mira; "Helper": one of the strangers the menu picks at random; null:
    // the first listed), the helper's card OK, then Button_star or Button_Raids. Gives the helper's name.
    static string Pick(int iArea, int iStage, string iHelper, string iStart = "Button_star")
    {
        // The same FightBtn path serves both taps: the first opens the area, whose list then names
        // its stages FightBtn1, FightBtn2 and so on.
        Tap(Stage + "FightMainPanel/ClipPanel/FightBtn" + iArea + "/event");
        Tap(Stage + "FightMainPanel/ClipPanel/FightBtn" + iStage + "/event");
        string aName = Helper(iHelper);
        Tap(Stage + "Organize/OtherPanel/" + iStart);
        return aName;
    }

    static string Helper(string iKind)
    {
        Game.Frames(45);
        // word_friend holds the helper's kind; a null kind takes the first such label in child
        // order.
        UILabel aKind = GameObject.Find(Stage + "FriendHelp/ClipPanel").GetComponentsInChildren<UILabel>()
            .FirstOrDefault(l => l.name == "word_friend" && (iKind == null || l.text == iKind));
        Assert.True(aKind != null, "no helper " + iKind + "\n" + Game.Screen());
        // The label sits two levels under its row; the row's parent and name make the click path.
        Transform aBtn = aKind.transform.parent.parent;
        Game.Click(Stage + "FriendHelp/ClipPanel/" + aBtn.parent.name + "/" + aBtn.name + "/Button_01");
        Tap(Confirm);
        // word_ID is a sibling of the kind label and shows the name that callers compare later.
        return aKind.transform.parent.FindChild("word_ID").GetComponent<UILabel>().text;
    }

    /// <summary>
    /// False while no battle is on, so it can be polled before the puzzle exists.
    /// </summary>
    static bool Waiting() => P != null && P.mState == Puzzle.eState.WaitDrag;

    // Drags a jewel as the player does: press it, pass over the jewels on its way, let go. Picks a way that lines up
    // three of a kind (iMatch) or one that lines up nothing; iHeld runs while the jewel is still held.
    static bool Drag(bool iMatch, System.Action iHeld = null)
    {
        // mElement is indexed [column, row]; the board is columns 0-5 and rows 5-9.
        PuzzleConst.eElement[,] e = P.mElement;
        for (int r = 5; r < 10; r++)
            for (int c = 0; c < 6; c++)
                for (int r2 = 5; r2 < 10; r2++)
                    for (int c2 = 0; c2 < 6; c2++)
                    {
                        // Each way is tried on a copy, so the real board is untouched until a
                        // fitting way is played.
                        PuzzleConst.eElement[,] t = (PuzzleConst.eElement[,])e.Clone();
                        List<(int, int)> aWay = new List<(int, int)>();
                        for (int x = c, y = r; x != c2 || y != r2;)
                        {
                            // The jewel moves along its row first, then its column: from (0,5) to
                            // (2,7) it passes (1,5), (2,5), (2,6) and (2,7).
                            int nx = x != c2 ? x + System.Math.Sign(c2 - x) : x, ny = x != c2 ? y : y + System.Math.Sign(r2 - y);
                            (t[x, y], t[nx, ny]) = (t[nx, ny], t[x, y]);
                            aWay.Add((x = nx, y = ny));
                        }
                        // A start equal to its end gives no way and is no drag.
                        if (aWay.Count == 0 || Line(t) != iMatch) continue;
                        Player.Command("press " + Btn(c, r), System.Console.Out);
                        // Three frames on each square give the game time to register each pass.
                        foreach ((int x, int y) in aWay) { Player.Command("hover " + Btn(x, y), System.Console.Out); Game.Frames(3); }
                        iHeld?.Invoke();
                        Player.Command("release " + Btn(c, r), System.Console.Out);
                        // Once let go, the board must have left WaitDrag; otherwise the drag was
                        // not taken.
                        Assert.NotEqual(Puzzle.eState.WaitDrag, P.mState);
                        return true;
                    }
        // No start and end fit; callers assert on this.
        return false;
    }

    // Lays out the board as the game fills it (the kinds in mElement, rows 5-9, then each gem's sprite): no two alike
    // side by side, so no line and no drag of one step makes one; iLine: the first pet's kind at columns 0, 2 and 3 of
    // the top row, so the first way Drag(true) tries (the top left gem one step right) lines up three of them.
    static void Lay(bool iLine = false)
    {
        PuzzleConst.eElement aPet = P.mPetBtn[0].mElement;
        // Leaving the pet's kind out keeps it off the board unless iLine puts it there; five kinds
        // remain.
        PuzzleConst.eElement[] aKinds = Enumerable.Range(1, 6).Select(k => (PuzzleConst.eElement)k).Where(k => k != aPet).ToArray();
        for (int r = 5; r < 10; r++)
            for (int c = 0; c < 6; c++)
                P.mElement[c, r] = iLine && r == 5 && c != 1 && c < 4 ? aPet : aKinds[(c + 2 * r) % 5];
        foreach (PuzzleElement aGem in P.mEleSprite) aGem.UpdateElement();
    }

    static bool Line(PuzzleConst.eElement[,] t)
    {
        // c < 4 and r < 8 keep c + 2 and r + 2 on the board; kind 0 never counts as a line.
        for (int r = 5; r < 10; r++)
            for (int c = 0; c < 6; c++)
                if (t[c, r] != 0 && (c < 4 && t[c + 1, r] == t[c, r] && t[c + 2, r] == t[c, r] || r < 8 && t[c, r + 1] == t[c, r] && t[c, r + 2] == t[c, r]))
                    return true;
        return false;
    }

    /// <summary>
    /// First throws when no button has that column and row.
    /// </summary>
    static string Btn(int c, int r) => Board + GameObject.Find(Board).GetComponentsInChildren<PuzzleEleBtn>()
        .First(b => b.mRange.mCol == c && b.mRange.mRow == r).name;

    // Plays matching moves until every monster of every round is beaten and the server's 32.2 reply gives the prize.
    static void Win()
    {
        // The exception, if any, explains a battle that never reached WaitDrag.
        Assert.True(Game.Until(Waiting), "battle " + PlayerLoop.LastException);
        // At most 60 moves; state none is the battle's end.
        for (int i = 0; i < 60 && P.mState != Puzzle.eState.none; i++)
        {
            Assert.True(Drag(true));
            // The result is ignored here: the loop's own state check and the assert after it
            // decide.
            Game.Until(() => Waiting() || P.mState == Puzzle.eState.none, 3000);
        }
        Assert.Equal(Puzzle.eState.none, P.mState);
    }

    // After a win: the clear box, then the Clearing screen once its counting is done.
    static void Results()
    {
        Game.Click(Game.Root + "System_Frame_Clear(Clone)/Frame_01/Button_yes");
        Assert.True(Game.Until(() => Game.Screen().Contains("Clearing(Clone)/Top/word_war2")), Game.Screen());
        // 300 frames is ten seconds at 30 frames a second, for the counting to finish.
        Game.Frames(300);
        Game.Click(Game.Root + "Clearing(Clone)/Share_black_03a");
    }

    // A new player wins First Battle with the friend's help; that opens the story stages, whose list then shows.
    static void FirstWin()
    {
        ToStages();
        Pick(2, 1, "Friend");
        Win();
        Results();
        Tap(Game.Root + "FriendPointUI(Clone)/Friend/Button_Sure");
        Game.Click(OneBox);                                            // story stages open: their list
        Assert.True(Game.Until(() => Game.Screen().Contains("\"Story Stages\"")), Game.Screen());
    }

    [Fact]
    public void StageMenuListsKindsAndStartsBattleWithHelper() => Isolated.Run(typeof(BattleTests), nameof(StageMenu));

    public static void StageMenu()
    {
        ToStages();
        Tap(Stage + "FightMainPanel/But_cutover/cutover");   // no story stage open yet: straight to the week stages
        Assert.True(Game.Until(() => Game.Screen().Contains("\"Weekly Stages\"")), Game.Screen());
        Assert.Contains("FightBtn1/event/word_event \"Daily Trial\"", Game.Screen());
        Tap(Stage + "FightMainPanel/But_cutover/cutover");
        Assert.True(Game.Until(() => Game.Screen().Contains("\"Normal Stages\"")), Game.Screen());
        string aHelper = Pick(2, 1, "Helper");
        Assert.True(Game.Until(Waiting), "battle " + PlayerLoop.LastException);
        // Checked once WaitDrag shows the battle has loaded.
        Assert.Equal(6, GGameEngine.GameMgr.mBaseType.MRS.FightSceneID);    // First Battle (Meadow); stage 1 is the tutorial's
        Assert.Equal(aHelper, GFightStageUI.mStrangeData.Name.Text);
        Assert.Equal((int)GFightStageUI.mStrangeData.FriendManID, GGameEngine.GameMgr.mBaseType.MRS.SupportorManID);
        Assert.Equal(new[] { 150, 180 }, P.mEnemy.Take(2).Select(m => (int)m.mHp));
        Assert.True(GameObject.Find(Board + "ElementBtn29").activeInHierarchy);
    }

    [Fact]
    public void WonBattleShowsRewardsThenFriendPointsThenStages() => Isolated.Run(typeof(BattleTests), nameof(WonBattle));

    public static void WonBattle()
    {
        ToStages();
        // Slots with ItemID 0 are empty, so only held pets are counted.
        int aMoney = GGameEngine.GameMgr.mBaseType.Money, aBag = GGameEngine.GameMgr.mBaseType.HeroBag.Count(h => h.ItemID > 0);
        Pick(2, 1, "Friend");
        Win();
        Assert.True(P.mEnemy.All(m => m.mHp == 0));
        Assert.True(Game.Until(() => Game.Screen().Contains("System_Frame_Clear(Clone)/Frame_01/word_title \"Battle Over\"")));
        Game.Click(Game.Root + "System_Frame_Clear(Clone)/Frame_01/Button_yes");
        Assert.True(Game.Until(() => Game.Screen().Contains("Clearing(Clone)/Top/word_exp_nb \"40\"")), Game.Screen());
        Assert.Contains("Clearing(Clone)/Top/word_war2 \"First Battle\"", Game.Screen());
        Assert.Contains("Clearing(Clone)/Top/word_coin_nb \"40\"", Game.Screen());          // the monsters' Exp; the stage's coin bonus 50%:
        Assert.Contains("Clearing(Clone)/Top/word_Mission_nb \"Coins x20\"", Game.Screen());
        // The coins shown (40) plus the mission bonus (20) give the 60 credited.
        Assert.Equal(aMoney + 60, GGameEngine.GameMgr.mBaseType.Money);
        // One more pet: the egg from the win.
        Assert.Equal(aBag + 1, GGameEngine.GameMgr.mBaseType.HeroBag.Count(h => h.ItemID > 0));
        // Lets the counting and the egg's hatching finish before the checks.
        Game.Frames(300);
        Assert.Contains("Clearing(Clone)/PetBtn(Clone)(Clone)/Head", Game.Screen());        // the egg, hatched
        Assert.True(Game.Until(() => GameObject.Find("Main Camera/Music").GetComponentsInChildren<AudioSource>().Length == 1));   // the music's: each sound ends
        Game.Click(Game.Root + "Clearing(Clone)/Share_black_03a");
        Assert.True(Game.Until(() => Game.Screen().Contains("FriendPointUI(Clone)/Friend/word_playerInfo")), Game.Screen());
        Assert.Contains("Mira", Game.Screen());
        Assert.Contains("Friend/word_FriendTotal \"Friend points:110/10000\"", Game.Screen());     // 10 from a friend helper
        Tap(Game.Root + "FriendPointUI(Clone)/Friend/Button_Sure");
        Assert.True(Game.Until(() => Game.Screen().Contains("\"Story stages are open!\"")), Game.Screen());   // the first win opens them
        Game.Click(OneBox);
        Assert.True(Game.Until(() => Game.Screen().Contains("\"Story Stages\"")), Game.Screen());
    }

    [Fact]
    public void StrangerHelperCanBeAskedToBeFriend() => Isolated.Run(typeof(BattleTests), nameof(AddHelper));

    public static void AddHelper()
    {
        ToStages();
        string aHelper = Pick(2, 1, "Helper");
        Win();
        Results();
        Assert.True(Game.Until(() => Game.Screen().Contains("FriendPointUI(Clone)/Adventurer/word_playerInfo \"Name:" + aHelper)), Game.Screen());
        Assert.Contains("Adventurer/word_FriendTotal \"Friend points:105/10000\"", Game.Screen());  // 5 from a stranger
        Tap(Game.Root + "FriendPointUI(Clone)/Adventurer/Button_Sure");
        Assert.True(Game.Until(() => Game.Screen().Contains("\"Friend request sent.\"")), Game.Screen());
    }

    [Fact]
    public void BattleTurnsPetSkillPauseAndGivingUp() => Isolated.Run(typeof(BattleTests), nameof(Battle));

    public static void Battle()
    {
        ToStages();
        Pick(1, 1, "Friend");                                                // Forest Path: three rounds
        Assert.True(Game.Until(Waiting), "battle " + PlayerLoop.LastException);
        Player.Command("click " + Game.Root + "FightUI(Clone)/Button_menu", System.Console.Out);     // pause, then go on
        Game.Click(Game.Root + "WarMenuUI(Clone)/War_menu/But_title/Btn_back");
        // The player's hp before any monster's turn; the loop below runs until it drops.
        int aHp = P.mPvEPlayer[0].mHp;
        // Up to four non-matching moves; one monster's attack is enough to end the loop.
        for (int i = 0; i < 4 && P.mPvEPlayer[0].mHp == aHp; i++)
        {
            Lay();
            Assert.True(Drag(false));                                  // no line: the monsters' turn
            Assert.True(Game.Until(Waiting, 3000), "turn " + P.mState);
        }
        Assert.True(P.mPvEPlayer[0].mHp < aHp, "monsters hit");
        PuzzlePetBtn aPet = null;
        for (int i = 0; i < 10 && aPet == null; i++)
        {
            Lay(true);
            Assert.True(Drag(true));                                   // the pets' kind lines up: they attack, their skills charge
            Assert.True(Game.Until(Waiting, 3000), "turn " + P.mState);
            // A pet whose skill is charged; this ends the loop.
            aPet = P.mPetBtn.FirstOrDefault(b => b.mSkillAct);
        }
        Assert.True(aPet != null, "no pet skill charged within 10 drags");
        Assert.True(P.mStage.mRound > 0 || P.mEnemy.Sum(m => m.mHp) < 330, "pets hit");
        int aEnemyHp = P.mEnemy.Sum(m => m.mHp), aRound = P.mStage.mRound;
        string aBtn = Game.Root + "FightUI(Clone)/" + aPet.name + "/Background/Background";
        Player.Command("press " + aBtn, System.Console.Out);
        Player.Command("release " + aBtn, System.Console.Out);
        Game.Click(Yes);                                               // use the skill
        Assert.True(Game.Until(Waiting, 3000));
        // Using the skill clears its charge.
        Assert.False(aPet.mSkillAct);
        Assert.True(P.mEnemy.Sum(m => m.mHp) < aEnemyHp || P.mStage.mRound > aRound, "skill hit");
        Player.Command("click " + Game.Root + "FightUI(Clone)/Button_menu", System.Console.Out);     // pause and give up
        Game.Click(Game.Root + "WarMenuUI(Clone)/War_menu/Btn_All/Button_end");
        Game.Click(Yes);
        Assert.True(Game.Until(() => P.mState == Puzzle.eState.none), "given up " + P.mState);   // 32.2 lost: GameOver
        Game.Click(Game.Root + "System_Frame_Clear(Clone)/Frame_01/Button_yes");
        Assert.True(Game.Until(() => Puzzle.Self == null && Game.Screen().Contains("\"Normal Stages\"")), Game.Screen());
        Assert.Null(GGUIController.FindMenu("Clearing"));
    }

    [Fact]
    public void HeldDragEndsAtDragTimeAndUnlimitedMoveEndsTurn() => Isolated.Run(typeof(BattleTests), nameof(DragTime));

    public static void DragTime()
    {
        ToStages();
        Pick(2, 1, "Friend");
        Assert.True(Game.Until(Waiting), "battle " + PlayerLoop.LastException);
        // Drag time in frames at 30 frames a second: a drag time of 4 s plus an extra 1 s would
        // give 150 frames.
        int aCount = P.mEnemy[0].mRemainRound, aFrames = (int)((PuzzleConst.DragTime + PuzzleConst.DragExtraTime) * 30);
        Lay();                                                                             // a board where a drag lines up nothing
        int aPress = Time.frameCount;                                                      // held from the press on
        Assert.True(Drag(false, () =>
        {
            // Allows 30 frames more than the drag time before failing.
            Assert.True(Game.Until(() => P.mState != Puzzle.eState.Drag, aFrames + 30), "drag time");   // let go by itself
            // The window of -1 to +2 frames allows for the frames counted around the press and the
            // release.
            Assert.InRange(Time.frameCount - aPress, aFrames - 1, aFrames + 2);                // at the drag time
        }));
        Assert.True(Game.Until(Waiting, 3000), "turn " + P.mState);
        Assert.NotEqual(aCount, P.mEnemy[0].mRemainRound);                                 // the monsters' turn
        Lay();
        // Started by hand here, not from a pet's skill.
        P.StartCoroutine(P.DoBufferUnlimitMove(2f));                                       // skill type 18: free moves
        Assert.True(Drag(false, () =>
        {
            // The 2 s of free moves is 60 frames; 90 allow a second more.
            Assert.True(Game.Until(() => !P.mbUnlimitMove, 90), "unlimited move");
            // When the free moves run out, the held jewel goes straight to BeforeDetermine.
            Assert.Equal(Puzzle.eState.BeforeDetermine, P.mState);
        }));
        Assert.True(Game.Until(Waiting, 3000), "turn " + P.mState);
        Assert.Null(PlayerLoop.LastException);
    }

    [Fact]
    public void DefeatOffersReviveForDiamondsThenGivingUp() => Isolated.Run(typeof(BattleTests), nameof(Defeat));

    public static void Defeat()
    {
        ToStages();
        Tap(Stage + "FightMainPanel/But_cutover/cutover");
        Assert.True(Game.Until(() => Game.Screen().Contains("\"Weekly Stages\"")), Game.Screen());
        Pick(1, 1, "Friend");                                                 // Gem Cave: a monster far too strong
        Assert.True(Game.Until(Waiting), "battle " + PlayerLoop.LastException);
        Assert.True(Drag(true));
        // One matching move is enough: that monster's reply kills the player.
        Assert.True(Game.Until(() => P.mState == Puzzle.eState.PlayerDie), "dead " + P.mState);
        Assert.True(Game.Until(() => Game.Screen().Contains("\"You have 100 diamonds. Continue the battle?\"")), Game.Screen());
        Game.Click(Yes);
        Assert.True(Game.Until(() => Game.Screen().Contains("\"Spend 30 diamonds to revive?\"")), Game.Screen());
        Game.Click(Yes);                                               // 34.9 revive, then the server's 32.5
        Assert.True(Game.Until(Waiting), "revived " + P.mState);
        Assert.Equal(P.mPvEPlayer[0].mMaxHp, P.mPvEPlayer[0].mHp);
        // 100 diamonds less the revive's 30, whether paid from Real or Fake.
        Assert.Equal(70u, GGameEngine.GameMgr.mBaseType.GoldMoney.Real + GGameEngine.GameMgr.mBaseType.GoldMoney.Fake);
        Assert.True(Drag(true));
        Assert.True(Game.Until(() => Game.Screen().Contains("\"You have 70 diamonds. Continue the battle?\"")), Game.Screen());
        Game.Click(No);
        Assert.True(Game.Until(() => Game.Screen().Contains("\"Give up this battle? Rewards will be lost.\"")), Game.Screen());
        Game.Click(Yes);                                               // 32.2 lost: GameOver
        Game.Click(Game.Root + "System_Frame_Clear(Clone)/Frame_01/Button_yes");
        // Giving up returns to the list the stage was picked from.
        Assert.True(Game.Until(() => Puzzle.Self == null && Game.Screen().Contains("\"Weekly Stages\"")), Game.Screen());
        Assert.Null(GGUIController.FindMenu("Clearing"));
    }

    [Fact]
    public void ClearedStageCanBeSwept() => Isolated.Run(typeof(BattleTests), nameof(Sweep));

    public static void Sweep()
    {
        FirstWin();
        // Two switches bring the list from the story stages back to the normal ones.
        Tap(Stage + "FightMainPanel/But_cutover/cutover");
        Tap(Stage + "FightMainPanel/But_cutover/cutover");
        Assert.True(Game.Until(() => Game.Screen().Contains("\"Normal Stages\"")), Game.Screen());
        // A sweep uses one of FastClearTimes.
        int aMoney = GGameEngine.GameMgr.mBaseType.Money, aTimes = GGameEngine.GameMgr.mBaseType.FastClearTimes;
        Pick(2, 1, null, "Button_Raids");                                 // 32.1 sweep: no battle, 32.2 at once
        Assert.True(Game.Until(() => Game.Screen().Contains("Clearing(Clone)/Top/word_war2 \"First Battle\"")), Game.Screen());
        Assert.Null(Puzzle.Self);
        // Money arrives with the server's reply, so it is waited for, not read at once.
        Assert.True(Game.Until(() => GGameEngine.GameMgr.mBaseType.Money == aMoney + 60));
        Assert.Equal(aTimes - 1, GGameEngine.GameMgr.mBaseType.FastClearTimes);
        rFightClearType aClear = GGameEngine.GameMgr.pPuzzleMgr.mFightClear;              // the screen counts what was credited
        // As in WonBattle, the 60 credited are 40 coins and a 20 bonus.
        Assert.Equal(GGameEngine.GameMgr.mBaseType.Money - aMoney, (int)aClear.Money + GGameEngine.GameMgr.mBaseType.MRS.BonusPrizeNums);  // coins and the mission bonus
        Assert.True(Game.Until(() => Game.Screen().Contains("Clearing(Clone)/Top/word_exp_nb \"" + aClear.Exp + "\"")), Game.Screen());
        Assert.Contains("Clearing(Clone)/Top/word_coin_nb \"" + aClear.Money + "\"", Game.Screen());
        Game.Frames(300);
        // Waits out the counting first, as Results does.
        Game.Click(Game.Root + "Clearing(Clone)/Share_black_03a");                        // a tap goes on
        Assert.True(Game.Until(() => GGUIController.FindMenu("Clearing") == null && Game.Screen().Contains("FriendPointUI(Clone)/")), Game.Screen());
    }

    [Fact]
    public void StoryStagesShowComicsBeforeAndAfter() => Isolated.Run(typeof(BattleTests), nameof(Comics));

    public static void Comics()
    {
        FirstWin();
        const string Comic = Game.Root + "ShowPic(Clone)/Picture/Picture";
        // The first tap opens Chapter 1; its list then reuses FightBtn1 for its first stage.
        Tap(Stage + "FightMainPanel/ClipPanel/FightBtn1/event");       // Chapter 1: its comic first
        Game.Click(Comic);
        Assert.True(Game.Until(() => Game.Screen().Contains("\"The Journey Begins\"")), Game.Screen());
        Tap(Stage + "FightMainPanel/ClipPanel/FightBtn1/event");       // the stage: its comic, then the helpers
        Game.Click(Comic);
        // Null takes the first helper listed.
        Helper(null);
        Tap(Stage + "Organize/OtherPanel/Button_star");
        Win();
        // The comic comes before the clear box, so it is dismissed first.
        Game.Click(Comic);                                              // the comic after the story stage
        Game.Click(Game.Root + "System_Frame_Clear(Clone)/Frame_01/Button_yes");
        Assert.True(Game.Until(() => Game.Screen().Contains("Clearing(Clone)/Top/word_war2 \"The Journey Begins\"")), Game.Screen());
    }
}
