/*
 * Static UI logic for the pet screens: team editing and stat totals, the pet selection list, mix
 * and evolve previews with their effects, and list scrolling. The methods share static fields of
 * the class. Slot arrays such as mTempTeamIdxData, mPetIdxdata and mMixPetIdxData hold 1-based
 * indexes into HeroBag, with 0 meaning empty, so each read uses HeroBag[index - 1]. Pet records
 * come from GLoadFileMgr tables, and stats are computed by PetAttr components. Update and
 * TopAndBottomClick do nothing until both mIsInitOver and mIsMoveOver are set.
 */
using System;
using System.Collections;
using UnityEngine;

public static partial class GHeroUI
{
    /// <summary>
    /// mObjName的列
    /// </summary>
    public enum TPetKind
    {
        Main = 0,
        PetSelect = 1,
        Edit = 2,
    };

    /// <summary>
    /// 新寵物數目顯示(伙伴按鈕上)
    /// </summary>
    public static void UpdateNewPetNum()
    {
        if (mNewPetNumSprite == null || mNewPetNumLabel == null)
            return;
        int aNum = GLoadFileMgr.pGetNewPetSavefile.GetRecordAmount();
        mNewPetNumSprite.SetActive(aNum > 0);
        mNewPetNumLabel.gameObject.SetActive(aNum > 0);
        // Both indicators hide when the count is 0; counts over 99 show "N", so 120 shows "N".
        mNewPetNumLabel.text = aNum <= 99 ? aNum.ToString() : "N";
    }

    #region 編輯隊伍數值
    /// <summary>
    /// 點隊伍面板，切換寵物下方顯示的數值 mNowValueKind 0=HP 1=攻擊 2=回復 3=加蛋 4=Cost
    /// </summary>
    public static void EditTeamClick(object iObject)
    {
        // Cycles 0→1→2→3→4→0, then redraws the five visible values and the totals.
        mNowValueKind = (byte)((mNowValueKind + 1) % 5);
        SetSinglePetValue(0);
        SetTeamTotalValue();
    }

    /// <summary>
    /// iIdx:全部隊伍的寵物位置(從1起)，0=畫面上隊伍的5隻
    /// </summary>
    public static void SetSinglePetValue(ushort iIdx)
    {
        if (iIdx == 0)
        {
            // PvP always edits team 1; otherwise the current team number is used, which starts at
            // 1.
            byte aTeam = GNewMainUI.GetFunKind() == GNewMainUI.FuncKind.PvP ? (byte)1 : mNowTeamNo;
            for (int i = 1; i <= 5; i++)
                SetSinglePetValue((ushort)((aTeam - 1) * 5 + i));
            return;
        }
        ushort aBagIdx = mTempTeamIdxData[iIdx - 1];
        mEditPetValueLabel[iIdx - 1].gameObject.SetActive(aBagIdx > 0);
        if (aBagIdx > 0)
            mEditPetValueLabel[iIdx - 1].text = (mNowValueKind == 3 ? "+" : string.Empty) + GetPetValue(GGameEngine.GameMgr.mBaseType.HeroBag[aBagIdx - 1], mNowValueKind);
    }

