/*
 * Decodes PvP server replies, chosen by the message's sub-number, into static fields on
 * GPvPStageUI and PuzzlePvP. When the stage UI is already marked open, it then reopens the PvP UI.
 * Every case reads Msg.Value strictly in sequence through the one shared TPacket, so the read
 * order must match the server's write order exactly: one missing or extra read shifts every later
 * field. The ranking, friend and famous-player cases build rPvPList rows and tag each with
 * mPlayerTopTen, where 3 marks the local player's own row and 1 or 0 is set on other rows as each
 * case decides. The local player's id, name and level come from GGameEngine.GameMgr.mBaseType, not
 * from the packet.
 */
using UnityEngine;

public static class GPvPNet
{
    /// <summary>
    /// One reader serves every case, and each Get call is handed Msg.Value by ref in field order.
    /// </summary>
    private static TPacket mPacket = new TPacket();

    /// <summary>
    /// Any SubNo other than 3, 4, 10, 11, 12 or 13 matches no case and leaves all state untouched.
    /// </summary>
    public static void HandleProtocol(ref TNetMsg Msg)
    {
        switch (Msg.SubNo)
        {
            //gmServer.CPP:UINT8 GetPvPList(SNetMsgHead* pMsg)
            case 3:
                // The top-list count is a single byte, so the list holds at most 255 entries.
                byte byPvPListCount = mPacket.GetBufToByte(ref Msg.Value);
                rPvPList[] Rank = new rPvPList[byPvPListCount];
                for (int i = 0; i < byPvPListCount; ++i)
                {
                    // Each entry is read as id, name, rank, level (a word), pet-leader JSON and
                    // fighting value, in that order. The normal list, friend list and famous list
                    // use the same order, with renown added in the famous list.
                    Rank[i].mPlayerID = mPacket.GetBufToInt(ref Msg.Value);
                    Rank[i].mPlayerName = mPacket.GetBufToStr(ref Msg.Value);
                    Rank[i].mPlayerRank = mPacket.GetBufToInt(ref Msg.Value);
                    Rank[i].mPlayerLevel = mPacket.GetBufToWord(ref Msg.Value);
                    mPacket.GetBufToJSON<rItemType>(ref Msg.Value, ref Rank[i].mPetLeader, true);
                    Rank[i].mPlayerFighting = mPacket.GetBufToInt(ref Msg.Value);
                    // Top-list rows start flagged 1, but only some of them are copied into the
                    // output below.
                    Rank[i].mPlayerTopTen = 1;
                }

                //泡泡排序,此举是肯定是前10
                for (int i = 0; i < Rank.Length; i++)
                {
                    // For each i, j walks back from the end down to i and swaps whenever Rank[i]
                    // has the larger rank. After pass i the smallest remaining rank sits at i, so
                    // the array ends up ascending: for example, ranks 3,12,1,15,7 become
                    // 1,3,7,12,15. Ranks above 10 therefore gather at the tail, which the copy
                    // loops below rely on.
                    for (int j = Rank.Length - 1; j >= i; j--)
                    {
                        if (Rank[i].mPlayerRank > Rank[j].mPlayerRank)
                        {
                            rPvPList temp = Rank[i];
                            Rank[i] = Rank[j];
                            Rank[j] = temp;
                        }
                    }
                }

                #region PlayerData

                // The packet supplies only three fields for the local player's own row: rank, pet
                // leader and fighting value, in that order. The other fields are filled from the
                // game manager.
                rPvPList mPlayerData = new rPvPList();
                //PlayerRank
                int mPlayerRank = mPacket.GetBufToInt(ref Msg.Value);
                mPlayerData.mPlayerRank = mPlayerRank;
                // The player's rank is also published to the stage UI, separately from the list
                // rows.
                GPvPStageUI.mPlayerRank = mPlayerRank;
                //PlayerPetLeader
                mPacket.GetBufToJSON<rItemType>(ref Msg.Value, ref mPlayerData.mPetLeader, true);
                //PlayerTopTen
                mPlayerData.mPlayerTopTen = 3;
                //PlayerID
                mPlayerData.mPlayerID = (int)GGameEngine.GameMgr.mBaseType.ManID;
                //PlayerLevel
                mPlayerData.mPlayerLevel = GGameEngine.GameMgr.mBaseType.LV;
                //PlayerName
                mPlayerData.mPlayerName = GGameEngine.GameMgr.mBaseType.Name;
                //PlayerFighting
                mPlayerData.mPlayerFighting = mPacket.GetBufToInt(ref Msg.Value);

                #endregion

                #region NormalList

                // The normal list follows directly after the player block in the packet.
                byte byNormalListCount = mPacket.GetBufToByte(ref Msg.Value);
                rPvPList[] NormalRank = new rPvPList[byNormalListCount];
                for (int i = 0; i < byNormalListCount; ++i)
                {
                    NormalRank[i].mPlayerID = mPacket.GetBufToInt(ref Msg.Value);
                    NormalRank[i].mPlayerName = mPacket.GetBufToStr(ref Msg.Value);
                    NormalRank[i].mPlayerRank = mPacket.GetBufToInt(ref Msg.Value);
                    NormalRank[i].mPlayerLevel = mPacket.GetBufToWord(ref Msg.Value);
                    mPacket.GetBufToJSON<rItemType>(ref Msg.Value, ref NormalRank[i].mPetLeader, true);
                    NormalRank[i].mPlayerFighting = mPacket.GetBufToInt(ref Msg.Value);
                    // Normal rows start at 0 and may be raised to 1 or 3 in the output array
                    // below.
                    NormalRank[i].mPlayerTopTen = 0;
                }

                #endregion

                //byte type : (1.OverRank 0.NoOverRank)
                byte mType;
                // mType is 1 when the player is outside the top 10, which reserves one extra
                // output row for the player's own entry.
                if (mPlayerRank > 10)
                    mType = 1;
                else
                    mType = 0;

                //计算要影藏的排行 
                byte m_byNowCount = 0;
                // This counts the top-list rows ranked above 10. After the ascending sort, these
                // are exactly the last m_byNowCount entries of Rank.
                for (int i = 0; i < byPvPListCount; i++)
                    if (Rank[i].mPlayerRank > 10) m_byNowCount++;

                //计算列表数量:普通排名数量+(玩家排名>10:1|否则:0)+排名>10的前列数量
                GPvPStageUI.mPvPListData = new rPvPList[byNormalListCount + mType + m_byNowCount];
                // Normal rows fill the front of the output array in received order, keeping their
                // flags. The tail holds m_byNowCount rows, or one more when mType is 1. For
                // example, 20 normal rows, two top rows above 10 and a player ranked 20 give
                // 20+1+2 = 23 slots.
                for (int i = 0; i < byNormalListCount; i++)
                {
                    GPvPStageUI.mPvPListData[i].mPlayerID = NormalRank[i].mPlayerID;
                    GPvPStageUI.mPvPListData[i].mPlayerName = NormalRank[i].mPlayerName;
                    GPvPStageUI.mPvPListData[i].mPlayerRank = NormalRank[i].mPlayerRank;
                    GPvPStageUI.mPvPListData[i].mPlayerLevel = NormalRank[i].mPlayerLevel;
                    GPvPStageUI.mPvPListData[i].mPetLeader = NormalRank[i].mPetLeader;
                    GPvPStageUI.mPvPListData[i].mPlayerFighting = NormalRank[i].mPlayerFighting;
                    GPvPStageUI.mPvPListData[i].mPlayerTopTen = NormalRank[i].mPlayerTopTen;
                }

                // In this branch the player is inside the top 10, so no separate player row is
                // added.
                if (mType == 0)
                {
                    for (int i = 0; i < byNormalListCount; i++)
                    {
                        // The normal row carrying the player's own rank becomes 3. Any other row
                        // becomes 1 only if its rank also appears in the top list and is better
                        // (smaller) than the player's rank.
                        if (NormalRank[i].mPlayerRank == mPlayerRank)
                        {
                            GPvPStageUI.mPvPListData[i].mPlayerTopTen = 3;
                        }
                        else
                        {
                            for (int j = 0; j < byPvPListCount; j++)
                            {
                                if (NormalRank[i].mPlayerRank == Rank[j].mPlayerRank && Rank[j].mPlayerRank < mPlayerRank)
                                {
                                    GPvPStageUI.mPvPListData[i].mPlayerTopTen = 1;
                                    break;
                                }
                            }
                        }
                    }

                    // The bound simplifies to m_byNowCount, and the source offset byPvPListCount -
                    // m_byNowCount starts at the sorted tail of ranks above 10. For example, with
                    // sorted ranks 1,3,7,12,15, indices 3 and 4 (ranks 12 and 15) go to the slots
                    // after the normal rows, flagged 0.
                    for (int i = 0; i < byPvPListCount - (byPvPListCount - m_byNowCount); i++)
                    {
                        GPvPStageUI.mPvPListData[i + byNormalListCount].mPlayerID = Rank[i + (byPvPListCount - m_byNowCount)].mPlayerID;
                        GPvPStageUI.mPvPListData[i + byNormalListCount].mPlayerName = Rank[i + (byPvPListCount - m_byNowCount)].mPlayerName;
                        GPvPStageUI.mPvPListData[i + byNormalListCount].mPlayerRank = Rank[i + (byPvPListCount - m_byNowCount)].mPlayerRank;
                        GPvPStageUI.mPvPListData[i + byNormalListCount].mPlayerLevel = Rank[i + (byPvPListCount - m_byNowCount)].mPlayerLevel;
                        GPvPStageUI.mPvPListData[i + byNormalListCount].mPetLeader = Rank[i + (byPvPListCount - m_byNowCount)].mPetLeader;
                        GPvPStageUI.mPvPListData[i + byNormalListCount].mPlayerFighting = Rank[i + (byPvPListCount - m_byNowCount)].mPlayerFighting;
                        GPvPStageUI.mPvPListData[i + byNormalListCount].mPlayerTopTen = 0;
                    }
                }
                else
                {
                    // With the player outside the top 10, any normal row whose rank appears
                    // anywhere in the top list is flagged 1.
                    for (int i = 0; i < byNormalListCount; i++)
                        for (int j = 0; j < byPvPListCount; j++)
                            if (NormalRank[i].mPlayerRank == Rank[j].mPlayerRank)
                            {
                                GPvPStageUI.mPvPListData[i].mPlayerTopTen = 1;
                                break;
                            }

                    // The top list plus one slot for the player's own row, so the player gets
                    // sorted in among the top rows.
                    rPvPList[] m_TempRank = new rPvPList[byPvPListCount + 1];
                    for (int i = 0; i < byPvPListCount; i++)
                        m_TempRank[i] = Rank[i];

                    m_TempRank[byPvPListCount] = mPlayerData;

                    //泡泡排序
                    for (int i = 0; i < m_TempRank.Length; i++)
                    {
                        // The same ascending exchange sort as above, now including the player's
                        // row.
                        for (int j = m_TempRank.Length - 1; j >= i; j--)
                        {
                            if (m_TempRank[i].mPlayerRank > m_TempRank[j].mPlayerRank)
                            {
                                rPvPList temp = m_TempRank[i];
                                m_TempRank[i] = m_TempRank[j];
                                m_TempRank[j] = temp;
                            }
                        }
                    }

                    // The bound simplifies to m_byNowCount + 1. Since the player's rank exceeds
                    // 10, the tail of m_TempRank holds that many rows ranked above 10, starting at
                    // index byPvPListCount - m_byNowCount. For example, top ranks 1,3,7,12,15 with
                    // a player ranked 20 give 1,3,7,12,15,20, and indices 3 to 5 (12, 15, 20) are
                    // copied.
                    for (int i = 0; i < byPvPListCount - (byPvPListCount - m_byNowCount - 1); i++)
                    {
                        GPvPStageUI.mPvPListData[i + byNormalListCount].mPlayerID = m_TempRank[i + (byPvPListCount - m_byNowCount)].mPlayerID;
                        GPvPStageUI.mPvPListData[i + byNormalListCount].mPlayerName = m_TempRank[i + (byPvPListCount - m_byNowCount)].mPlayerName;
                        GPvPStageUI.mPvPListData[i + byNormalListCount].mPlayerRank = m_TempRank[i + (byPvPListCount - m_byNowCount)].mPlayerRank;
                        GPvPStageUI.mPvPListData[i + byNormalListCount].mPlayerLevel = m_TempRank[i + (byPvPListCount - m_byNowCount)].mPlayerLevel;
                        GPvPStageUI.mPvPListData[i + byNormalListCount].mPetLeader = m_TempRank[i + (byPvPListCount - m_byNowCount)].mPetLeader;
                        GPvPStageUI.mPvPListData[i + byNormalListCount].mPlayerFighting = m_TempRank[i + (byPvPListCount - m_byNowCount)].mPlayerFighting;

                        // Tail rows are flagged by comparison with the player's rank: worse gets
                        // 0, equal gets 3 (the player's own row) and better gets 1. In the
                        // example, 12 and 15 get 1 and 20 gets 3.
                        if (GPvPStageUI.mPvPListData[i + byNormalListCount].mPlayerRank > mPlayerRank)
                            GPvPStageUI.mPvPListData[i + byNormalListCount].mPlayerTopTen = 0;
                        else if (GPvPStageUI.mPvPListData[i + byNormalListCount].mPlayerRank == mPlayerRank)
                            GPvPStageUI.mPvPListData[i + byNormalListCount].mPlayerTopTen = 3;
                        else
                            GPvPStageUI.mPvPListData[i + byNormalListCount].mPlayerTopTen = 1;

                    }

                }

                // The UI is rebuilt only when it is already marked open. Otherwise the data just
                // waits in the static fields.
                if (GPvPStageUI.mIsOpenUI)
                {
                    GPvPStageUI.OpenPvPUI();
                }
                break;
            //gmServer.CPP:UINT8 GetPvPFriendList(SNetMsgHead* pMsg)
            case 4:
                // The array gets one slot beyond the friend count, and index byFriendCount is
                // reserved for the local player.
                byte byFriendCount = mPacket.GetBufToByte(ref Msg.Value);
                GPvPStageUI.mFriendDate = new rPvPList[byFriendCount + 1];
                for (int i = 0; i < byFriendCount; i++)
                {
                    GPvPStageUI.mFriendDate[i].mPlayerID = mPacket.GetBufToInt(ref Msg.Value);
                    GPvPStageUI.mFriendDate[i].mPlayerName = mPacket.GetBufToStr(ref Msg.Value);
                    GPvPStageUI.mFriendDate[i].mPlayerRank = mPacket.GetBufToInt(ref Msg.Value);
                    GPvPStageUI.mFriendDate[i].mPlayerLevel = mPacket.GetBufToWord(ref Msg.Value);
                    mPacket.GetBufToJSON<rItemType>(ref Msg.Value, ref GPvPStageUI.mFriendDate[i].mPetLeader, true);
                    GPvPStageUI.mFriendDate[i].mPlayerFighting = mPacket.GetBufToInt(ref Msg.Value);
                    GPvPStageUI.mFriendDate[i].mPlayerTopTen = 1;
                }

                // The player block is read as rank, then pet leader, then fighting value, while
                // id, name and level come from the game manager.
                GPvPStageUI.mFriendDate[byFriendCount].mPlayerRank = mPacket.GetBufToInt(ref Msg.Value);
                GPvPStageUI.mFriendDate[byFriendCount].mPlayerID = (int)GGameEngine.GameMgr.mBaseType.ManID;
                GPvPStageUI.mFriendDate[byFriendCount].mPlayerName = GGameEngine.GameMgr.mBaseType.Name;
                GPvPStageUI.mFriendDate[byFriendCount].mPlayerLevel = GGameEngine.GameMgr.mBaseType.LV;
                mPacket.GetBufToJSON<rItemType>(ref Msg.Value, ref GPvPStageUI.mFriendDate[byFriendCount].mPetLeader, true);
                GPvPStageUI.mFriendDate[byFriendCount].mPlayerFighting = mPacket.GetBufToInt(ref Msg.Value);
                GPvPStageUI.mFriendDate[byFriendCount].mPlayerTopTen = 3;

                // The same ascending sort places the player among the friends by rank. For
                // example, friends ranked 40 and 8 with the player at 25 end up as 8, 25, 40.
                for (int i = 0; i < GPvPStageUI.mFriendDate.Length; i++)
                {
                    for (int j = GPvPStageUI.mFriendDate.Length - 1; j >= i; j--)
                    {
                        if (GPvPStageUI.mFriendDate[i].mPlayerRank > GPvPStageUI.mFriendDate[j].mPlayerRank)
                        {
                            rPvPList temp = GPvPStageUI.mFriendDate[i];
                            GPvPStageUI.mFriendDate[i] = GPvPStageUI.mFriendDate[j];
                            GPvPStageUI.mFriendDate[j] = temp;
                        }
                    }
                }

                if (GPvPStageUI.mIsOpenUI)
                {
                    GPvPStageUI.OpenPvPUI();
                }
                break;
            //gmServer.CPP:UINT8 GetPvPBattleInfo(SNetMsgHead* pMsg)
            case 10:
                // The battle data is used only when the JSON read reports success. On failure this
                // case does nothing further.
                if (mPacket.GetBufToJSON<rPvPBattleInfo>(ref Msg.Value, ref PuzzlePvP.mPvPBattleData, true))
                {
                    Debug.Log("Get Pvp Data Success");

                    // A Winner of 0 is logged as the defender, and any other value as the
                    // attacker.
                    if (PuzzlePvP.mPvPBattleData.Winner == 0)
                    {
                        Debug.Log("Current Winner Is Defen");
                    }
                    else
                    {
                        Debug.Log("Current Winner Is Attack");
                    }

                    Debug.Log("Total Round:" + PuzzlePvP.mPvPBattleData.TotalRoundNums);

                    // The message box runs as a coroutine on GGameEngine.Mono, and map travel is
                    // requested right away without waiting for it.
                    GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenLoginMessageBox(false, false, -50f));
                    GGameEngine.GameMgr.PreTravelMap(2);
                }
                break;
            //gmServer.CPP:UINT8 DefenIsReady(SNetMsgHead* pMsg)
            case 11:
                // readyState indexes a four-entry table directly, so only 0 to 3 are valid. Any
                // larger byte throws IndexOutOfRangeException before a box is shown.
                int readyState = mPacket.GetBufToByte(ref Msg.Value);
                int[] mStringIndex = { 383, 384, 386, 387 };
                // The selected entry is a string ID, which is looked up in the strings file to
                // form the one-button message box body.
                if (mStringIndex[readyState] != 0)
                    GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(string.Empty,
                        GLoadFileMgr.pStringsFile.GetTextByID(mStringIndex[readyState]), null, 1.0f, 1, -100f));
                break;
            //gmServer.CPP:UINT8 GetPvPHistory(SNetMsgHead* pMsg)
            case 12:
                byte byPvpHistoryCount = mPacket.GetBufToByte(ref Msg.Value);
                // The history array is replaced on every message. This case does not trigger a UI
                // refresh.
                GPvPStageUI.mPvPHisData = new rUnitPvpHistory_CVer[byPvpHistoryCount];

