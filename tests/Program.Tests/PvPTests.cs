/*
 * Plays the arena flow. OpenLobby logs a new player in with the tutorial off and walks to the PvP
 * lobby. Panel and Back move between the lobby's main page and its subpages, waiting on the big
 * title label. Challenge picks an opponent by parsing the text dump from Game.Screen. Lobby checks
 * the counters, the shop and the ranking, and that a challenge starts a fight. Fight plays the
 * whole replay, checks the rewards and spends the points in the shop.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class PvPTests
{
    const string PvP = Game.Root + "PvPStageUI(Clone)/PVPMainPanel/";

    static string Text(string iPath) => GameObject.Find(iPath).GetComponent<UILabel>().text;

    // A new player (without the tutorial, J14) goes from the main screen to the fight menu and taps VS.
    static void OpenLobby()
    {
        DefineProgram.mIsOpenTeach = false;
        Game.LoginNewPlayer();
        string aBox = Game.Root + "System_Frame_One(Clone)/SlicedSprite (Share_black_04a)";
        // Clicks away each message box while one is clickable, until the hub's fight button is
        // clickable, so any number of boxes is handled.
        Assert.True(Game.Until(() =>
        {
            if (Game.Clickable(aBox)) Player.Command("click " + aBox, System.Console.Out);
            return Game.Clickable(Game.Root + "NewMainUI(Clone)/MainUI_Btn/But_fight");
        }), Game.Screen());
        Game.Frames(60);
        Game.Click(Game.Root + "NewMainUI(Clone)/MainUI_Btn/But_fight");
        Game.Click(Game.Root + "FightStageUI(Clone)/FightMainPanel/But_cutover/But_VS");
        // The VS button leads to the lobby, known by its title PVP in the screen dump.
        Assert.True(Game.Until(() => Game.Screen().Contains("wrod_Bigtitle \"PVP\"")), Game.Screen());
        Game.Frames(30);
    }

    // Opens a panel of the lobby (from its main page) and waits until its title shows.
    static void Panel(string iButton, string iTitle)
    {
        Game.Click(PvP + "PVPMain/" + iButton);
        // Every subpage is recognised only by the title label's text.
        Assert.True(Game.Until(() => Text(PvP + "But_title/wrod_Bigtitle") == iTitle), Game.Screen());
        Game.Frames(30);
    }

    static void Back()
    {
        Game.Click(PvP + "But_title/Btn_back");
        // Back is done once the main page's title PVP shows again.
        Assert.True(Game.Until(() => Text(PvP + "But_title/wrod_Bigtitle") == "PVP"));
        Game.Frames(30);
    }

    // Taps the first opponent no stronger than the player (the stand-in's winner is the stronger team) and confirms.
    static void Challenge()
    {
        Panel("But_PK", "PvP Arena");
        string aScreen = Game.Screen();
        // Reads the player's own power from the dump. The pattern expects a row for Tester at
        // level 1, so it fails for any other name or level.
        int aPower = int.Parse(Regex.Match(aScreen, "Tester Lv1 Power (\\d+) Tries").Groups[1].Value);
        // Each match holds a row's button name and its power. First takes the earliest row in dump
        // order whose power is at most the player's and whose button is clickable, and throws if
        // there is none.
        Match aRow = Regex.Matches(aScreen, "ClipPanel2/(PvPListBtn\\d+)/word_Prize \"\\S+ Lv\\d+ Power (\\d+)\"").Cast<Match>()
            .First(m => int.Parse(m.Groups[2].Value) <= aPower && Game.Clickable(PvP + "ClipPanel2/" + m.Groups[1].Value + "/Button_Ongoing"));
        Game.Click(PvP + "ClipPanel2/" + aRow.Groups[1].Value + "/Button_Ongoing");
        // A confirmation box containing "Challenge rank" must come up before Yes.
        Assert.True(Game.Until(() => Game.Screen().Contains("Challenge rank")));
        Game.Click(Game.Root + "System_Frame(Clone)/Frame_01/Button_yes");
    }

    [Fact]
    public void ArenaLobbyListsOpponentsShopAndStartsAFight() => Isolated.Run(typeof(PvPTests), nameof(Lobby));

    public static void Lobby()
    {
        OpenLobby();
        // A new player starts with 5 tries.
        Assert.Equal("Tries left: 5(+0)", Text(PvP + "PVPMain/word_PKtimes"));
        Assert.Equal(GPvPStageUI.mPlayerRank.ToString(), Text(PvP + "PVPMain/word_Rank1"));
        Panel("But_famous", "Rewards");     // the shop: PvPShop rows, none affordable with 0 points
        Assert.Equal("Cost 5: CoinsX1000", Text(PvP + "ClipPanel/RewardBtn1/word_Prize"));
        Assert.Equal("[fff799]Not yet[-]", Text(PvP + "ClipPanel/RewardBtn1/Button_Ongoing/word_Ongoing"));
        Back();
        Panel("But_famousRank", "Renown ranking");
        Assert.Contains("word_Prize \"Tester Renown 0 Rookie\"", Game.Screen());
        Back();
        Challenge();
        Assert.True(Game.Until(() => PuzzlePvP.mIsInitOver), Game.Screen());
        // One challenge was spent, so 5 − 1 = 4 tries are left.
        Assert.Equal(4, GGameEngine.GameMgr.mBaseType.PvpChallengeTime);
        Assert.Contains("PvPFight(Clone)/wrod/word_01LeaderName_R \"Skill: ", Game.Screen());
    }

    [Fact]
    public void ArenaFightRunsToRewardAndPointsBuyInShop() => Isolated.Run(typeof(PvPTests), nameof(Fight));

    public static void Fight()
    {
        OpenLobby();
        Challenge();
        string aReward = Game.Root + "PvPReward(Clone)/MainUI/";
        // Every round the server sent is replayed in order, each judged on its own board.
        var aRounds = new System.Collections.Generic.List<int>();
        Assert.True(Game.Until(() =>
        {
            // Checks once per round: only in the Determine state, and only when the round differs
            // from the last one recorded.
            if (PuzzlePvP.mState == PuzzlePvP.eState.Determine && (aRounds.Count == 0 || aRounds[^1] != PuzzlePvP.mNowRound))
            {
                // Rounds must come as 0, 1, 2 ... with none skipped, so the count so far equals
                // the current round.
                Assert.Equal(aRounds.Count, PuzzlePvP.mNowRound);
                aRounds.Add(PuzzlePvP.mNowRound);
                // Each gem value g maps through ExcelElementTable[g - 1] to an element and then to
                // its name. These names must equal the board's sprite names in order.
                Assert.Equal(PuzzlePvP.mPvPBattleData.AllBattleInfo[PuzzlePvP.mNowRound].GemBoard.Select(g => PuzzleConst.EleName[(int)PuzzleConst.ExcelElementTable[g - 1]]),
                    PuzzlePvP.mEleSprite.Select(s => s.spriteName));
            }
            return GameObject.Find(aReward + "word_Prize1") != null && Text(aReward + "word_Prize1") == "+10EXP";
        }, 3000), Game.Screen());
        // Every round from 0 to TotalRoundNums − 1 was seen.
        Assert.Equal(Enumerable.Range(0, PuzzlePvP.mPvPBattleData.TotalRoundNums), aRounds);
        Assert.Equal(1, PuzzlePvP.mPvPBattleData.Winner);
        Assert.Equal("Renown [ffea78] +5[-]\n\nArena points [a5ff74] +5", Text(aReward + "word_TeamPrize1"));
        // The reward raised Renown from 0 to 5.
        Assert.Equal(5, GGameEngine.GameMgr.mBaseType.Renown);
        Game.Frames(5);
        Game.Click(Game.Root + "PvPReward(Clone)/MainUI");   // back to the arena's opponent list
        Assert.True(Game.Until(() => GameObject.Find(PvP + "But_title/wrod_Bigtitle") != null && Text(PvP + "But_title/wrod_Bigtitle") == "PvP Arena"), Game.Screen());
        Game.Frames(30);
        Back();
        // The log line names the beaten opponent between colour tags and ends with a newline.
        Assert.Matches("^Challenge against \\[fff799\\]\\S+\\[-\\] succeeded\\.\n$", Text(PvP + "PVPMain/word_PKList"));
        // 5 arena points from the win.
        Assert.Equal("5", Text(PvP + "PVPMain/word_Score1"));
        Panel("But_famous", "Rewards");
        int aMoney = GGameEngine.GameMgr.mBaseType.Money;
        Game.Click(PvP + "ClipPanel/RewardBtn1/Button_Ongoing");    // 5 points for 1000 coins
        // 5 − 5 = 0 points, and the money grows by 1000.
        Assert.True(Game.Until(() => GGameEngine.GameMgr.mBaseType.Integration == 0 && GGameEngine.GameMgr.mBaseType.Money == aMoney + 1000));
        // With 0 points left, the item shows as not affordable again.
        Assert.Equal("[fff799]Not yet[-]", Text(PvP + "ClipPanel/RewardBtn1/Button_Ongoing/word_Ongoing"));
    }
}