    /// <summary>
    /// 畫面上隊伍的總和、Cost及隊長技
    /// </summary>
    public static void SetTeamTotalValue()
    {
        byte aTeam = GNewMainUI.GetFunKind() == GNewMainUI.FuncKind.PvP ? (byte)1 : mNowTeamNo;
        rItemType[] aTeamData = new rItemType[5];
        for (int i = 0; i < 5; i++)
        {
            ushort aBagIdx = mTempTeamIdxData[(aTeam - 1) * 5 + i];
            if (aBagIdx > 0)
                aTeamData[i] = GGameEngine.GameMgr.mBaseType.HeroBag[aBagIdx - 1];
        }
        int[] aTotal = GetTeamTotalValue(aTeamData);
        // The cost is cached per team at index team-1.
        mTeamNowUseCost[aTeam - 1] = (ushort)aTotal[0];

        rPersonalType aPerData = GLoadFileMgr.pPersonalFile.GetRecordByID(GGameEngine.GameMgr.mBaseType.LV);
        // With no personal record for the current level the limit is 0, so any cost shows red.
        int aMaxCost = aPerData == null ? 0 : aPerData.CurrCost;
        // Each team owns 9 labels starting at (team-1)*9. The first two are tinted by the cost
        // check, the second holds "cost/max", and the next seven show totals 1–7. For example,
        // team 2 writes its cost to label 10 and its recovery to label 17.
        int aBase = (aTeam - 1) * 9;
        mEditTotalValueLabel[aBase].color = mEditTotalValueLabel[aBase + 1].color = aTotal[0] > aMaxCost ? Color.red : Color.white;
        mEditTotalValueLabel[aBase + 1].text = aTotal[0] + "/" + aMaxCost;
        for (int i = 1; i < aTotal.Length; i++)
            mEditTotalValueLabel[aBase + i + 1].text = aTotal[i].ToString();

        // The leader is the team's first slot; an empty leader slot clears both leader-skill
        // labels.
        rPetType aLeader = aTeamData[0].ItemID > 0 ? GLoadFileMgr.pPetFile.GetRecordByID(aTeamData[0].ItemID) : null;
        mEditLSkillName[aTeam - 1].text = aLeader == null ? string.Empty : GLoadFileMgr.pStringsFile.GetTextByID(169) + ":" + GLoadFileMgr.pPetLSkillFile.GetSkillNameByID(aLeader.LSkill_ID);
        mEditLSkillExplain[aTeam - 1].text = aLeader == null ? string.Empty : GLoadFileMgr.pPetLSkillFile.GetSkillMemoByID(aLeader.LSkill_ID);
    }

    /// <summary>
    /// 隊伍總和 [0]Cost [1]HP [2]~[6]主屬性1~5的攻擊力 [7]回復力
    /// </summary>
    public static int[] GetTeamTotalValue(rItemType[] iTeamData)
    {
        // A pet with no table record adds nothing. One whose MainProperty is outside 1–5 adds
        // cost, HP and recovery but no attack; for example, MainProperty 3 adds to aTotal[4].
        int[] aTotal = new int[8];
        foreach (rItemType aItem in iTeamData)
        {
            rPetType aPetData = aItem.ItemID > 0 ? GLoadFileMgr.pPetFile.GetRecordByID(aItem.ItemID) : null;
            if (aPetData == null)
                continue;
            // Each call builds and destroys a temporary GameObject, so a full team creates five of
            // them.
            int[] aStatus = GetPetStatus(aItem);
            aTotal[0] += aPetData.Cost;
            aTotal[1] += aStatus[0];
            if (aPetData.MainProperty >= 1 && aPetData.MainProperty <= 5)
                aTotal[aPetData.MainProperty + 1] += aStatus[1];
            aTotal[7] += aStatus[2];
        }
        return aTotal;
    }

    /// <summary>
    /// 寵物數值 iKind:0=HP 1=攻擊 2=回復 3=加蛋 4=Cost
    /// </summary>
    public static int GetPetValue(rItemType iItem, byte iKind)
    {
        // Kind 3 is the sum of the three plus values. Kind 4 reads Cost, or 0 with no record.
        // Kinds 0–2 index the [HP, attack, recovery] result of GetPetStatus.
        if (iKind == 3)
            return iItem.HP_PlusValue + iItem.ATK_PlusValue + iItem.REV_PlusValue;
        if (iKind == 4)
        {
            rPetType aPetData = GLoadFileMgr.pPetFile.GetRecordByID(iItem.ItemID);
            return aPetData == null ? 0 : aPetData.Cost;
        }
        return GetPetStatus(iItem)[iKind];
    }

    /// <summary>
    /// 寵物的HP、攻擊、回復(PetAttr算法)
    /// </summary>
    public static int[] GetPetStatus(rItemType iItem)
    {
        // A throwaway GameObject hosts PetAttr so that its own stat formulas produce the numbers.
        // DestroyImmediate removes it before returning rather than at the end of the frame.
        GameObject aObj = new GameObject();
        PetAttr aAttr = aObj.AddComponent<PetAttr>();
        aAttr.SetNpcAttr(0, 0, iItem.ItemID, (byte)iItem.ItemLV, iItem.HP_PlusValue, iItem.ATK_PlusValue, iItem.REV_PlusValue);
        aAttr.SetPlusAttr(iItem.HP_AttrPlusValue, iItem.ATK_AttrPlusValue, iItem.REV_AttrPlusValue);
        int[] aStatus = new int[] { aAttr.GetHP(), aAttr.GetAtk(), aAttr.GetRcv() };
        GameObject.DestroyImmediate(aObj);
        return aStatus;
    }
    #endregion