                for (int i = 0; i < byPvpHistoryCount; i++)
                {
                    // Each history entry is read as one JSON block, in order, straight into its
                    // array slot.
                    mPacket.GetBufToJSON<rUnitPvpHistory_CVer>(ref Msg.Value, ref GPvPStageUI.mPvPHisData[i], true);
                }

                break;
            //gmServer.CPP:UINT8 GetFamousPvE(SNetMsgHead* pMsg)
            case 13:
                #region PlayerData
                // In the famous-player reply the local player's full row comes first, including
                // renown, and it is flagged 3.
                rPvPList mFamousPlayerData = new rPvPList();
                //PlayerID
                mFamousPlayerData.mPlayerID = mPacket.GetBufToInt(ref Msg.Value);
                //PlayerName
                mFamousPlayerData.mPlayerName = mPacket.GetBufToStr(ref Msg.Value);
                //PlayerRank
                mFamousPlayerData.mPlayerRank = mPacket.GetBufToInt(ref Msg.Value);
                //PlayerLevel
                mFamousPlayerData.mPlayerLevel = mPacket.GetBufToWord(ref Msg.Value);
                //PlayerPetLeader
                mPacket.GetBufToJSON<rItemType>(ref Msg.Value, ref mFamousPlayerData.mPetLeader, true);
                //PlayerFighting
                mFamousPlayerData.mPlayerFighting = mPacket.GetBufToInt(ref Msg.Value);
                //PlayerRenown
                mFamousPlayerData.mPlayerRenown = mPacket.GetBufToInt(ref Msg.Value);
                //PlayerTopTen
                mFamousPlayerData.mPlayerTopTen = 3;
                #endregion

