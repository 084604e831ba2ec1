/*
 * Runs the PvP stage-selection menu as a static controller. Init runs as a coroutine started by
 * Finish_OpenMenu. It finds the menu's child objects by path, creates three draggable clip panels
 * under PVPMainPanel, loads their scrollbar thumb and track sprites, and wires button clicks to
 * the handlers here. mStage (0 inactive, 1 main PvP screen, 2 sub-screen) and mPvPIdx (which
 * sub-screen) decide what UIMoveOut slides away and what UIMoveIn builds and slides in; UIMove
 * runs the two in order behind the mIsMoveOver guard. Opponent, reward-shop and renown-ranking
 * rows are rebuilt by CreatePvPList, CreatePvPFamousBtn and CreateFamousRankBtn, and Update clamps
 * the active panel's scroll, moves its thumb and toggles rows as they cross the window. Free
 * destroys the objects and resets the flags so Init can run again.
 */
using UnityEngine;
using System;
using System.Collections;
using FIFI_UIFrame;

/// <summary>
/// PK選關
/// </summary>
public static class GPvPStageUI {
	/// <summary>
	/// Actor that every OnUIClick registration in this class goes through; Free destroys its game
	/// object and nulls it, so no handler can be registered again until Init receives a new actor.
	/// </summary>
	private static TActor mUIActor = null;//UI的Actor 物件

    /// <summary>
    /// Vertical step between list rows: row i sits at y = 13 + i * -137, so rows 0, 1 and 2 are at
    /// 13, -124 and -261. Update uses the literal 137 as the magnitude of this step for clamping,
    /// thumb movement and visibility, so the two must change together.
    /// </summary>
    const float mPvPSpacingY = -137;
    const float mFriendSpacingY = -125;

    /// <summary>
    /// Rows that fit on one page. Each Create method sets PageCount to the smaller of its row count
    /// and this value; with four rows or fewer, dragging is disabled and the scrollbar stays
    /// hidden.
    /// </summary>
    const byte mFriendPageCount = 4;

    /// <summary>
    /// UIMoveOut and UIMoveIn both switch on this value, and UIMove only replaces it when the
    /// target differs or a kind change is pending.
    /// </summary>
    private static byte mStage = 0;//0:未啟動 1:玩法選擇介面 2:PvP介面
    private static UISlicedSprite mCutoverPic;
    private static GameObject mUI = null;
    /// <summary>
    /// False while a transition is running. BackTopStage, GetBackToPvP and UIMove refuse to start a
    /// new one while it is false, and Update skips all scroll handling, so rows being tweened are
    /// not also toggled by the visibility pass.
    /// </summary>
    private static bool mIsMoveOver = true;
    /// <summary>
    /// Becomes true only at the end of Init, after every yield, when all cached objects exist.
    /// CheckPvPShop, UpdatePvPTime, UpdatePvPTimeInFight and Update return at once until then; Free
    /// sets it back to false.
    /// </summary>
    private static bool mIsInitOver = false;
    /// <summary>
    /// Rows per visible page for the list built most recently. The three Create methods share it
    /// and each overwrites it, and Update computes the maximum scroll of the active panel as (rows
    /// - PageCount) * 137.
    /// </summary>
    private static int PageCount = 0;

	private static GameObject mMainPanelObj = null;//主物件
  
    private static UIPanel mFightClipPanel = null;//關卡剪裁區域
    private static UIDraggablePanel mFightDragPanel = null;
    
	private static GameObject mTitleObj = null;//關卡回收區
    private static GameObject mCutoverBtnObj = null;//切換按鈕
    private static GameObject mTitleBackBtnObj = null;//關卡回收區
    private static UILabel mTitle = null;//title文字

    /// <summary>
    /// Thumb y at scroll position 0, and below it the thumb height contributed by one row (540 /
    /// row count). The last Create method to run sets both values with PageCount, and Update
    /// offsets the thumb from them every frame.
    /// </summary>
    private static float mScrollPosY = 0;//捲軸位置
    private static float mScaleY = 0;//捲軸高度

    private static GameObject mPvPPanelObj = null;//選關主物件
    
    private static GameObject mPvPObj;
    private static GameObject mPvPTeamEdit;
    private static GameObject mPvPRule;
    private static GameObject mPvPInformation;
    private static UIPanel mPvPClipPanel = null;//關卡剪裁區域
    private static UIDraggablePanel mPvPDragPanel = null;
    private static readonly byte mPvPPlayTime = 10;//10分鐘
    private static UILabel mPvPTitle = null;
    private static UILabel mPvPTitle1 = null;
    private static UILabel mPvPRank = null;
    private static UILabel mPvPRank1 = null;
    private static UILabel mPvPScore = null;
    private static UILabel mPvPScore1 = null;
    private static UILabel mPvPRenown = null;
    private static UILabel mPvPRenown1 = null;
    private static UILabel mPvPPkList = null;
    /// <summary>
    /// Number of reward rows built. The next CreatePvPFamousBtn uses it as the bound of its delete
    /// loop, so it must always equal the length of the two arrays below.
    /// </summary>
    private static byte mPvPRewardNum = 0;
    private static UILabel mPvPChallengeTime;
    private static GameObject mRewardScrollPic = null;
    private static GameObject mRewardScrollBg = null;

    private static GameObject[] mPvPRewardBtnObj;
    private static UISprite[] mPvPRewardSprite;

    private static UIPanel mPvPListClipPanel = null;//關卡剪裁區域
    private static UIDraggablePanel mPvPListDragPanel = null;
    /// <summary>
    /// Number of opponent rows currently built. CheckPvP and YesFight check the chosen index
    /// against it, and UpdatePvPTimeInFight copies this many entries from the data array.
    /// </summary>
    private static byte mPvPListNum = 0;
    private static GameObject mListScrollPic = null;
    private static GameObject mListScrollBg = null;
    /// <summary>
    /// Opponent data for the normal list (mPvPListData) and the friend list (mFriendDate), filled
    /// outside this class. CreatePvPList reads from one of them, picked by mPvPKind, and expects it
    /// to hold at least as many entries as the row count it is given.
    /// </summary>
    public static rPvPList[] mPvPListData;
    public static rPvPList[] mFriendDate;

    private static GameObject[] mPvPBtnObj;
    private static GameObject[] mPvPListIconObj;

    /// <summary>
    /// Compacted fight targets. Only rows whose mPlayerTopTen is 1 get an entry, in row order, so
    /// index k is the k-th challengeable row, not row k. The byte index registered for a row's
    /// button reaches CheckPvP and points into this array.
    /// </summary>
    private static rPvPDataList[] mPvPDataList;

    private static UIPanel mFamousRankClipPanel = null;//關卡剪裁區域
    private static UIDraggablePanel mFamousRankDragPanel = null;
    private static byte mFamousNum = 0;
    private static GameObject mFamousScrollPic = null;
    private static GameObject mFamousScrollBg = null;
   
    public static rPvPList[] mFamousRankList;
    /// <summary>
    /// Recent match history. On the main screen UIMoveIn turns each entry into one line of
    /// mPvPPkList, chosen by its Win code 0 to 3.
    /// </summary>
    public static rUnitPvpHistory_CVer[] mPvPHisData;
    private static GameObject[] mFamousBtn;
    private static GameObject[] mFamousIconObj;
    /// <summary>
    /// Player's own rank. When the opponent lists are shown, UIMoveIn scrolls to the row whose
    /// mPlayerRank matches this value.
    /// </summary>
    public static int mPlayerRank = 0;

    private static GameObject mPvPKindObj = null;
    private static UILabel mPvPKindLabel = null;

    /// <summary>
    /// ChangeKind toggles this value. It then decides which list request is sent, which data array
    /// CreatePvPList reads, which title is shown and which start request YesFight sends.
    /// </summary>
    private static byte mPvPKind = 0;//0.PVP,1.PVP好友
    /// <summary>
    /// PvPBtn sets this value from the byte registered on the clicked button. Value 5 selects the
    /// renown ranking, which Init registers on But_famousRank and which UIMoveIn, UIMoveOut and
    /// Update also handle.
    /// </summary>
    public static byte mPvPIdx = 0;//0.分界點,1.組隊,2.PK,3.名望獎,4.說明
    /// <summary>
    /// mIsOpenUI is set whenever a list request is sent and cleared by OpenPvPUI. mIsChangeKind
    /// lets UIMove run even when mStage already equals its target, so stage 2 can be rebuilt in
    /// place after a kind switch.
    /// </summary>
    public static bool mIsOpenUI = false;//開啟PvPUI
    public static bool mIsChangeKind = false;
    /// <summary>
    /// Total quantity of item ID 20009 across the extra bag, recounted by UpdatePvPTime. It is
    /// shown as "(+n)" next to the challenge count, and CheckPvP uses it to choose between offering
    /// the item and offering a purchase.
    /// </summary>
    private static byte mPvPItemNum = 0;

    /// <summary>
    /// Index into mPvPDataList stored by CheckPvP. YesFight reads it back after the player
    /// confirms, so nothing else should change it between the two calls.
    /// </summary>
    private static int mPvPFightRankID = 0;

    private static UILabel DailyRewardLabel = null;
    private static UILabel TopTotalRewardLabel = null;
    private static UILabel RuleLabel = null;

    /// <summary>
    /// Purchase prices, indexed by the status of the DynaFlag whose EvntID is 10. Statuses 0 to 4
    /// index the table directly, 5 to 10 use entry 4 (30), and 11 or more use entry 5 (60); for
    /// example, status 2 costs 10. CheckPvP shows the price and YesBuyPvP compares it with gold.
    /// </summary>
    public static byte[] mRePvPTime = { 3, 6, 10, 20, 30, 60 };
    /// <summary>
    /// Object paths relative to the menu root. Set 0 holds the title bar and the fight-kind cutover
    /// button; set 1 holds the main panel's parts. Init uses these strings both to find objects and
    /// to register clicks, so a renamed object in the menu must be renamed here too.
    /// </summary>
    public static string[][] mObjName = new string[2][] 
    {
      new string[2] 
      {//0選關主介面物件路徑 
        "PVPMainPanel/But_title",
        "PVPMainPanel/But_cutover1"
      },
      new string[9] 
      {//0選關主介面物件路徑 
        "PVPMainPanel/PVPMain",
        "PVPMainPanel/Information",
        "PVPMainPanel/PVPMain/But_Team",
        "PVPMainPanel/PVPMain/But_PK",
        "PVPMainPanel/PVPMain/But_famous",
        "PVPMainPanel/But_cutover1",
        "PVPMainPanel/PVPMain/But_Rule",
        "PVPMainPanel",
        "PVPMainPanel/PVPMain/But_famousRank",
      }
    };

    /// <summary>
    /// Reward icon sprite names, indexed by a shop record's PrizeKind minus 1. PrizeKind 1
    /// therefore maps to the first entry, and every shop record must have a PrizeKind from 1 to 11.
    /// </summary>
    static string[] mItemPicName = {
                                   "Reward_icon_06a"           ,//裝備(register.item)
                                   "Reward_iconcoin_01a"       ,//遊戲幣
                                   "Reward_iconfriend_03a"     ,//魔法幣
                                   "Reward_iconbag_02a"        ,//背包數量
                                   "Reward_iconUP_05a"         ,//好感度

                                   "Reward_icon_09a"           ,//體力
                                   "Reward_icon_08a"           ,//靈力
                                   "Reward_icon_10a"           ,//道道力度
                                   "Reward_icon_13a"           ,//移動
                                   "Reward_icon_12a"           ,//攻擊

                                   "Reward_icon_11a"           ,//攻擊距離
    };

	/// <summary>
	/// Turns off multi-touch input, then runs Init through the engine's MonoBehaviour, because Init
	/// is a coroutine that yields between resource loads and cannot finish in one call.
	/// </summary>
	public static void Finish_OpenMenu(TActor iUIActor)
    {
        Input.multiTouchEnabled = false;

        GGameEngine.Mono.StartCoroutine(Init(iUIActor));
    }

