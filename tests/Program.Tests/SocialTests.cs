/*
 * Plays the lottery, code and friend screens, each scenario in fresh static state through
 * Isolated.Run. EnterGame logs a new player in with the tutorial off and closes the first message
 * box. Tap waits for a button, lets its screen settle and clicks it. CloseBox and AskText read the
 * one-button and two-button boxes. The invite-code and mail scenarios need two players or two
 * boots, so they run twice and pass data between the runs through an array or a save directory.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// J9 (LotteryUI: rewards, draws, fan codes; serial codes in OtherUI) and J10 (FriendUI: friends, requests, mail).
public class SocialTests
{
    const string L = Game.Root + "LotteryUI(Clone)/", F = Game.Root + "FriendUI(Clone)/", Box = Game.Root + "System_Frame_One(Clone)/";

    // A new player with the tutorial off: after the notice box the game goes on to the rewards waiting.
    static void EnterGame(string iSaveDir = null)
    {
        DefineProgram.mIsOpenTeach = false;
        Game.LoginNewPlayer(iSaveDir: iSaveDir);
        CloseBox();
    }

    /// <summary>
    /// A missing object counts as not shown, and so does one under an inactive parent, because
    /// activeInHierarchy is used.
    /// </summary>
    static bool Shown(string iPath) => GameObject.Find(iPath)?.activeInHierarchy == true;

    static string Text(string iPath) => GameObject.Find(iPath).GetComponent<UILabel>().text;

    // Waits for the one-button message box to show its text, closes it and returns the text.
    static string CloseBox()
    {
        // The box closes only after its text has been read, because the label is gone once the box
        // is closed.
        Assert.True(Game.Until(() => Shown(Box + "Frame_01/word_01")), "message box " + Game.Screen());
        string aText = Text(Box + "Frame_01/word_01");
        Game.Click(Box + "SlicedSprite (Share_black_04a)");
        return aText;
    }

    // Taps a button once its screen has moved in, and lets the next screen move in.
    static void Tap(string iPath)
    {
        // Fails with the whole screen dump when the button never becomes clickable.
        Assert.True(Game.Until(() => Game.Clickable(iPath)), "no button " + iPath + "\n" + Game.Screen());
        Game.Frames(15);
        Game.Click(iPath);
        Game.Frames(30);
    }

    static string AskText()
    {
        // Waits for the two-button box but leaves it open, so the caller chooses Yes or No.
        Assert.True(Game.Until(() => Shown(Game.Root + "System_Frame(Clone)/Frame_01/word_01")), "question box");
        return Text(Game.Root + "System_Frame(Clone)/Frame_01/word_01");
    }

    // The rewards waiting after login open by themselves.
    static void RewardsShown()
    {
        Assert.True(Game.Until(() => Shown(L + "Reward/ClipPanel/RewardBtn1")), "rewards waiting " + Game.Screen());
    }

    /// <summary>
    /// Counts only filled bag slots: those with an ItemID above 0.
    /// </summary>
    static int Pets() => GGameEngine.GameMgr.mBaseType.HeroBag.Count(p => p.ItemID > 0);

    [Fact]
    public void LotteryJob() => Isolated.Run(typeof(SocialTests), nameof(Lottery));

    public static void Lottery()
    {
        EnterGame();
        RewardsShown();
        Assert.Contains("Welcome gift", Text(L + "Reward/ClipPanel/RewardBtn1/word_Prize"));
        Tap(L + "Reward/ClipPanel/RewardBtn1/Button_Ongoing");
        Assert.True(Game.Until(() => Shown(Game.Root + "Reward_Frame(Clone)/Frame/word_Reward02")), "reward box");
        // Claiming the welcome gift brings the friendly points to 300.
        Assert.Equal((ushort)300, GGameEngine.GameMgr.mBaseType.FriendlyValue);
        Tap(Game.Root + "Reward_Frame(Clone)/SlicedSprite (Share_black_04a)");
        Tap(L + "Reward/But_title/Btn_back");

        int aPets = Pets();
        Tap(L + "LotteryMainPanel/ClipPanel/FightBtn1/event");
        // The friend-point draw asks first, showing 300 points and 1 draw.
        Assert.Equal("Friend points: 300\nDraws: 1", AskText());
        Tap(Game.Root + "System_Frame(Clone)/Frame_01/Button_yes");
        // The draw's box object sits at the scene root, so this path has no Game.Root prefix.
        Tap("cho_01h(Clone)/Box02");
        // Waits up to 600 for the new pet's information panel.
        Assert.True(Game.Until(() => Shown(Game.Root + "NewMainUI(Clone)/Information/title/word_title"), 600), "new pet " + Game.Screen());
        Assert.Equal(aPets + 1, Pets());
        // The draw cost 200 points: 300 − 200 = 100.
        Assert.Equal((ushort)100, GGameEngine.GameMgr.mBaseType.FriendlyValue);
        // The first record of the new-pet save file holds a 1-based bag slot, hence aNew - 1 when
        // indexing HeroBag.
        ushort aNew = (ushort)GLoadFileMgr.pGetNewPetSavefile.GetRecordByIndex(0).Index;
        rPetType aPet = GLoadFileMgr.pPetFile.GetRecordByID(GGameEngine.GameMgr.mBaseType.HeroBag[aNew - 1].ItemID);
        Assert.Equal(aPet.NAME, Text(Game.Root + "NewMainUI(Clone)/Information/title/word_title"));
    }

    [Fact]
    public void DiamondDrawNeeds150Diamonds() => Isolated.Run(typeof(SocialTests), nameof(DiamondDraw));

    public static void DiamondDraw()
    {
        EnterGame();
        RewardsShown();
        Tap(L + "Reward/But_title/Btn_back");
        int aPets = Pets();
        Tap(L + "LotteryMainPanel/ClipPanel/FightBtn2/event");
        // 100 diamonds are fewer than the 150 a draw needs, so the box offers to buy more.
        Assert.Equal("Diamonds: 100\nDraws: 0\nYou need 150 diamonds for a draw. Buy diamonds?", AskText());
        Tap(Game.Root + "System_Frame(Clone)/Frame_01/Button_no");
        Game.Frames(60);
        Assert.Equal(aPets, Pets());
        // Answering No leaves the pets and the 100 real diamonds unchanged.
        Assert.Equal(100u, GGameEngine.GameMgr.mBaseType.GoldMoney.Real);
    }

    [Fact]
    public void UnknownFanCodeShowsTheServersAnswer() => Isolated.Run(typeof(SocialTests), nameof(FanCode));

    public static void FanCode()
    {
        EnterGame();
        RewardsShown();
        Assert.Contains("Fan code gift", Text(L + "Reward/ClipPanel/RewardBtn2/word_Prize"));
        Tap(L + "Reward/ClipPanel/RewardBtn2/Button_Ongoing");
        // Fills the fan-code input with a code the server does not know.
        Player.Command("type " + L + "Reward/InputFansCode/Frame_01/IDInput ABC123", Console.Out);
        Tap(L + "Reward/InputFansCode/Frame_01/Button_yes");
        Assert.Equal("No such fan code: ABC123", CloseBox());
        // The points stay at the starting 100, because this run never claimed the welcome gift.
        Assert.Equal((ushort)100, GGameEngine.GameMgr.mBaseType.FriendlyValue);
    }

    [Fact]
    public void SerialCodeGivesItsDiamondsOnce() => Isolated.Run(typeof(SocialTests), nameof(SerialCode));

    public static void SerialCode()
    {
        EnterGame();
        const string O = Game.Root + "OtherUI(Clone)/";
        Tap(Game.Root + "NewMainUI(Clone)/MainUI_Btn/But_other");
        Tap(O + "OtherMainPanel/ClipPanel/FightBtn4/event");
        // The same code twice: the first time gives 50 diamonds and the second is refused. The gem
        // label shows 150 (100 + 50) after both.
        foreach (string aAnswer in new[] { "Received 50 diamonds.", "Unknown or used serial code." })
        {
            Player.Command("type " + O + "Serial/Serial/word_SerialNum WELCOME50", Console.Out);
            Tap(O + "Serial/Serial/SendBtn");
            Assert.Equal(aAnswer, CloseBox());
            Assert.Equal("150", Text(Game.Root + "NewMainUI(Clone)/MainUi_sWord/Word_gem"));
            Game.Frames(30);    // the button takes a code each 2 seconds
        }
    }

    [Fact]
    public void InviteCodeOfAnotherPlayerIsAcceptedOnce()
    {
        // The two runs cannot share static fields, so the first run writes the code into this
        // array, created out here, and the second run gets it as an argument.
        string[] aCode = new string[1];
        Isolated.Run(typeof(SocialTests), nameof(ReadInviteCode), (object)aCode);
        Isolated.Run(typeof(SocialTests), nameof(EnterInviteCode), aCode[0]);
    }

    const string Coupon = Game.Root + "OtherUI(Clone)/CouponCode/";

    public static void ReadInviteCode(string[] oCode)
    {
        EnterGame();
        Tap(Game.Root + "NewMainUI(Clone)/MainUI_Btn/But_other");
        Tap(Game.Root + "OtherUI(Clone)/OtherMainPanel/ClipPanel/FightBtn6/event");
        // Takes the part of the label after the first colon as the code.
        oCode[0] = Text(Coupon + "Prize/CouponMoveObj/word_Service").Split(':')[1];
    }

    public static void EnterInviteCode(string iCode)
    {
        EnterGame();
        Tap(Game.Root + "NewMainUI(Clone)/MainUI_Btn/But_other");
        // The first entry of the code is rewarded and the second is refused.
        foreach (string aAnswer in new[] { "Invitation reward received.", "You already used an invitation code." })
        {
            // The coupon screen is reopened on each round.
            Tap(Game.Root + "OtherUI(Clone)/OtherMainPanel/ClipPanel/FightBtn6/event");
            Tap(Coupon + "Prize/CouponMoveObj/Button_Sure");
            Player.Command("type " + Coupon + "CodeEnter/CodeInput " + iCode, Console.Out);
            Tap(Coupon + "CodeEnter/Button_Sure");
            Assert.Equal(aAnswer, CloseBox());
        }
    }

    [Fact]
    public void FriendJob() => Isolated.Run(typeof(SocialTests), nameof(Friends));

    public static void Friends()
    {
        EnterGame();
        Tap(Game.Root + "NewMainUI(Clone)/MainUI_Btn/But_friend");
        Tap(F + "FriendMainPanel/ClipPanel/FightBtn3/event");
        Assert.Equal("Tobi", Text(F + "Management/ClipPanel/AddFriend2/fh_base/word_Player"));
        // Accepts the request in the second slot. The next request then moves into that same slot.
        Tap(F + "Management/ClipPanel/AddFriend2/fh_base/Button_ok");
        Assert.Equal("You have a new friend!", CloseBox());
        Assert.Equal("Kael", Text(F + "Management/ClipPanel/AddFriend2/fh_base/word_Player"));
        Tap(F + "Management/ClipPanel/AddFriend2/fh_base/Button_no");
        Assert.Equal("The request was declined.", CloseBox());

        // Opens the first letter of the management list.
        Tap(F + "Management/ClipPanel/Letter1/fh_base");
        Assert.Equal("Welcome! Glad to have you here.", Text(F + "Read/Read/word_Letterword"));
        Tap(F + "Read/Read/btn_reply");
        Player.Command("type " + F + "Send/Send/word_Letterword Thanks, Mira!", Console.Out);
        Tap(F + "Send/Send/send_btn");
        Assert.Equal("Letter sent.", CloseBox());

        Game.Frames(30);
        Tap(F + "Management/Title/Btn_back");
        Tap(F + "FriendMainPanel/ClipPanel/FightBtn1/event");
        Assert.Equal("Mira", Text(F + "FriendHelp/ClipPanel/FriendBtn1/Button_01/word_Name"));
        Assert.Equal("Tobi", Text(F + "FriendHelp/ClipPanel/FriendBtn2/Button_01/word_Name"));
        // The friend list holds exactly two entries, in this order.
        Assert.Null(GameObject.Find(F + "FriendHelp/ClipPanel/FriendBtn3"));

        // The letter list of friends keeps its letter buttons when it is sorted.
        Tap(F + "FriendHelp/title/Btn_back");
        Tap(F + "FriendMainPanel/ClipPanel/FightBtn4/event");
        // After sorting, the list must show letter buttons and no friend buttons.
        Tap(F + "FriendHelp/rule_btn");
        Assert.True(Game.Until(() => GameObject.Find(F + "FriendHelp/ClipPanel/SendMessageBtn1") != null), Game.Screen());
        Assert.Null(GameObject.Find(F + "FriendHelp/ClipPanel/FriendBtn1"));
    }

    [Fact]
    public void SearchByIdSendsRequestOrSaysNotFound() => Isolated.Run(typeof(SocialTests), nameof(Search));

    public static void Search()
    {
        EnterGame();
        Tap(Game.Root + "NewMainUI(Clone)/MainUI_Btn/But_friend");
        Tap(F + "FriendMainPanel/ClipPanel/FightBtn2/event");
        // Searches for an existing player by ID.
        Player.Command("type " + F + "Search/Search/word_IdDrass 100001003", Console.Out);
        Tap(F + "Search/Search/search_btn");
        Assert.StartsWith("Name :Kael", Text(F + "Search/Search/word_Player"));
        // The line ends with that player's friend count over the friend limit of the level-15
        // record in the personal table.
        Assert.EndsWith(":[a5ff74]1/" + GLoadFileMgr.pPersonalFile.GetRecordByID(15).CurrFriend + "[-]", Text(F + "Search/Search/word_Player"));   // Kael (level 15): one friend
        Tap(F + "Search/Search/But_AddFriend");
        Assert.Equal("Friend request sent.", CloseBox());
        Game.Frames(30);
        Player.Command("type " + F + "Search/Search/word_IdDrass 12345", Console.Out);
        Tap(F + "Search/Search/search_btn");
        // An unknown ID gives a not-found message instead of player details.
        Assert.Equal("Player not found.", CloseBox());
    }

    [Fact]
    public void DeleteFriend() => Isolated.Run(typeof(SocialTests), nameof(Delete));

    public static void Delete()
    {
        EnterGame();
        Tap(Game.Root + "NewMainUI(Clone)/MainUI_Btn/But_friend");
        Tap(F + "FriendMainPanel/ClipPanel/FightBtn1/event");
        Assert.Equal("Mira", Text(F + "FriendHelp/ClipPanel/FriendBtn1/Button_01/word_Name"));
        Tap(F + "FriendHelp/ClipPanel/FriendBtn1/Button_01");
        // Delete asks a question first. AskText only waits for it, and Yes confirms.
        Tap(Game.Root + "NewMainUI(Clone)/Confirm/InfoPanel/BtnPanel/Button_delete");
        AskText();
        Tap(Game.Root + "System_Frame(Clone)/Frame_01/Button_yes");
        Assert.Equal("Friend removed.", CloseBox());
        // The friend with FriendManID 100001001 must be gone from the role's friend list.
        Assert.DoesNotContain(GGameEngine.GameMgr.mBaseType.FriendList, f => f.FriendManID == 100001001);
        // The on-screen list must empty as well.
        Assert.True(Game.Until(() => GameObject.Find(F + "FriendHelp/ClipPanel/FriendBtn1") == null), "list emptied");
    }

    // Letters are kept in <ManID>/Mail.bin: a letter read in one boot is listed, read, in the next boot, until deleted.
    [Fact]
    public void MailKeptAcrossBoots()
    {
        // One directory for both runs: the first run reads a letter, and the second boots from
        // what it saved.
        string aDir = Game.NewSaveDir();
        Isolated.Run(typeof(SocialTests), nameof(ReadLetter), aDir);
        Isolated.Run(typeof(SocialTests), nameof(RebootAndDeleteLetter), aDir);
    }

    public static void ReadLetter(string iSaveDir)
    {
        EnterGame(iSaveDir);
        Tap(Game.Root + "NewMainUI(Clone)/MainUI_Btn/But_friend");
        Tap(F + "FriendMainPanel/ClipPanel/FightBtn3/event");
        // Only opens the letter, so its read state is what must reach Mail.bin under the role's
        // ManID.
        Tap(F + "Management/ClipPanel/Letter1/fh_base");
    }

    public static void RebootAndDeleteLetter(string iSaveDir)
    {
        // Set again, because this run starts with fresh static state.
        DefineProgram.mIsOpenTeach = false;
        Game.Boot(iSaveDir);
        // Nothing logs in here: the boot logs in by itself, and the first box is the notice.
        CloseBox();
        Tap(Game.Root + "NewMainUI(Clone)/MainUI_Btn/But_friend");
        Tap(F + "FriendMainPanel/ClipPanel/FightBtn3/event");
        Assert.Equal("[fff799]Mira[-]", Text(F + "Management/ClipPanel/Letter1/fh_base/word_gamer"));
        // The read mark must come from the save file, because in this boot the letter has not been
        // opened yet.
        Assert.True(Shown(F + "Management/ClipPanel/Letter1/fh_base/Button_readok"), "read before");
        Tap(F + "Management/ClipPanel/Letter1/fh_base");
        Tap(F + "Read/Read/btn_delete");
        // Deleting removes the only letter from memory.
        Assert.Equal(0, GLoadFileMgr.pMailSaveFile.GetRecordAmount());
        Assert.True(Game.Until(() => Shown(F + "Management/ClipPanel/AddFriend1")), "requests only " + Game.Screen());
        // Reloads Mail.bin from disk to show the deletion was saved as well.
        GLoadFileMgr.pMailSaveFile.LoadDataFromFile(GGameEngine.GameMgr.mBaseType.ManID + "/Mail.bin");
        Assert.Equal(0, GLoadFileMgr.pMailSaveFile.GetRecordAmount());
    }
}