    #region 寵物選擇
    /// <summary>
    /// 進入有寵物列表的Stage前，決定第一格是否為取消鈕(mStartIdx/mBuckleIdx)
    /// </summary>
    public static IEnumerator OpenPetSelect()
    {
        // Runs only in stage 3, or in stage 2 when mFightIdx is not 1; other stages leave the
        // cancel settings as they were.
        if (mStage != 3 && (mStage != 2 || mFightIdx == 1))
            yield break;
        // Cancel shows for mFightIdx 1 when the changed slot is not the first of its team (slot 7
        // yes, slot 6 no), or for mFightIdx 2 once mMixPetStage is above 1.
        mIsShowCancel = (mFightIdx == 1 && mChangePetIdx % 5 != 1) || (mFightIdx == 2 && mMixPetStage > 1);
        // An offset of 1 reserves the first icon for cancel and shifts the pet data one icon
        // along.
        mStartIdx = mBuckleIdx = mIsShowCancel ? 1 : 0;
    }

    /// <summary>
    /// 畫面上的Icon依mPetIdxdata重設，並標上使用中、保護、NEW、選擇編號
    /// </summary>
    public static void CheckAndSetUsePet()
    {
        for (int i = 0; i < mMaxIconNum; i++)
        {
            mPetSelectIcon[i].m_GameObject.SetActive(i < mShowPetIconNum);
            if (i >= mShowPetIconNum)
                continue;
            // Icons are reused, so their old pictures and darkening are cleared first.
            mPetSelectAttr[i].ClearIconPic();
            mPetSelectAttr[i].SetBlack(false);
            // This is negative only for the first icon when mBuckleIdx is 1. That icon becomes the
            // cancel icon and passes 9999 to the click handler.
            int aDataIdx = i - mBuckleIdx;
            if (aDataIdx < 0)
            {
                mPetSelectIcon[i].OnUIClick("Head/Head_Sprite", GetPetOpenConfirm, (ushort)9999);
                mPetSelectIcon[i].FindChild("Attr/Attr_Sprite").GetComponent<UISprite>().spriteName = "Share_delete_01a";
                continue;
            }
            // Other icons pass their 1-based data index.
            mPetSelectIcon[i].OnUIClick("Head/Head_Sprite", GetPetOpenConfirm, (ushort)(aDataIdx + 1));
            ushort aBagIdx = mPetIdxdata[aDataIdx];
            // Empty entries keep the cleared icon but stay clickable.
            if (aBagIdx == 0 || GGameEngine.GameMgr.mBaseType.HeroBag[aBagIdx - 1].ItemID == 0)
                continue;
            rItemType aData = GGameEngine.GameMgr.mBaseType.HeroBag[aBagIdx - 1];
            // Position within the page is column j % 5, row j / 5. For example, j = 7 sits in
            // column 2, row 1, at x = -245 + 2*mSpacingPosX and y = mIconDefaultPosX -
            // mSpacingPosY.
            int j = i % mPageOfIconNum;
            mPetSelectAttr[i].SetNpcAttr(-245f + j % 5 * mSpacingPosX, mIconDefaultPosX - j / 5 * mSpacingPosY, aData.ItemID, (byte)aData.ItemLV, aData.HP_PlusValue, aData.ATK_PlusValue, aData.REV_PlusValue, null);
            mPetSelectAttr[i].SetPlusAttr(aData.HP_AttrPlusValue, aData.ATK_AttrPlusValue, aData.REV_AttrPlusValue);
            CheckPetState(aBagIdx, (ushort)i);
        }
    }

    /// <summary>
    /// 賣寵物確認
    /// </summary>
    public static void YesSellPet(object iObject)
    {
        // Copies as many entries as mSellPetIdx holds before sending them with the selected count.
        Array.Copy(mTempSellPetIdx, mSellPetIdx, mSellPetIdx.Length);
        GGameEngine.GameMgr.pSocketMgr.Send_35_1_SellPet(mNowSelectSellNum, mSellPetIdx);
    }
    #endregion

