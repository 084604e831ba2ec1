/*
 * Button handlers for a hero and pet menu. None of them pass data to one another; all of them read
 * and write the static fields of the partial GHeroUI class. CreateFightBtn builds the menu buttons
 * and wires each one to FightBtnClick with its 1-based position, and FightBtnClick stores that
 * position in mFightIdx. ConfirmBtnClick and BackBtnClick later switch on mFightIdx, mStage and
 * mMixPetStage to decide what to apply and where to move. Every screen change runs the UIMove
 * coroutine on GGameEngine.Mono, and several handlers ignore presses until mIsMoveOver is true.
 * Info popups open through GNewMainUI.OpenSelectPetInfo after the panel beneath is hidden.
 */
using UnityEngine;
using System;

public static partial class GHeroUI
{
    #region New
    #endregion

    /// <summary>
    /// iObject must be a boxed byte. A value of 1 applies the pending choice for the current
    /// mFightIdx. A value of 2 undoes the working multi-selection in modes 2 and 4. Any other value
    /// does nothing. Unboxing another type, such as a boxed int, throws InvalidCastException.
    /// </summary>
    public static void ConfirmBtnClick(System.Object iObject)
    {
        System.Byte now = (System.Byte)iObject;
        // Only the mFightIdx 4 branch fills this, where it becomes the message box text.
        string tMessage = string.Empty;
        if (now == 1)
        {
            switch (mFightIdx)
            {
                #region 戰隊
                case 1://戰隊
                    // mChangePetIdx is a 1-based team slot and mTempSelectIdx a 1-based HeroBag
                    // position. For example, slot 2 picking bag entry 7 writes 7 into
                    // mTempTeamIdxData[1] and reads HeroBag[6].
                    mTempTeamIdxData[mChangePetIdx - 1] = mTempSelectIdx;
                    rItemType tItemType = GGameEngine.GameMgr.mBaseType.HeroBag[mTempTeamIdxData[mChangePetIdx - 1] - 1];

                    // The icon's local position is passed so the slot's attribute object is
                    // rebuilt where its icon sits. The base plus values go in here, and
                    // SetPlusAttr then receives the attribute bonus values.
                    mEditTeamPetAttr[mChangePetIdx - 1].SetNpcAttr(
                        mEditTeamIcon[mChangePetIdx - 1].m_GameObject.transform.localPosition.x,
                        mEditTeamIcon[mChangePetIdx - 1].m_GameObject.transform.localPosition.y,
                        tItemType.ItemID,
                        (System.Byte)tItemType.ItemLV,
                        tItemType.HP_PlusValue, tItemType.ATK_PlusValue, tItemType.REV_PlusValue, null);

                    mEditTeamPetAttr[mChangePetIdx - 1].SetPlusAttr(tItemType.HP_AttrPlusValue, tItemType.ATK_AttrPlusValue, tItemType.REV_AttrPlusValue);



                    SetSinglePetValue(mChangePetIdx);

                    SetTeamTotalValue();
                    // mStage becomes 3, so UIMove receives mStage - 1, which is 2.
                    mStage = 3;
                    GGameEngine.Mono.StartCoroutine(UIMove((System.Byte)(mStage - 1)));
                    break;
                #endregion

                #region 封印
                case 2://封印
                    // mMixPetStage says what is being confirmed: 1 the main pet, 2 one extra slot,
                    // 3 the whole multi-pick list. After any of them, the mix EXP is recalculated
                    // and mMixPetStage resets to 1.
                    switch (mMixPetStage)
                    {
                        case 1:
                            rPetType p_Main_PetType = GLoadFileMgr.pPetFile.GetRecordByID((int)mMainMixPetData.ItemID);
                            System.UInt16 MaxLV = 0;
                            string SkillLV = "\n";
                            // If no pet record is found, MaxLV stays 0, so any non-negative level
                            // takes the Max branch below, and the skill icons keep their earlier
                            // visibility.
                            if (p_Main_PetType != null)
                            {
                                MaxLV = p_Main_PetType.MaxLV;
                                // All three skill icons are hidden first so at most one stays
                                // visible. The "both" icon shows when Skill_ID and LSkill_ID are
                                // both positive; otherwise the icon for whichever one is positive
                                // shows, or none.
                                mMixBothSkillPicObj.SetActive(false);
                                mMixSkillPicObj.SetActive(false);
                                mMixLSkillPicObj.SetActive(false);

                                if (p_Main_PetType.Skill_ID > 0 && p_Main_PetType.LSkill_ID > 0)
                                    mMixBothSkillPicObj.SetActive(true);
                                else if (p_Main_PetType.Skill_ID > 0)
                                    mMixSkillPicObj.SetActive(true);
                                else if (p_Main_PetType.LSkill_ID > 0)
                                    mMixLSkillPicObj.SetActive(true);
                            }
           
                            mMainMixPetAttr.SetNpcAttr(
                                    mMainMixPetIcon.m_GameObject.transform.localPosition.x,
                                    mMainMixPetIcon.m_GameObject.transform.localPosition.y,
                                    mMainMixPetData.ItemID,
                                    (byte)mMainMixPetData.ItemLV,
                                    mMainMixPetData.HP_PlusValue,
                                    mMainMixPetData.ATK_PlusValue,
                                    mMainMixPetData.REV_PlusValue, null);

                            mMainMixPetAttr.SetPlusAttr(mMainMixPetData.HP_AttrPlusValue, mMainMixPetData.ATK_AttrPlusValue, mMainMixPetData.REV_AttrPlusValue);
                            // mMixPetIdxData index 0 holds the main pet and indexes 1 to 5 the
                            // extra pets, which is why case 2 and case 3 shift their indexes.
                            mMixPetIdxData[mMixPetIdx - 1] = mTempSelectIdx;

                            // With no skill level the skill row stays a bare newline, so the value
                            // rows still line up with the name column. Below the skill's maximum
                            // the number is shown, otherwise Max.
                            if (mMainMixPetData.SkillLV > 0)
                            {
                                if (mMainMixPetData.SkillLV < GLoadFileMgr.pPetSkillFile.GetSkillMaxLvByID(p_Main_PetType.Skill_ID))
                                    SkillLV = mSelectPetData.SkillLV + "\n";
                                else
                                    SkillLV = "Max\n";
                            }

                            // The rows are level (or Max once ItemLV reaches MaxLV), skill level,
                            // HP, attack and GetRcv, one per line.
                            if (mMainMixPetData.ItemLV < MaxLV)
                                mMainMixPetInfoLabel.text = mMainMixPetData.ItemLV + "\n" +
                                                                    SkillLV + 
                                       mMainMixPetAttr.GetHP() + "\n" +
                                       mMainMixPetAttr.GetAtk() + "\n" +
                                       mMainMixPetAttr.GetRcv();
                            else
                                mMainMixPetInfoLabel.text = "Max\n" +
                                                                    SkillLV + 
                                        mMainMixPetAttr.GetHP() + "\n" +
                                        mMainMixPetAttr.GetAtk() + "\n" +
                                        mMainMixPetAttr.GetRcv();
                            break;
                        case 2:
                            // Extra slots start at mMixPetIdx 2. So mMixPetIdx 2 fills
                            // mOtherMixPetAttr[0] and mMixPetIdxData[1].
                            mOtherMixPetAttr[mMixPetIdx - 2].SetNpcAttr(
                                    mOtherMixPetIcon[mMixPetIdx - 2].m_GameObject.transform.localPosition.x,
                                    mOtherMixPetIcon[mMixPetIdx - 2].m_GameObject.transform.localPosition.y,
                                    mSelectPetData.ItemID,
                                    (byte)mSelectPetData.ItemLV,
                                    mSelectPetData.HP_PlusValue,
                                    mSelectPetData.ATK_PlusValue,
                                    mSelectPetData.REV_PlusValue, null);
                            mOtherMixPetAttr[mMixPetIdx - 2].SetPlusAttr(mSelectPetData.HP_AttrPlusValue, mSelectPetData.ATK_AttrPlusValue, mSelectPetData.REV_AttrPlusValue);
                            mMixPetIdxData[mMixPetIdx - 1] = mTempSelectIdx;
                            // The same index goes into the committed list and both working copies.
                            // BackBtnClick copies mTempMixPetIdxData back into
                            // mTempSlelectIdxData, so this pet survives a later back press.
                            mTempMixPetIdxData[mMixPetIdx - 2] = mTempSelectIdx;
                            mTempSlelectIdxData[mMixPetIdx - 2] = mTempSelectIdx;
                            // Counts the extra pets picked. Cancel resets it to 0, and
                            // BackBtnClick recounts it from the restored list.
                            mNowSelectMixNum++;
                            break;
                        case 3:
                            GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1));
                            // Commits all five working picks at once. Each entry is copied to
                            // mMixPetIdxData shifted by one (the main pet sits at 0) and to
                            // mTempMixPetIdxData. An entry of 0 clears that slot's icon; any other
                            // value is a 1-based HeroBag position. mTempSlelectIdxData needs at
                            // least five entries.
                            for (int i = 0; i < 5; i++)
                            {
                                mMixPetIdxData[i + 1] = mTempSlelectIdxData[i];
                                mTempMixPetIdxData[i] = mTempSlelectIdxData[i];

                                if (mTempSlelectIdxData[i] == 0)
                                {
                                    mOtherMixPetAttr[i].ClearIconPic();
                                    continue;
                                }

                                rItemType iType = GGameEngine.GameMgr.mBaseType.HeroBag[mTempSlelectIdxData[i] - 1];
                                mOtherMixPetAttr[i].SetNpcAttr(
                                        mOtherMixPetIcon[i].m_GameObject.transform.localPosition.x,
                                        mOtherMixPetIcon[i].m_GameObject.transform.localPosition.y,
                                        iType.ItemID,
                                        (byte)iType.ItemLV,
                                        iType.HP_PlusValue,
                                        iType.ATK_PlusValue,
                                        iType.REV_PlusValue, null);
                                mOtherMixPetAttr[i].SetPlusAttr(iType.HP_AttrPlusValue, iType.ATK_AttrPlusValue, iType.REV_AttrPlusValue);
                            }
                            break;
                    }

                    // This runs after every mix sub-case and is followed by UIMove(4). Resetting
                    // mMixPetStage to 1 makes the next confirm in this mode start again at the
                    // main pet.
                    CalculateMixEXP();
                    mStage = 3;
                    GGameEngine.Mono.StartCoroutine(UIMove(4));
                    mMixPetStage = 1;

                    break;
                #endregion
                #region 獸皇進化

                case 3://進化
                    // This follows the same layout as the main mix pet case, but for
                    // mSelectPetData on the evolve panel. A missing record leaves UP_MaxLV at 0,
                    // so the level reads Max.
                    rPetType p_UP_PetType = GLoadFileMgr.pPetFile.GetRecordByID((int)mSelectPetData.ItemID);
                    UInt16 UP_MaxLV = 0;
                    string UP_SkillLV = "\n";
                    if (p_UP_PetType != null)
                    {
                        UP_MaxLV = p_UP_PetType.MaxLV;
                        mMixUPSkillPicObj.SetActive(false);
                        mMixUPLSkillPicObj.SetActive(false);
                        mMixUPBothSkillPicObj.SetActive(false);

                        if (p_UP_PetType.Skill_ID > 0 && p_UP_PetType.LSkill_ID > 0)
                            mMixUPBothSkillPicObj.SetActive(true);
                        else if (p_UP_PetType.Skill_ID > 0)
                            mMixUPSkillPicObj.SetActive(true);
                        else if (p_UP_PetType.LSkill_ID > 0)
                            mMixUPLSkillPicObj.SetActive(true);
                    }

                    mMixUPPetAttr.SetNpcAttr(
                        mMixUPPetIcon.m_GameObject.transform.localPosition.x,
                        mMixUPPetIcon.m_GameObject.transform.localPosition.y,
                        mSelectPetData.ItemID,
                        (byte)mSelectPetData.ItemLV,
                        mSelectPetData.HP_PlusValue,
                        mSelectPetData.ATK_PlusValue,
                        mSelectPetData.REV_PlusValue, null);

                    mMixUPPetAttr.SetPlusAttr(mSelectPetData.HP_AttrPlusValue, mSelectPetData.ATK_AttrPlusValue, mSelectPetData.REV_AttrPlusValue);
                    mMixUPPetAttr.SetLvActive(false);

                    #region 可不可以技能升 & Max
                    // The name column is built to match the value column row for row. With no
                    // skill level, the skill title row becomes an empty line, just as UP_SkillLV
                    // stays a bare newline.
                    if (mSelectPetData.SkillLV > 0)
                    {
                        if (mSelectPetData.SkillLV < GLoadFileMgr.pPetSkillFile.GetSkillMaxLvByID(p_UP_PetType.Skill_ID))
                            UP_SkillLV = mSelectPetData.SkillLV + "\n";
                        else
                            UP_SkillLV = "Max\n";

                        mMixUPPetInfoNameLabel.text = "LV:\n" +
                        GLoadFileMgr.pStringsFile.GetTextByID(101) + ":\n" +
                        GLoadFileMgr.pStringsFile.GetTextByID(102) + ":\n" +
                        GLoadFileMgr.pStringsFile.GetTextByID(103) + ":\n" +
                        GLoadFileMgr.pStringsFile.GetTextByID(104) + ":";
                    }
                    else
                    {//無技能
                        mMixUPPetInfoNameLabel.text = "LV:\n" +
                        "\n" +
                        GLoadFileMgr.pStringsFile.GetTextByID(102) + ":\n" +
                        GLoadFileMgr.pStringsFile.GetTextByID(103) + ":\n" +
                        GLoadFileMgr.pStringsFile.GetTextByID(104) + ":";
                    }
                    #endregion

                    // Below max level, the level is wrapped in an NGUI color tag that [-] closes.
                    // At max level it reads Max instead.
                    if (mSelectPetData.ItemLV < UP_MaxLV)
                        mMixUPPetInfoLabel.text = "[FF0000]" + mSelectPetData.ItemLV + "[-]\n" +
                                                                    UP_SkillLV + 
                                       mMixUPPetAttr.GetHP() + "\n" +
                                       mMixUPPetAttr.GetAtk() + "\n" +
                                       mMixUPPetAttr.GetRcv();
                    else
                        mMixUPPetInfoLabel.text = "Max\n" +
                                                 UP_SkillLV + 
                                      mMixUPPetAttr.GetHP() + "\n" +
                                      mMixUPPetAttr.GetAtk() + "\n" +
                                      mMixUPPetAttr.GetRcv();
                    mStage = 3;
                    GGameEngine.Mono.StartCoroutine(UIMove(4));
                    break;
                #endregion

                #region 賣寵物
                case 4:
                    GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1));
                    // The total sits between two string-table texts. The sound always plays, but
                    // the message box, with YesSellPet as its callback, only opens when at least
                    // one pet is selected.
                    tMessage = GLoadFileMgr.pStringsFile.GetTextByID(121) + mSellTotalMoney + GLoadFileMgr.pStringsFile.GetTextByID(122);
                    
                    if(mNowSelectSellNum  > 0)
                        GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox("", tMessage, YesSellPet));
                    break;
                #endregion

                #region 圖鑑保護
                case 5:
                    // mTempSelectIdx is toggled in the protection table. With no record, one is
                    // added keyed by that index; with an existing record, it is deleted by the
                    // index's string form.
                    rPetBookSaveType p_PetBookSaveType = GLoadFileMgr.pPetBookSaveFile.GetRecordByID((int)mTempSelectIdx);
                    if (p_PetBookSaveType == null)
                    {
                        p_PetBookSaveType = new rPetBookSaveType();
                        p_PetBookSaveType.ID = mTempSelectIdx;
                        p_PetBookSaveType.Index = mTempSelectIdx;
                        GLoadFileMgr.pPetBookSaveFile.AddData(mTempSelectIdx, p_PetBookSaveType);

                        // Only the icons on the current page are scanned. For example, with
                        // mStartIdx 0, mPageOfIconNum 20, page 1 and mMaxIconNum 20, i runs from
                        // 20 to 39, mPetIdxdata is read at i - mBuckleIdx, and icon i %
                        // mMaxIconNum (0 to 19) is updated. Entries of 0 are skipped, and the
                        // first match ends the loop.
                        for (int i = mStartIdx + (mNowPage) * mPageOfIconNum; i < mStartIdx + (mNowPage) * mPageOfIconNum + mMaxIconNum; i++)
                        {
                            if (mPetIdxdata[i - mBuckleIdx] == 0)
                                continue;

                            if (mPetIdxdata[i - mBuckleIdx] == mTempSelectIdx)
                            {
                                mPetSelectAttr[i % mMaxIconNum].SetProtection(true);
                                break;
                            }
                        }
                    }
                    else
                    {
                        GLoadFileMgr.pPetBookSaveFile.DelData(mTempSelectIdx.ToString());
                        for (int i = mStartIdx + (mNowPage) * mPageOfIconNum; i < mStartIdx + (mNowPage) * mPageOfIconNum + mMaxIconNum; i++)
                        {
                            if (mPetIdxdata[i - mBuckleIdx] == 0)
                                continue;

                            if (mPetIdxdata[i - mBuckleIdx] == mTempSelectIdx)
                            {
                                mPetSelectAttr[i % mMaxIconNum].SetProtection(false);
                                break;
                            }
                        }
                    }

                    // Passing null skips the back sound. The normal stage-based back logic then
                    // decides the move.
                    BackBtnClick(null);
                    break;
                #endregion

                #region 寵物揀選
                case 6:
                    OpenSelectPetQuality();
                    break;
                #endregion
            }
        }
        else if (now == 2)
        {
            // In the cancel branch the sound always plays. Only modes 2 and 4 clear anything.
            System.Byte Cancel_PetNum = 0;
            GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1));
            switch (mFightIdx)
            {
                case 2://封印
                    // For each picked pet, the matching icon on the current page has its number
                    // cleared, if it is within mPetSelectNum. The entry is zeroed whether or not
                    // its icon was visible.
                    for (int i = 0; i < mTempSlelectIdxData.Length; i++)
                    {
                              
                        if (mTempSlelectIdxData[i] == 0)
                            continue;

                        for (int j = mStartIdx + (mNowPage) * mPageOfIconNum; j < mStartIdx + (mNowPage) * mPageOfIconNum + mMaxIconNum; j++)
                        {
                            if (mTempSlelectIdxData[i] == mPetIdxdata[j - mBuckleIdx] && (j - mBuckleIdx) < mPetSelectNum)
                            {
                                mPetSelectAttr[j % mMaxIconNum].SetNumber(0);
                                break;
                            }
                        }
                        mTempSlelectIdxData[i] = 0;
                    }
                    // The count taken before clearing decides the SetBlackAlpha call: five or more
                    // mix picks call it with 1.
                    Cancel_PetNum = mNowSelectMixNum;
                    mNowSelectMixNum = 0;
                    CalculateSelectMixEXP();

                    if (Cancel_PetNum >= 5)
                        SetBlackAlpha(1);
                    break;
                case 4://賣寵物
                    for (int i = 0; i < mTempSellPetIdx.Length; i++)
                    {

                        if (mTempSellPetIdx[i] == 0)
                            continue;

                        for (int j = mStartIdx + ((int)mNowPage) * mPageOfIconNum; j < mStartIdx + ((int)mNowPage) * mPageOfIconNum + mMaxIconNum; j++)
                        {
                            if (mTempSellPetIdx[i] == mPetIdxdata[j - mBuckleIdx] && (j - mBuckleIdx) < mPetSelectNum)
                            {
                                mPetSelectAttr[j % mMaxIconNum].SetNumber(0);
                                break;
                            }
                        }
                        mTempSellPetIdx[i] = 0;
                    }
                    // As in the mix case, the count is saved before zeroing.
                    // UpdateBagNumLabelText(2) runs after the reset, and 10 or more cancelled sell
                    // picks call SetBlackAlpha(2).
                    Cancel_PetNum = mNowSelectSellNum;
                    mNowSelectSellNum = 0;
                    UpdateBagNumLabelText(2);

                    if(Cancel_PetNum >= 10)
                        SetBlackAlpha(2);
                    break;
            }
        }
    }


    /// <summary>
    /// A non-null iObject marks a real button press and plays sound 3; internal callers pass null.
    /// At mStage 1 a message box asks to quit, with GameQuit as its callback. At mStage 99 or above
    /// the move is UIMove(5). Otherwise mFightIdx picks the target.
    /// </summary>
    public static void BackBtnClick(System.Object iObject)
    {
        if (iObject != null)
            GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(3));

        if (mStage == 1)
        {
            GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox(GLoadFileMgr.pStringsFile.GetTextByID(332), GLoadFileMgr.pStringsFile.GetTextByID(333), GGameEngine.GameMgr.GameQuit));
        }
        else if (mStage >= 99)
        {
            GGameEngine.Mono.StartCoroutine(UIMove(5));
        }
        else
        {
            switch (mFightIdx)
            {
                case 2://封印
                    // In mix mode, any stage other than 3 steps back one. At stage 3 with
                    // mMixPetStage 1 it steps back two, so UIMove(1).
                    if (mStage != 3)//寵物選擇
                    {
                        GGameEngine.Mono.StartCoroutine(UIMove((System.Byte)(mStage - 1)));
                    }
                    else if (mMixPetStage == 1)//封印介面
                    {
                        GGameEngine.Mono.StartCoroutine(UIMove((System.Byte)(mStage - 2)));
                    }
                    else//寵物揀選
                    {
                        // Leaving the multi-pick screen discards unconfirmed picks. The working
                        // list is restored from mTempMixPetIdxData and the count is rebuilt from
                        // its non-zero entries. Then UIMove(mStage + 1) runs, which is UIMove(5)
                        // after MixPetIconClick has set mStage to 4.
                        mNowSelectMixNum = 0;
                        for (int i = 0; i < mTempSlelectIdxData.Length; i++)
                        {
                            mTempSlelectIdxData[i] = mTempMixPetIdxData[i];

                            if (mTempSlelectIdxData[i] > 0)
                                mNowSelectMixNum++;
                        }
                        GGameEngine.Mono.StartCoroutine(UIMove((System.Byte)(mStage + 1)));
                        mMixPetStage = 1;
                    }
                    break;
                case 3://獸王進化
                    if (mStage != 3)
                        GGameEngine.Mono.StartCoroutine(UIMove((System.Byte)(mStage - 1)));
                    else
                        GGameEngine.Mono.StartCoroutine(UIMove((System.Byte)(mStage - 2)));
                    break;
                case 1://戰隊
                    // In team mode during PvP, back changes GNewMainUI's function kind instead of
                    // moving: to 2 from stage 2 and to 1 from stage 3. Other stages do nothing.
                    if (GNewMainUI.GetFunKind() == GNewMainUI.FuncKind.PvP)
                    {
                        if (mStage == 2)//選擇寵物
                        {
                            GNewMainUI.SetFuncKind((System.Byte)2);
                        }
                        else if (mStage == 3)//編寵
                        {
                            GNewMainUI.SetFuncKind((System.Byte)1);
                        }
                    }
                    else
                    {
                        GGameEngine.Mono.StartCoroutine(UIMove((System.Byte)(mStage - 1)));
                    }
                    break;
                default:
                    GGameEngine.Mono.StartCoroutine(UIMove((System.Byte)(mStage - 1)));
                    break;
            }
        }
    }

    /// <summary>
    /// pNum 6 shows mSelectPetData as it is. pNum 7 builds a level-1 record from
    /// mMixUPResultPetAttr. Any other value shows the material at mMixUPStuffAttr[pNum - 1], if it
    /// has an ID.
    /// </summary>
    public static void OpenResultInfo(System.Object iObject)
    {
        rItemType tType = new rItemType();
        System.Byte pNum = (System.Byte)iObject;
        if (pNum == 6)
        {
            tType = mSelectPetData;
        }
        else if (pNum == 7)
        {
            tType.ItemID = mMixUPResultPetAttr.mNpcID;
            tType.ItemLV = 1;
            tType.ATK_PlusValue = mMixUPResultPetAttr.mAtkEgg;
            tType.HP_PlusValue = mMixUPResultPetAttr.mHPEgg;
            tType.REV_PlusValue = mMixUPResultPetAttr.mRecEgg;
            tType.SkillLV = 1;

            rPetType Upper_Pet = GLoadFileMgr.pPetFile.GetRecordByID((int)mSelectPetData.ItemID);
            // The skill level defaults to 1. It is copied from mSelectPetData only when the record
            // reached through EvolveToID has the same positive Skill_ID. It becomes 0 when that
            // record has no skill, and stays 1 when the record is missing.
            rPetType Lower_Pet = GLoadFileMgr.pPetFile.GetRecordByID((int)Upper_Pet.EvolveToID);
            if (Lower_Pet != null)
            {
                if (Lower_Pet.Skill_ID > 0)
                {
                    if (Lower_Pet.Skill_ID == Upper_Pet.Skill_ID)
	                      tType.SkillLV = mSelectPetData.SkillLV;
                }
                else
                {
                    tType.SkillLV = 0;
                }
            }
        }
        else
        {
            // A material slot with mNpcID 0 is empty, so no popup opens. pNum 1 reads index 0.
            if (mMixUPStuffAttr[pNum - 1].mNpcID == 0)
                return;
            tType.ItemID = mMixUPStuffAttr[pNum - 1].mNpcID;
            tType.ItemLV = 1;
            tType.SkillLV = 1;
        }

        // The confirm action is turned off and the evolve panel hidden before the info popup
        // opens.
        GNewMainUI.SetConfirmAct(false);

        if (mMixUPObj.activeSelf == true)
            mMixUPObj.SetActive(false);

        GNewMainUI.OpenSelectPetInfo(tType, 0);
    }

    /// <summary>
    /// Ignored while mMixPetPassBtn is shown. A value of 1 hides the mix panel and opens info for
    /// the main mix pet. Any other value enters the multi-pick screen: mMixPetStage 3 marks it for
    /// ConfirmBtnClick and BackBtnClick, and mStage 4 gives UIMove(3).
    /// </summary>
    public static void MixPetIconClick(System.Object iObject)
    {
        System.Byte MainOrOther = (System.Byte)iObject;
        if (mMixPetPassBtn.activeSelf == true)
            return;
        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1));

        if (MainOrOther == 1)
        {
            mPetMixObj.SetActive(false);
            GNewMainUI.OpenSelectPetInfo(mMainMixPetData, 0);
            return;
        }

        mMixPetStage = 3;
        mStage = 4;
        GGameEngine.Mono.StartCoroutine(UIMove((System.Byte)(mStage - 1)));
    }

    /// <summary>
    /// Ignored until the previous move has finished. iObject is the 1-based button number and
    /// becomes mFightIdx, which later confirm and back presses switch on. From mStage 1 the move is
    /// UIMove(2), from 2 it is UIMove(3), and from any other stage it is UIMove(0).
    /// </summary>
    public static void FightBtnClick(System.Object iObject)
    {
        System.Byte now = 0;
        if (mIsMoveOver == false)
            return;
        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1));

        mFightIdx = (System.Byte)iObject;

        if (mStage == 1)//不同會導致該付那些值時會有問題
            now = 2;
        else if (mStage == 2)
            now = 3;

        GGameEngine.Mono.StartCoroutine(UIMove(now));
    }

    /// <summary>
    /// Enters team mode directly at stage 2, showing the HeroUI menu and calling UIMoveIn instead
    /// of UIMove.
    /// </summary>
    public static void GoInPvPTeam(System.Object iObject)
    {
        if (mIsMoveOver == false)
            return;

        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1));
        mFightIdx = 1;
        mStage = 2;
        GGUIController.ShowMenu("HeroUI");
        UIMoveIn();
    }

    /// <summary>
    /// Also waits for mIsMoveOver. It then runs UIMove(0), the same target FightBtnClick uses from
    /// stages other than 1 and 2.
    /// </summary>
    public static void LeavePvPTeam(System.Object iObject)
    {
        if (mIsMoveOver == false)
            return;

        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1));
        System.Byte now = 0;
        GGameEngine.Mono.StartCoroutine(UIMove(now));
    }

    /// <summary>
    /// Does nothing while no pet is selected (ItemID 0). Otherwise it turns off the confirm action,
    /// hides the pet select panel and calls OpenQualityPetInfo.
    /// </summary>
    public static void OpenSelectPetQuality()
    {
        if (mSelectPetData.ItemID == 0)
            return;

        GNewMainUI.SetConfirmAct(false);

        if (mPetSelectObj.activeSelf == true)
            mPetSelectObj.SetActive(false);

        OpenQualityPetInfo(mSelectPetData);
    }

    /// <summary>
    /// Same guard and hiding as OpenSelectPetQuality, but it opens the general info popup for
    /// mSelectPetData.
    /// </summary>
    public static void OpenSelectPetInfo()
    {
        if (mSelectPetData.ItemID == 0)
            return;

        GNewMainUI.SetConfirmAct(false);

        if (mPetSelectObj.activeSelf == true)
            mPetSelectObj.SetActive(false);

        GNewMainUI.OpenSelectPetInfo(mSelectPetData, 0);
    }

    /// <summary>
    /// Overload for any item, with the same ItemID 0 guard and panel hiding.
    /// </summary>
    public static void OpenSelectPetInfo(rItemType iItemType)
    {
        if (iItemType.ItemID == 0)
            return;

        GNewMainUI.SetConfirmAct(false);

        if (mPetSelectObj.activeSelf == true)
            mPetSelectObj.SetActive(false);

        GNewMainUI.OpenSelectPetInfo(iItemType, 0);
    }


    /// <summary>
    /// iObject is a boxed byte naming the 1-based team slot that team-mode ConfirmBtnClick will
    /// overwrite.
    /// </summary>
    public static void ChangePet(System.Object iObject)
    {
        mChangePetIdx = (System.Byte)iObject;
        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1));
        GGameEngine.Mono.StartCoroutine(UIMove(3));
    }

    /// <summary>
    /// Rebuilds the button list. The old buttons are destroyed using the old mFightBtnNum before it
    /// is replaced, then the clip panel is cleared and iNum copies of GNewMainUI.mObj are made.
    /// </summary>
    public static void CreateFightBtn(int iNum)
    {
        GameObject tObj = null;
        Vector3 p_Vector3 = new Vector3();
        for (int i = 0; i < mFightBtnNum; i++)
        {
            GameObject.DestroyImmediate(mFightBtnObj[i]);
        }
        mHeroClipPanel.RemoveAllChild();
        mFightBtnNum = iNum;
        mFightBtnObj = new GameObject[mFightBtnNum];
        for (int j = 0; j < mFightBtnNum; j++)
        {
            tObj = (GameObject)GameObject.Instantiate(GNewMainUI.mObj);
            tObj.name = "FightBtn" + (j + 1);
            mHeroClipPanel.AddChild(tObj);
            mFightBtnObj[j] = tObj;
            // Buttons are stacked 100 apart starting at y -25; for example j 2 gets y -225. The
            // first five start at x 1000 and the rest at x 0.
            if (j < 5)
                mFightBtnObj[j].transform.localPosition = new Vector3(1000, -25 + j * -100, 0);
            else
                mFightBtnObj[j].transform.localPosition = new Vector3(0, -25 + j * -100, 0);

            mFightBtnObj[j].transform.localScale = new Vector3(1, 1, 1);

            // Each label gets the shared font, and its text from mBtnTitle[1][j + 1], so that row
            // needs iNum + 1 entries. The label's z is then set to -1.
            mFightBtnObj[j].FindChild("event/word_event").GetComponent<UILabel>().font = GNewMainUI.mFontObj.GetComponent<UIFont>();
            mFightBtnObj[j].FindChild("event/word_event").GetComponent<UILabel>().text = GLoadFileMgr.pStringsFile.GetTextByID(GNewMainUI.mBtnTitle[1][j + 1]);
            p_Vector3 = mFightBtnObj[j].FindChild("event/word_event").GetComponent<UILabel>().transform.localPosition;
            p_Vector3.z = -1f;
            mFightBtnObj[j].FindChild("event/word_event").GetComponent<UILabel>().LocalPostion(p_Vector3);
        }
        #region New
        // mFightBtnNum - (mFightBtnNum - 5) - 1 always equals 4. The new-pet badge and count
        // therefore come from the fifth button, which needs iNum of at least 5.
        mNewPetNumSprite = mFightBtnObj[mFightBtnNum - (mFightBtnNum - 5) - 1].FindChild("event/notify_01a").gameObject;
        mNewPetNumLabel = mFightBtnObj[mFightBtnNum - (mFightBtnNum - 5) - 1].FindChild("event/notify_nb").GetComponent<UILabel>();
        UpdateNewPetNum();
        #endregion

        for (int i = 0; i < mFightBtnNum; i++)
        {
            // Each button's event child is made draggable within mHeroDragPanel. Dragging is
            // disabled when there are five or fewer buttons. The click passes the 1-based number
            // that FightBtnClick stores as mFightIdx.
            UIDragPanelContents p_UIDrag = mFightBtnObj[i].FindChild("event").AddComponent<UIDragPanelContents>();
            p_UIDrag.draggablePanel = mHeroDragPanel;

            if (mFightBtnNum <= 5)
                p_UIDrag.enabled = false;

            mUIActor.OnUIClick(mObjName[0][1] + (i + 1) + "/event", FightBtnClick, (System.Byte)(i + 1));
        }
    }
}