    /// <summary>
    /// Builds the menu in place. Title pieces are parked at x -1000 and panels at x 1000, so the
    /// first UIMoveIn can tween them to x 0. Three clip panels are then created, six scrollbar
    /// pieces are loaded one per frame, click handlers are registered, and finally the
    /// challenge-count label is refreshed.
    /// </summary>
    public static IEnumerator Init(TActor iUIActor) 
    {
        mUI = GGUIController.FindMenu("PvPStageUI").m_GameObject;
        mUIActor = iUIActor;

        mTitleObj = mUI.transform.FindChild(mObjName[0][0]).gameObject;
        // Off-screen start position; UIMoveIn tweens only the x back to 0 and keeps this y, so the
        // two values must stay identical.
        mTitleObj.transform.localPosition = new Vector3(-1000, -10.5873f, 0);
        mTitle = mTitleObj.transform.FindChild("wrod_Bigtitle").GetComponent<UILabel>();
        mTitleBackBtnObj = mTitleObj.transform.FindChild("Btn_back").gameObject;
        mTitleBackBtnObj.SetActive(false);

        mCutoverBtnObj = mUI.transform.FindChild(mObjName[0][1]).gameObject;
        mCutoverBtnObj.transform.localPosition = new Vector3(1000f, -9f, 0);
        // Sprite of the fight-kind cutover button. UIMoveIn copies GFightStageUI's current sprite
        // name into it, so both menus show the same state.
        mCutoverPic = (UISlicedSprite)mCutoverBtnObj.transform.FindChild("cutover/Background").GetComponent<UISlicedSprite>();

        mPvPObj = mUI.transform.FindChild(mObjName[1][0]).gameObject;
        // Main PvP screen, parked at x 1000; UIMoveIn slides it in to x 0 when stage 1 is entered.
        mPvPObj.LocalPostion(new Vector3(1000f, -10.5873f, 0f));

        mPvPTeamEdit = mPvPObj.transform.FindChild("But_Team").gameObject;
        mPvPRule = mPvPObj.transform.FindChild("But_Rule").gameObject;

        mPvPInformation = mUI.transform.FindChild(mObjName[1][1]).gameObject;
        // Information panel parked at x 1000. Sub-screen 4 tweens it to (0,0,0), and UIMoveOut
        // sends it back to this position.
        mPvPInformation.LocalPostion(new Vector3(1000, 0f, 0f));

        DailyRewardLabel = mPvPInformation.transform.FindChild("wor_TopDailyReward").gameObject.GetComponent<UILabel>();
        // Every label here is switched to the system font taken from the game manager, so dynamic
        // text such as names and counts can be drawn.
        DailyRewardLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        DailyRewardLabel.text = string.Empty;
        TopTotalRewardLabel = mPvPInformation.transform.FindChild("wor_TopTotalReward").gameObject.GetComponent<UILabel>();
        TopTotalRewardLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        TopTotalRewardLabel.LocalScale(new Vector3(22, 22, 0));
        RuleLabel = mPvPInformation.transform.FindChild("word_Rule").gameObject.GetComponent<UILabel>();
        RuleLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        RuleLabel.text = string.Empty;

        // Root that receives the three clip panels and the six scrollbar pieces, so their local
        // coordinates all share one frame.
        mPvPPanelObj = mUI.transform.FindChild(mObjName[1][7]).gameObject;
        mPvPChallengeTime = mPvPObj.transform.FindChild("word_PKtimes").GetComponent<UILabel>();
        mPvPChallengeTime.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();

        mPvPKindObj = mPvPPanelObj.transform.FindChild("But_cutover2").gameObject;
        // Kind toggle starts off-screen and hidden behaviour is set by UIMoveIn; it is only shown
        // and tweened in on the opponent-list sub-screen.
        mPvPKindObj.transform.localPosition = new Vector3(1000, -9f, 0);
        mPvPKindLabel = mPvPKindObj.transform.FindChild("PVPcutover/word_Sure").GetComponent<UILabel>();

        mPvPTitle = mPvPObj.transform.FindChild("word_Title").GetComponent<UILabel>();
        mPvPTitle.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mPvPTitle1 = mPvPObj.transform.FindChild("word_Title1").GetComponent<UILabel>();
        mPvPTitle1.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mPvPRank = mPvPObj.transform.FindChild("word_Rank").GetComponent<UILabel>();
        mPvPRank.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mPvPRank1 = mPvPObj.transform.FindChild("word_Rank1").GetComponent<UILabel>();
        mPvPRank1.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mPvPScore = mPvPObj.transform.FindChild("word_Score").GetComponent<UILabel>();
        mPvPScore.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mPvPScore1 = mPvPObj.transform.FindChild("word_Score1").GetComponent<UILabel>();
        mPvPScore1.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mPvPRenown = mPvPObj.transform.FindChild("word_Renown").GetComponent<UILabel>();
        mPvPRenown.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mPvPRenown1 = mPvPObj.transform.FindChild("word_Renown1").GetComponent<UILabel>();
        mPvPRenown1.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mPvPPkList = mPvPObj.transform.FindChild("word_PKList").GetComponent<UILabel>();
        mPvPPkList.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();

        // Clip panel for reward-shop rows. Scale (0,1,0) limits dragging to the vertical axis, and
        // restrictWithinPanel is off because Update clamps the scroll itself.
        GameObject aObj = new GameObject();
        aObj.AddComponent<UIPanel>();
        // This name is part of the click path that CreatePvPFamousBtn registers
        // ("PVPMainPanel/ClipPanel/RewardBtnN/Button_Ongoing"), so renaming it silently detaches
        // the reward buttons.
        aObj.name = "ClipPanel";
        aObj.AddComponent<UIDraggablePanel>();
        mPvPDragPanel = aObj.GetComponent<UIDraggablePanel>();
        mPvPDragPanel.scale = new Vector3(0, 1, 0);
        mPvPDragPanel.restrictWithinPanel = false;
        mPvPDragPanel.momentumAmount = 35f;
        mPvPPanelObj.AddChild(aObj);
        aObj.LocalPostion(new Vector3(0, 0, 0));

        mPvPClipPanel = aObj.GetComponent<UIPanel>();
        // clipRange is (centre x, centre y, width, height): a 640 by 548 window centred at y -55.
        // Update later rewrites it with centre -55-21 = -76 and height |-540-8|+4 = 552.
        mPvPClipPanel.clipRange = new Vector4(0, -55f, 640, 548);
        mPvPClipPanel.LocalScale(new Vector3(1.0f, 1.0f, 1.0f));
        // z 53 is reused by every later scroll reset in UIMoveIn and Update, so all panels keep
        // the same depth.
        mPvPClipPanel.transform.localPosition = new Vector3(0, 0, 53);

        // Clip panel for opponent rows. CreatePvPList registers fight buttons under
        // "PVPMainPanel/ClipPanel2/…", so this name is part of those paths.
        aObj = new GameObject();
        aObj.AddComponent<UIPanel>();
        aObj.name = "ClipPanel2";
        aObj.AddComponent<UIDraggablePanel>();
        mPvPListDragPanel = aObj.GetComponent<UIDraggablePanel>();
        mPvPListDragPanel.scale = new Vector3(0, 1, 0);
        mPvPListDragPanel.restrictWithinPanel = false;
        mPvPListDragPanel.momentumAmount = 35f;
        mPvPPanelObj.AddChild(aObj);
        aObj.LocalPostion(new Vector3(0, 0, 0));

        mPvPListClipPanel = aObj.GetComponent<UIPanel>();
        mPvPListClipPanel.clipRange = new Vector4(0f, -55f, 640, 548);
        mPvPListClipPanel.LocalScale(new Vector3(1.0f, 1.0f, 1.0f));
        mPvPListClipPanel.transform.localPosition = new Vector3(0, 0, 53);

        // Clip panel for renown-ranking rows; it is set up exactly like the other two.
        aObj = new GameObject();
        aObj.AddComponent<UIPanel>();
        aObj.name = "ClipPanel3";
        aObj.AddComponent<UIDraggablePanel>();
        mFamousRankDragPanel = aObj.GetComponent<UIDraggablePanel>();
        mFamousRankDragPanel.scale = new Vector3(0, 1, 0);
        mFamousRankDragPanel.restrictWithinPanel = false;
        mFamousRankDragPanel.momentumAmount = 35f;
        mPvPPanelObj.AddChild(aObj);
        aObj.LocalPostion(new Vector3(0, 0, 0));

        mFamousRankClipPanel = aObj.GetComponent<UIPanel>();
        mFamousRankClipPanel.clipRange = new Vector4(0, -55f, 640f, 548);
        mFamousRankClipPanel.LocalScale(new Vector3(1.0f, 1.0f, 1.0f));
        mFamousRankClipPanel.transform.localPosition = new Vector3(0, 0, 53);

        // Each scrollbar piece is loaded from a resource and hidden, and a wait for end of frame
        // follows each load. Init therefore spans at least six frames, and any caller must check
        // IsInitOver before touching the lists.
        mListScrollPic = MonoSingleton<RMS>.Inst.ResLoad("ScrollPic");
        mListScrollPic.name = "ScrollPic";
        mListScrollPic.SetActive(false);
        yield return new WaitForEndOfFrame();

        mRewardScrollPic = MonoSingleton<RMS>.Inst.ResLoad("ScrollPic");
        mRewardScrollPic.name = "RewardScrollPic";
        mRewardScrollPic.SetActive(false);
        yield return new WaitForEndOfFrame();

        mFamousScrollPic = MonoSingleton<RMS>.Inst.ResLoad("ScrollPic");
        mFamousScrollPic.name = "FamousScrollPic";
        mFamousScrollPic.SetActive(false);
        yield return new WaitForEndOfFrame();

        mListScrollBg = MonoSingleton<RMS>.Inst.ResLoad("ScrollBg");
        mListScrollBg.name = "ScrollBg";
        mListScrollBg.SetActive(false);
        yield return new WaitForEndOfFrame();

        mRewardScrollBg = MonoSingleton<RMS>.Inst.ResLoad("ScrollBg");
        mRewardScrollBg.name = "RewardScrollBg";
        mRewardScrollBg.SetActive(false);
        yield return new WaitForEndOfFrame();

        mFamousScrollBg = MonoSingleton<RMS>.Inst.ResLoad("ScrollBg");
        mFamousScrollBg.name = "FamousScrollBg";
        mFamousScrollBg.SetActive(false);
        yield return new WaitForEndOfFrame();

        // Thumbs and tracks are attached under PVPMainPanel. Each track is a 540-high bar centred
        // at (309,-50), the same 540 and -50 the Create methods use to size and place the thumb,
        // so the thumb's travel matches the track exactly.
        mUI.transform.FindChild("PVPMainPanel").AddChild(mListScrollPic);
        mUI.transform.FindChild("PVPMainPanel").AddChild(mListScrollBg);
        mListScrollBg.transform.localPosition = new Vector3(309, -50, 0f);
        mListScrollBg.transform.localScale = new Vector3(14, 540, 0);

        mUI.transform.FindChild("PVPMainPanel").AddChild(mRewardScrollPic);
        mUI.transform.FindChild("PVPMainPanel").AddChild(mRewardScrollBg);
        mRewardScrollBg.transform.localPosition = new Vector3(309, -50, 0f);
        mRewardScrollBg.transform.localScale = new Vector3(14, 540, 0);

        mUI.transform.FindChild("PVPMainPanel").AddChild(mFamousScrollPic);
        mUI.transform.FindChild("PVPMainPanel").AddChild(mFamousScrollBg);
        mFamousScrollBg.transform.localPosition = new Vector3(309, -50, 0f);
        mFamousScrollBg.transform.localScale = new Vector3(14, 540, 0);

        //組隊
        mUIActor.OnUIClick(mObjName[1][2], new OnUIButtonEvent(PvPBtn), (byte)1);
        //PK
        mUIActor.OnUIClick(mObjName[1][3], new OnUIButtonEvent(PvPBtn), (byte)2);
        //名望獎
        mUIActor.OnUIClick(mObjName[1][4], new OnUIButtonEvent(PvPBtn), (byte)3);
        //規則
        mUIActor.OnUIClick(mObjName[1][6], new OnUIButtonEvent(PvPBtn), (byte)4);
        //名望榜
        mUIActor.OnUIClick(mObjName[1][8], new OnUIButtonEvent(PvPBtn), (byte)5);

        //退出btn
        mUIActor.OnUIClick(mObjName[0][0] + "/Btn_back", new OnUIButtonEvent(PvPBackBtnClick), 1);
        //主介面到列表介面
        mUIActor.OnUIClick(mObjName[1][7] + "/But_cutover2/PVPcutover", new OnUIButtonEvent(ChangeKind), null);
        //PvP切換關卡
        mUIActor.OnUIClick(mObjName[0][1] + "/cutover", new OnUIButtonEvent(ChangeFightKind), null);

        // Set only after every object exists and every handler is registered; this unlocks Update
        // and the refresh methods.
        mIsInitOver = true;

        // Fills the challenge-count label once, now that mPvPChallengeTime exists.
        UpdatePvPTime();
    }