    #region 合成、進化
    /// <summary>
    /// 合成預估 [0]獲得經驗 [1]合成後等級 [2]金錢(ItemLV*100*素材數+加蛋總和*1000)
    /// </summary>
    public static uint[] GetMixPreview(rItemType iMain, rItemType[] iStuff)
    {
        // aPlus starts with the main pet's plus values, so those count toward the money too.
        uint aExp = 0, aNum = 0, aPlus = (uint)(iMain.HP_PlusValue + iMain.ATK_PlusValue + iMain.REV_PlusValue);
        foreach (rItemType aItem in iStuff)
        {
            if (aItem.ItemID == 0)
                continue;
            aNum++;
            aPlus += (uint)(aItem.HP_PlusValue + aItem.ATK_PlusValue + aItem.REV_PlusValue);
            rPetType aStuffData = GLoadFileMgr.pPetFile.GetRecordByID(aItem.ItemID);
            if (aStuffData != null)
                aExp += aStuffData.FeedExpUnit * aItem.ItemLV;
        }
        uint aLv = iMain.ItemLV;
        rPetType aPetData = GLoadFileMgr.pPetFile.GetRecordByID(iMain.ItemID);
        // The level rises while the next level's cumulative experience is within current plus
        // gained, and it stops at MaxLV. With no record the level stays where it is.
        while (aPetData != null && aLv < aPetData.MaxLV && GLoadFileMgr.pPetGrowFile.GetTotalExpForLv((byte)(aLv + 1), aPetData.ExpTableID) <= iMain.CurrExp + aExp)
            aLv++;
        // Money is 0 with no materials; otherwise it is main level × 100 × material count + plus
        // total × 1000. For example, level 10 with two materials and a plus total of 3 gives 2000
        // + 3000 = 5000.
        return new uint[] { aExp, aLv, aNum == 0 ? 0u : iMain.ItemLV * 100u * aNum + aPlus * 1000u };
    }

    /// <summary>
    /// iExp(總經驗)在iLv等級內的比例
    /// </summary>
    private static float GetLvExpRate(rPetType iPetData, uint iLv, uint iExp)
    {
        // At or above MaxLV the bar is full.
        if (iLv >= iPetData.MaxLV)
            return 1f;
        uint aBase = GLoadFileMgr.pPetGrowFile.GetTotalExpForLv((byte)iLv, iPetData.ExpTableID);
        int aNeed = GLoadFileMgr.pPetGrowFile.GetExpType((byte)iLv, iPetData.ExpTableID);
        // If the level has no requirement, or the experience is not past the level's start, the
        // bar is empty.
        if (aNeed <= 0 || iExp <= aBase)
            return 0f;
        // For example, a level start of 100, a requirement of 50 and experience of 125 give 0.5.
        // The result is capped at 1.
        return Math.Min(1f, (iExp - aBase) / (float)aNeed);
    }

    /// <summary>
    /// 合成介面：主寵物加上mMixPetIdxData[1~5]素材的預估
    /// </summary>
    public static void CalculateMixEXP()
    {
        // Slots 1–5 of mMixPetIdxData are materials; slot 0 is the main pet.
        rItemType[] aStuff = new rItemType[5];
        for (int i = 0; i < aStuff.Length; i++)
            if (mMixPetIdxData[i + 1] > 0)
                aStuff[i] = GGameEngine.GameMgr.mBaseType.HeroBag[mMixPetIdxData[i + 1] - 1];
        // With no main pet a new empty item is used. If its lookup below finds no record, the
        // labels and bars are cleared.
        rItemType aMain = mMixPetIdxData[0] > 0 ? mMainMixPetData : new rItemType();
        uint[] aMix = GetMixPreview(aMain, aStuff);
        mMixPetGetEXPLabel.text = GLoadFileMgr.pStringsFile.GetTextByID(111) + ":" + aMix[0];
        mMainMixPetMoneyLabel.text = aMix[2].ToString();
        // The preview bar and its fade tween run only when experience would be gained.
        mMixOracleExpSlider.gameObject.SetActive(aMix[0] > 0);
        mMixExpTweenAlpha.enabled = aMix[0] > 0;
        rPetType aPetData = GLoadFileMgr.pPetFile.GetRecordByID(aMain.ItemID);
        if (aPetData == null)
        {
            mMainMixPetEXPLabel.text = string.Empty;
            mMixExpSlider.sliderValue = mMixOracleExpSlider.sliderValue = 0f;
            return;
        }
        mMixExpSlider.sliderValue = GetLvExpRate(aPetData, aMain.ItemLV, aMain.CurrExp);
        // A level gain fills the preview bar; otherwise the bar shows progress within the same
        // level after the gain.
        mMixOracleExpSlider.sliderValue = aMix[1] > aMain.ItemLV ? 1f : GetLvExpRate(aPetData, aMix[1], aMain.CurrExp + aMix[0]);
        // At MaxLV the label shows strings 1 and 2. Otherwise it shows string 1, the predicted
        // level, and the experience still needed for the next level, e.g. 500 - 300 current - 150
        // gained = 50.
        if (aMix[1] >= aPetData.MaxLV)
            mMainMixPetEXPLabel.text = GLoadFileMgr.pStringsFile.GetTextByID(1) + GLoadFileMgr.pStringsFile.GetTextByID(2);
        else
            mMainMixPetEXPLabel.text = GLoadFileMgr.pStringsFile.GetTextByID(1) + aMix[1] + "\n" + (GLoadFileMgr.pPetGrowFile.GetTotalExpForLv((byte)(aMix[1] + 1), aPetData.ExpTableID) - aMain.CurrExp - aMix[0]);
    }

