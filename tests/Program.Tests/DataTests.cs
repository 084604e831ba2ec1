using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

// Rules of the data tables and save files (TLoadFile and the table methods the jobs use).
public class DataTests
{
    /// <summary>
    /// The shipped data folder, found from the repository root so the test does not depend on the
    /// working folder.
    /// </summary>
    static readonly string sData = Path.Combine(Player.FindRepoRoot(), "src", "Assets", "Resources", "Data");

    /// <summary>
    /// LoadJson is called through dynamic so one helper serves every table class. The same object
    /// is returned for use inline.
    /// </summary>
    static T Load<T>(T iFile, string iJson)
    {
        ((dynamic)iFile).LoadJson(Encoding.UTF8.GetBytes(iJson));
        return iFile;
    }

    // Records are found by ID (number or text) and listed in file order; an unknown ID or index gives null, a
    // missing data file (null bytes) an empty table; Strings gives "" for an unknown text.
    [Fact]
    public void TableRecordsByIDInFileOrder()
    {
        // Keys are unquoted and strings single-quoted, and the loader accepts both.
        TStringsFile aFile = Load(new TStringsFile(), "[{ID:5,String:'five'},{ID:2,String:'two'}]");
        Assert.Equal(2, aFile.GetRecordAmount());
        Assert.Equal("two", aFile.GetRecordByID(2).String);
        // The ID as text ("5") finds the same record as the number.
        Assert.Equal("five", aFile.GetRecordByID("5").String);
        // Index 0 is the first record in the file (ID 5), not the lowest ID.
        Assert.Equal("five", aFile.GetRecordByIndex(0).String);
        Assert.Equal("two", aFile.GetTextByID(2));
        Assert.Null(aFile.GetRecordByID(3));
        Assert.Null(aFile.GetRecordByID("x"));
        Assert.Null(aFile.GetRecordByIndex(2));
        // Past-the-end and negative indexes both give null rather than throwing.
        Assert.Null(aFile.GetRecordByIndex(-1));
        Assert.Equal(string.Empty, aFile.GetTextByID(3));
        // Null bytes, as for a missing file, drop the records loaded before.
        aFile.LoadJson(null);
        Assert.Equal(0, aFile.GetRecordAmount());
        Assert.Null(aFile.GetRecordByID(5));
    }

    // A save file written during play is what the next start reads: added, replaced (in place), deleted and
    // cleared records persist at once; a missing file is an empty save; GetEmpty gives the lowest free ID.
    [Fact]
    public void SaveIsReadBackOnTheNextStart() => Isolated.Run(typeof(DataTests), nameof(SaveReadBack));

    public static void SaveReadBack()
    {
        // A new temporary save folder for each run, so no earlier save is read.
        PlayerLoop.Init(Path.Combine(Player.FindRepoRoot(), "src", "Assets"), Path.Combine(Path.GetTempPath(), "PuzzleData" + Guid.NewGuid().ToString("N")));
        // Each call builds a new table and reads the file from disk, as the next start does.
        Func<TFortumoSaveFile> aStart = () => { TFortumoSaveFile f = new TFortumoSaveFile(); f.LoadDataFromFile("1001/Fortumo.bin", 99); return f; };
        TFortumoSaveFile aSave = aStart();
        Assert.Equal(0, aSave.GetRecordAmount());
        // On an empty save the lowest free ID is 1.
        Assert.Equal(1, aSave.GetEmpty());
        aSave.AddData(1, new rFortumoSaveType { ID = 1, Count = 1 });
        aSave.AddData(2, new rFortumoSaveType { ID = 2, Count = 2 });
        aSave.AddData(3, new rFortumoSaveType { ID = 3, Count = 3 });
        aSave.DelData("1");
        // After ID 1 is deleted it is free again, even though 2 and 3 are taken.
        Assert.Equal(1, aSave.GetEmpty());
        // Adding an existing ID replaces that record in place, so the order stays 2, 3.
        aSave.AddData(2, new rFortumoSaveType { ID = 2, Count = 9, IsDone = true });
        TFortumoSaveFile aNext = aStart();
        // File order after the delete and the replace: 2, then 3.
        Assert.Equal(new[] { 2, 3 }, new[] { aNext.GetRecordByIndex(0).ID, aNext.GetRecordByIndex(1).ID }.Select(i => (int)i));
        Assert.True(aNext.GetRecordByID(2).IsDone);
        Assert.Equal(9, aNext.GetRecordByID(2).Count);
        Assert.Null(aNext.GetRecordByID(1));
        // Clearing persists too: the next start finds no records.
        aNext.ClearData();
        Assert.Equal(0, aStart().GetRecordAmount());
    }