                // The famous list follows, with every row initially flagged 0.
                byte byFamousPlayerListCount = mPacket.GetBufToByte(ref Msg.Value);
                rPvPList[] mFamousPlayerList = new rPvPList[byFamousPlayerListCount];
                for (int i = 0; i < byFamousPlayerListCount; i++)
                {
                    mFamousPlayerList[i].mPlayerID = mPacket.GetBufToInt(ref Msg.Value);
                    mFamousPlayerList[i].mPlayerName = mPacket.GetBufToStr(ref Msg.Value);
                    mFamousPlayerList[i].mPlayerRank = mPacket.GetBufToInt(ref Msg.Value);
                    mFamousPlayerList[i].mPlayerLevel = mPacket.GetBufToWord(ref Msg.Value);
                    mPacket.GetBufToJSON<rItemType>(ref Msg.Value, ref mFamousPlayerList[i].mPetLeader, true);
                    mFamousPlayerList[i].mPlayerFighting = mPacket.GetBufToInt(ref Msg.Value);
                    mFamousPlayerList[i].mPlayerRenown = mPacket.GetBufToInt(ref Msg.Value);
                    mFamousPlayerList[i].mPlayerTopTen = 0;
                }
                bool m_IsCheck = false;
                // This searches the list for the player's own id. The first match is flagged 3,
                // and the search stops there.
                for (int i = 0; i < byFamousPlayerListCount; i++)
                {
                    if (mFamousPlayerList[i].mPlayerID == mFamousPlayerData.mPlayerID)
                    {
                        m_IsCheck = true;
                        mFamousPlayerList[i].mPlayerTopTen = 3;
                        break;
                    }
                }
                // If the player is not in the list, their row is appended at the end, so 10
                // received rows become 11. No sorting happens here, so the list keeps the server's
                // order.
                if (!m_IsCheck)
                {
                    GPvPStageUI.mFamousRankList = new rPvPList[byFamousPlayerListCount + 1];
                    for (int i = 0; i < byFamousPlayerListCount; i++)
                    {
                        GPvPStageUI.mFamousRankList[i] = mFamousPlayerList[i];
                    }
                    GPvPStageUI.mFamousRankList[byFamousPlayerListCount] = mFamousPlayerData;
                }
                else
                {
                    // If the player was found, the list is copied unchanged, with the matching row
                    // already flagged 3.
                    GPvPStageUI.mFamousRankList = new rPvPList[byFamousPlayerListCount];
                    for (int i = 0; i < byFamousPlayerListCount; i++)
                    {
                        GPvPStageUI.mFamousRankList[i] = mFamousPlayerList[i];
                    }
                }

                // As in the other list cases, a refresh happens only if the PvP UI is marked open.
                if (GPvPStageUI.mIsOpenUI)
                {
                    GPvPStageUI.OpenPvPUI();
                }
                break;
        }
    }
}
