/*
 * Tears down the hero management screen held in static GHeroUI state: Free destroys every Unity
 * object the screen created, sets each reference to null, and returns counters, flags and
 * selection arrays to their starting values. The work runs section by section, following the
 * layouts named in the comments: the main frame and tab buttons, team editing, pet selection, pet
 * mixing, mix upgrade, and selling with the quality display. The fields are static, so they keep
 * their values across scene loads until Free clears them. The two enums hold the tab numbers and
 * the order kinds.
 */
using UnityEngine;

public static partial class GHeroUI
{
    /// <summary>
    /// Tab identifiers with explicit values from 0 to 6, so each number stays fixed even if the
    /// members are reordered; Free writes 0 into mFightIdx, which equals none.
    /// </summary>
    public enum FightIndex
    {
        none = 0,
        HeroTeamUp = 1,
        HeroTrain = 2,
        HeroEvo = 3,
        HeroSale = 4,
        HeroBook = 5,
        HeroPower = 6,
    };

    /// <summary>
    /// No explicit values are given, so members take 0 to 5 in declared order, Property = 0 through
    /// GainTime = 5; inserting or moving a member renumbers every member after it, which matters
    /// wherever these numbers are stored or compared.
    /// </summary>
    public enum OrderKind
    {
        Property,
        ATK,
        HP,
        REC,
        AddPoint,
        GainTime,
    };

