// Stand-in of the game server: the requests of TSocketMgr (Send_K_S_*) and the replies the client's handlers read.
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
    private const int BAG_SIZE = 100, FRIEND_SIZE = 50, TEAM_NUM = 5;
    private const double STAMINA_TIME = 10 / 1440.0;    // 體力回復1點：10分鐘(天)

    public static TimeSpan sClockShift;    // 測試把 Server 的時鐘往後移

    private static double Now()
    {
        return DateTime.Now.Add(sClockShift).ToOADate();
    }

    private TRole FindRole(int iManID)
    {
        return mRoles.Find(r => r.Base.ManID == (uint)iManID);
    }

    private void Handle(TConn c, byte iKind, byte iSub, ref ByteArray b)
    {
        Console.WriteLine("GameServer: " + iKind + "_" + iSub + (c.mRole != null ? " from " + c.mRole.Base.ManID : string.Empty));
        TRole r = c.mRole;
        if (iKind == TSocketMgr.CLI_LOGIN)
        {
            if (r == null && iSub != 71 && iSub != 72)
                return;
            switch (iSub)
            {
                case 71:    // 版本, 帳號, 密碼, 登入種類, FB token, 平台, OS版本
                    mReader.GetBufToStr(ref b);
                    c.mAccount = mReader.GetBufToStr(ref b);
                    r = mRoles.Find(x => x.mAccount == c.mAccount);
                    if (r == null)
                        Reply(c, 1, 71, (byte)1);    // 還沒有角色
                    else
                        Login(c, r, 71);
                    break;
                case 72:    // TCreateRole
                    TCreateRole aCreate = new TCreateRole();
                    mReader.GetBufToJSON(ref b, ref aCreate);
                    if (c.mAccount != null)
                        Login(c, mRoles.Find(x => x.mAccount == c.mAccount) ?? NewRole(c.mAccount, aCreate.Name, aCreate.PlayerKind), 72);
                    break;
                case 5:     // 重新設定角色
                    mRoles.Remove(r);
                    c.mRole = null;
                    Reply(c, 1, 5, (byte)0);
                    break;
                case 80:
                    Reply(c, 1, 80, r.Base.GoldMoney.Real, r.Base.GoldMoney.Fake);
                    break;
                case 153:
                    Reply(c, 1, 153);
                    break;
                case 155:
                    GMark.Is(ref r.Base.CommonSF, 3993, true);
                    Reply(c, 1, 155, (byte)1);
                    break;
            }
            return;
        }
        if (r == null)
            return;
        switch (iKind * 1000 + iSub)
        {
            case 32001: // 關卡, 助手, 隊伍, 種類(0 戰鬥 / 1 掃蕩), 助手寵物
                ushort aMission = mReader.GetBufToWord(ref b);
                uint aSupport = mReader.GetBufToDWord(ref b);
                r.Base.MRS = r.mMRS = MakeMRS(aMission, mReader.GetBufToByte(ref b), aSupport);    // 也存在角色裡：下次登入接續中斷的戰鬥時用
                GetStage(aMission, out _, out _, out _, out byte aCost, out _);    // 戰鬥與掃蕩都扣關卡的體力(客戶端選關時已檢查)
                if (aCost > 0)
                    Reply(c, 34, 1, (byte)3, r.Base.Stamina = (ushort)Math.Max(0, r.Base.Stamina - aCost));
                if (mReader.GetBufToByte(ref b) == 1 && r.Base.FastClearTimes > 0)   // 掃蕩用掉一次
                    Reply(c, 34, 1, (byte)23, --r.Base.FastClearTimes);
                Reply(c, 32, 1, r.mMRS);
                break;
            case 32002: // 0 勝利 / 1 失敗, 關卡
                if (mReader.GetBufToByte(ref b) == 0)
                    FightWin(c, r, (ushort)mReader.GetBufToDWord(ref b));
                else
                    Reply(c, 32, 2, (byte)1, 0, 0, (byte)0);
                break;
            case 32005:
                Reply(c, 32, 5);
                break;
            case 33001: // 主隊伍, 每隊5個背包位置
                r.Base.MainTeamIdx = mReader.GetBufToByte(ref b);
                r.Base.TeamMemIdxAy = new rHeroTeamMemIdx[(b.Size - b.Index) / 10];
                for (int i = 0; i < r.Base.TeamMemIdxAy.Length; i++)
                {
                    r.Base.TeamMemIdxAy[i].MemberIdxAy = new ushort[5];
                    for (int j = 0; j < 5; j++)
                        r.Base.TeamMemIdxAy[i].MemberIdxAy[j] = mReader.GetBufToWord(ref b);
                }
                Reply(c, 33, 1, r.Base.MainTeamIdx, (byte)r.Base.TeamMemIdxAy.Length, r.Base.TeamMemIdxAy.Select(t => t.MemberIdxAy));
                break;
            case 34003: // 種類, 對象, [回覆]
                byte aKind = mReader.GetBufToByte(ref b);
                int aID = mReader.GetBufToInt(ref b);
                Friend(c, r, aKind, FindRole(aID), aID, aKind == (byte)ERoleDataFriend.GAME_CLI_SERVER_FRIEND ? mReader.GetBufToByte(ref b) : (byte)0);
                break;
            case 34004: // rMailFromClientInfo
                rMailFromClientInfo aMail = new rMailFromClientInfo();
                mReader.GetBufToJSON(ref b, ref aMail);
                TRole aTo = FindRole(aMail.ToID);
                if (aTo != null)
                {
                    rMailInfo aInfo = Letter(r, aTo, aMail.Context);
                    if (aTo.mConn != null)
                        Reply(aTo.mConn, 34, 4, (byte)rAC_FriendMsgResult.RC_Associate_Get_Letter, (byte)1, aInfo);
                    else
                        aTo.mMails.Add(aInfo);
                }
                Reply(c, 34, 4, (byte)rAC_FriendMsgResult.RC_UA_Friend_Back);
                break;
            case 34005: // 陌生人(助手)
                List<object[]> aStrangers = mRoles.Where(x => x != r && !IsFriend(r, x)).Take(20).Select(FriendEntry).ToList();
                Reply(c, 34, 5, (byte)aStrangers.Count, aStrangers);
                break;
            case 34006: // 好友
                List<object[]> aFriends = mRoles.Where(x => IsFriend(r, x)).Select(FriendEntry).ToList();
                Reply(c, 34, 6, (ushort)aFriends.Count, aFriends);
                break;
            case 34007: // 領取獎勵(PrizeFlagID)
                ushort aMark = mReader.GetBufToWord(ref b);
                rPrizeDataType aPrize = Missions().Concat(Activities()).FirstOrDefault(p => p.PrizeFlagID == aMark && !GMark.Is(r.Base.CommonSF, p.ReceiveFlagID));
                if (aPrize.ReceiveFlagID == 0)
                    SetFlag(c, r, aMark);
                else
                {
                    GivePrize(c, r, aPrize.PrizeInfoAy[0]);
                    SetFlag(c, r, aPrize.ReceiveFlagID);
                }
                break;
            case 34009: // 種類, 數量, 6個背包位置, 第二種類
                byte aBuy = mReader.GetBufToByte(ref b);
                if ((aBuy <= (byte)rAC_MallResult.RC_BuyFriend || aBuy == 7 || aBuy == 8) && !PayDiamonds(c, r, 30)    // 體力、背包、好友、用鑽石合成、強化：30星石
                    || aBuy == (byte)koInterface.Interface_PvP && !PayDiamonds(c, r, GPvPStageUI.mRePvPTime[0])    // PvP次數
                    || aBuy == (byte)eBuyInterFaceKind.RaidsRefill && !PayDiamonds(c, r, 50))    // 掃蕩次數：50星石(客戶端的門檻)
                    Reply(c, 34, 9, aBuy, (byte)3);
                else
                    InterfaceBuy(c, r, aBuy, mReader.GetBufToInt(ref b), ReadWords(ref b, 6), mReader.GetBufToInt(ref b));
                break;
            case 34010:
                r.Base.Name = mReader.GetBufToStr(ref b);
                Reply(c, 34, 10, (byte)rAC_ChangeName.RC_Success, (string)r.Base.Name);
                break;
            case 34011: // 邀請碼(別的帳號的 ManID - 100000000，36進位)：每個帳號一次，邀請人的邀請數 34.1(20)；不認得 2、自己的 4、用過 3
                string aInvite = mReader.GetBufToStr(ref b);
                TRole aInviter = mRoles.Find(x => x.Base.ManID >= 100000000 && GOtherUI.ConvertToN((int)x.Base.ManID - 100000000) == aInvite);
                if (aInviter == null || aInviter == r || !mUsedCodes.Add(r.Base.ManID + " invite"))
                    Reply(c, 34, 11, (byte)rSC_SetInvitationMsg.Fail, (byte)(aInviter == null ? 2 : aInviter == r ? 4 : 3));
                else
                {
                    Reply(aInviter.mConn, 34, 1, (byte)20, ++aInviter.Base.InvitationNums);
                    Reply(c, 34, 11, (byte)rSC_SetInvitationMsg.Succeed, (byte)rAC_GetInvitationCode.RC_GetSuccessfully, r.Base.InvitationNums);
                }
                break;
            case 34012: // 種類(0 序號), 序號：認得的序號給它的星石(客戶端加上)，每個帳號一次；不認得、用過的：結果1
                mReader.GetBufToWord(ref b);
                string aSerial = mReader.GetBufToStr(ref b);
                if (SERIAL_CODES.TryGetValue(aSerial, out int aGems) && mUsedCodes.Add(r.Base.ManID + " " + aSerial))
                {
                    r.Base.GoldMoney.Real += (uint)aGems;
                    Reply(c, 34, 12, (ushort)rAC_PurchaseStatus.RSuccessCurrA, (byte)0, aGems);
                    Reply(c, 34, 1, (byte)13, r.Base.GoldMoney.Real, r.Base.GoldMoney.Fake);    // 主畫面的星石
                }
                else
                    Reply(c, 34, 12, (ushort)0, (byte)1, 0);
                break;
            case 34014: // 粉絲碼, 獎勵(PrizeFlagID)：認得的粉絲碼給那個獎勵，每個帳號一次；不認得、用過的以訊息(34.17)回覆
                string aFan = mReader.GetBufToStr(ref b);
                ushort aFanFlag = mReader.GetBufToWord(ref b);
                if (!FAN_CODES.Contains(aFan) || !mUsedCodes.Add(r.Base.ManID + " " + aFan))
                    Reply(c, 34, 17, (FAN_CODES.Contains(aFan) ? "Fan code already used: " : "No such fan code: ") + aFan);
                else
                {
                    rPrizeDataType aFanPrize = Activities().Find(p => p.PrizeFlagID == aFanFlag);
                    GivePrize(c, r, aFanPrize.PrizeInfoAy[0]);
                    SetFlag(c, r, aFanPrize.ReceiveFlagID);
                }
                break;
            case 34015: // 教學完成
                SetFlag(c, r, 3997);
                break;
            case 34016: // 道具背包位置, 種類, 6個背包位置
                UseItem(c, r, mReader.GetBufToWord(ref b), mReader.GetBufToByte(ref b), ReadWords(ref b, 6));
                break;
            case 34020: // 標記數, 標記
                ushort[] aMarks = ReadWords(ref b, Math.Min(mReader.GetBufToByte(ref b), (b.Size - b.Index) / 2));
                foreach (ushort aOne in aMarks)
                    SetFlag(c, r, aOne);
                Reply(c, 34, 20, (byte)aMarks.Length, aMarks.Select(m => new object[] { m, (byte)rSC_FinalMRSData.RC_Success }));
                break;
            case 34030: // 1 活動獎勵 / 2 任務 / 3 鑽石特價
                byte aType = mReader.GetBufToByte(ref b);
                List<rPrizeDataType> aList = aType == 2 ? Missions() : aType == 1 ? Activities() : new List<rPrizeDataType>();
                Reply(c, 34, 30, aType, (byte)aList.Count, aList);
                break;
            case 35001: // 數量, 背包位置
                byte aNum = mReader.GetBufToByte(ref b);
                ushort[] aSell = ReadWords(ref b, aNum);
                foreach (ushort aIdx in aSell)
                {
                    rItemType aSold = r.Base.HeroBag[aIdx - 1];
                    rPetType aPet = mPetFile.GetRecordByID(aSold.ItemID);
                    r.Base.Money += (aPet != null ? (int)aPet.SellingUnit * aSold.ItemLV : 0) + (aSold.HP_PlusValue + aSold.ATK_PlusValue + aSold.REV_PlusValue) * 10000;
                }
                RemovePets(c, r, aSell);
                Reply(c, 35, 1, r.Base.Money);
                break;
            case 35002: // 1 合成 / 2 轉生, 背包位置
                byte aMixKind = mReader.GetBufToByte(ref b);
                ushort[] aMix = ReadWords(ref b, (b.Size - b.Index) / 2);
                if (aMixKind == 1)
                    Mix(c, r, aMix);
                else
                    Evolve(c, r, aMix[0]);
                break;
            case 36001: // 對手(0 = 依排名), 排名
            case 36005: // 好友對手
                int aWho = mReader.GetBufToInt(ref b), aRank = iSub == 1 ? mReader.GetBufToInt(ref b) : 0;
                PvP(c, r, aWho == 0 ? mRoles.Find(x => x.mRank == aRank) : FindRole(aWho), (byte)(iSub == 5 ? 1 : 0));
                break;
            case 36003:
                List<TRole> aRanks = mRoles.OrderBy(x => x.mRank).ToList();
                // 可挑戰的對手(排名在我之前最近的10人), 我的排名..., 前10名
                List<object[]> aTop = aRanks.Where(x => x.mRank < r.mRank).TakeLast(10).Select(PvPEntry).ToList();
                Reply(c, 36, 3, (byte)aTop.Count, aTop, r.mRank, Leader(r), Fighting(r), (byte)Math.Min(10, aRanks.Count), aRanks.Take(10).Select(PvPEntry));
                break;
            case 36004:
                List<object[]> aPvPFriends = mRoles.Where(x => IsFriend(r, x)).Select(PvPEntry).ToList();
                Reply(c, 36, 4, (byte)aPvPFriends.Count, aPvPFriends, r.mRank, Leader(r), Fighting(r));
                break;
            case 36011: // 兌換的獎品(rPvPShop.ID)
                rPvPShop aShop = mPvPShop.GetRecordByID(mReader.GetBufToWord(ref b));
                if (aShop != null && r.Base.Integration >= aShop.IntegrationCost)
                {
                    r.Base.Integration -= aShop.IntegrationCost;
                    Reply(c, 34, 1, (byte)26, r.Base.Integration);
                    if (aShop.PrizeKind == 2) // 遊戲幣
                        Reply(c, 34, 1, (byte)2, r.Base.Money += aShop.ItemNums);
                    else if (aShop.PrizeKind == 5) // 體力
                        Reply(c, 34, 1, (byte)3, r.Base.Stamina += (ushort)aShop.ItemNums);
                    else
                        GainThing(c, r, aShop.ItemID, aShop.ItemNums);
                }
                else
                    Reply(c, 34, 1, (byte)26, r.Base.Integration);
                break;
            case 36012:
                Reply(c, 36, 12, (byte)r.mHistory.Count, r.mHistory);
                break;
            case 36013:
                List<TRole> aFamous = mRoles.OrderByDescending(x => x.Base.Renown).Take(20).ToList();
                Reply(c, 36, 13, PvPEntry(r), r.Base.Renown, (byte)aFamous.Count, aFamous.Select(x => new object[] { PvPEntry(x), x.Base.Renown }));
                break;
        }
    }

    private ushort[] ReadWords(ref ByteArray b, int iNum)
    {
        ushort[] aWords = new ushort[iNum];
        for (int i = 0; i < iNum; i++)
            aWords[i] = mReader.GetBufToWord(ref b);
        return aWords;
    }

    //---------------------------------------------------------------------
    // 角色
    private TRole NewRole(string iAccount, string iName, byte iKind)
    {
        TRole r = new TRole { mAccount = iAccount, mRank = mRoles.Count + 1 };
        rPersonalType aLv = mPersonalFile.GetRecordByID(1);
        r.Base.Account = iAccount;
        r.Base.ManID = mNextManID++;
        r.Base.Name = iName;
        r.Base.GoldMoney.Real = 100;
        r.Base.HeroBag = new rItemType[BAG_SIZE];
        r.Base.MainTeamIdx = 1;
        r.Base.TeamMemIdxAy = new rHeroTeamMemIdx[TEAM_NUM];
        for (int i = 0; i < TEAM_NUM; i++)
            r.Base.TeamMemIdxAy[i].MemberIdxAy = new ushort[5];
        r.Base.LV = 1;
        r.Base.Money = 1000;
        r.Base.Stamina = aLv != null ? aLv.CurrStamina : (ushort)20;
        r.Base.StaminaUpdateTime = Now();
        r.Base.FriendList = new rHeroFriendTypeAy[FRIEND_SIZE];
        r.Base.FriendlyValue = 100;
        r.Base.HeroHandBookSF = new byte[128];
        r.Base.CommonSF = new byte[512];
        r.Base.BronTime = r.Base.LogoutTime = Now();
        r.Base.ExtraItemBag = new rExtraItem[20];
        r.Base.FastClearTimes = aLv != null ? aLv.FastClearTimes : (byte)3;
        r.Base.PvpChallengeTime = 5;
        r.Base.SelPlayerKind = iKind;
        r.Base.DynaFlag = new rUnitDynaFlagType[10];
        // 選的寵物(1-3)當隊長，再加上另外兩隻與幾隻其他的寵物
        List<ushort> aPets = new List<ushort> { (ushort)Math.Clamp((int)iKind, 1, 3) };
        for (int i = 1; i <= 3; i++)
            if (!aPets.Contains((ushort)i)) aPets.Add((ushort)i);
        for (int i = 0; i < mPetFile.GetRecordAmount() && aPets.Count < 6; i++)
            if (!aPets.Contains(mPetFile.GetRecordByIndex(i).ID)) aPets.Add(mPetFile.GetRecordByIndex(i).ID);
        for (int i = 0; i < aPets.Count; i++)
        {
            ushort aIdx = AddPet(r, aPets[i]);
            if (i < 3) r.Base.TeamMemIdxAy[0].MemberIdxAy[i] = aIdx;
        }
        if (mRoles.Count > 0)
            r.Base.FriendList[0].FriendManID = (int)mRoles[0].Base.ManID;
        if (mRoles.Count >= 3)    // 新玩家：另兩位邀請當好友，好友寄來歡迎信，登入獎勵
        {
            r.mAsks.AddRange(new[] { mRoles[1].Base.ManID, mRoles[2].Base.ManID });
            r.mMails.Add(Letter(mRoles[0], r, "Welcome! Glad to have you here."));
            GMark.Is(ref r.Base.CommonSF, WELCOME_FLAG, true);
            GMark.Is(ref r.Base.CommonSF, FAN_FLAG, true);
        }
        mRoles.Add(r);
        return r;
    }

    private void Login(TConn c, TRole r, byte iSub)
    {
        if (r.mConn != null && r.mConn != c)
            r.mConn.mRole = null;
        r.mConn = c;
        c.mRole = r;
        r.Base.LogoutTime = Now();
        Reply(c, 1, iSub, (byte)0, r.Base, Now(), "1", "1",
            Notice("Welcome to the game server stand-in."), Notice("Stand-in server on 127.0.0.1"), Notice("No news."), Notice("Good luck!"),
            new rSwitchInfo { FanKey = 1, SerialCode = 1 });
        if (r.mAsks.Count > 0)
        {
            List<rMsgLeaderInfoType> aAsks = r.mAsks.Select(m => FindRole((int)m)).Where(x => x != null).Select(LeaderInfo).ToList();
            Reply(c, 34, 3, (byte)1, (byte)6, (byte)aAsks.Count, aAsks);
        }
        if (r.mMails.Count > 0)
            Reply(c, 34, 4, (byte)rAC_FriendMsgResult.RC_Associate_Get_Letter, (byte)r.mMails.Count, r.mMails);
        r.mMails.Clear();
    }

    private static object[] Notice(string iText)
    {
        return new object[] { (byte)1, iText };
    }

    private void SetFlag(TConn c, TRole r, ushort iID, byte iType = 0)
    {
        if (iType == 0)
            GMark.Is(ref r.Base.CommonSF, iID, true);
        else
            GMark.Is(ref r.Base.HeroHandBookSF, iID, true);
        Reply(c, 34, 1, (byte)7, iType, iID, (byte)1);
    }

    private rItemType Leader(TRole r)
    {
        ushort aIdx = MainTeam(r)[0];
        return aIdx > 0 ? r.Base.HeroBag[aIdx - 1] : new rItemType();
    }

    private rMsgLeaderInfoType LeaderInfo(TRole r)
    {
        return new rMsgLeaderInfoType { Name = r.Base.Name, ManID = (int)r.Base.ManID, LV = r.Base.LV, LoginTime = r.Base.LogoutTime, LeaderInfo = Leader(r),
            CurrFrdNums = (byte)r.Base.FriendList.Count(f => f.FriendManID != 0), MaxFrdNums = (byte)((mPersonalFile.GetRecordByID(r.Base.LV)?.CurrFriend ?? 0) + r.Base.BuyFriendTimes * 5) };    // 好友上限：等級的 CurrFriend + 買的(每次5)
    }

    private object[] FriendEntry(TRole r)
    {
        return new object[] { r.Base.ManID, (string)r.Base.Name, r.Base.LogoutTime, r.Base.LV, Leader(r) };
    }

    private static bool IsFriend(TRole r, TRole iOther)
    {
        return r.Base.FriendList.Any(f => f.FriendManID == (int)iOther.Base.ManID);
    }

    private static ushort AddFriend(TRole r, TRole iOther)
    {
        int aPos = Array.FindIndex(r.Base.FriendList, f => f.FriendManID == 0 || f.FriendManID == (int)iOther.Base.ManID);
        if (aPos < 0)
            return 0;
        r.Base.FriendList[aPos].FriendManID = (int)iOther.Base.ManID;
        return (ushort)(aPos + 1);
    }

    private void Friend(TConn c, TRole r, byte iKind, TRole t, int iID, byte iAnswer)
    {
        switch (iKind)
        {
            case 1: // 邀請
                if (t == null || t == r)
                {
                    Reply(c, 34, 3, (byte)1, (byte)2);
                    break;
                }
                if (!t.mAsks.Contains(r.Base.ManID))
                    t.mAsks.Add(r.Base.ManID);
                Reply(c, 34, 3, (byte)1, (byte)1, (byte)1);
                Reply(t.mConn, 34, 3, (byte)1, (byte)1, (byte)0, LeaderInfo(r));
                break;
            case 2: // 刪除
                if (t != null)
                    t.Base.FriendList = t.Base.FriendList.Select(f => f.FriendManID == (int)r.Base.ManID ? new rHeroFriendTypeAy() : f).ToArray();
                r.Base.FriendList = r.Base.FriendList.Select(f => f.FriendManID == iID ? new rHeroFriendTypeAy() : f).ToArray();
                Reply(c, 34, 3, (byte)rSC_Common.RC_AddFriendList, (byte)1, iID);
                break;
            case 3: // 回覆邀請：1 同意 / 2 拒絕
                r.mAsks.Remove((uint)iID);
                if (iAnswer == 1 && t != null)
                {
                    Reply(c, 34, 3, (byte)rSC_Common.RC_FriendReply, (byte)3, iID, AddFriend(r, t));
                    Reply(t.mConn, 34, 3, (byte)rSC_Common.RC_FriendReply, (byte)3, (int)r.Base.ManID, AddFriend(t, r));
                }
                else
                    Reply(c, 34, 3, (byte)rSC_Common.RC_FriendReply, (byte)4, iID);
                break;
            case 4: // 搜尋
                if (t != null)
                    Reply(c, 34, 3, (byte)rSC_Common.RC_SearchFriend, (byte)1, LeaderInfo(t));
                else
                    Reply(c, 34, 3, (byte)rSC_Common.RC_SearchFriend, (byte)2);
                break;
        }
    }

    private rMailInfo Letter(TRole iFrom, TRole iTo, WideChar100 iText)
    {
        return new rMailInfo { FromID = (int)iFrom.Base.ManID, ToID = (int)iTo.Base.ManID, Context = iText, SendDate = Now(), Name = iFrom.Base.Name, LV = iFrom.Base.LV, LeaderInfo = Leader(iFrom), NewLetter = 1 };
    }

    private const ushort WELCOME_FLAG = 3002, FAN_FLAG = 3005;

    // 序號(34.12)與它的星石、粉絲碼(34.14)；用過的碼(帳號 + 碼)
    private static readonly Dictionary<string, int> SERIAL_CODES = new Dictionary<string, int> { { "WELCOME50", 50 }, { "PUZZLE100", 100 } };
    private static readonly string[] FAN_CODES = { "FANPAGE" };
    private readonly HashSet<string> mUsedCodes = new HashSet<string>();

    /// <summary>獎勵(種類 2 金幣 / 3 友情點數)：PrizeFlagID 有設、ReceiveFlagID 沒設時可領</summary>
    private static rPrizeDataType Prize(ushort iID, ushort iPrizeFlag, ushort iReceiveFlag, string iTitle, byte iKind, int iNum, byte iPartition = 0)
    {
        return new rPrizeDataType { ID = iID, PrizeKind = 1, PrizeFlagID = iPrizeFlag, ReceiveFlagID = iReceiveFlag, PrizeTitle = iTitle, prizeinfor = iNum + (iKind == 2 ? " coins" : " friend points"),
            StartTime = 0, EndTime = Now() + 365, PartitionInfoAy = new[] { new rPartitionInfo { PartitionType = iPartition }, new rPartitionInfo() },
            PrizeInfoAy = new[] { new rPrizeInfo { PrizeKind = iKind, PrizeNumbers = iNum }, new rPrizeInfo() } };
    }

    private List<rPrizeDataType> Missions()
    {
        rNormalWarType aFirst = mNormalWarFile.GetRecordByIndex(0);
        return new List<rPrizeDataType> { Prize(1, aFirst != null ? aFirst.DoneMark : (ushort)1, 3001, "Clear the first stage", 2, 100) };
    }

    private List<rPrizeDataType> Activities()
    {
        return new List<rPrizeDataType> { Prize(2, WELCOME_FLAG, 3003, "Welcome gift", 3, 200), Prize(3, FAN_FLAG, 3004, "Fan code gift", 3, 200, (byte)ePartitionType.FANSCODE) };
    }

    private void GivePrize(TConn c, TRole r, rPrizeInfo iPrize)
    {
        if (iPrize.PrizeKind == 3)
        {
            r.Base.FriendlyValue = (ushort)Math.Min(ushort.MaxValue, r.Base.FriendlyValue + iPrize.PrizeNumbers);
            Reply(c, 34, 1, (byte)11, r.Base.FriendlyValue);
        }
        else
        {
            r.Base.Money += iPrize.PrizeNumbers;
            Reply(c, 34, 1, (byte)2, r.Base.Money);
        }
    }

    /// <summary>勝利時助手的友情點數(GFightStageUI 顯示的)：好友 10(每天一次，34.1(17) 記下今天用過)，陌生人 5，34.1(11)</summary>
    private void HelperPoints(TConn c, TRole r)
    {
        TRole aHelper = FindRole(r.mMRS.SupportorManID);
        int aFriend = aHelper != null ? Array.FindIndex(r.Base.FriendList, f => f.FriendManID == (int)aHelper.Base.ManID) : -1;
        if (aHelper == null || aFriend >= 0 && r.Base.FriendList[aFriend].TodayUsed)
            return;
        if (aFriend >= 0)
        {
            r.Base.FriendList[aFriend].TodayUsed = true;
            Reply(c, 34, 1, (byte)17, (int)aHelper.Base.ManID, (byte)1);
        }
        r.Base.FriendlyValue = (ushort)Math.Min(10000, r.Base.FriendlyValue + (aFriend >= 0 ? 10 : 5));
        Reply(c, 34, 1, (byte)11, r.Base.FriendlyValue);
    }

    /// <summary>體力(每秒，Server 的時鐘)：每10分鐘回復1點到等級的體力(Personal)；StaminaUpdateTime 是正在數的10分鐘的開始(滿的時候是現在)，回復時 34.1(10)、34.1(3)</summary>
    private void Restore()
    {
        lock (mLock)
        {
            foreach (TRole r in mRoles)
            {
                rPersonalType aLv = mPersonalFile.GetRecordByID(r.Base.LV);
                int aMax = aLv != null ? aLv.CurrStamina : 20, aPoints = (int)((Now() - r.Base.StaminaUpdateTime) / STAMINA_TIME);
                if (r.Base.Stamina >= aMax)
                    r.Base.StaminaUpdateTime = Now();
                else if (aPoints > 0)
                {
                    r.Base.StaminaUpdateTime += aPoints * STAMINA_TIME;
                    r.Base.Stamina = (ushort)Math.Min(aMax, r.Base.Stamina + aPoints);
                    Reply(r.mConn, 34, 1, (byte)10, r.Base.StaminaUpdateTime);
                    Reply(r.mConn, 34, 1, (byte)3, r.Base.Stamina);
                }
            }
        }
    }

    //---------------------------------------------------------------------
    // 寵物與道具
    private ushort AddPet(TRole r, ushort iPetID)
    {
        int aIdx = Array.FindIndex(r.Base.HeroBag, p => p.ItemID == 0);
        if (aIdx < 0)
            return 0;
        r.Base.HeroBag[aIdx] = new rItemType { ItemID = iPetID, ItemLV = 1, SkillLV = 1, UnqID = mNextUnqID++ };
        GMark.Is(ref r.Base.HeroHandBookSF, iPetID, true);
        return (ushort)(aIdx + 1);
    }

    /// <summary>得到寵物：圖鑑旗標 34.1(7)，新寵物 34.2(1)</summary>
    private List<ushort> GainPets(TConn c, TRole r, IEnumerable<ushort> iPetIDs)
    {
        List<ushort> aIdxs = new List<ushort>();
        foreach (ushort aPetID in iPetIDs)
        {
            ushort aIdx = AddPet(r, aPetID);
            if (aIdx == 0)
                continue;
            aIdxs.Add(aIdx);
            SetFlag(c, r, aPetID, 1);
        }
        if (aIdxs.Count > 0)
            Reply(c, 34, 2, (byte)1, (byte)aIdxs.Count, aIdxs.Select(i => new object[] { i, r.Base.HeroBag[i - 1] }));
        return aIdxs;
    }

    private void RemovePets(TConn c, TRole r, ushort[] iIdxs)
    {
        List<ushort> aIdxs = iIdxs.Where(i => i > 0 && i <= BAG_SIZE && r.Base.HeroBag[i - 1].ItemID > 0).Distinct().ToList();
        foreach (ushort aIdx in aIdxs)
            r.Base.HeroBag[aIdx - 1] = new rItemType();
        if (aIdxs.Count > 0)
            Reply(c, 34, 2, (byte)0, (byte)aIdxs.Count, aIdxs);
    }

    private void GainThing(TConn c, TRole r, ushort iItemID, int iNum)
    {
        if (iItemID <= 20000)
            GainPets(c, r, Enumerable.Repeat(iItemID, iNum));
        else
        {
            int aIdx = Array.FindIndex(r.Base.ExtraItemBag, e => e.ItemID == iItemID || e.ItemID == 0);
            if (aIdx < 0 || mThingFile.GetRecordByID(iItemID) == null)
                return;
            r.Base.ExtraItemBag[aIdx].ItemID = iItemID;
            r.Base.ExtraItemBag[aIdx].Quant = (byte)Math.Min(255, r.Base.ExtraItemBag[aIdx].Quant + iNum);
            Reply(c, 34, 1, (byte)16, (byte)1, (byte)(aIdx + 1), r.Base.ExtraItemBag[aIdx]);
        }
        Reply(c, 34, 15, iItemID, (ushort)iNum);
    }

    /// <summary>合成：素材的經驗(Pet.FeedExpUnit × 等級)加到主寵物，等級依 PetGrowing；金錢(iCoins，用鑽石合成時不收) 主寵物等級×100×素材數 + 加蛋總和×1000</summary>
    private void Mix(TConn c, TRole r, ushort[] iIdxs, bool iCoins = true)
    {
        ushort aMain = iIdxs[0];
        ushort[] aStuff = iIdxs.Skip(1).Where(i => i > 0 && i != aMain && r.Base.HeroBag[i - 1].ItemID > 0).Distinct().ToArray();
        rItemType aPet = r.Base.HeroBag[aMain - 1];
        rPetType aData = mPetFile.GetRecordByID(aPet.ItemID);
        int aPlus = aPet.HP_PlusValue + aPet.ATK_PlusValue + aPet.REV_PlusValue;
        foreach (ushort aIdx in aStuff)
        {
            rItemType aItem = r.Base.HeroBag[aIdx - 1];
            aPlus += aItem.HP_PlusValue + aItem.ATK_PlusValue + aItem.REV_PlusValue;
            aPet.CurrExp += (mPetFile.GetRecordByID(aItem.ItemID)?.FeedExpUnit ?? 0) * aItem.ItemLV;
        }
        if (aStuff.Length > 0 && iCoins)
        {
            r.Base.Money -= aPet.ItemLV * 100 * aStuff.Length + aPlus * 1000;
            Reply(c, 34, 1, (byte)2, r.Base.Money);
        }
        while (aData != null && aPet.ItemLV < aData.MaxLV && mPetGrowFile.GetTotalExpForLv((byte)(aPet.ItemLV + 1), aData.ExpTableID) <= aPet.CurrExp)
            aPet.ItemLV++;
        RemovePets(c, r, aStuff);
        r.Base.HeroBag[aMain - 1] = aPet;
        UpdatePet(c, r, aMain, 1);
    }

    /// <summary>轉生：Pet 表要的素材都在背包裡(不算自己)、金錢夠(等級×100×素材數 + 加蛋總和×1000，客戶端顯示的)才轉生，拿走素材與金錢；否則 35.2 失敗(成功等級 0)</summary>
    private void Evolve(TConn c, TRole r, ushort iIdx)
    {
        rItemType aItem = r.Base.HeroBag[iIdx - 1];
        rPetType aPet = mPetFile.GetRecordByID(aItem.ItemID);
        ushort[] aNeed = aPet == null ? new ushort[0] : new[] { aPet.EvolutionMaterial_ID1, aPet.EvolutionMaterial_ID2, aPet.EvolutionMaterial_ID3, aPet.EvolutionMaterial_ID4, aPet.EvolutionMaterial_ID5 }.Where(m => m > 0).ToArray();
        List<ushort> aUsed = new List<ushort>();
        foreach (ushort aStuffID in aNeed)
        {
            int aStuff = Array.FindIndex(r.Base.HeroBag, p => p.ItemID == aStuffID);
            while (aStuff >= 0 && (aStuff + 1 == iIdx || aUsed.Contains((ushort)(aStuff + 1))))
                aStuff = Array.FindIndex(r.Base.HeroBag, aStuff + 1, p => p.ItemID == aStuffID);
            if (aStuff >= 0)
                aUsed.Add((ushort)(aStuff + 1));
        }
        int aCost = aNeed.Length == 0 ? 0 : aItem.ItemLV * 100 * aNeed.Length + (aItem.HP_PlusValue + aItem.ATK_PlusValue + aItem.REV_PlusValue) * 1000;
        if (aPet == null || aPet.EvolveToID == 0 || aUsed.Count < aNeed.Length || r.Base.Money < aCost)
        {
            Reply(c, 35, 2, (byte)2, (byte)0);
            return;
        }
        RemovePets(c, r, aUsed.ToArray());
        Reply(c, 34, 1, (byte)2, r.Base.Money -= aCost);
        r.Base.HeroBag[iIdx - 1].ItemID = aPet.EvolveToID;
        r.Base.HeroBag[iIdx - 1].ItemLV = 1;
        SetFlag(c, r, aPet.EvolveToID, 1);
        UpdatePet(c, r, iIdx, 2);
    }

    /// <summary>合成的主寵物 34.1(4)，然後 35.2 種類、成功等級</summary>
    private void UpdatePet(TConn c, TRole r, ushort iIdx, byte iMixKind)
    {
        Reply(c, 34, 1, (byte)4, iIdx, r.Base.HeroBag[iIdx - 1]);
        Reply(c, 35, 2, iMixKind, (byte)1);
    }

    private void InterfaceBuy(TConn c, TRole r, byte iKind, int iNum, ushort[] iIdxs, int iSecKind = 0)
    {
        rPersonalType aLv = mPersonalFile.GetRecordByID(r.Base.LV);
        switch (iKind)
        {
            case (byte)rAC_MallResult.RC_RestoreStamina:
                r.Base.Stamina = aLv != null ? aLv.CurrStamina : (ushort)20;
                Reply(c, 34, 1, (byte)3, r.Base.Stamina);
                break;
            case (byte)rAC_MallResult.RC_BuyHeroBag:
                r.Base.BuyHeroBagTimes = (byte)Math.Min((BAG_SIZE - 20) / 5, r.Base.BuyHeroBagTimes + 1);
                Reply(c, 34, 1, (byte)14, r.Base.BuyHeroBagTimes);
                break;
            case (byte)rAC_MallResult.RC_BuyFriend:
                r.Base.BuyFriendTimes++;
                Reply(c, 34, 1, (byte)15, r.Base.BuyFriendTimes);
                break;
            case 5: // 抽獎：鑽石(150) / 友情點數(每抽200)；寵物依抽獎的 GasfaponCAL 種類(iSecKind)：2 友情點數 低於最高稀有度的，1 鑽石 最低以上的，3 以上(活動) 最高的
            case 6:
                int aDraws = Math.Clamp(iNum, 1, 10);
                if (iKind == 6)
                {
                    aDraws = Math.Min(aDraws, r.Base.FriendlyValue / 200);
                    r.Base.FriendlyValue -= (ushort)(aDraws * 200);
                    Reply(c, 34, 1, (byte)11, r.Base.FriendlyValue);
                }
                else
                    aDraws = PayDiamonds(c, r, 150) ? 1 : 0;
                List<rPetType> aAll = Enumerable.Range(0, mPetFile.GetRecordAmount()).Select(mPetFile.GetRecordByIndex).ToList();
                int aTop = aAll.Select(p => (int)p.Rarity).DefaultIfEmpty().Max(), aLow = aAll.Select(p => (int)p.Rarity).DefaultIfEmpty().Min();
                List<rPetType> aPool = aAll.Where(p => iSecKind == 2 ? p.Rarity < aTop : iSecKind == 1 ? p.Rarity > aLow : p.Rarity == aTop).ToList();
                aPool = aPool.Count > 0 ? aPool : aAll;
                List<ushort> aPets = new List<ushort>();
                for (int i = 0; i < aDraws && aPool.Count > 0; i++)
                    aPets.Add(aPool[mRandom.Next(aPool.Count)].ID);
                List<ushort> aNew = GainPets(c, r, aPets);
                Reply(c, 34, 8, (byte)aNew.Count, aNew.Select(i => r.Base.HeroBag[i - 1]));
                return;
            case 7: // 用鑽石合成(30 星石)：不收金錢
                Mix(c, r, iIdxs, false);
                return;
            case 8: // 強化(iNum = 背包位置)
                r.Base.HeroBag[iNum - 1].HP_AttrPlusValue++;
                r.Base.HeroBag[iNum - 1].ATK_AttrPlusValue++;
                r.Base.HeroBag[iNum - 1].REV_AttrPlusValue++;
                UpdatePet(c, r, (ushort)iNum, 3);
                return;
            case (byte)eBuyInterFaceKind.RaidsRefill:
                r.Base.FastClearTimes = aLv != null ? aLv.FastClearTimes : (byte)3;
                Reply(c, 34, 1, (byte)23, r.Base.FastClearTimes);
                break;
            case (byte)rAC_MallResult.RC_ReviveForServer: // 戰鬥中復活：30 星石(客戶端的門檻)
                Reply(c, 34, 9, iKind, (byte)(PayDiamonds(c, r, 30) ? 1 : 2));
                return;
            case (byte)koInterface.Interface_PvP:
                r.Base.PvpChallengeTime = 5;
                Reply(c, 34, 1, (byte)28, r.Base.PvpChallengeTime);
                break;
        }
        Reply(c, 34, 9, iKind, (byte)1);
    }

    /// <summary>先扣免費星石再扣儲值星石，34.1(13)</summary>
    private bool PayDiamonds(TConn c, TRole r, uint iPrice)
    {
        if (r.Base.GoldMoney.Real + r.Base.GoldMoney.Fake < iPrice)
            return false;
        uint aFake = Math.Min(r.Base.GoldMoney.Fake, iPrice);
        r.Base.GoldMoney.Fake -= aFake;
        r.Base.GoldMoney.Real -= iPrice - aFake;
        Reply(c, 34, 1, (byte)13, r.Base.GoldMoney.Real, r.Base.GoldMoney.Fake);
        return true;
    }

    private void UseItem(TConn c, TRole r, ushort iBagIdx, byte iKind, ushort[] iIdxs)
    {
        if (iBagIdx > 0 && iBagIdx <= r.Base.ExtraItemBag.Length)
        {
            if (r.Base.ExtraItemBag[iBagIdx - 1].Quant > 0)
                r.Base.ExtraItemBag[iBagIdx - 1].Quant--;
            Reply(c, 34, 1, (byte)16, (byte)1, (byte)iBagIdx, r.Base.ExtraItemBag[iBagIdx - 1]);
        }
        if (iKind == (byte)eUSEITEMKIND.CureDevil)
            InterfaceBuy(c, r, (byte)rAC_MallResult.RC_RestoreStamina, 1, iIdxs);
        else if (iKind == 5)
            InterfaceBuy(c, r, (byte)koInterface.Interface_PvP, 1, iIdxs);
        else if (iKind == 9)
            Mix(c, r, iIdxs);
    }

    //---------------------------------------------------------------------
    // 戰鬥
    private void GetStage(ushort iID, out byte oRounds, out ushort oBoss, out ushort oDoneMark, out byte oCost, out int oMoneyRate)
    {
        oRounds = 3; oBoss = 0; oDoneMark = 0; oCost = 0; oMoneyRate = 0;
        rNormalWarType aNormal = mNormalWarFile.GetRecordByID(iID);
        rStoryWarType aStory = mStoryWarFile.GetRecordByID(iID);
        rWeekWarType aWeek = mWeekWarFile.GetRecordByID(iID);
        if (aNormal != null) { oRounds = aNormal.TotalRoundNum; oBoss = aNormal.Bosspetid; oDoneMark = aNormal.DoneMark; oCost = aNormal.StaminaCost; oMoneyRate = aNormal.MoneyBonusDropRate; }
        else if (aStory != null) { oRounds = aStory.TotalRoundNum; oBoss = aStory.Bosspetid; oDoneMark = aStory.DoneMark; oCost = aStory.StaminaCost; oMoneyRate = aStory.MoneyBonusDropRate; }
        else if (aWeek != null) { oRounds = aWeek.TotalRoundNum; oBoss = aWeek.Bosspetid; oDoneMark = aWeek.DoneMark; oCost = aWeek.StaminaCost; oMoneyRate = aWeek.MoneyBonusDropRate; }
        oRounds = Math.Max((byte)1, oRounds);
    }

    // 有自己怪物的關卡，每回合的 Monster ID。新手教學那一場(第一個關卡)：前三回合各倒在教學表的一次拖曳下(第三回合先選目標)，
    // 最後一回合的魔王撐過三次拖曳，倒在隊長的技能下(GNewPlayerTeachUI 第 6-40 步)
    private static readonly Dictionary<ushort, ushort[][]> STAGE_MONSTERS = new Dictionary<ushort, ushort[][]> {
        { 1, new[] { new ushort[] { 8 }, new ushort[] { 9 }, new ushort[] { 10, 11 }, new ushort[] { 12 } } } };

    /// <summary>本關的怪物：STAGE_MONSTERS 的，或每回合兩隻(依 Monster 表的順序)，最後一回合是魔王(Monster.PetID == 關卡的 Bosspetid)。
    /// 每隻掉的錢 = Monster.Exp；關卡的 MoneyBonusDropRate(%) 是任務獎勵：金錢 掉落總和×比率</summary>
    private rMissonResultSave MakeMRS(ushort iMission, byte iTeam, uint iSupport)
    {
        GetStage(iMission, out byte aRounds, out ushort aBossPet, out _, out _, out int aRate);
        STAGE_MONSTERS.TryGetValue(iMission, out ushort[][] aOwn);
        List<rMonsterType> aMonsters = Enumerable.Range(0, mMonsterFile.GetRecordAmount()).Select(mMonsterFile.GetRecordByIndex).ToList();
        rMonsterType aBoss = aMonsters.Find(m => aBossPet > 0 && m.PetID == aBossPet);
        if (aBoss != null && aMonsters.Count > 1)
            aMonsters.Remove(aBoss);
        rMissonResultSave aMRS = new rMissonResultSave { FightSceneID = iMission, TeamIdx = iTeam, SupportorManID = (int)iSupport, RoundNums = aRounds, FightSceneRoundData = new rRoundData[aRounds], BonusPrizeKind = (byte)eFightBonusType.Null };
        for (int i = 0; i < aRounds; i++)
        {
            List<rMonsterType> aRound = aOwn != null ? aOwn[Math.Min(i, aOwn.Length - 1)].Select(m => mMonsterFile.GetRecordByID(m)).ToList()
                : i == aRounds - 1 && aBoss != null ? new List<rMonsterType> { aBoss }
                : aMonsters.Count == 0 ? new List<rMonsterType>() : new List<rMonsterType> { aMonsters[(i * 2) % aMonsters.Count], aMonsters[(i * 2 + 1) % aMonsters.Count] };
            aMRS.FightSceneRoundData[i].MonsterNums = (byte)aRound.Count;
            aMRS.FightSceneRoundData[i].MonsterData = aRound.Select(m => new rRoundMonster { Mon_ID = m.ID, DropMoney_Self = m.Exp, DropEXP = m.Exp }).ToArray();
        }
        if (aRate > 0)
        {
            aMRS.BonusPrizeKind = (byte)eFightBonusType.Gold;
            aMRS.BonusPrizeNums = aMRS.FightSceneRoundData.Sum(d => d.MonsterData.Sum(m => m.DropMoney_Self)) * aRate / 100;
        }
        return aMRS;
    }

    /// <summary>勝利：金錢(加上金錢的任務獎勵)、經驗(升級)、關卡完成旗標、最後一隻怪物的寵物蛋，然後 32.2</summary>
    private void FightWin(TConn c, TRole r, ushort iMission)
    {
        HelperPoints(c, r);
        rRoundMonster[] aAll = (r.mMRS.FightSceneRoundData ?? new rRoundData[0]).SelectMany(d => d.MonsterData ?? new rRoundMonster[0]).ToArray();
        int aMoney = aAll.Sum(m => m.DropMoney_Self), aExp = aAll.Sum(m => m.DropEXP);
        r.Base.Money += aMoney + (r.mMRS.BonusPrizeKind == (byte)eFightBonusType.Gold ? r.mMRS.BonusPrizeNums : 0);
        r.Base.PlayerEXP += (uint)aExp;
        rPersonalType aLv;
        while ((aLv = mPersonalFile.GetRecordByID(r.Base.LV)) != null && aLv.NeedExp > 0 && r.Base.PlayerEXP >= aLv.NeedExp && mPersonalFile.GetRecordByID(r.Base.LV + 1) != null)
        {
            r.Base.PlayerEXP -= aLv.NeedExp;
            r.Base.LV++;
        }
        Reply(c, 34, 1, (byte)1, r.Base.LV, r.Base.PlayerEXP);
        Reply(c, 34, 1, (byte)2, r.Base.Money);
        GetStage(iMission, out _, out _, out ushort aDone, out _, out _);
        if (aDone > 0)
            SetFlag(c, r, aDone);
        rMonsterType aLast = aAll.Length > 0 ? mMonsterFile.GetRecordByID(aAll[aAll.Length - 1].Mon_ID) : null;
        ushort[] aEgg = aLast != null && mPetFile.GetRecordByID(aLast.PetID) != null ? new[] { aLast.PetID } : new ushort[0];
        GainPets(c, r, aEgg);
        Reply(c, 32, 2, (byte)0, aMoney, aExp, (byte)aEgg.Length, aEgg.Select(e => new object[] { e, (byte)0 }));
    }

    //---------------------------------------------------------------------
    // 競技場
    private int Fighting(TRole r)
    {
        return PvPTeam(r).Sum(m => m.MaxHp + m.Attack + m.Defense);
    }

    private object[] PvPEntry(TRole r)
    {
        return new object[] { (int)r.Base.ManID, (string)r.Base.Name, r.mRank, r.Base.LV, Leader(r), Fighting(r) };
    }

    private static ushort[] MainTeam(TRole r)
    {
        return r.Base.TeamMemIdxAy[Math.Max(0, r.Base.MainTeamIdx - 1)].MemberIdxAy;
    }

    private rPVP_TeamMemInfo[] PvPTeam(TRole r)
    {
        return MainTeam(r).Select(i =>
        {
            rItemType aItem = i > 0 ? r.Base.HeroBag[i - 1] : new rItemType();
            rPetType aPet = mPetFile.GetRecordByID(aItem.ItemID);
            if (aPet == null)
                return new rPVP_TeamMemInfo { MainProperty = 1 };
            return new rPVP_TeamMemInfo { CharacterData = aItem, CurrHP = aPet.HP, MaxHp = aPet.HP, MaxRage = 3, InitAtk = aPet.ATK, Attack = aPet.ATK,
                InitDef = aPet.RCV, Defense = aPet.RCV, MainProperty = (ushort)Math.Clamp((int)aPet.MainProperty, 1, 6), HeroType = aPet.HeroType };
        }).ToArray();
    }

    /// <summary>競技場戰鬥：Server 算好的3回合(隨機寶石盤，各自打對方第一隻)，戰力高的一方勝利</summary>
    private void PvP(TConn c, TRole r, TRole t, byte iIsFriend)
    {
        if (t == null)
        {
            Reply(c, 36, 11, (byte)0);    // 對手還沒準備好
            return;
        }
        rPvPBattleInfo aInfo = new rPvPBattleInfo { TotalRoundNums = 3, ExpBonus = 10, aIsFriend = iIsFriend, AllBattleInfo = new rBattleInfo[3],
            AtkerTeam = new rPVP_TeamType { TeamMembers = PvPTeam(r), CurrentRank = r.mRank, Renown = (uint)r.Base.Renown },
            DeferTeam = new rPVP_TeamType { TeamMembers = PvPTeam(t), CurrentRank = t.mRank, Renown = (uint)t.Base.Renown } };
        aInfo.Winner = (byte)(Fighting(r) >= Fighting(t) ? 1 : 0);
        byte aAtkTarget = (byte)(Array.FindIndex(aInfo.DeferTeam.TeamMembers, m => m.CharacterData.ItemID > 0) + 1);
        byte aDefTarget = (byte)(Array.FindIndex(aInfo.AtkerTeam.TeamMembers, m => m.CharacterData.ItemID > 0) + 1);
        for (int i = 0; i < aInfo.TotalRoundNums; i++)
        {
            aInfo.AllBattleInfo[i].GemBoard = Enumerable.Range(0, 18).Select(x => (byte)mRandom.Next(1, 7)).ToArray();
            aInfo.AllBattleInfo[i].AtkerSkillInfo = new byte[5];
            aInfo.AllBattleInfo[i].DeferSkillInfo = new byte[5];
            aInfo.AllBattleInfo[i].AtkerTargetInfo = aInfo.AtkerTeam.TeamMembers.Select(m => m.CharacterData.ItemID > 0 ? aAtkTarget : (byte)0).ToArray();
            aInfo.AllBattleInfo[i].DeferTargetInfo = aInfo.DeferTeam.TeamMembers.Select(m => m.CharacterData.ItemID > 0 ? aDefTarget : (byte)0).ToArray();
        }
        if (r.Base.PvpChallengeTime > 0)
            r.Base.PvpChallengeTime--;
        Reply(c, 34, 1, (byte)28, r.Base.PvpChallengeTime);
        // 名望/積分：敗 +1/+1，勝 +5/+5，好友戰勝 +2/+1 (PvPReward 顯示的數值)
        r.Base.Renown += aInfo.Winner == 0 ? 1 : iIsFriend == 0 ? 5 : 2;
        r.Base.Integration += aInfo.Winner == 0 || iIsFriend != 0 ? 1 : 5;
        Reply(c, 34, 1, (byte)25, r.Base.Renown);
        Reply(c, 34, 1, (byte)26, r.Base.Integration);
        if (aInfo.Winner == 1 && iIsFriend == 0 && t.mRank < r.mRank)
            (r.mRank, t.mRank) = (t.mRank, r.mRank);
        foreach (ushort aIdx in MainTeam(r).Where(i => i > 0 && r.Base.HeroBag[i - 1].ItemID > 0))    // 出戰寵物的經驗
        {
            r.Base.HeroBag[aIdx - 1].CurrExp += (uint)aInfo.ExpBonus;
            Reply(c, 34, 1, (byte)4, aIdx, r.Base.HeroBag[aIdx - 1]);
        }
        r.mHistory.Add(new rUnitPvpHistory_CVer { OpponentName = t.Base.Name, Win = aInfo.Winner });
        t.mHistory.Add(new rUnitPvpHistory_CVer { OpponentName = r.Base.Name, Win = (byte)(aInfo.Winner == 1 ? 2 : 3) });    // 2 對方挑戰成功 / 3 失敗
        Reply(c, 36, 10, aInfo);
    }
}