    // Every table file loads into the table TGameMgr.LoadData puts it in, with at least one record.
    [Fact]
    public void EveryDataFileLoadsIntoItsTable()
    {
        Dictionary<string, object> aTables = new Dictionary<string, object>
        {
            ["Monster"] = new TMonsterFile(), ["NormalWar"] = new TNormalWarFile(), ["Scene"] = new TSceneFile(),
            ["Personal"] = new TPersonalFile(), ["Strings"] = new TStringsFile(), ["Pet"] = new TPetFile(),
            ["PetSkill"] = new TPetSkillFile(), ["PetGrowing"] = new TPetGrowFile(), ["PetLSkill"] = new TPetLSkillFile(),
            ["StoryWar"] = new TStoryWarFile(), ["WeekWar"] = new TWeekWarFile(), ["Sound"] = new TSoundFile(),
            ["Remind"] = new TRemind(), ["WarAvailPeriod"] = new TWarAvailPeriodFile(), ["SkillBuff"] = new TSkillBuffFile(),
            ["StroyPicName"] = new TStroyPicFile(), ["FirstSuccess"] = new TFirstSuccessFile(), ["Thing"] = new ThingFile(),
            ["ServerList"] = new TServerListFile(), ["GasfaponCAL"] = new TGasfaponCALFile(), ["PetUpCAL"] = new TPetUpCALFile(),
            ["MonSkillMode"] = new TMonSkillModeFile(), ["MonSkill"] = new TMonSkillFile(), ["PvPShop"] = new TPvPShop(),
            ["PvpBonus"] = new TPvpBonusFile(), ["Mark"] = new TMark(), ["FBPost"] = new TFBPost(),
        };
        // The table list must match the .txt files exactly. A new file without a table, or a table
        // without a file, fails here.
        Assert.Equal(aTables.Keys.OrderBy(k => k), Directory.GetFiles(sData, "*.txt").Select(Path.GetFileNameWithoutExtension).OrderBy(k => k));
        foreach (KeyValuePair<string, object> aTable in aTables)
        {
            dynamic aFile = aTable.Value;
            aFile.LoadJson(File.ReadAllBytes(Path.Combine(sData, aTable.Key + ".txt")));
            // The key is the failure message, naming the table that came up empty.
            Assert.True(aFile.GetRecordAmount() > 0, aTable.Key);
        }
    }

    // GLoginUI connects to one of the IPs of its group (DefineProgram.mLanguageID, or 97 + the server button);
    // the shipped list points every group it uses to this machine.
    [Fact]
    public void ServerListGivesTheGroupsIPs()
    {
        TServerListFile aFile = Load(new TServerListFile(), "[{ID:1,GroupNo:1,GSIP:'a'},{ID:2,GroupNo:98,GSIP:'b'},{ID:3,GroupNo:1,GSIP:'c'}]");
        // Every IP of the group, in file order. The row of another group is left out.
        Assert.Equal(new[] { "a", "c" }, aFile.GetRandomGSIPByDBNo(1));
        Assert.Equal(new[] { "b" }, aFile.GetRandomGSIPByDBNo(98));
        // An unknown group gives an empty list, not null.
        Assert.Empty(aFile.GetRandomGSIPByDBNo(99));
        aFile.LoadJson(File.ReadAllBytes(Path.Combine(sData, "ServerList.txt")));
        // Distinct lets a group have several rows, as long as they all point to 127.0.0.1.
        foreach (byte aGroup in new[] { (byte)DefineProgram.mLanguageID, (byte)98, (byte)99 })
            Assert.Equal(new[] { "127.0.0.1" }, aFile.GetRandomGSIPByDBNo(aGroup).Distinct());
    }