    /// <summary>
    /// Empties all static screen state. Several fields are dereferenced without a null test: the
    /// panels reached through .gameObject, the icons reached through .m_GameObject, and the index
    /// arrays walked by Length. Free therefore expects those to exist when it runs. Only the fields
    /// wrapped in a != null test may be absent.
    /// </summary>
    public static void Free()
    {
        // Plain state is reset first: mFightIdx returns to 0 (FightIndex.none), mIsMoveOver
        // returns to true, and mIsInitOver and mIsSendData return to false, so the next use of the
        // screen sees these values.
        mFightIdx = 0;
        mStage = 0;
        mFightBtnNum = 0;
        mIsMoveOver = true;
        mIsInitOver = false;
        mIsSendData = false;
        //---

        GameObject.Destroy(mMainPanelObj);
        mMainPanelObj = null;
        GameObject.Destroy(mUI);
        mUI = null;
        // mHeroClipPanel is destroyed through its gameObject, so the whole object goes and not
        // just the component; the field must not be null at this point.
        GameObject.Destroy(mHeroClipPanel.gameObject);
        mHeroClipPanel = null;
        GameObject.Destroy(mHeroDragPanel);
        mHeroDragPanel = null;
        //---
        if (mFightBtnObj != null)
        {
            // Each button is destroyed and its slot cleared before the array itself is dropped;
            // the outer null test lets Free run when no buttons were made.
            for (int i = 0; i < mFightBtnObj.Length; i++)
            {
                GameObject.Destroy(mFightBtnObj[i]);
                mFightBtnObj[i] = null;
            }
            mFightBtnObj = null;
        }
        //-----------------------------
        //TitleLO
        GameObject.Destroy(mTitleObj);
        mTitleObj = null;
        //EditTeamLO
        GameObject.Destroy(mEditTeamObj);
        mEditTeamObj = null;
        GameObject.Destroy(mEditTeamTitleObj);
        mEditTeamTitleObj = null;
        GameObject.Destroy(mEditTeamResetObj);
        mEditTeamResetObj = null;
        GameObject.Destroy(mEditTeamBtnObj_L);
        mEditTeamBtnObj_L = null;
        GameObject.Destroy(mEditTeamBtnObj_R);
        mEditTeamBtnObj_R = null;
        //
        if (mEditTeamPanelObj != null)
        {
            for (int i = 0; i < mEditTeamPanelObj.Length; i++)
            {
                // Edit-team elements are dereferenced with no per-slot null test, so every slot in
                // these arrays must be filled; only the arrays themselves may be null.
                GameObject.Destroy(mEditTeamPanelObj[i].gameObject);
                mEditTeamPanelObj[i] = null;
            }
            mEditTeamPanelObj = null;
        }
        //
        if (mEditTeamPanel != null)
        {
            for (int i = 0; i < mEditTeamPanel.Length; i++)
            {
                GameObject.Destroy(mEditTeamPanel[i].gameObject);
                mEditTeamPanel[i] = null;
            }
            mEditTeamPanel = null;
        }
        //
        if (mEditTeamIcon != null)
        {
            for (int i = 0; i < mEditTeamIcon.Length; i++)
            {
                // Icons are destroyed through m_GameObject, which removes the icon's whole scene
                // object along with the slot reference.
                GameObject.Destroy(mEditTeamIcon[i].m_GameObject);
                mEditTeamIcon[i] = null;
            }
            mEditTeamIcon = null;
        }
        //
        if (mEditTeamPetAttr != null)
        {
            for (int i = 0; i < mEditTeamPetAttr.Length; i++)
            {
                GameObject.Destroy(mEditTeamPetAttr[i]);
                mEditTeamPetAttr[i] = null;
            }
            mEditTeamPetAttr = null;
        }
        //
        if (mEditPetValueLabel != null)
        {
            for (int i = 0; i < mEditPetValueLabel.Length; i++)
            {
                GameObject.Destroy(mEditPetValueLabel[i]);
                mEditPetValueLabel[i] = null;
            }
            mEditPetValueLabel = null;
        }
        if (mEditTotalValueLabel != null)
        {
            for (int i = 0; i < mEditTotalValueLabel.Length; i++)
            {
                GameObject.Destroy(mEditTotalValueLabel[i]);
                mEditTotalValueLabel[i] = null;
            }
            mEditTotalValueLabel = null;
        }
        if (mEditLSkillName != null)
        {
            for (int i = 0; i < mEditLSkillName.Length; i++)
            {
                GameObject.Destroy(mEditLSkillName[i]);
                mEditLSkillName[i] = null;
            }
            mEditLSkillName= null;
        }
        if (mEditLSkillExplain != null)
        {
            for (int i = 0; i < mEditLSkillExplain.Length; i++)
            {
                GameObject.Destroy(mEditLSkillExplain[i]);
                mEditLSkillExplain[i] = null;
            }
            mEditLSkillExplain = null;
        }
        
        // This array holds plain numbers, so it is zeroed element by element and dropped; no
        // Destroy call is involved.
        if (mTempTeamIdxData != null)
        {
            for (int i = 0; i < mTempTeamIdxData.Length; i++)
            {
                mTempTeamIdxData[i] = 0;
            }
            mTempTeamIdxData = null;
        }
        //
        mNowTeamNo = 1;
        mTeamNum = 0;
        mChangePetIdx = 0;
        mTempSelectIdx = 0;
        mNowValueKind = 0;
        //
        if (mTeamNowUseCost != null)
        {
            for (int i = 0; i < mTeamNowUseCost.Length; i++)
            {
                mTeamNowUseCost[i] = 0;
            }
            mTeamNowUseCost = null;
        }
        //-----------------------------
        //PetSelectLO
        GameObject.Destroy(mPetSelectObj);
        mPetSelectObj = null;
        GameObject.Destroy(mPetSelectTitleObj);
        mPetSelectTitleObj = null;
        GameObject.Destroy(mOrderBtnObj);
        mOrderBtnObj = null;
        //
        GameObject.Destroy(mPetSelectTitleLabel);
        mPetSelectTitleLabel = null;
        // mPetMainPanel is reached through gameObject, so it must be non-null here.
        GameObject.Destroy(mPetMainPanel.gameObject);
        mPetMainPanel = null;
        //
        GameObject.Destroy(mPetNumObj);
        mPetNumObj = null;
        GameObject.Destroy(mPetSellObj);
        mPetSellObj = null;
        GameObject.Destroy(mBackDragPanelBox);
        mBackDragPanelBox = null;
        GameObject.Destroy(mBackDragPanelObj);
        mBackDragPanelObj = null;
        GameObject.Destroy(mPetSellLabel1);
        mPetSellLabel1 = null;
        GameObject.Destroy(mPetSellLabel2);
        mPetSellLabel2 = null;
        GameObject.Destroy(mPetNumLabel1);
        mPetNumLabel1 = null;
        //
        mNowBagNum = 0;
        mPetSelectNum = 0;
        mShowPetIconNum = 0;
        PageCount = 0;
        //
        if (mPetSelectIconObj != null)
        {
            // Unlike the edit-team arrays, each pet-selection slot is tested for null before use,
            // so a partly filled list is torn down without touching empty slots. For example, if
            // 12 slots were allocated and only 5 icons made, slots 5 to 11 are skipped.
            for (int i = 0; i < mPetSelectIconObj.Length; i++)
            {
                if (mPetSelectIconObj[i] != null)
                {
                    GameObject.Destroy(mPetSelectIconObj[i]);
                    mPetSelectIconObj[i] = null;
                }
            }
            mPetSelectIconObj = null;
        }
        //
        if (mPetSelectIcon != null)
        {
            for (int i = 0; i < mPetSelectIcon.Length; i++)
            {
                if (mPetSelectIcon[i] != null)
                {
                    GameObject.Destroy(mPetSelectIcon[i].m_GameObject);
                    mPetSelectIcon[i] = null;
                }
            }
            mPetSelectIcon = null;
        }
        //
        if (mPetSelectAttr != null)
        {
            for (int i = 0; i < mPetSelectAttr.Length; i++)
            {
                if (mPetSelectAttr[i] != null)
                {
                    GameObject.Destroy(mPetSelectAttr[i]);
                    mPetSelectAttr[i] = null;
                }
            }
            mPetSelectAttr = null;
        }
        //
        GameObject.Destroy(mPetDragPanel);
        mPetDragPanel = null;
        // mPetIconPanel is destroyed through gameObject and must be non-null.
        GameObject.Destroy(mPetIconPanel.gameObject);
        mPetIconPanel = null;
        GameObject.Destroy(mPetScrollPic);
        mPetScrollPic = null;
        GameObject.Destroy(mPetScrollBg);
        mPetScrollBg = null;
        // Scroll position and scale return to 0.0f so no scroll offset carries into the next
        // build.
        mPetScrollPosY = 0.0f;
        mPetScaleY = 0.0f;
        // The bound here is fixed at 530 and is not taken from Length, so mPetIdxdata must be
        // non-null and hold at least 530 entries when Free runs.
        for (int i = 0; i < 530; i++)
        {
            mPetIdxdata[i] = 0;
        }
        mPetIdxdata = null;
        mHavePetDataNum = 0;
        // mTempSlelectIdxData is walked by Length with no null test, so it must be allocated at
        // this point.
        for (int i = 0; i < mTempSlelectIdxData.Length; i++)
        {
            mTempSlelectIdxData[i] = 0;
        }
        mTempSlelectIdxData = null;
        // Panel position, page indices, the cancel flag and the start and buckle indices all
        // return to zero or false.
        mNowPanelPos = 0.0f;
        mNowPanelIdx = 0;
        mNowPage = 0;
        mOldPage = 0;
        mIsShowCancel = false;
        mStartIdx = 0;
        mBuckleIdx = 0;
        //-----------------------------
        //PetMixLO
        GameObject.Destroy(mPetMixObj);
        mPetMixObj = null;
        GameObject.Destroy(mPetMixTitleObj);
        mPetMixTitleObj = null;
        GameObject.Destroy(mPetMixTitleBtnObj);
        mPetMixTitleBtnObj = null;
        GameObject.Destroy(mMixStuffPanelObj);
        mMixStuffPanelObj = null;
        GameObject.Destroy(mPetMixObjBox);
        mPetMixObjBox = null;
        GameObject.Destroy(mPetMixBtnBox);
        mPetMixBtnBox = null;
        GameObject.Destroy(mPetMixBtn);
        mPetMixBtn = null;
        // The mix main panel and the main mix icon are dereferenced directly, so both must exist
        // when Free runs.
        GameObject.Destroy(mPetMixMainPanelObj.gameObject);
        mPetMixMainPanelObj = null;
        GameObject.Destroy(mMainMixPetIcon.m_GameObject);
        mMainMixPetIcon = null;
        GameObject.Destroy(mMainMixPetAttr);
        mMainMixPetAttr = null;
        //
        if (mOtherMixPetIcon != null)
        {
            for (int i = 0; i < mOtherMixPetIcon.Length; i++)
            {
                GameObject.Destroy(mOtherMixPetIcon[i].m_GameObject);
                mOtherMixPetIcon[i] = null;
            }
            mOtherMixPetIcon = null;
        }
        if (mOtherMixPetAttr != null)
        {
            for (int i = 0; i < mOtherMixPetAttr.Length; i++)
            {
                GameObject.Destroy(mOtherMixPetAttr[i]);
                mOtherMixPetAttr[i] = null;
            }
            mOtherMixPetAttr = null;
        }
        //
        mMixPetStage = 1;
        // mMixPetIdxData is walked by Length with no null test, so it must be allocated.
        for (int i = 0; i < mMixPetIdxData.Length; i++)
        {
            mMixPetIdxData[i] = 0;
        }
        mMixPetIdxData = null;
        mMixPetIdx = 1;
        GameObject.Destroy(mMixPetChoicesBtn);
        mMixPetChoicesBtn = null;
        GameObject.Destroy(mMixPetStartBtn);
        mMixPetStartBtn = null;

        // mTempMixPetIdxData has the same requirement: it is read by Length with no null test.
        for (int i = 0; i < mTempMixPetIdxData.Length; i++)
        {
            mTempMixPetIdxData[i] = 0;
        }
        mTempMixPetIdxData = null;
        mNowSelectMixNum = 0;
        // mUIActor is destroyed through m_GameObject, so it must be non-null.
        GameObject.Destroy(mUIActor.m_GameObject);
        mUIActor = null;
        GameObject.Destroy(mMainMixPetInfoLabel);
        mMainMixPetInfoLabel = null;
        GameObject.Destroy(mMainMixPetEXPLabel);
        mMainMixPetEXPLabel = null;
        GameObject.Destroy(mMainMixPetMoneyLabel);
        mMainMixPetMoneyLabel = null;
        GameObject.Destroy(mMixPetGetEXPLabel);
        mMixPetGetEXPLabel = null;
        GameObject.Destroy(mMixExpSlider);
        mMixExpSlider = null;

        // The experience timer, the effect flag and the mix result index return to their starting
        // values, so nothing from the last mix's timing remains.
        mGetExpT = 0.0f;
        mIsShowMixEffect = false;
        mPetMixOKIdx = 0;
        if (mLvUPTextPic != null)
        {
            for (int i = 0; i < mLvUPTextPic.Length; i++)
            {
                GameObject.Destroy(mLvUPTextPic[i]);
                mLvUPTextPic[i] = null;
            }
            mLvUPTextPic = null;
        }
        if (mSkillLvUPTextPic != null)
        {
            for (int i = 0; i < mSkillLvUPTextPic.Length; i++)
            {
                GameObject.Destroy(mSkillLvUPTextPic[i]);
                mSkillLvUPTextPic[i] = null;
            }
            mSkillLvUPTextPic = null;
        }
        mTempStuffItemData = null;
        // Each effect is destroyed only if it was created, so effects that never spawned are
        // skipped.
        if (mSuccessEffect != null)
        {
            GameObject.Destroy(mSuccessEffect);
            mSuccessEffect = null;
        }
        if (mMainPetEffect != null)
        {
            GameObject.Destroy(mMainPetEffect);
            mMainPetEffect = null;
        }
        if (mStuffPetEffect != null)
        {
            GameObject.Destroy(mStuffPetEffect);
            mStuffPetEffect = null;
        }
        // Both art-word arrays follow the guarded pattern: each element is destroyed and cleared,
        // then the array is dropped.
        if (mLvUPArtWordObj != null)
        {
            for (int i = 0; i < mLvUPArtWordObj.Length; i++)
            {
                GameObject.Destroy(mLvUPArtWordObj[i]);
                mLvUPArtWordObj[i] = null;
            }
            mLvUPArtWordObj = null;
        }
        if (mSkillUPArtWordObj != null)
        {
            for (int i = 0; i < mSkillUPArtWordObj.Length; i++)
            {
                GameObject.Destroy(mSkillUPArtWordObj[i]);
                mSkillUPArtWordObj[i] = null;
            }
            mSkillUPArtWordObj = null;
        }

        //-----------------------------
        //PetMixUpLO
        GameObject.Destroy(mMixUPObj);
        mMixUPObj = null;
        GameObject.Destroy(mMixUPTitleObj);
        mMixUPTitleObj = null;
        GameObject.Destroy(mMixUPBtnBox);
        mMixUPBtnBox = null;
        GameObject.Destroy(mMixUPBtn);
        mMixUPBtn = null;
        // In the upgrade layout, the main panel, the pet icon and the result icon are dereferenced
        // directly and must exist. The stuff icons, attributes and number labels are arrays behind
        // a null test and may be absent.
        GameObject.Destroy(mMixUPMainPanel.gameObject);
        mMixUPMainPanel = null;
        GameObject.Destroy(mMixUPPetIcon.m_GameObject);
        mMixUPPetIcon = null;
        GameObject.Destroy(mMixUPPetAttr);
        mMixUPPetAttr = null;
        GameObject.Destroy(mMixUPPetInfoLabel);
        mMixUPPetInfoLabel = null;
        GameObject.Destroy(mMixUPPetInfoNameLabel);
        mMixUPPetInfoNameLabel = null;
        if (mMixUPStuffIcon != null)
        {
            for (int i = 0; i < mMixUPStuffIcon.Length; i++)
            {
                // Stuff icons are destroyed through m_GameObject with no per-slot test, so every
                // slot in an existing array must be filled.
                GameObject.Destroy(mMixUPStuffIcon[i].m_GameObject);
                mMixUPStuffIcon[i] = null;
            }
            mMixUPStuffIcon = null;
        }
        if (mMixUPStuffAttr != null)
        {
            for (int i = 0; i < mMixUPStuffAttr.Length; i++)
            {
                GameObject.Destroy(mMixUPStuffAttr[i]);
                mMixUPStuffAttr[i] = null;
            }
            mMixUPStuffAttr = null;
        }
        GameObject.Destroy(mMixUPNeedMoneyLabel);
        mMixUPNeedMoneyLabel = null;
        if (mMixUPStuffNumLabel != null)
        {
            for (int i = 0; i < mMixUPStuffNumLabel.Length; i++)
            {
                GameObject.Destroy(mMixUPStuffNumLabel[i]);
                mMixUPStuffNumLabel[i] = null;
            }
            mMixUPStuffNumLabel = null;
        }
        GameObject.Destroy(mMixUPResultIcon.m_GameObject);
        mMixUPResultIcon = null;
        GameObject.Destroy(mMixUPResultPetAttr);
        mMixUPResultPetAttr = null;
        GameObject.Destroy(mMixUPResultInfoLabel);
        mMixUPResultInfoLabel = null;
        GameObject.Destroy(mMixUPResultInfoNameLabel);
        mMixUPResultInfoNameLabel = null;
        //
        if (mOpenEggEffect != null)
        {
            GameObject.Destroy(mOpenEggEffect);
            mOpenEggEffect = null;
        }
        if (mPetLvTypeEffect != null)
        {
            GameObject.Destroy(mPetLvTypeEffect);
            mPetLvTypeEffect = null;
        }
        if (mStuffDownEffect != null)
        {
            GameObject.Destroy(mStuffDownEffect);
            mStuffDownEffect = null;
        }
        if (mMidSwirlEffect != null)
        {
            GameObject.Destroy(mMidSwirlEffect);
            mMidSwirlEffect = null;
        }
        if (mStuffMixEffect != null)
        {
            GameObject.Destroy(mStuffMixEffect);
            mStuffMixEffect = null;
        }

        //-----------------------------
        //PetSellLO
        for (int i = 0; i < mSellPetIdx.Length; i++)
        {
            mSellPetIdx[i] = 0;
        }
        mSellPetIdx = null;
        mNowSelectSellNum = 0;
        for (int i = 0; i < mTempSellPetIdx.Length; i++)
        {
            mTempSellPetIdx[i] = 0;
        }
        mTempSellPetIdx = null;
        mSellTotalMoney= 0;
        //
        GameObject.Destroy(mQualityUpObj);
        mQualityUpObj = null;
        if (mQualityStarObj != null)
        {
            for (int i = 0; i < mQualityStarObj.Length; i++)
            {
                GameObject.Destroy(mQualityStarObj[i]);
                mQualityStarObj[i] = null;
            }
            mQualityStarObj = null;
        }
        //---------
        if (mHPArrow != null)
        {
            // Arrow arrays hold components, so each one is destroyed through gameObject; every
            // slot in an existing array must be non-null.
            for (int i = 0; i < mHPArrow.Length; i++)
            {
                GameObject.Destroy(mHPArrow[i].gameObject);
                mHPArrow[i] = null;
            }
            mHPArrow = null;
        }
        if (mAtkArrow != null)
        {
            for (int i = 0; i < mAtkArrow.Length; i++)
            {
                GameObject.Destroy(mAtkArrow[i].gameObject);
                mAtkArrow[i] = null;
            }
            mAtkArrow = null;
        }
        if (mRevrrow != null)
        {
            for (int i = 0; i < mRevrrow.Length; i++)
            {
                GameObject.Destroy(mRevrrow[i].gameObject);
                mRevrrow[i] = null;
            }
            mRevrrow = null;
        }
        //------
        if (mQualityBtnObj != null)
        {
            GameObject.Destroy(mQualityBtnObj);
            mQualityBtnObj = null;
        }
        if (mQualityIconObj != null)
        {
            GameObject.Destroy(mQualityIconObj);
            mQualityIconObj = null;
        }
        if (mQualityIconAttrObj != null)
        {
            GameObject.Destroy(mQualityIconAttrObj);
            mQualityIconAttrObj = null;
        }
        if (mUp1Atk_Label != null)
        {
            GameObject.Destroy(mUp1Atk_Label);
            mUp1Atk_Label = null;
        }
        if (mUp1Hp_Label != null)
        {
            GameObject.Destroy(mUp1Hp_Label);
            mUp1Hp_Label = null;
        }
        if (mUp1REV_Label != null)
        {
            GameObject.Destroy(mUp1REV_Label);
            mUp1REV_Label = null;
        }
        if (mUp2Atk_Label != null)
        {
            GameObject.Destroy(mUp2Atk_Label);
            mUp2Atk_Label = null;
        }
        if (mUp2Hp_Label != null)
        {
            GameObject.Destroy(mUp2Hp_Label);
            mUp2Hp_Label = null;
        }
        if (mUp2REV_Label != null)
        {
            GameObject.Destroy(mUp2REV_Label);
            mUp2REV_Label = null;
        }
        if (mQualityName_Label != null)
        {
            GameObject.Destroy(mQualityName_Label);
            mQualityName_Label = null;
        }
        if (mQualityNo_Label != null)
        {
            GameObject.Destroy(mQualityNo_Label);
            mQualityNo_Label = null;
        }
        if (mQualityPetType_Label != null)
        {
            GameObject.Destroy(mQualityPetType_Label);
            mQualityPetType_Label = null;
        }
        if (mQualityCoinLabel != null)
        {
            GameObject.Destroy(mQualityCoinLabel);
            mQualityCoinLabel = null;
        }

        // The three stat sprites are the last objects released; after this no screen object
        // referenced by these fields remains.
        if (mHpSprite != null)
        {
            GameObject.Destroy(mHpSprite);
            mHpSprite = null;
        }
        if (mAtkSprite != null)
        {
            GameObject.Destroy(mAtkSprite);
            mAtkSprite = null;
        }
        if (mRevSprite != null)
        {
            GameObject.Destroy(mRevSprite);
            mRevSprite = null;
        }
    }
}