    /// <summary>
    /// Lets outside code poll whether the Init coroutine has finished.
    /// </summary>
    public static bool IsInitOver()
    {
        return mIsInitOver;
    }

    //只是為打Boss用 純開啟介面
    public static IEnumerator BackTopStage()
    {
        // Opens the main PvP screen only when it is not already shown and no transition is
        // running. mIsMoveOver is cleared before the music coroutine yields, so overlapping calls
        // are rejected until UIMoveIn has run. UIMoveIn is called here without a preceding
        // UIMoveOut.
        if (mStage != 1 && mIsMoveOver == true)
        {
            GGUIController.ShowMenu("PvPStageUI");
            mIsMoveOver = false;
            mStage = 1;

            // Waits for the music coroutine to finish before the screen slides in.
            yield return GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pMusicMgr.PlayMusic("PvPStage", true, 0.8f));

            UIMoveIn();

            mIsMoveOver = true;
        }
    }

    //打Boss橋結束要回pvp
    public static IEnumerator GetBackToPvP()
    {
        // Returns straight to the opponent list. mStage and mPvPIdx are set to 2 without any
        // tween; the list request is then sent, and mIsChangeKind makes the later UIMove(2) from
        // OpenPvPUI pass its guard even though mStage already equals 2.
        if (mStage != 1 && mIsMoveOver == true)
        {
            GGUIController.ShowMenu("PvPStageUI");

            mIsMoveOver = false;

            yield return GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pMusicMgr.PlayMusic("PvPStage", true, 0.8f));

            mStage = 2;
            mPvPIdx = 2;

            mPvPPanelObj.SetActive(true);
            
            // The request matches the current list kind, so a later CreatePvPList reads from the
            // array that this response fills.
            if (mPvPKind == 0)
            {
                GGameEngine.GameMgr.pSocketMgr.Send_36_3_GetPvPList();
            }
            else
            {
                GGameEngine.GameMgr.pSocketMgr.Send_36_4_GetFriendPvPList();
            }

            
            mIsOpenUI = true;
            mIsChangeKind = true;

            mIsMoveOver = true;
        }
    }

    /// <summary>
    /// 檢查是否該進入 PVP 關卡界面
    /// </summary>
    public static void CheckStage(byte iOldFuncKind, byte iNewFuncKind) 
    {
        // Slides the current screen out when the function kind changed or the main screen is not
        // the one shown. mStage is reset to 0 only on a kind change. For example, with equal kinds
        // and mStage 2, the sub-screen moves out but mStage stays 2; with different kinds it
        // becomes 0, so a later BackTopStage passes its check.
        if (iOldFuncKind != iNewFuncKind || mStage != 1) 
        {
            UIMoveOut();

            if (iOldFuncKind != iNewFuncKind)           
            { 
                mStage = 0; 
            }
        }
    }

    //關閉關卡選擇主介面

	public static void BackBtnClick(object iObject) 
    {
        // A null argument means a call from code rather than a button, so no click sound plays.
        if (iObject != null)
        {
            GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(3, false));
        }
        

		// On the main screen, back opens a confirmation box with strings 332 and 333 whose yes
		// action is GameQuit. From any sub-screen it returns to stage 1 through UIMove.
		if (mStage == 1)         
        {
            GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox(GLoadFileMgr.pStringsFile.GetTextByID(332), GLoadFileMgr.pStringsFile.GetTextByID(333), new OnUIButtonEvent(GGameEngine.GameMgr.GameQuit), null, 1, -100));			   
        }
		else     
        {   
            GGameEngine.Mono.StartCoroutine(UIMove(1));
        }
	}

    /// <summary>
    /// Plays the click sound and hands the switch to GFightStageUI.ChangeFightKind with a null
    /// argument.
    /// </summary>
    public static void ChangeFightKind(object iObject)
    {
        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1, false));
        GFightStageUI.ChangeFightKind(null);      
    }

    /// <summary>
    /// Flips mPvPKind at once and requests the other list. CreatePvPList will later read from the
    /// array matching the new kind; mIsChangeKind lets the following UIMove(2) rebuild stage 2 even
    /// though the stage number does not change.
    /// </summary>
    public static void ChangeKind(object iObject)
    {
        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1, false));

        if (mPvPKind == 0)
        {
            GGameEngine.GameMgr.pSocketMgr.Send_36_4_GetFriendPvPList();
            mIsOpenUI = true;
            mPvPKind = 1;
        }
        else
        {
            GGameEngine.GameMgr.pSocketMgr.Send_36_3_GetPvPList();
            mIsOpenUI = true;
            mPvPKind = 0;
        }

        mIsChangeKind = true;
    }

    /// <summary>
    /// iObject is unboxed as byte, so every registration for this handler must pass a byte. Values
    /// 1, 3 and 4 move to stage 2 immediately. Values 2 and 5 only send a request and set
    /// mIsOpenUI, leaving the move for OpenPvPUI once data has arrived. Any other value only
    /// changes mPvPIdx.
    /// </summary>
    public static void PvPBtn(object iObject)
    {
        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1, false));

        mPvPIdx = (byte)iObject;

        switch (mPvPIdx)
        {
            
            // Sub-screen 1 leaves this menu: UIMoveIn calls GNewMainUI.SetFuncKind(1) instead of
            // building rows.
            case 1:
                GGameEngine.Mono.StartCoroutine(UIMove(2));
                break;
            case 2:
                if (mPvPKind == 0)
                {
                    GGameEngine.GameMgr.pSocketMgr.Send_36_3_GetPvPList();
                }
                else
                {
                    GGameEngine.GameMgr.pSocketMgr.Send_36_4_GetFriendPvPList();
                }
                mIsOpenUI = true;
                break;
            case 3:
                GGameEngine.Mono.StartCoroutine(UIMove(2));
                break;
            case 4:
                GGameEngine.Mono.StartCoroutine(UIMove(2));
                break;
            case 5:
                GGameEngine.GameMgr.pSocketMgr.Send_36_13_GetFamousRank();

                mIsOpenUI = true;
                break;
        }
    }

    /// <summary>
    /// StartCoroutine runs UIMove synchronously up to its first yield, so UIMove's guard sees
    /// mIsChangeKind before the flags are cleared on the following lines; moving the clearing above
    /// the call would block in-place rebuilds.
    /// </summary>
    public static void OpenPvPUI()
    {
        GGameEngine.Mono.StartCoroutine(UIMove(2));
        mIsOpenUI = false;
        mIsChangeKind = false;
    }

    /// <summary>
    /// Back button in the title bar: from any sub-screen it returns to the main screen.
    /// </summary>
    public static void PvPBackBtnClick(object iObject)
    {
        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1, false));
        GGameEngine.Mono.StartCoroutine(UIMove(1));
    }

    /// <summary>
    /// Rebuilds renown-ranking rows from the first iNum entries of mFamousRankList. Each row is a
    /// list prefab with a pet icon for the leader pet, a label built from string 419 with name,
    /// renown and the nickname for that renown, and a rank number. Then the drag colliders are
    /// added and the scrollbar is sized.
    /// </summary>
    public static void CreateFamousRankBtn(byte iNum)
    {
        GameObject listObj = null;
        GameObject petBtn = null;
        #region 先刪除所有Btn資料
        // Must run before mFamousNum is overwritten below, because it uses the old count to
        // destroy the old rows and icons.
        for (int i = 0; i < mFamousNum; i++)
        {
            GameObject.DestroyImmediate(mFamousBtn[i]);
            GameObject.DestroyImmediate(mFamousIconObj[i]);
        }

        mFamousRankClipPanel.RemoveAllChild();
        #endregion

        mFamousNum = iNum;

        // PageCount becomes min(iNum, 4); for example, 10 entries give 4 and 3 entries give 3.
        if (mFamousNum >= mFriendPageCount)
        {
            PageCount = mFriendPageCount;
        }
            
        else
        {
            PageCount = mFamousNum;
        }
            

        mFamousBtn =     new GameObject[mFamousNum];
        mFamousIconObj = new GameObject[mFamousNum];
       
        for (int i = 0; i < mFamousNum; i++)
        {
            // Row and icon are new clones of the prefabs held by GNewMainUI; the icon becomes a
            // child of the row, placed at (-185,140,-1).
            listObj = UnityEngine.Object.Instantiate(GNewMainUI.mPvPListObj) as GameObject;
            petBtn =  UnityEngine.Object.Instantiate(GNewMainUI.mPetBtnObj) as GameObject;
            petBtn.name = "PetBtn" + (i + 1);
            listObj.AddChild(petBtn);

            petBtn.LocalPostion(new Vector3(-185, 140, -1f));
            petBtn.LocalScale(new Vector3(1, 1, 1));
            petBtn.SetActive(true);

            mFamousIconObj[i] = petBtn;
            rItemType tLeaderItem = mFamousRankList[i].mPetLeader;
            rPetType tRecord = GLoadFileMgr.pPetFile.GetRecordByID(tLeaderItem.ItemID);

            // Configures the icon from the leader item: its own local position, the item ID, the
            // level cast to byte, and the HP, ATK and REV plus values.
            mFamousIconObj[i].GetComponent<PetAttr>().SetNpcAttr(mFamousIconObj[i].transform.localPosition.x, mFamousIconObj[i].transform.localPosition.y,
                     tLeaderItem.ItemID, (byte)tLeaderItem.ItemLV,
                     tLeaderItem.HP_PlusValue, tLeaderItem.ATK_PlusValue, tLeaderItem.REV_PlusValue);

            listObj.name = "FamousListBtn" + (i + 1);
            mFamousRankClipPanel.AddChild(listObj);
            mFamousBtn[i] = listObj;
            // Row i sits at y 13 + i * -137, so row 3 is at -398; UIMoveIn and Update slide rows
            // back to exactly this y.
            mFamousBtn[i].transform.localPosition = new Vector3(0, 13 + i * mPvPSpacingY, 0);
            mFamousBtn[i].transform.localScale = new Vector3(1, 1, 1);
            string tName = string.Empty;
            tName = GLoadFileMgr.pPvpBonusFile.GetNickByRenown(mFamousRankList[i].mPlayerRenown);
            mFamousBtn[i].transform.FindChild("word_Prize").GetComponent<UILabel>().text = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(419), mFamousRankList[i].mPlayerName, mFamousRankList[i].mPlayerRenown, tName);
            mFamousBtn[i].transform.FindChild("word_Prize").gameObject.transform.localPosition = new Vector3(-119.1524f, 140f, -5);
            mFamousBtn[i].transform.FindChild("wrod_191").GetComponent<UILabel>().text = mFamousRankList[i].mPlayerRank.ToString();
           
            // mPlayerTopTen 0 hides the action button. Value 3 swaps the normal rank label for the
            // TOP_Rank display and the background sprite. Any other value keeps the prefab layout.
            if (mFamousRankList[i].mPlayerTopTen == 0)
            {
                //PK按鈕無
                mFamousBtn[i].transform.FindChild("Button_Ongoing").gameObject.SetActive(false);
            }
            else if (mFamousRankList[i].mPlayerTopTen == 3)
            {
                mFamousBtn[i].transform.FindChild("Button_Ongoing").gameObject.SetActive(false);
                mFamousBtn[i].transform.FindChild("wrod_191").gameObject.SetActive(false);
                mFamousBtn[i].transform.FindChild("wrod_topname").gameObject.SetActive(false);
                mFamousBtn[i].transform.FindChild("TOP_Rank").gameObject.SetActive(true);
                mFamousBtn[i].transform.FindChild("TOP_Rank/wrod_205").GetComponent<UILabel>().text = mFamousRankList[i].mPlayerRank.ToString();
                mFamousBtn[i].transform.FindChild("SlicedSprite (Share_bk_01a)").GetComponent<UISlicedSprite>().spriteName = "Share_bk_02a";
                
            }
        }
        // Each row gets a 592 by 135 trigger collider centred at y 141, which matches the row's
        // drawn area. UIDragPanelContents forwards drags on it to the ranking panel; when the list
        // fits on one page this forwarding is disabled, so the list cannot be dragged.
        for (int i = 0; i < mFamousNum; i++)
        {
            mFamousBtn[i].AddComponent<BoxCollider>();
            mFamousBtn[i].GetComponent<BoxCollider>().isTrigger = true;
            mFamousBtn[i].GetComponent<BoxCollider>().center = new Vector3(0, 141, -2.5f);
            mFamousBtn[i].GetComponent<BoxCollider>().size = new Vector3(592, 135, 0);
            mFamousBtn[i].AddComponent<UIDragPanelContents>();
            mFamousBtn[i].GetComponent<UIDragPanelContents>().draggablePanel = mFamousRankDragPanel;

            if (mFamousNum <= mFriendPageCount)
            {
                mFamousBtn[i].GetComponent<UIDragPanelContents>().enabled = false;
            }
            mFamousBtn[i].SetActive(true);
        }

        // Since PageCount is 4 here whenever the count exceeds it, this runs only for five or more
        // rows. With 10 rows: thumb height per row 54, thumb height 216, mScrollPosY = -50 +
        // (540-216)/2 = 112, so the thumb's top (112+108 = 220) meets the track's top (-50+270 =
        // 220).
        if (mFamousNum > PageCount)
        {
            mScaleY = 540f / mFamousNum;

            if (mFamousScrollPic != null)
            {
                mFamousScrollPic.transform.localScale = new Vector3(12, mScaleY * PageCount, 0);
            }

            mScrollPosY = -50 + (540 - mScaleY * PageCount) / 2;

            if (mFamousScrollPic != null)
            {
                mFamousScrollPic.transform.localPosition = new Vector3(309, mScrollPosY, 0);
                mFamousScrollPic.SetActive(true);
            }

            if (mFamousScrollBg != null)
            {
                mFamousScrollBg.SetActive(true);
            }
        }
        else
        {
            // Short lists hide both scrollbar pieces.
            if (mFamousScrollPic != null)
            {
                mFamousScrollPic.SetActive(false);
            }

            if (mFamousScrollBg != null)
            {
                mFamousScrollBg.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Rebuilds the reward-shop rows. Row i shows shop record i+1: string 396 with its cost, then
    /// the prize name, "X" and the item count, plus the prize icon. The action label gets string
    /// 198 or 199 depending on whether the player's Integration covers the cost, and the action
    /// button is registered with ReceivePvPShop.
    /// </summary>
    public static void CreatePvPFamousBtn(byte iNum)
    {
        GameObject listObj = null;
        #region 先刪除所有Btn資料
        // Uses the previous mPvPRewardNum to destroy the old rows and their sprite components
        // before the count and arrays are replaced.
        for (int i = 0; i < mPvPRewardNum; i++)
        {
            GameObject.DestroyImmediate(mPvPRewardBtnObj[i]);
            GameObject.DestroyImmediate(mPvPRewardSprite[i]);
        }

        mPvPClipPanel.RemoveAllChild();
        #endregion

        mPvPRewardNum = iNum;

        // PageCount becomes min(iNum, 4), the same rule as for the other lists.
        if (mPvPRewardNum >= mFriendPageCount)
        {
            PageCount = mFriendPageCount;
        }
            
        else
        {
            PageCount = mPvPRewardNum;
        }
            

        mPvPRewardBtnObj =    new GameObject[mPvPRewardNum];
        mPvPRewardSprite = new UISprite[mPvPRewardNum];

        for (int i = 0; i < mPvPRewardNum; i++)
        {
            listObj = UnityEngine.Object.Instantiate(GNewMainUI.mRewardObj) as GameObject;

            listObj.name = "RewardBtn" + (i + 1);
            mPvPClipPanel.AddChild(listObj);
            mPvPRewardBtnObj[i] = listObj;
            mPvPRewardBtnObj[i].transform.localPosition = new Vector3(0, 13 + i * mPvPSpacingY, 0);
            mPvPRewardBtnObj[i].transform.localScale = new Vector3(1, 1, 1);

            // The label is assigned, then appended to: the cost text, followed by the prize name,
            // "X" and the item count from the same shop record.
            mPvPRewardBtnObj[i].transform.FindChild("word_Prize").GetComponent<UILabel>().text = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(396), GLoadFileMgr.pPvPShop.GetRecordByID(i + 1).IntegrationCost);
            mPvPRewardBtnObj[i].transform.FindChild("word_Prize").GetComponent<UILabel>().text += GLoadFileMgr.pPvPShop.GetRecordByID(i + 1).PrizeName + "X" + GLoadFileMgr.pPvPShop.GetRecordByID(i + 1).ItemNums;
            mPvPRewardBtnObj[i].transform.FindChild("word_Prize").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();

            mPvPRewardBtnObj[i].transform.FindChild("Button_Ongoing/word_Ongoing").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
            mPvPRewardSprite[i] = mPvPRewardBtnObj[i].transform.FindChild("Sprite (shop_bigcoin_06a)").GetComponent<UISprite>();
            // Icon chosen by PrizeKind - 1, so PrizeKind 1 takes the first name in mItemPicName.
            mPvPRewardSprite[i].spriteName = mItemPicName[GLoadFileMgr.pPvPShop.GetRecordByID(i + 1).PrizeKind - 1];

            // Same comparison and texts as CheckPvPShop, which refreshes these labels later
            // without rebuilding the rows.
            if (GGameEngine.GameMgr.mBaseType.Integration >= GLoadFileMgr.pPvPShop.GetRecordByID(i + 1).IntegrationCost)
            {
                //兌換按鈕有字
                mPvPRewardBtnObj[i].transform.FindChild("Button_Ongoing/word_Ongoing").GetComponent<UILabel>().text = "[ff4335]" + GLoadFileMgr.pStringsFile.GetTextByID(198) + "[-]";
            }
            else
            {
                //兌換按鈕沒字
                mPvPRewardBtnObj[i].transform.FindChild("Button_Ongoing/word_Ongoing").GetComponent<UILabel>().text = "[fff799]" + GLoadFileMgr.pStringsFile.GetTextByID(199) + "[-]";
            }
        }



        for (int i = 0; i < mPvPRewardNum; i++)
        {
            mPvPRewardBtnObj[i].AddComponent<BoxCollider>();
            mPvPRewardBtnObj[i].GetComponent<BoxCollider>().isTrigger = true;
            mPvPRewardBtnObj[i].GetComponent<BoxCollider>().center = new Vector3(0, 141, -2.5f);
            mPvPRewardBtnObj[i].GetComponent<BoxCollider>().size = new Vector3(592, 135, 0);
            mPvPRewardBtnObj[i].AddComponent<UIDragPanelContents>();
            mPvPRewardBtnObj[i].GetComponent<UIDragPanelContents>().draggablePanel = mPvPDragPanel;

            if (mPvPRewardNum <= mFriendPageCount)
            {
                mPvPRewardBtnObj[i].GetComponent<UIDragPanelContents>().enabled = false;
            }
            mPvPRewardBtnObj[i].SetActive(true);

            // The path relies on the panel name "ClipPanel" and the row name "RewardBtnN". The
            // 0-based index i is passed as a byte, and ReceivePvPShop adds 1 to get the record ID
            // again.
            mUIActor.OnUIClick("PVPMainPanel/ClipPanel/RewardBtn" + (i + 1) + "/Button_Ongoing", new OnUIButtonEvent(ReceivePvPShop), (byte)i);
        }

        // Scrollbar sizing as in CreateFamousRankBtn; for example, 6 rewards give 90 per row, a
        // thumb height of 360 and a start y of -50 + 90 = 40.
        if (mPvPRewardNum > PageCount)
        {
            mScaleY = 540f / mPvPRewardNum;

            if (mRewardScrollPic != null)
            {
                mRewardScrollPic.transform.localScale = new Vector3(12, mScaleY * PageCount, 0);
            }

            mScrollPosY = -50 + (540 - mScaleY * PageCount) / 2;

            if (mRewardScrollPic != null)
            {
                mRewardScrollPic.transform.localPosition = new Vector3(309, mScrollPosY, 0);
                mRewardScrollPic.SetActive(true);
            }

            
            if (mRewardScrollBg != null)
            {
                mRewardScrollBg.SetActive(true);
            }
        }
        else
        {
            if (mRewardScrollPic != null)
            {
                mRewardScrollPic.SetActive(false);
            }

            if (mRewardScrollBg != null)
            {
                mRewardScrollBg.SetActive(false);
            }
        }
    }

    //生成battleList
    public static void CreatePvPList(byte iNum)
    {

        // Rebuilds opponent rows from the list chosen by mPvPKind. It also rebuilds mPvPDataList,
        // which holds only the rows that can be challenged, in row order.
        GameObject listObj = null;
        GameObject petBtn = null;
        // Next free slot in mPvPDataList; it advances only for rows whose mPlayerTopTen is 1.
        byte tNumber = 0;

        #region 先刪除所有Btn資料
        // Old rows are destroyed using the old mPvPListNum, and their data entries are zeroed
        // before the arrays are replaced below.
        for (int i = 0; i < mPvPListNum; i++)
        {
            GameObject.DestroyImmediate(mPvPBtnObj[i]);
            GameObject.DestroyImmediate(mPvPListIconObj[i]);
            mPvPDataList[i].PvPManID = 0;
            mPvPDataList[i].PvPRankID = 0;
        }

        mPvPListClipPanel.RemoveAllChild();
        #endregion

        mPvPListNum = iNum;
        // Copies the first iNum entries of the current kind's data array into a local array used
        // for the rest of the build.
        rPvPList[] tPvPList = new rPvPList[mPvPListNum];
        
        if (mPvPKind == 0)
        {
            for (int i = 0; i < mPvPListNum; i++)
            {
                tPvPList[i] = mPvPListData[i];
            }
        }else{
            for (int i = 0; i < mPvPListNum; i++)
            {
                tPvPList[i] = mFriendDate[i];
            }
        }

        // PageCount = min(iNum, 4), which Update then uses as the clamp for this list.
        if (mPvPListNum >= mFriendPageCount)
        {
            PageCount = mFriendPageCount;
        }
            
        else
        {
            PageCount = mPvPListNum;
        }
            

        mPvPBtnObj =    new GameObject[mPvPListNum];
        mPvPListIconObj = new GameObject[mPvPListNum];

        // Sized to every row, but only the first tNumber entries receive IDs; the rest stay
        // zeroed.
        mPvPDataList = new rPvPDataList[mPvPListNum];
       
        for (int i = 0; i < mPvPListNum; i++)
        {
            listObj = UnityEngine.Object.Instantiate(GNewMainUI.mPvPListObj) as GameObject;
            petBtn = UnityEngine.Object.Instantiate(GNewMainUI.mPetBtnObj) as GameObject;
            petBtn.name = "PetBtn" + (i + 1);
            listObj.AddChild(petBtn);

            petBtn.LocalPostion(new Vector3(-185, 140, -1f));
            petBtn.LocalScale(new Vector3(1, 1, 1));
            petBtn.SetActive(true);

            mPvPListIconObj[i] = petBtn;
            rItemType tLeaderItem = tPvPList[i].mPetLeader;
            rPetType tRecord = GLoadFileMgr.pPetFile.GetRecordByID(tLeaderItem.ItemID);

            mPvPListIconObj[i].GetComponent<PetAttr>().SetNpcAttr(mPvPListIconObj[i].transform.localPosition.x, mPvPListIconObj[i].transform.localPosition.y,
                     tLeaderItem.ItemID, (byte)tLeaderItem.ItemLV,
                     tLeaderItem.HP_PlusValue, tLeaderItem.ATK_PlusValue, tLeaderItem.REV_PlusValue);    

            listObj.name = "PvPListBtn" + (i + 1);
            mPvPListClipPanel.AddChild(listObj);
            mPvPBtnObj[i] = listObj;
            mPvPBtnObj[i].transform.localPosition = new Vector3(0, 13 + i * mPvPSpacingY, 0);
            mPvPBtnObj[i].transform.localScale = new Vector3(1, 1, 1);

            // Default label: string 369 with name, level and fighting value.
            mPvPBtnObj[i].transform.FindChild("word_Prize").GetComponent<UILabel>().text = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(369), tPvPList[i].mPlayerName, tPvPList[i].mPlayerLevel, tPvPList[i].mPlayerFighting);
            mPvPBtnObj[i].transform.FindChild("word_Prize").gameObject.transform.localPosition = new Vector3(-119.1524f, 140f, -5);
            mPvPBtnObj[i].transform.FindChild("wrod_191").GetComponent<UILabel>().text = tPvPList[i].mPlayerRank.ToString();

            // mPlayerTopTen 0 hides the button. Value 3 uses the top-rank layout and string 370,
            // which also shows the player's current PvpChallengeTime; UpdatePvPTimeInFight
            // rewrites those labels. Value 1 wires the button to CheckPvP. For example, flags
            // [1,0,1] give row 0 index 0 and row 2 index 1.
            if (tPvPList[i].mPlayerTopTen == 0)
            {
                //PK按鈕無
                mPvPBtnObj[i].transform.FindChild("Button_Ongoing").gameObject.SetActive(false);
            }else if (tPvPList[i].mPlayerTopTen == 3)
            {
                mPvPBtnObj[i].transform.FindChild("Button_Ongoing").gameObject.SetActive(false);
                mPvPBtnObj[i].transform.FindChild("wrod_191").gameObject.SetActive(false);
                mPvPBtnObj[i].transform.FindChild("wrod_topname").gameObject.SetActive(false);
                mPvPBtnObj[i].transform.FindChild("TOP_Rank").gameObject.SetActive(true);
                mPvPBtnObj[i].transform.FindChild("TOP_Rank/wrod_205").GetComponent<UILabel>().text = tPvPList[i].mPlayerRank.ToString();
                mPvPBtnObj[i].transform.FindChild("word_Prize").GetComponent<UILabel>().text = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(370), tPvPList[i].mPlayerName, tPvPList[i].mPlayerLevel, tPvPList[i].mPlayerFighting, GGameEngine.GameMgr.mBaseType.PvpChallengeTime);
                mPvPBtnObj[i].transform.FindChild("SlicedSprite (Share_bk_01a)").GetComponent<UISlicedSprite>().spriteName = "Share_bk_02a";
            }
            else if (tPvPList[i].mPlayerTopTen == 1)
            {
                //有PK按鈕
                mUIActor.OnUIClick("PVPMainPanel/ClipPanel2/" + listObj.name + "/Button_Ongoing", new OnUIButtonEvent(CheckPvP), tNumber);
                // The fight target is stored under the compact index that was just registered on
                // the button.
                mPvPDataList[tNumber].PvPManID = tPvPList[i].mPlayerID;
                mPvPDataList[tNumber].PvPRankID = tPvPList[i].mPlayerRank;
                tNumber++;
            }
        }

        // Same collider and drag setup as the other lists, tied to the opponent panel's draggable.
        for (int i = 0; i < mPvPListNum; i++)
        {
            mPvPBtnObj[i].AddComponent<BoxCollider>();
            mPvPBtnObj[i].GetComponent<BoxCollider>().isTrigger = true;
            mPvPBtnObj[i].GetComponent<BoxCollider>().center = new Vector3(0, 141, -2.5f);
            mPvPBtnObj[i].GetComponent<BoxCollider>().size = new Vector3(592, 135, 0);
            mPvPBtnObj[i].AddComponent<UIDragPanelContents>();
            mPvPBtnObj[i].GetComponent<UIDragPanelContents>().draggablePanel = mPvPListDragPanel;

            if (mPvPListNum <= mFriendPageCount)
            {
                mPvPBtnObj[i].GetComponent<UIDragPanelContents>().enabled = false;
            }
            mPvPBtnObj[i].SetActive(true);
        }

        // Scrollbar sizing identical to the ranking list, using the list thumb and track.
        if (mPvPListNum > PageCount)
        {
            mScaleY = 540f / mPvPListNum;

            if (mListScrollPic != null)
            {
                mListScrollPic.transform.localScale = new Vector3(12, mScaleY * PageCount, 0);
            }

            mScrollPosY = -50 + (540 - mScaleY * PageCount) / 2;

            if (mListScrollPic != null)
            {
                mListScrollPic.transform.localPosition = new Vector3(309, mScrollPosY, 0);
                mListScrollPic.SetActive(true);
            }

            if (mListScrollBg != null)
            {
                mListScrollBg.SetActive(true);
            }
        }
        else
        {
            if (mListScrollPic != null)
            {
                mListScrollPic.SetActive(false);
            }

            if (mListScrollBg != null)
            {
                mListScrollBg.SetActive(false);
            }
        }
    }

    /// <summary>
    /// iObject is the compact index registered by CreatePvPList. With no challenges left, the
    /// player is offered item 20009 (string 391) if any is held, otherwise a purchase priced from
    /// mRePvPTime (string 379). With challenges left, a fight confirmation shows the target's rank
    /// (string 380).
    /// </summary>
    public static void CheckPvP(object iObject) 
    {
        // Stored before the checks, so YesFight and YesBuyPvP's confirmation flow both see the row
        // last clicked.
        mPvPFightRankID = (byte)iObject;

        if (mPvPFightRankID < 0 || mPvPFightRankID > mPvPListNum)
        {
            return;
        }

        if (GGameEngine.GameMgr.mBaseType.PvpChallengeTime <= 0) 
        {
            if (mPvPItemNum > 0) 
            {
                GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox(String.Empty, GLoadFileMgr.pStringsFile.GetTextByID(391), new OnUIButtonEvent(YesUsePvPItem), null, 1, -100));
            }
            else 
            {
                // Stays 0 when no DynaFlag has EvntID 10, so the price shown is the first entry,
                // 3.
                ushort tIdx = 0;
                for (int i = 0; i < GGameEngine.GameMgr.mBaseType.DynaFlag.Length; i++)
                {
                    if (GGameEngine.GameMgr.mBaseType.DynaFlag[i].EvntID == 10)
                    {
                        tIdx = GGameEngine.GameMgr.mBaseType.DynaFlag[i].EvntStatus;
                        break;
                    }
                }
                // Status mapping shared with YesBuyPvP: 5 to 10 use entry 4, 11 and up use entry
                // 5, below 5 index directly. For example, status 7 shows 30. Both methods must
                // keep the same mapping.
                if (tIdx >= 5 && tIdx < 11)
                {
                    GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox(String.Empty, String.Format(GLoadFileMgr.pStringsFile.GetTextByID(379), mRePvPTime[4]), new OnUIButtonEvent(YesBuyPvP), null, 1, -100));
                }
                else if (tIdx >= 11)
                {
                    GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox(String.Empty, String.Format(GLoadFileMgr.pStringsFile.GetTextByID(379), mRePvPTime[5]), new OnUIButtonEvent(YesBuyPvP), null, 1, -100));
                }
                else
                {
                    GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox(String.Empty, String.Format(GLoadFileMgr.pStringsFile.GetTextByID(379), mRePvPTime[tIdx]), new OnUIButtonEvent(YesBuyPvP), null, 1, -100));
                }
            }
        }
        else
        {
            // The confirmation shows the stored rank of the chosen target, not its row position.
            GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox(String.Empty, String.Format(GLoadFileMgr.pStringsFile.GetTextByID(380), mPvPDataList[mPvPFightRankID].PvPRankID), new OnUIButtonEvent(YesFight), null, 1, -100));
        }
    }

    /// <summary>
    /// Runs on confirmation. The normal kind sends both the target's ID and rank; the friend kind
    /// sends only the ID. mPvPKind is read now, at confirm time.
    /// </summary>
    public static void YesFight(object iObject)
    {
        if (mPvPFightRankID < 0 || mPvPFightRankID > mPvPListNum)
        {
            return;
        }

        if (mPvPKind == 0)
        {
            GGameEngine.GameMgr.pSocketMgr.Send_36_1_StartPVP(mPvPDataList[mPvPFightRankID].PvPManID, mPvPDataList[mPvPFightRankID].PvPRankID);
        }
        else
        {
            GGameEngine.GameMgr.pSocketMgr.Send_36_5_StartPVPFriend(mPvPDataList[mPvPFightRankID].PvPManID);
        }
        
    }

    /// <summary>
    /// Gold is the sum of the Real and Fake parts. The price comes from the same event-10 mapping
    /// as CheckPvP; if gold is short, the open box is closed and a string 90 box leading to
    /// GotoBuyStoneForPvP is shown. Otherwise the buy request is sent with the PvP interface kind
    /// and zeros only; the price itself is not sent.
    /// </summary>
    private static void YesBuyPvP(object iObject)
    {
        uint iGoldMoney = GGameEngine.GameMgr.mBaseType.GoldMoney.Real + GGameEngine.GameMgr.mBaseType.GoldMoney.Fake;
        ushort tIdx = 0;
        uint tPvPPrice = 0;
        for (int i = 0; i < GGameEngine.GameMgr.mBaseType.DynaFlag.Length; i++)
        {
            if (GGameEngine.GameMgr.mBaseType.DynaFlag[i].EvntID == 10)
            {
                tIdx = GGameEngine.GameMgr.mBaseType.DynaFlag[i].EvntStatus;
                break;
            }
        }

        if (tIdx >= 5 && tIdx < 11)
        {
            tPvPPrice = mRePvPTime[4];
        }
        else if (tIdx >= 11)
        {
            tPvPPrice = mRePvPTime[5];
        }
        else
        {
            tPvPPrice = mRePvPTime[tIdx];
        }

        if (iGoldMoney < tPvPPrice)
        {
            GMessageBoxUI.CloseMessageBox(null);
            GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox(string.Empty, GLoadFileMgr.pStringsFile.GetTextByID(90), new OnUIButtonEvent(GNewMainUI.GotoBuyStoneForPvP), null, 1, -100));
            return;
        }

        GGameEngine.GameMgr.pSocketMgr.Send_34_9_SendInterFaceBuy((byte)koInterface.Interface_PvP, (byte)0, 0 , 0 , 0 , 0, 0, 0, 0);
    }

    /// <summary>
    /// Uses the first bag slot holding item 20009 with a quantity above 0 and sends its 1-based
    /// slot number i+1; if no slot matches, nothing is sent.
    /// </summary>
    private static void YesUsePvPItem(object iObject)
    {
        for (int i = 0; i < GGameEngine.GameMgr.mBaseType.ExtraItemBag.Length; i++)
        {
            if (GGameEngine.GameMgr.mBaseType.ExtraItemBag[i].ItemID == 20009 && GGameEngine.GameMgr.mBaseType.ExtraItemBag[i].Quant > 0)
            {
                GGameEngine.GameMgr.pSocketMgr.Send_34_16_UseItem((ushort)(i + 1), 5, 0, 0, 0, 0, 0, 0);
                break;
            }
        }
    }

    /// <summary>
    /// Receives the 0-based row index. Indexes above the shop's record count are dropped; the rest
    /// are sent as record ID index+1, matching the record each row was built from.
    /// </summary>
    public static void ReceivePvPShop(object iObject)
    {
        byte tPvPShopID = (byte)iObject;

        if (tPvPShopID > GLoadFileMgr.pPvPShop.GetRecordAmount())
        {
            return;
        }

        GGameEngine.GameMgr.pSocketMgr.Send_36_11_GetPvPShop((ushort)(tPvPShopID + 1));
    }

    /// <summary>
    /// Refreshes only the action labels of the rows already built, using the same
    /// Integration-against-cost rule as CreatePvPFamousBtn. It does nothing before Init finishes,
    /// and with no rows built the loop is empty.
    /// </summary>
    public static void CheckPvPShop() 
    {
        if (mIsInitOver == false)
        {
            return;
        }

        for (int i = 0; i < mPvPRewardNum; i++)
        {
            if (GGameEngine.GameMgr.mBaseType.Integration >= GLoadFileMgr.pPvPShop.GetRecordByID(i + 1).IntegrationCost)
            {
                //兌換按鈕有字
                mPvPRewardBtnObj[i].transform.FindChild("Button_Ongoing/word_Ongoing").GetComponent<UILabel>().text = "[ff4335]" + GLoadFileMgr.pStringsFile.GetTextByID(198) + "[-]";
            }
            else
            {
                //兌換按鈕沒字
                mPvPRewardBtnObj[i].transform.FindChild("Button_Ongoing/word_Ongoing").GetComponent<UILabel>().text = "[fff799]" + GLoadFileMgr.pStringsFile.GetTextByID(199) + "[-]";
            }
        }
    }

    /// <summary>
    /// Recounts item 20009 over all bag slots; for example, slots holding 3 and 2 give "(+5)". The
    /// label is string 397 with PvpChallengeTime followed by that suffix. While the opponent list
    /// is the current sub-screen, its top-rank labels are refreshed too.
    /// </summary>
    public static void UpdatePvPTime()
    {
        if (mIsInitOver == false)
        {
            return;
        }

        mPvPItemNum = 0;
        for (int i = 0; i < GGameEngine.GameMgr.mBaseType.ExtraItemBag.Length; i++)
        {
            if (GGameEngine.GameMgr.mBaseType.ExtraItemBag[i].ItemID == 20009 && GGameEngine.GameMgr.mBaseType.ExtraItemBag[i].Quant > 0)
            {
                mPvPItemNum += GGameEngine.GameMgr.mBaseType.ExtraItemBag[i].Quant;
            }
        }
        mPvPChallengeTime.text = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(397), GGameEngine.GameMgr.mBaseType.PvpChallengeTime);
        mPvPChallengeTime.text += "(+" + mPvPItemNum + ")";

        if (mPvPIdx == 2)
        {
            UpdatePvPTimeInFight();
        }
    }

    /// <summary>
    /// Rewrites the string 370 label of every top-rank row with the current PvpChallengeTime. It
    /// reads mPvPListNum entries from the current kind's array, so that array must still hold at
    /// least the rows that were built.
    /// </summary>
    public static void UpdatePvPTimeInFight()
    {

        if (mIsInitOver == false)
        {
            return;
        }

        // A local copy of the current kind's entries, matching the build in CreatePvPList, so row
        // i lines up with data entry i.
        rPvPList[] tPvPList = new rPvPList[mPvPListNum];

        if (mPvPKind == 0)
        {
            for (int i = 0; i < mPvPListNum; i++)
            {
                tPvPList[i] = mPvPListData[i];
            }
        }
        else
        {
            for (int i = 0; i < mPvPListNum; i++)
            {
                tPvPList[i] = mFriendDate[i];
            }
        }

        for (int i = 0; i < mPvPListNum; i++)
        {
            if (tPvPList[i].mPlayerTopTen == 3)
            {
                mPvPBtnObj[i].transform.FindChild("word_Prize").GetComponent<UILabel>().text = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(370), tPvPList[i].mPlayerName, tPvPList[i].mPlayerLevel, tPvPList[i].mPlayerFighting, GGameEngine.GameMgr.mBaseType.PvpChallengeTime);
            }
        }

        tPvPList = null;
    }

    /// <summary>
    /// Moves to the given stage: slide out, wait, switch mStage, slide in. It runs when the target
    /// differs and no move is in progress, or whenever mIsChangeKind is set; that flag bypasses
    /// both conditions.
    /// </summary>
    public static IEnumerator UIMove(byte iNewStage)
    {
        if ((mStage != iNewStage && mIsMoveOver) || mIsChangeKind == true)
        {
            mIsMoveOver = false;

            UIMoveOut();
            // The outgoing tweens take 0.2 s, and staggered rows take 0.1 + n * 0.02 s; with five
            // active rows the last finishes at 0.18 s, inside this 0.3 s wait.
            yield return new WaitForSeconds(0.3f);
            
            mStage = iNewStage;
            
            UIMoveIn();

            mIsMoveOver = true;
        }
    }

    public static void UIMoveOut()
    {
        // Stagger counter that advances only for rows that are active, so delays follow the
        // visible order rather than the row index.
        byte ii = 0;
        switch (mStage)
        {
            //主介面移出
            case 1:
                // Main screen out: panel to the right, title to the left, cutover button to x
                // 1060.6.
                TweenPosition.Begin(mPvPObj, 0.2f, new Vector3(1000, -10.5873f , 0));
                TweenPosition.Begin(mTitleObj, 0.2f, new Vector3(-1000, -10.5873f, 0));
                TweenPosition.Begin(mCutoverBtnObj, 0.2f, new Vector3(1060.6049f, -8.20864f, 0));
                break;
            case 2:
            case 3:

                // Stages 2 and 3 share this path; what leaves depends on mPvPIdx. Sub-screen 1
                // only logs, because its screen belongs elsewhere.
                switch (mPvPIdx)
                {
                    case 1:
                        
                        Debug.Log("組隊時，跳介面");
                        break;
                    case 2:
                        TweenPosition.Begin(mTitleObj, 0.2f, new Vector3(-1000, -10.5873f, 0));
                        TweenPosition.Begin(mPvPKindObj, 0.2f, new Vector3(1000, -9f, 0));
                        for (int t = 0; t < mPvPListNum; t++)
                        {
                            if (mPvPBtnObj[t].activeSelf)
                            {
                                // For example, if only rows 4 to 7 are active, they get durations
                                // 0.10, 0.12, 0.14 and 0.16 and slide to x 1000 at their own row
                                // y.
                                TweenPosition.Begin(mPvPBtnObj[t], 0.1f + ii * 0.02f, new Vector3(1000, 13 + t * mPvPSpacingY, 0));
                                ii++;
                            }
                        }
                        break;
                    case 3:
                        TweenPosition.Begin(mTitleObj, 0.2f, new Vector3(-1000, -10.5873f, 0));

                        for (int t = 0; t < mPvPRewardNum; t++)
                        {
                            if (mPvPRewardBtnObj[t].activeSelf)
                            {
                                TweenPosition.Begin(mPvPRewardBtnObj[t], 0.1f + ii * 0.02f, new Vector3(1000, 13 + t * mPvPSpacingY, 0));
                                ii++;
                            }
                        }
                        break;
                    case 4:
                        TweenPosition.Begin(mPvPInformation, 0.2f, new Vector3(1000, 0f, 0));
                        TweenPosition.Begin(mTitleObj, 0.2f, new Vector3(-1000, -10.5873f, 0));
                        break;
                    case 5:
                        TweenPosition.Begin(mTitleObj, 0.2f, new Vector3(-1000, -10.5873f, 0));

                        for (int t = 0; t < mFamousNum; t++)
                        {
                            if (mFamousBtn[t].activeSelf)
                            {
                                TweenPosition.Begin(mFamousBtn[t], 0.1f + ii * 0.02f, new Vector3(1000, 13 + t * mPvPSpacingY, 0));
                                ii++;
                            }
                        }
                        break;
                }
                break;
        }

        // Every scrollbar piece is hidden on any slide-out, whichever list was showing; the Create
        // methods show them again as needed.
        if (mListScrollPic != null)
        {
            mListScrollPic.SetActive(false);
        }

        if (mListScrollBg != null)
        {
            mListScrollBg.SetActive(false);
        }

        if (mRewardScrollPic != null)
        {
            mRewardScrollPic.SetActive(false);
        }

        if (mRewardScrollBg != null)
        {
            mRewardScrollBg.SetActive(false);
        }
        if (mFamousScrollPic != null)
        {
            mFamousScrollPic.SetActive(false);
        }

        if (mFamousScrollBg != null)
        {
            mFamousScrollBg.SetActive(false);
        }
    }

    public static void UIMoveIn()
    {
        // The cutover button is hidden on every entry; only stage 1 shows it again and tweens it
        // in.
        if (mCutoverBtnObj.activeSelf == true)
        {
            mCutoverBtnObj.SetActive(false);
        }
        string tStringName;
        switch (mStage)
        {
            
            //主介面移入
            case 1:
                // Main screen in: all sub-panels and the kind toggle are hidden, then title,
                // cutover button and main panel slide to x 0, and the labels are filled from the
                // player's base data.
                mPvPInformation.SetActive(false);
                mPvPClipPanel.gameObject.SetActive(false);
                mPvPListClipPanel.gameObject.SetActive(false);
                mPvPKindObj.SetActive(false);
                mFamousRankClipPanel.gameObject.SetActive(false);
                mPvPPanelObj.SetActive(true);
                mPvPObj.SetActive(true);

                Debug.Log("PK主介面進入");

                mTitleObj.SetActive(true);
                mTitle.LocalPostion(new Vector3(-280, 262.5f, -5));
                mTitle.text = "PVP";
                mTitleBackBtnObj.SetActive(false);
                TweenPosition.Begin(mTitleObj, 0.2f, new Vector3(0, -10.5873f, 0));

                // Copies the sprite from GFightStageUI so the button matches the fight menu's
                // current state.
                mCutoverPic.spriteName = GFightStageUI.mCutoverPic.spriteName;
                mCutoverBtnObj.SetActive(true);
                TweenPosition.Begin(mCutoverBtnObj, 0.2f, new Vector3(0f, -9f, 0));
                TweenPosition.Begin(mPvPObj, 0.2f, new Vector3(0, -10.5873f, 0));

                mPvPTitle1.text = GLoadFileMgr.pPvpBonusFile.GetNickByRenown(GGameEngine.GameMgr.mBaseType.Renown);
                mPvPRank1.text = mPlayerRank.ToString();
                mPvPScore1.text = GGameEngine.GameMgr.mBaseType.Integration.ToString();
                mPvPRenown1.text = GGameEngine.GameMgr.mBaseType.Renown.ToString();
                mPvPPkList.text = string.Empty;
                mPvPChallengeTime.text = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(397), GGameEngine.GameMgr.mBaseType.PvpChallengeTime);
                mPvPChallengeTime.text += "(+" + mPvPItemNum + ")";

                // Each history entry adds one line. Win 0 and 1 start with string 377 and the
                // opponent's name in yellow markup, then strings 69 and 70. Win 2 and 3 start with
                // the name, then string 378 and strings 70 and 69. Any other Win value adds
                // nothing.
                tStringName = string.Empty;
                if (mPvPHisData != null)
                {
                    for (int t = 0; t < mPvPHisData.Length; t++)
                    {
                        if (mPvPHisData[t].Win == 0)
                        { 
                            tStringName = GLoadFileMgr.pStringsFile.GetTextByID(377) + "[fff799]" + (string)mPvPHisData[t].OpponentName + "[-]" +  GLoadFileMgr.pStringsFile.GetTextByID(69) + "\n"; 
                        }
                        if (mPvPHisData[t].Win == 1)
                        {
                            tStringName = GLoadFileMgr.pStringsFile.GetTextByID(377) + "[fff799]" + (string)mPvPHisData[t].OpponentName + "[-]" + GLoadFileMgr.pStringsFile.GetTextByID(70) + "\n";
                        }
                        if(mPvPHisData[t].Win == 2){
                            tStringName = "[fff799]" + (string)mPvPHisData[t].OpponentName + "[-]" + GLoadFileMgr.pStringsFile.GetTextByID(378) + GLoadFileMgr.pStringsFile.GetTextByID(70) + "\n";
                        }
                        if (mPvPHisData[t].Win == 3)
                        {
                            tStringName = "[fff799]" + (string)mPvPHisData[t].OpponentName + "[-]" + GLoadFileMgr.pStringsFile.GetTextByID(378) + GLoadFileMgr.pStringsFile.GetTextByID(69) + "\n";
                        }
                        mPvPPkList.text += tStringName;
                        tStringName = string.Empty;
                    }
                }else{
                    tStringName = GLoadFileMgr.pStringsFile.GetTextByID(389);
                }
                
                break;

            case 2:
                // Any sub-screen first hides the main panel and every list panel, shows the
                // title's back button, and shifts the title to x -170.
                mPvPObj.SetActive(false);
                mPvPInformation.SetActive(false);
                mPvPClipPanel.gameObject.SetActive(false);
                mPvPListClipPanel.gameObject.SetActive(false);
                mFamousRankClipPanel.gameObject.SetActive(false);
                
                mTitleBackBtnObj.SetActive(true);
                mTitle.LocalPostion(new Vector3(-170, 262.5f, -5));

                switch (mPvPIdx)   
                {
                    
                    case 1:
                        Debug.Log("進入組隊畫面");
                        // Sub-screen 1 hands control to GNewMainUI with function kind 1 and builds
                        // nothing here.
                        GNewMainUI.SetFuncKind((byte)1);
                        break;
                    case 2:
                        // Opponent list: the panel is shown, and the title and kind-toggle texts
                        // follow mPvPKind. Rows are built from the matching array, then the panel
                        // scrolls to the player's own row, chosen by rank; the last matching entry
                        // wins.
                        mPvPListClipPanel.gameObject.SetActive(true);
                        TweenPosition.Begin(mTitleObj, 0.2f, new Vector3(0, -10.5873f, 0));

                        mPvPKindObj.SetActive(true);
                        TweenPosition.Begin(mPvPKindObj, 0.2f, new Vector3(0f, -9f, 0));     
                   
                        if (mPvPKind == 0)
                        {
                            mTitle.text = GLoadFileMgr.pStringsFile.GetTextByID(399);
                            mPvPKindLabel.text = GLoadFileMgr.pStringsFile.GetTextByID(393);

                            if (mPvPListData != null)
                            {
                                Debug.Log("PVP名單" + mPvPListData.Length);

                                CreatePvPList((byte)mPvPListData.Length);

                                int mNumber = 0;

                                for (int i = 0; i < mPvPListData.Length; i++)
                                {
                                    if (mPvPListData[i].mPlayerRank == mPlayerRank)
                                    {
                                        mNumber = i;
                                    }
                                }

                                // Scroll offset puts that row at the top: for example, mNumber 5
                                // gives y 685. Update then clamps it to (rows - PageCount) * 137.
                                mPvPListClipPanel.transform.localPosition = new Vector3(0, mNumber * 137, 53);

                                if (mNumber > 0)
                                {
                                    // The slide starts one row above the player's row, and (t -
                                    // mNumber) < 6 ends it five rows below. For mNumber 5 that is
                                    // rows 4 to 10, with durations from 0.08 s to 0.20 s.
                                    for (int t = mNumber - 1; t < (mPvPListNum); ++t)
                                    {
                                        if ((t - mNumber) < 6)
                                        {
                                            mPvPBtnObj[t].SetActive(true);
                                            mPvPBtnObj[t].transform.localPosition = new Vector3(1000, 13 + t * mPvPSpacingY, 0);
                                            TweenPosition.Begin(mPvPBtnObj[t], 0.1f + (t - mNumber) * 0.02f, new Vector3(0, 13 + t * mPvPSpacingY, 0));
                                        }

                                    }
                                }
                                else
                                {
                                    // With the player at row 0 (or not found), rows 0 to 5 slide
                                    // in, each from x 1000 to x 0.
                                    for (int t = mNumber; t < (mPvPListNum); ++t)
                                    {
                                        if ((t - mNumber) < 6)
                                        {
                                            mPvPBtnObj[t].SetActive(true);
                                            mPvPBtnObj[t].transform.localPosition = new Vector3(1000, 13 + t * mPvPSpacingY, 0);
                                            TweenPosition.Begin(mPvPBtnObj[t], 0.1f + (t - mNumber) * 0.02f, new Vector3(0, 13 + t * mPvPSpacingY, 0));
                                        }

                                    }
                                }

                            }
                        }
                        else if (mPvPKind == 1)
                        {
                            mTitle.text = GLoadFileMgr.pStringsFile.GetTextByID(413);
                            mPvPKindLabel.text = GLoadFileMgr.pStringsFile.GetTextByID(394);

                            if (mFriendDate != null)
                            {
                                Debug.Log("PVP好友名單" + mFriendDate.Length);
                                
                                CreatePvPList((byte)mFriendDate.Length);
                                int mNumber = 0;

                                for (int i = 0; i < mFriendDate.Length; i++)
                                {
                                    if (mFriendDate[i].mPlayerRank == mPlayerRank)
                                    {
                                        mNumber = i;
                                    }
                                }
                                
                                mPvPListClipPanel.transform.localPosition = new Vector3(0, mNumber * 137, 53);

                                if (mNumber > 0)
                                {
                                    for (int t = mNumber - 1; t < (mPvPListNum); ++t)
                                    {
                                        if ((t - mNumber) < 6)
                                        {
                                            mPvPBtnObj[t].SetActive(true);
                                            mPvPBtnObj[t].transform.localPosition = new Vector3(1000, 13 + t * mPvPSpacingY, 0);
                                            TweenPosition.Begin(mPvPBtnObj[t], 0.1f + (t - mNumber) * 0.02f, new Vector3(0, 13 + t * mPvPSpacingY, 0));
                                        }

                                    }
                                }
                                else
                                {
                                    for (int t = mNumber; t < (mPvPListNum); ++t)
                                    {
                                        // mNumber is 0 in this branch, so t < 6 selects the same
                                        // rows 0 to 5 as the normal-list branch.
                                        if (t < 6)
                                        {
                                            mPvPBtnObj[t].SetActive(true);
                                            mPvPBtnObj[t].transform.localPosition = new Vector3(1000, 13 + t * mPvPSpacingY, 0);
                                            TweenPosition.Begin(mPvPBtnObj[t], 0.1f + (t - mNumber) * 0.02f, new Vector3(0, 13 + t * mPvPSpacingY, 0));
                                        }

                                    }
                                }
                            }
                        }
                        break;
                    // Reward shop: one row per shop record, rebuilt every time this sub-screen
                    // opens, so the labels reflect the current Integration.
                    case 3:
                        mPvPClipPanel.gameObject.SetActive(true);
                        TweenPosition.Begin(mTitleObj, 0.2f, new Vector3(0, -10.5873f, 0));

                        mTitle.text = GLoadFileMgr.pStringsFile.GetTextByID(395);

                        // The record count is cast to byte, so only its low 8 bits reach
                        // CreatePvPFamousBtn.
                        byte tAmount = (byte)GLoadFileMgr.pPvPShop.GetRecordAmount();

                        CreatePvPFamousBtn(tAmount);
                        mPvPListClipPanel.transform.localPosition = new Vector3(0, 0, 53);

                        // Unlike the lists, every reward row slides in, each one 0.02 s later than
                        // the previous.
                        for (int t = 0; t < (mPvPRewardNum); ++t)
                        {
                            mPvPRewardBtnObj[t].SetActive(true);
                            mPvPRewardBtnObj[t].transform.localPosition = new Vector3(1000, 13 + t * mPvPSpacingY, 0);
                            TweenPosition.Begin(mPvPRewardBtnObj[t], 0.1f + t * 0.02f, new Vector3(0, 13 + t * mPvPSpacingY, 0));
                        }

                       
                        break;
                    // Information screen: the info panel and title slide to x 0; nothing is built.
                    case 4:
                        mPvPInformation.SetActive(true);
                        mTitle.text = GLoadFileMgr.pStringsFile.GetTextByID(398);
                        TweenPosition.Begin(mPvPInformation, 0.2f, new Vector3(0, 0, 0));
                        TweenPosition.Begin(mTitleObj, 0.2f, new Vector3(0, -10.5873f, 0));
                        
                        break;
                    // Renown ranking: rows are built from mFamousRankList, and the scroll starts
                    // at the first row whose mPlayerID equals the player's ManID. The windowed
                    // slide-in is the same as for the opponent list.
                    case 5:
                        
                        TweenPosition.Begin(mTitleObj, 0.2f, new Vector3(0, -10.5873f, 0));
                        mFamousRankClipPanel.gameObject.SetActive(true);

                        mTitle.text = GLoadFileMgr.pStringsFile.GetTextByID(420);

                        if (mFamousRankList != null)
                        {
                            Debug.Log("名望排行榜" + mFamousRankList.Length);

                            CreateFamousRankBtn((byte)mFamousRankList.Length);

                            int mNumber = 0;

                            for (int i = 0; i < mFamousRankList.Length; i++)
                            {
                                if (mFamousRankList[i].mPlayerID == GGameEngine.GameMgr.mBaseType.ManID)
                                {
                                    mNumber = i;
                                    break;
                                }
                            }

                            mFamousRankClipPanel.transform.localPosition = new Vector3(0, mNumber * 137, 53);

                            if (mNumber > 0)
                            {
                                for (int t = mNumber - 1; t < (mFamousNum); ++t)
                                {
                                    if ((t - mNumber) < 6)
                                    {
                                        mFamousBtn[t].SetActive(true);
                                        mFamousBtn[t].transform.localPosition = new Vector3(1000, 13 + t * mPvPSpacingY, 0);
                                        TweenPosition.Begin(mFamousBtn[t], 0.1f + (t - mNumber) * 0.02f, new Vector3(0, 13 + t * mPvPSpacingY, 0));
                                    }

                                }
                            }
                            else
                            {
                                for (int t = mNumber; t < (mFamousNum); ++t)
                                {
                                    if (t < 6)
                                    {
                                        mFamousBtn[t].SetActive(true);
                                        mFamousBtn[t].transform.localPosition = new Vector3(1000, 13 + t * mPvPSpacingY, 0);
                                        TweenPosition.Begin(mFamousBtn[t], 0.1f + (t - mNumber) * 0.02f, new Vector3(0, 13 + t * mPvPSpacingY, 0));
                                    }

                                }
                            }

                        }

                        break;
                }

            
                break;
        }
    
    }

    public static void Update()
    {
        // Runs every frame once Init has finished, and never during a transition; only sub-screens
        // 2, 3 and 5 have scroll work.
        if (!mIsInitOver || !mIsMoveOver)
        {
            return;
        }

        byte tNumber = 0;
        
        // Stage 2 and above only; on the main screen no clip panel is shown.
        if (mStage >= 2)
        {
          
            switch(mPvPIdx)
            {
                
                case 2:
                    if (mPvPListClipPanel == null)
                    {
                        return;
                    }

                    if (mPvPListClipPanel.gameObject.activeSelf == false)
                    {
                        return;
                    }

                    tNumber = mPvPListNum;

                    // Dragged above the top: the scroll snaps to 0 and the clip window is
                    // rewritten with centre -76 and height 552.
                    if (mPvPListClipPanel.transform.localPosition.y < 0)
                    {
                        mPvPListClipPanel.transform.localPosition = new Vector3(0, 0, 53);
                        mPvPListClipPanel.clipRange = new Vector4(0, -55-21f, 640, Math.Abs(-540-8) + 4);
                    } 

                    // Dragged past the end. With 10 rows and PageCount 4, the maximum is 6 * 137 =
                    // 822, and the clip centre becomes -76 - 822 = -898. Because moving the panel
                    // up by y shifts its content, the clip centre moves down by the same amount to
                    // keep the window fixed on screen.
                    if (mPvPListClipPanel.transform.localPosition.y > (tNumber - PageCount) * 137)
                    {
                        mPvPListClipPanel.transform.localPosition = new Vector3(0, (tNumber - PageCount) * 137, 53);
                        mPvPListClipPanel.clipRange = new Vector4(0, -55 - 21f - (tNumber - PageCount) * 137, 640, Math.Abs(-540-8) + 4);
                    }

                    if (mListScrollPic != null)
                    {
                        // Thumb moves mScaleY per 137 of scroll. With 10 rows at scroll 822: 112 -
                        // 6 * 54 = -212, so its bottom (-212 - 108 = -320) meets the track bottom
                        // (-50 - 270 = -320).
                        mListScrollPic.transform.localPosition = new Vector3(309, mScrollPosY - mPvPListClipPanel.transform.localPosition.y / 137 * mScaleY, 0);
                    }
                
                    // Rows outside the window are deactivated, and rows entering it are
                    // reactivated.
                    for (int t = 0; t < tNumber; ++t)
                    {
                        // A row is hidden when the scroll is at least two rows past it ((t+2) *
                        // 137), or when its |y| + 17 is at or below the window bottom (scroll +
                        // height). With scroll 274 and height 552, row 0 is hidden, row 5 (|y|
                        // 672) stays because 689 < 826, and row 6 (|y| 809) is hidden because 826
                        // <= 826.
                        if (mPvPListClipPanel.transform.localPosition.y - 137 >= (t + 1) * 137 || mPvPListClipPanel.transform.localPosition.y + mPvPListClipPanel.clipRange.w <= 17 + Math.Abs(mPvPBtnObj[t].transform.localPosition.y))
                        {
                            if (mPvPBtnObj[t].activeSelf == true)
                            {
                                mPvPBtnObj[t].SetActive(false);
                                continue;
                            }
                        }

                        if (mPvPListClipPanel.transform.localPosition.y - 137 < (t + 1) * 137)
                        {
                            if (mPvPListClipPanel.transform.localPosition.y + mPvPListClipPanel.clipRange.w > 17 + Math.Abs(mPvPBtnObj[t].transform.localPosition.y))
                            {
                                if (mPvPBtnObj[t].activeSelf == false)
                                {
                                    // A zero-length tween snaps the row to x 0 before it is shown,
                                    // which cancels any slide still in progress.
                                    TweenPosition.Begin(mPvPBtnObj[t], 0, new Vector3(0, 13 + t * mPvPSpacingY, 0));
                                    mPvPBtnObj[t].SetActive(true);
                                }
                            }
                        }
                    }
                    break;
                // Reward shop: the same clamp, thumb and visibility rules, applied to ClipPanel,
                // the reward rows and the reward thumb.
                case 3:
                    if (mPvPClipPanel == null)
                    {
                        return;
                    }

                     if (mPvPClipPanel.gameObject.activeSelf == false)
                    {
                        return;
                    } 

                    tNumber = mPvPRewardNum;

                    if (mPvPClipPanel.transform.localPosition.y < 0)
                    {
                        mPvPClipPanel.transform.localPosition = new Vector3(0, 0, 53);
                        mPvPClipPanel.clipRange = new Vector4(0, -55-21, 640, Math.Abs(-540-8) + 4);
                    } 

                    if (mPvPClipPanel.transform.localPosition.y > (tNumber - PageCount) * 137)
                    {
                        mPvPClipPanel.transform.localPosition = new Vector3(0, (tNumber - PageCount) * 137, 53);
                        mPvPClipPanel.clipRange = new Vector4(0, -55 - 21 - (tNumber - PageCount) * 137, 640, Math.Abs(-540-8) + 4);
                    }

                    if (mRewardScrollPic != null)
                    {
                        mRewardScrollPic.transform.localPosition = new Vector3(310, mScrollPosY - mPvPClipPanel.transform.localPosition.y / 137 * mScaleY, 0);
                    }
                
                    for (int t = 0; t < tNumber; ++t)
                    {
                        if (mPvPClipPanel.transform.localPosition.y - 137 >= (t + 1) * 137 || mPvPClipPanel.transform.localPosition.y + mPvPClipPanel.clipRange.w <= 17 + Math.Abs(mPvPRewardBtnObj[t].transform.localPosition.y))
                        {
                            if (mPvPRewardBtnObj[t].activeSelf == true)
                            {
                                mPvPRewardBtnObj[t].SetActive(false);
                                continue;
                            }
                        }

                        if (mPvPClipPanel.transform.localPosition.y - 137 < (t + 1) * 137)
                        {
                            if (mPvPClipPanel.transform.localPosition.y + mPvPClipPanel.clipRange.w > 17 + Math.Abs(mPvPRewardBtnObj[t].transform.localPosition.y))
                            {
                                if (mPvPRewardBtnObj[t].activeSelf == false)
                                {
                                    TweenPosition.Begin(mPvPRewardBtnObj[t], 0, new Vector3(0, 13 + t * mPvPSpacingY, 0));
                                    mPvPRewardBtnObj[t].SetActive(true);
                                }
                            }
                        }
                    }
                    break;
                // Renown ranking: the same rules applied to ClipPanel3, the ranking rows and the
                // ranking thumb.
                case 5:
                    if (mFamousRankClipPanel == null)
                    {
                        return;
                    }

                    if (mFamousRankClipPanel.gameObject.activeSelf == false)
                    {
                        return;
                    }

                    tNumber = mFamousNum;

                    if (mFamousRankClipPanel.transform.localPosition.y < 0)
                    {
                        mFamousRankClipPanel.transform.localPosition = new Vector3(0, 0, 53);
                        mFamousRankClipPanel.clipRange = new Vector4(0, -55 - 21, 640, Math.Abs(-540-8) + 4);
                    }

                    if (mFamousRankClipPanel.transform.localPosition.y > (tNumber - PageCount) * 137)
                    {
                        mFamousRankClipPanel.transform.localPosition = new Vector3(0, (tNumber - PageCount) * 137, 53);
                        mFamousRankClipPanel.clipRange = new Vector4(0, -55 - 21 - (tNumber - PageCount) * 137, 640, Math.Abs(-540-8) + 4);
                    }

                    if (mFamousScrollPic != null) 
                    { 
                        mFamousScrollPic.transform.localPosition = new Vector3(310, mScrollPosY - mFamousRankClipPanel.transform.localPosition.y / 137 * mScaleY, 0);
                    }

                    for (int t = 0; t < tNumber; ++t)
                    {
                        if (mFamousRankClipPanel.transform.localPosition.y - 137 >= (t + 1) * 137 || mFamousRankClipPanel.transform.localPosition.y + mFamousRankClipPanel.clipRange.w <= 17 + Math.Abs(mFamousBtn[t].transform.localPosition.y))
                        {
                            if (mFamousBtn[t].activeSelf == true)
                            {
                                mFamousBtn[t].SetActive(false);
                                continue;
                            }
                        }

                        if (mFamousRankClipPanel.transform.localPosition.y - 137 < (t + 1) * 137)
                        {
                            if (mFamousRankClipPanel.transform.localPosition.y + mFamousRankClipPanel.clipRange.w > 17 + Math.Abs(mFamousBtn[t].transform.localPosition.y))
                            {
                                if (mFamousBtn[t].activeSelf == false)
                                {
                                    TweenPosition.Begin(mFamousBtn[t], 0, new Vector3(0, 13 + t * mPvPSpacingY, 0));
                                    mFamousBtn[t].SetActive(true);
                                }
                            }
                        }
                    }
                    break;
            }
            
        }

    }

	//Free：釋放記憶體
	//1. 釋放我自己的記憶體
	//2. 改變狀態
    public static void Free() {	
		// Resets the stage and page state, destroys the menu root and each cached object, and
		// nulls the references. The label fields hold components, and Destroy on a component
		// removes only that component. mPvPKind, mPvPIdx, mFamousNum and the ranking arrays are
		// not reset here and carry over into the next Init.
		mStage = 0;
        PageCount = 0;
		UnityEngine.Object.Destroy(mUI);
		mUI = null;

		mIsMoveOver = true;

        mIsInitOver = false;

        UnityEngine.Object.Destroy(mTitleObj);
        mTitleObj = null;
        UnityEngine.Object.Destroy(mCutoverBtnObj);
        mCutoverBtnObj = null;

        UnityEngine.Object.Destroy(mTitleBackBtnObj);
        mTitleBackBtnObj = null;
        UnityEngine.Object.Destroy(mTitle.gameObject);
        mTitle = null;

        // Destroys the UI actor's game object, so a new actor must be passed to Init before any
        // click can be registered again.
        UnityEngine.Object.Destroy(mUIActor.m_GameObject);
        mUIActor = null;

        UnityEngine.Object.Destroy(mPvPObj);
        mPvPObj = null;
        UnityEngine.Object.Destroy(mPvPTeamEdit);
        mPvPTeamEdit = null;
        UnityEngine.Object.Destroy(mPvPRule);
        mPvPRule = null;
        UnityEngine.Object.Destroy(mPvPInformation);
        mPvPInformation = null;
        UnityEngine.Object.Destroy(mPvPPanelObj);
        mPvPPanelObj = null;
        UnityEngine.Object.Destroy(mPvPClipPanel);
        mPvPClipPanel = null;
        UnityEngine.Object.Destroy(mPvPDragPanel);
        mPvPDragPanel = null;
 
        UnityEngine.Object.Destroy(mPvPChallengeTime);
        mPvPChallengeTime = null;
        UnityEngine.Object.Destroy(mPvPTitle);
        mPvPTitle = null;
        UnityEngine.Object.Destroy(mPvPTitle1);
        mPvPTitle1 = null;
        UnityEngine.Object.Destroy(mPvPRank);
        mPvPRank = null;
        UnityEngine.Object.Destroy(mPvPRank1);
        mPvPRank1 = null;
        UnityEngine.Object.Destroy(mPvPScore);
        mPvPScore = null;
        UnityEngine.Object.Destroy(mPvPScore1);
        mPvPScore1 = null;
         UnityEngine.Object.Destroy(mPvPRenown);
        mPvPRenown = null;
        UnityEngine.Object.Destroy(mPvPRenown1);
        mPvPRenown1 = null;
        UnityEngine.Object.Destroy(mPvPPkList);
        mPvPPkList = null;

        // Reward rows are destroyed one by one, then the count is zeroed, so the next
        // CreatePvPFamousBtn does not walk the nulled array.
        if (mPvPRewardBtnObj != null)
        {
            for (int i = 0; i < mPvPRewardBtnObj.Length; i++)
            {
                UnityEngine.Object.Destroy(mPvPRewardBtnObj[i]);
                mPvPRewardBtnObj[i] = null;
            }

            mPvPRewardBtnObj = null;
        }
        mPvPRewardNum = 0;
        if (mPvPRewardSprite != null)
        {
            for (int i = 0; i < mPvPRewardSprite.Length; i++)
            {
                UnityEngine.Object.Destroy(mPvPRewardSprite[i]);
                mPvPRewardSprite[i] = null;
            }
            
        }
        UnityEngine.Object.Destroy(mRewardScrollPic);
        mRewardScrollPic = null;
        UnityEngine.Object.Destroy(mRewardScrollBg);
        mRewardScrollBg = null;

        UnityEngine.Object.Destroy(mPvPListClipPanel);
        mPvPListClipPanel = null;
        UnityEngine.Object.Destroy(mPvPListDragPanel);
        mPvPListDragPanel = null;

        // Opponent rows and icons are destroyed and their arrays nulled; mPvPListNum is zeroed
        // further down for the same reason as the reward count.
        if (mPvPBtnObj != null)
        {
            for (int i = 0; i < mPvPBtnObj.Length; i++)
            {
                UnityEngine.Object.Destroy(mPvPBtnObj[i]);
                mPvPBtnObj[i] = null;
            }

            mPvPBtnObj = null;
        }
        
        if (mPvPListIconObj != null)
        {
            for (int i = 0; i < mPvPListIconObj.Length; i++)
            {
                UnityEngine.Object.Destroy(mPvPListIconObj[i]);
                mPvPListIconObj[i] = null;
            }
            mPvPListIconObj = null;
        }

        UnityEngine.Object.Destroy(mListScrollPic);
        mListScrollPic = null;
        UnityEngine.Object.Destroy(mListScrollBg);
        mListScrollBg = null;

        UnityEngine.Object.Destroy(mPvPKindObj);
        mPvPKindObj = null;
        UnityEngine.Object.Destroy(mPvPKindLabel);
        mPvPKindLabel = null;
        UnityEngine.Object.Destroy(DailyRewardLabel);
        DailyRewardLabel = null;
        UnityEngine.Object.Destroy(TopTotalRewardLabel);
        TopTotalRewardLabel = null;
        UnityEngine.Object.Destroy(RuleLabel);
        RuleLabel = null;

        // With the count at 0, the delete loops in CreatePvPList, CheckPvP's bound and
        // UpdatePvPTimeInFight's copy all see no rows until a new list is built.
        mPvPListNum = 0;

        mIsOpenUI = false;
        mIsChangeKind = false;
        mPvPFightRankID = 0;

    }
}
