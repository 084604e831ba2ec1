/*
 * Builds, lays out and switches the static hero screens that share GHeroUI's state: per-team edit
 * panels, the paged pet-icon grid, and the slide-in/slide-out moves between stages.
 * CreateEditTeamNum and CreatePetBtnIcon are coroutines that fill parallel arrays indexed by team
 * and slot, reading owned pets from HeroBag through 1-based indices where 0 means empty. UIMove is
 * the gated transition: it clears mIsMoveOver, slides the current stage out with UIMoveOut, waits,
 * opens the pet selection and slides in before releasing the gate. CheckStage, BackTopStage and
 * ResetDataWithFightIdx react to function switches using mStage and mFightIdx, and
 * CheckPetHeroType darkens icons that cannot be picked.
 */
using UnityEngine;
using System.Collections;

public static partial class GHeroUI
{
    /// <summary>
    /// Rebuilds one edit panel per team, iNum of them. The old objects are destroyed using the
    /// previous mTeamNum before it is overwritten, so the arrays left by the last call must be at
    /// least that long. Every per-slot array holds 5 entries per team and the total-value labels
    /// hold 9, so slot j of team i is at i*5+j. For example, team 2 (i=1), slot 3 (j=2) is index 7.
    /// </summary>
    public static IEnumerator CreateEditTeamNum(byte iNum) //1~6
    {
        GameObject aObj = null;
        GameObject bObj = null;
        GameObject cObj = null;

        //前置作業 1.刪除舊編輯隊伍物件【TActor、UILabel】、【隊長技能特效】
        for (int i = 0; i < mTeamNum; i++)
        {
            #region 編輯隊伍
            // This loop must run before mTeamNum is reassigned below, because it walks the objects
            // created for the old team count.
            GameObject.Destroy(mEditTeamPanel[i].gameObject);
            for (int j = 0; j < 5; j++)
            {
                GameObject.Destroy(mEditTeamIcon[i * 5 + j].m_GameObject);
                GameObject.Destroy(mEditTeamPetAttr[i * 5 + j]);
                GameObject.Destroy(mEditPetValueLabel[i * 5 + j]);
            }
            for (int j = 0; j < 9; j++)
            {
                GameObject.Destroy(mEditTotalValueLabel[i * 9 + j]);
            }
            GameObject.Destroy(mEditLSkillExplain[i]);
            GameObject.Destroy(mEditLSkillName[i]);
            GameObject.Destroy(mEditTeamPanelObj[i].gameObject);
            #endregion
        }

        //創建
        mTeamNum = iNum;
        // All arrays are reallocated at the new size even when iNum is 0. In that case they end up
        // empty and the coroutine stops before EditTeamClick is called.
        mEditTeamPanelObj = new GameObject[mTeamNum];
        mEditTeamPanel = new UIPanel[mTeamNum];
        mEditTeamIcon = new TActor[mTeamNum * 5];
        mEditTeamPetAttr = new PetAttr[mTeamNum * 5];
        mEditPetValueLabel = new UILabel[mTeamNum * 5]; ;
        mEditTotalValueLabel = new UILabel[mTeamNum * 9];
        mEditLSkillExplain = new UILabel[mTeamNum];
        mEditLSkillName = new UILabel[mTeamNum];
        mTeamNowUseCost = new ushort[mTeamNum];
        if (iNum == 0)
            yield break;

        for (int i = 0; i < iNum; i++)
        {
            #region 編輯隊伍動態產生階段 
            // Each team gets a fresh InfoPanel instance. The five pet buttons are cloned into its
            // Team/IconPanel child before the panel is attached to mEditTeamObj.
            mEditTeamPanelObj[i] = MonoSingleton<RMS>.Inst.ResLoad("InfoPanel");

            for (int j = 0; j < 5; j++)
            {
                float PosX = 0;
                bObj = GameObject.Instantiate(GNewMainUI.mPetBtnObj) as GameObject;
                bObj.name = "PetBtn" + (j + 1);
                mEditTeamPanelObj[i].FindChild("Team/IconPanel").AddChild(bObj);
                // The leader slot sits apart from the others, which are spaced 112 apart. For
                // example, j=0 gives -233.5319, j=1 gives -93 and j=4 gives -93+3*112=243.
                if (j == 0)
                    PosX = -233.5319f;
                else
                    PosX = -93f + (j - 1) * 112;
                bObj.LocalPostion(new Vector3(PosX, 124.5792f, 0));
                bObj.LocalScale(new Vector3(1f, 1f, 1f));
                bObj.SetActive(true);
            }
            mEditTeamPanelObj[i].name = "InfoPanel" + (i + 1);
            mEditTeamPanelObj[i].LocalScale(new Vector3(1f, 1f, 1f));
            // The collider is added after the buttons so the panel itself can receive the click
            // registered later through mUIActor.
            mEditTeamPanelObj[i].AddComponent<BoxCollider>();
            mEditTeamPanelObj[i].GetComponent<BoxCollider>().center = new Vector3(0, 53f, -3);
            mEditTeamPanelObj[i].GetComponent<BoxCollider>().size = new Vector3(600, 62, 0);
            mEditTeamObj.AddChild(mEditTeamPanelObj[i]);
            mEditTeamPanel[i] = mEditTeamPanelObj[i].GetComponent<UIPanel>();
            mEditTeamPanel[i].LocalScale(new Vector3(1f, 1f, 1f));
            for (int j = 0; j < 5; j++)
            {
                #region PetAttr
                // The TActor is found by the "PetBtn"+(j+1) name given above, so the two naming
                // schemes must stay in step.
                mEditTeamIcon[i * 5 + j] = new TActor(mEditTeamPanel[i].FindChild("Team/IconPanel/PetBtn" + (j + 1)).gameObject);
                mEditTeamIcon[i * 5 + j].m_GameObject.SetActive(true);
                mEditTeamPetAttr[i * 5 + j] = mEditTeamIcon[i * 5 + j].m_GameObject.GetComponent<PetAttr>();
                mEditTeamPetAttr[i * 5 + j].ClearIconPic();
                //寵物數值顯示
                if (j == 0)
                    mEditPetValueLabel[i * 5 + j] = mEditTeamPanel[i].FindChild("Team/word_lepower100").GetComponent<UILabel>();
                else
                    mEditPetValueLabel[i * 5 + j] = mEditTeamPanel[i].FindChild("Team/word_petpower_0" + j).GetComponent<UILabel>();
                mEditPetValueLabel[i * 5 + j].font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
                // mTempTeamIdxData holds 1-based HeroBag positions. A positive value is looked up
                // at value-1. Zero leaves the icon cleared and hides that slot's value label.
                if (mTempTeamIdxData[i * 5 + j] > 0)
                {
                    rItemType aData = GGameEngine.GameMgr.mBaseType.HeroBag[mTempTeamIdxData[i * 5 + j] - 1];
                    mEditTeamPetAttr[i * 5 + j].SetNpcAttr(mEditTeamIcon[i * 5 + j].m_GameObject.transform.localPosition.x,
                    mEditTeamIcon[i * 5 + j].m_GameObject.transform.localPosition.y, aData.ItemID, (byte)aData.ItemLV,
                    aData.HP_PlusValue, aData.ATK_PlusValue, aData.REV_PlusValue, null);
                    mEditTeamPetAttr[i * 5 + j].SetPlusAttr(aData.HP_AttrPlusValue, aData.ATK_AttrPlusValue, aData.REV_AttrPlusValue);

                }
                else
                    mEditPetValueLabel[i * 5 + j].gameObject.SetActive(false);
                // The click argument is the 1-based slot across all teams, i*5+j+1. The leader of
                // the second team therefore passes 6.
                mEditTeamIcon[i * 5 + j].OnUIClick("Head/Head_Sprite", ChangePet, (byte)(i * 5 + (j + 1)));
                #endregion
            }

            //tip
            var aLabel = mEditTeamPanel[i].FindChild("hero_tip/word_herotip_HP").GetComponent<UILabel>();
            aLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
            // Sets the system font on the six word_herotip_Back0Na labels, with N from 1 to 6.
            for (int j = 0; j < 6; j++)
            {
                aLabel = mEditTeamPanel[i].FindChild("hero_tip/word_herotip_Back0" + (j + 1) + "a").GetComponent<UILabel>();
                aLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
            }

            //數值介面
            for (int j = 0; j < 9; j++)
            {
                // The Edit row of mObjName gives the child paths: entries 0 to 8 are the nine
                // total-value labels, 9 is the leader skill explanation, 10 its name, and 11 to 13
                // are extra labels that only get the font.
                mEditTotalValueLabel[i * 9 + j] = mEditTeamPanel[i].FindChild(mObjName[(int)TPetKind.Edit][j]).GetComponent<UILabel>();
                mEditTotalValueLabel[i * 9 + j].font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
            }
            mEditLSkillName[i] = mEditTeamPanel[i].FindChild(mObjName[(int)TPetKind.Edit][10]).GetComponent<UILabel>();
            mEditLSkillName[i].font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
            mEditLSkillName[i].text = string.Empty;
            mEditLSkillExplain[i] = mEditTeamPanel[i].FindChild(mObjName[(int)TPetKind.Edit][9]).GetComponent<UILabel>();
            mEditLSkillExplain[i].font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
            mEditLSkillExplain[i].lineWidth = 581;
            mEditLSkillExplain[i].text = string.Empty;
            mEditTeamPanel[i].FindChild(mObjName[(int)TPetKind.Edit][11]).GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
            mEditTeamPanel[i].FindChild(mObjName[(int)TPetKind.Edit][12]).GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
            mEditTeamPanel[i].FindChild(mObjName[(int)TPetKind.Edit][13]).GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();

            //暗色背景
            Vector3 Pos = mPagePicPos;
            // The highlight for team i is centred on mPagePicPos across iNum page slots of width
            // mPagePic_W. With iNum=4, i=0..3 gives offsets -1.5W, -0.5W, +0.5W, +1.5W. With
            // iNum=3 (the odd branch), i=0..2 gives -W, 0, +W.
            if (iNum % 2 == 0)  //偶數
            {
                if (i < iNum / 2)
                    Pos.x = mPagePicPos.x - (mPagePic_W / 2.0f + ((iNum / 2 - 1 - i) * mPagePic_W));
                else
                    Pos.x = mPagePicPos.x + (mPagePic_W / 2.0f + ((i - iNum / 2) * mPagePic_W));
            }
            else  //奇數
            {
                if (i <= iNum / 2)
                    Pos.x = mPagePicPos.x - ((iNum / 2 - i) * mPagePic_W);
                else
                    Pos.x = mPagePicPos.x + (i - iNum / 2) * mPagePic_W;
            }
            // Only the X coordinate changes. Y and Z keep the values from mPagePicPos.
            mEditTeamPanelObj[i].FindChild("hero_tip/Sprite (Share_page_01Ｘ)").gameObject.LocalPostion(Pos);

            //暗色頁次
            for (int j = 0; j < iNum; j++)
            {
                if (j != 0)
                {
                    bObj = GameObject.Instantiate(mEditTeamPanelObj[i].FindChild("hero_tip/Sprite (Share_page_01a)").gameObject) as GameObject;
                    // The clone's name includes the "hero_tip/" prefix, unlike the sprite it was
                    // copied from.
                    bObj.name = "hero_tip/Sprite (Share_page_0" + (j + 1) + "a)";
                    mEditTeamPanelObj[i].FindChild("hero_tip").AddChild(bObj);
                }
                else
                    bObj = mEditTeamPanelObj[i].FindChild("hero_tip/Sprite (Share_page_01a)").gameObject;

                Pos = mPagePicPos;
                if (iNum % 2 == 0)  //偶數
                {
                    if (j < iNum / 2)
                        Pos.x = mPagePicPos.x - (mPagePic_W / 2.0f + ((iNum / 2 - 1 - j) * mPagePic_W));
                    else
                        Pos.x = mPagePicPos.x + (mPagePic_W / 2.0f + ((j - iNum / 2) * mPagePic_W));
                }
                else  //奇數
                {
                    if (j <= iNum / 2)
                        Pos.x = mPagePicPos.x - ((iNum / 2 - j) * mPagePic_W);
                    else
                        Pos.x = mPagePicPos.x + (j - iNum / 2) * mPagePic_W;
                }
                bObj.LocalPostion(Pos);
                // Every marker is set to scale 13x13 and depth 30, whether it is the original
                // sprite or a clone.
                bObj.LocalScale(new Vector3(13f, 13f, 1f));
                bObj.GetComponent<UISprite>().depth = 30;
            }

            #region 按鍵註冊
            // Registers the click on the panel under the PetSelect path and passes the 1-based
            // team number.
            mUIActor.OnUIClick(mObjName[(int)TPetKind.PetSelect][2] + "/InfoPanel" + (i + 1), EditTeamClick, (byte)(i + 1));
            #endregion
            // Creating one team per frame spreads the instantiation cost across frames. Callers
            // that need every panel must wait for the coroutine to finish.
            yield return new WaitForEndOfFrame();
            #endregion
        }

        // Once all panels exist, the value kind is set to 4 and EditTeamClick(0) is called to
        // refresh the team display.
        mNowValueKind = 4;
        EditTeamClick(0);
    }
    /// <summary>
    /// Builds the pet-selection grid. iNum is the owned pet count, and one extra slot is added for
    /// the last cell, which gets no pick handler. Icons are split across three page panels stacked
    /// 460 units apart, so mMaxIconNum must not exceed 3*mPageOfIconNum.
    /// </summary>
    public static IEnumerator CreatePetBtnIcon(ushort iNum)
    {
        GameObject aObj = null;
        mPetSelectNum = (ushort)(iNum + 1);
        // PageCount is capped at 4. Below 20 slots it is the whole number of full rows of 5. For
        // example, iNum=12 gives mPetSelectNum=13 and PageCount=2, while iNum=25 gives 4.
        if (mPetSelectNum >= 20)
            PageCount = 4;
        else
            PageCount = mPetSelectNum / 5;

        mPetSelectIcon = new TActor[mMaxIconNum];
        mPetSelectAttr = new PetAttr[mMaxIconNum];
        mPetSelectIconObj = new GameObject[mMaxIconNum];
        mPagePetIconPanel = new GameObject[3];
        for (int i = 0; i < mPagePetIconPanel.Length; i++)
        {
            mPagePetIconPanel[i] = new GameObject();
            mPagePetIconPanel[i].name = "IconPanel" + (i + 1);
            mPagePetIconPanel[i].AddComponent<UIPanel>();
            mPetIconPanel.AddChild(mPagePetIconPanel[i]);
            mPagePetIconPanel[i].LocalScale(Vector3.one);
            // Page k sits at y = -460*k, so panel 3 is at -920.
            mPagePetIconPanel[i].LocalPostion(new Vector3(0, i * -460f, 0));
        }

        for (int i = 0; i < mMaxIconNum; i++)
        {
            aObj = GameObject.Instantiate(GNewMainUI.mPetBtnObj) as GameObject;
            // Names repeat on each page, because i%mPageOfIconNum restarts at 0 for every new page
            // panel.
            aObj.name = "PetIcon" + (i % mPageOfIconNum);
            mPagePetIconPanel[i / mPageOfIconNum].AddChild(aObj);
            mPetSelectIconObj[i] = aObj;
            mPetSelectIcon[i] = new TActor(aObj);
            mPetSelectIcon[i].m_GameObject.LocalScale(new Vector3(1f, 1f, 1f));
            // Within a page, the slot k=i%mPageOfIconNum is laid out in rows of 5. Column k%5 is
            // offset by mSpacingPosX from -245, and row k/5 moves down by mSpacingPosY from
            // mIconDefaultPosX.
            mPetSelectIcon[i].m_GameObject.LocalPostion(new Vector3(-245f + ((i % mPageOfIconNum) % 5) * mSpacingPosX, mIconDefaultPosX - (i % mPageOfIconNum) / 5 * mSpacingPosY, 0));
            // Each head sprite gets a UIDragPanelContents bound to mPetDragPanel so that dragging
            // on an icon scrolls the list.
            mPetSelectIcon[i].FindChild("Head/Head_Sprite").gameObject.AddComponent<UIDragPanelContents>();
            mPetSelectIcon[i].FindChild("Head/Head_Sprite").gameObject.GetComponent<UIDragPanelContents>().draggablePanel = mPetDragPanel;
            mPetSelectAttr[i] = mPetSelectIcon[i].m_GameObject.GetComponent<PetAttr>();
            mPetSelectAttr[i].ClearIconPic();
            // With 20 or fewer slots, icon dragging is switched off, and the background drag is
            // switched off below as well.
            if (mPetSelectNum <= 20)
                mPetSelectIcon[i].FindChild("Head/Head_Sprite").gameObject.GetComponent<UIDragPanelContents>().enabled = false;
            // The last slot, mPetSelectNum-1, gets no click. The others pass i+1-mBuckleIdx to
            // GetPetOpenConfirm.
            if (i != mPetSelectNum - 1)
                mPetSelectIcon[i].OnUIClick("Head/Head_Sprite", GetPetOpenConfirm, (ushort)(i + 1 - mBuckleIdx));
            // mPetIdxdata is read at the grid index i, not offset by mBuckleIdx as in
            // CheckPetHeroType. An icon is only filled and shown when its HeroBag entry has a
            // nonzero ItemID.
            if (mPetIdxdata[i] > 0)
            {
                Vector3 aPos = mPetSelectIcon[i].m_GameObject.transform.localPosition;
                rItemType Data = GGameEngine.GameMgr.mBaseType.HeroBag[mPetIdxdata[i] - 1];
                if (Data.ItemID > 0)
                {
                    mPetSelectAttr[i].SetNpcAttr(aPos.x, aPos.y, Data.ItemID, (byte)Data.ItemLV
                    , Data.HP_PlusValue, Data.ATK_PlusValue, Data.REV_PlusValue, null);
                    mPetSelectAttr[i].SetPlusAttr(Data.HP_AttrPlusValue, Data.ATK_AttrPlusValue, Data.REV_AttrPlusValue);
                    mPetSelectIcon[i].m_GameObject.SetActive(true);
                }
            }
        }
        if (mPetSelectNum <= 20)
            mBackDragPanelObj.GetComponent<UIDragPanelContents>().enabled = false;
        if (mPetSelectNum > 20)
        {
            // aPetCount is the number of rows of 5, rounded up. For example, 23 slots give 4+1=5
            // rows.
            byte aPetCount = 0;
            if (mPetSelectNum % 5 == 0)
                aPetCount = (byte)(mPetSelectNum / 5);
            else
                aPetCount = (byte)(mPetSelectNum / 5 + 1);

            // The scroll thumb height is proportional to 5 visible rows out of aPetCount, inside a
            // 560-unit track. For example, 40 slots give 8 rows, mPetScaleY=70 and a thumb of 350.
            // The thumb is centred with posY = -46+(560-350)/2 = 59.
            mPetScaleY = 560f / aPetCount;
            if (mPetScrollPic != null)
                mPetScrollPic.transform.localScale = new Vector3(12, mPetScaleY * 5, 0f);
            mPetScrollPosY = -46 + ((560 - (mPetScaleY * 5)) / 2);
            if (mPetScrollPic != null)
                mPetScrollPic.transform.localPosition = new Vector3(309, mPetScrollPosY, 0f);
        }

        UpdateBagNumLabelText(1);
        // mIsPetBtnOK is set only after the grid and scroll thumb are ready, so code gated on this
        // flag can rely on them.
        mIsPetBtnOK = true;
        Debug.Log("PetBtn Set OK");
        yield break;
    }
    public static void BackTopStage()
    {
        // Returns to stage 1 only when not already there and no move is running. The move happens
        // in one call, so mIsMoveOver is released immediately afterwards.
        if (mStage != 1 && mIsMoveOver)
        {
            GGUIController.ShowMenu("HeroUI");
            mIsMoveOver = false;
            mStage = 1;
            UIMoveIn();
            mIsMoveOver = true;
        }
    }
    /// <summary>
    /// Slides the current stage out when the function kind changed or the UI is not at stage 1.
    /// mStage is reset to 0 only on an actual function change.
    /// </summary>
    public static void CheckStage(byte iOldFuncKind, byte iNewFuncKind)
    {
        if (iOldFuncKind != iNewFuncKind || mStage != 1)
        {
            UIMoveOut();
            if (iOldFuncKind != iNewFuncKind)
                mStage = 0;
            // Leaving team edit (mFightIdx 1) for another function sends the team change once and
            // clears mFightIdx, so it is not sent again.
            if (mFightIdx == 1 && iOldFuncKind != iNewFuncKind)
            {
                SendChangeTeam();
                mFightIdx = 0;
            }
        }
    }
    /// <summary>
    /// Always clears the temporary selection, then clears only the state of the current function: 2
    /// is pet mix, 3 is evolution and 4 is selling.
    /// </summary>
    public static void ResetDataWithFightIdx()
    {
        for (int i = 0; i < mTempSlelectIdxData.Length; i++)
            mTempSlelectIdxData[i] = 0;
        switch (mFightIdx)
        {
            case 2:
                for (int i = 0; i < mMixPetIdxData.Length; i++)
                    mMixPetIdxData[i] = 0;
                // The mix flow restarts at index 1 and stage 1, not 0.
                mMixPetIdx = 1;
                mMixPetStage = 1;
                for (int i = 0; i < mTempMixPetIdxData.Length; i++)
                    mTempMixPetIdxData[i] = 0;
                mNowSelectMixNum = 0;
                for (int i = 0; i < mOtherMixPetIcon.Length; i++)
                    mOtherMixPetAttr[i].ClearIconPic();
                // Resets the EXP text to the string with ID 111 followed by ":0", and the money
                // label to "0".
                mMixPetGetEXPLabel.text = GLoadFileMgr.pStringsFile.GetTextByID(111) + ":0";
                mMainMixPetMoneyLabel.text = "0";
                break;
            case 3:
                mMixUPPetAttr.ClearIconPic();
                mMixUPPetInfoLabel.text = string.Empty;
                mMixUPPetInfoNameLabel.text = string.Empty;
                for (int i = 0; i < mMixUPStuffAttr.Length; i++)
                    mMixUPStuffAttr[i].ClearIconPic();
                mMixUPNeedMoneyLabel.text = string.Empty;
                for (int i = 0; i < mMixUPStuffNumLabel.Length; i++)
                    mMixUPStuffNumLabel[i].text = string.Empty;
                mMixUPResultPetAttr.ClearIconPic();
                mMixUPResultInfoLabel.text = string.Empty;
                mMixUPResultInfoNameLabel.text = string.Empty;
                break;
            case 4:
                for (int i = 0; i < mSellPetIdx.Length; i++)
                    mSellPetIdx[i] = 0;
                for (int i = 0; i < mTempSellPetIdx.Length; i++)
                    mTempSellPetIdx[i] = 0;
                mNowSelectSellNum = 0;
                // After the sell selection is cleared, the bag count label is refreshed with mode
                // 2. CreatePetBtnIcon uses mode 1.
                UpdateBagNumLabelText(2);
                break;
        }
    }
    /// <summary>
    /// Greys out icons on the visible pages that cannot be chosen. Kind 1 is the evolution rule and
    /// any other Kind is the second rule below. It does nothing while the pet selection object is
    /// inactive.
    /// </summary>
    public static void CheckPetHeroType(byte Kind)
    {
        if (!mPetSelectObj.activeSelf) return;
        // Walks mMaxIconNum absolute indices starting at mStartIdx plus the current page offset.
        // Each index is mapped back to an icon with j % mMaxIconNum, and to pet data with j -
        // mBuckleIdx.
        for (int j = mStartIdx + (mNowPage * mPageOfIconNum); j < mStartIdx + (mNowPage * mPageOfIconNum) + mMaxIconNum; j++)
        {
            // The bag index is read before j is checked against mPetSelectNum. That read requires
            // j - mBuckleIdx to stay inside mPetIdxdata.
            if (mPetIdxdata[j - mBuckleIdx] > 0 && j < mPetSelectNum)
            {
                rItemType aBag = GGameEngine.GameMgr.mBaseType.HeroBag[mPetIdxdata[j - mBuckleIdx] - 1];
                rPetType PetData = GLoadFileMgr.pPetFile.GetRecordByID((int)aBag.ItemID);
                byte MaxSkillLv = 0;
                if (PetData == null)
                    continue;
                if (PetData.Skill_ID > 0)
                    MaxSkillLv = GLoadFileMgr.pPetSkillFile.GetSkillMaxLvByID(PetData.Skill_ID);
                // The sum of the three bonus values is cast to ushort and compared with 297 below.
                ushort PetAttrValue = (ushort)(aBag.ATK_PlusValue + aBag.REV_PlusValue + aBag.HP_PlusValue);
                if (Kind == 1)
                {
                    // A pet with no EvolveToID gets the darker 0.92 shade. One that can evolve but
                    // lacks material gets 0.65.
                    if (PetData.EvolveToID == 0)
                        mPetSelectAttr[j % mMaxIconNum].SetBlack(true, 0.92f);
                    else if (!CheckMixUPStuffIsEnough(PetData.ID))  //素材是否足夠
                        mPetSelectAttr[j % mMaxIconNum].SetBlack(true, 0.65f);

                }
                else
                {
                    // Darkened when any of these holds: the type is LordStone; the type is
                    // TitleCard with MaxLV 1; or the pet is at MaxLV with the attribute sum at
                    // least 297 and either has no skill or has its skill at MaxSkillLv.
                    if (PetData.HeroType == (byte)ZealotEnum.LordEquipType.LordStone || (PetData.HeroType == (byte)ZealotEnum.LordEquipType.TitleCard && PetData.MaxLV == 1 ||
                       ((aBag.ItemLV >= PetData.MaxLV && PetData.Skill_ID == 0 && (PetAttrValue >= 297)) || (aBag.ItemLV >= PetData.MaxLV && PetData.Skill_ID > 0 && aBag.SkillLV >= MaxSkillLv && (PetAttrValue >= 297)))))
                        mPetSelectAttr[j % mMaxIconNum].SetBlack(true, 0.65f);
                }
            }
        }
    }
    /// <summary>
    /// The gated stage change. It does nothing if already at iNewStage or if another move holds
    /// mIsMoveOver. The 0.3 s wait outlasts the 0.2 s slide-out tweens before the stage is swapped.
    /// </summary>
    public static IEnumerator UIMove(byte iNewStage)
    {
        if (mStage != iNewStage && mIsMoveOver)
        {
            // The old stage is kept so that leaving stage 1 in team edit can reload the team copy
            // afterwards.
            byte aOldLayer = mStage;
            mIsMoveOver = false;
            UIMoveOut();
            yield return new WaitForSeconds(0.3f);
            // When leaving stage 3 during evolution, the material icons are filled before mStage
            // changes.
            if (mFightIdx == 3 && mStage == 3)
                yield return GGameEngine.Mono.StartCoroutine(SetMixUPStuffIcon());
            mStage = iNewStage;
            yield return GGameEngine.Mono.StartCoroutine(OpenPetSelect());
            UIMoveIn();
            // On leaving stage 1 in team edit, the temporary team copy is reloaded from the saved
            // TeamMemIdxAy, along with the main team, and the values are recomputed.
            if (mFightIdx == 1 && aOldLayer == 1)
            {
                for (int i = 0; i < mTeamNum; i++)
                {
                    for (int j = 0; j < 5; j++)
                        mTempTeamIdxData[i * 5 + j] = GGameEngine.GameMgr.mBaseType.TeamMemIdxAy[i].MemberIdxAy[j];
                }
                mNowTeamNo = GGameEngine.GameMgr.mBaseType.MainTeamIdx;
                SetSinglePetValue(0);
                SetTeamTotalValue();
            }

            // An extra 0.2 s pause is added until the IsPubled_1_0 flag is set in CommonSF.
            if (!GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, CommonFlag.IsPubled_1_0))
                yield return new WaitForSeconds(0.2f);

            GNewPlayerTeachUI.SetNewPlayerStage();
            SetObjActive();
            // The mix effect is shown only when entering stage 4 of the mix function.
            if (mFightIdx == 2 && iNewStage == 4)
                SetMixEffectActive(true);
            // The gate is released only at the end, so a second UIMove started meanwhile returns
            // without doing anything.
            mIsMoveOver = true;
        }
    }
    /// <summary>
    /// Starts the tweens that move the current stage's pieces off screen. Titles go to x=-1000 and
    /// panels to x=+1000, over 0.2 s. It does not wait for them, and it stores the icon list scroll
    /// positions first.
    /// </summary>
    public static void UIMoveOut()
    {
        byte BtnMoveAct = 0;
        mEditTeamBtnObj_L.SetActive(false);
        mEditTeamBtnObj_R.SetActive(false);
        #region 主面板區
        switch (mStage)
        {
            case 2: //選擇上陣寵物
                if (mFightIdx == 1) //編輯隊伍
                {
                    // In PvP the first team panel is also moved out, in addition to the current
                    // one. mNowTeamNo is 1-based.
                    if (GNewMainUI.GetFunKind() == GNewMainUI.FuncKind.PvP)
                        TweenPosition.Begin(mEditTeamPanel[0].gameObject, 0.2f, new Vector3(1000, 0, -5));
                    TweenPosition.Begin(mEditTeamPanel[mNowTeamNo - 1].gameObject, 0.2f, new Vector3(1000, 0, -5));
                    TweenPosition.Begin(mEditTeamResetObj, 0.2f, new Vector3(1260, 262, 0));
                    TweenPosition.Begin(mEditTeamTitleObj, 0.2f, new Vector3(-1000, -10.5873f, 0));
                    mIsPvPTeam = false;
                }
                else
                {
                    TweenPosition.Begin(mPetSelectTitleObj, 0.2f, new Vector3(-1000, -10.5873f, 0));
                    TweenPosition.Begin(mPetMainPanel.gameObject, 0.2f, new Vector3(1000, 0, 0));
                    // Saves the list offset and clip centre so the scroll position can be restored
                    // when the selection is shown again.
                    mIconPanelPosY = mPetIconPanel.transform.localPosition.y;
                    mIconCenterY = mPetIconPanel.clipRange.y;
                }
                break;
            case 3: //寵物圖鑑
                #region Title區
                switch (mFightIdx)
                {
                    case 1: //編輯隊伍
                    case 2: //寵物合成
                    case 3: //寵物進化
                        TweenPosition.Begin(mPetSelectTitleObj, 0.2f, new Vector3(-1000, -10.5873f, 0));
                        TweenPosition.Begin(mPetMainPanel.gameObject, 0.2f, new Vector3(1000, 0, 0));
                        break;
                    default:
                        break;
                }
                #endregion

                #region 主面板區
                if (mFightIdx == 2)
                {
                    // Mix stage 3 keeps its own saved scroll pair, mIconPanelPosY2 and
                    // mIconCenterY2, separate from the other selections.
                    if (mMixPetStage == 3)
                    {
                        mIconPanelPosY2 = mPetIconPanel.transform.localPosition.y;
                        mIconCenterY2 = mPetIconPanel.clipRange.y;
                    }
                    else
                    {
                        mIconPanelPosY = mPetIconPanel.transform.localPosition.y;
                        mIconCenterY = mPetIconPanel.clipRange.y;
                    }
                }
                else if (mFightIdx == 1 || mFightIdx == 3)
                {
                    mIconPanelPosY = mPetIconPanel.transform.localPosition.y;
                    mIconCenterY = mPetIconPanel.clipRange.y;
                }
                #endregion
                GNewMainUI.SetConfirmTitleAct(false);
                break;
            case 4: //功能執行
                switch (mFightIdx)
                {
                    case 2:
                        TweenPosition.Begin(mPetMixTitleObj, 0.2f, new Vector3(-1000, -10.5873f, 0));
                        TweenPosition.Begin(mPetMixMainPanelObj.gameObject, 0.2f, new Vector3(1000, -10.5873f, 0));
                        break;
                    case 3:
                        TweenPosition.Begin(mMixUPTitleObj, 0.2f, new Vector3(-1000, -10.5873f, 0));
                        TweenPosition.Begin(mMixUPMainPanel.gameObject, 0.2f, new Vector3(1000, -10.5873f, 0));
                        break;
                    default:
                        break;
                }
                break;
            case 99: //進化動畫播放
                if (mQualityUpObj.activeSelf)
                    mQualityUpObj.SetActive(false);
                GNewMainUI.SetConfirmTitleAct(false);
                break;
            default:
                break;
        }
        TweenPosition.Begin(mTitleObj, 0.2f, new Vector3(-1000, -10.5873f, -2));
        #endregion

        #region 按鍵區
        // Each visible button is staggered by 0.02 s in the order it is found: 0.1, 0.12, 0.14 and
        // so on. Its target Y is -25-100*i, based on its array index.
        for (int i = 0; i < mFightBtnNum; i++)
        {
            if (mFightBtnObj[i].activeSelf)
            {
                TweenPosition.Begin(mFightBtnObj[i], 0.1f + (BtnMoveAct * 0.02f), new Vector3(1000, -25 + i * -100, 0));
                BtnMoveAct++;
            }
        }
        #endregion

        // During stage 99 the scroll thumb and its background stay visible.
        if (mStage != 99) //如果不是播放Effect的話Icon台也關掉
        {
            if (mPetScrollPic != null)
                mPetScrollPic.SetActive(false);
            if (mPetScrollBg != null)
                mPetScrollBg.SetActive(false);
        }
    }
}