    /// <summary>
    /// 選素材時(mTempSlelectIdxData)的預估，顯示在列表下方
    /// </summary>
    public static void CalculateSelectMixEXP()
    {
        rItemType[] aStuff = new rItemType[5];
        for (int i = 0; i < aStuff.Length; i++)
            if (mTempSlelectIdxData[i] > 0)
                aStuff[i] = GGameEngine.GameMgr.mBaseType.HeroBag[mTempSlelectIdxData[i] - 1];
        uint[] aMix = GetMixPreview(mMainMixPetData, aStuff);
        mPetSellLabel1.text = GLoadFileMgr.pStringsFile.GetTextByID(111) + ":" + aMix[0];
        mPetSellLabel2.text = GLoadFileMgr.pStringsFile.GetTextByID(99) + ":" + mNowSelectMixNum + "/5\n" + GLoadFileMgr.pStringsFile.GetTextByID(1) + aMix[1];
    }

    /// <summary>
    /// LvUP、SkillLvUP藝術字(進入合成介面時備妥，縮成0)；Pass鈕只在特效中出現
    /// </summary>
    public static void SetMixEffectActive(bool iActive)
    {
        // The Pass button is always hidden here; MixPetEffect shows it again after this call.
        mMixPetPassBtn.SetActive(false);
        foreach (GameObject[] aObjs in new GameObject[][] { mLvUPArtWordObj, mSkillUPArtWordObj })
        {
            foreach (GameObject aObj in aObjs)
            {
                // Zero X and Y scale hides the art until a TweenScale grows it.
                aObj.LocalScale(new Vector3(0, 0, 1));
                aObj.SetActive(iActive);
            }
        }
    }

    /// <summary>
    /// 合成成功後顯示主寵物的新資料、經驗條、LvUP和SkillLvUP，可按Pass跳過
    /// </summary>
    public static IEnumerator MixPetEffect(ushort iIdx)
    {
        // The old data is kept so levels and skill levels can be compared after the new record
        // replaces it.
        rItemType aOldData = mMainMixPetData;
        mMainMixPetData = GGameEngine.GameMgr.mBaseType.HeroBag[iIdx - 1];
        mMixPetIdxData[0] = iIdx;
        rPetType aPetData = GLoadFileMgr.pPetFile.GetRecordByID(mMainMixPetData.ItemID);
        mIsPassMixEffect = false;
        SetMixEffectActive(true);
        mMixPetPassBtn.SetActive(true);
        mPetMixTitleBtnObj.SetActive(false);
        mMixOracleExpSlider.gameObject.SetActive(false);
        mMixExpTweenAlpha.enabled = false;
        Vector3 aPos = mMainMixPetIcon.m_GameObject.transform.localPosition;
        mMainMixPetAttr.SetNpcAttr(aPos.x, aPos.y, mMainMixPetData.ItemID, (byte)mMainMixPetData.ItemLV, mMainMixPetData.HP_PlusValue, mMainMixPetData.ATK_PlusValue, mMainMixPetData.REV_PlusValue, null);
        mMainMixPetAttr.SetPlusAttr(mMainMixPetData.HP_AttrPlusValue, mMainMixPetData.ATK_AttrPlusValue, mMainMixPetData.REV_AttrPlusValue);
        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(55, false, null));