    // Pet levels (GHeroUI mixing): the exp of one level is the column of the pet's grow type, and the exp to reach
    // a level is the sum over the levels below it.
    [Fact]
    public void PetExpFollowsItsGrowType()
    {
        TPetGrowFile aFile = Load(new TPetGrowFile(),
            "[{ID:1,F100WType:10,F500WType:70},{ID:2,F100WType:20,F500WType:80},{ID:3,F100WType:25,F500WType:90}]");
        // Type1 reads the F100WType column and Type7 reads F500WType (20 and 80 for level 2).
        Assert.Equal(20, aFile.GetExpType(2, (byte)EGrowType.Type1));
        Assert.Equal(80, aFile.GetExpType(2, (byte)EGrowType.Type7));
        // A level with no row gives 0.
        Assert.Equal(0, aFile.GetExpType(9, 1));
        Assert.Equal(0u, aFile.GetTotalExpForLv(1, 1));
        // Reaching level 3 sums levels 1 and 2: 10 + 20 = 30 for type 1, 70 + 80 = 150 for type 7.
        // Level 3's own row is not counted.
        Assert.Equal(30u, aFile.GetTotalExpForLv(3, 1));
        Assert.Equal(150u, aFile.GetTotalExpForLv(3, 7));
    }

    // A dated stage (WarKind 8) is open on the server's week day its WarAvailPeriod kind names (day 0 = Sunday,
    // as GFightStageUI passes DayOfWeek), and only rows of this language (DefineProgram.mLanguageID) or 100 count.
    [Fact]
    public void WarPeriodOpensOnItsWeekDays()
    {
        // aDays[k] lists the week days that kind k opens. Index 0 is unused, and kinds 8 and 15
        // open every day.
        string[] aDays = { "", "1", "2", "3", "4", "5", "6", "0", "0123456", "13", "24", "560", "14", "25", "60", "0123456" };
        // Version 100 rows count for every language.
        string aJson = string.Join(",", Enumerable.Range(1, 15).Select(k => "{ID:" + k + ",version:100,WarID:" + k + ",WarKind:" + k + "}"));
        TWarAvailPeriodFile aFile = Load(new TWarAvailPeriodFile(),
            "[" + aJson + ",{ID:16,version:" + (DefineProgram.mLanguageID + 1) + ",WarID:16,WarKind:15},{ID:17,version:" + DefineProgram.mLanguageID + ",WarID:17,WarKind:15}]");
        for (int k = 1; k <= 15; k++)
            for (int d = 0; d < 7; d++)
                Assert.True(aDays[k].Contains((char)('0' + d)) == (aFile.GetDataByIDAndKind((ushort)k, (byte)d) != null), "kind " + k + " day " + d);
        Assert.Null(aFile.GetDataByIDAndKind(16, 1));
        Assert.Equal(17, aFile.GetDataByIDAndKind(17, 1).ID);
        Assert.Null(aFile.GetDataByIDAndKind(99, 1));
    }

    // The periodical stage screen: stages under a main stage in file order (the n-th from 1), its names, the gem
    // prize only while the stage's DoneMark is not set, and the battle-again reward kind (Revived 2).
    [Fact]
    public void WeekWarStagesUnderTheirMainStage() => Isolated.Run(typeof(DataTests), nameof(WeekWarStages));

    public static void WeekWarStages()
    {
        TWeekWarFile aFile = Load(new TWeekWarFile(), "[" +
            "{ID:2001,MainStageIdx:21,MainStageName:'Daily',BattleName:'A',DoneMark:1201,ClearGemPrize:5}," +
            "{ID:2002,MainStageIdx:21,MainStageName:'Daily',BattleName:'B',DoneMark:1202}," +
            "{ID:3001,MainStageIdx:22,MainStageName:'Tower',BattleName:'C',Revived:2}," +
            "{ID:2003,MainStageIdx:21,MainStageName:'Daily',BattleName:'D'}]");
        // Three stages under 21 count, even though 3001 lies between them in the file.
        Assert.Equal(3, aFile.GetSecondStageNum(21));
        Assert.Equal(0, aFile.GetSecondStageNum(23));
        // 2 is the file index of the third row, the one under main stage 22.
        Assert.Equal(2, aFile.GetSecondStageIdx(22));
        // n counts from 1 over rows of the main stage only: 3 skips 3001 to reach 2003, and 4 is
        // past the end (0).
        Assert.Equal(2001, aFile.GetSecondStageID(21, 1));
        Assert.Equal(2003, aFile.GetSecondStageID(21, 3));
        Assert.Equal(0, aFile.GetSecondStageID(21, 4));
        Assert.Equal("Tower", aFile.GetMainStageName(22));
        Assert.Equal(string.Empty, aFile.GetMainStageName(23));
        Assert.Equal("B", aFile.GetSecondStageName(2002));
        Assert.Equal(3001, aFile.GetRecordByMainStage(22).ID);
        Assert.Equal(2, aFile.GetReceiveKind(3001));
        Assert.Equal(0, aFile.GetReceiveKind(9999));
        // GetGemPrize reads the player's CommonSF, so a game manager with a 512-byte flag array is
        // set first. This static state is why the test runs isolated.
        GGameEngine.GameMgr = new TGameMgr(null);
        GGameEngine.GameMgr.mBaseType.CommonSF = new byte[512];
        Assert.True(aFile.GetGemPrize(2001));
        // 2002 has no ClearGemPrize, so no gem even while its flag is unset.
        Assert.False(aFile.GetGemPrize(2002));
        // Setting 2001's DoneMark (1201) takes its prize away.
        GMark.Is(ref GGameEngine.GameMgr.mBaseType.CommonSF, 1201, true);
        Assert.False(aFile.GetGemPrize(2001));
    }

