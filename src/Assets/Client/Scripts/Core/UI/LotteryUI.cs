/*
 * Runs the lottery screen: a scrollable list of draw buttons with a paged news panel, a reward
 * list with a fan-code input box, and the 3D and 2D draw reveals. Finish_OpenMenu starts Init as a
 * coroutine, and several methods do nothing until Init sets mIsInitOver. UIMove, UIMoveOut and
 * UIMoveIn switch between stage 1 (draw buttons) and stage 2 (reward list or a draw prompt),
 * rebuilding rows through CreateFightBtn and CreateRewardBtn, while Update clamps both drag panels
 * and hides rows outside their clip windows each frame. Confirm clicks send requests;
 * CheckIsTakeReward, PlayLottery and PlayLottery_Plural later present results. All state is static
 * and Free tears it down.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;					// 一定要先 using 過來
using GameStruct;

public static class GLotteryUI
{
    #region Constants

    /// <summary>
    /// Number of reward rows that fit in the reward clip window at once. Lists longer than this get
    /// a visible scrollbar and drag scrolling.
    /// </summary>
    private const byte mRewardPageCount = 4;
    /// <summary>
    /// Vertical step between reward rows. Row i sits at y = 13 + i * -137, so row 0 is at 13, row 1
    /// at -124 and row 2 at -261; Update uses the positive 137 for the same step.
    /// </summary>
    private const float mRewardSpacingY = -137;

    #endregion

    #region UI
    /// <summary>
    /// 1-based index of the draw button last clicked. When it equals mFightBtnNum the last button,
    /// the reward list, was chosen; values from 3 up are mapped by YesBtnClick to
    /// mGasLotteryKind[mFightIdx - 3].
    /// </summary>
    private static byte mFightIdx = 0;
    /// <summary>
    /// Screen stage: 0 after CheckStage leaves for another function, 1 for the draw button list, 2
    /// for the reward list or a draw prompt. UIMoveOut and UIMoveIn switch on it, and BackBtnClick
    /// steps it back by one.
    /// </summary>
    private static byte mStage = 0;
    /// <summary>
    /// Count of draw buttons built by CreateFightBtn: the fixed buttons from
    /// GNewMainUI.mBtnTitleNum[2] plus one per active gas kind. The last button opens the rewards.
    /// </summary>
    private static int mFightBtnNum = 0;
    /// <summary>
    /// False while UIMove is sliding panels and while BackTopStage rebuilds. FightBtnClick, UIMove
    /// and Update do nothing while it is false, so clicks during a transition are dropped.
    /// </summary>
    private static bool mIsMoveOver = true;
    /// <summary>
    /// Set as the final step of Init and cleared by Free. CheckIsTakeReward, CheckRewardData,
    /// UpdateFriendLotteryNum and Update return early until it is true.
    /// </summary>
    private static bool mIsInitOver = false;
    private static GameObject mMainPanelObj = null;
    private static GameObject mUI = null;			// mUI
    /// <summary>
    /// Clip panel created in Init that holds the draw buttons. Its local y is the scroll offset,
    /// which Update clamps to the range 0 to (mFightBtnNum - mFunBtnPageCount) * 100.
    /// </summary>
    private static UIPanel mLotteryClipPanel = null;
    private static UIDraggablePanel mLotteryDragPanel = null;
    private static GameObject[] mFightBtnObj;
    private static GameObject mTitleObj = null;
    private static TActor mUIActor = null;									// mUIActor
    private static UILabel mMoneyLotteryLabel = null;
    private static UILabel mLotteryTimeLabel = null;
    private static UILabel mLotteryLabel_F = null;
    private static UILabel mLotteryTimeLabel_F = null;
    /// <summary>
    /// Gas draw kinds (values 3 and up) that were active when CreateFightBtn last ran, in button
    /// order starting from the third button. mGasLotteryTimeLabel and mGasLotteryNameLabel use the
    /// same index.
    /// </summary>
    private static int[] mGasLotteryKind;
    private static UILabel[] mGasLotteryTimeLabel;
    private static UILabel[] mGasLotteryNameLabel;
    /// <summary>
    /// Thumb and track of the draw list scrollbar; both are shown only when there are more than 3
    /// draw buttons.
    /// </summary>
    private static GameObject mFucBtnScrollPic = null;
    private static GameObject mFucBtnScrollBg = null;
    /// <summary>
    /// Thumb y with the draw list scrolled to the top; Update subtracts the scrolled fraction times
    /// mFucBtnScaleY from it.
    /// </summary>
    private static float mFucBtnScrollPosY = 0f;
    /// <summary>
    /// Thumb height per button, 300 / mFightBtnNum, on the 300-unit track.
    /// </summary>
    private static float mFucBtnScaleY = 0f;
    /// <summary>
    /// How many draw buttons fit in the clip window, the smaller of mFightBtnNum and 3; Update uses
    /// it for the scroll limit.
    /// </summary>
    private static int mFunBtnPageCount = 0;
    /// <summary>
    /// Badge on the first draw button that shows how many friend draws are affordable.
    /// </summary>
    private static UILabel mLotteryNumLabel = null;
    private static GameObject mLotteryNumSprite = null;

    /// <summary>
    /// Badge on the last draw button that shows mCanTakeRewardNum.
    /// </summary>
    private static UILabel mRewardNumLabel = null;
    private static GameObject mRewardNumSprite = null;

    private static GameObject mLotteryPostObj = null;
    private static UILabel mLotteryPostLabel = null;
    /// <summary>
    /// Index one past the last news entry currently shown. ChangeNews pages from it in steps of
    /// five and UIMoveIn resets it to 0.
    /// </summary>
    private static ushort mNowNewsIdx = 0;
    private static GameObject mRewardUIObj = null;
    private static GameObject mRewardTitleObj = null;
    private static UIPanel mRewardClipPanel = null;
    private static UIDraggablePanel mRewardDragPanel = null;

    /// <summary>
    /// Parallel per-row arrays of length mRewardBtnNum, recreated each time CreateRewardBtn runs.
    /// </summary>
    private static GameObject[] mRewardBtnObj;
    private static UISprite[] mRewardSprite;
    private static UISprite[] mRewardFinishSprite;
    private static UILabel[] mRewardKindLabel;
    private static UILabel[] mRewardStageLabel;
    /// <summary>
    /// Each row's Button_Ongoing object; CheckRewardData turns its BoxCollider on only when the row
    /// can be acted on.
    /// </summary>
    private static GameObject[] mRewardStageBtn;
    /// <summary>
    /// News page buttons: index 0 is previous, index 1 is next.
    /// </summary>
    private static GameObject[] mChangePageBtn;
    /// <summary>
    /// Set when a take request or a fan code is sent; CheckIsTakeReward consumes it once to show
    /// the result box.
    /// </summary>
    private static bool mIsTakeReward = false;
    /// <summary>
    /// Prize flag ID of the reward being taken or waiting for a fan code. It is sent along with the
    /// fan code and matched in CheckIsTakeReward.
    /// </summary>
    private static ushort mTakeRewardMark = 0;
    private static byte mRewardBtnNum = 0;
    /// <summary>
    /// Reward rows visible at once, the smaller of mRewardBtnNum and mRewardPageCount. Update
    /// clamps the reward scroll to (mRewardBtnNum - PageCount) * 137.
    /// </summary>
    private static int PageCount = 0;

    /// <summary>
    /// Filtered copies of GGameEngine.GameMgr.mMissionData and mActPrizeData that hold only rewards
    /// inside their time window, with their prerequisite flag set and not yet received.
    /// CheckRewardData fills rows from mActData first, then from mMissionData.
    /// </summary>
    private static List<rPrizeDataType> mMissionData = null;
    private static List<rPrizeDataType> mActData = null;
    /// <summary>
    /// Result of UpdateRewardTakeNum, shown as the badge on the last draw button.
    /// </summary>
    private static ushort mCanTakeRewardNum = 0;
    /// <summary>
    /// Cooldown after a take click. TakeBtnClick sets it to 0.1 s and ignores clicks until it is 0
    /// again; Update counts it down only while the reward panel is active.
    /// </summary>
    private static float mIntervalTime = 0f;
    /// <summary>
    /// Thumb and track of the reward scrollbar, shown only when there are more than
    /// mRewardPageCount rows.
    /// </summary>
    private static GameObject mScrollPic = null;
    private static GameObject mScrollBg = null;
    /// <summary>
    /// Thumb y at the top of the reward list, and thumb height per row (560 / mRewardBtnNum).
    /// </summary>
    private static float mScrollPosY = 0f;
    private static float mScaleY = 0f;

    private static GameObject mInputFansUIObj = null;
    private static UILabel mFansCodeLabel = null;
    #endregion
    #region Effects
    /// <summary>
    /// Kind of draw confirmed in YesBtnClick. PlayLottery and PlayLottery_Plural load room cho_02h
    /// for MoneyPoint and cho_01h otherwise.
    /// </summary>
    private static eLotteryKind mLotteryKind = eLotteryKind.Friend;
    private static GameObject mCamera = null;
    private static GameObject mBall = null;
    private static GameObject mBall2D = null;
    private static GameObject mBoom = null;
    private static GameObject mSpectrum = null;
    /// <summary>
    /// Set by PlayOpenDoor when the room's Box02 is clicked; both draw coroutines poll it every
    /// frame before they continue.
    /// </summary>
    private static bool mbOpen = false;
    #endregion

    /// <summary>
    /// Scene paths under the menu root. Row 0 holds the two title objects and the name prefixes of
    /// draw and reward buttons, to which a 1-based number is appended; row 1 holds panel names.
    /// Click registrations rebuild full paths from these, so they must match the names given to
    /// instantiated objects.
    /// </summary>
    private static string[][] mObjName = new string[][] {
		new string[]{"LotteryMainPanel/But_title",
					 "LotteryMainPanel/ClipPanel/FightBtn",
					 "Reward/But_title",
					 "Reward/ClipPanel/RewardBtn"},
		new string[]{"LotteryMainPanel", 
					 "Reward", 
					 "InputFansCode",
                     "News",
                     "Bonus"}
	};

    /// <summary>
    /// String-table IDs for prize kind labels, indexed by PrizeKind - 1, so kinds 1 to 5 have an
    /// entry.
    /// </summary>
    private static int[] mItemKindName = new int[]{131,
												   132,
												   133,
												   134,
												   135};

    /// <summary>
    /// Sprite names for reward icons, indexed by PrizeKind - 1; kind 1 takes the first entry.
    /// </summary>
    private static string[] mItemPicName = new string[]{"Reward_icon_06a",
													   	"Reward_iconcoin_01a",
													   	"Reward_iconfriend_03a",
													   	"Reward_iconbag_02a",
													   	"Reward_iconUP_05a",
													   	"Reward_icon_09a",
													   	"Reward_icon_08a",
													   	"Reward_icon_10a",
													   	"Reward_icon_13a",
													   	"Reward_icon_12a",
													   	"Reward_icon_11a"};

    /// <summary>
    /// String-table IDs for the draw confirmation text. FightBtnClick uses entries 4, 5 and 1 for
    /// the friend draw and entries 2, 3 and 0 for the other draws.
    /// </summary>
    private static int[] mMegBoxText = new int[]{204, 205, 206, 207, 208, 209};

    /// <summary>
    /// Entry point after the menu opens: turns off multi-touch and starts Init on the engine's
    /// MonoBehaviour. Init yields across several frames, so callers must check IsInitOver before
    /// relying on its objects.
    /// </summary>
    public static void Finish_OpenMenu(TActor iUIActor)
    {
        Input.multiTouchEnabled = false;
        GGameEngine.Mono.StartCoroutine(Init(iUIActor));
    }

    /// <summary>
    /// Shows or hides the draw list and news panel together. The draw scrollbar is changed only
    /// when there are more than 3 buttons; with 3 or fewer it stays hidden.
    /// </summary>
    public static void SetMainPanelAct(bool iBool)
    {
        mLotteryClipPanel.gameObject.SetActive(iBool);
        mLotteryPostObj.SetActive(iBool);

        if (mFightBtnNum > 3)
        {
            mFucBtnScrollPic.SetActive(iBool);
            mFucBtnScrollBg.SetActive(iBool);
        }
    }

    /// <summary>
    /// Builds the parts of both panels that survive rebuilds. Titles start off-screen at x -1000
    /// and the news panel at x 1000 so the tweens in UIMoveIn can slide them in. Click handlers are
    /// registered only after every object they refer to exists.
    /// </summary>
    public static IEnumerator Init(TActor iUIActor)
    {
        // Everything below is found by path under this menu object, so the names in mObjName must
        // match the scene.
        mUI = GGUIController.FindMenu("LotteryUI").m_GameObject;
        mUIActor = iUIActor;

        mMainPanelObj = mUI.FindChild(mObjName[1][0]).gameObject;

        // The draw clip panel is a new object carrying both a UIPanel for clipping and a
        // UIDraggablePanel for scrolling.
        GameObject aObj = new GameObject();
        aObj.AddComponent<UIPanel>();
        aObj.name = "ClipPanel";
        aObj.AddComponent<UIDraggablePanel>();
        mLotteryDragPanel = aObj.GetComponent<UIDraggablePanel>();
        // Scale (0, 1, 0) lets the panel drag on the y axis only. restrictWithinPanel is off
        // because Update clamps the offset itself.
        mLotteryDragPanel.scale = new Vector3(0, 1, 0);
        mLotteryDragPanel.restrictWithinPanel = false;
        mLotteryDragPanel.momentumAmount = 100f;
        mMainPanelObj.AddChild(aObj);
        aObj.transform.localPosition = new Vector3(0, 0, 0);
        aObj.transform.localScale = new Vector3(1f, 1f, 1f);
        

        mLotteryClipPanel = aObj.GetComponent<UIPanel>();
        mLotteryClipPanel.clipping = UIDrawCall.Clipping.AlphaClip;
        // Clip window centered at y 103, 640 wide and 440 high. UIMoveIn and Update reset to these
        // same numbers, so all three places must change together.
        mLotteryClipPanel.clipRange = new Vector4(0, 103, 640, 440);

        mFucBtnScrollPic = MonoSingleton<RMS>.Inst.ResLoad("ScrollPic") as GameObject;
        mFucBtnScrollPic.name = "ScrollPic";
        mFucBtnScrollPic.SetActive(false);
        // Init yields one frame after each scrollbar load, which is why it finishes over several
        // frames.
        yield return new WaitForEndOfFrame();

        mFucBtnScrollBg = MonoSingleton<RMS>.Inst.ResLoad("ScrollBg") as GameObject;
        mFucBtnScrollBg.name = "ScrollBg";
        mFucBtnScrollBg.SetActive(false);
        yield return new WaitForEndOfFrame();

        mMainPanelObj.AddChild(mFucBtnScrollPic);
        mMainPanelObj.AddChild(mFucBtnScrollBg);

        // The draw scrollbar track is 300 high and centered at y 50, so it spans -100 to 200.
        // CreateFightBtn sizes and places the thumb within this span.
        mFucBtnScrollBg.transform.localPosition = new Vector3(309f, 50f, 0);
        mFucBtnScrollBg.transform.localScale = new Vector3(14f, 300, 0);

        mTitleObj = mUI.FindChild(mObjName[0][0]).gameObject;
        mTitleObj.transform.localPosition = new Vector3(-1000, -10.5873f, -2f);
        mTitleObj.FindChild("wrod_Bigtitle").GetComponent<UILabel>().text = GLoadFileMgr.pStringsFile.GetTextByID(GNewMainUI.mBtnTitle[3][0]);
        mTitleObj.SetActive(true);

        mLotteryPostObj = mMainPanelObj.FindChild(mObjName[1][3]).gameObject;
        mLotteryPostObj.LocalPostion(new Vector3(1000f, 0, 0));
        // Page buttons start hidden; ChangeNews shows them once there is a page to move to.
        mChangePageBtn = new GameObject[2];
        mChangePageBtn[0] = mLotteryPostObj.FindChild("MainPanel/But_Previous").gameObject;
        mChangePageBtn[0].SetActive(false);
        mChangePageBtn[1] = mLotteryPostObj.FindChild("MainPanel/But_Next").gameObject;
        mChangePageBtn[1].SetActive(false);
        mLotteryPostLabel = mLotteryPostObj.FindChild("MainPanel/word_NewsWord").GetComponent<UILabel>();
        mLotteryPostLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mLotteryPostLabel.text = string.Empty;
        mLotteryPostObj.FindChild("MainPanel/But_Next/word_Next").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mLotteryPostObj.FindChild("MainPanel/But_Next/word_Next").GetComponent<UILabel>().text = GLoadFileMgr.pStringsFile.GetTextByID(247);
        mLotteryPostObj.FindChild("MainPanel/But_Previous/word_Previous").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mLotteryPostObj.FindChild("MainPanel/But_Previous/word_Previous").GetComponent<UILabel>().text = GLoadFileMgr.pStringsFile.GetTextByID(246);

        // Bonus panel that shows the results of a multi draw.
        mBonusUIObj = mUI.FindChild(mObjName[1][4]).gameObject;
        mPetBtnObj = MonoSingleton<RMS>.Inst.ResLoad("PetBtn") as GameObject;
        mPetBtn = new GameObject[mPetNum];
        mPetSpriteObj = new GameObject[mPetNum];
        // Sets up mPetNum result slots. Each pairs an existing sprite child named with a two-digit
        // number, "Sprite (War_icon_01a)" for slot 0 up to "Sprite (War_icon_10a)" for slot 9,
        // with a fresh copy of the PetBtn template parented to the bonus panel.
        for (int i = 0; i < mPetNum; ++i)
        { 
            mPetSpriteObj[i] = mBonusUIObj.FindChild(String.Format("Sprite (War_icon_{0:D2}a)",(i + 1)  )).gameObject;
            if (mPetSpriteObj[i] == null)
                continue;

            UISprite aUISprite = mPetSpriteObj[i].GetComponent<UISprite>();
            if (aUISprite == null)
                continue;
            // Placeholder sprite; PlayLottery_Plural replaces it with an egg sprite per result.
            aUISprite.spriteName = "War_icon_07a";
            mPetSpriteObj[i].SetActive(false);

            mPetBtn[i] = GameObject.Instantiate(mPetBtnObj) as GameObject;
            mPetBtn[i].transform.parent = mBonusUIObj.transform;
            mPetBtn[i].transform.localPosition = Vector3.zero;
            mPetBtn[i].transform.localScale = Vector3.one;
            PetAttr aAttr = mPetBtn[i].AddComponent<PetAttr>();
            UISprite Attr_Sprite = mPetBtn[i].transform.FindChild("Attr/Attr_Sprite").GetComponent<UISprite>();
            // The attribute icon is moved to z -5 and the head texture to z -1, keeping their x
            // and y.
            Attr_Sprite.transform.localPosition = new Vector3(Attr_Sprite.transform.localPosition.x, 
                                                              Attr_Sprite.transform.localPosition.y, 
                                                              -5f);
            UITexture Head_Sprite = mPetBtn[i].transform.FindChild("Head/Head_Sprite").GetComponent<UITexture>();
            Head_Sprite.transform.localPosition = new Vector3(Head_Sprite.transform.localPosition.x,
                                                              Head_Sprite.transform.localPosition.y,
                                                              -1f);
        }
        // The template is only needed for copying, so it is destroyed once every slot has its
        // copy.
        UnityEngine.Object.DestroyObject(mPetBtnObj);
        mPetBtnObj = null;

        mRewardUIObj = mUI.FindChild(mObjName[1][1]).gameObject;
		aObj = new GameObject();
		aObj.AddComponent<UIPanel>();
		aObj.name = "ClipPanel";
		aObj.AddComponent<UIDraggablePanel>();
        mRewardDragPanel = aObj.GetComponent<UIDraggablePanel>();
        mRewardDragPanel.scale = new Vector3(0, 1, 0);
        mRewardDragPanel.restrictWithinPanel = false;
        // Momentum is 35 here against 100 for the draw list, so reward rows coast less after a
        // flick.
        mRewardDragPanel.momentumAmount = 35f;
        mRewardUIObj.AddChild(aObj);
		aObj.transform.localPosition = new Vector3(0, 0, 0);
		aObj.transform.localScale = new Vector3(1f, 1f, 1f);

        mRewardClipPanel = aObj.GetComponent<UIPanel>();
		// Reward clip panel at z 30 with a window centered at y -55, 548 high. UIMoveIn and Update
		// reset to the same values.
		mRewardClipPanel.LocalPostion(new Vector3(0f, 0f, 30f));
        mRewardClipPanel.clipRange = new Vector4(0, -55, 640, 548);
        // Created once here and refilled by CreateRewardBtn; Free clears and drops them.
        mMissionData = new List<rPrizeDataType>();
        mActData = new List<rPrizeDataType>();
        
		mRewardTitleObj = mUI.FindChild(mObjName[0][2]).gameObject;
		mRewardTitleObj.transform.localPosition = new Vector3(-1000, -10.5873f, -2f);
		mRewardTitleObj.FindChild("wrod_Bigtitle").GetComponent<UILabel>().text = GLoadFileMgr.pStringsFile.GetTextByID(GNewMainUI.mBtnTitle[3][3]);
		mRewardTitleObj.SetActive(true);

        mScrollPic = MonoSingleton<RMS>.Inst.ResLoad("ScrollPic") as GameObject;
        mScrollPic.name = "ScrollPic";
        mScrollPic.SetActive(false);
        yield return new WaitForEndOfFrame();

        mScrollBg = MonoSingleton<RMS>.Inst.ResLoad("ScrollBg") as GameObject;
        mScrollBg.name = "ScrollBg";
        mScrollBg.SetActive(false);
        yield return new WaitForEndOfFrame();

        mRewardUIObj.AddChild(mScrollPic);
        mRewardUIObj.AddChild(mScrollBg);
        // The reward track is 560 high at y -46, spanning -326 to 234. CreateRewardBtn fits the
        // thumb into this span.
        mScrollBg.transform.localPosition = new Vector3(309f, -46f, 0);
        mScrollBg.transform.localScale = new Vector3(14f, 560, 0);

		mInputFansUIObj = mRewardUIObj.FindChild(mObjName[1][2]).gameObject;
		// The fan-code box stays hidden until InputFansCode opens it.
		mInputFansUIObj.SetActive(false);
        mInputFansUIObj.FindChild("Frame_01/Button_yes/word_yes").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mFansCodeLabel = mInputFansUIObj.FindChild("Frame_01/IDInput/Label").GetComponent<UILabel>();
		mFansCodeLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		mFansCodeLabel.text = string.Empty;
		mInputFansUIObj.FindChild("Frame_01/word_title").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		mInputFansUIObj.FindChild("Frame_01/word_title").GetComponent<UILabel>().text = GLoadFileMgr.pStringsFile.GetTextByID(259);

        // The back button passes a non-null argument so BackBtnClick plays its sound. SendFansCode
        // gets 1 from the confirm button and 2 from the dark backdrop, which only closes the box.
        // ChangeNews gets 2 for next and 1 for previous.
        mUIActor.OnUIClick(mObjName[1][1] + "/But_title/Btn_back", new OnUIButtonEvent(BackBtnClick), (int)1);
        mUIActor.OnUIClick(mObjName[1][1] + "/" + mObjName[1][2] + "/Frame_01/Button_yes", new OnUIButtonEvent(SendFansCode), (byte)1);
        mUIActor.OnUIClick(mObjName[1][1] + "/" + mObjName[1][2] + "/SlicedSprite (Share_black_04a)", new OnUIButtonEvent(SendFansCode), (byte)2);
        mUIActor.OnUIClick(mObjName[1][0] + "/" + mObjName[1][3] + "/MainPanel/But_Next", new OnUIButtonEvent(ChangeNews), (byte)2);
        mUIActor.OnUIClick(mObjName[1][0] + "/" + mObjName[1][3] + "/MainPanel/But_Previous", new OnUIButtonEvent(ChangeNews), (byte)1);
        mUIActor.OnUIClick(mObjName[1][4], new OnUIButtonEvent(BonusOnClick));
        
        // Marks initialization complete only after every object and handler above exists.
        mIsInitOver = true;
        yield break;
    }

    public static bool IsInitOver()
    {
        return mIsInitOver;
    }

    public static void SetLotteryText()
    {
        // Fills the timer labels on the draw buttons from the gasfapon schedule. Every label is
        // first cleared and hidden. A record counts only if it matches the current language or has
        // version 100, and has positive start and end times. Kinds 1 and 2 fill labels on the
        // second and first buttons; higher kinds also need common flag 3997 and a name other than
        // "0".
        mMoneyLotteryLabel.text = string.Empty;
        mMoneyLotteryLabel.gameObject.SetActive(false);
        mLotteryTimeLabel.text = string.Empty;
        mLotteryTimeLabel.gameObject.SetActive(false);
        mLotteryLabel_F.text = string.Empty;
        mLotteryLabel_F.gameObject.SetActive(false);
        mLotteryTimeLabel_F.text = string.Empty;
        mLotteryTimeLabel_F.gameObject.SetActive(false);

		if (mGasLotteryNameLabel != null)
		{
			// Clears as many entries as mGasLotteryKind holds; CreateFightBtn sizes all three
			// arrays together.
			for (int i = 0; i < mGasLotteryKind.Length; i++)
			{
                mGasLotteryNameLabel[i].text = string.Empty;
                mGasLotteryNameLabel[i].gameObject.SetActive(false);
				mGasLotteryTimeLabel[i].text = string.Empty;
				mGasLotteryTimeLabel[i].gameObject.SetActive(false);
			}
		}

		for (int i = 0; i < GLoadFileMgr.pGasfaponCALFile.GetRecordAmount(); i++)
		{
			rGasfaponCALType aRecord = GLoadFileMgr.pGasfaponCALFile.GetRecordByIndex(i);
			if (aRecord == null)
				continue;

			if (aRecord.version != DefineProgram.mLanguageID && aRecord.version != 100)
				continue;

			if (aRecord.StartTime <= 0 || aRecord.EndTime <= 0)
				continue;

			// Kinds 1 and 2 are the fixed draws; larger values are gas kinds that have buttons of
			// their own.
			if (aRecord.Gasfapon < 3)
			{
				if (GGameEngine.GameMgr.pServerTime >= aRecord.StartTime && GGameEngine.GameMgr.pServerTime < aRecord.EndTime)
				{
					switch (aRecord.Gasfapon)
					{
					case 1:
						// Only the first running record of a kind fills the label, because later
						// records find the text already set.
						if (mMoneyLotteryLabel.text == string.Empty)
						{
							mMoneyLotteryLabel.text = aRecord.Name;
                            mMoneyLotteryLabel.gameObject.SetActive(true);

							byte aDay = 0;
							byte aHour = 0;
							byte aMini = 0;
							// The difference is multiplied by 24 * 60 * 60, so the code treats
							// times as days and aResult as seconds left. The largest whole unit
							// wins: 1.5 days gives 129600 s and aDay 1; 0.5 days gives 43200 s,
							// aDay 0 and aHour 12; 0.01 days gives 864 s and aMini 14.
							double aResult = (aRecord.EndTime - GGameEngine.GameMgr.pServerTime) * 24 * 60 * 60;
							if ((byte)(aResult / (24 * 60 * 60)) > 0)
							{
								aDay = (byte)(aResult / (24 * 60 * 60));
							}
							else if ((byte)(aResult / (60 * 60)) > 0)
							{
								aHour = (byte)(aResult / (60 * 60));
							}
							else if ((byte)(aResult / (60)) > 0)
							{
								aMini = (byte)(aResult / 60);
							}
							else if ((byte)(aResult % 60) > 0)
							{
								aMini = 0;
							}

							// Uses the day, hour or minute string. With less than a minute left
							// but still above 0, aMini stays 0 and the minute string is formatted
							// with 0.
							if (aDay > 0) mLotteryTimeLabel.text = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(162), aDay);
							else if (aHour > 0) mLotteryTimeLabel.text = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(242), aHour);
							else if (aMini > 0 || aResult > 0) mLotteryTimeLabel.text = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(243), aMini);
                            mLotteryTimeLabel.gameObject.SetActive(true);
						}
						break;
					case 2:
                        if (mLotteryLabel_F.text == string.Empty)
						{
                            mLotteryLabel_F.text = aRecord.Name;
                            mLotteryLabel_F.gameObject.SetActive(true);

							byte aDay = 0;
							byte aHour = 0;
							byte aMini = 0;
							// Same days/hours/minutes breakdown as for kind 1, written to the _F
							// time label.
							double aResult = (aRecord.EndTime - GGameEngine.GameMgr.pServerTime) * 24 * 60 * 60;
							if ((byte)(aResult / (24 * 60 * 60)) > 0)
							{
								aDay = (byte)(aResult / (24 * 60 * 60));
							}
							else if ((byte)(aResult / (60 * 60)) > 0)
							{
								aHour = (byte)(aResult / (60 * 60));
							}
							else if ((byte)(aResult / (60)) > 0)
							{
								aMini = (byte)(aResult / 60);
							}
							else if ((byte)(aResult % 60) > 0)
							{
								aMini = 0;
							}

							if (aDay > 0) mLotteryTimeLabel_F.text = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(162), aDay);
							else if (aHour > 0) mLotteryTimeLabel_F.text = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(242), aHour);
							else if (aMini > 0 || aResult > 0) mLotteryTimeLabel_F.text = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(243), aMini);
                            mLotteryTimeLabel_F.gameObject.SetActive(true);
						}
						break;
					}
				}
			}
			else
			{
				// Gas kinds are shown only while common flag 3997 is set, the same test
				// CreateFightBtn uses before building their buttons.
				if (!GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, 3997))
					continue;

				// A record named "0" is left out of this pass. Its kind can still get a timer from
				// the second pass below.
				if (GGameEngine.GameMgr.pServerTime >= aRecord.StartTime && GGameEngine.GameMgr.pServerTime < aRecord.EndTime && aRecord.Name != "0")
				{
					for (int j = 0; j < mGasLotteryKind.Length; j++)
					{
                        if (mGasLotteryKind[j] == aRecord.Gasfapon)
                        {
                            // The label shows the name registered for the kind in the gasfapon
                            // file, not this record's own Name.
                            mGasLotteryNameLabel[j].text = GLoadFileMgr.pGasfaponCALFile.GetNameByKind(mGasLotteryKind[j]);
                            mGasLotteryNameLabel[j].gameObject.SetActive(true);

                            byte aDay = 0;
                            byte aHour = 0;
                            byte aMini = 0;
                            // Same days/hours/minutes breakdown as for kind 1, written to this gas
                            // kind's time label.
                            double aResult = (aRecord.EndTime - GGameEngine.GameMgr.pServerTime) * 24 * 60 * 60;
                            if ((byte)(aResult / (24 * 60 * 60)) > 0)
                            {
                                aDay = (byte)(aResult / (24 * 60 * 60));
                            }
                            else if ((byte)(aResult / (60 * 60)) > 0)
                            {
                                aHour = (byte)(aResult / (60 * 60));
                            }
                            else if ((byte)(aResult / (60)) > 0)
                            {
                                aMini = (byte)(aResult / 60);
                            }
                            else if ((byte)(aResult % 60) > 0)
                            {
                                aMini = 0;
                            }

                            if (aDay > 0) mGasLotteryTimeLabel[j].text = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(162), aDay);
                            else if (aHour > 0) mGasLotteryTimeLabel[j].text = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(242), aHour);
                            else if (aMini > 0 || aResult > 0) mGasLotteryTimeLabel[j].text = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(243), aMini);
                            mGasLotteryTimeLabel[j].gameObject.SetActive(true);
                        }
					}
				}
			}
		}

		// Second pass, also gated by flag 3997. It gives running gas kinds a timer even when the
		// first pass skipped them.
		if (!GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, 3997)) 
			return;

		for (int i = 0; i < GLoadFileMgr.pGasfaponCALFile.GetRecordAmount(); i++)
		{
			rGasfaponCALType aRecord = GLoadFileMgr.pGasfaponCALFile.GetRecordByIndex(i);
			if (aRecord == null)
				continue;

			if (aRecord.version != DefineProgram.mLanguageID && aRecord.version != 100)
				continue;

			if (aRecord.StartTime <= 0 || aRecord.EndTime <= 0)
				continue;

			if (GGameEngine.GameMgr.pServerTime >= aRecord.StartTime && GGameEngine.GameMgr.pServerTime < aRecord.EndTime)
			{
				for (int j = 0; j < mGasLotteryKind.Length; j++)
				{
                    // Only kinds whose name label stayed hidden in the first pass get a timer
                    // here, so a timer already filled is not overwritten.
                    if (mGasLotteryKind[j] == aRecord.Gasfapon && !mGasLotteryNameLabel[j].gameObject.activeSelf)
					{
						byte aDay = 0;
						byte aHour = 0;
						byte aMini = 0;
						double aResult = (aRecord.EndTime - GGameEngine.GameMgr.pServerTime) * 24 * 60 * 60;
						if ((byte)(aResult / (24 * 60 * 60)) > 0)
						{
							aDay = (byte)(aResult / (24 * 60 * 60));
						}
						else if ((byte)(aResult / (60 * 60)) > 0)
						{
							aHour = (byte)(aResult / (60 * 60));
						}
						else if ((byte)(aResult / (60)) > 0)
						{
							aMini = (byte)(aResult / 60);
						}
						else if ((byte)(aResult % 60) > 0)
						{
							aMini = 0;
						}

						if (aDay > 0) mGasLotteryTimeLabel[j].text = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(162), aDay);
						else if (aHour > 0) mGasLotteryTimeLabel[j].text = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(242), aHour);
                        else if (aMini > 0 || aResult > 0) mGasLotteryTimeLabel[j].text = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(243), aMini);
						mGasLotteryTimeLabel[j].gameObject.SetActive(true);
					}
				}
			}
		}
    }

    /// <summary>
    /// Sets the flag that PlayLottery_Plural waits on before it closes the bonus panel.
    /// </summary>
    public static void BonusOnClick(object iObject)
    {
        mBonusClick = true;
    }

    public static void ChangeNews(object iObject)
    {
        // Pages through GGameEngine.GameMgr.mLotteryString five entries at a time into
        // mLotteryPostLabel. An argument of 2 moves forward from mNowNewsIdx and 1 moves back.
        // Each entry is followed by a newline except the fifth on a page.
        byte aType = (byte)iObject;
        byte aShowNum = 0;
        ushort aBeginIdx = 0;
        ushort aEndIdx = 0;

        if (aType == 1)
        {
            // With mNowNewsIdx at 5 or less the first page is already showing, so there is nothing
            // before it.
            if (mNowNewsIdx - 5 <= 0)
                return;

            mChangePageBtn[1].SetActive(false);
            mLotteryPostLabel.text = string.Empty;

            // Start of the previous page. From mNowNewsIdx 12 (showing entries 10 and 11), ((12 -
            // 1) / 5) * 5 - 5 = 5, so entries 5 to 9 show; from 10 it gives 0. Values below 10 go
            // straight to 0.
            if (mNowNewsIdx - 10 >= 0)
                aBeginIdx = (ushort)(((mNowNewsIdx - 1) / 5) * 5 - 5);
            else
                aBeginIdx = 0;
            
            aEndIdx = (ushort)(aBeginIdx + 5);
            
            for (int i = aBeginIdx; i < aEndIdx; ++i)
            {
                if (i != mNowNewsIdx && aShowNum != 4)
                {
                    mLotteryPostLabel.text += GGameEngine.GameMgr.mLotteryString[i] + "\n";
                }
                else
                {
                    mLotteryPostLabel.text += GGameEngine.GameMgr.mLotteryString[i];
                }
                
                aShowNum++;
                // mNowNewsIdx follows the last entry written and is moved one past it after the
                // loop.
                mNowNewsIdx = (ushort)i;
                if (aShowNum == 5)
                    break;
            }
            mNowNewsIdx++;
            mChangePageBtn[1].SetActive(true);

            // Back on the first page the previous button hides, and next shows whenever more
            // entries follow.
            if (mNowNewsIdx - 5 <= 0)
            {
                mChangePageBtn[0].SetActive(false);

                if (mNowNewsIdx != GGameEngine.GameMgr.mLotteryString.Count)
                {
                    mChangePageBtn[1].SetActive(true);
                }
            }
            else
            {
                mChangePageBtn[0].SetActive(true);
            }
            
        }
        else
        {
            // At the end of the list there is no next page, so nothing changes.
            if (mNowNewsIdx == GGameEngine.GameMgr.mLotteryString.Count)
                return;

            mChangePageBtn[0].SetActive(false);
            mLotteryPostLabel.text = string.Empty;
            // Example with 12 entries, starting from 0: the first call shows 0 to 4 and leaves
            // mNowNewsIdx at 5; the next shows 5 to 9 (10); the third shows 10 and 11 (12). That
            // equals the count, so next hides and previous shows because 12 - 5 > 0.
            for (int i = mNowNewsIdx; i < GGameEngine.GameMgr.mLotteryString.Count; ++i)
            {
                if (i != GGameEngine.GameMgr.mLotteryString.Count && aShowNum != 4)
                {
                    mLotteryPostLabel.text += GGameEngine.GameMgr.mLotteryString[i] + "\n";
                }
                else
                {
                    mLotteryPostLabel.text += GGameEngine.GameMgr.mLotteryString[i];
                }
                
                aShowNum++;
                mNowNewsIdx = (ushort)i;
                if (aShowNum == 5)
                    break;
            }
            mNowNewsIdx++;

            if (mNowNewsIdx == GGameEngine.GameMgr.mLotteryString.Count)
            {
                mChangePageBtn[1].SetActive(false);

                if (mNowNewsIdx - 5 > 0)
                {
                    mChangePageBtn[0].SetActive(true);
                }
            }
            else
            {
                mChangePageBtn[1].SetActive(true);
            }
        }
    }

    public static void BackBtnClick(object iObject)
    {
		// Only a non-null argument plays the click sound. At stage 1 the back button asks whether
		// to quit the game, with GameQuit as the confirm action. Any other stage slides to mStage
		// - 1 and closes the fan-code box.
		if (iObject != null)
            GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(3, false));

        if (mStage == 1)
        {
            GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox(GLoadFileMgr.pStringsFile.GetTextByID(332), GLoadFileMgr.pStringsFile.GetTextByID(333), 
                new OnUIButtonEvent(GGameEngine.GameMgr.GameQuit)));
            return;
        }

        GGameEngine.Mono.StartCoroutine(UIMove((byte)(mStage - 1)));
        mInputFansUIObj.SetActive(false);
    }

	public static bool CheckRewardLv(byte iJudgeKind, int iJudgeLv)
	{
		// Compares the player level with iJudgeLv by method code: 1 equal, 2 greater, 3 greater or
		// equal, 4 less, 5 less or equal, 6 not equal. Any other code returns false. Example:
		// level 20 with code 3 and value 15 returns true.
		ushort aLv = GGameEngine.GameMgr.mBaseType.LV;
		bool aIsChange = false;

		switch (iJudgeKind)
		{
		case 1:
			if (aLv == iJudgeLv)
			{
				aIsChange = true;
			}
			break;
		case 2:
			if (aLv > iJudgeLv)
			{
				aIsChange = true;
			}
			break;
		case 3:
			if (aLv >= iJudgeLv)
			{
				aIsChange = true;
			}
			break;
		case 4:
			if (aLv < iJudgeLv)
			{
				aIsChange = true;
			}
			break;
		case 5:
			if (aLv <= iJudgeLv)
			{
				aIsChange = true;
			}
			break;
		case 6:
			if (aLv != iJudgeLv)
			{
				aIsChange = true;
			}
			break;
		}

		return aIsChange;
	}

    public static bool CheckRewardFete(byte iJudgeKind, int iJudgeNum)
    {
        // Same six comparison codes as CheckRewardLv, applied to the player's InvitationNums
        // instead of the level.
        ushort aNum = GGameEngine.GameMgr.mBaseType.InvitationNums;
        bool aIsChange = false;

        switch (iJudgeKind)
        {
            case 1:
                if (aNum == iJudgeNum)
                {
                    aIsChange = true;
                }
                break;
            case 2:
                if (aNum > iJudgeNum)
                {
                    aIsChange = true;
                }
                break;
            case 3:
                if (aNum >= iJudgeNum)
                {
                    aIsChange = true;
                }
                break;
            case 4:
                if (aNum < iJudgeNum)
                {
                    aIsChange = true;
                }
                break;
            case 5:
                if (aNum <= iJudgeNum)
                {
                    aIsChange = true;
                }
                break;
            case 6:
                if (aNum != iJudgeNum)
                {
                    aIsChange = true;
                }
                break;
        }

        return aIsChange;
    }

    /// <summary>
    /// 更新可領取獎勵數計算
    /// </summary>
    public static void UpdateRewardTakeNum()
	{ 
		// A reward counts when its prerequisite flag is set or is 0, its prize flag is set and its
		// receive flag is not. The total goes to mCanTakeRewardNum and to the main UI badge.
		ushort aNum = 0;
		
		bool aIsAdd = false;

        // Without the common flag set there is nothing to test, and the previous count stays.
        if (GGameEngine.GameMgr.mBaseType.CommonSF == null)
            return;

        for (int i = 0; i < GGameEngine.GameMgr.mActPrizeData.Count; ++i)
        {
            rPrizeDataType aRec = GGameEngine.GameMgr.mActPrizeData[i];
			// Fan-code rewards are skipped while FanKey is 0; this applies to activity rewards
			// only.
			if (aRec.PartitionInfoAy[0].PartitionType == (int)ePartitionType.FANSCODE && GGameEngine.GameMgr.mSwitchData.FanKey == 0)
				continue;

            if ((GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF,(int)aRec.BeforeFlagID) || aRec.BeforeFlagID == 0))
            {
                // Activity rewards count only while server time is in [StartTime, EndTime).
                // Mission rewards below have no time test here.
                if (GGameEngine.GameMgr.pServerTime >= aRec.StartTime && GGameEngine.GameMgr.pServerTime < aRec.EndTime) 
                {
                    if (!GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, (int)aRec.ReceiveFlagID) && GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, (int)aRec.PrizeFlagID)) 
                    {
						aIsAdd = false;
						// The first partition decides the count. LV and FETE must pass their
						// check; any other type counts at once. The second partition is tested
						// only after an LV or FETE pass, and a failing LV or FETE check there
						// takes the count back. Example: a passing LV check adds 1 and a failing
						// FETE second check removes it, for a net 0.
						if (aRec.PartitionInfoAy[0].PartitionType == (int)ePartitionType.LV)
						{
							if (CheckRewardLv(aRec.PartitionInfoAy[0].PartitionMethod, aRec.PartitionInfoAy[0].PartitionValue))
							{
								aNum++;
								aIsAdd = true;
							}
						}
                        else if (aRec.PartitionInfoAy[0].PartitionType == (int)ePartitionType.FETE)
                        {
                            if (CheckRewardFete(aRec.PartitionInfoAy[0].PartitionMethod, aRec.PartitionInfoAy[0].PartitionValue))
                            {
                                aNum++;
                                aIsAdd = true;
                            }
                        }
						else
						{
							aNum++;
						}

						if (aIsAdd)
						{
							if (aRec.PartitionInfoAy[1].PartitionType == (int)ePartitionType.LV)
							{
								if (!CheckRewardLv(aRec.PartitionInfoAy[1].PartitionMethod, aRec.PartitionInfoAy[1].PartitionValue))
								{
									aNum--;
								}
							}
                            else if (aRec.PartitionInfoAy[1].PartitionType == (int)ePartitionType.FETE)
                            {
                                if (!CheckRewardFete(aRec.PartitionInfoAy[1].PartitionMethod, aRec.PartitionInfoAy[1].PartitionValue))
                                {
                                    aNum--;
                                }
                            }
						}
                    }
                }
            }
        }

        // Mission rewards follow the same partition rules, without the time window and without the
        // fan-code skip.
        for (int i = 0; i < GGameEngine.GameMgr.mMissionData.Count; ++i)
        {
            rPrizeDataType aRec = GGameEngine.GameMgr.mMissionData[i];
            if ((GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, (int)aRec.BeforeFlagID) || aRec.BeforeFlagID == 0))
            {
                if (!GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, (int)aRec.ReceiveFlagID) && GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, (int)aRec.PrizeFlagID))
                {
					aIsAdd = false;
					if (aRec.PartitionInfoAy[0].PartitionType == (int)ePartitionType.LV)
					{
						if (CheckRewardLv(aRec.PartitionInfoAy[0].PartitionMethod, aRec.PartitionInfoAy[0].PartitionValue))
						{
							aNum++;
							aIsAdd = true;
						}
					}
                    else if (aRec.PartitionInfoAy[0].PartitionType == (int)ePartitionType.FETE)
                    {
                        if (CheckRewardFete(aRec.PartitionInfoAy[0].PartitionMethod, aRec.PartitionInfoAy[0].PartitionValue))
                        {
                            aNum++;
                            aIsAdd = true;
                        }
                    }
					else
					{
						aNum++;
					}

					if (aIsAdd)
					{
						if (aRec.PartitionInfoAy[1].PartitionType == (int)ePartitionType.LV)
						{
							if (!CheckRewardLv(aRec.PartitionInfoAy[1].PartitionMethod, aRec.PartitionInfoAy[1].PartitionValue))
							{
								aNum--;
							}
						}
                        else if (aRec.PartitionInfoAy[1].PartitionType == (int)ePartitionType.FETE)
                        {
                            if (!CheckRewardFete(aRec.PartitionInfoAy[1].PartitionMethod, aRec.PartitionInfoAy[1].PartitionValue))
                            {
                                aNum--;
                            }
                        }
                    }
                }
            }
		}
        
		mCanTakeRewardNum = aNum;
		GNewMainUI.UpdateRewardTakeNum(aNum);
    }

	public static ushort GetCanTakeRewardNum()
	{
		return mCanTakeRewardNum;
	}

	public static void CheckIsTakeReward()
	{ 
        if (!mIsInitOver)
            return;

		// Runs once per flagged take: clears the flag and plays sound 46. It then opens a reward
		// box showing the first two prize kinds and amounts of the record whose PrizeFlagID equals
		// mTakeRewardMark, searching activity rewards and then missions.
		if (mIsTakeReward)
		{
			mIsTakeReward = false;
            GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(46, false));

			for (int i = 0; i < GGameEngine.GameMgr.mActPrizeData.Count; ++i)
			{ 
                rPrizeDataType aRec = GGameEngine.GameMgr.mActPrizeData[i];
				if (aRec.PrizeFlagID == mTakeRewardMark)
				{
                    GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_Reward(aRec.PrizeTitle, aRec.PrizeInfoAy[0].PrizeKind, aRec.PrizeInfoAy[0].PrizeNumbers, aRec.PrizeInfoAy[1].PrizeKind, aRec.PrizeInfoAy[1].PrizeNumbers));
					break;
				}
			}

            for (int i = 0; i < GGameEngine.GameMgr.mMissionData.Count; ++i)
            {
                rPrizeDataType aRec = GGameEngine.GameMgr.mMissionData[i];
                if (aRec.PrizeFlagID == mTakeRewardMark)
                {
                    GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_Reward(aRec.PrizeTitle, aRec.PrizeInfoAy[0].PrizeKind, aRec.PrizeInfoAy[0].PrizeNumbers, aRec.PrizeInfoAy[1].PrizeKind, aRec.PrizeInfoAy[1].PrizeNumbers));
                    break;
                }
            }

            // Lets the new-player tutorial move on after a reward is shown.
            GNewPlayerTeachUI.SetNewPlayerStage();
		}
	}

    public static void CheckRewardData()
    {
        // Rebuilds the reward rows and sets each row's state, label, icon and click handler. Rows
        // are filled with activity rewards first, then missions, through one running index aIdx.
        // Row aIdx + 1 therefore matches the "RewardBtn" + (aIdx + 1) name CreateRewardBtn gave
        // it.
        if (!mIsInitOver)
            return;

        if (GGameEngine.GameMgr.mBaseType.CommonSF == null)
            return;

        // CreateRewardBtn also refreshes mActData and mMissionData, so the loops below see the
        // current filtered lists.
        CreateRewardBtn();

        byte aIdx = 0;
        for (int i = 0; i < mActData.Count; ++i)
        {
            rPrizeDataType aRec = mActData[i];
            BoxCollider aBoxCollider = mRewardStageBtn[aIdx].GetComponent<BoxCollider>();

            // Prize flag not set. Rewards of partition type FB_POST and FB_LIKE stay clickable
            // with string 416 and go to their posting handlers. Anything else shows string 199
            // with its collider off.
            if (!GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, (int)aRec.PrizeFlagID))
            {
                if (aRec.PartitionInfoAy[0].PartitionType == (byte)ePartitionType.FB_POST)
                {
                    aBoxCollider.enabled = true;
                    mRewardStageLabel[aIdx].text = "[fff799]" + GLoadFileMgr.pStringsFile.GetTextByID(416) + "[-]";

                    // Both the Button_Ongoing child and the row itself, which has a collider from
                    // CreateRewardBtn, get the handler, so a click anywhere on the row works.
                    mUIActor.OnUIClick(mObjName[0][3] + (aIdx + 1) + "/Button_Ongoing", new OnUIButtonEvent(FaceBookPostClick));
                    mUIActor.OnUIClick(mObjName[0][3] + (aIdx + 1), new OnUIButtonEvent(FaceBookPostClick));
                }
                else if (aRec.PartitionInfoAy[0].PartitionType == (byte)ePartitionType.FB_LIKE)
                {
                    aBoxCollider.enabled = true;
                    mRewardStageLabel[aIdx].text = "[fff799]" + GLoadFileMgr.pStringsFile.GetTextByID(416) + "[-]";

                    mUIActor.OnUIClick(mObjName[0][3] + (aIdx + 1) + "/Button_Ongoing", new OnUIButtonEvent(FaceBookPostClick2));
                    mUIActor.OnUIClick(mObjName[0][3] + (aIdx + 1), new OnUIButtonEvent(FaceBookPostClick2));
                }
                else
                {
                    mRewardStageLabel[aIdx].text = "[fff799]" + GLoadFileMgr.pStringsFile.GetTextByID(199) + "[-]";
                    mRewardStageBtn[aIdx].SetActive(true);
                    aBoxCollider.enabled = false;
                }
                
            }
            else 
            {
				// Prize flag set, so the first partition decides. A passing LV or FETE check, or
				// any other type, enables the row with string 198 in [ff4335] and sends clicks to
				// TakeBtnClick with the prize flag. A failing check disables the row with string
				// 199.
				if (aRec.PartitionInfoAy[0].PartitionType == (int)ePartitionType.LV)
				{
					if (CheckRewardLv(aRec.PartitionInfoAy[0].PartitionMethod, aRec.PartitionInfoAy[0].PartitionValue))
					{
						aBoxCollider.enabled = true;
						mRewardStageLabel[aIdx].text = "[ff4335]" + GLoadFileMgr.pStringsFile.GetTextByID(198) + "[-]";
						mRewardStageBtn[aIdx].SetActive(true);

						mUIActor.OnUIClick(mObjName[0][3] + (aIdx + 1) + "/Button_Ongoing", new OnUIButtonEvent(TakeBtnClick), aRec.PrizeFlagID);
						mUIActor.OnUIClick(mObjName[0][3] + (aIdx + 1), new OnUIButtonEvent(TakeBtnClick), aRec.PrizeFlagID);
					}
					else
					{
						aBoxCollider.enabled = false;
						mRewardStageLabel[aIdx].text = "[fff799]" + GLoadFileMgr.pStringsFile.GetTextByID(199) + "[-]";
						mRewardStageBtn[aIdx].SetActive(true);
					}
				}
                else if (aRec.PartitionInfoAy[0].PartitionType == (int)ePartitionType.FETE)
                {
                    if (CheckRewardFete(aRec.PartitionInfoAy[0].PartitionMethod, aRec.PartitionInfoAy[0].PartitionValue))
                    {
                        aBoxCollider.enabled = true;                        
                        mRewardStageLabel[aIdx].text = "[ff4335]" + GLoadFileMgr.pStringsFile.GetTextByID(198) + "[-]";                        
                        mRewardStageBtn[aIdx].SetActive(true);

                        mUIActor.OnUIClick(mObjName[0][3] + (aIdx + 1) + "/Button_Ongoing", new OnUIButtonEvent(TakeBtnClick), aRec.PrizeFlagID);
                        mUIActor.OnUIClick(mObjName[0][3] + (aIdx + 1), new OnUIButtonEvent(TakeBtnClick), aRec.PrizeFlagID);
                    }
                    else
                    {
                        aBoxCollider.enabled = false;                        
                        mRewardStageLabel[aIdx].text = "[fff799]" + GLoadFileMgr.pStringsFile.GetTextByID(199) + "[-]";                        
                        mRewardStageBtn[aIdx].SetActive(true);
                    }
                }
				else
				{
					aBoxCollider.enabled = true;
					mRewardStageLabel[aIdx].text = "[ff4335]" + GLoadFileMgr.pStringsFile.GetTextByID(198) + "[-]";
					mRewardStageBtn[aIdx].SetActive(true);

                    // Fan-code rewards open the code box instead of sending the take request
                    // directly.
                    if (aRec.PartitionInfoAy[0].PartitionType != (int)ePartitionType.FANSCODE)
                    {
                        mUIActor.OnUIClick(mObjName[0][3] + (aIdx + 1) + "/Button_Ongoing", new OnUIButtonEvent(TakeBtnClick), aRec.PrizeFlagID);
                        mUIActor.OnUIClick(mObjName[0][3] + (aIdx + 1), new OnUIButtonEvent(TakeBtnClick), aRec.PrizeFlagID);
                    }
                    else
                    {
                        mUIActor.OnUIClick(mObjName[0][3] + (aIdx + 1) + "/Button_Ongoing", new OnUIButtonEvent(InputFansCode), aRec.PrizeFlagID);
                        mUIActor.OnUIClick(mObjName[0][3] + (aIdx + 1), new OnUIButtonEvent(InputFansCode), aRec.PrizeFlagID);
                    }
				}

				// The second partition can only disable a row: a failing LV or FETE check here
				// overrides an enabled state set above.
				if (aRec.PartitionInfoAy[1].PartitionType == (int)ePartitionType.LV)
				{
					if (!CheckRewardLv(aRec.PartitionInfoAy[1].PartitionMethod, aRec.PartitionInfoAy[1].PartitionValue))
					{
						aBoxCollider.enabled = false;
						mRewardStageLabel[aIdx].text = "[fff799]" + GLoadFileMgr.pStringsFile.GetTextByID(199) + "[-]";
						mRewardStageBtn[aIdx].SetActive(true);
					}
				}
                else if (aRec.PartitionInfoAy[1].PartitionType == (int)ePartitionType.FETE)
                {
                    if (!CheckRewardFete(aRec.PartitionInfoAy[1].PartitionMethod, aRec.PartitionInfoAy[1].PartitionValue))
                    {
                        aBoxCollider.enabled = false;                        
                        mRewardStageLabel[aIdx].text = "[fff799]" + GLoadFileMgr.pStringsFile.GetTextByID(199) + "[-]";                        
                        mRewardStageBtn[aIdx].SetActive(true);
                    }
                }
            }
            // The icon comes from mItemPicName[PrizeInfoAy[0].PrizeKind - 1], and the kind label
            // uses the same index into mItemKindName.
            mRewardFinishSprite[aIdx].gameObject.SetActive(false);
            mRewardSprite[aIdx].spriteName = mItemPicName[aRec.PrizeInfoAy[0].PrizeKind - 1];

			if (aRec.PrizeInfoAy[0].PrizeKind != (int)ePrizeKindType.Pet)
			{
                // For a non-pet prize the icon sprite is turned back on and any PetBtn child on
                // the row is hidden.
                if (!mRewardSprite[aIdx].gameObject.activeSelf)
                {
                    mRewardSprite[aIdx].gameObject.SetActive(true);

                    if (mRewardBtnObj[aIdx].FindChild("PetBtn") != null)
                    {
                        mRewardBtnObj[aIdx].FindChild("PetBtn").gameObject.SetActive(false);
                    }
                }

				// Label text: the info line, the title, then the first prize name and amount in
				// [fff799]. A second prize with kind above 0 adds a pet's rarity and name, or
				// another kind and amount.
				mRewardKindLabel[aIdx].text = aRec.prizeinfor + "\n" + aRec.PrizeTitle + "\n" + GLoadFileMgr.pStringsFile.GetTextByID(mItemKindName[aRec.PrizeInfoAy[0].PrizeKind - 1]) + ":[fff799]" + aRec.PrizeInfoAy[0].PrizeNumbers + "[-]";
				if (aRec.PrizeInfoAy[1].PrizeKind > 0)
				{
					if (aRec.PrizeInfoAy[1].PrizeKind == (int)ePrizeKindType.Pet)
					{
						rPetType aPetRec = GLoadFileMgr.pPetFile.GetRecordByID(aRec.PrizeInfoAy[1].PrizeNumbers);
						if (aPetRec != null)
						{
							mRewardKindLabel[aIdx].text += "\n" + aPetRec.Rarity + "★" + aPetRec.NAME;
						}
					}
					else
					{
						mRewardKindLabel[aIdx].text += "\n" + GLoadFileMgr.pStringsFile.GetTextByID(mItemKindName[aRec.PrizeInfoAy[1].PrizeKind - 1]) + ":[fff799]" + aRec.PrizeInfoAy[1].PrizeNumbers + "[-]";
					}
				}
			}
			else
            {
                // For pet prizes the number field is a pet ID. The label shows the rarity, a star
                // and the pet name, or ends with an empty line when the ID has no pet record.
                rPetType aPetRec = GLoadFileMgr.pPetFile.GetRecordByID(aRec.PrizeInfoAy[0].PrizeNumbers);
                if (aPetRec != null)
                {
                    mRewardKindLabel[aIdx].text = aRec.prizeinfor + "\n" + aRec.PrizeTitle + "\n" + aPetRec.Rarity + "★" + aPetRec.NAME;
                }
                else
                {
                    mRewardKindLabel[aIdx].text = aRec.prizeinfor + "\n" + aRec.PrizeTitle + "\n" ;
                }

                if (aRec.PrizeInfoAy[1].PrizeKind > 0)
                {
                    if (aRec.PrizeInfoAy[1].PrizeKind == (int)ePrizeKindType.Pet)
                    {
                        aPetRec = GLoadFileMgr.pPetFile.GetRecordByID(aRec.PrizeInfoAy[1].PrizeNumbers);
                        if (aPetRec != null)
                        {
                            mRewardKindLabel[aIdx].text += "\n" + aPetRec.Rarity + "★" + aPetRec.NAME;
                        }
                    }
                    else
                    {
                        mRewardKindLabel[aIdx].text += "\n" + GLoadFileMgr.pStringsFile.GetTextByID(mItemKindName[aRec.PrizeInfoAy[1].PrizeKind - 1]) + ":[fff799]" + aRec.PrizeInfoAy[1].PrizeNumbers + "[-]";
                    }
                }

                // The icon is replaced by a copy of GNewMainUI.mPetBtnObj named PetBtn, placed at
                // (-193, 140, -5) on the row and set up by SetNpcAttr for the prize pet.
                mRewardSprite[aIdx].gameObject.SetActive(false);
                GameObject aObj = GameObject.Instantiate(GNewMainUI.mPetBtnObj) as GameObject;
                aObj.name = "PetBtn";
                mRewardBtnObj[aIdx].AddChild(aObj);
                aObj.LocalPostion(new Vector3(-193f, 140f, -5f));
                aObj.LocalScale(new Vector3(1f, 1f, 1f));
                aObj.SetActive(true);
                aObj.GetComponent<PetAttr>().SetNpcAttr(aObj.transform.localPosition.x, aObj.transform.localPosition.y, (ushort)aRec.PrizeInfoAy[0].PrizeNumbers, 0, 0, 0, 0);
            }
           
            aIdx++;
        }

        // Missions repeat the activity logic, except that an unset prize flag always disables the
        // row with string 199 and there are no posting cases.
        for (int i = 0; i < mMissionData.Count; ++i)
        { 
            rPrizeDataType aRec = mMissionData[i];
            BoxCollider aBoxCollider = mRewardStageBtn[aIdx].GetComponent<BoxCollider>();

            if (!GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, (int)aRec.PrizeFlagID))
            {
                aBoxCollider.enabled = false;
                mRewardStageLabel[aIdx].text = "[fff799]" + GLoadFileMgr.pStringsFile.GetTextByID(199) + "[-]";
                mRewardStageBtn[aIdx].SetActive(true);
            }
            else
            {
				if (aRec.PartitionInfoAy[0].PartitionType == (int)ePartitionType.LV)
				{
					if (CheckRewardLv(aRec.PartitionInfoAy[0].PartitionMethod, aRec.PartitionInfoAy[0].PartitionValue))
					{
						aBoxCollider.enabled = true;
						mRewardStageLabel[aIdx].text = "[ff4335]" + GLoadFileMgr.pStringsFile.GetTextByID(198) + "[-]";
						mRewardStageBtn[aIdx].SetActive(true);

						mUIActor.OnUIClick(mObjName[0][3] + (aIdx + 1) + "/Button_Ongoing", new OnUIButtonEvent(TakeBtnClick), aRec.PrizeFlagID);
						mUIActor.OnUIClick(mObjName[0][3] + (aIdx + 1), new OnUIButtonEvent(TakeBtnClick), aRec.PrizeFlagID);
					}
					else
					{
						aBoxCollider.enabled = false;
						mRewardStageLabel[aIdx].text = "[fff799]" + GLoadFileMgr.pStringsFile.GetTextByID(199) + "[-]";
						mRewardStageBtn[aIdx].SetActive(true);
					}
				}
                else if (aRec.PartitionInfoAy[0].PartitionType == (int)ePartitionType.FETE)
                {
                    if (CheckRewardFete(aRec.PartitionInfoAy[0].PartitionMethod, aRec.PartitionInfoAy[0].PartitionValue))
                    {
                        aBoxCollider.enabled = true;                        
                        mRewardStageLabel[aIdx].text = "[ff4335]" + GLoadFileMgr.pStringsFile.GetTextByID(198) + "[-]";                        
                        mRewardStageBtn[aIdx].SetActive(true);

                        mUIActor.OnUIClick(mObjName[0][3] + (aIdx + 1) + "/Button_Ongoing", new OnUIButtonEvent(TakeBtnClick), aRec.PrizeFlagID);
                        mUIActor.OnUIClick(mObjName[0][3] + (aIdx + 1), new OnUIButtonEvent(TakeBtnClick), aRec.PrizeFlagID);
                    }
                    else
                    {
                        aBoxCollider.enabled = false;                        
                        mRewardStageLabel[aIdx].text = "[fff799]" + GLoadFileMgr.pStringsFile.GetTextByID(199) + "[-]";                        
                        mRewardStageBtn[aIdx].SetActive(true);
                    }
                }
				else
				{
					aBoxCollider.enabled = true;
					mRewardStageLabel[aIdx].text = "[ff4335]" + GLoadFileMgr.pStringsFile.GetTextByID(198) + "[-]";
					mRewardStageBtn[aIdx].SetActive(true);

                    if (aRec.PartitionInfoAy[0].PartitionType != (int)ePartitionType.FANSCODE)
                    {
                        mUIActor.OnUIClick(mObjName[0][3] + (aIdx + 1) + "/Button_Ongoing", new OnUIButtonEvent(TakeBtnClick), aRec.PrizeFlagID);
                        mUIActor.OnUIClick(mObjName[0][3] + (aIdx + 1), new OnUIButtonEvent(TakeBtnClick), aRec.PrizeFlagID);
                    }
                    else
                    {
                        mUIActor.OnUIClick(mObjName[0][3] + (aIdx + 1) + "/Button_Ongoing", new OnUIButtonEvent(InputFansCode), aRec.PrizeFlagID);
                        mUIActor.OnUIClick(mObjName[0][3] + (aIdx + 1), new OnUIButtonEvent(InputFansCode), aRec.PrizeFlagID);
                    }
				}

				if (aRec.PartitionInfoAy[1].PartitionType == (int)ePartitionType.LV)
				{
					if (!CheckRewardLv(aRec.PartitionInfoAy[1].PartitionMethod, aRec.PartitionInfoAy[1].PartitionValue))
					{
						aBoxCollider.enabled = false;
						mRewardStageLabel[aIdx].text = "[fff799]" + GLoadFileMgr.pStringsFile.GetTextByID(199) + "[-]";
						mRewardStageBtn[aIdx].SetActive(true);
					}
				}
                else if (aRec.PartitionInfoAy[1].PartitionType == (int)ePartitionType.FETE)
                {
                    if (!CheckRewardFete(aRec.PartitionInfoAy[1].PartitionMethod, aRec.PartitionInfoAy[1].PartitionValue))
                    {
                        aBoxCollider.enabled = false;                        
                        mRewardStageLabel[aIdx].text = "[fff799]" + GLoadFileMgr.pStringsFile.GetTextByID(199) + "[-]";                        
                        mRewardStageBtn[aIdx].SetActive(true);
                    }
                }
            }
            mRewardFinishSprite[aIdx].gameObject.SetActive(false);
            mRewardSprite[aIdx].spriteName = mItemPicName[aRec.PrizeInfoAy[0].PrizeKind - 1];

			if (aRec.PrizeInfoAy[0].PrizeKind != (int)ePrizeKindType.Pet)
			{
                if (!mRewardSprite[aIdx].gameObject.activeSelf)
                {
                    mRewardSprite[aIdx].gameObject.SetActive(true);

                    if (mRewardBtnObj[aIdx].FindChild("PetBtn") != null)
                    {
                        mRewardBtnObj[aIdx].FindChild("PetBtn").gameObject.SetActive(false);
                    }
                }

				mRewardSprite[aIdx].spriteName = mItemPicName[aRec.PrizeInfoAy[0].PrizeKind - 1];
				mRewardKindLabel[aIdx].text = aRec.prizeinfor + "\n" + aRec.PrizeTitle + "\n" + GLoadFileMgr.pStringsFile.GetTextByID(mItemKindName[aRec.PrizeInfoAy[0].PrizeKind - 1]) + ":[fff799]" + aRec.PrizeInfoAy[0].PrizeNumbers + "[-]";
				if (aRec.PrizeInfoAy[1].PrizeKind > 0)
				{
					if (aRec.PrizeInfoAy[1].PrizeKind == (int)ePrizeKindType.Pet)
					{
						rPetType aPetRec = GLoadFileMgr.pPetFile.GetRecordByID(aRec.PrizeInfoAy[1].PrizeNumbers);
						if (aPetRec != null)
						{
							mRewardKindLabel[aIdx].text += "\n" + aPetRec.Rarity + "★" + aPetRec.NAME;
						}
					}
					else
					{
						mRewardKindLabel[aIdx].text += "\n" + GLoadFileMgr.pStringsFile.GetTextByID(mItemKindName[aRec.PrizeInfoAy[1].PrizeKind - 1]) + ":[fff799]" + aRec.PrizeInfoAy[1].PrizeNumbers + "[-]";
					}
				}
			}
			else
			{
				rPetType aPetRec = GLoadFileMgr.pPetFile.GetRecordByID(aRec.PrizeInfoAy[0].PrizeNumbers);
				if (aPetRec != null)
				{
					mRewardKindLabel[aIdx].text = aRec.prizeinfor + "\n" + aRec.PrizeTitle + "\n" + aPetRec.Rarity + "★" + aPetRec.NAME;
				}
                else
                {
                    mRewardKindLabel[aIdx].text = aRec.prizeinfor + "\n" + aRec.PrizeTitle + "\n";
                }

				if (aRec.PrizeInfoAy[1].PrizeKind > 0)
				{
					if (aRec.PrizeInfoAy[1].PrizeKind == (int)ePrizeKindType.Pet)
					{
						aPetRec = GLoadFileMgr.pPetFile.GetRecordByID(aRec.PrizeInfoAy[1].PrizeNumbers);
						if (aPetRec != null)
						{
							mRewardKindLabel[aIdx].text += "\n" + aPetRec.Rarity + "★" + aPetRec.NAME;
						}
					}
					else
					{
						mRewardKindLabel[aIdx].text += "\n" + GLoadFileMgr.pStringsFile.GetTextByID(mItemKindName[aRec.PrizeInfoAy[1].PrizeKind - 1]) + ":[fff799]" + aRec.PrizeInfoAy[1].PrizeNumbers + "[-]";
					}
				}

                mRewardSprite[aIdx].gameObject.SetActive(false);
				GameObject aObj = GameObject.Instantiate(GNewMainUI.mPetBtnObj) as GameObject;
				aObj.name = "PetBtn";
				mRewardBtnObj[aIdx].AddChild(aObj);
                aObj.LocalPostion(new Vector3(-193f, 140f, -5f));
				aObj.LocalScale(new Vector3(1f, 1f, 1f));
				aObj.SetActive(true);
				aObj.GetComponent<PetAttr>().SetNpcAttr(aObj.transform.localPosition.x, aObj.transform.localPosition.y, (ushort)aRec.PrizeInfoAy[0].PrizeNumbers, 0, 0, 0, 0);
			}

            aIdx++;
        }
    }

	public static void CreateRewardBtn()
	{
        GameObject aObj = null;
        
        // Counts the rewards that pass the filters below; it becomes mRewardBtnNum.
        byte aPageCount = 0;
        // Rows from the previous build are destroyed immediately, before the arrays are replaced.
        for (int i = 0; i < mRewardBtnNum; ++i)
        {
            UnityEngine.Object.DestroyImmediate(mRewardBtnObj[i]);
            UnityEngine.Object.DestroyImmediate(mRewardFinishSprite[i]);
            UnityEngine.Object.DestroyImmediate(mRewardSprite[i]);
            UnityEngine.Object.DestroyImmediate(mRewardKindLabel[i]);
            UnityEngine.Object.DestroyImmediate(mRewardStageBtn[i]);
            UnityEngine.Object.DestroyImmediate(mRewardStageLabel[i]);
        }
        
        mRewardClipPanel.RemoveAllChild();
        mMissionData.Clear();
        for (int i = 0; i < GGameEngine.GameMgr.mMissionData.Count; ++i)
        {
            rPrizeDataType aRec = GGameEngine.GameMgr.mMissionData[i];
            // When start and end times are both above 0 they form a window [StartTime, EndTime).
            // If either is 0 or less, the reward is listed regardless of time.
            if (aRec.StartTime > 0 && aRec.EndTime > 0)
            {
                if (GGameEngine.GameMgr.pServerTime < aRec.StartTime || GGameEngine.GameMgr.pServerTime >= aRec.EndTime)
                {
                    continue;
                }
            }

			// BeforeFlagID 0 means no prerequisite; otherwise that common flag must be set.
			// Rewards whose receive flag is set are dropped.
			if (!GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, (int)aRec.BeforeFlagID) && aRec.BeforeFlagID != 0)
            {
                continue;
            }

            if (GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, (int)aRec.ReceiveFlagID))
            {
                continue;
            }

            mMissionData.Add(aRec);
            aPageCount++;
        }

        mActData.Clear();
        for (int i = 0; i < GGameEngine.GameMgr.mActPrizeData.Count; ++i)
        {
            rPrizeDataType aRec = GGameEngine.GameMgr.mActPrizeData[i];
			// Fan-code rewards are left out while FanKey is 0, the same rule UpdateRewardTakeNum
			// applies.
			if (aRec.PartitionInfoAy[0].PartitionType == (int)ePartitionType.FANSCODE && GGameEngine.GameMgr.mSwitchData.FanKey == 0)
				continue;

            if (aRec.StartTime > 0 && aRec.EndTime > 0)
            {
                if (GGameEngine.GameMgr.pServerTime < aRec.StartTime || GGameEngine.GameMgr.pServerTime >= aRec.EndTime)
                {
                    continue;
                }
            }

			if (!GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, (int)aRec.BeforeFlagID) && aRec.BeforeFlagID != 0)
			{
				continue;
			}

            if (GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, (int)aRec.ReceiveFlagID))
            {
                continue;
            }

            mActData.Add(aRec);
			aPageCount++;
        }
        mRewardBtnNum = aPageCount;
        
		// PageCount is the smaller of the row count and mRewardPageCount: 6 rows give 4, and 2
		// rows give 2.
		if (mRewardBtnNum >= mRewardPageCount)
			PageCount = mRewardPageCount;
		else
			PageCount = mRewardBtnNum;

        mRewardBtnObj = new GameObject[mRewardBtnNum];
        mRewardFinishSprite = new UISprite[mRewardBtnNum];
        mRewardSprite = new UISprite[mRewardBtnNum];
        mRewardKindLabel = new UILabel[mRewardBtnNum];
        mRewardStageLabel = new UILabel[mRewardBtnNum];
        mRewardStageBtn = new GameObject[mRewardBtnNum];

		for (int i = 0; i < mRewardBtnNum; ++i)
		{
			aObj = GameObject.Instantiate(GNewMainUI.mRewardObj) as GameObject;
			// The name must match the mObjName[0][3] path plus the same 1-based number that
			// CheckRewardData registers clicks on.
			aObj.name = "RewardBtn" + (i + 1);
            mRewardClipPanel.AddChild(aObj);
            mRewardBtnObj[i] = aObj;
            // Row i sits at y 13 + i * -137; row 3 lands at -398.
            mRewardBtnObj[i].transform.localPosition = new Vector3(0f, 13f + (i * mRewardSpacingY), 0f);
            mRewardBtnObj[i].transform.localScale = new Vector3(1f, 1f, 1f);
			mRewardFinishSprite[i] = mRewardBtnObj[i].FindChild("Sprite (Reward_iconfinsh_04a)").GetComponent<UISprite>();
			mRewardSprite[i] = mRewardBtnObj[i].FindChild("Sprite (shop_bigcoin_06a)").GetComponent<UISprite>();
			mRewardKindLabel[i] = mRewardBtnObj[i].FindChild("word_Prize").GetComponent<UILabel>();
			mRewardKindLabel[i].font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
			mRewardStageLabel[i] = mRewardBtnObj[i].FindChild("Button_Ongoing/word_Ongoing").GetComponent<UILabel>();
			mRewardStageLabel[i].font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
			mRewardStageBtn[i] = mRewardBtnObj[i].FindChild("Button_Ongoing").gameObject;
		}

        for (int i = 0; i < mRewardBtnNum; ++i)
        {
            // Each row gets a trigger collider 592 by 135, centered 141 above its origin, as its
            // click area. It also gets a UIDragPanelContents linked to the reward drag panel, so
            // dragging on a row scrolls the list.
            mRewardBtnObj[i].AddComponent<BoxCollider>();
            mRewardBtnObj[i].GetComponent<BoxCollider>().isTrigger = true;
            mRewardBtnObj[i].GetComponent<BoxCollider>().center = new Vector3(0f, 141f, -2.5f);
            mRewardBtnObj[i].GetComponent<BoxCollider>().size = new Vector3(592f, 135f, 0f);

            mRewardBtnObj[i].AddComponent<UIDragPanelContents>();
            mRewardBtnObj[i].GetComponent<UIDragPanelContents>().draggablePanel = mRewardDragPanel;

			// With 4 or fewer rows the drag contents are switched off, so the list stays fixed.
			if (mRewardBtnNum <= 4)
			{
                mRewardBtnObj[i].GetComponent<UIDragPanelContents>().enabled = false;
			}
            mRewardBtnObj[i].SetActive(true);
        }

		// The thumb is sized to the visible share of the 560-unit track. With 8 rows mScaleY is
		// 70, the thumb is 280 high, and mScrollPosY = -46 + (560 - 280) / 2 = 94, which puts its
		// top at the track's top (234).
		if (mRewardBtnNum > mRewardPageCount)
		{
			mScaleY = 560f / mRewardBtnNum;
            if (mScrollPic != null)
            {
                mScrollPic.transform.localScale = new Vector3(12f, mScaleY * mRewardPageCount, 0);
            }
			mScrollPosY = -46f + (560f - (mScaleY * mRewardPageCount)) / 2;

            if (mScrollPic != null)
            {
                mScrollPic.transform.localPosition = new Vector3(309f, mScrollPosY, 0);
                mScrollPic.SetActive(true);
            }

            if (mScrollBg != null)
            {
                mScrollBg.SetActive(true);
            }
		}
		else
		{
            if (mScrollPic != null)
            {
                mScrollPic.SetActive(false);
            }

            if (mScrollBg != null)
            {
                mScrollBg.SetActive(false);
            }
		}
	}

	public static void RewardInfoClick(object iObject)
	{
        // Shows the info text of the reward whose PrizeFlagID matches the ushort argument,
        // searching activity rewards before missions. Nothing happens when there is no match.
        for (int i = 0; i < GGameEngine.GameMgr.mActPrizeData.Count; ++i)
        {
            rPrizeDataType aRec = GGameEngine.GameMgr.mActPrizeData[i];
            if (aRec.PrizeFlagID == (ushort)iObject)
            {
                GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(string.Empty, aRec.prizeinfor));
                return;
            }
        }

        for (int i = 0; i < GGameEngine.GameMgr.mMissionData.Count; ++i)
        {
            rPrizeDataType aRec = GGameEngine.GameMgr.mMissionData[i];
            if (aRec.PrizeFlagID == (ushort)iObject)
            {
                GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(string.Empty, aRec.prizeinfor));
                return;
            }
        }
	}

    public static void TakeBtnClick(object iObject)
    {
        // Clicks during the cooldown are ignored. Otherwise the take request is sent, the prize
        // flag is kept for CheckIsTakeReward, and the 0.1 s cooldown starts for Update to count
        // down.
        if (mIntervalTime != 0f)
            return;

		GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1, false));
        GGameEngine.GameMgr.pSocketMgr.Send_34_7_TakeReward((ushort)iObject);
        mTakeRewardMark = (ushort)iObject;
        mIsTakeReward = true;
        mIntervalTime = 0.1f;
    }

    public static void FaceBookPostClick(object iObject)
    {
        GNewMainUI.GNewMainUI_PostFaceBook();
    }

    public static void FaceBookPostClick2(object iObject)
    {
        GNewMainUI.GNewMainUI_PostFirstFB();
    }

	public static void InputFansCode(object iObject)
	{
		// Opens the fan-code box with an empty code and keeps the reward's prize flag, which
		// SendFansCode sends with the code.
		GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1, false));
		mInputFansUIObj.SetActive(true);
		mFansCodeLabel.text = string.Empty;
		mTakeRewardMark = (ushort)iObject;
	}
	
	public static void SendFansCode(object iObject)
	{
		// An argument of 1 comes from the confirm button: a non-empty code is sent and the result
		// is flagged for CheckIsTakeReward. Every value then closes the box, so 2 from the
		// backdrop only closes it.
		byte aType = (byte)iObject;
		if (aType == 1)
		{
			GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1, false));
			if (mFansCodeLabel.text != string.Empty)
			{
				GGameEngine.GameMgr.pSocketMgr.Send_34_14_SendFansCode(mFansCodeLabel.text, mTakeRewardMark);
				mIsTakeReward = true;
			}
		}
			   
		mInputFansUIObj.SetActive(false);
	}

    public static void CreateFightBtn()
    {
        // Rebuilds the draw buttons. It collects the active gas kinds, creates one button per
        // fixed draw and per gas kind, binds timer and badge labels, registers clicks and sizes
        // the scrollbar, then fills the timers through SetLotteryText.
        GameObject aObj = null;
        Vector3 aVec;
        aVec = new Vector3();

        // Keys "1", "2", ... record gas kinds in the order found. ContainsValue drops a second
        // record of a kind already taken, and the keys rebuild that order into mGasLotteryKind.
        Dictionary<string, int> aLotteryKindList = new Dictionary<string, int>();
        byte aLotteryKindNum = 0;

        for (int i = 0; i < mFightBtnNum; ++i)
        {
            UnityEngine.Object.DestroyImmediate(mFightBtnObj[i]);
        }
        mLotteryClipPanel.RemoveAllChild();

		// Gas kinds are gathered only while common flag 3997 is set; otherwise mGasLotteryKind and
		// its label arrays keep their previous contents.
		if (GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, 3997))
		{
			for (int i = 0; i < GLoadFileMgr.pGasfaponCALFile.GetRecordAmount(); i++)
			{
				rGasfaponCALType aRec = GLoadFileMgr.pGasfaponCALFile.GetRecordByIndex(i);
				if (aRec.version != DefineProgram.mLanguageID && aRec.version != 100)
					continue;

				// Kinds 1 and 2 belong to the fixed buttons, so only higher kinds get buttons
				// here.
				if (aRec.Gasfapon < 3)
					continue;

				if (aLotteryKindList.ContainsValue(aRec.Gasfapon))
					continue;

				if (aRec.StartTime <= 0 || aRec.EndTime <= 0)
					continue;
				if (GGameEngine.GameMgr.pServerTime < aRec.StartTime || GGameEngine.GameMgr.pServerTime >= aRec.EndTime)
					continue;

				aLotteryKindNum++;
				aLotteryKindList.Add(aLotteryKindNum.ToString(), aRec.Gasfapon);
			}

			mGasLotteryKind = new int[aLotteryKindList.Count];
			mGasLotteryTimeLabel = new UILabel[aLotteryKindList.Count];
            mGasLotteryNameLabel = new UILabel[aLotteryKindList.Count];

            for (int i = 0; i < aLotteryKindList.Count; ++i)
			{
				mGasLotteryKind[i] = aLotteryKindList[(i+1).ToString()];
			}
		}

        aLotteryKindList.Clear();
        aLotteryKindList = null;
        	
		// Total buttons is the fixed count plus the gas kinds. If mBtnTitleNum[2] were 3 and two
		// gas kinds were running, there would be 5 buttons: 0 and 1 titled from mBtnTitle[3][1]
		// and [3][2], 2 and 3 for gas kinds 0 and 1, and 4 titled from mBtnTitle[3][3].
		mFightBtnNum = GNewMainUI.mBtnTitleNum[2] + aLotteryKindNum;
        if (mFightBtnNum >= 3)
        {
            mFunBtnPageCount = 3;
        }
        else
        {
            mFunBtnPageCount = mFightBtnNum;
        }

        mFightBtnObj = new GameObject[mFightBtnNum];
        aLotteryKindNum = 0;
        for (int i = 0; i < mFightBtnNum; ++i)
        {
            aObj = GameObject.Instantiate(GNewMainUI.mObj) as GameObject;
            aObj.name = "FightBtn" + (i + 1);
            mLotteryClipPanel.AddChild(aObj);
            mFightBtnObj[i] = aObj;
            // The first five buttons start off-screen at x 1000 for the tweens to bring in; later
            // ones are placed at x 0 and shown by Update when scrolled into view. Button i is at y
            // -25 - 100 i.
            if (i < 5)
            {
                mFightBtnObj[i].transform.localPosition = new Vector3(1000f, -25f + i * -100, 0f);
            }
            else
            {
                mFightBtnObj[i].transform.localPosition = new Vector3(0f, -25f + i * -100, 0f);
            }
            
            mFightBtnObj[i].transform.localScale = new Vector3(1f, 1f, 1f);
            if (i < 2 || i == mFightBtnNum - 1)
            {
                mFightBtnObj[i].FindChild("event/word_event").GetComponent<UILabel>().font = GNewMainUI.mFontObj.GetComponent<UIFont>();
                if (i < 2)
                {
                    mFightBtnObj[i].FindChild("event/word_event").GetComponent<UILabel>().text = GLoadFileMgr.pStringsFile.GetTextByID(GNewMainUI.mBtnTitle[3][i+1]);
                }
                else
                {
                    mFightBtnObj[i].FindChild("event/word_event").GetComponent<UILabel>().text = GLoadFileMgr.pStringsFile.GetTextByID(GNewMainUI.mBtnTitle[3][3]);
                }
            }
            else
            {
                // Buttons between the first two and the last one take the next gas kind's name and
                // the alternate background, and bind that kind's name and time labels.
                mFightBtnObj[i].FindChild("event/word_event").GetComponent<UILabel>().text = GLoadFileMgr.pGasfaponCALFile.GetGasfaponNameByKind(mGasLotteryKind[aLotteryKindNum]);
				mFightBtnObj[i].FindChild("event/Background").GetComponent<UISlicedSprite>().spriteName = "Share_but_02a";

                mGasLotteryNameLabel[aLotteryKindNum] = mFightBtnObj[i].FindChild("event/word_treasure").GetComponent<UILabel>();
                mGasLotteryNameLabel[aLotteryKindNum].font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
                mGasLotteryNameLabel[aLotteryKindNum].pivot = UIWidget.Pivot.Left;
                mGasLotteryNameLabel[aLotteryKindNum].LocalPostion(new Vector3(-197, 9f, -5.504173f));
                mGasLotteryNameLabel[aLotteryKindNum].gameObject.SetActive(false);

                mGasLotteryTimeLabel[aLotteryKindNum] = mFightBtnObj[i].FindChild("event/word_treasure_time").GetComponent<UILabel>();
				mGasLotteryTimeLabel[aLotteryKindNum].font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
				mGasLotteryTimeLabel[aLotteryKindNum].pivot = UIWidget.Pivot.Left;
				mGasLotteryTimeLabel[aLotteryKindNum].LocalPostion(new Vector3(-197, -23.82278f, -5.504173f));
				mGasLotteryTimeLabel[aLotteryKindNum].gameObject.SetActive(false);
				aLotteryKindNum++;
			}
            aVec = mFightBtnObj[i].FindChild("event/word_event").GetComponent<UILabel>().transform.localPosition;
            aVec.z = -1f;
            mFightBtnObj[i].FindChild("event/word_event").GetComponent<UILabel>().LocalPostion(aVec);
        }

        // The first button carries the friend-draw badge and the _F timer labels, the second the
        // labels for kind 1, and the last button the reward badge.
        mLotteryNumLabel = mFightBtnObj[0].FindChild("event/notify_nb").GetComponent<UILabel>();
        mLotteryNumSprite = mFightBtnObj[0].FindChild("event/notify_01a").gameObject;

        mMoneyLotteryLabel = mFightBtnObj[1].FindChild("event/word_treasure").GetComponent<UILabel>();
        mMoneyLotteryLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mMoneyLotteryLabel.pivot = UIWidget.Pivot.Left;
        mMoneyLotteryLabel.LocalPostion(new Vector3(-197, 9f, -5.504173f));
        mMoneyLotteryLabel.gameObject.SetActive(false);
        mLotteryTimeLabel = mFightBtnObj[1].FindChild("event/word_treasure_time").GetComponent<UILabel>();
        mLotteryTimeLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mLotteryTimeLabel.pivot = UIWidget.Pivot.Left;
        mLotteryTimeLabel.LocalPostion(new Vector3(-197, -23.82278f, -5.504173f));
        mLotteryTimeLabel.gameObject.SetActive(false);

        mLotteryLabel_F = mFightBtnObj[0].FindChild("event/word_treasure").GetComponent<UILabel>();
        mLotteryLabel_F.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mLotteryLabel_F.pivot = UIWidget.Pivot.Left;
        mLotteryLabel_F.LocalPostion(new Vector3(-197, 9f, -5.504173f));
        mLotteryLabel_F.gameObject.SetActive(false);
        mLotteryTimeLabel_F = mFightBtnObj[0].FindChild("event/word_treasure_time").GetComponent<UILabel>();
        mLotteryTimeLabel_F.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mLotteryTimeLabel_F.pivot = UIWidget.Pivot.Left;
        mLotteryTimeLabel_F.LocalPostion(new Vector3(-197, -23.82278f, -5.504173f));
        mLotteryTimeLabel_F.gameObject.SetActive(false);

        mRewardNumLabel = mFightBtnObj[mFightBtnNum - 1].FindChild("event/notify_nb").GetComponent<UILabel>();
        mRewardNumSprite = mFightBtnObj[mFightBtnNum - 1].FindChild("event/notify_01a").gameObject;

        // Each button's event child gets drag contents for the draw panel, disabled when there are
        // 3 or fewer buttons, and a click handler that receives its 1-based index.
        for (int i = 0; i < mFightBtnNum; i++)
        {
            UIDragPanelContents aContents = mFightBtnObj[i].FindChild("event").AddComponent<UIDragPanelContents>();
            aContents.draggablePanel = mLotteryDragPanel;

            if (mFightBtnNum <= 3)
            {
                aContents.enabled = false;
            }
            mFightBtnObj[i].SetActive(true);
            
            mUIActor.OnUIClick(mObjName[0][1] + (i + 1) + "/event", new OnUIButtonEvent(FightBtnClick), (byte)(i + 1));
        }

        if (mFightBtnNum > 3)
        {
            // Thumb example: 5 buttons give mFucBtnScaleY 60 and a thumb 180 high, and
            // mFucBtnScrollPosY = 50 + (300 - 180) / 2 = 110. The thumb then spans 20 to 200, at
            // the top of the -100 to 200 track.
            mFucBtnScaleY = 300f / mFightBtnNum;
            
            if (mFucBtnScrollPic != null)
            {
                mFucBtnScrollPic.transform.localScale = new Vector3(12f, mFucBtnScaleY * 3, 0);
            }
            
            mFucBtnScrollPosY = 50f + (300f - (mFucBtnScaleY * 3)) / 2;

            if (mFucBtnScrollPic != null)
            {
                mFucBtnScrollPic.transform.localPosition = new Vector3(309f, mFucBtnScrollPosY, 0);
                mFucBtnScrollPic.SetActive(true);
            }

            if (mFucBtnScrollBg != null)
            {
                mFucBtnScrollBg.SetActive(true);
            }
        }

		// Timers are filled last because SetLotteryText writes to the labels bound above.
		SetLotteryText();
    }

    public static void BackTopStage()
    {
        // A full bag opens a three-button box wired to GNewMainUI.ExpansionBag, OpenPetMix and
        // OpenSellPet instead of returning to the list.
        if (GHeroUI.BagIsUpperLimit() > 0)
        {
            string aMsg = GLoadFileMgr.pStringsFile.GetTextByID(136) + "\n" + GHeroUI.GetBagNumString();
            GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_ThreeBtn(aMsg, new OnUIButtonEvent(GNewMainUI.ExpansionBag), new OnUIButtonEvent(GNewMainUI.OpenPetMix), new OnUIButtonEvent(GNewMainUI.OpenSellPet)));
            return;
        }

        // When not already at stage 1 and no move is running, the menu is shown and UIMoveIn
        // rebuilds and slides in the buttons directly, with no slide-out first.
        if (mStage != 1 && mIsMoveOver)
        {
            GGUIController.ShowMenu("LotteryUI");
            SetMainPanelAct(true);

            mIsMoveOver = false;
            mStage = 1;
            UIMoveIn();
            mIsMoveOver = true;
        }
    }

    public static void CheckStage(byte iOldFuncKind, byte iNewFuncKind)
    {
        // Slides out when the function changes or the screen is not at stage 1. mStage is reset to
        // 0 only on a function change, which lets the next BackTopStage rebuild the list.
        if (iOldFuncKind != iNewFuncKind || mStage != 1)
        {
            UIMoveOut();
            if (iOldFuncKind != iNewFuncKind)
            {
                mStage = 0;
            }
        }
    }

	public static void OpenRewardlUI()
	{
        // Opens the reward list directly: sets stage 1 and acts as if the last draw button, the
        // reward entry, were clicked. It depends on mFightBtnNum from an earlier CreateFightBtn.
        GGUIController.ShowMenu("LotteryUI");
        mStage = 1;
		FightBtnClick((byte)mFightBtnNum);
	}

    public static void FightBtnClick(object iObject)
    {
        // Stage 1 leads to 2 and stage 2 to 3; any other stage leaves Next_Stage at 0.
        byte Next_Stage = 0;
        if (!mIsMoveOver)
            return;
		GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1, false));
        mFightIdx = (byte)iObject;
        if (mStage == 1)
        {
            Next_Stage = 2;
        }
        else if (mStage == 2)
        {
            Next_Stage = 3;
        }

        // The last button opens the reward list through CheckRewardData and UIMove. Other buttons
        // check bag space, hide the draw list and open a confirmation whose buttons call
        // YesBtnClick or NoBtnClick.
        if (mFightIdx == mFightBtnNum)
        {
            CheckRewardData();
            GGameEngine.Mono.StartCoroutine(UIMove(Next_Stage));
        }
        else
        {
            if (GHeroUI.BagIsUpperLimit() > 0)
            {
                string aMsg = GLoadFileMgr.pStringsFile.GetTextByID(136) + "\n" + GHeroUI.GetBagNumString();
                GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_ThreeBtn(aMsg, new OnUIButtonEvent(GNewMainUI.ExpansionBag), new OnUIButtonEvent(GNewMainUI.OpenPetMix), new OnUIButtonEvent(GNewMainUI.OpenSellPet)));
                return;
            }
            SetMainPanelAct(false);

            string aText = string.Empty;
            uint aPrice = 0;
            // Button 1 uses FriendlyValue, and aPrice / 200 is shown as the number of draws. Below
            // 200 only one button is offered, and it restores the list.
            if (mFightIdx == 1)
            {
                aPrice = GGameEngine.GameMgr.mBaseType.FriendlyValue;
                if (aPrice < 200)
                {
                    aText = GLoadFileMgr.pStringsFile.GetTextByID(mMegBoxText[4]) + aPrice + GLoadFileMgr.pStringsFile.GetTextByID(mMegBoxText[5]) + (int)(aPrice / 200) + GLoadFileMgr.pStringsFile.GetTextByID(mMegBoxText[1]);
                    GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(string.Empty, aText, new OnUIButtonEvent(NoBtnClick)));
                }
                else
                {
                    aText = GLoadFileMgr.pStringsFile.GetTextByID(mMegBoxText[4]) + aPrice + GLoadFileMgr.pStringsFile.GetTextByID(mMegBoxText[5]) + (int)(aPrice / 200);

                    // Example: FriendlyValue 650 gives aNum 3 and a custom confirm label of 3
                    // followed by string 338. From 2200 up the count is capped at 10, the same cap
                    // YesBtnClick sends.
                    int aNum = GGameEngine.GameMgr.mBaseType.FriendlyValue / 200;
                    if (aNum <= 1)
                    {
                        GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox(string.Empty, aText, new OnUIButtonEvent(YesBtnClick), new OnUIButtonEvent(NoBtnClick)));
                    }
                    else
                    {
                        if (aNum > 10)
                        {
                            aNum = 10;
                        }
                        GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_BtnText(string.Empty, aText, new OnUIButtonEvent(YesBtnClick), new OnUIButtonEvent(NoBtnClick), (aNum) + GLoadFileMgr.pStringsFile.GetTextByID(338)));
                    }
                }
            }
            else
            {
                // Other buttons use the sum of the two GoldMoney parts in steps of 150. Below 150
                // the confirm button goes to GNewMainUI.GotoBuyStone instead of drawing.
                aPrice = GGameEngine.GameMgr.mBaseType.GoldMoney.Fake + GGameEngine.GameMgr.mBaseType.GoldMoney.Real;
                if (aPrice < 150)
                {
                    aText = GLoadFileMgr.pStringsFile.GetTextByID(mMegBoxText[2]) + aPrice + GLoadFileMgr.pStringsFile.GetTextByID(mMegBoxText[3]) + (int)(aPrice / 150) + GLoadFileMgr.pStringsFile.GetTextByID(mMegBoxText[0]);
                    GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox(string.Empty, aText, new OnUIButtonEvent(GNewMainUI.GotoBuyStone), new OnUIButtonEvent(NoBtnClick)));
                }
                else
                {
                    aText = GLoadFileMgr.pStringsFile.GetTextByID(mMegBoxText[2]) + aPrice + GLoadFileMgr.pStringsFile.GetTextByID(mMegBoxText[3]) + (int)(aPrice / 150);
                    GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox(string.Empty, aText, new OnUIButtonEvent(YesBtnClick), new OnUIButtonEvent(NoBtnClick)));
                }   
            }
        }
    }

    public static void YesBtnClick(object iObject)
    {
        // Sends the draw request for the confirmed button and sets mLotteryKind for the reveal.
        // Button 1 sends 6 with the capped FriendlyValue / 200 count and a last argument of 2.
        // Button 2 sends 5, count 1, last argument 1. Buttons from 3 on send 5 with the gas kind
        // mGasLotteryKind[mFightIdx - 3].
        GNewMainUI.MainPanelActive(false);
        mLotteryKind = eLotteryKind.Friend;

        if (mFightIdx == 1)
        {
            int aNum = GGameEngine.GameMgr.mBaseType.FriendlyValue / 200;
            if(aNum > 10)
            {
                aNum = 10;
            }

            GGameEngine.GameMgr.pSocketMgr.Send_34_9_SendInterFaceBuy(6, aNum, 0, 0, 0, 0, 0, 0, 2);
        }
        else if(mFightIdx == 2)
        {
            GGameEngine.GameMgr.pSocketMgr.Send_34_9_SendInterFaceBuy(5, 1, 0, 0, 0, 0, 0, 0, 1);
            mLotteryKind = eLotteryKind.MoneyPoint;
        }
		else
		{
			GGameEngine.GameMgr.pSocketMgr.Send_34_9_SendInterFaceBuy(5, 1, 0, 0, 0, 0, 0, 0, mGasLotteryKind[mFightIdx - 3]);
            mLotteryKind = eLotteryKind.MoneyPoint;
		}
    }

    public static void NoBtnClick(object iObject)
    {
        // Cancelling a prompt only brings the draw list back; the stage does not change.
        SetMainPanelAct(true);
    }

    public static IEnumerator UIMove(byte iNewStage)
    {
        // Slides the current stage out, waits 0.3 s for the tweens, switches mStage and slides the
        // new stage in. mIsMoveOver is false for the whole sequence, so moves cannot overlap, and
        // asking for the current stage does nothing.
        if (mStage != iNewStage && mIsMoveOver)
        {
            mIsMoveOver = false;
            UIMoveOut();
            float aWaitTime = 0.3f;
            
            yield return new WaitForSeconds(aWaitTime);
            
            mStage = iNewStage;
            UIMoveIn();
			
			// Without common flag 3997 there is a further 0.2 s wait before the new-player step is
			// updated.
			if (!GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, 3997))
            	yield return new WaitForSeconds(0.2f);

            GNewPlayerTeachUI.SetNewPlayerStage();
            mIsMoveOver = true;
        }
    }

    public static void UIMoveOut()
    {
        // Counts only active buttons, so the k-th active one takes 0.1 + 0.02 k s to leave; the
        // third active button takes 0.14 s.
        byte aInsertIdx = 0;

        switch (mStage)
        {
            case 1:
                TweenPosition.Begin(mTitleObj, 0.2f, new Vector3(-1000, -10.5873f, -2f));
                TweenPosition.Begin(mLotteryPostObj, 0.2f, new Vector3(1000, 0, 0));
                for (int i = 0; i < mFightBtnNum; ++i)
                {
                    if (mFightBtnObj[i].activeSelf)
                    {
                        TweenPosition.Begin(mFightBtnObj[i], 0.1f + aInsertIdx * 0.02f, new Vector3(1000f, -25f + i * -100, 0f));
                        aInsertIdx++;
                    }
                }
                break;
            case 2:
                // Stage 2 only has objects on screen when it was the reward list.
                if (mFightIdx == mFightBtnNum)
                {
                    TweenPosition.Begin(mRewardTitleObj, 0.2f, new Vector3(-1000, -10.5873f, 0));
                    for (int i = 0; i < mRewardBtnNum; ++i)
                    {                        
                        if (mRewardBtnObj[i].activeSelf)
                        {
                            TweenPosition.Begin(mRewardBtnObj[i], 0.1f + aInsertIdx * 0.02f, new Vector3(1000f, 13f + i * mRewardSpacingY, 0f));
                            aInsertIdx++;
                        }
                    }

					// A short reward list also hides its scrollbar here.
					if (mRewardBtnNum <= mRewardPageCount)
					{
                        if (mScrollPic != null)
                        {
                            mScrollPic.SetActive(false);
                        }
                        if (mScrollBg != null)
                        {
                            mScrollBg.SetActive(false);
                        }
					}
                }
                break;
        }
    }

    public static void UIMoveIn()
    {
        switch (mStage)
        {
            // Stage 1 rebuilds the draw buttons, resets the clip panel and the news to the first
            // page, and refreshes both badges.
            case 1:
                CreateFightBtn();
                
                mMainPanelObj.SetActive(true);
                mRewardUIObj.SetActive(false);

                TweenPosition.Begin(mTitleObj, 0.2f, new Vector3(0, -10.5873f, 0));
                TweenPosition.Begin(mLotteryPostObj, 0.2f, new Vector3(0, 0, 0));
                mLotteryClipPanel.transform.localPosition = new Vector3(0, 0, 0);
                mLotteryClipPanel.clipRange = new Vector4(0, 103, 640, 440);

                // Only the first six buttons tween in from x 1000; the rest stay where
                // CreateFightBtn placed them until Update shows them.
                for (int i = 0; i < mFightBtnNum; ++i)
                {
                    if (i < 6)
                    {
                        mFightBtnObj[i].SetActive(true);
                        mFightBtnObj[i].transform.localPosition = new Vector3(1000f, -25f + i * -100, 0f);
                        TweenPosition.Begin(mFightBtnObj[i], 0.1f + i * 0.02f, new Vector3(0f, -25f + i * -100, 0f));
                    }
                }

                mNowNewsIdx = 0;
                ChangeNews((byte)2);

                if (mCanTakeRewardNum > 0)
                {
                    // Counts above 99 show as "N".
                    if (mCanTakeRewardNum <= 99)
                    {
                        mRewardNumLabel.text = mCanTakeRewardNum.ToString();
                    }
                    else
                    {
                        mRewardNumLabel.text = "N";
                    }
                    mRewardNumLabel.gameObject.SetActive(true);
                    mRewardNumSprite.SetActive(true);
                }
                else
                {
                    mRewardNumLabel.gameObject.SetActive(false);
                    mRewardNumSprite.SetActive(false);
                }
                UpdateFriendLotteryNum();
                break;
            case 2:
                // Stage 2 hides the draw list; the reward panel appears only when the reward
                // button was chosen.
                mMainPanelObj.SetActive(false);
                if (mFightIdx == mFightBtnNum)
                {
                    mRewardUIObj.SetActive(true);

                    TweenPosition.Begin(mRewardTitleObj, 0.2f, new Vector3(0, -10.5873f, 0));
                    mRewardClipPanel.transform.localPosition = new Vector3(0, 0, 30f);
                    mRewardClipPanel.clipRange = new Vector4(0, -55, 640, 548);

                    for (int i = 0; i < mRewardBtnNum; ++i)
                    {
						// The test i <= mRewardPageCount lets rows 0 to 4, five rows, tween in. At
						// offset 0 Update then hides row 4, since 17 + 535 is not below 548.
						if (i <= mRewardPageCount)
						{
							mRewardBtnObj[i].SetActive(true);
							mRewardBtnObj[i].transform.localPosition = new Vector3(1000f, 13f + i * mRewardSpacingY, 0f);
							TweenPosition.Begin(mRewardBtnObj[i], 0.1f + i * 0.02f, new Vector3(0f, 13f + i * mRewardSpacingY, 0f));
						}
                    }

					if (mRewardBtnNum > mRewardPageCount)
					{
                        if (mScrollPic != null)
                        {
                            mScrollPic.SetActive(true);
                        }
                        if (mScrollBg != null)
                        {
                            mScrollBg.SetActive(true);
                        }
					}
                }
                break;
        }
    }

    public static void UpdateFriendLotteryNum()
    {
        // Shows FriendlyValue / 200 on the first button when FriendlyValue is above 200. For
        // example 450 shows 2, 20000 or more shows "N", and 200 or less hides the badge.
        if (!mIsInitOver)
            return;

        if (GGameEngine.GameMgr.mBaseType.FriendlyValue > 200)
        {
            int aNum = GGameEngine.GameMgr.mBaseType.FriendlyValue / 200;
            if (aNum <= 99)
            {
                mLotteryNumLabel.text = aNum.ToString();
            }
            else
            {
                mLotteryNumLabel.text = "N";
            }
            mLotteryNumLabel.gameObject.SetActive(true);
            mLotteryNumSprite.SetActive(true);
        }
        else
        {
            mLotteryNumLabel.gameObject.SetActive(false);
            mLotteryNumSprite.SetActive(false);
        }
    }

    public static void Update()
    {
        // Per-frame upkeep once Init has finished and no move is running. It counts down the take
        // cooldown, clamps each drag panel to its scroll range, moves the scroll thumbs and
        // activates only the rows that overlap the clip window.
        if (!mIsInitOver || !mIsMoveOver)
            return;

        int aBtnNum = mRewardBtnNum;
        if (mRewardClipPanel != null && mRewardUIObj.activeSelf)
        {
            if (mIntervalTime != 0f)
            {
                mIntervalTime -= Time.deltaTime;

                if (mIntervalTime <= 0f)
                {
                    mIntervalTime = 0f;
                }
            }
                    
            // Scrolling above the top snaps back to offset 0 with the initial clip range.
            if (mRewardClipPanel.transform.localPosition.y < 0f)
            {
                mRewardClipPanel.transform.localPosition = new Vector3(0, 0, 30f);
                mRewardClipPanel.clipRange = new Vector4(0, -55, 640, 548);
            }

			// The bottom limit is (rows - PageCount) * 137, which is 548 for 8 rows. The clip
			// range's y moves opposite to the panel, so the window stays in the same place on
			// screen.
			if (mRewardClipPanel.transform.localPosition.y > ((aBtnNum - PageCount) * 137f))
			{
				mRewardClipPanel.transform.localPosition = new Vector3(0, (aBtnNum - PageCount) * 137f, 30f);
				mRewardClipPanel.clipRange = new Vector4(0, -55 - ((aBtnNum - PageCount) * 137f), 640, 548);
			}

            if (mScrollPic != null)
            {
                // The thumb follows the offset. At 548 with 8 rows it is 94 - (548 / 137) * 70 =
                // -186, which puts the thumb's bottom at the track's bottom (-326).
                mScrollPic.transform.localPosition = new Vector3(309, mScrollPosY - (mRewardClipPanel.transform.localPosition.y / 137f) * mScaleY, 0);
            }

            for (int i = 0; i < mRewardBtnNum; ++i)
            {
                // Row i is hidden when scrolled past the top (offset - 85 >= (i + 1) * 137) or
                // below the window (offset + 548 <= 17 + |row y|). At offset 0, row 3 at y -398
                // gives 415 and stays, while row 4 at -535 gives 552 and hides, so four rows show.
                if ((mRewardClipPanel.transform.localPosition.y - 85f) >= ((i + 1) * 137f) ||
                    (mRewardClipPanel.transform.localPosition.y + mRewardClipPanel.clipRange.w) <= (17f + System.Math.Abs(mRewardBtnObj[i].transform.localPosition.y)))
                {
                    if (mRewardBtnObj[i].activeSelf)
                    {
                        mRewardBtnObj[i].SetActive(false);
                    }
                    continue;
                }

                if ((mRewardClipPanel.transform.localPosition.y - 85f) < ((i + 1) * 137f) &&
                    (mRewardClipPanel.transform.localPosition.y + mRewardClipPanel.clipRange.w) > (17f + System.Math.Abs(mRewardBtnObj[i].transform.localPosition.y)))
                {
                    if (!mRewardBtnObj[i].activeSelf)
                    {
                        // A row coming back into view is snapped to its home position by a
                        // zero-length tween and then shown.
                        TweenPosition.Begin(mRewardBtnObj[i], 0, new Vector3(0f, 13f + (i * mRewardSpacingY), 0f));
                        mRewardBtnObj[i].SetActive(true);
                    }
                }
            }            
        }

        // The draw list uses the same scheme with 100-unit rows, an allowance of 113 at the top
        // and the 440-high window. With 5 buttons the scroll limit is (5 - 3) * 100 = 200.
        if (mLotteryClipPanel != null && mLotteryClipPanel.gameObject.activeSelf)
        {
            aBtnNum = mFightBtnNum;
            if (mLotteryClipPanel.transform.localPosition.y < 0f)
            {
                mLotteryClipPanel.transform.localPosition = new Vector3(0, 0, 35f);
                mLotteryClipPanel.clipRange = new Vector4(0, 103, 640, 440);
            }

            if (mLotteryClipPanel.transform.localPosition.y > ((aBtnNum - mFunBtnPageCount) * 100f))
            {
                mLotteryClipPanel.transform.localPosition = new Vector3(0, (aBtnNum - (mFunBtnPageCount)) * 100, 35f);
                mLotteryClipPanel.clipRange = new Vector4(0, 103 - ((aBtnNum - mFunBtnPageCount) * 100), 640, 440);
            }

            if (mFucBtnScrollPic != null)
            {
                mFucBtnScrollPic.transform.localPosition = new Vector3(309, mFucBtnScrollPosY - (mLotteryClipPanel.transform.localPosition.y / 100f) * mFucBtnScaleY, 0);
            }

            for (int i = 0; i < mFightBtnNum; ++i)
            {
                // At offset 0, button 4 at y -425 stays (440 > 425), and button 5 at -525 hides.
                if ((mLotteryClipPanel.transform.localPosition.y - 113f) >= ((i + 1) * 100f) ||
                    (mLotteryClipPanel.transform.localPosition.y + mLotteryClipPanel.clipRange.w) <= (System.Math.Abs(mFightBtnObj[i].transform.localPosition.y)))
                {
                    if (mFightBtnObj[i].activeSelf)
                    {
                        mFightBtnObj[i].SetActive(false);
                    }
                    continue;
                }

                if ((mLotteryClipPanel.transform.localPosition.y - 113f) < ((i + 1) * 100f) &&
                    (mLotteryClipPanel.transform.localPosition.y + mLotteryClipPanel.clipRange.w) > (System.Math.Abs(mFightBtnObj[i].transform.localPosition.y)))
                {

                    if (!mFightBtnObj[i].activeSelf)
                    {
                        TweenPosition.Begin(mFightBtnObj[i], 0, new Vector3(0f, -25f + i * -100, 0f));
                        mFightBtnObj[i].SetActive(true);
                    }
                }
            }
        }
    }

    public static IEnumerator PlayLottery(int iNum, rItemType iItemData)
    {
        // Plays the single-draw reveal for iItemData. It loads the draw room, waits for a click on
        // its Box02, shows the 3D egg for the pet's rarity, then shows a 2D egg, a burst and a
        // light effect over the UI, and finally opens the pet info. It stops early if the pet
        // record, the main camera or the room is missing.
        GNewPlayerTeachUI.SetNewPlayerStage();
        SetMainPanelAct(false);
		GGameEngine.GameMgr.SetFog(9999);

        // The drawn item's ItemID is looked up as a pet, and its rarity picks both egg assets.
        rPetType aPetData = GLoadFileMgr.pPetFile.GetRecordByID(iItemData.ItemID);
        if (aPetData == null)
            yield break;

        string a2DEgg = GNewMainUI.GetPetEggType(aPetData.Rarity);
        string a3DEgg = GNewMainUI.Get3DPetEggType(aPetData.Rarity);

        GameObject aCamera = GameObject.Find("Main Camera");
        if (aCamera == null)
            yield break;

        // Fixed camera pose that frames the draw room.
        aCamera.transform.localPosition = new Vector3(0.0f, 1.831372f, 2.70286f);
        aCamera.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
        aCamera.transform.Rotate(new Vector3(0.3862695f, 180.5191f, 2.084456E-10f));

        string aRoomName = "cho_01h";
        if (mLotteryKind == eLotteryKind.MoneyPoint)
        {
            aRoomName = "cho_02h";
        }
        string aUrlStr = "file://" + Application.persistentDataPath + GGameConst.mBundlePath + GGameConst.mNewScenesPath + aRoomName + ".unity3d";
        Uri aUrl = new Uri(aUrlStr);
        aUrlStr = aUrl.AbsoluteUri;
        WWW aWWW = new WWW(aUrlStr);
        yield return aWWW;

        if (aWWW == null)
            yield break;

        GameObject aRoomObj = GameObject.Instantiate(aWWW.assetBundle.Load(aRoomName)) as GameObject;
        if (aRoomObj == null)
            yield break;
        // Unloading with false frees the bundle while keeping the room that was just instantiated.
        aWWW.assetBundle.Unload(false);
        aWWW.Dispose();
        aWWW = null;

        TActor aRoom = new TActor(aRoomObj);
        aRoom.bHidden = false;

        // Clicking Box02 calls PlayOpenDoor with the room actor, and PlayOpenDoor sets mbOpen.
        aRoom.OnUIClick("Box02", new OnUIButtonEvent(PlayOpenDoor), aRoom);
        
        aUrlStr = "file://" + Application.persistentDataPath + GGameConst.mBundlePath + GGameConst.mNewScenesPath + "cho_a01.unity3d";
        aUrl = new Uri(aUrlStr);
        aUrlStr = aUrl.AbsoluteUri;
        aWWW = new WWW(aUrlStr);
        yield return aWWW;

        if (aWWW == null)
            yield break;
        
        GameObject aArrow = GameObject.Instantiate(aWWW.assetBundle.Load("cho_a01")) as GameObject;
        aArrow.SetActive(true);
        aArrow.transform.position = new Vector3(0.007351458f, 1.351644f, 0.8816624f);
        aArrow.transform.rotation = new Quaternion(0f, 0f, 0f, 0f);
        aArrow.transform.Rotate(new Vector3(20.95856f, 0f, 0f));
        aArrow.transform.localScale = new Vector3(0.5700001f, 0.5700001f, 0.5700001f);
        aArrow.transform.animation.wrapMode = WrapMode.Loop;
        aArrow.transform.animation.Play("Take 001");
        aWWW.assetBundle.Unload(false);
        aWWW.Dispose();
        aWWW = null;

        // The UI root is hidden so only the 3D room is visible until the egg sequence ends.
        TActor a2DCamera = GGUIController.FindMenu("UI_Root");
        a2DCamera.bHidden = true;

        // Without this reset, a true value left from the previous draw would skip the wait, and
        // PlayOpenDoor would refuse to play.
        mbOpen = false;
        while (true)
        {
            if (mbOpen)
                break;

            yield return new WaitForEndOfFrame();
        }
        GameObject.Destroy(aArrow);
        
        yield return new WaitForSeconds(1f);

        // The egg is parented to the room so that freeing the room later removes anything left
        // under it.
        mBall = MonoSingleton<RMS>.Inst.ResLoad(a3DEgg) as GameObject;
        mBall.transform.parent = aRoom.Transform;
        mBall.SetActive(true);

        // Egg animations run at 1.3 times normal speed during the 2.5 s wait below.
        Animation aAnim = mBall.FindChild(GNewMainUI.Get3DPetEggChild(aPetData.Rarity)).GetComponent<Animation>();
        foreach (AnimationState state in aAnim)
        {
            state.speed = 1.3f;
        }

        yield return new WaitForSeconds(2.5f);

        if (mBall != null)
        {
            GameObject.Destroy(mBall);
            mBall = null;
        }

        if (mCamera != null)
        {
            GameObject.Destroy(mCamera);
            mCamera = null;
        }

        if (aRoom != null)
        {
            aRoom.Free();
            aRoom = null;
        }

        // The UI comes back and the reveal continues in 2D at z -20 under the menu root.
        a2DCamera.bHidden = false;
        mBall2D = MonoSingleton<RMS>.Inst.ResLoad(a2DEgg) as GameObject;
        mBall2D.transform.parent = mUI.transform;
        mBall2D.transform.localPosition = new Vector3(0, 0, -20f);
        mBall2D.transform.localScale = Vector3.one;
        mBall2D.SetActive(true);
        
        yield return new WaitForSeconds(0.25f);

        //播爆炸動畫(XX)
        mBoom = MonoSingleton<RMS>.Inst.ResLoad("18_Ball_Beams") as GameObject;
        mBoom.transform.parent = mUI.transform;
        mBoom.transform.localPosition = new Vector3(0, 0, -20f);
        mBoom.transform.localScale = Vector3.one;
        mBoom.SetActive(true);

		GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(53, false));
        yield return new WaitForSeconds(1f);

        if (mBall2D != null)
        {
            GameObject.Destroy(mBall2D);
            mBall2D = null;
        }
        
        // The effects overlap in time: the burst is destroyed only after the light effect appears.
        yield return new WaitForSeconds(0.5f);

        mSpectrum = MonoSingleton<RMS>.Inst.ResLoad("15_spectrum") as GameObject;
        mSpectrum.transform.parent = mUI.transform;
        mSpectrum.transform.localPosition = new Vector3(0, 0, -20f);
        mSpectrum.transform.localScale = Vector3.one;
        mSpectrum.SetActive(true);

        if (mBoom != null)
        {
            GameObject.Destroy(mBoom);
            mBoom = null;
        }

        yield return new WaitForSeconds(1f);

		// Pets with Broadcast 1 open their info with mode 1 when mIsOpenAskFB is on; every other
		// case uses mode 0.
		if (aPetData.Broadcast == 1 && DefineProgram.mIsOpenAskFB)
		{
			GNewMainUI.OpenSelectPetInfo(iItemData, 1);
		}
		else 
		{
			GNewMainUI.OpenSelectPetInfo(iItemData, 0);
		}

		if (mSpectrum != null)
        {
            GameObject.Destroy(mSpectrum);
            mSpectrum = null;
        }

        // Restores the draw list, the main UI and the friend-draw badge.
        SetMainPanelAct(true);
        GNewMainUI.MainPanelActive(true);
        UpdateFriendLotteryNum();
    }

    #region Multi draw
    /// <summary>
    /// One 3D egg per result in PlayLottery_Plural, loaded before the door opens and destroyed
    /// after the reveal.
    /// </summary>
    private static GameObject[] mBall_Plural = null;

    /// <summary>
    /// Number of result slots on the bonus panel. Init builds this many sprites and buttons, so a
    /// multi draw must have at most 10 results.
    /// </summary>
    private static int mPetNum = 10;

    private static GameObject mBonusUIObj = null;

    /// <summary>
    /// PetBtn template used only inside Init and destroyed there after copying.
    /// </summary>
    private static GameObject mPetBtnObj = null;
    private static GameObject[] mPetBtn = null;

    private static GameObject[] mPetSpriteObj = null;

    /// <summary>
    /// Set by BonusOnClick; PlayLottery_Plural waits for it before it closes the bonus panel.
    /// </summary>
    private static bool mBonusClick = false;
    #endregion

    public static IEnumerator PlayLottery_Plural(int iNum, rItemType[] iItemData)
    {
        // Multi-draw reveal. Like PlayLottery, but it loads one egg per result before the door
        // opens and reveals them one by one. It then lays the results out on the bonus panel and
        // waits for a click there. iNum must not exceed the length of iItemData or mPetNum.
        GNewPlayerTeachUI.SetNewPlayerStage();
        SetMainPanelAct(false);
        GGameEngine.GameMgr.SetFog(9999);

        GameObject aCamera = GameObject.Find("Main Camera");
        if (aCamera == null)
            yield break;

        aCamera.transform.localPosition = new Vector3(0.0f, 1.831372f, 2.70286f);
        aCamera.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
        aCamera.transform.Rotate(new Vector3(0.3862695f, 180.5191f, 2.084456E-10f));

        string aRoomName = "cho_01h";
        if (mLotteryKind == eLotteryKind.MoneyPoint)
        {
            aRoomName = "cho_02h";
        }

        string aUrlStr = "file://" + Application.persistentDataPath + GGameConst.mBundlePath + GGameConst.mNewScenesPath + aRoomName + ".unity3d";
        Uri aUrl = new Uri(aUrlStr);
        aUrlStr = aUrl.AbsoluteUri;
        WWW aWWW = new WWW(aUrlStr);
        yield return aWWW;

        if (aWWW == null)
            yield break;

        GameObject aRoomObj = GameObject.Instantiate(aWWW.assetBundle.Load(aRoomName)) as GameObject;
        if (aRoomObj == null)
            yield break;
        aWWW.assetBundle.Unload(false);
        aWWW.Dispose();
        aWWW = null;

        TActor aRoom = new TActor(aRoomObj);

        mBall_Plural = new GameObject[iNum];
        for (int i = 0; i < iNum; ++i)
        {
            rPetType aPetData = GLoadFileMgr.pPetFile.GetRecordByID(iItemData[i].ItemID);
            if (aPetData == null)
                yield break;

            string a3DEgg = GNewMainUI.Get3DPetEggType(aPetData.Rarity);

            // All eggs are parented to the room now and activated only after the door opens.
            mBall_Plural[i] = MonoSingleton<RMS>.Inst.ResLoad(a3DEgg) as GameObject;
            mBall_Plural[i].transform.parent = aRoom.Transform;
        }
        aRoom.bHidden = false;

        aRoom.OnUIClick("Box02", new OnUIButtonEvent(PlayOpenDoor), aRoom);

        aUrlStr = "file://" + Application.persistentDataPath + GGameConst.mBundlePath + GGameConst.mNewScenesPath + "cho_a01.unity3d";
        aUrl = new Uri(aUrlStr);
        aUrlStr = aUrl.AbsoluteUri;
        aWWW = new WWW(aUrlStr);
        yield return aWWW;

        if (aWWW == null)
            yield break;

        GameObject aArrow = GameObject.Instantiate(aWWW.assetBundle.Load("cho_a01")) as GameObject;
        aArrow.SetActive(true);
        aArrow.transform.position = new Vector3(0.007351458f, 1.351644f, 0.8816624f);
        aArrow.transform.rotation = new Quaternion(0f, 0f, 0f, 0f);
        aArrow.transform.Rotate(new Vector3(20.95856f, 0f, 0f));
        aArrow.transform.localScale = new Vector3(0.5700001f, 0.5700001f, 0.5700001f);
        aArrow.transform.animation.wrapMode = WrapMode.Loop;
        aArrow.transform.animation.Play("Take 001");
        aWWW.assetBundle.Unload(false);
        aWWW.Dispose();
        aWWW = null;

        TActor a2DCamera = GGUIController.FindMenu("UI_Root");
        a2DCamera.bHidden = true;

        mbOpen = false;
        while (true)
        {
            if (mbOpen)
                break;

            yield return new WaitForEndOfFrame();
        }
        GameObject.Destroy(aArrow);

        yield return new WaitForSeconds(1f);

        for (int i = 0; i < iNum; ++i )
        {
            rPetType aPetData = GLoadFileMgr.pPetFile.GetRecordByID(iItemData[i].ItemID);
            if (aPetData == null)
                yield break;

            // Eggs appear one after another, 1.4 s apart, at speed 1.5. Ten results take 14 s
            // before the final 1 s pause.
            mBall_Plural[i].SetActive(true);
            Animation aAnim = mBall_Plural[i].FindChild(GNewMainUI.Get3DPetEggChild(aPetData.Rarity)).GetComponent<Animation>();
            foreach (AnimationState state in aAnim)
            {
                state.speed = 1.5f;
            }
            yield return new WaitForSeconds(1.4f);
        }

        yield return new WaitForSeconds(1f);

        for (int i = 0; i < iNum; ++i )
        {
            if (mBall_Plural[i] != null)
            {
                GameObject.Destroy(mBall_Plural[i]);
                mBall_Plural[i] = null;
            }
        }

        yield return new WaitForSeconds(1f);

        if (mCamera != null)
        {
            GameObject.Destroy(mCamera);
            mCamera = null;
        }

        if (aRoom != null)
        {
            aRoom.Free();
            aRoom = null;
        }

        a2DCamera.bHidden = false;

        // All slots are reset first, so a smaller draw leaves nothing from an earlier result
        // showing.
        for (int i = 0; i < mPetBtn.Length; i++)
        {
            mPetBtn[i].SetActive(false);
            mPetSpriteObj[i].SetActive(false);
        }

        for (int i = 0; i < iNum; ++i)
        {
            rPetType aPetData = GLoadFileMgr.pPetFile.GetRecordByID(iItemData[i].ItemID);
            if (aPetData == null)
                continue;

            UISprite aUISprite = mPetSpriteObj[i].GetComponent<UISprite>();
            if (aUISprite == null)
                continue;

            // The egg sprite depends on rarity and on the sum of the three plus values; ATK 1, HP
            // 2 and REV 0 give 3.
            ushort aEggCount = (ushort)(iItemData[i].ATK_PlusValue + iItemData[i].HP_PlusValue + iItemData[i].REV_PlusValue);
            aUISprite.spriteName = GNewMainUI.Get2DPetEggType(aPetData.Rarity, aEggCount);

            mPetSpriteObj[i].SetActive(true);
        }
        
        mBonusUIObj.SetActive(true);
        // Moves the panel 1000 to the right and tweens it back to where it was, so it slides in
        // from the right.
        mBonusUIObj.LocalPostion(new Vector3(mBonusUIObj.transform.localPosition.x + 1000f, mBonusUIObj.transform.localPosition.y, mBonusUIObj.transform.localPosition.z));
        TweenPosition.Begin(mBonusUIObj, 0.2f, new Vector3(mBonusUIObj.transform.localPosition.x - 1000f, mBonusUIObj.transform.localPosition.y, mBonusUIObj.transform.localPosition.z));
       

        yield return new WaitForSeconds(0.5f);


        for (int i = 0; i < iNum; ++i )
        {
            // Each slot gets a PetAttr that shows the result as an egg, plus a sound and a burst
            // on the sprite. After 0.2 s the burst is removed and the button replaces the sprite;
            // slots follow each other 0.6 s apart.
            PetAttr aPetAttr = mPetBtn[i].AddComponent<PetAttr>();
            aPetAttr.SetNpcAttr(0, 0, iItemData[i].ItemID, 0, iItemData[i].HP_PlusValue, iItemData[i].ATK_PlusValue, iItemData[i].REV_PlusValue);
            aPetAttr.SetShowKind(ePetShowKind.Egg);
            GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(80, false));
            mPetBtn[i].transform.localPosition = mPetSpriteObj[i].transform.localPosition;
            GameObject aBallEff = MonoSingleton<RMS>.Inst.ResLoad("Effect_BallExplo") as GameObject;
            aBallEff.transform.parent = mPetSpriteObj[i].transform;
            aBallEff.transform.localPosition = Vector3.zero;
            aBallEff.transform.localScale = Vector3.one;
            aBallEff.SetActive(true);

            yield return new WaitForSeconds(0.2f);

            UnityEngine.Object.DestroyObject(aBallEff);
            mPetBtn[i].SetActive(true);
            mPetSpriteObj[i].SetActive(false);

            yield return new WaitForSeconds(0.4f);
        }
        
        // Waits for BonusOnClick, which Init registered on the bonus panel.
        mBonusClick = false;
        while (true)
        {
            if (mBonusClick)
                break;

            yield return new WaitForEndOfFrame();
        }

        mBonusUIObj.SetActive(false);
        
        SetMainPanelAct(true);
        GNewMainUI.MainPanelActive(true);
        UpdateFriendLotteryNum();
    }

    private static void PlayOpenDoor(object iObject)
    {
        // The door opens once per draw, and later clicks are ignored while mbOpen is true. It
        // plays the room's Take 001 animation and sound 52, then releases the waiting draw
        // coroutine.
        if (mbOpen)
            return;

        TActor aActor = (TActor)iObject;
        if (aActor == null)
            return;

        aActor.PlayAnimation("Take 001", false);
        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(52, false));
        mbOpen = true;
    }

    public static void Free()
    {
        // Destroys what Init and the builders created and resets the counters. mIsInitOver becomes
        // false, so the guarded methods stop. It assumes Init completed, because the clip panels,
        // mUIActor and both reward lists are used without null checks.
        mFightIdx = 0;              
        mStage = 0;                 
        mFightBtnNum = 0;           
        mIsMoveOver = true;
        mIsInitOver = false;
        UnityEngine.Object.Destroy(mMainPanelObj);
        mMainPanelObj = null;
        UnityEngine.Object.Destroy(mUI);
        mUI = null;
        UnityEngine.Object.Destroy(mLotteryClipPanel.gameObject);
        mLotteryClipPanel = null;
        UnityEngine.Object.Destroy(mLotteryDragPanel);
        mLotteryDragPanel = null;
        if (mFightBtnObj != null)
        {
            for (int i = 0; i < mFightBtnObj.Length; i++)
            {
                UnityEngine.Object.Destroy(mFightBtnObj[i]);
                mFightBtnObj[i] = null;
            }
            mFightBtnObj = null;
        } 
        UnityEngine.Object.Destroy(mTitleObj);
        mTitleObj = null;
        UnityEngine.Object.Destroy(mUIActor.m_GameObject);
        mUIActor = null;
        if (mGasLotteryKind != null)
        {
            for (int i = 0; i < mGasLotteryKind.Length; i++)
            {
                mGasLotteryKind[i] = 0;
            }
            mGasLotteryKind = null;
        }
        if (mGasLotteryTimeLabel != null)
        {
            for (int i = 0; i < mGasLotteryTimeLabel.Length; i++)
            {
                UnityEngine.Object.Destroy(mGasLotteryTimeLabel[i].gameObject);
                mGasLotteryTimeLabel[i] = null;
            }
            mGasLotteryTimeLabel = null;
        }
        if (mGasLotteryNameLabel != null)
        {
            for (int i = 0; i < mGasLotteryNameLabel.Length; i++)
            {
                UnityEngine.Object.Destroy(mGasLotteryNameLabel[i].gameObject);
                mGasLotteryNameLabel[i] = null;
            }
            mGasLotteryNameLabel = null;
        }
        UnityEngine.Object.Destroy(mFucBtnScrollPic);
        mFucBtnScrollPic = null;
        UnityEngine.Object.Destroy(mFucBtnScrollBg);
        mFucBtnScrollBg = null;
        mFucBtnScrollPosY = 0f;
        mFucBtnScaleY = 0f;
        mFunBtnPageCount = 0;
        UnityEngine.Object.Destroy(mRewardUIObj);
        mRewardUIObj = null;
        UnityEngine.Object.Destroy(mRewardTitleObj);
        mRewardTitleObj = null;
        if (mRewardBtnObj != null)
        {
            for (int i = 0; i < mRewardBtnObj.Length; i++)
            {
                UnityEngine.Object.Destroy(mRewardBtnObj[i]);
                mRewardBtnObj[i] = null;
            }
            mRewardBtnObj = null;
        }
        UnityEngine.Object.Destroy(mRewardClipPanel.gameObject);
        mRewardClipPanel = null;
        UnityEngine.Object.Destroy(mRewardDragPanel);
        mRewardDragPanel = null;
        mIsTakeReward = false;              
        mTakeRewardMark = 0;              
        mRewardBtnNum = 0;
        PageCount = 0;
        if (mRewardSprite != null)
        {
            for (int i = 0; i < mRewardSprite.Length; i++)
            {
                UnityEngine.Object.Destroy(mRewardSprite[i]);
                mRewardSprite[i] = null;
            }
            mRewardSprite = null;
        }
        if (mRewardFinishSprite != null)
        {
            for (int i = 0; i < mRewardFinishSprite.Length; i++)
            {
                UnityEngine.Object.Destroy(mRewardFinishSprite[i]);
                mRewardFinishSprite[i] = null;
            }
            mRewardFinishSprite = null;
        }
        if (mRewardKindLabel != null)
        {
            for (int i = 0; i < mRewardKindLabel.Length; i++)
            {
                UnityEngine.Object.Destroy(mRewardKindLabel[i]);
                mRewardKindLabel[i] = null;
            }
            mRewardKindLabel = null;
        }
        if (mRewardStageLabel != null)
        {
            for (int i = 0; i < mRewardStageLabel.Length; i++)
            {
                UnityEngine.Object.Destroy(mRewardStageLabel[i]);
                mRewardStageLabel[i] = null;
            }
            mRewardStageLabel = null;
        }
        if (mRewardStageBtn != null)
        {
            for (int i = 0; i < mRewardStageBtn.Length; i++)
            {
                UnityEngine.Object.Destroy(mRewardStageBtn[i]);
                mRewardStageBtn[i] = null;
            }
            mRewardStageBtn = null;
        }
        UnityEngine.Object.Destroy(mScrollPic);
        mScrollPic = null;

		UnityEngine.Object.Destroy(mScrollBg);
		mScrollBg = null;

        mScrollPosY = 0f;
        mScaleY = 0f;
        if (mChangePageBtn != null)
        {
            for (int i = 0; i < mChangePageBtn.Length; i++)
            {
                UnityEngine.Object.Destroy(mChangePageBtn[i]);
                mChangePageBtn[i] = null;
            }
            mChangePageBtn = null;
        }
        mMissionData.Clear();
        mMissionData = null;
        mActData.Clear();
        mActData = null;
        if (mPetBtn != null)
        {
            for (int i = 0; i < mPetBtn.Length; i++)
            {
                UnityEngine.Object.Destroy(mPetBtn[i]);
                mPetBtn[i] = null;
            }
            mPetBtn = null;
        }
        if (mPetSpriteObj != null)
        {
            for (int i = 0; i < mPetSpriteObj.Length; i++)
            {
                UnityEngine.Object.Destroy(mPetSpriteObj[i]);
                mPetSpriteObj[i] = null;
            }
            mPetSpriteObj = null;
        }
    }
}