        //經驗條
        float aRunSecond = 1f;
        float aFrom = aPetData == null ? 0f : GetLvExpRate(aPetData, aOldData.ItemLV, aOldData.CurrExp);
        // The end point adds the whole levels gained. For example, old level 5 at 0.6 and new
        // level 7 at 0.2 run from 0.6 to 2.2.
        float aTo = aPetData == null ? 0f : mMainMixPetData.ItemLV - aOldData.ItemLV + GetLvExpRate(aPetData, mMainMixPetData.ItemLV, mMainMixPetData.CurrExp);
        mGetExpT = 0f;
        // Stops after aRunSecond, or as soon as Pass sets mIsPassMixEffect.
        while (mGetExpT < aRunSecond && !mIsPassMixEffect)
        {
            mGetExpT = Math.Min(aRunSecond, mGetExpT + Time.deltaTime);
            float aRate = aFrom + (aTo - aFrom) * mGetExpT / aRunSecond;
            // Only the fractional part is shown, so the bar wraps at each level; 1.5 shows as 0.5.
            mMixExpSlider.sliderValue = aRate - (int)aRate;
            yield return new WaitForEndOfFrame();
        }
        // The exact final value is set even when the animation was skipped.
        mMixExpSlider.sliderValue = aPetData == null ? 0f : GetLvExpRate(aPetData, mMainMixPetData.ItemLV, mMainMixPetData.CurrExp);

        //LvUP、SkillLvUP
        UISprite[][] aPics = new UISprite[][] { mMainMixPetData.ItemLV > aOldData.ItemLV ? mLvUPTextPic : new UISprite[0], mMainMixPetData.SkillLV > aOldData.SkillLV ? mSkillLvUPTextPic : new UISprite[0] };
        foreach (UISprite[] aPic in aPics)
        {
            for (int i = 0; i < aPic.Length; i++)
                TweenScale.Begin(aPic[i].gameObject, mIsPassMixEffect ? 0f : 0.3f + i * 0.05f, new Vector3(128, 128, 1));
            // Waits 1 s for each shown group unless Pass was pressed.
            if (aPic.Length > 0 && !mIsPassMixEffect)
                yield return new WaitForSeconds(1f);
        }