    // The friend list's size: the level's CurrFriend plus 5 for each bought slot purchase.
    [Fact]
    public void FriendLimitGrowsWithBoughtSlots() => Isolated.Run(typeof(DataTests), nameof(FriendLimit));

    public static void FriendLimit()
    {
        TPersonalFile aFile = Load(new TPersonalFile(), "[{ID:1,CurrFriend:10},{ID:5,CurrFriend:20}]");
        GGameEngine.GameMgr = new TGameMgr(null);
        GGameEngine.GameMgr.mBaseType.BuyFriendTimes = 2;
        // 20 for level 5 plus 5 × 2 bought purchases = 30.
        Assert.Equal(30, aFile.GetTotalFriendNumByLV(5));
        // Level 2 has no row, so 0, with no bought slots added.
        Assert.Equal(0, aFile.GetTotalFriendNumByLV(2));
    }

    // The lottery screen's titles: the row with Name "0" names the lottery, the first other row of the kind names
    // its prize; rows of another language are skipped.
    [Fact]
    public void LotteryNamesByKind()
    {
        // Row 2 has another language and is skipped, row 3 has this language, and version 100 rows
        // always count.
        TGasfaponCALFile aFile = Load(new TGasfaponCALFile(),
            "[{ID:1,version:100,Gasfapon:1,GasfaponName:'Egg Hunt',Name:'0'},{ID:2,version:" + (DefineProgram.mLanguageID + 1) + ",Gasfapon:2,Name:'Other'}," +
            "{ID:3,version:" + DefineProgram.mLanguageID + ",Gasfapon:2,Name:'Fire Egg'},{ID:4,version:100,Gasfapon:1,Name:'Water Egg'}]");
        Assert.Equal("Egg Hunt", aFile.GetGasfaponNameByKind(1));
        // The Name "0" row titles the lottery, so kind 1's prize name comes from row 4.
        Assert.Equal("Water Egg", aFile.GetNameByKind(1));
        // Kind 2's row of the other language is skipped.
        Assert.Equal("Fire Egg", aFile.GetNameByKind(2));
        Assert.Equal(string.Empty, aFile.GetGasfaponNameByKind(3));
    }

    // Story comics: a stage, main stage or done mark shows the picture of its row, and only those that have one.
    [Fact]
    public void StoryPicturesByStage()
    {
        TStroyPicFile aFile = Load(new TStroyPicFile(),
            "[{ID:1,StroyPicName:'pic_a',MainStageIdx:1,StageID:101,DoneMark:1101},{ID:2,StroyPicName:'pic_b',MainStageIdx:2,StageID:102,DoneMark:1102}]");
        Assert.Equal("pic_a", aFile.GetStringByStageID(101));
        Assert.Equal("pic_a", aFile.GetStringByMainStageID(1));
        Assert.Equal("pic_a", aFile.GetStringByDoneMarkStageID(1101));
        Assert.True(aFile.CheckPicsByStageIdx(102) && aFile.CheckPicsByMainStageIdx(2) && aFile.CheckPicsByDoneMarkIdx(1102));
        // A stage, main stage or done mark without a row has no picture.
        Assert.False(aFile.CheckPicsByStageIdx(103) || aFile.CheckPicsByMainStageIdx(3) || aFile.CheckPicsByDoneMarkIdx(1103));
    }
}
