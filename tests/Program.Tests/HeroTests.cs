/*
 * Drives the hero and store screens by clicking through a freshly booted game and checks the
 * labels and the role's state against the pet, growth, personal and string tables. Each Fact runs
 * its static body through Isolated.Run, so every body logs in a new player on its own. Each body
 * first reaches the main screen and then opens one function of the hero or store menu. Results
 * that depend on a server reply are awaited with Game.Until, while labels filled locally are read
 * right after the taps.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class HeroTests
{
    const string Hero = Game.Root + "HeroUI(Clone)/", Store = Game.Root + "StoreUI(Clone)/StoreMainPanel/", Main = Game.Root + "NewMainUI(Clone)/";
    /// <summary>
    /// Icon is a prefix: the list slot number is appended, as in Icon + "4".
    /// </summary>
    const string List = Hero + "PetSelect/PetMainPanel/", Icon = List + "PetIconPanel/IconPanel1/PetIcon", Sure = Main + "Confirm/InfoPanel/BtnPanel/Button_Sure";

    // Logs in (tutorial off) and closes the welcome boxes until the main screen's buttons answer.
    static void ToMainScreen()
    {
        // With the tutorial off, login lands on the main screen instead of the story comics.
        DefineProgram.mIsOpenTeach = false;
        Game.LoginNewPlayer();
        string aBox = Game.Root + "System_Frame_One(Clone)/SlicedSprite (Share_black_04a)", aNo = Game.Root + "System_Frame(Clone)/Frame_01/Button_no";
        // At most ten rounds: each round waits for the hero button or a welcome box, closes one
        // box and lets its slide finish.
        for (int i = 0; i < 10 && !Game.Clickable(Main + "MainUI_Btn/But_hero"); i++)
        {
            // The wait's result is ignored, because the checks below and the loop condition decide
            // what happens next.
            Game.Until(() => Game.Clickable(Main + "MainUI_Btn/But_hero") || Game.Clickable(aBox) || Game.Clickable(aNo));
            if (Game.Clickable(aBox)) Game.Click(aBox);
            else if (Game.Clickable(aNo)) Game.Click(aNo);
            Game.Frames(30);
        }
    }

    // A tap, then the screen's slide (UIMove) has time to finish.
    static void Tap(string iPath) { Game.Click(iPath); Game.Frames(30); }

    static string Text(string iPath) => GameObject.Find(iPath)?.GetComponent<UILabel>().text;
    static TBaseType Role => GGameEngine.GameMgr.mBaseType;
    /// <summary>
    /// Gives the 1-based bag position that team slots store, or 0 when the pet is gone, because
    /// FindIndex gives -1: a pet in HeroBag[2] gives 3.
    /// </summary>
    static int BagIdx(ushort iPetID) => Array.FindIndex(Role.HeroBag, p => p.ItemID == iPetID) + 1;
    /// <summary>
    /// Reads the pet ID that a list icon shows from its PetAttr.
    /// </summary>
    static ushort PetOf(string iIcon) => GameObject.Find(iIcon).GetComponent<PetAttr>().mNpcID;

    /// <summary>
    /// Taps the hero button, then the chosen function: these tests use 1 for the team, 2 for
    /// mixing, 3 for evolving and 4 for selling.
    /// </summary>
    static void OpenHeroFunction(int iButton)
    {
        Tap(Main + "MainUI_Btn/But_hero");
        Tap(Hero + "HeroMainPanel/ClipPanel/FightBtn" + iButton + "/event");
    }

    [Fact]
    public void PetsJob_SwapAPetIntoTheTeamThenSellAnother() => Isolated.Run(typeof(HeroTests), nameof(PetsJob));

    public static void PetsJob()
    {
        ToMainScreen();
        OpenHeroFunction(1);
        // Taps the team's fifth slot (PetBtn4), then takes the pet at list icon 4 into it.
        Tap(Hero + "TEAM/InfoPanel1/Team/IconPanel/PetBtn4/Head/Head_Sprite");
        ushort aNewMember = PetOf(Icon + "4");
        Tap(Icon + "4/Head/Head_Sprite");
        Tap(Sure);
        Assert.Equal("Lv" + Role.HeroBag[BagIdx(aNewMember) - 1].ItemLV, Text(Hero + "TEAM/InfoPanel1/Team/IconPanel/PetBtn4/Lv_Label"));
        Tap(Hero + "TEAM/But_title/Btn_back");
        // The team changes only when the server's reply arrives, so this waits until member index
        // 3 holds the new pet's bag position.
        Assert.True(Game.Until(() => Role.TeamMemIdxAy[0].MemberIdxAy[3] == BagIdx(aNewMember)), "33.1 reply: " + string.Join(",", Role.TeamMemIdxAy[0].MemberIdxAy));

        Tap(Hero + "HeroMainPanel/ClipPanel/FightBtn4/event");
        ushort aSold = PetOf(Icon + "5");
        int aBefore = Role.Money;
        Tap(Icon + "5/Head/Head_Sprite");
        Tap(List + "PetSellPanel/Button_Sure");
        Tap(Game.Root + "System_Frame(Clone)/Frame_01/Button_yes");
        // The expected money is the money before the sale plus the sold pet's SellingUnit from the
        // pet table.
        string aMoney = (aBefore + GLoadFileMgr.pPetFile.GetRecordByID(aSold).SellingUnit).ToString();
        Assert.True(Game.Until(() => Text(Main + "MainUi_sWord/Word_money") == aMoney), Game.Screen());
        Assert.Equal(0, BagIdx(aSold));
        // The own count ends at 5/20 once the sold pet has left the bag.
        Assert.EndsWith(":5/20", Text(List + "PetSellPanel/word_Own"));
    }

    [Fact]
    public void TeamEditorShowsTheStarterTeamsTotalsFromThePetData() => Isolated.Run(typeof(HeroTests), nameof(TeamTotals));

    public static void TeamTotals()
    {
        ToMainScreen();
        OpenHeroFunction(1);
        // Team entries are 1-based bag positions, and 0 marks an empty slot, so only positive
        // entries are looked up.
        rPetType[] aTeam = Role.TeamMemIdxAy[0].MemberIdxAy.Where(i => i > 0).Select(i => GLoadFileMgr.pPetFile.GetRecordByID(Role.HeroBag[i - 1].ItemID)).ToArray();
        Assert.Equal(3, aTeam.Length);
        string aTip = Hero + "TEAM/InfoPanel1/hero_tip/word_herotip_";
        Assert.Equal(aTeam.Sum(p => p.Cost) + "/" + GLoadFileMgr.pPersonalFile.GetRecordByID(1).CurrCost, Text(aTip + "Cost_nb"));
        Assert.Equal(aTeam.Sum(p => p.HP).ToString(), Text(aTip + "HP_nb"));
        // Attack is summed for each main property 1 to 5 into Back01a to Back05a, while the
        // recovery total goes to Back06a.
        for (int i = 1; i <= 5; i++)
            Assert.Equal(aTeam.Where(p => p.MainProperty == i).Sum(p => p.ATK).ToString(), Text(aTip + "Back0" + i + "a_nb"));
        Assert.Equal(aTeam.Sum(p => p.RCV).ToString(), Text(aTip + "Back06a_nb"));
        Assert.EndsWith(GLoadFileMgr.pPetLSkillFile.GetSkillNameByID(aTeam[0].LSkill_ID), Text(aTip + "2A"));
    }

    [Fact]
    public void MixPreviewComesFromThePetDataAndTheServerGivesWhatItShowed() => Isolated.Run(typeof(HeroTests), nameof(MixPreview));

    public static void MixPreview()
    {
        ToMainScreen();
        OpenHeroFunction(2);
        ushort aMain = PetOf(Icon + "0");
        Tap(Icon + "0/Head/Head_Sprite");
        Tap(Sure);
        Tap(Hero + "PetMIX/MainPanel/Button_choices");
        ushort[] aStuff = { PetOf(Icon + "4"), PetOf(Icon + "5") };
        Tap(Icon + "4/Head/Head_Sprite");
        Tap(Icon + "5/Head/Head_Sprite");
        Tap(List + "PetSellPanel/Button_Sure");

        // EXP = the materials' FeedExpUnit x level; level from PetGrowing; coins = main level(1) x 100 x materials
        rPetType aData = GLoadFileMgr.pPetFile.GetRecordByID(aMain);
        // Each material adds its FeedExpUnit times its level: two level-1 materials with
        // FeedExpUnit 10 give 20.
        uint aExp = (uint)aStuff.Sum(p => GLoadFileMgr.pPetFile.GetRecordByID(p).FeedExpUnit * Role.HeroBag[BagIdx(p) - 1].ItemLV);
        int aLv = 1;
        while (GLoadFileMgr.pPetGrowFile.GetTotalExpForLv((byte)(aLv + 1), aData.ExpTableID) <= aExp) aLv++;
        string aPanel = Hero + "PetMIX/MainPanel/";
        Assert.EndsWith(":" + aExp, Text(aPanel + "Pet_matrial/word_heroMIX_05"));
        // The label shows the new level and the exp still missing to the next one, 30 - 20 = 10 in
        // that example.
        Assert.Equal("Lv" + aLv + "\n" + (GLoadFileMgr.pPetGrowFile.GetTotalExpForLv((byte)(aLv + 1), aData.ExpTableID) - aExp), Text(aPanel + "Heromix/word_heroMIX_03_nb"));
        int aCost = 100 * aStuff.Length, aBefore = Role.Money;
        Assert.Equal(aCost.ToString(), Text(aPanel + "Heromix/word_heroMIX_04_nb"));

        Tap(aPanel + "Button_Stat");
        // The result label changes only after the server answers the mix; the bag is checked after
        // that.
        Assert.True(Game.Until(() => Text(aPanel + "Heromix/word_heroMIX_02_nb")?.StartsWith(aLv + "\n") == true, 900), Game.Screen());
        Assert.Equal((ushort)aLv, Role.HeroBag[BagIdx(aMain) - 1].ItemLV);
        Assert.Equal(aExp, Role.HeroBag[BagIdx(aMain) - 1].CurrExp);
        Assert.All(aStuff, p => Assert.Equal(0, BagIdx(p)));
        Assert.Equal((aBefore - aCost).ToString(), Text(Main + "MainUi_sWord/Word_money"));
    }

    [Fact]
    public void EvolveIsRefusedWithoutTheMaterialThePetTableAsks() => Isolated.Run(typeof(HeroTests), nameof(EvolveRefused));

    // Flame Pup evolves with an Egg Golem, which a new player has not: the server refuses, nothing is taken.
    public static void EvolveRefused()
    {
        ToMainScreen();
        OpenHeroFunction(3);
        // Finds the list icon among slots 0 to 6 that holds pet ID 1.
        string aIcon = Enumerable.Range(0, 7).Select(i => Icon + i).First(i => GameObject.Find(i) != null && PetOf(i) == 1);
        Tap(aIcon + "/Head/Head_Sprite");
        Tap(Sure);
        // The red 0/1 shows that the required material is missing.
        Assert.Equal("[ff0000]0/1[-]", Text(Hero + "MIX_UP/MainPanel/Pet_mix/word_have_01A"));
        int aMoney = Role.Money, aPets = Role.HeroBag.Count(p => p.ItemID > 0);
        Tap(Hero + "MIX_UP/MainPanel/Button_Sure");
        Assert.True(Game.Until(() => Text(Game.Root + "System_Frame_One(Clone)/Frame_01/word_01") == "Evolve failed."), Game.Screen());
        Assert.NotEqual(0, BagIdx(1));
        Assert.Equal(aMoney, Role.Money);
        Assert.Equal(aPets, Role.HeroBag.Count(p => p.ItemID > 0));
    }

    [Fact]
    public void StoreJob_UnpaidDiamondsAreReportedThenDiamondsBuyBagSlots() => Isolated.Run(typeof(HeroTests), nameof(StoreJob));

    public static void StoreJob()
    {
        ToMainScreen();
        Tap(Main + "MainUI_Btn/But_store");
        Tap(Store + "ClipPanel/FightBtn1/event");
        // The store has switched to the diamond list once its title reads string 147.
        Assert.True(Game.Until(() => Text(Store + "But_title/wrod_Bigtitle") == GLoadFileMgr.pStringsFile.GetTextByID(147)));
        Tap(Store + "ClipPanel/FightBtn1/event");
        // Buying diamonds ends with this cancel message, and the buy stage goes back to 0.
        Assert.True(Game.Until(() => Text(Game.Root + "System_Frame_One(Clone)/Frame_01/word_01") == "purchase cancelled: nothing was paid"), Game.Screen());
        Assert.Equal(0, GStoreUI.mBuyMoneyStage);
        Tap(Game.Root + "System_Frame_One(Clone)/SlicedSprite (Share_black_04a)");

        Tap(Store + "But_title/Btn_back");
        // A new player holds 6 of 20 bag slots; one purchase raises the limit to 25 and leaves 70
        // gems.
        Assert.True(Game.Until(() => Text(Store + "ClipPanel/FightBtn3/event/word_event")?.EndsWith("6/20") == true));
        Tap(Store + "ClipPanel/FightBtn3/event");
        Assert.True(Game.Until(() => Text(Game.Root + "System_Frame_One(Clone)/Frame_01/word_01")?.EndsWith("25") == true), Game.Screen());
        Assert.Equal("70", Text(Main + "MainUi_sWord/Word_gem"));
        Assert.Equal(1, Role.BuyHeroBagTimes);
        Assert.EndsWith("6/25", Text(Store + "ClipPanel/FightBtn3/event/word_event"));
    }
}
