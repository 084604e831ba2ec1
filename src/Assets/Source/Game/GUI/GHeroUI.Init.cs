/*
 * Builds and wires the partner screens under the "HeroUI" menu as a coroutine. These are the team
 * scroll list, team editor, partner picker, mix screen, level-up screen, sort menu and quality-up
 * popup. Each step finds or creates child objects, sets fonts, texts and transforms, and caches
 * them in static fields that the rest of GHeroUI reads. Frequent WaitForEndOfFrame yields spread
 * the work over many frames. It waits for CreateEditTeamNum to finish, but only starts
 * CreatePetBtnIcon without waiting. Click handlers are registered near the end, and mIsInitOver
 * becomes true only after every cached reference and handler is in place.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static partial class GHeroUI
{
    public static IEnumerator Init(TActor iUIActor)
    {
        //初始化UI
        mUI = GGUIController.FindMenu("HeroUI").m_GameObject;
        mUI.LocalPostion(new Vector3(0, 0, 15));
        // The paths later passed to mUIActor.OnUIClick match children of mUI, such as
        // mObjName[1][2] and the QualityUp object parented under mUI below. Those registrations
        // therefore depend on every rename and reparent done earlier in this method.
        mUIActor = iUIActor;

        //隊伍列表的滑動頁面
        GameObject aObj = new GameObject();
        // The components are added now, but the UIDraggablePanel is only read back into
        // mHeroDragPanel after the frame yield below.
        aObj.AddComponent<UIPanel>();
        aObj.name = "ClipPanel";
        aObj.AddComponent<UIDraggablePanel>();
        
        // Each WaitForEndOfFrame in this method splits the setup across frames, so no single frame
        // creates every panel, icon and label.
        yield return new WaitForEndOfFrame();
        
        mHeroDragPanel = aObj.GetComponent<UIDraggablePanel>();
        // A drag scale of (0, 1, 0) keeps only the vertical part of a drag, so the team list
        // scrolls up and down only.
        mHeroDragPanel.scale = new Vector3(0, 1, 0);
        // With restrictWithinPanel off, the list content is not pulled back inside the clip area
        // after a drag.
        mHeroDragPanel.restrictWithinPanel = false;
        mHeroDragPanel.momentumAmount = 35;
        // Position and scale are reset after parenting so they are relative to HeroMainPanel, with
        // the panel at its origin and unscaled.
        Extension.AddChild(mUI.FindChild("HeroMainPanel"), aObj);
        aObj.transform.localPosition = new Vector3(0, 0, 0);
        aObj.transform.localScale = new Vector3(1, 1, 1);
        mHeroClipPanel = aObj.GetComponent<UIPanel>();
        // NGUI reads clipRange as (centre x, centre y, width, height). Here that gives a clip box
        // centred at (0, -47), mIconPanelSizeH wide and 560 high, with AlphaClip fading content at
        // the edges.
        mHeroClipPanel.clipping = UIDrawCall.Clipping.AlphaClip;
        mHeroClipPanel.clipRange = new Vector4(0, -47, mIconPanelSizeH, 560);

        yield return new WaitForEndOfFrame();
        //寶開獎動畫用，畫面左邊那片擋白影 與 畫面右下角的分數區框
        mPetScrollPic = MonoSingleton<RMS>.Inst.ResLoad("ScrollPic");
        mPetScrollPic.name = "PetScrollPic";
        mPetScrollPic.SetActive(false);

        yield return new WaitForEndOfFrame();
        mPetScrollBg = MonoSingleton<RMS>.Inst.ResLoad("ScrollBg");
        mPetScrollBg.name = "PetScrollBg";
        mPetScrollBg.SetActive(false);

        yield return new WaitForEndOfFrame();

        //伙伴主介面
        mMainPanelObj = mUI.FindChild(mObjName[1][5]).gameObject;
        // mObjName is a table of child names, indexed [group][slot]. The same entries are reused
        // later to build the click-handler paths, so its contents must match the prefab hierarchy.
        mTitleObj = mUI.FindChild(mObjName[0][0]).gameObject;

        mTitleObj.transform.localPosition = new Vector3(-1000, -10.5873f, -2f);
        // The title text comes from the strings file, using the ID stored in
        // GNewMainUI.mBtnTitle[1][0].
        mTitleObj.FindChild("wrod_Bigtitle").GetComponent<UILabel>().text = GLoadFileMgr.pStringsFile.GetTextByID(GNewMainUI.mBtnTitle[1][0]);

        // The button count depends on DefineProgram.mIsQuality: one fewer when it is false. For
        // example, if mBtnTitleNum[0] is 5, CreateFightBtn gets 5 or 4.
        if (DefineProgram.mIsQuality)
            CreateFightBtn(GNewMainUI.mBtnTitleNum[0]);
        else
            CreateFightBtn(GNewMainUI.mBtnTitleNum[0] - 1);

        // This reads mFightBtnObj[1], so CreateFightBtn must have produced at least two buttons in
        // either branch above.
        mPetMixActLabel = mFightBtnObj[1].FindChild("event/word_treasure").GetComponent<UILabel>();
        mPetMixActLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mPetMixActLabel.pivot = UIWidget.Pivot.Left;
        //物品抽到伙伴活動字串 設在EVENT中 最上層可見
        mPetMixActLabel.LocalPostion(new Vector3(50, -7f, -5.504173f));
        // The event label is positioned and given its font here, but starts hidden.
        mPetMixActLabel.gameObject.SetActive(false);

        yield return new WaitForEndOfFrame();

        //隊伍編輯介面
        mNowTeamNo = GGameEngine.GameMgr.mBaseType.MainTeamIdx;
        mEditTeamObj = mUI.FindChild(mObjName[1][2]).gameObject;
        mEditTeamObj.LocalPostion(new Vector3(0, 0, 0));
        mEditTeamBtnObj_L = mEditTeamObj.FindChild("Button_L").gameObject;
        // Both team-switch arrows and the whole editor start inactive. They are still cached so
        // later code can toggle them without searching again.
        mEditTeamBtnObj_L.SetActive(false);
        mEditTeamBtnObj_R = mEditTeamObj.FindChild("Button_R").gameObject;
        mEditTeamBtnObj_R.SetActive(false);
        mEditTeamObj.SetActive(false);

        // Team member indices are copied into one flat array of five slots per team, where team i
        // slot j sits at i * 5 + j. For example, 3 base teams plus 2 bought give 25 entries, and
        // team 2 slot 4 lands at 14. TeamMemIdxAy must hold at least that many teams.
        mTempTeamIdxData = new ushort[(mBaseTeamNum + GGameEngine.GameMgr.mBaseType.BuyTeamTimes) * 5];
        for (int i = 0; i < (mBaseTeamNum + GGameEngine.GameMgr.mBaseType.BuyTeamTimes); i++)
            for (int j = 0; j < 5; j++)
                mTempTeamIdxData[i * 5 + j] = GGameEngine.GameMgr.mBaseType.TeamMemIdxAy[i].MemberIdxAy[j];

        // Yielding the Coroutine returned by StartCoroutine suspends Init until CreateEditTeamNum
        // has finished. The team count is cast to byte, so a sum above 255 would wrap.
        yield return GGameEngine.Mono.StartCoroutine(CreateEditTeamNum((byte)(mBaseTeamNum + GGameEngine.GameMgr.mBaseType.BuyTeamTimes)));

        mEditTeamTitleObj = mEditTeamObj.FindChild("But_title").gameObject;
        // The editor's title text is string ID 120.
        mEditTeamTitleObj.FindChild("wrod_Bigtitle").GetComponent<UILabel>().text = GLoadFileMgr.pStringsFile.GetTextByID(120);
        mEditTeamResetObj = mEditTeamObj.FindChild("BUT_Reset").gameObject;

        yield return new WaitForEndOfFrame();

        //挑選伙伴的捲動頁面
        GameObject bObj = new GameObject();
        bObj.AddComponent<UIPanel>();
        // The name "PetIconPanel" matters: the back-drag object below is parented by the path
        // "PetSelect/PetMainPanel/PetIconPanel", which only resolves after this object is named
        // and attached.
        bObj.name = "PetIconPanel"; //Clipping會溢出的物件
        mPetDragPanel = bObj.AddComponent<UIDraggablePanel>();
        mPetDragPanel.scale = new Vector3(0, 1, 0);
        mPetDragPanel.momentumAmount = 35;
        // Unlike the team list, the partner list uses Momentum drag and keeps restrictWithinPanel
        // at its default.
        mPetDragPanel.dragEffect = UIDraggablePanel.DragEffect.Momentum;
        Extension.AddChild(mUI.FindChild("PetSelect/PetMainPanel"), bObj);
        bObj.transform.localPosition = new Vector3(0, 0, 30);
        bObj.transform.localScale = new Vector3(1, 1, 1);
        mPetIconPanel = bObj.GetComponent<UIPanel>();
        // HardClip cuts icons sharply at the clip edge, centred at (5, mIconPanelCenterY) with
        // size mIconPanelSizeH by mIconPanelSizeW.
        mPetIconPanel.clipping = UIDrawCall.Clipping.HardClip;
        mPetIconPanel.clipRange = new Vector4(5, mIconPanelCenterY, mIconPanelSizeH, mIconPanelSizeW);

        yield return new WaitForEndOfFrame();
        //挑選伙伴的輔助拖曳頁面
        GameObject cObj = new GameObject();
        cObj.AddComponent<UIPanel>();
        cObj.name = "BackDragPanel"; //Clipping會溢出的物件
        cObj.AddComponent<UIDragPanelContents>();
        // UIDragPanelContents forwards drags on this object's collider to mPetDragPanel. Dragging
        // on empty space between partner icons therefore still scrolls the list.
        cObj.GetComponent<UIDragPanelContents>().draggablePanel = mPetDragPanel;
        cObj.AddComponent<BoxCollider>();
        
        Extension.AddChild(mUI.FindChild("PetSelect/PetMainPanel/PetIconPanel"), cObj);
        cObj.transform.localPosition = new Vector3(0, 0, 0);
        cObj.transform.localScale = new Vector3(1, 1, 1);
        mBackDragPanelObj = cObj;
        mBackDragPanelBox = cObj.GetComponent<BoxCollider>();
        // The collider covers mIconPanelSizeH by 560 around (0, -47), the same box as the team
        // list clip range, with z moved by 3 from the panel plane.
        mBackDragPanelBox.size= new Vector3(mIconPanelSizeH,560,1);
        mBackDragPanelBox.center = new Vector3(0,-47,0+3);
        yield return new WaitForEndOfFrame();

        // The owned-partner index buffer has a fixed capacity of 530 entries, and the pick buffer
        // holds 5, one per team slot.
        mPetIdxdata = new ushort[530]; //總共擁有伙伴資料
        mTempSlelectIdxData = new ushort[5]; //暫存伙伴選擇資料

        //挑選伙伴的UI介面
        mPetSelectObj = mUI.FindChild(mObjName[1][3]).gameObject;
        // The picker and its count panel are each moved to z -3 relative to their parents.
        mPetSelectObj.LocalPostion(new Vector3(0, 0, 0 - 3));
        mPetSelectTitleObj = mPetSelectObj.FindChild("But_title").gameObject;
        mPetSelectTitleLabel = mPetSelectObj.FindChild("But_title/wrod_Bigtitle").GetComponent<UILabel>();
        mPetMainPanel = mPetSelectObj.FindChild("PetMainPanel").GetComponent<UIPanel>();
        mPetNumObj = mPetSelectObj.FindChild("PetMainPanel/PetNumPanel").gameObject;
        mPetNumObj.LocalPostion(new Vector3(0, 0, 0 - 3));
        mPetSellObj = mPetSelectObj.FindChild("PetMainPanel/PetSellPanel").gameObject;

        mPetSellObj.FindChild("Button_Cancel/word_Cancel").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();;
        mPetSellObj.FindChild("Button_Sure/word_Sure").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();;
        // The sort button is cached here. Its label is fetched after the next yield, and its click
        // handler is set up at the end of this method.
        mOrderBtnObj = mPetSelectObj.FindChild("PetMainPanel/BUT_list").gameObject;

        yield return new WaitForEndOfFrame();
        mPetSellLabel1 = mPetSellObj.FindChild("word_Prize").GetComponent<UILabel>();
        mPetSellLabel2 = mPetSellObj.FindChild("word_Own").GetComponent<UILabel>();
        mPetSellLabel1.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mPetSellLabel2.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mPetNumLabel1 = mPetNumObj.FindChild("word_have_01a").GetComponent<UILabel>();
        mPetNumLabel1.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        // The scroll picture and background loaded earlier are now attached to the picker's main
        // panel. The background is stretched to 14 by 560 units at (309, -46).
        Extension.AddChild(mPetMainPanel, mPetScrollPic);
        Extension.AddChild(mPetMainPanel, mPetScrollBg);
        mPetScrollBg.transform.localPosition = new Vector3(309, -46, 0);
        mPetScrollBg.transform.localScale = new Vector3(1 * 14, 1 * 560, 0);


        yield return new WaitForEndOfFrame();

        mOrderRuleLabel = mPetSelectObj.FindChild("PetMainPanel/BUT_list/word_list").GetComponent<UILabel>();
        mOrderRuleLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        // UpdateBagNum runs only after the picker labels above, including the count label, have
        // been found and given their fonts.
        UpdateBagNum();

        //伙伴合成UI介面
        mPetMixObj = mUI.FindChild(mObjName[1][4]).gameObject;
        // A collider is added to the mix screen root and sized mIconPanelSizeH square. It starts
        // disabled, so it blocks nothing until another step enables it.
        mPetMixObj.AddComponent<BoxCollider>();
        mPetMixObjBox = mPetMixObj.GetComponent<BoxCollider>();
        mPetMixObjBox.size = new Vector3(mIconPanelSizeH, mIconPanelSizeH, 1);
        //壓在挑選物件的上層，這是為了當出現 無法挑選的伙伴時，為了要 擋住挑選物件頁面 增加點擊到挑選物件的機率
        //第二層Component = MainPanel - UIpanel
        mPetMixObjBox.center = new Vector3(0,-10,0-2.5f);
        mPetMixObjBox.enabled = false;

        mPetMixTitleObj = mPetMixObj.FindChild("But_title").gameObject;
        mPetMixTitleBtnObj = mPetMixObj.FindChild("But_title/Btn_back").gameObject;
        mPetMixTitleObj.FindChild("wrod_Bigtitle").GetComponent<UILabel>().text = GLoadFileMgr.pStringsFile.GetTextByID(117);
        mPetMixBtnBox = mPetMixObj.FindChild("MainPanel/Button_Stat").GetComponent<BoxCollider>();
        mPetMixBtn = mPetMixObj.FindChild("MainPanel/Button_Stat").GetComponent<UIButton>();
        // mPetMixBtn is cast to UIButton before FindChild. The same pattern is used for the
        // coin-mix button and, later, the level-up button.
        mPetMixBtnLabel = ((UIButton)mPetMixBtn).FindChild("word_Star").GetComponent<UILabel>();
        mPetMoneyMixBtnBox = mPetMixObj.FindChild("MainPanel/Button_CoinMix").GetComponent<BoxCollider>();
        mPetMoneyMixBtn = mPetMixObj.FindChild("MainPanel/Button_CoinMix").GetComponent<UIButton>();
        mPetMoneyMixBtnLabel = ((UIButton)mPetMoneyMixBtn).FindChild("word_Mix1").GetComponent<UILabel>();
        mPetMoneyMixBtnLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mMixStuffPanelObj = mPetMixObj.FindChild("MainPanel/Pet_matrial").gameObject;
        mPetMixMainPanelObj = mPetMixObj.FindChild("MainPanel").gameObject.GetComponent<UIPanel>();

        yield return new WaitForEndOfFrame();
        // Fixed string IDs 95, 96 and 97 label the mix screen headings and the start button.
        mPetMixObj.FindChild("MainPanel/Heromix/word_heroMIX_01").GetComponent<UILabel>().text = GLoadFileMgr.pStringsFile.GetTextByID(95);
        mPetMixObj.FindChild("MainPanel/Pet_matrial/word_heroMIX_04").GetComponent<UILabel>().text = GLoadFileMgr.pStringsFile.GetTextByID(96);
        mPetMixObj.FindChild("MainPanel/Button_Stat/word_Star").GetComponent<UILabel>().text = GLoadFileMgr.pStringsFile.GetTextByID(97);

        mMainMixPetInfoLabel = mPetMixObj.FindChild("MainPanel/Heromix/word_heroMIX_02_nb").GetComponent<UILabel>();
        mMainMixPetEXPLabel = mPetMixObj.FindChild("MainPanel/Heromix/word_heroMIX_03_nb").GetComponent<UILabel>();
        mMainMixPetMoneyLabel = mPetMixObj.FindChild("MainPanel/Heromix/word_heroMIX_04_nb").GetComponent<UILabel>();
        mMixPetGetEXPLabel = mPetMixObj.FindChild("MainPanel/Pet_matrial/word_heroMIX_05").GetComponent<UILabel>();

        yield return new WaitForEndOfFrame();
        // The experience slider's collider is disabled so the bar only displays values and cannot
        // be dragged.
        mPetMixObj.FindChild("MainPanel/Heromix/Slider(bar_sta)").GetComponent<BoxCollider>().enabled = false;
        mMixExpSlider = mPetMixObj.FindChild("MainPanel/Heromix/Slider(bar_sta)").GetComponent<UISlider>();
        mMixOracleExpSlider = mPetMixObj.FindChild("MainPanel/Heromix/Slider(bar_oracle)").GetComponent<UISlider>();
        // A looping TweenAlpha is added to the oracle bar's foreground, fading toward alpha 0.1
        // over 0.7 s each cycle. It stays disabled until some other step enables it.
        mMixExpTweenAlpha = mMixOracleExpSlider.FindChild("Foreground").AddComponent<TweenAlpha>();
        mMixExpTweenAlpha.enabled = false;
        mMixExpTweenAlpha.style = UITweener.Style.Loop;
        mMixExpTweenAlpha.duration = 0.7f;
        mMixExpTweenAlpha.to = 0.1f;


        yield return new WaitForEndOfFrame();
        mMainMixPetInfoLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mMainMixPetEXPLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mMainMixPetMoneyLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mMixPetGetEXPLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mPetMixObj.FindChild("MainPanel/Heromix/word_heroMIX_01").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mPetMixObj.FindChild("MainPanel/Pet_matrial/word_heroMIX_04").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mPetMixObj.FindChild("MainPanel/Heromix/word_heroMIX_03").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mPetMixObj.FindChild("MainPanel/Heromix/word_heroMIX_04").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mPetMixObj.FindChild("MainPanel/Heromix/word_heroMIX_02").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();

        yield return new WaitForEndOfFrame();
        // Array sizes set the slot counts: five material icons plus one main icon, six mix indices
        // (main plus five), four level-up and six skill-up art sprites, and six item slots. The
        // art-sprite loops below run to these lengths.
        mOtherMixPetIcon = new TActor[5];
        mOtherMixPetAttr = new PetAttr[5];

        mMixPetIdxData = new ushort[6];
        mTempMixPetIdxData = new ushort[5];
        mLvUPTextPic = new UISprite[4];
        mSkillLvUPTextPic = new UISprite[6];
        mTempStuffItemData = new rItemType[6];
        #region 合成源
        // The main mix icon is placed at (-173.27, 93.68). Because this Vector3 has only two
        // arguments, z is 0.
        aObj = Object.Instantiate(GNewMainUI.mPetBtnObj) as GameObject;
        aObj.name = "PetBtn";
        Extension.AddChild(mPetMixObj.FindChild("MainPanel/PetIconPanel"), aObj);
        aObj.LocalPostion(new Vector3(-173.2713f, 93.68398f));
        aObj.LocalScale(new Vector3(1, 1, 1));

        yield return new WaitForEndOfFrame();
        // Five material icons are named PetBtn1 to PetBtn5. x = -234.64 + i * 118.29, which gives
        // -234.64, -116.35, 1.94, 120.23 and 238.52. The names must match the FindChild lookups
        // below.
        for (int i = 0; i < 5; i++)
        {
            aObj = Object.Instantiate(GNewMainUI.mPetBtnObj) as GameObject;
            aObj.name = "PetBtn" + (i + 1);
            Extension.AddChild(mPetMixObj.FindChild("MainPanel/PetIconPanel"), aObj);
            aObj.LocalPostion(new Vector3(-234.6404f + i * 118.2909f, -126.0929f));
            aObj.LocalScale(new Vector3(1, 1, 1));

            yield return new WaitForEndOfFrame();
        }
        mMainMixPetIcon = new TActor(mPetMixObj.FindChild("MainPanel/PetIconPanel/PetBtn").gameObject);
        // Click tags for MixPetIconClick are: main icon 1, material icons 2 to 6, and the choices
        // button 7 (registered at the end). The handler tells slots apart by this byte.
        mMainMixPetIcon.OnUIClick("Head/Head_Sprite", MixPetIconClick, (byte)1);
        mMainMixPetIcon.m_GameObject.SetActive(true);
        mMainMixPetAttr = mMainMixPetIcon.m_GameObject.GetComponent<PetAttr>();
        // Every mix icon starts with its picture cleared through ClearIconPic.
        mMainMixPetAttr.ClearIconPic();

        for(int i = 0;i < 5; i++)
        {
            mOtherMixPetIcon[i] = new TActor(mPetMixObj.FindChild("MainPanel/PetIconPanel/PetBtn" + (i + 1)).gameObject);
            mOtherMixPetIcon[i].OnUIClick("Head/Head_Sprite", MixPetIconClick, (byte)(i + 2));
            mOtherMixPetIcon[i].m_GameObject.SetActive(true);
            mOtherMixPetAttr[i] = mOtherMixPetIcon[i].m_GameObject.GetComponent<PetAttr>();
            mOtherMixPetAttr[i].ClearIconPic();
            yield return new WaitForEndOfFrame();
        }
        mMixPetStartBtn = mPetMixObj.FindChild("MainPanel/Button_Stat").gameObject;
        mMixPetStartBtn.FindChild("word_Star").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mMixPetChoicesBtn = mPetMixObj.FindChild("MainPanel/Button_choices").gameObject;
        mMixPetChoicesBtn.FindChild("word_Choices").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mMixPetPassBtn = mPetMixObj.FindChild("MainPanel/Button_Pass").gameObject;
        mMixPetPassBtn.FindChild("word_Pass").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mMoneyMixPetBtn = mPetMixObj.FindChild("MainPanel/Button_CoinMix").gameObject;
        // The mix screen is hidden only after all of its children have been found and cached.
        mPetMixObj.SetActive(false);

        yield return new WaitForEndOfFrame();
        mLvUPArtWordObj = new GameObject[mLvUPTextPic.Length];
        for(int i = 0;i < mLvUPTextPic.Length; i++)
        {
            // The four level-up sprites take names from mSpriteName[0], so that row needs at least
            // four entries. Their x positions are -225 + i * 150, giving -225, -75, 75 and 225. A
            // scale of (0, 0, 1) makes them invisible until rescaled.
            mLvUPArtWordObj[i] = MonoSingleton<RMS>.Inst.ResLoad("ArtWordSprite");
            mLvUPArtWordObj[i].name = "LvUPSprite0" + (i + 1);
            Extension.AddChild(mPetMixObj.FindChild("MainPanel"), mLvUPArtWordObj[i]);
            mLvUPTextPic[i] = mLvUPArtWordObj[i].GetComponent<UISlicedSprite>();
            mLvUPTextPic[i].spriteName = mSpriteName[0][i];
            mLvUPTextPic[i].gameObject.LocalScale(new Vector3(0, 0, 1));
            mLvUPTextPic[i].LocalPostion(new Vector3(-225 + i * 150, -111f, 0));
            yield return new WaitForEndOfFrame();
        }

        mSkillUPArtWordObj = new GameObject[mSkillLvUPTextPic.Length];
        for (int i = 0; i < mSkillLvUPTextPic.Length; i++)
        {
            // The six skill-up sprites use mSpriteName[1], which needs at least six entries. Their
            // x positions are -250 + i * 100, running from -250 to 250, also at zero scale.
            mSkillUPArtWordObj[i] = MonoSingleton<RMS>.Inst.ResLoad("ArtWordSprite");
            mSkillUPArtWordObj[i].name = "SkLvUPSprite0" + (i + 1);
            Extension.AddChild(mPetMixObj.FindChild("MainPanel"), mSkillUPArtWordObj[i]);
            mSkillLvUPTextPic[i] = mSkillUPArtWordObj[i].GetComponent<UISlicedSprite>();
            mSkillLvUPTextPic[i].spriteName = mSpriteName[1][i];
            mSkillLvUPTextPic[i].gameObject.LocalScale(new Vector3(0, 0, 1));
            mSkillLvUPTextPic[i].LocalPostion(new Vector3(-250 + i * 100, -111f, 0));
            yield return new WaitForEndOfFrame();
        }
        #endregion
        // The mix screen keeps three skill-picture objects: one skill, the leader skill, and both
        // together.
        mMixSkillPicObj = mPetMixObj.FindChild("MainPanel/Heromix/Skill_01").gameObject;
        mMixLSkillPicObj = mPetMixObj.FindChild("MainPanel/Heromix/Skill_L02a").gameObject;
        mMixBothSkillPicObj = mPetMixObj.FindChild("MainPanel/Heromix/Skill_1+2").gameObject;
        //伙伴升級介面
        mMixUPStuffIcon = new TActor[5];
        mMixUPStuffAttr = new PetAttr[5];
        mMixUPStuffNumLabel = new UILabel[5];

        // The level-up screen is title string 118. Its OpenResultInfo icons use tags 1 to 5 for
        // materials, 6 for the source partner and 7 for the result.
        mMixUPObj = mUI.FindChild(mObjName[1][6]).gameObject;
        mMixUPTitleObj = mMixUPObj.FindChild("But_title").gameObject;
        mMixUPBtnBox = mMixUPObj.FindChild("MainPanel/Button_Sure").GetComponent<BoxCollider>();
        mMixUPMainPanel = mMixUPObj.FindChild("MainPanel").GetComponent<UIPanel>();
        mMixUPTitleObj.FindChild("wrod_Bigtitle").GetComponent<UILabel>().text = GLoadFileMgr.pStringsFile.GetTextByID(118);
        mMixUPBtn = mMixUPObj.FindChild("MainPanel/Button_Sure").GetComponent<UIButton>();
        mMixUPBtnLabel = ((UIButton)mMixUPBtn).FindChild("word_Sure").GetComponent<UILabel>();

        yield return new WaitForEndOfFrame();

        #region 升級時的圖示
        aObj = Object.Instantiate(GNewMainUI.mPetBtnObj) as GameObject;
        aObj.name = "PetBtn";
        // The icon panel is zeroed before the source icon is attached, so the icon coordinates are
        // relative to an unmoved panel.
        mMixUPObj.FindChild("MainPanel/PetIconPanel").gameObject.LocalPostion(new Vector3(0, 0, 0));
        Extension.AddChild(mMixUPObj.FindChild("MainPanel/PetIconPanel"), aObj);
        aObj.LocalPostion(new Vector3(-43.73066f,140.8637f));
        aObj.LocalScale(new Vector3(1, 1, 1));
        mMixUPPetIcon = new TActor(aObj);
        mMixUPPetIcon.m_GameObject.SetActive(true);
        mMixUPPetIcon.OnUIClick("Head/Head_Sprite",OpenResultInfo,(byte)6);
        mMixUPPetAttr = mMixUPPetIcon.m_GameObject.GetComponent<PetAttr>();
        mMixUPPetAttr.ClearIconPic();
        mMixUPPetInfoNameLabel = mMixUPObj.FindChild("MainPanel/Heromix/word_heroMIX_02").GetComponent<UILabel>();
        mMixUPPetInfoNameLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mMixUPPetInfoLabel = mMixUPObj.FindChild("MainPanel/Heromix/word_heroMIX_02_nb").GetComponent<UILabel>();
        mMixUPPetInfoLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();

        yield return new WaitForEndOfFrame();

        for (int i = 0; i < 5; i++)
        {
            aObj = Object.Instantiate(GNewMainUI.mPetBtnObj) as GameObject;
            aObj.name = "StuffPetBtn" + (i + 1);
            Extension.AddChild(mMixUPObj.FindChild("MainPanel/PetIconPanel"), aObj);
            // Material icons sit at x = -206 + i * 105, giving -206, -101, 4, 109 and 214, at y
            // -46. Their count labels are found as word_have_01A to word_have_05A.
            aObj.LocalPostion(new Vector3(-206 + i * 105, -46));
            aObj.LocalScale(new Vector3(1, 1, 1));
            mMixUPStuffIcon[i] = new TActor(aObj);
            mMixUPStuffIcon[i].m_GameObject.SetActive(true);
            mMixUPStuffIcon[i].OnUIClick("Head/Head_Sprite", OpenResultInfo, (byte)(i + 1));
            mMixUPStuffAttr[i] = mMixUPStuffIcon[i].m_GameObject.GetComponent<PetAttr>();
            mMixUPStuffAttr[i].ClearIconPic();
            mMixUPStuffNumLabel[i] = mMixUPObj.FindChild("MainPanel/Pet_mix/word_have_0" + (i+1) + "A").GetComponent<UILabel>();
            mMixUPStuffNumLabel[i].font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
            yield return new WaitForEndOfFrame();
        }

        aObj = Object.Instantiate(GNewMainUI.mPetBtnObj) as GameObject;
        aObj.name = "ResultPetBtn";
        Extension.AddChild(mMixUPObj.FindChild("MainPanel/PetIconPanel"), aObj);
        // The result icon shares the source icon's x of -43.73 and sits lower, at y -203.80.
        aObj.LocalPostion(new Vector3(-43.73066f, -203.7976f));
        aObj.LocalScale(new Vector3(1, 1, 1));
        mMixUPResultIcon = new TActor(aObj);
        mMixUPResultIcon.m_GameObject.SetActive(true);
        mMixUPResultIcon.OnUIClick("Head/Head_Sprite", OpenResultInfo, (byte)7);
        mMixUPResultPetAttr = mMixUPResultIcon.m_GameObject.GetComponent<PetAttr>();
        mMixUPResultPetAttr.ClearIconPic();

        yield return new WaitForEndOfFrame();
        mMixUPNeedMoneyLabel = mMixUPObj.FindChild("MainPanel/Pet_mix/wor_needmoney_04").GetComponent<UILabel>();
        mMixUPNeedMoneyLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mMixUPObj.FindChild("MainPanel/Pet_mix/word_heroMIX_04").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mMixUPObj.FindChild("MainPanel/Pet_mix/word_heroMIX_05").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mMixUPObj.FindChild("MainPanel/Pet_mix/word_heroname_01").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mMixUPObj.FindChild("MainPanel/Button_Sure/word_Sure").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();

        // Fixed string IDs 223 and 222 label the material section and the hero-name field.
        mMixUPObj.FindChild("MainPanel/Pet_mix/word_heroMIX_04").GetComponent<UILabel>().text = GLoadFileMgr.pStringsFile.GetTextByID(223);
        mMixUPObj.FindChild("MainPanel/Pet_mix/word_heroname_01").GetComponent<UILabel>().text = GLoadFileMgr.pStringsFile.GetTextByID(222);

        yield return new WaitForEndOfFrame();

        // The source and result sides each get their own set of three skill pictures, under
        // Heromix and Heromix_02.
        mMixUPSkillPicObj = mMixUPObj.FindChild("MainPanel/Heromix/Skill_01").gameObject;
        mMixUPLSkillPicObj = mMixUPObj.FindChild("MainPanel/Heromix/Skill_L02a").gameObject;
        mMixUPBothSkillPicObj = mMixUPObj.FindChild("MainPanel/Heromix/Skill_1+2").gameObject;
        mMixUPRstSkillPicObj = mMixUPObj.FindChild("MainPanel/Heromix_02/Skill_01").gameObject;
        mMixUPRstLSkillPicObj = mMixUPObj.FindChild("MainPanel/Heromix_02/Skill_L02a").gameObject;
        mMixUPRstBothSkillPicObj = mMixUPObj.FindChild("MainPanel/Heromix_02/Skill_1+2").gameObject;

        mMixUPResultInfoNameLabel = mMixUPObj.FindChild("MainPanel/Heromix_02/word_heroMIX_02").GetComponent<UILabel>();
        mMixUPResultInfoNameLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mMixUPResultInfoLabel = mMixUPObj.FindChild("MainPanel/Heromix_02/word_heroMIX_02_nb").GetComponent<UILabel>();
        mMixUPResultInfoLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        #endregion

        // The sell buffers hold up to 10 partner indices each.
        mSellPetIdx = new ushort[10];
        mTempSellPetIdx = new ushort[10];
        // PVP_Team copies the five members of team 0, not the main team chosen at mNowTeamNo.
        PVP_Team = new ushort[5];
        for (int i = 0; i < 5; i++)
            PVP_Team[i] = GGameEngine.GameMgr.mBaseType.TeamMemIdxAy[0].MemberIdxAy[i];

        //伙伴排序UI介面
        mPetOrderObj = mUI.FindChild(mObjName[1][7]).gameObject;
        mPetOrderObj.FindChild("Frame/OrderTitle").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();

        //伙伴更換品質UI介面
        mQualityUpObj = MonoSingleton<RMS>.Inst.ResLoad("QualityUp");

        yield return new WaitForEndOfFrame();
        
        #region 伙伴更換品質UI介面

        // The name "QualityUp" and parenting under mUI must happen before the "QualityUp/..."
        // click paths below can resolve.
        mQualityUpObj.name = "QualityUp";
        Extension.AddChild(mUI, mQualityUpObj);
        mQualityUpObj.transform.localPosition = new Vector3(0,0,-14);
        mQualityUpObj.LocalScale(new Vector3(1, 1, 1));
        mQualityUpObj.FindChild("But_title03a").AddComponent<UIPanel>();
        // The popup collider is sized (1000 - 40 - 280) by (836 + 104), which is 680 by 940 with
        // zero depth.
        mQualityUpObj.GetComponent<BoxCollider>().size = new Vector3(1000 - 40 - 280, 836 + 104, 0);

        // Before and after labels for HP, attack and the third stat are cached in pairs, and the
        // three sliders use the same order.
        mUp2Hp_Label = mQualityUpObj.FindChild("under/word_After_1").GetComponent<UILabel>();
        mUp2Atk_Label = mQualityUpObj.FindChild("under/word_After_2").GetComponent<UILabel>();
        mUp2REV_Label = mQualityUpObj.FindChild("under/word_After_3").GetComponent<UILabel>();

        mUp1Hp_Label = mQualityUpObj.FindChild("under/word_Before_1").GetComponent<UILabel>();
        mUp1Atk_Label = mQualityUpObj.FindChild("under/word_Before_2").GetComponent<UILabel>();
        mUp1REV_Label = mQualityUpObj.FindChild("under/word_Before_3").GetComponent<UILabel>();

        mQualityName_Label = mQualityUpObj.FindChild("But_title03a/word_title1a").GetComponent<UILabel>();
        mQualityName_Label.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mQualityNo_Label = mQualityUpObj.FindChild("But_title03a/word_nb").GetComponent<UILabel>();

        mQualityPetType_Label = mQualityUpObj.FindChild("under/word_herotype").GetComponent<UILabel>();
        mQualityPetType_Label.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();

        mQualityCoinLabel = mQualityUpObj.FindChild("Button_CoinMix/wrod_Coin").GetComponent<UILabel>();
        mQualityCoinLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();

        yield return new WaitForEndOfFrame();

        mHPArrow = new UISprite[3];
        mAtkArrow = new UISprite[3];
        mRevrrow = new UISprite[3];
        mQualityBtnObj = mQualityUpObj.FindChild("Button_CoinMix").gameObject;
        mHpSprite = mQualityUpObj.FindChild("mix_blood").GetComponent<UISlider>();
        mAtkSprite = mQualityUpObj.FindChild("mix_act").GetComponent<UISlider>();
        mRevSprite = mQualityUpObj.FindChild("mix_back").GetComponent<UISlider>();

        // Each stat gets three arrow sprites, found by their a/b/c suffix, for HP, attack and the
        // third stat in that order.
        mHPArrow[0] = mQualityUpObj.FindChild("Sprite (hero_arrow_Coin_01a)").GetComponent<UISprite>();
        mHPArrow[1] = mQualityUpObj.FindChild("Sprite (hero_arrow_Coin_01b)").GetComponent<UISprite>();
        mHPArrow[2] = mQualityUpObj.FindChild("Sprite (hero_arrow_Coin_01c)").GetComponent<UISprite>();

        mAtkArrow[0] = mQualityUpObj.FindChild("Sprite (hero_arrow_Coin_02a)").GetComponent<UISprite>();
        mAtkArrow[1] = mQualityUpObj.FindChild("Sprite (hero_arrow_Coin_02b)").GetComponent<UISprite>();
        mAtkArrow[2] = mQualityUpObj.FindChild("Sprite (hero_arrow_Coin_02c)").GetComponent<UISprite>();

        mRevrrow[0] = mQualityUpObj.FindChild("Sprite (hero_arrow_Coin_03a)").GetComponent<UISprite>();
        mRevrrow[1] = mQualityUpObj.FindChild("Sprite (hero_arrow_Coin_03b)").GetComponent<UISprite>();
        mRevrrow[2] = mQualityUpObj.FindChild("Sprite (hero_arrow_Coin_03c)").GetComponent<UISprite>();
      
        yield return new WaitForEndOfFrame();
        // Seven star objects, star_1 to star_7, keep their x and y, but each has z forced to -1.
        mQualityStarObj = new GameObject[7];
        for (int i = 0; i < mQualityStarObj.Length;i++)
        {
            mQualityStarObj[i] = mQualityUpObj.FindChild("But_title03a/star_" + (i + 1)).gameObject;
            Vector3 aPos = mQualityStarObj[i].transform.localPosition;
            aPos.z = -1;
            mQualityStarObj[i].LocalPostion(aPos);
        }

        #endregion

        #region 伙伴更換品質資訊彈出小視窗中的伙伴圖示
        aObj = Object.Instantiate(GNewMainUI.mPetBtnObj) as GameObject;
        // The name "PetBtn" is what lets the lookup "under/PetBtn" further down find this icon.
        aObj.name = "PetBtn";
        Extension.AddChild(mQualityUpObj.FindChild("under"), aObj);
        aObj.LocalPostion(new Vector3(-256,-233,-1));
        aObj.LocalScale(new Vector3(1, 1, 1));
        aObj.SetActive(false);

        yield return new WaitForEndOfFrame();

        // The popup is deactivated before its icon is looked up. The lookup walks Transform
        // children, which works on inactive objects too.
        mQualityUpObj.SetActive(false);
        mQualityIconObj = mQualityUpObj.FindChild("under/PetBtn").gameObject;
        mQualityIconObj.FindChild("Egg_Label").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mQualityIconAttrObj = mQualityIconObj.GetComponent<PetAttr>();
        mQualityIconAttrObj.ClearIconPic();

        #endregion

        yield return new WaitForEndOfFrame();
        // The quality popup's back and coin buttons are registered with a null tag.
        mUIActor.OnUIClick("QualityUp/But_title03a/Btn_back", QualityBackBtnClick, null);
        mUIActor.OnUIClick("QualityUp/Button_CoinMix", SendQuality, null);

        for (int i = 0; i < 6; i++)
        {
            // Six sort buttons, Order_Btn1 to Order_Btn6, take their text from mOrderKindName[i],
            // so that table needs six IDs.
            UILabel aLabel = mPetOrderObj.FindChild("Frame/Order_Btn" + (i + 1) + "/word_More").GetComponent<UILabel>();
            aLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
            aLabel.text = GLoadFileMgr.pStringsFile.GetTextByID(mOrderKindName[i]);
            yield return new WaitForEndOfFrame();
        }
      
        #region Btn Event
        // The team editor uses byte tags 1 and 2 for the left and right arrows, and the reset
        // button passes a ushort 0 to GetPetOpenConfirm.
        mUIActor.OnUIClick(mObjName[1][2] + "/But_title/Btn_back", BackBtnClick, 1);
        mUIActor.OnUIClick(mObjName[1][2] + "/Button_L", ChangeTeamNo, (byte)1);
        mUIActor.OnUIClick(mObjName[1][2] + "/Button_R", ChangeTeamNo, (byte)2);
        mUIActor.OnUIClick(mObjName[1][2] + "/BUT_Reset", GetPetOpenConfirm, (ushort)0);

        mUIActor.OnUIClick(mObjName[1][3] + "/But_title/Btn_back", BackBtnClick, 1);
        mUIActor.OnUIClick(mObjName[1][3] + "/PetMainPanel/BUT_list", OpenPetOrderUI, null);
        // For the sell panel's confirm handler, tag 1 is Sure and tag 2 is Cancel.
        mUIActor.OnUIClick(mObjName[1][3] + "/PetMainPanel/PetSellPanel/Button_Sure", ConfirmBtnClick, (byte)1);
        mUIActor.OnUIClick(mObjName[1][3] + "/PetMainPanel/PetSellPanel/Button_Cancel", ConfirmBtnClick, (byte)2);

        mUIActor.OnUIClick(mObjName[1][4] + "/MainPanel/Button_choices", MixPetIconClick, (byte)7);

        mUIActor.OnUIClick(mObjName[1][4] + "/But_title/Btn_back", BackBtnClick, 1);
        // SendMixPet tags are 1 for the mix start button, 2 for the level-up confirm and 3 for the
        // coin mix.
        mUIActor.OnUIClick(mObjName[1][4] + "/MainPanel/Button_Stat", SendMixPet, (byte)1);

        mUIActor.OnUIClick(mObjName[1][6] + "/But_title/Btn_back", BackBtnClick, 1);
        mUIActor.OnUIClick(mObjName[1][6] + "/MainPanel/Button_Sure", SendMixPet, (byte)2);

        // PetMixUIClick gets tag 1 for clicks on the mix screen root and tag 2 for the Pass
        // button.
        mUIActor.OnUIClick(mObjName[1][4], PetMixUIClick, (byte)1);
        mUIActor.OnUIClick(mObjName[1][4] + "/MainPanel/Button_Pass", PetMixUIClick, (byte)2);
        mUIActor.OnUIClick(mObjName[1][4] + "/MainPanel/Button_CoinMix", SendMixPet, (byte)3);
       
        for (int i = 0; i < 6; i++)
        {
            // Sort tags run from 0 to 5, while the button names run from 1 to 6.
            mUIActor.OnUIClick(mObjName[1][7] + "/Frame/Order_Btn" + (i + 1), ChangeOrderKind, (byte)i);
        }
        #endregion

        // The init flag is set before UpdateNewPetNum and before the partner icons start being
        // built.
        mIsInitOver = true;
        UpdateNewPetNum();

        yield return new WaitForEndOfFrame();

        try
        {
            // The icon count is whichever is larger of owned partners and bag size. For example,
            // 120 owned with a bag of 100 builds 120, and 80 owned builds 100. The coroutine is
            // started but not awaited, so Init ends while icons are still being created.
            if (mHavePetDataNum > mNowBagNum)
                GGameEngine.Mono.StartCoroutine(CreatePetBtnIcon(mHavePetDataNum));
            else
                GGameEngine.Mono.StartCoroutine(CreatePetBtnIcon(mNowBagNum));
        }
        catch
        {

        }
    }
}