        byte aMaxSkillLv = aPetData != null && aPetData.Skill_ID > 0 ? GLoadFileMgr.pPetSkillFile.GetSkillMaxLvByID(aPetData.Skill_ID) : (byte)0;
        // Skill level 0 gives a blank line, a level below the maximum shows its number, and
        // anything else shows "Max". A pet with no skill has a maximum of 0.
        string aSkillLv = mMainMixPetData.SkillLV == 0 ? "\n" : (mMainMixPetData.SkillLV < aMaxSkillLv ? mMainMixPetData.SkillLV + "\n" : "Max\n");
        mMainMixPetInfoLabel.text = (aPetData != null && mMainMixPetData.ItemLV >= aPetData.MaxLV ? "Max" : mMainMixPetData.ItemLV.ToString()) + "\n" + aSkillLv +
            mMainMixPetAttr.GetHP() + "\n" + mMainMixPetAttr.GetAtk() + "\n" + mMainMixPetAttr.GetRcv();
        // Re-enables mPetMixObjBox and clears mIsShowMixEffect once all steps are done.
        mPetMixObjBox.enabled = true;
        mIsShowMixEffect = false;
    }

    /// <summary>
    /// 進化介面：素材(有/需)、進化後寵物、金錢
    /// </summary>
    public static IEnumerator SetMixUPStuffIcon()
    {
        rPetType aPetData = GLoadFileMgr.pPetFile.GetRecordByID(mSelectPetData.ItemID);
        if (aPetData == null)
            yield break;
        // Five material IDs; 0 marks an unused slot, which clears its icon and label.
        ushort[] aStuffID = new ushort[] { aPetData.EvolutionMaterial_ID1, aPetData.EvolutionMaterial_ID2, aPetData.EvolutionMaterial_ID3, aPetData.EvolutionMaterial_ID4, aPetData.EvolutionMaterial_ID5 };
        rItemType[] aStuff = new rItemType[aStuffID.Length];
        for (int i = 0; i < aStuffID.Length; i++)
        {
            mMixUPStuffNumLabel[i].text = string.Empty;
            if (aStuffID[i] == 0)
            {
                mMixUPStuffAttr[i].ClearIconPic();
                continue;
            }
            aStuff[i].ItemID = aStuffID[i];
            Vector3 aPos = mMixUPStuffIcon[i].m_GameObject.transform.localPosition;
            mMixUPStuffAttr[i].SetNpcAttr(aPos.x, aPos.y, aStuffID[i], 1, 0, 0, 0, null);
            // The pet being evolved is not counted as its own material when the IDs match.
            int aHave = CalculateStuffNum(aStuffID[i]) - (aStuffID[i] == mSelectPetData.ItemID ? 1 : 0);
            int aNeed = 0;
            // Duplicates are counted, so the IDs {A, A, B, 0, 0} show a need of 2 in both A slots.
            foreach (ushort aID in aStuffID)
                if (aID == aStuffID[i])
                    aNeed++;
            // The count is red when short and green otherwise, using inline color tags closed by
            // [-].
            mMixUPStuffNumLabel[i].text = (aHave < aNeed ? "[ff0000]" : "[a5ff74]") + aHave + "/" + aNeed + "[-]";
            // Shows one material per frame.
            yield return new WaitForEndOfFrame();
        }
        // Materials carry only their IDs, so the price depends on their count plus the selected
        // pet's level and plus values.
        mMixUPNeedMoneyLabel.text = GetMixPreview(mSelectPetData, aStuff)[2].ToString();

        rPetType aRstData = GLoadFileMgr.pPetFile.GetRecordByID(aPetData.EvolveToID);
        mMixUPRstBothSkillPicObj.SetActive(false);
        mMixUPRstSkillPicObj.SetActive(false);
        mMixUPRstLSkillPicObj.SetActive(false);
        // With no evolved form, the result icon and labels are cleared and the coroutine ends.
        if (aRstData == null)
        {
            mMixUPResultPetAttr.ClearIconPic();
            mMixUPResultInfoLabel.text = mMixUPResultInfoNameLabel.text = string.Empty;
            yield break;
        }
        // At most one skill badge is shown: both skills, active only, or leader only.
        if (aRstData.Skill_ID > 0 && aRstData.LSkill_ID > 0)
            mMixUPRstBothSkillPicObj.SetActive(true);
        else if (aRstData.Skill_ID > 0)
            mMixUPRstSkillPicObj.SetActive(true);
        else if (aRstData.LSkill_ID > 0)
            mMixUPRstLSkillPicObj.SetActive(true);
        Vector3 aRstPos = mMixUPResultIcon.m_GameObject.transform.localPosition;
        // The result is previewed at level 1 and keeps the selected pet's plus values.
        mMixUPResultPetAttr.SetNpcAttr(aRstPos.x, aRstPos.y, aRstData.ID, 1, mSelectPetData.HP_PlusValue, mSelectPetData.ATK_PlusValue, mSelectPetData.REV_PlusValue, null);
        mMixUPResultPetAttr.SetPlusAttr(mSelectPetData.HP_AttrPlusValue, mSelectPetData.ATK_AttrPlusValue, mSelectPetData.REV_AttrPlusValue);
        mMixUPResultPetAttr.SetLvActive(false);
        mMixUPResultInfoNameLabel.text = "LV:\n" + (aRstData.Skill_ID > 0 ? GLoadFileMgr.pStringsFile.GetTextByID(101) + ":" : string.Empty) + "\n" +
            GLoadFileMgr.pStringsFile.GetTextByID(102) + ":\n" + GLoadFileMgr.pStringsFile.GetTextByID(103) + ":\n" + GLoadFileMgr.pStringsFile.GetTextByID(104) + ":";
        // The skill level carries over only when the evolved pet keeps the same skill ID;
        // otherwise it is 1. A result with no skill leaves the line blank.
        mMixUPResultInfoLabel.text = "1\n" + (aRstData.Skill_ID == 0 ? string.Empty : (aRstData.Skill_ID == aPetData.Skill_ID ? mSelectPetData.SkillLV : 1).ToString()) + "\n" +
            mMixUPResultPetAttr.GetHP() + "\n" + mMixUPResultPetAttr.GetAtk() + "\n" + mMixUPResultPetAttr.GetRcv();
    }

    /// <summary>
    /// 轉生失敗(35.2 成功等級 0：素材或金錢不夠)：訊息，按鈕可以再按
    /// </summary>
    public static IEnumerator MixUPFailed()
    {
        // Cleared before the message so the button can be pressed again; the coroutine then waits
        // for the message box coroutine to finish.
        mIsSendData = false;
        yield return GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(string.Empty, GLoadFileMgr.pStringsFile.GetTextByID(222) + GLoadFileMgr.pStringsFile.GetTextByID(69), null, 1, 1));
    }
    #endregion

    #region 介面
    /// <summary>
    /// 從寵物資訊/質變視窗返回，打開被藏起來的介面
    /// </summary>
    public static void InfoBackBtnClick()
    {
        // Stage 99 also turns the confirm control back on.
        if (mStage == 99)
            GNewMainUI.SetConfirmAct(true);
        // Stage 4 reopens the evolve view when mFightIdx is 3, and the mix view otherwise.
        if (mStage == 4)
        {
            (mFightIdx == 3 ? mMixUPObj : mPetMixObj).SetActive(true);
        }
        else if (mStage == 99 || mStage == 3 || (mStage == 2 && mFightIdx != 1))
        {
            // The list stages reopen the selection list and refresh its panel.
            mPetSelectObj.SetActive(true);
            mPetMainPanel.Refresh();
        }
    }

    /// <summary>
    /// 1=捲到最上 2=捲到最下
    /// </summary>
    public static void TopAndBottomClick(byte iKind)
    {
        if (!mIsInitOver || !mIsMoveOver)
            return;
        if (mPetSelectObj.activeSelf)
        {
            // The bottom offset is the drag box height minus the visible height, never below 0.
            // The clip centre moves opposite to the panel so the same region stays visible.
            float aY = iKind == 1 ? 0f : Math.Max(0f, mBackDragPanelBox.size.y - mPetIconPanel.clipRange.w);
            mPetIconPanel.transform.localPosition = new Vector3(0f, aY, 30f);
            mPetIconPanel.clipRange = new Vector4(5f, mIconPanelCenterY - aY, mIconPanelSizeH, mIconPanelSizeW);
        }
        else if (mStage == 1)
        {
            // Five buttons fit at 100 units each, so 8 buttons scroll to 300.
            float aY = iKind == 1 ? 0f : Math.Max(0, mFightBtnNum - 5) * 100f;
            mHeroClipPanel.transform.localPosition = new Vector3(0f, aY, 0f);
            mHeroClipPanel.clipRange = new Vector4(0f, -47f - aY, 650f, 560f);
        }
    }

    /// <summary>
    /// 每個Frame：寵物列表換頁及捲軸；主畫面按鍵範圍
    /// </summary>
    public static void Update()
    {
        if (!mIsInitOver || !mIsMoveOver)
            return;
        if (mPetSelectObj.activeSelf)
        {
            if (!mIsPetBtnOK)
                return;
            // Page snapping runs every frame while the list is shown and ready.
            OnDragFinished();
            if (mPetScrollPic != null && mPetScrollPic.activeSelf)
                mPetScrollPic.transform.localPosition = new Vector3(309f, mPetScrollPosY - mPetIconPanel.transform.localPosition.y / mSpacingPosY * mPetScaleY, 0f);
        }
        else if (mStage == 1 && mHeroClipPanel.gameObject.activeSelf)
        {
            float aMaxY = Math.Max(0, mFightBtnNum - 5) * 100f;
            float aY = mHeroClipPanel.transform.localPosition.y;
            // Drags past either end are clamped back into the range 0 to the maximum.
            if (aY < 0f || aY > aMaxY)
            {
                aY = aY < 0f ? 0f : aMaxY;
                mHeroClipPanel.transform.localPosition = new Vector3(0f, aY, 0f);
                mHeroClipPanel.clipRange = new Vector4(0f, -47f - aY, 650f, 560f);
            }
            for (int i = 0; i < mFightBtnNum; i++)
            {
                // A button counts as in view when its row lies within the clipped range.
                bool aIn = aY - 113 < (i + 1) * 100 && aY + mHeroClipPanel.clipRange.w > Math.Abs(mFightBtnObj[i].transform.localPosition.y);
                if (aIn == mFightBtnObj[i].activeSelf)
                    continue;
                if (aIn)
                    TweenPosition.Begin(mFightBtnObj[i], 0, new Vector3(0, -25f + i * (-100f), 0));
                mFightBtnObj[i].SetActive(aIn);
            }
        }
    }
    #endregion
}
