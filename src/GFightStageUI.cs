/*
 * Drives a fight-stage menu as a set of numbered screens held in mStage. Init builds the clip
 * panels, caches UI references and binds click handlers. UIMove then switches screens: UIMoveOut
 * slides the old screen away, story pictures or the boss icon load when due, and UIMoveIn shows
 * the new screen. Stage 1 lists main stages and stage 2 lists the sub-stages of the chosen one;
 * CheckAndCreatFightBase builds both from the normal, story or weekly war table that mFightKind
 * selects. Stage 3 is a helper list that pages by recycling three panels, and stage 5 is the team
 * panel where ConfirmBtnClick sends the battle or raid request. Update clamps scrolling and
 * recycles friend pages each time it runs, and Free destroys everything, so Init must run again
 * afterwards.
 */
using UnityEngine;
using System;
using System.Collections;

public static class GFightStageUI
{
	/**
	 * public
	 */
	public static readonly int mMaxFriendNum = 12;
	/// <summary>
	/// Friend entries per page panel. A data entry's index is page * 4 + slot, which OnDragFinished
	/// and the click payloads rely on.
	/// </summary>
	public static readonly int mPageOfFriendNum = 4;
	
	/// <summary>
	/// Child paths read by fixed index. Row 0 holds the fight title, the fight cutover button, the
	/// friend rule button, the fight button path prefix (CreateFightBtn appends the button number)
	/// and the friend title. Row 1 holds the Organize, FriendHelp and FightMainPanel roots, with
	/// empty strings at indices the code never reads. Reordering entries shifts every lookup in
	/// Init, CreateFightBtn and SetTeamData.
	/// </summary>
	public static string[][] mObjName = new string[][] {
		new string[]{	"FightMainPanel/But_title",
						"FightMainPanel/But_cutover",
		                "FriendHelp/But_cutover",
						"FightMainPanel/ClipPanel/FightBtn",
						"FriendHelp/ClipPanel",
						"FriendHelp/But_title",
					},
		new string[]{	string.Empty,
						"Organize",
						string.Empty,
						"FriendHelp",
		                "FightMainPanel",
					},
	};
	
	/// <summary>
	/// Fight kind that the scene id, main name, battle name and no-ball lookups use. Init and
	/// ChangeFightKind copy mFightKind into it and ResetFightKind does not, so the two can differ
	/// until the next change.
	/// </summary>
	public static byte mEnterFightKind = 1;
	/// <summary>
	/// Helper currently picked, filled from mHelpFriendData by OpenFriendInfo and by UIMoveIn at
	/// stage 99. ConfirmBtnClick sends its FriendManID and pet ItemID with the battle request, and
	/// SetTeamData shows its pet in the sixth team slot.
	/// </summary>
	public static rHelpFriendData mStrangeData = new rHelpFriendData();
	/// <summary>
	/// Set in UIMoveIn stage 99 from the matching FriendList entry; it stays false when the helper
	/// is not in FriendList.
	/// </summary>
	public static bool mTodayIsUsed = false;
	/// <summary>
	/// Filled by ConfirmBtnClick from the war table's GetGemPrize for the chosen sub-stage before
	/// the request goes out.
	/// </summary>
	public static bool mIsGetPrize = false;
	
	/**
	 * private
	 */
	private const byte mFriendPageCount = 4;
	/// <summary>
	/// Vertical step between the four buttons of one page panel; 4 * 125 equals the 500 panel
	/// height. Update also divides the friend clip panel's y by its magnitude to move the scroll
	/// thumb one entry at a time.
	/// </summary>
	private const float mFriendSpacingY = -125f; 
	/// <summary>
	/// Height of one friend page panel. Panel j sits at y = -500 * j, and OnDragFinished divides
	/// the scroll offset by 499 to turn it into a page number.
	/// </summary>
	private const float mFriendPanelDefault_Y = 500f; 
	
	/// <summary>
	/// Current screen. The code uses 1 for the main-stage list, 2 for the sub-stage list, 3 for the
	/// helper list, 4 as a step on the way to 5 (the team panel), 99 for the helper confirm view
	/// and 98 as a value UIMoveIn turns back into 3. UIMoveOut, UIMoveIn, Update and the click
	/// handlers all branch on it.
	/// </summary>
	private static byte mStage = 0;
	/// <summary>
	/// One-based index into mMainStageID of the main stage picked at stage 1. Every later lookup
	/// reads mMainStageID[mMainStageIdx - 1].
	/// </summary>
	private static byte mMainStageIdx = 0;
	/// <summary>
	/// Payload of the last fight button press. At stage 2 it is the one-based sub-stage position
	/// passed to GetSecondStageID and used as mFightSStamina[mFightIdx - 1].
	/// </summary>
	private static byte mFightIdx = 0;
	/// <summary>
	/// Table that stages 1 and 2 list and that ConfirmBtnClick and LoadBossIcon read.
	/// ChangeFightKind cycles it and ResetFightKind puts it back to Normal.
	/// </summary>
	private static byte mFightKind = (byte) eFightKind.Normal;
	/// <summary>
	/// Number of rows that fit without scrolling: at most five fight buttons or four friend
	/// entries. Update uses (count - PageCount) * 100 as the largest fight-list offset.
	/// </summary>
	private static int PageCount = 0;
	/// <summary>
	/// Sort key for the helper list; its integer value indexes mOrderKindName.
	/// </summary>
	private static OrderKind mOrderKind = OrderKind.Property;
	/// <summary>
	/// One-based index into mHelpFriendData; 0 means nothing is picked.
	/// </summary>
	private static byte mSelectFriendIdx = 0;
	
	private static GameObject mUI = null;
	/// <summary>
	/// Count of fight buttons CreateFightBtn built. It sizes every per-button array and the loops
	/// over them.
	/// </summary>
	private static int mFightBtnNum = 0;
	/// <summary>
	/// Helper entries currently listed, set by UpdateFriendNum. It drives paging and whether
	/// dragging is enabled.
	/// </summary>
	private static int mFriendBtnNum = 0;
	/// <summary>
	/// False while UIMove runs a transition. Click handlers return early and Update does nothing
	/// until it is true again.
	/// </summary>
	private static bool mIsMoveOver = true;
	/// <summary>
	/// Set near the end of Init; UpdateTime and Update do nothing before it.
	/// </summary>
	private static bool mIsInitOver = false;
	/// <summary>
	/// One-based start of the window of up to three strangers read from mStrangeFriendDataIdx.
	/// UIMoveIn picks it at random when more than three strangers exist.
	/// </summary>
	private static byte mStrangeidx = 1;
	/// <summary>
	/// Set by ShowStoryPic when a picture was shown, so UIMove waits an extra 0.3 s; UIMove clears
	/// it at the end.
	/// </summary>
	private static bool mIsShowStroyPic = false;
	/// <summary>
	/// Pending-request flags that FightBtnClick sets when the stranger or friend list is empty.
	/// CheckIsClaimFriend turns them into the move to stage 3.
	/// </summary>
	private static bool mIsClaimFriend = false;
	private static bool mIsClaimMyFriend = false;
	
	/// <summary>
	/// Main stage ids in table order for the stage 1 buttons, sized to the button count. Stage 1
	/// titles read it from the end.
	/// </summary>
	private static ushort[] mMainStageID;
	
	private static GameObject mMainPanelObj = null;
	private static UIPanel mFightClipPanel = null;
	private static UIDraggablePanel mFightDragPanel = null;
	
	/// <summary>
	/// Per-button arrays rebuilt by CreateFightBtn; the index is the display row, top first.
	/// </summary>
	private static GameObject[] mFightBtnObj;
	private static GameObject mTitleObj = null;
	/// <summary>
	/// Stamina cost per sub-stage in data order, not display order. The value for a button is found
	/// at the button's payload minus one.
	/// </summary>
	private static byte[] mFightSStamina;
	private static UISprite[] mFightNewPic;
	private static GameObject[] mFightNewPicObj;
	
	private static GameObject mCutoverBtnObj = null;
	private static GameObject mTitleBackBtnObj = null;
	/// <summary>
	/// Sprite of the cutover button; CheckAndCreatFightBase picks its image for each fight kind.
	/// </summary>
	public static UISlicedSprite mCutoverPic;
	
	private static UILabel mTitle = null;
	
	private static GameObject mScrollPic = null;
	private static GameObject mScrollBg = null;
	
	/// <summary>
	/// Set by CanOpenStoryWar and consumed once by BackTopStage to show the story-unlock message.
	/// </summary>
	private static bool mIsOpenStoryWar = false;
	
	private static GameObject mOrganizeObj = null;
	private static GameObject mOrganizePanelObj = null;
	private static GameObject mOrganizeTitleObj = null;
	private static GameObject mOrganIzeOtherPanel = null;
	private static GameObject mBtnStart = null;
	private static GameObject mBtnRaids = null;
	private static GameObject mBtnStart2 = null;
	public static UILabel mFCTime = null;
	private static UIDraggablePanel mOrganizeDragPanel = null;
	private static UILabel mOrg_MainStageLabel = null;
	
	/// <summary>
	/// Number of team panels CreateTeamPanel builds. It is set to 1, and each team has six pet
	/// icons stored at team * 6 + slot.
	/// </summary>
	private static byte mTeamNum = 0;
	private static GameObject[] mOrganizeTeamObj;
	private static GameObject[] mOrganizeIconObj;
	private static UILabel[] mOrg_SKName_Label;
	private static UILabel[] mOrg_SKExp_Label;
	private static UILabel[] mOrg_FriendSKName_Label;
	private static UILabel[] mOrg_FriendSKExp_Label;
	
	private static GameObject mBossFrameObj = null;
	private static UILabel mBossNameLabel = null;
	
	/// <summary>
	/// Boss shown in the team panel, built by LoadBossIcon. An ItemID of 0 makes BossIconClick do
	/// nothing.
	/// </summary>
	private static rItemType mBossData;
	/// <summary>
	/// Pet of the confirmed helper, set in UIMoveIn stage 99, that OpenSelectPetInfo displays.
	/// </summary>
	private static rItemType mSelectPetData;
	
	/// <summary>
	/// When true, UIMove waits an extra 0.3 s after LoadBossIcon; UIMove clears it.
	/// </summary>
	private static bool mIsLoadBossIcon = false;
	/// <summary>
	/// Whole seconds until the next raid-count recovery, as computed by UpdateTime.
	/// </summary>
	public static int mReciprocalTime = 0;
	public static float mCumulationTime = 0;
	/// <summary>
	/// Minutes per raid recovery. UpdateTime converts it to days as 30 * 60 / 86400, because
	/// FCT_UpdateTime and pServerTime are compared in day units.
	/// </summary>
	public static byte mRecoverRaidsTime = 30;
	
	private static GameObject mFriendHelpObj =null;
	private static GameObject mFriendTitleObj = null;
	/// <summary>
	/// Clip panel that holds the three friend page panels. Its y is the scroll offset that
	/// OnDragFinished and Update read, and its x slides between 1000 (hidden) and 0.
	/// </summary>
	private static UIPanel mHelpClipPanel = null;
	private static UIDraggablePanel mHelpDragPanel = null;
	
	private static GameObject mRuleBtnObj = null;
	private static UILabel mRuleLabel = null;
	
	/// <summary>
	/// Twelve reusable friend buttons; the slot index is panel * 4 + row.
	/// </summary>
	private static GameObject[] mFriendBtnObj;
	/// <summary>
	/// Click wrappers for each button and its pet head. OnDragFinished rebinds their payloads when
	/// a panel is reused for another page.
	/// </summary>
	private static TActor[] mFriendBaseActor;
	private static TActor[] mFriendIconObj;
	private static UILabel[] mFriendKindLabel;
	private static UILabel[] mFriendPointLabel;
	private static UILabel[] mSurplusTimeLabel;
	private static GameObject[] mFriendPointFrame;
	/// <summary>
	/// Three page panels, each parenting four buttons; they leapfrog one another while the list
	/// scrolls.
	/// </summary>
	private static GameObject[] mPageFriendPanel;
	private static GameObject[] mFriendIcon;
	/// <summary>
	/// Friend clip panel y seen on the previous OnDragFinished call; comparing against it gives the
	/// scroll direction.
	/// </summary>
	private static float mNowPanelPos = 0;
	/// <summary>
	/// One-based index of the page panel moved last, wrapping through 1 to 3. After a reset it is
	/// 0, so the first downward move uses panel 1.
	/// </summary>
	private static int mNowPanelIdx = 0;
	/// <summary>
	/// Topmost data page still loaded; the three panels hold pages mNowPage to mNowPage + 2.
	/// </summary>
	private static ushort mNowPage = 0;
	/// <summary>
	/// Page number computed on the previous call; the recycling loops step from here to the new
	/// page.
	/// </summary>
	private static ushort mOldPage = 0;
	/// <summary>
	/// Sorted helper entries from SetPetOrderByKind; button payloads are one-based indexes into it.
	/// </summary>
	private static TFriendData[] mHelpFriendData;
	/// <summary>
	/// Set when CreateFriendBtn finishes; UIMove waits for it before showing stage 3.
	/// </summary>
	private static bool mIsCreateFriendObj = false;
	
	private static GameObject mHelpScrollPic = null;
	private static GameObject mHelpScrollBg = null;
	
	/// <summary>
	/// Scroll thumb y at zero offset, and thumb height per entry (560 divided by the count). The
	/// fight and friend lists share them, so each CreateFightBtn or UpdateFriendNum call overwrites
	/// them.
	/// </summary>
	private static float mScrollPosY = 0f;
	private static float mScaleY = 0f;
	
	/// <summary>
	/// Wrapper for the menu root, used to bind click handlers by child path.
	/// </summary>
	private static TActor mUIActor = null;
	
	/// <summary>
	/// Labels on each fight button: the name, a bonus or stamina line, and a time-left or
	/// round-count line.
	/// </summary>
	private static UILabel[] mFightTitle;
	private static UILabel[] mFriendTitle;
	private static UILabel[] mEffectTitle;
	private static UILabel[] mEffectTitle2;

	/// <summary>
	/// String ids shown as the sort label, indexed by OrderKind.
	/// </summary>
	private static int[] mOrderKindName = new int[] { 161, 108, 102, 109 };
	private static string[] mItemPicName = new string[] { "Reward_icon_06a",
														  "Reward_iconcoin_01a",
														  "Reward_iconfriend_03a",
														  "Reward_iconbag_02a",
														  "Reward_iconUP_05a",
														};
	
	/// <summary>
	/// Filled by ShowStoryPic at stage 3 for story wars: the sub-stage's done mark and whether a
	/// picture is tied to it.
	/// </summary>
	public static bool mIsReadStroyPic = false;
	public static ushort DoneMark = 0;
	
	private static GameObject mOpenPvP = null;
	
	/// <summary>
	/// Cycle order for ChangeOrderKind. Property sorts ascending by MainProperty; the others sort
	/// descending by their stat.
	/// </summary>
	public enum OrderKind
	{
		Property = 0,
		ATK      = 1,
		HP       = 2,
		REC      = 3,
	}

	/// <summary>
	/// Runs when the menu opens. Init runs as a coroutine on the engine's MonoBehaviour because it
	/// yields between resource loads.
	/// </summary>
	public static void Finish_OpenMenu(TActor iUIActor)
	{
		Input.multiTouchEnabled = false;
		GGameEngine.Mono.StartCoroutine(Init(iUIActor));
	}

	/// <summary>
	/// Builds the fight and friend clip panels, caches UI references, parks panels offscreen,
	/// builds the team panel and binds click handlers. The WaitForEndOfFrame yields spread the
	/// resource loads over several frames. mIsInitOver turns true only near the end, so UpdateTime
	/// and Update stay idle until then.
	/// </summary>
	public static IEnumerator Init(TActor iUIActor)
    {
		mUI = GGUIController.FindMenu("FightStageUI").m_GameObject;
		mUIActor = iUIActor;
		GameObject aObj = null;
		
		/*******************FightBase********************/
		aObj = new GameObject();
		aObj.AddComponent<UIPanel>();
		aObj.name = "ClipPanel";
		aObj.AddComponent<UIDraggablePanel>();
		// A scale of (0,1,0) lets the list drag only vertically. With restrictWithinPanel off,
		// Update clamps the offset instead.
		mFightDragPanel = aObj.GetComponent<UIDraggablePanel>();
		mFightDragPanel.scale = new Vector3(0f,1f,0f);
		mFightDragPanel.restrictWithinPanel = false;
		mFightDragPanel.momentumAmount = 35f;
		mUI.FindChild("FightMainPanel").AddChild(aObj);
		mFightClipPanel = aObj.GetComponent<UIPanel>();
		// Clip window 640 wide and 548 tall, centred at y -55. CheckAndCreatFightBase and Update
		// restore these values when they reset the scroll.
		mFightClipPanel.clipRange = new Vector4(0f,-55f,640f,548f);
		((MonoBehaviour)mFightClipPanel).LocalScale(new Vector3(1f,1f,1f));
		
		// The scroll thumb and track stay hidden until CreateFightBtn has more than five buttons.
		mScrollPic = MonoSingleton<RMS>.Inst.ResLoad("ScrollPic");
		mScrollPic.name = "ScrollPic";
		mScrollPic.SetActive(false);
		yield return new WaitForEndOfFrame();
		
		mScrollBg = MonoSingleton<RMS>.Inst.ResLoad("ScrollBg");
		mScrollBg.name = "ScrollBg";
		mScrollBg.SetActive(false);
		yield return new WaitForEndOfFrame();
		
		mUI.FindChild("FightMainPanel").AddChild(mScrollPic);
		mUI.FindChild("FightMainPanel").AddChild(mScrollBg);
		mScrollBg.transform.localPosition = new Vector3(309f,-46f,0f);
		// The track is 560 tall, matching the 560 used for thumb sizing in CreateFightBtn and
		// UpdateFriendNum.
		mScrollBg.transform.localScale = new Vector3(14f,560f,0f);
		
		/*******************FriendHelp********************/
		aObj = new GameObject();
		aObj.AddComponent<UIPanel>();
		aObj.name = "ClipPanel";
		aObj.AddComponent<UIDraggablePanel>();
		mHelpDragPanel = aObj.GetComponent<UIDraggablePanel>();
		mHelpDragPanel.scale = new Vector3(0f,1f,0f);
		mHelpDragPanel.momentumAmount = 35f;
		mHelpDragPanel.dragEffect = UIDraggablePanel.DragEffect.Momentum;
		mUI.FindChild("FriendHelp").AddChild(aObj);
		mHelpClipPanel = aObj.GetComponent<UIPanel>();
		// Starts at x 1000, offscreen. UIMoveIn slides it to x 0 at stage 3 and UIMoveOut slides
		// it back, keeping y as the scroll offset.
		mHelpClipPanel.clipping = UIDrawCall.Clipping.HardClip;
		mHelpClipPanel.transform.localPosition = new Vector3(1000f,0f,53f);
		// A height of 504 covers one 500-tall page panel plus a small margin.
		mHelpClipPanel.clipRange = new Vector4(0f,-77.62624f,640f,Math.Abs(mFriendPanelDefault_Y) +4);
		((MonoBehaviour)mHelpClipPanel).LocalScale(new Vector3(1f,1f,1f));
		
		mHelpScrollPic = MonoSingleton<RMS>.Inst.ResLoad("ScrollPic");
		mHelpScrollPic.name = "ScrollPic";
		mHelpScrollPic.SetActive(false);
		yield return new WaitForEndOfFrame();
		
		mHelpScrollBg = MonoSingleton<RMS>.Inst.ResLoad("ScrollBg");
		mHelpScrollBg.name = "ScrollBg";
		mHelpScrollBg.SetActive(false);
		yield return new WaitForEndOfFrame();
		
		mUI.FindChild("FriendHelp").AddChild(mHelpScrollPic);
		mUI.FindChild("FriendHelp").AddChild(mHelpScrollBg);
		mHelpScrollBg.transform.localPosition = new Vector3(310f,-46f,0f);
		mHelpScrollBg.transform.localScale = new Vector3(14f,560f,0f);

		
		/*******************FightTitle********************/
		mTitleObj = mUI.FindChild(mObjName[0][0]).gameObject;
		// Titles and the cutover button rest off either side of the screen. UIMoveOut and UIMoveIn
		// tween them between these positions and 0.
		mTitleObj.transform.localPosition = new Vector3(-1000f, -10.5873f, 0f);
		mTitle = ((UILabel) mTitleObj.FindChild("wrod_Bigtitle").GetComponent<UILabel>());
		
		mTitleBackBtnObj = mTitleObj.FindChild("Btn_back").gameObject;
		mTitleBackBtnObj.SetActive(false);
		
		/*******************FightCutover********************/
		mCutoverBtnObj = mUI.FindChild(mObjName[0][1]).gameObject;
		mCutoverBtnObj.transform.localPosition = new Vector3(1000f,-9f,0f);
		
		mCutoverPic = (UISlicedSprite) mCutoverBtnObj.FindChild("cutover/Background").GetComponent<UISlicedSprite>();
		/*******************Organize********************/
		mOrganizeObj = mUI.FindChild(mObjName[1][1]).gameObject;
		mOrganizeObj.transform.localPosition= new Vector3(0f,0f,0f);
		
		((UILabel)mOrganizeObj.FindChild("OtherPanel/Button_star/word_GET").GetComponent<UILabel>()).font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		((UILabel)mOrganizeObj.FindChild("OtherPanel/Button_star/word_GET").GetComponent<UILabel>()).text = GLoadFileMgr.pStringsFile.GetTextByID(168);
		
		((UILabel)mOrganizeObj.FindChild("OtherPanel/Button_star2/word_GET").GetComponent<UILabel>()).font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		((UILabel)mOrganizeObj.FindChild("OtherPanel/Button_star2/word_GET").GetComponent<UILabel>()).text = GLoadFileMgr.pStringsFile.GetTextByID(168);
		
		((UILabel)mOrganizeObj.FindChild("OtherPanel/Button_Raids/word_Start").GetComponent<UILabel>()).font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		((UILabel)mOrganizeObj.FindChild("OtherPanel/Button_Raids/word_Start").GetComponent<UILabel>()).text = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(361), GGameEngine.GameMgr.mBaseType.FastClearTimes);
		((MonoBehaviour)((UILabel)mOrganizeObj.FindChild("OtherPanel/Button_Raids/word_Start").GetComponent<UILabel>())).LocalPostion(new Vector3(-10,-10f,-10f));
		((MonoBehaviour)((UILabel)mOrganizeObj.FindChild("OtherPanel/Button_Raids/word_Start").GetComponent<UILabel>())).LocalScale(new Vector3(30f,30f,1f));
		
		((UILabel)mOrganizeObj.FindChild("OtherPanel/Button_Raids/wrod_Time").GetComponent<UILabel>()).font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		// Raid countdown label that UpdateTime writes or hides.
		mFCTime = ((UILabel)mOrganizeObj.FindChild("OtherPanel/Button_Raids/wrod_Time").GetComponent<UILabel>());

		
		// The team panel starts at x 1000 and drags only horizontally (scale 1,0,0).
		mOrganizePanelObj = mOrganizeObj.FindChild("MainPanel").gameObject;
		(mOrganizePanelObj).LocalPostion(new Vector3(1000f,0f,0f));
		mOrganizePanelObj.GetComponent<UIPanel>().clipping = UIDrawCall.Clipping.AlphaClip;
		mOrganizePanelObj.GetComponent<UIPanel>().clipRange = new Vector4(27f,0f,851.5f, 640f);
		mOrganizeDragPanel = mOrganizePanelObj.AddComponent<UIDraggablePanel>();
		mOrganizeDragPanel.scale = new Vector3(1f,0f,0f);
		
		mOrganizeTitleObj = mOrganizeObj.FindChild("But_title").gameObject;
		(mOrganizeTitleObj).LocalPostion(new Vector3(-1006.68866f, -10.5873f, 0f));
		((UILabel) mOrganizeTitleObj.FindChild("wrod_Bigtitle").GetComponent<UILabel>()).text = GLoadFileMgr.pStringsFile.GetTextByID(GNewMainUI.mBtnTitle[0][2]);
		
		mOrganIzeOtherPanel = mOrganizeObj.FindChild("OtherPanel").gameObject;
		(mOrganIzeOtherPanel).LocalPostion(new Vector3(1000f,0f,0f));
		
		mOrg_MainStageLabel = ((UILabel) mOrganizeObj.FindChild("OtherPanel/word_war2").GetComponent<UILabel>());
		
		mBossFrameObj = mOrganizeObj.FindChild("boss_frame").gameObject;
		(mBossFrameObj).LocalPostion(new Vector3(1000f, 55f, 0f));
		mBossNameLabel = ((UILabel) mBossFrameObj.FindChild("word_boss_frame").GetComponent<UILabel>());
		mBossNameLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		mBossNameLabel.text = string.Empty;
		// Pet button inside the boss frame. LoadBossIcon looks it up by the name PetBtn and
		// recreates it if it is gone.
		GameObject PetObj = UnityEngine.Object.Instantiate(GNewMainUI.mPetBtnObj) as GameObject;
		PetObj.name = "PetBtn";
		mBossFrameObj.AddChild(PetObj);
		PetObj.LocalPostion(new Vector3(218f,105f,-1f));
		PetObj.LocalScale(new Vector3(1f,1f,1f));
		PetObj.SetActive(true);
		
		// Waits for the team panel so SetTeamData finds the six icons. The default arguments show
		// only the single start button.
		yield return GGameEngine.Mono.StartCoroutine(CreateTeamPanel());
		SetTeamData();
		
		// The team panel stays hidden until UIMoveIn reaches stage 5.
		mOrganizeObj.SetActive(false);
		
		/*******************FriendHelp********************/
		mFriendHelpObj = mUI.FindChild(mObjName[1][3]).gameObject;
		mFriendTitleObj = mUI.FindChild(mObjName[0][5]).gameObject;
		(mFriendTitleObj).LocalPostion(new Vector3(-1000f, -10.5873f, 0f));
		mRuleLabel = mFriendTitleObj.FindChild("word_List_hp").GetComponent<UILabel>();
		mRuleLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		mRuleLabel.pivot = UIWidget.Pivot.Left;
		((MonoBehaviour)mRuleLabel).LocalPostion(new Vector3(-290.7582f, 198.9632f, 0f));
		mRuleBtnObj = mUI.FindChild(mObjName[0][2]).gameObject;
		// The rule button waits at x 1060.6; UIMoveIn slides it to 60.6.
		mRuleBtnObj.transform.localPosition = new Vector3(1060.6049f,-8.20864f,0f);
		
		
		/************************OtherObject**********************/
		mMainPanelObj = mUI.FindChild(mObjName[1][4]).gameObject;
		mOpenPvP = mUI.FindChild(mObjName[0][1] + "/But_VS").gameObject;
		
		// Payload 1 on back buttons makes BackBtnClick play its sound. The cutover and rule
		// buttons cycle the fight kind and the sort order.
		mUIActor.OnUIClick(mObjName[0][0]+"/Btn_back",new OnUIButtonEvent(BackBtnClick),1);
		mUIActor.OnUIClick(mObjName[0][1]+"/cutover",new OnUIButtonEvent(ChangeFightKind),null);
		mUIActor.OnUIClick(mObjName[0][2]+"/cutover",new OnUIButtonEvent(ChangeOrderKind),null);

		// The payload picks the action in ConfirmBtnClick: 2 starts a normal battle and 3 starts a
		// raid. The returned objects hold the colliders that ConfirmBtnClick disables and UIMoveIn
		// re-enables.
		mBtnStart = mUIActor.OnUIClick(mObjName[1][1]+"/OtherPanel/Button_star",new OnUIButtonEvent(ConfirmBtnClick),(byte) 2);
		mBtnStart2 = mUIActor.OnUIClick(mObjName[1][1]+"/OtherPanel/Button_star2",new OnUIButtonEvent(ConfirmBtnClick),(byte) 2);
		mBtnRaids = mUIActor.OnUIClick(mObjName[1][1]+"/OtherPanel/Button_Raids",new OnUIButtonEvent(ConfirmBtnClick),(byte) 3);
		
		mUIActor.OnUIClick(mObjName[1][1]+"/But_title/Btn_back",new OnUIButtonEvent(BackBtnClick),1);
		mUIActor.OnUIClick(mObjName[1][3]+"/But_title/Btn_back",new OnUIButtonEvent(BackBtnClick),1);
		
		mUIActor.OnUIClick(mObjName[0][1]+"/But_VS", OpenPvP, null);
		
		// Lookups by mEnterFightKind start in sync with the listed kind.
		mEnterFightKind = mFightKind;
		
		if(!DefineProgram.mIsOpenPvP)
		{
			mOpenPvP.SetActive(false);
		}
		
		// Set before UpdateTime, which returns at once while this flag is false.
		mIsInitOver = true;
		UpdateTime();
		try
		{
			// Friend buttons are built without waiting here; UIMove holds stage 3 until
			// mIsCreateFriendObj is set.
			GGameEngine.Mono.StartCoroutine(CreateFriendBtn());
		}
		catch{}
		yield break;
	}
	
	public static bool IsInitOver()
	{
		return mIsInitOver;
	}
	
	/// <summary>
	/// Fills recycled button slot iIdx from one helper entry. Friends show text 88, plus a 10-point
	/// tag only if FriendList marks them unused today; strangers show text 89 and a 5-point tag.
	/// The pet icon shows the stat matching the current sort key, or a question mark when the
	/// helper has no pet.
	/// </summary>
	public static void SetFriendData(int iIdx,TFriendData iData)
	{
		if(!iData.IsStrange)//朋友
		{
			mFriendKindLabel[iIdx].text = GLoadFileMgr.pStringsFile.GetTextByID(88);
			mFriendKindLabel[iIdx].color = GNewMainUI.mFriendColor[(byte)eFriendType.Friend];
			// Linear search by FriendManID; the point tag changes only when the friend is found.
			for(int i = 0;i < GGameEngine.GameMgr.mBaseType.FriendList.Length;i++)
			{
				if(GGameEngine.GameMgr.mBaseType.FriendList[i].FriendManID == iData.FriendData.FriendManID)
				{
					if(!GGameEngine.GameMgr.mBaseType.FriendList[i].TodayUsed)
					{
						mFriendPointLabel[iIdx].text = "10" + GLoadFileMgr.pStringsFile.GetTextByID(133);
						mFriendPointLabel[iIdx].color = GNewMainUI.mFriendColor[(byte)eFriendType.Friend];
						mFriendPointFrame[iIdx].SetActive(true);
					}
					else
					{
						mFriendPointLabel[iIdx].text = string.Empty;
						mFriendPointFrame[iIdx].SetActive(false);
					}
					break;
					
				}
			}
			
		}
		else
		{
			mFriendKindLabel[iIdx].text = GLoadFileMgr.pStringsFile.GetTextByID(89);
			mFriendKindLabel[iIdx].color = GNewMainUI.mFriendColor[(byte)eFriendType.FriendlyPeople];
			mFriendPointLabel[iIdx].text = "5" + GLoadFileMgr.pStringsFile.GetTextByID(133);
			mFriendPointLabel[iIdx].color = GNewMainUI.mFriendColor[(byte)eFriendType.FriendlyPeople];
			mFriendPointFrame[iIdx].SetActive(true);
			mSurplusTimeLabel[iIdx].text = string.Empty;
		}
		
		GameObject PetObj = mFriendBtnObj[iIdx].FindChild("PetBtn").gameObject;
		PetAttr mPetAttr = PetObj.GetComponent<PetAttr>();
		// An ItemID of 0 means no pet, so the icon is cleared to a question mark instead.
		if(iData.FriendData.Data.ItemID > 0)
		{
			mPetAttr.SetNpcAttr(PetObj.transform.localPosition.x, PetObj.transform.localPosition.y,iData.FriendData.Data.ItemID,(byte)iData.FriendData.Data.ItemLV,iData.FriendData.Data.HP_PlusValue,iData.FriendData.Data.ATK_PlusValue,iData.FriendData.Data.REV_PlusValue, null);
			mPetAttr.SetPlusAttr(iData.FriendData.Data.HP_AttrPlusValue, iData.FriendData.Data.ATK_AttrPlusValue, iData.FriendData.Data.REV_AttrPlusValue);
			Vector3 aPos = PetObj.transform.localPosition;
			// Moves the icon forward to z -12 before it is placed back.
			aPos.z = -12f;
			PetObj.LocalPostion(aPos);
			// Shows the stat the list is sorted by, so the number beside each icon matches the
			// order.
			switch(mOrderKind)
			{
				case OrderKind.Property:
					mPetAttr.SetShowKind(ePetShowKind.None);
					break;
				case OrderKind.ATK:
					mPetAttr.SetShowKind(ePetShowKind.Atk);
					break;
				case OrderKind.HP:
					mPetAttr.SetShowKind(ePetShowKind.HP);
					break;
				case OrderKind.REC:
					mPetAttr.SetShowKind(ePetShowKind.Rec);
					break;
			}
		}
		else
		{
			mPetAttr.ClearIconPic();
			mPetAttr.SetQuestionMark();
		}
		
		UILabel aNameLable = mFriendBtnObj[iIdx].FindChild("Button_01/word_Lv_nb").GetComponent<UILabel>();
		// Concatenating with string.Empty turns the numeric level into text.
		aNameLable.text = string.Empty + iData.FriendData.FriendLv;
		aNameLable.pivot = UIWidget.Pivot.Left;
		aNameLable.LocalPostion(new Vector3(-76.68442f,-33.39467f,-15f));
		mFriendTitle[iIdx] = mFriendBtnObj[iIdx].FindChild("Button_01/word_ID").GetComponent<UILabel>();
		mFriendTitle[iIdx].text = iData.FriendData.Name;
		mFriendTitle[iIdx].pivot = UIWidget.Pivot.Left;
		mFriendTitle[iIdx].LocalPostion(new Vector3(-179.2366f,-6.921526f,-5f));
		
		mFriendTitle[iIdx].font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
	}
	
	/// <summary>
	/// Recycles the three page panels as the helper list scrolls; Update calls it on every run in
	/// helper stages, not only after drags. Moving down, the topmost panel jumps below the lowest
	/// and loads the next page. Moving up, the panel moved last jumps back above and reloads the
	/// earlier page. Recycling needs more than three pages, since three panels already hold twelve
	/// entries.
	/// </summary>
	public static void OnDragFinished()
	{
		double aPagePos = 0;
		ushort aGetPageNum = 0;
		// Dragging down the list raises the panel's y, so a higher y than last time means a
		// downward scroll.
		if(mNowPanelPos < mHelpClipPanel.transform.localPosition.y) //往下拉
		{
			ushort aPageCount = 0;//計算全部嚕
			// The page count is the ceiling of entries / 4; for example, 13 entries give 3 + 1 = 4
			// pages.
			if(mFriendBtnNum % mPageOfFriendNum == 0)//整除
			{
				aPageCount = (ushort)(mFriendBtnNum /	mPageOfFriendNum);
			}
			else
			{
				aPageCount = (ushort)(mFriendBtnNum / mPageOfFriendNum + 1);
			}
			// Converts the offset to a page number: y 1200 / 499 is about 2.4, which rounds to
			// page 2.
			aPagePos = Math.Abs(mHelpClipPanel.transform.localPosition.y) / (mFriendPanelDefault_Y - 1);
			// The first jump waits until more than half of the second page has scrolled past (page
			// position above 1.5).
			if(aPagePos > 1.5f && aPageCount > 3)
			{
				aGetPageNum = (ushort) Math.Round(aPagePos,0,MidpointRounding.AwayFromZero);
				// Trace with y 1200, mOldPage 1 and 14 entries: the loop runs once. Since 2 * 4 =
				// 8 is within 14, mNowPanelIdx becomes 1 and mNowPage becomes 1. Panel 0 then
				// moves to y -1500 and loads entries 12 and 13, and its last two buttons are
				// hidden.
				for(int j = mOldPage; j < aGetPageNum;j++)
				{
					if((mNowPage + 2) * mPageOfFriendNum <= mFriendBtnNum)
					{
						mNowPanelIdx++;
						// The panel index wraps from 3 back to 1, so the three panels take turns.
						if(mNowPanelIdx > mFriendPageCount - 1) {mNowPanelIdx = 1;}
						mNowPage++;
						mPageFriendPanel[mNowPanelIdx - 1].transform.localPosition = new Vector3(0f,(mNowPage + 2) * -mFriendPanelDefault_Y,0f);
						for(int k = 0;k < mPageOfFriendNum;k++)
						{
							// Button slot of row k on the panel being reused.
							ushort aIdx = (ushort) ((mNowPanelIdx - 1) * mPageOfFriendNum + k);
							if( (mNowPage + 2) * mPageOfFriendNum + k >= mHelpFriendData.Length)
							{
								mFriendBtnObj[aIdx].SetActive(false);
							}
							else
							{
								SetFriendData(aIdx,mHelpFriendData[(mNowPage + 2)*mPageOfFriendNum + k]);
								if(!mFriendBtnObj[aIdx].activeSelf)
								{
									mFriendBtnObj[aIdx].SetActive(true);
								}
								// Payloads are rebound to the entry's one-based data index, so
								// FriendBtnClick and OpenFriendInfo pick the right helper after
								// reuse.
								mFriendIconObj[aIdx].OnUIClick("Head/Head_Sprite",OpenFriendInfo,(byte)((mNowPage + 2) * mPageOfFriendNum + k + 1));
								mFriendBaseActor[aIdx].OnUIClick("Button_01",FriendBtnClick,(byte)((mNowPage + 2) * mPageOfFriendNum + k + 1));
							}
						}
					}
				}
			}
			// Page remembered for the next call; the rounding matches how aGetPageNum was
			// computed.
			mOldPage = (ushort) Math.Round(aPagePos,0,MidpointRounding.AwayFromZero);
		}
		else if(mNowPanelPos > mHelpClipPanel.transform.localPosition.y) //往上拉
		{
			ushort aPageCount = 0;//計算全部嚕
			if(mFriendBtnNum % mPageOfFriendNum == 0)//整除
			{
				aPageCount = (ushort)(mFriendBtnNum / mPageOfFriendNum );
			}
			else
			{
				aPageCount = (ushort)(mFriendBtnNum / mPageOfFriendNum +1);
			}
			// Upward moves use Floor instead of Round and never go below page 1, so the top panels
			// are restored as the list nears its start.
			aPagePos = Math.Abs(mHelpClipPanel.transform.localPosition.y)/ (mFriendPanelDefault_Y - 1);
			if(aPageCount > 3)
			{
				aGetPageNum = (ushort) Math.Floor(aPagePos);
				if(aGetPageNum == 0)
				{
					aGetPageNum = 1;
				}
				// Each step lowers mNowPage, moves the last-moved panel to that page's y and
				// reloads it, then steps mNowPanelIdx back, wrapping from 1 to 3. Example:
				// mOldPage 3 with a new floor of 2 runs one step.
				for(int j = aGetPageNum; j < mOldPage; j++)
				{
					mNowPage--;
					mPageFriendPanel[mNowPanelIdx - 1].transform.localPosition = new Vector3(0f,mNowPage * -mFriendPanelDefault_Y,0f);
					for(int k = 0;k < mPageOfFriendNum;k++)
					{
						ushort aIdx = (ushort) ((mNowPanelIdx - 1) * mPageOfFriendNum + k);
						SetFriendData(aIdx,mHelpFriendData[mNowPage * mPageOfFriendNum + k]);
						if(!mFriendBtnObj[aIdx].activeSelf)
						{
							mFriendBtnObj[aIdx].SetActive(true);
						}
						mFriendIconObj[aIdx].OnUIClick("Head/Head_Sprite",OpenFriendInfo,(byte)(mNowPage * mPageOfFriendNum + k + 1));
						mFriendBaseActor[aIdx].OnUIClick("Button_01",FriendBtnClick,(byte)(mNowPage * mPageOfFriendNum + k + 1));
					}
					mNowPanelIdx--;
					if(mNowPanelIdx < 1) {mNowPanelIdx = 3;}
				}
			}
			mOldPage = (ushort) Math.Floor(aPagePos);
		}
		// Stored so the next call sees a direction; an unchanged y takes neither branch.
		mNowPanelPos = mHelpClipPanel.transform.localPosition.y;
	}
	
	/// <summary>
	/// Reports whether the picked helper's FriendManID appears in the player's FriendList.
	/// SetTeamData uses it to choose between the skill text and warning text 335.
	/// </summary>
	public static bool CheckIsFriend()
	{
		bool aIsFriend = false;
		for(int i = 0; i < GGameEngine.GameMgr.mBaseType.FriendList.Length; i ++)
		{
			if(mStrangeData.FriendManID == GGameEngine.GameMgr.mBaseType.FriendList[i].FriendManID)
			{
				aIsFriend = true;
				break;
			}
		}
		return aIsFriend;
	}
	
	/// <summary>
	/// Puts the listed kind back to Normal without touching mEnterFightKind.
	/// </summary>
	public static void ResetFightKind()
	{
		mFightKind = (byte)eFightKind.Normal;
	}
	
	/// <summary>
	/// Maps a war id to its scene id in the table mEnterFightKind selects. A missing record, a
	/// SceneID of 0 or a kind outside the three cases all return 3, the default named in the code's
	/// own comment.
	/// </summary>
	public static byte GetWarSceneID(int iFightSeceneID)
	{
		byte aID = 0;
		switch((eFightKind)mEnterFightKind)
		{
		case eFightKind.Normal:
			rNormalWarType aNormalWarData = GLoadFileMgr.pNormalWarFile.GetRecordByID(iFightSeceneID);
			if(aNormalWarData != null)aID = aNormalWarData.SceneID;
			break;
		case eFightKind.Story:
			rStoryWarType aStoryWarData = GLoadFileMgr.pStoryWarFile.GetRecordByID(iFightSeceneID);
			if(aStoryWarData != null)aID = aStoryWarData.SceneID;
			break;
		case eFightKind.Periodical:
			rWeekWarType aWeekWarData = GLoadFileMgr.pWeekWarFile.GetRecordByID(iFightSeceneID);
			if(aWeekWarData != null)aID = aWeekWarData.SceneID;
			break;
		}
		if(aID == 0)
		{
			return 3;//Else的關卡為預設（3）
		}
		return aID;
	}
	
	/// <summary>
	/// Main stage name for a war id, or an empty string when no record is found.
	/// </summary>
	public static string GetWarMainName(int iFightSeceneID)
	{
		string aStr = string.Empty;
		switch((eFightKind)mEnterFightKind)
		{
		case eFightKind.Normal:
			rNormalWarType aNormalWarData = GLoadFileMgr.pNormalWarFile.GetRecordByID(iFightSeceneID);
			if(aNormalWarData != null)aStr = aNormalWarData.MainStageName;
			break;
		case eFightKind.Story:
			rStoryWarType aStoryWarData = GLoadFileMgr.pStoryWarFile.GetRecordByID(iFightSeceneID);
			if(aStoryWarData != null)aStr = aStoryWarData.MainStageName;
			break;
		case eFightKind.Periodical:
			rWeekWarType aWeekWarData = GLoadFileMgr.pWeekWarFile.GetRecordByID(iFightSeceneID);
			if(aWeekWarData != null)aStr = aWeekWarData.MainStageName;
			break;
		}
		return aStr;
	}
	
	/// <summary>
	/// Battle name for a war id, or an empty string when no record is found.
	/// </summary>
	public static string GetWarBattleName(int iFightSeceneID)
	{
		string aStr = string.Empty;
		switch((eFightKind)mEnterFightKind)
		{
		case eFightKind.Normal:
			rNormalWarType aNormalWarData = GLoadFileMgr.pNormalWarFile.GetRecordByID(iFightSeceneID);
			if(aNormalWarData != null)aStr = aNormalWarData.BattleName;
			break;
		case eFightKind.Story:
			rStoryWarType aStoryWarData = GLoadFileMgr.pStoryWarFile.GetRecordByID(iFightSeceneID);
			if(aStoryWarData != null)aStr = aStoryWarData.BattleName;
			break;
		case eFightKind.Periodical:
			rWeekWarType aWeekWarData = GLoadFileMgr.pWeekWarFile.GetRecordByID(iFightSeceneID);
			if(aWeekWarData != null)aStr = aWeekWarData.BattleName;
			break;
		}
		return aStr;
	}
	
	/// <summary>
	/// Only weekly records carry NoBall; normal and story wars, and missing weekly records, give 0.
	/// </summary>
	public static byte GetNoBallMode(int iFightSeceneID)
	{
		switch((eFightKind)mEnterFightKind)
		{
		case eFightKind.Normal:
			return 0;
		case eFightKind.Story:
			return 0;
		case eFightKind.Periodical:
			rWeekWarType aWeekWarData = GLoadFileMgr.pWeekWarFile.GetRecordByID(iFightSeceneID);
			if(aWeekWarData != null)return aWeekWarData.NoBall;
			break;
		}
		return 0;
	}
	
	/// <summary>
	/// Advances mFightKind one value at a time from Normal up to Periodical, wrapping to Normal
	/// after Periodical. Story is skipped in favour of Periodical while the first story record's
	/// NeedMark is not set in CommonSF. Setting mStage to 2 before UIMove(1) makes the stage differ
	/// from the target even when already at stage 1, so UIMove's guard lets the list rebuild.
	/// </summary>
	public static void ChangeFightKind(object iObject)
	{
		GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1));
		
		// Example: from Periodical, adding 1 exceeds the limit, so the kind returns to Normal.
		if(mFightKind + 1 <= (byte)eFightKind.Periodical)
		{
			mFightKind++;
		}
		else
		{
			mFightKind = (byte)eFightKind.Normal;
		}
		
		if(mFightKind == (byte)eFightKind.Story){
			//如果劇情戰沒有任何一關可打就跳過
			rStoryWarType aData = GLoadFileMgr.pStoryWarFile.GetRecordByIndex(0);
			if(aData!=null){
				if(!GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF,aData.NeedMark)){
					mFightKind = (byte)eFightKind.Periodical;
				}
			}
		}
		
		mEnterFightKind = mFightKind;
		
		// While the main menu's function is PvP, the change is handed to GNewMainUI's UIMove and
		// this screen is not rebuilt.
		if(GNewMainUI.GetFunKind() == GNewMainUI.FuncKind.PvP)
		{
			GGameEngine.Mono.StartCoroutine(GNewMainUI.UIMove(1));
			return;
		}
		
		// UIMoveOut treats stage 2 like stage 1, so the same title and buttons slide out.
		mStage = 2;
		GGameEngine.Mono.StartCoroutine(UIMove((byte)(mStage - 1)));
	}
	
	/// <summary>
	/// Maps the last decimal digit of a ManID to a group from 1 to 5. Every digit from 0 to 9 has a
	/// case, so 0 is never returned. Example: ManID 1237 ends in 7, giving group 3.
	/// </summary>
	public static byte GetActGroupByManID(uint iManID)
	{
		///能力群組
		///群組１：限定第４位與第９位
		///群組２：限定第３位與第８位
		///群組３：限定第２位與第７位
		///群組４：限定第１位與第６位
		///群組５：限定第０位與第５位
		byte aActGroup = 0;
		switch(iManID%10)
		{
			case 4:
			case 9:
				aActGroup = 1;
				break;
			case 3:
			case 8:
				aActGroup = 2;
				break;
			case 2:
			case 7:
				aActGroup = 3;
				break;
			case 1:
			case 6:
				aActGroup = 4;
				break;
			case 0:
			case 5:
				aActGroup = 5;
				break;
		}
		return aActGroup;
	}
	
	/// <summary>
	/// Builds the bonus text from the first of the four slots whose SpBonusrKind is above 0. Later
	/// slots are ignored even when that first slot is out of time. Returns string.Empty when the
	/// slot is not active, which CheckAndCreatFightBase tests for.
	/// </summary>
	public static string CheckWeekWarBonus(rWarAvailPeriodType iWarData)
	{
		string aStr = string.Empty;
		double aNowTime = 0;
		bool aInTime = false;
		
		if(iWarData.SpBonusrKind1 > 0)
		{
			// Weekday kinds check the day with CheckFightWeekDay. When a start time is set, they
			// also check the time of day as the fraction of pServerTime, which the code counts in
			// days.
			if(iWarData.SpBonusrKind1 != (byte)eConverDateKind.MonthDay)
			{
				aNowTime = GGameEngine.GameMgr.pServerTime % 1;
				aInTime = CheckFightWeekDay(iWarData.SpBonusrKind1);
				if(iWarData.SpBonusStartTime1 > 0)
				{
					// The window is half-open, with the start inclusive and the end exclusive.
					// Example: start 0.5 and end 0.75 accept fractions from 0.5 up to, but not
					// including, 0.75.
					if(iWarData.SpBonusStartTime1 > aNowTime || iWarData.SpBonusEndTime1 <= aNowTime)
					{
						aInTime = false;
					}
				}
			}
			else
			{
				// MonthDay slots compare the full server time against absolute start and end
				// values.
				aNowTime = GGameEngine.GameMgr.pServerTime;
				if(iWarData.SpBonusStartTime1 <= aNowTime && iWarData.SpBonusEndTime1 > aNowTime)
				{
					aInTime = true;
				}
			}
			
			if(aInTime)
			{
				// Later bonus types overwrite earlier text. With both egg and money rates set only
				// the money line remains, and a stamina rate replaces both. Example: a rate of 50
				// formats as 1 + 50 / 100 = 1.5.
				if(iWarData.EggBonusDropRate1 > 0)
				{
					aStr = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(78),1 + ((float)iWarData.EggBonusDropRate1 / 100f));
				}
				if(iWarData.MoneyBonusDropRate1 > 0)
				{
					aStr = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(79),1 + ((float)iWarData.MoneyBonusDropRate1 / 100f));
				}
				if(iWarData.StaminaDivRate1 > 0)
				{
					// This is string concatenation, not addition: text 80 followed by "1/" and the
					// divisor, for example 1/2 when the rate is 2.
					aStr = GLoadFileMgr.pStringsFile.GetTextByID(80) + 1 + "/" + iWarData.StaminaDivRate1;
				}
			}
		}
		else if(iWarData.SpBonusrKind2 > 0)
		{
			if(iWarData.SpBonusrKind2 != (byte)eConverDateKind.MonthDay)
			{
				aNowTime = GGameEngine.GameMgr.pServerTime % 1;
				aInTime = CheckFightWeekDay(iWarData.SpBonusrKind2);
				if(iWarData.SpBonusStartTime2 > 0)
				{
					if(iWarData.SpBonusStartTime2 > aNowTime || iWarData.SpBonusEndTime2 <= aNowTime)
					{
						aInTime = false;
					}
				}
			}
			else
			{
				aNowTime = GGameEngine.GameMgr.pServerTime;
				if(iWarData.SpBonusStartTime2 <= aNowTime && iWarData.SpBonusEndTime2 > aNowTime)
				{
					aInTime = true;
				}
			}
			
			if(aInTime)
			{
				if(iWarData.EggBonusDropRate2 > 0)
				{
					aStr = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(78),1 + ((float)iWarData.EggBonusDropRate2 / 100f));
				}
				if(iWarData.MoneyBonusDropRate2 > 0)
				{
					aStr = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(79),1 + ((float)iWarData.MoneyBonusDropRate2 / 100f));
				}
				if(iWarData.StaminaDivRate2 > 0)
				{
					aStr = GLoadFileMgr.pStringsFile.GetTextByID(80) + 1 + "/" + iWarData.StaminaDivRate2;
				}
			}
		}
		else if(iWarData.SpBonusrKind3 > 0)
		{
			if(iWarData.SpBonusrKind3 != (byte)eConverDateKind.MonthDay)
			{
				aNowTime = GGameEngine.GameMgr.pServerTime % 1;
				aInTime = CheckFightWeekDay(iWarData.SpBonusrKind3);
				if(iWarData.SpBonusStartTime3 > 0)
				{
					if(iWarData.SpBonusStartTime3 > aNowTime || iWarData.SpBonusEndTime3 <= aNowTime)
					{
						aInTime = false;
					}
				}
			}
			else
			{
				aNowTime = GGameEngine.GameMgr.pServerTime;
				if(iWarData.SpBonusStartTime3 <= aNowTime && iWarData.SpBonusEndTime3 > aNowTime)
				{
					aInTime = true;
				}
			}
			
			if(aInTime)
			{
				if(iWarData.EggBonusDropRate3 > 0)
				{
					aStr = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(78),1 + ((float)iWarData.EggBonusDropRate3 / 100f));
				}
				if(iWarData.MoneyBonusDropRate3 > 0)
				{
					aStr = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(79),1 + ((float)iWarData.MoneyBonusDropRate3 / 100f));
				}
				if(iWarData.StaminaDivRate3 > 0)
				{
					aStr = GLoadFileMgr.pStringsFile.GetTextByID(80) + 1 + "/" + iWarData.StaminaDivRate3;
				}
			}
		}
		else if(iWarData.SpBonusrKind4 > 0)
		{
			if(iWarData.SpBonusrKind4 != (byte)eConverDateKind.MonthDay)
			{
				aNowTime = GGameEngine.GameMgr.pServerTime % 1;
				aInTime = CheckFightWeekDay(iWarData.SpBonusrKind4);
				if(iWarData.SpBonusStartTime4 > 0)
				{
					if(iWarData.SpBonusStartTime4 > aNowTime || iWarData.SpBonusEndTime4 <= aNowTime)
					{
						aInTime = false;
					}
				}
			}
			else
			{
				aNowTime = GGameEngine.GameMgr.pServerTime;
				if(iWarData.SpBonusStartTime4 <= aNowTime && iWarData.SpBonusEndTime4 > aNowTime)
				{
					aInTime = true;
				}
			}
			
			if(aInTime)
			{
				if(iWarData.EggBonusDropRate4 > 0)
				{
					aStr = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(78),1 + ((float)iWarData.EggBonusDropRate4 / 100f));
				}
				if(iWarData.MoneyBonusDropRate4 > 0)
				{
					aStr = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(79),1 + ((float)iWarData.MoneyBonusDropRate4 / 100f));
				}
				if(iWarData.StaminaDivRate4 > 0)
				{
					aStr = GLoadFileMgr.pStringsFile.GetTextByID(80) + 1 + "/" + iWarData.StaminaDivRate4;
				}
			}
		}
		return aStr;
	}
	
	/// <summary>
	/// The war is open when the current time falls in any of four half-open windows [ST, ET).
	/// MonthDay kinds compare absolute server time; all other kinds compare the fraction of the
	/// day. Windows with equal start and end, such as 0 and 0, never match.
	/// </summary>
	public static bool CheckWarOpenTime(rWarAvailPeriodType iWarData)
	{
		bool aIsOpen = false;
		switch(iWarData.WarKind)
		{
			case (byte)eConverDateKind.MonthDay:
				double aNowTime = GGameEngine.GameMgr.pServerTime;
				if(
				   (aNowTime >= iWarData.WarAvailST1 && aNowTime < iWarData.WarAvailET1) ||
				   (aNowTime >= iWarData.WarAvailST2 && aNowTime < iWarData.WarAvailET2) ||
				   (aNowTime >= iWarData.WarAvailST3 && aNowTime < iWarData.WarAvailET3) ||
				   (aNowTime >= iWarData.WarAvailST4 && aNowTime < iWarData.WarAvailET4)
				   )
				{
					aIsOpen = true;
				}
				break;
			default:
				// Example: ST1 0.25 and ET1 0.5 open the war from a quarter of the server day to
				// its half.
				aNowTime = GGameEngine.GameMgr.pServerTime % 1;
				if(
				   (aNowTime >= iWarData.WarAvailST1 && aNowTime < iWarData.WarAvailET1) ||
				   (aNowTime >= iWarData.WarAvailST2 && aNowTime < iWarData.WarAvailET2) ||
				   (aNowTime >= iWarData.WarAvailST3 && aNowTime < iWarData.WarAvailET3) ||
				   (aNowTime >= iWarData.WarAvailST4 && aNowTime < iWarData.WarAvailET4)
				   )
				{
					aIsOpen = true;
				}
				break;
		}
		return aIsOpen;
	}
	
	///<param name="iWeekDayKind">
	///1：開放彈珠台週日、、、週六
	///9：開放週一週三
	///10：開放週二週四
	///11：開放週五週六週日
	///12：開放週一週四
	///13：開放週二週五
	///14：開放週六週日
	///15：全開
	///</param>
	public static bool CheckFightWeekDay(byte iWeekDayKind)
	{
		bool aIsFight = false;
		// The day comes from server time, not the device clock.
		System.DateTime serverTime = GConverDateTime.ConverDateTime(GGameEngine.GameMgr.pServerTime);
		
		switch(iWeekDayKind)
		{
			case 1:case 2:case 3:case 4:case 5:case 6:case 7:
				if(iWeekDayKind == 7){
					iWeekDayKind = 0;
				}
				if((byte)serverTime.DayOfWeek == iWeekDayKind)
				{
					aIsFight = true;
				}
				break;
			case 9:
				if(serverTime.DayOfWeek == DayOfWeek.Monday || serverTime.DayOfWeek == DayOfWeek.Wednesday)
				{
					aIsFight = true;
				}
				break;
			case 10:
				if(serverTime.DayOfWeek == DayOfWeek.Tuesday || serverTime.DayOfWeek == DayOfWeek.Thursday)
				{
					aIsFight = true;
				}
				break;
			case 11:
				if(serverTime.DayOfWeek == DayOfWeek.Friday || serverTime.DayOfWeek == DayOfWeek.Saturday || serverTime.DayOfWeek == DayOfWeek.Sunday)
				{
					aIsFight = true;
				}
				break;
			case 12:
				if(serverTime.DayOfWeek == DayOfWeek.Monday || serverTime.DayOfWeek == DayOfWeek.Thursday)
				{
					aIsFight = true;
				}
				break;
			case 13:
				if(serverTime.DayOfWeek == DayOfWeek.Tuesday || serverTime.DayOfWeek == DayOfWeek.Friday)
				{
					aIsFight = true;
				}
				break;
			case 14:
				if(serverTime.DayOfWeek == DayOfWeek.Saturday || serverTime.DayOfWeek == DayOfWeek.Sunday)
				{
					aIsFight = true;
				}
				break;
			case 15:
				aIsFight = true;
				break;
		}
		return aIsFight;
	}
	
	/// <summary>
	/// Sets the badge on button iIdx to word_new (blinking) or word_clear, using the table
	/// mFightKind picks. With iKind 1, iMainStageIdx is a main stage, and the badge blinks if any
	/// of its records lacks its DoneMark in CommonSF. Otherwise iMainStageIdx is a war ID and only
	/// that record's DoneMark counts. No matching record gives word_clear.
	/// </summary>
	public static void CheckFightStatus(byte iIdx,ushort iMainStageIdx,byte iKind)
	{
		bool aIsFight = false;
		switch((eFightKind)mFightKind)
		{
			case eFightKind.Normal:
				for(int i = 0;i < GLoadFileMgr.pNormalWarFile.GetRecordAmount();i++)
				{
					rNormalWarType aData = GLoadFileMgr.pNormalWarFile.GetRecordByIndex(i);
					if(aData != null)
					{
						// The break leaves only the record loop; the switch's own break runs after
						// it.
						if(iKind == 1)//主表
						{
							if(!GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF,aData.DoneMark) && iMainStageIdx == aData.MainStageIdx)
							{
								aIsFight = true;
								break;
							}
						}
						else {
							if(iMainStageIdx == aData.ID)
							{
								aIsFight = !GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF,aData.DoneMark);
								break;
							}
						}
					}
				}
				break;
			case eFightKind.Story:
				for(int i = 0;i < GLoadFileMgr.pStoryWarFile.GetRecordAmount();i++)
				{
					rStoryWarType aData = GLoadFileMgr.pStoryWarFile.GetRecordByIndex(i);
					if(aData != null)
					{
						if(iKind == 1)//主表
						{
							if(!GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF,aData.DoneMark) && iMainStageIdx == aData.MainStageIdx)
							{
								aIsFight = true;
								break;
							}
						}
						else {
							if(iMainStageIdx == aData.ID)
							{
								aIsFight = !GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF,aData.DoneMark);
								break;
							}
						}
					}
				}
				break;
			case eFightKind.Periodical:
				for(int i = 0;i < GLoadFileMgr.pWeekWarFile.GetRecordAmount();i++)
				{
					rWeekWarType aData = GLoadFileMgr.pWeekWarFile.GetRecordByIndex(i);
					if(aData != null)
					{
						if(iKind == 1)//主表
						{
							if(!GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF,aData.DoneMark) && iMainStageIdx == aData.MainStageIdx)
							{
								aIsFight = true;
								break;
							}
						}
						else {
							if(iMainStageIdx == aData.ID)
							{
								aIsFight = !GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF,aData.DoneMark);
								break;
							}
						}
					}
				}
				break;
		}
		
		mFightNewPicObj[iIdx].SetActive(true);
		
		if(aIsFight)
		{
			mFightNewPic[iIdx].spriteName = "word_new";
			// TweenAlpha fades to 0 over 0.5 s and the Loop style repeats it, which makes the
			// badge blink.
			TweenAlpha.Begin(mFightNewPicObj[iIdx],0.5f,0f);
			mFightNewPicObj[iIdx].GetComponent<TweenAlpha>().style = UITweener.Style.Loop;
		}
		else
		{
			mFightNewPic[iIdx].spriteName = "word_clear";
		}
	}
	
	/// <summary>
	/// Fills the fight list for the current stage. Stage 1 lists the main stages unlocked for
	/// mFightKind; stage 2 lists the unlocked sub-stages of the chosen main stage. Each stage fills
	/// a dictionary first to size the buttons, then sets titles, badges and bonus or stamina lines.
	/// Buttons are filled in reverse data order, so the last entry found sits at the top.
	/// </summary>
	public static void CheckAndCreatFightBase()
	{
		ushort mTmpIdx = 0;
		byte aActGroup = 0;
		// Stage 1 keys it by main stage id to drop duplicates. Stage 2 keys it by one-based
		// position, with the war id as the value.
		System.Collections.Generic.Dictionary<string, ushort> aDictionary = new System.Collections.Generic.Dictionary<string, ushort>();
		// Converted once, so every weekday lookup in this call uses the same day.
		System.DateTime serverTime = GConverDateTime.ConverDateTime(GGameEngine.GameMgr.pServerTime);

		switch(mStage)
		{
			case 1:
				switch((eFightKind)mFightKind)
				{
					case eFightKind.Normal:
						//需要先計算主線關卡數量，在生成按鈕(關卡大於5才需要ScrollBar)
						for(int i = 0;i < GLoadFileMgr.pNormalWarFile.GetRecordAmount();i++)
						{
							rNormalWarType aData = GLoadFileMgr.pNormalWarFile.GetRecordByIndex(i);
							if(aData != null)
							{
								// && binds tighter than ||. A record passes when its NeedMark is
								// set and its main stage is not yet listed, or when its NeedMark
								// is 0, regardless of the duplicate check.
								if(GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF,aData.NeedMark) && !aDictionary.ContainsValue(aData.MainStageIdx) || aData.NeedMark == 0)
								{
									// Once CommonSF has mark 3997 set, the record at index 0 is
									// left off the list.
									if(i == 0 && GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF,3997))
									{
										continue;
									}
									else
									{
										aDictionary.Add(aData.MainStageIdx.ToString(),aData.MainStageIdx);
									}
								}
							}
						}
						break;
					case eFightKind.Story:
						for(int i = 0;i < GLoadFileMgr.pStoryWarFile.GetRecordAmount();i++)
						{
							rStoryWarType aData = GLoadFileMgr.pStoryWarFile.GetRecordByIndex(i);
							if(aData != null)
							{
								if(GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF,aData.NeedMark) && !aDictionary.ContainsValue(aData.MainStageIdx) || aData.NeedMark == 0)
								{
									aDictionary.Add(aData.MainStageIdx.ToString(),aData.MainStageIdx);
								}
							}
						}
						break;
					case eFightKind.Periodical:
						for(int i = 0;i < GLoadFileMgr.pWeekWarFile.GetRecordAmount();i++)
						{
							rWeekWarType aData = GLoadFileMgr.pWeekWarFile.GetRecordByIndex(i);
							
							if(aData != null)
							{
								if( GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF,aData.NeedMark)
									&& !aDictionary.ContainsValue(aData.MainStageIdx) //重複的關卡
									|| aData.NeedMark == 0 ) //沒有需求
								{
									// Weekly records that pFirstSuccessFile reports as played once
									// and whose DoneMark is set are dropped from the list.
									if(GLoadFileMgr.pFirstSuccessFile.IsOncePlayByWarID(aData.ID) //已可以清除,不過會有殘留的情況發生，只要條留劇情戰的條件不符合就會不須全清也可顯示
										&& GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF,aData.DoneMark))
									{
										continue;
									}
									else
									{
										// Records with NeedMark 0 and an ActGroup appear only for
										// players whose ManID maps to that group, and only while
										// today's period record is open.
										if(aData.NeedMark == 0 && aData.ActGroup > 0)
										{
											// Recomputed from the player's ManID for each matching
											// record.
											aActGroup = GetActGroupByManID(GGameEngine.GameMgr.mBaseType.ManID);
											
											if(aActGroup == aData.ActGroup)
											{
												rWarAvailPeriodType aWarAvailData = GLoadFileMgr.pWarAvailPeriodFile.GetDataByIDAndKind(aData.ID,(byte)serverTime.DayOfWeek);
												if(aWarAvailData != null)
												{
													if(CheckWarOpenTime(aWarAvailData))
													{
														aDictionary.Add(aData.MainStageIdx.ToString(),aData.MainStageIdx);
													}
												}
											}
										}
										else{
											// Other weekly records open by WarKind: a weekday kind
											// goes through CheckFightWeekDay, and a MonthDay kind
											// uses the window in today's period record.
											if(aData.WarKind != (byte)eConverDateKind.MonthDay)//以星期幾作判斷
											{
												if(CheckFightWeekDay(aData.WarKind))
												{
													aDictionary.Add(aData.MainStageIdx.ToString(),aData.MainStageIdx);
												}
											}
											else
											{
												rWarAvailPeriodType aWarAvailData = GLoadFileMgr.pWarAvailPeriodFile.GetDataByIDAndKind(aData.ID,(byte)serverTime.DayOfWeek);
												if(aWarAvailData != null)
												{
													if(CheckWarOpenTime(aWarAvailData))
													{
														aDictionary.Add(aData.MainStageIdx.ToString(),aData.MainStageIdx);
													}
												}
											}
										}
									}	
								}
							}
						}
						break;
				}
				
				// Destroys the old buttons and builds one per counted entry. mMainStageID gets the
				// same size so the second pass can fill it.
				CreateFightBtn(aDictionary.Count);
				// The second pass below must apply the same filters as the first, because mTmpIdx
				// indexes an array sized by the first count.
				mMainStageID = new ushort[mFightBtnNum];
				mTmpIdx = 0;

				mMainPanelObj.SetActive(true);
				mTitle.LocalPostion(new Vector3(-280f,262.5f,-5f));
				// Cleared so the second pass repeats the duplicate checks from scratch.
				aDictionary.Clear();
				switch((eFightKind)mFightKind)
				{
					case eFightKind.Normal:
						for(int i = 0;i < GLoadFileMgr.pNormalWarFile.GetRecordAmount();i++)
						{
							rNormalWarType aData = GLoadFileMgr.pNormalWarFile.GetRecordByIndex(i);
							
							if(aData != null)
							{
								if(GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF,aData.NeedMark) && !aDictionary.ContainsValue(aData.MainStageIdx) || aData.NeedMark == 0)
								{
									if(i == 0 && GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF,3997))
									{
										continue;
									}
									else
									{
										// Main stage ids go in in table order; the title loop
										// below reads them from the end.
										mMainStageID[mTmpIdx] = aData.MainStageIdx;
										mTmpIdx++;
										aDictionary.Add(aData.MainStageIdx.ToString(),aData.MainStageIdx);
									}
								}
							}
						}
						
						for(int i = 0;i < mFightBtnNum;i++)
						{
							// Button i shows the entry counted from the end: with 3 stages, button
							// 0 gets mMainStageID[2] and button 2 gets mMainStageID[0]. This
							// matches the payload mFightBtnNum - i, so pressing button 0 sets
							// mMainStageIdx to 3.
							mFightTitle[i].text = GLoadFileMgr.pNormalWarFile.GetMainStageName(mMainStageID[mFightBtnNum - i -1]);
							rNormalWarType aData = GLoadFileMgr.pNormalWarFile.GetRecordByMainStage(mMainStageID[mFightBtnNum - i -1]);
							if(aData != null)
							{
								CheckFightStatus((byte)i,mMainStageID[mFightBtnNum - i -1],1);
								
								// Fraction of the current server day, compared with the bonus
								// window, which is also a day fraction.
								double aNowTime = GGameEngine.GameMgr.pServerTime % 1;
								
								if(CheckFightWeekDay(aData.SpBonusWeekDay)){//特惠關卡，能夠開打就特還
									// The bonus shows only when its start is set, the start has
									// passed and the end is still ahead.
									if(aData.SpBonusEndTime > aNowTime && aData.SpBonusStartTime > 0 && aNowTime >= aData.SpBonusStartTime)  
									{
										byte aEndDay = 0;
										byte aEndHour = 0;
										byte aEndMinute = 0;
										double aEndTime = 0;
										
										// Remaining time in seconds. Example: end 0.75 and now
										// 0.70 give 0.05 * 86400 = 4320 s.
										aEndTime = (aData.SpBonusEndTime - aNowTime) * 86400;
										
										// Picks the largest whole unit: 4320 s gives 0 days, then
										// 4320 / 3600 = 1 hour. Under 60 s every unit is 0, but
										// the minute text still shows because aEndTime is above 0.
										if((byte)(aEndTime / 86400) > 0)
										{
											aEndDay = (byte) (aEndTime / 86400);
										}
										else if((byte)(aEndTime / 3600) > 0)
										{
											aEndHour = (byte) (aEndTime / 3600);
										}
										else if((byte)(aEndTime / 60) > 0)
										{
											aEndMinute = (byte)(aEndTime / 60);
										}
										else if((byte)(aEndTime % 60) > 0)
										{
											aEndMinute = 0;
										}
										
										if(aEndDay > 0)
										{
											mEffectTitle2[i].text = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(162),aEndDay);
										}
										else if(aEndHour > 0)
										{
											mEffectTitle2[i].text = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(242),aEndHour);
										}
										else if(aEndMinute > 0 || aEndTime > 0)
										{
											mEffectTitle2[i].text = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(243),aEndMinute);
										}
										
										mEffectTitle2[i].gameObject.SetActive(true);
										
										// Egg, money and stamina texts share one label, so the
										// last rate that applies wins.
										if(aData.EggBonusDropRate > 0)
										{
											mEffectTitle[i].text = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(78),1 + ((float)aData.EggBonusDropRate / 100f));
											mEffectTitle[i].gameObject.SetActive(true);
										}
										
										if(aData.MoneyBonusDropRate > 0)
										{
											mEffectTitle[i].text = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(79),1 + ((float)aData.MoneyBonusDropRate / 100f));
											mEffectTitle[i].gameObject.SetActive(true);
										}
										
										if(aData.StaminaDivRate > 0)
										{
											// Shows text 80 followed by 1/ and the divisor.
											mEffectTitle[i].text = GLoadFileMgr.pStringsFile.GetTextByID(80) + 1 + "/" + aData.StaminaDivRate;
											mEffectTitle[i].gameObject.SetActive(true);
										}
									}
								}
							}
						}
						
						mTitle.text = GLoadFileMgr.pStringsFile.GetTextByID(81);
						/*otherPanel*/
						rStoryWarType aStoryWarData = GLoadFileMgr.pStoryWarFile.GetRecordByIndex(0);
						// The cutover image depends on whether the first story record's NeedMark
						// is set.
						if(aStoryWarData != null)
						{
							if(GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF,aStoryWarData.NeedMark))
							{
								mCutoverPic.spriteName = "Share_Buticon_05a";
							}
							else
							{
								mCutoverPic.spriteName = "Share_ButaAct_04a";
							}
						}
						break;
					case eFightKind.Story:
						for(int i = 0;i < GLoadFileMgr.pStoryWarFile.GetRecordAmount();i++)
						{
							rStoryWarType aData = GLoadFileMgr.pStoryWarFile.GetRecordByIndex(i);
							
							if(aData != null)
							{
								if(GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF,aData.NeedMark) && !aDictionary.ContainsValue(aData.MainStageIdx) || aData.NeedMark == 0)
								{
									mMainStageID[mTmpIdx] = aData.MainStageIdx;
									mTmpIdx++;
									aDictionary.Add(aData.MainStageIdx.ToString(),aData.MainStageIdx);
								}
							}
						}
						
						// Same reverse fill and bonus countdown as the normal list, read from the
						// story table.
						for(int i = 0;i < mFightBtnNum;i++)
						{
							mFightTitle[i].text = GLoadFileMgr.pStoryWarFile.GetMainStageName(mMainStageID[mFightBtnNum - i -1]);
							rStoryWarType aData = GLoadFileMgr.pStoryWarFile.GetRecordByMainStage(mMainStageID[mFightBtnNum - i -1]);
							if(aData != null)
							{
								CheckFightStatus((byte)i,mMainStageID[mFightBtnNum - i -1],1);
								
								double aNowTime = GGameEngine.GameMgr.pServerTime % 1;
								
								if(CheckFightWeekDay(aData.SpBonusWeekDay))
								{
									if(aData.SpBonusEndTime > aNowTime && aData.SpBonusStartTime > 0 && aNowTime >= aData.SpBonusStartTime)  
									{
										byte aEndDay = 0;
										byte aEndHour = 0;
										byte aEndMinute = 0;
										double aEndTime = 0;
										
										aEndTime = (aData.SpBonusEndTime - aNowTime) * 86400;
										
										if((byte)(aEndTime / 86400) > 0)
										{
											aEndDay = (byte) (aEndTime / 86400);
										}
										else if((byte)(aEndTime / 3600) > 0)
										{
											aEndHour = (byte) (aEndTime / 3600);
										}
										else if((byte)(aEndTime / 60) > 0)
										{
											aEndMinute = (byte)(aEndTime / 60);
										}
										else if((byte)(aEndTime % 60) > 0)
										{
											aEndMinute = 0;
										}
										
										if(aEndDay > 0)
										{
											mEffectTitle2[i].text = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(162),aEndDay);
										}
										else if(aEndHour > 0)
										{
											mEffectTitle2[i].text = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(242),aEndHour);
										}
										else if(aEndMinute > 0 || aEndTime > 0)
										{
											mEffectTitle2[i].text = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(243),aEndMinute);
										}
										mEffectTitle2[i].gameObject.SetActive(true);
										
										if(aData.EggBonusDropRate > 0)
										{
											mEffectTitle[i].text = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(78),1 + ((float)aData.EggBonusDropRate / 100f));
											mEffectTitle[i].gameObject.SetActive(true);
										}
										
										if(aData.MoneyBonusDropRate > 0)
										{
											mEffectTitle[i].text = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(79),1 + ((float)aData.MoneyBonusDropRate / 100f));
											mEffectTitle[i].gameObject.SetActive(true);
										}
										
										if(aData.StaminaDivRate > 0)
										{
											mEffectTitle[i].text = GLoadFileMgr.pStringsFile.GetTextByID(80) + 1 + "/" + aData.StaminaDivRate;
											mEffectTitle[i].gameObject.SetActive(true);
										}
									}
								}
							}
						}
						mTitle.text = GLoadFileMgr.pStringsFile.GetTextByID(82);
						
						mCutoverPic.spriteName = "Share_ButaAct_04a";
						break;
					// Weekly second pass with the same filters as the counting pass, so mTmpIdx
					// stays within mMainStageID.
					case eFightKind.Periodical:
						for(int i = 0;i < GLoadFileMgr.pWeekWarFile.GetRecordAmount();i++)
						{
							rWeekWarType aData = GLoadFileMgr.pWeekWarFile.GetRecordByIndex(i);
							
							if(aData != null)
							{
								if(
									GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF,aData.NeedMark) //通關條件
									&& !aDictionary.ContainsValue(aData.MainStageIdx) //關卡不重複
									|| aData.NeedMark == 0 //其他
								)
								{
									if(GLoadFileMgr.pFirstSuccessFile.IsOncePlayByWarID(aData.ID) //已可以清除
										&& GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF,aData.DoneMark))
									{
										continue;	
									}
									else
									{
										if(aData.NeedMark == 0 && aData.ActGroup > 0)
										{
											// Compares against the aActGroup value left over from
											// the counting pass.
											if(aActGroup == aData.ActGroup)
											{
												rWarAvailPeriodType aWarAvailData = GLoadFileMgr.pWarAvailPeriodFile.GetDataByIDAndKind(aData.ID,(byte)serverTime.DayOfWeek);
												if(aWarAvailData != null)
												{
													if(CheckWarOpenTime(aWarAvailData))
													{
														mMainStageID[mTmpIdx] = aData.MainStageIdx;
														mTmpIdx++;
														aDictionary.Add(aData.MainStageIdx.ToString(),aData.MainStageIdx);
													}
												}
											}
										}
										else{
											if(aData.WarKind != (byte)eConverDateKind.MonthDay)
											{
												if(CheckFightWeekDay(aData.WarKind))
												{
													mMainStageID[mTmpIdx] = aData.MainStageIdx;
													mTmpIdx++;
													aDictionary.Add(aData.MainStageIdx.ToString(),aData.MainStageIdx);
												}
											}
											else
											{
												rWarAvailPeriodType aWarAvailData = GLoadFileMgr.pWarAvailPeriodFile.GetDataByIDAndKind(aData.ID,(byte)serverTime.DayOfWeek);
												if(aWarAvailData != null)
												{
													if(CheckWarOpenTime(aWarAvailData))
													{
														mMainStageID[mTmpIdx] = aData.MainStageIdx;
														mTmpIdx++;
														aDictionary.Add(aData.MainStageIdx.ToString(),aData.MainStageIdx);
													}
												}
											}
										}
									}
								}
							}
						}
						
						for(int i = 0;i < mFightBtnNum;i++)
						{
							byte aEndDay = 0;
							byte aEndHour = 0;
							byte aEndMinute = 0;
							double aEndTime = 0;
							// Today's period record, needed by ActGroup and MonthDay records. A
							// record that has none is skipped, and its labels stay hidden.
							rWarAvailPeriodType aPeriodData = null;
							
							mFightTitle[i].text = GLoadFileMgr.pWeekWarFile.GetMainStageName(mMainStageID[mFightBtnNum - i -1]);
							rWeekWarType aData = GLoadFileMgr.pWeekWarFile.GetRecordByMainStage(mMainStageID[mFightBtnNum - i -1]);
							if(aData != null)
							{
								// Also loads the period record for MonthDay records, which lets
								// the MonthDay branch below read aPeriodData.
								if(aData.NeedMark == 0 && aData.ActGroup > 0 || aData.WarKind == (byte)eConverDateKind.MonthDay)
								{
									aPeriodData = GLoadFileMgr.pWarAvailPeriodFile.GetDataByIDAndKind(aData.ID,(byte)serverTime.DayOfWeek);
									if(aPeriodData == null)
									{
										continue;
									}
								}
								
								// StageKind 1 uses one background and any other value another,
								// overriding the image CreateFightBtn set.
								if(aData.StageKind == 1)
								{
									mFightBtnObj[i].FindChild("event/Background").GetComponent<UISlicedSprite>().spriteName = "Share_but_02a";
								}
								else
								{
									mFightBtnObj[i].FindChild("event/Background").GetComponent<UISlicedSprite>().spriteName = "Share_but_10a";
								}
								// The badge uses the reversed main stage id, so it matches the
								// title on this button.
								CheckFightStatus((byte)i,mMainStageID[mFightBtnNum - i -1],1);
								
								
								// This is the negation of the ActGroup condition above. This
								// branch handles records open by weekday or MonthDay; the else
								// branch handles ActGroup records, whose bonus comes from the
								// period record.
								if( aData.NeedMark != 0 || aData.ActGroup <= 0)
								{
									if(aData.WarKind != (byte)eConverDateKind.MonthDay)
									{
										double aNowTime = GGameEngine.GameMgr.pServerTime % 1;
										bool aIsOpenTime = false;
										
										// A bonus weekday of 0 skips the weekday check and uses
										// only the time window.
										if(aData.SpBonusWeekDay > 0)
										{
											if(CheckFightWeekDay(aData.SpBonusWeekDay) && aData.SpBonusEndTime > aNowTime && aData.SpBonusStartTime > 0 && aNowTime >= aData.SpBonusStartTime)
											{
												aIsOpenTime = true;
											}
										}
										else
										{
											if(aData.SpBonusEndTime > aNowTime && aData.SpBonusStartTime > 0 && aNowTime >= aData.SpBonusStartTime)
											{
												aIsOpenTime = true;
											}
										}
										
										// The bonus text is chosen as in the normal list, and
										// aEndTime counts down to the bonus end.
										if(aIsOpenTime)
										{
											aEndTime = (aData.SpBonusEndTime - aNowTime) * 86400;
											if(aData.EggBonusDropRate > 0)
											{
												mEffectTitle[i].text = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(78),1 + ((float)aData.EggBonusDropRate / 100f));
												mEffectTitle[i].gameObject.SetActive(true);
											}
											
											if(aData.MoneyBonusDropRate > 0)
											{
												mEffectTitle[i].text = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(79),1 + ((float)aData.MoneyBonusDropRate / 100f));
												mEffectTitle[i].gameObject.SetActive(true);
											}
											
											if(aData.StaminaDivRate > 0)
											{
												mEffectTitle[i].text = GLoadFileMgr.pStringsFile.GetTextByID(80) + 1 + "/" + aData.StaminaDivRate;
												mEffectTitle[i].gameObject.SetActive(true);
											}
										}
										else if(aData.WarKind != (byte)eConverDateKind.MonthDay_Hire)
										{
											// With no bonus running, weekday kinds other than
											// MonthDay_Hire count down to the end of the server
											// day. Example: at day fraction 0.75, (1 - 0.75) *
											// 86400 = 21600 s, shown as 6 hours.
											aEndTime = (1 - (GGameEngine.GameMgr.pServerTime) % 1) * 86400;
										}
									}
									else
									{
										double aNowTime = GGameEngine.GameMgr.pServerTime;
										
										// Each check overwrites aNowTime, so SpBonusEndTime4
										// decides the value left: the day fraction when it is
										// below 1, the full server time otherwise.
										if(aPeriodData.SpBonusEndTime1 < 1)
										{
											aNowTime= GGameEngine.GameMgr.pServerTime % 1;
										}
										else
										{
											aNowTime= GGameEngine.GameMgr.pServerTime;
										}
										
										if(aPeriodData.SpBonusEndTime2 < 1)
										{
											aNowTime= GGameEngine.GameMgr.pServerTime % 1;
										}
										else
										{
											aNowTime= GGameEngine.GameMgr.pServerTime;
										}
									
										if(aPeriodData.SpBonusEndTime3 < 1)
										{
											aNowTime= GGameEngine.GameMgr.pServerTime % 1;
										}
										else
										{
											aNowTime= GGameEngine.GameMgr.pServerTime;
										}
									
										if(aPeriodData.SpBonusEndTime4 < 1)
										{
											aNowTime= GGameEngine.GameMgr.pServerTime % 1;
										}
										else
										{
											aNowTime= GGameEngine.GameMgr.pServerTime;
										}

										// Only the first slot with a kind above 0 sets the
										// countdown. MonthDay slots count only inside their
										// window; other slots count to their end time, or to the
										// end of the day when no end time is set.
										if(aPeriodData.SpBonusrKind1 > 0)
										{
											if(aPeriodData.SpBonusrKind1 == (byte)eConverDateKind.MonthDay)
											{
												if(aPeriodData.SpBonusStartTime1 <= aNowTime && aPeriodData.SpBonusEndTime1 > aNowTime)
												{
													aEndTime = (aPeriodData.SpBonusEndTime1 - aNowTime) * 86400;
												}
											}
											else{
												if(aPeriodData.SpBonusEndTime1 > 0)
												{
													aEndTime = (aPeriodData.SpBonusEndTime1 - aNowTime) * 86400;
												}
												else
												{
													// With no end time, this is the seconds left until
													// the end of the server day.
													aEndTime = (1- aNowTime) * 86400;
												}
											}
										}
										else if(aPeriodData.SpBonusrKind2 > 0)
										{
											if(aPeriodData.SpBonusrKind2 == (byte)eConverDateKind.MonthDay)
											{
												if(aPeriodData.SpBonusStartTime2 <= aNowTime && aPeriodData.SpBonusEndTime2 > aNowTime)
												{
													aEndTime = (aPeriodData.SpBonusEndTime2 - aNowTime) * 86400;
												}
											}
											else{
												if(aPeriodData.SpBonusEndTime2 > 0)
												{
													aEndTime = (aPeriodData.SpBonusEndTime2 - aNowTime) * 86400;
												}
												else
												{
													aEndTime = (1- aNowTime) * 86400;
												}
											}
										}
										else if(aPeriodData.SpBonusrKind3 > 0)
										{
											if(aPeriodData.SpBonusrKind3 == (byte)eConverDateKind.MonthDay)
											{
												if(aPeriodData.SpBonusStartTime3 <= aNowTime && aPeriodData.SpBonusEndTime3 > aNowTime)
												{
													aEndTime = (aPeriodData.SpBonusEndTime3 - aNowTime) * 86400;
												}
											}
											else{
												if(aPeriodData.SpBonusEndTime3 > 0)
												{
													aEndTime = (aPeriodData.SpBonusEndTime3 - aNowTime) * 86400;
												}
												else
												{
													aEndTime = (1- aNowTime) * 86400;
												}
											}
										}
										else if(aPeriodData.SpBonusrKind4 > 0)
										{
											if(aPeriodData.SpBonusrKind4 == (byte)eConverDateKind.MonthDay)
											{
												if(aPeriodData.SpBonusStartTime4 <= aNowTime && aPeriodData.SpBonusEndTime4 > aNowTime)
												{
													aEndTime = (aPeriodData.SpBonusEndTime4 - aNowTime) * 86400;
												}
											}
											else{
												if(aPeriodData.SpBonusEndTime4 > 0)
												{
													aEndTime = (aPeriodData.SpBonusEndTime4 - aNowTime) * 86400;
												}
												else
												{
													aEndTime = (1- aNowTime) * 86400;
												}
											}
										}
									}
								}
								else
								{
									// Follows the same slot rules as CheckWeekWarBonus. An empty
									// result means no bonus is running, and the countdown falls
									// back to the open window.
									string aBonusStr = CheckWeekWarBonus(aPeriodData);
									if(aBonusStr != string.Empty)
									{
										//剩餘時間計算
										double [] aNowTime = new double[4];
										// For each slot, an end time below 1 is a time of day, so
										// the day fraction is compared; otherwise the full server
										// time is compared.
										if(aPeriodData.SpBonusEndTime1 < 1)
										{
											aNowTime[0]= GGameEngine.GameMgr.pServerTime % 1;
										}
										else
										{
											aNowTime[0]= GGameEngine.GameMgr.pServerTime;
										}
										if(aPeriodData.SpBonusEndTime2 < 1)
										{
											aNowTime[1]= GGameEngine.GameMgr.pServerTime % 1;
										}
										else
										{
											aNowTime[1]= GGameEngine.GameMgr.pServerTime;
										}
										if(aPeriodData.SpBonusEndTime3 < 1)
										{
											aNowTime[2]= GGameEngine.GameMgr.pServerTime % 1;
										}
										else
										{
											aNowTime[2]= GGameEngine.GameMgr.pServerTime;
										}
										if(aPeriodData.SpBonusEndTime4 < 1)
										{
											aNowTime[3]= GGameEngine.GameMgr.pServerTime % 1;
										}
										else
										{
											aNowTime[3]= GGameEngine.GameMgr.pServerTime;
										}
											
										//加成顯示
										mEffectTitle[i].text = aBonusStr;
										// Shows the bonus text that CheckWeekWarBonus built.
										mEffectTitle[i].gameObject.SetActive(true);
										
										//剩餘時間計算
										if(aPeriodData.SpBonusrKind1 > 0)
										{
											// The countdown comes from the same first active slot,
											// using that slot's time base from aNowTime.
											if(aPeriodData.SpBonusrKind1 == (byte)eConverDateKind.MonthDay)
											{
												if(aPeriodData.SpBonusStartTime1 <= aNowTime[0] && aPeriodData.SpBonusEndTime1 > aNowTime[0])
												{
													aEndTime = (aPeriodData.SpBonusEndTime1 - aNowTime[0]) * 86400;
												}
											}
											else{
												if(aPeriodData.SpBonusEndTime1 > 0)
												{
													aEndTime = (aPeriodData.SpBonusEndTime1 - aNowTime[0]) * 86400;
												}
												else
												{
													aEndTime = (1- aNowTime[0]) * 86400;
												}
											}
										}
										else if(aPeriodData.SpBonusrKind2 > 0)
										{
											if(aPeriodData.SpBonusrKind2 == (byte)eConverDateKind.MonthDay)
											{
												if(aPeriodData.SpBonusStartTime2 <= aNowTime[1] && aPeriodData.SpBonusEndTime2 > aNowTime[1])
												{
													aEndTime = (aPeriodData.SpBonusEndTime2 - aNowTime[1]) * 86400;
												}
											}
											else{
												if(aPeriodData.SpBonusEndTime2 > 0)
												{
													aEndTime = (aPeriodData.SpBonusEndTime2 - aNowTime[1]) * 86400;
												}
												else
												{
													aEndTime = (1- aNowTime[1]) * 86400;
												}
											}
										}
										else if(aPeriodData.SpBonusrKind3 > 0)
										{
											if(aPeriodData.SpBonusrKind3 == (byte)eConverDateKind.MonthDay)
											{
												if(aPeriodData.SpBonusStartTime3 <= aNowTime[2] && aPeriodData.SpBonusEndTime3 > aNowTime[2])
												{
													aEndTime = (aPeriodData.SpBonusEndTime3 - aNowTime[2]) * 86400;
												}
											}
											else{
												if(aPeriodData.SpBonusEndTime3 > 0)
												{
													aEndTime = (aPeriodData.SpBonusEndTime3 - aNowTime[2]) * 86400;
												}
												else
												{
													aEndTime = (1- aNowTime[2]) * 86400;
												}
											}
										}
										else if(aPeriodData.SpBonusrKind4 > 0)
										{
											if(aPeriodData.SpBonusrKind4 == (byte)eConverDateKind.MonthDay)
											{
												if(aPeriodData.SpBonusStartTime4 <= aNowTime[3] && aPeriodData.SpBonusEndTime4 > aNowTime[3])
												{
													aEndTime = (aPeriodData.SpBonusEndTime4 - aNowTime[3]) * 86400;
												}
											}
											else{
												if(aPeriodData.SpBonusEndTime4 > 0)
												{
													aEndTime = (aPeriodData.SpBonusEndTime4 - aNowTime[3]) * 86400;
												}
												else
												{
													aEndTime = (1- aNowTime[3]) * 86400;
												}
											}
										}
									}
									else
									{
										// With no bonus, counts down to the end of the first open
										// window that contains now. These checks are strict at
										// both ends, so a time exactly at a window start gives no
										// countdown.
										if(aPeriodData.WarKind != (byte)eConverDateKind.MonthDay)
										{
											double aNowTime = GGameEngine.GameMgr.pServerTime % 1;
											if(aPeriodData.WarAvailET1 > aNowTime && aPeriodData.WarAvailST1 < aNowTime)
											{
												aEndTime = (aPeriodData.WarAvailET1 - aNowTime) * 86400;
											}
											else if( aPeriodData.WarAvailET2 > aNowTime && aPeriodData.WarAvailST2 < aNowTime)
											{
												aEndTime = (aPeriodData.WarAvailET2 - aNowTime) * 86400;
											}
											else if( aPeriodData.WarAvailET3 > aNowTime && aPeriodData.WarAvailST3 < aNowTime)
											{
												aEndTime = (aPeriodData.WarAvailET3 - aNowTime) * 86400;
											}
											else if( aPeriodData.WarAvailET4 > aNowTime && aPeriodData.WarAvailST4 < aNowTime)
											{
												aEndTime = (aPeriodData.WarAvailET4 - aNowTime) * 86400;
											}
										}
										else
										{
											double aNowTime = GGameEngine.GameMgr.pServerTime ;
											if(aPeriodData.WarAvailET1 > aNowTime && aPeriodData.WarAvailST1 < aNowTime)
											{
												aEndTime = (aPeriodData.WarAvailET1 - GGameEngine.GameMgr.pServerTime) * 86400;
											}
											else if( aPeriodData.WarAvailET2 > aNowTime && aPeriodData.WarAvailST2 < aNowTime)
											{
												aEndTime = (aPeriodData.WarAvailET2 - GGameEngine.GameMgr.pServerTime) * 86400;
											}
											else if( aPeriodData.WarAvailET3 > aNowTime && aPeriodData.WarAvailST3 < aNowTime)
											{
												aEndTime = (aPeriodData.WarAvailET3 - GGameEngine.GameMgr.pServerTime) * 86400;
											}
											else if( aPeriodData.WarAvailET4 > aNowTime && aPeriodData.WarAvailST4 < aNowTime)
											{
												aEndTime = (aPeriodData.WarAvailET4 - GGameEngine.GameMgr.pServerTime) * 86400;
											}
										}
									}
								}
								
								///離開放時間結束剩餘時間
								if(aEndTime > 0)
								{
									// Uses the same unit choice as the normal list: days, else
									// hours, else minutes, with under a minute shown as 0 minutes.
									if((byte)(aEndTime / 86400) > 0)
									{
										aEndDay = (byte) (aEndTime / 86400);
									}
									else if((byte)(aEndTime / 3600) > 0)
									{
										aEndHour = (byte) (aEndTime / 3600);
									}
									else if((byte)(aEndTime / 60) > 0)
									{
										aEndMinute = (byte)(aEndTime / 60);
									}
									else if((byte)(aEndTime % 60) > 0)
									{
										aEndMinute = 0;
									}
									
									if(aEndDay > 0)
									{
										mEffectTitle2[i].text = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(162),aEndDay);
									}
									else if(aEndHour > 0)
									{
										mEffectTitle2[i].text = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(242),aEndHour);
									}
									else if(aEndMinute > 0 || aEndTime > 0)
									{
										mEffectTitle2[i].text = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(243),aEndMinute);
									}
									mEffectTitle2[i].gameObject.SetActive(true);
								}
							}
						}
						mTitle.text = GLoadFileMgr.pStringsFile.GetTextByID(84);
						mCutoverPic.spriteName = "Share_ButWar_03a";
						break;
				}
				
				// Stage 1 hides the back button, keeps the cutover button, and slides the title
				// and cutover in.
				mTitleBackBtnObj.SetActive(false);
				mTitleObj.SetActive(true);
				TweenPosition.Begin(mTitleObj,0.2f,new Vector3(0f, -10.5873f, 0f));
				mCutoverBtnObj.SetActive(true);
				TweenPosition.Begin(mCutoverBtnObj,0.2f,new Vector3(0f,-9f,0f));
				
				// Resets the scroll to the top with Init's clip window.
				mFightClipPanel.transform.localPosition = new Vector3(0,0,35);
				mFightClipPanel.clipRange = new Vector4(0f,-55f,640f,548f);
				
				break;
			case 2:
				mMainPanelObj.SetActive(true);
				// The sub-stage title sits further right than the stage 1 title.
				mTitle.LocalPostion(new Vector3(-170f,262.5f,-5f));
				switch((eFightKind)mFightKind)
				{
					case eFightKind.Normal:
						// Index of the first record of this main stage; the loop starts there to
						// skip earlier records.
						int aSecondStageIdx = GLoadFileMgr.pNormalWarFile.GetSecondStageIdx(mMainStageID[mMainStageIdx - 1]);
						for(int i= aSecondStageIdx; i< GLoadFileMgr.pNormalWarFile.GetRecordAmount();i++)
						{
							rNormalWarType aData = GLoadFileMgr.pNormalWarFile.GetRecordByIndex(i);
							if(aData != null)
							{
								if(aData.MainStageIdx != mMainStageID[mMainStageIdx - 1])
								{
									continue;
								}
								else
								{
									// Records are taken in order until the first locked one, so a
									// sub-stage stays hidden until every earlier sub-stage is
									// unlocked. The count also stops at GetSecondStageNum for this
									// main stage.
									if(GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF,aData.NeedMark) || aData.NeedMark == 0)//解鎖
									{
										mTmpIdx++;
										// Keys are "1", "2" and so on, giving one-based positions
										// that are used to read the war ids back.
										aDictionary.Add(mTmpIdx.ToString(),aData.ID);
										if(aDictionary.Count >= GLoadFileMgr.pNormalWarFile.GetSecondStageNum(mMainStageID[mMainStageIdx - 1])){break;}
									}
									else{
										break;
									}
								}
							}
						}
						
						CreateFightBtn(aDictionary.Count);
						
						for(int i = 0;i < mFightBtnNum;i++)
						{
							rNormalWarType aData = GLoadFileMgr.pNormalWarFile.GetRecordByID(aDictionary[(i + 1).ToString()]);
							
							if(aData != null)
							{
								// Data entry i goes on button mFightBtnNum - (i + 1), so the last
								// unlocked sub-stage is at the top. That button's payload,
								// mFightBtnNum - b, equals i + 1.
								mFightTitle[mFightBtnNum - (i + 1)].text = aData.BattleName;
								CheckFightStatus((byte)(mFightBtnNum - (i + 1)),aData.ID,2);
								
								byte aStamina = 0;
								
								if(aData != null)
								{
									if(aData.StaminaDivRate > 0)
									{
										double aNowTime = GGameEngine.GameMgr.pServerTime % 1;
										
										// During an active bonus with a divisor, the cost is
										// divided and rounded up: cost 15 and rate 2 give 15 / 2 =
										// 7 with remainder 1, so 8.
										if(CheckFightWeekDay(aData.SpBonusWeekDay) && aData.SpBonusEndTime > aNowTime && aData.SpBonusStartTime > 0 && aNowTime >= aData.SpBonusStartTime)  
										{
											if(aData.StaminaCost % aData.StaminaDivRate == 0)
											{
												aStamina = (byte) (aData.StaminaCost / aData.StaminaDivRate);
											}
											else
											{
												aStamina = (byte) (aData.StaminaCost / aData.StaminaDivRate + 1);
											}
										}
										else
										{
											aStamina = aData.StaminaCost;
										}
									}
									else
									{
										aStamina = aData.StaminaCost;
									}
									
									mEffectTitle[mFightBtnNum - (i + 1)].text = GLoadFileMgr.pStringsFile.GetTextByID(85) + ":" + aStamina;
									mEffectTitle[mFightBtnNum - (i + 1)].gameObject.SetActive(true);
									mEffectTitle2[mFightBtnNum - (i + 1)].text = GLoadFileMgr.pStringsFile.GetTextByID(86) + ":" + aData.TotalRoundNum;
									mEffectTitle2[mFightBtnNum - (i + 1)].gameObject.SetActive(true);
									// Stored in data order, so FightBtnClick finds it at payload -
									// 1.
									mFightSStamina[i] = aStamina;
								}
							}
						}
						// The title comes from the first record of the main stage.
						mTitle.text = GLoadFileMgr.pNormalWarFile.GetRecordByIndex(aSecondStageIdx).MainStageName;
						break;
					case eFightKind.Story:
						int bSecondStageIdx = GLoadFileMgr.pStoryWarFile.GetSecondStageIdx(mMainStageID[mMainStageIdx - 1]);
						for(int i= bSecondStageIdx; i< GLoadFileMgr.pStoryWarFile.GetRecordAmount();i++)
						{
							rStoryWarType aData = GLoadFileMgr.pStoryWarFile.GetRecordByIndex(i);
							if(aData != null)
							{
								if(aData.MainStageIdx != mMainStageID[mMainStageIdx - 1])
								{
									continue;
								}
								else
								{
									if(GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF,aData.NeedMark) || aData.NeedMark == 0)//解鎖
									{
										mTmpIdx++;
										aDictionary.Add(mTmpIdx.ToString(),aData.ID);
										if(aDictionary.Count >= GLoadFileMgr.pStoryWarFile.GetSecondStageNum(mMainStageID[mMainStageIdx - 1])){break;}
									}
									else{
										break;
									}
								}
							}
						}
						
						// mTmpIdx equals the dictionary count here, since each Add follows one
						// increment.
						CreateFightBtn(mTmpIdx);
						
						for(int i = 0;i < mFightBtnNum;i++)
						{
							rStoryWarType aData = GLoadFileMgr.pStoryWarFile.GetRecordByID(aDictionary[(i + 1).ToString()]);
							
							if(aData != null)
							{
								mFightTitle[mFightBtnNum - (i + 1)].text = aData.BattleName;
								CheckFightStatus((byte)(mFightBtnNum - (i + 1)),aData.ID,2);
								
								byte aStamina = 0;
								
								if(aData != null)
								{
									if(aData.StaminaDivRate > 0)
									{
										double aNowTime = GGameEngine.GameMgr.pServerTime % 1;
										
										if(CheckFightWeekDay(aData.SpBonusWeekDay) && aData.SpBonusEndTime > aNowTime && aData.SpBonusStartTime > 0 && aNowTime >= aData.SpBonusStartTime)  
										{
											if(aData.StaminaCost % aData.StaminaDivRate == 0)
											{
												aStamina = (byte) (aData.StaminaCost / aData.StaminaDivRate);
											}
											else
											{
												aStamina = (byte) (aData.StaminaCost / aData.StaminaDivRate + 1);
											}
										}
										else
										{
											aStamina = aData.StaminaCost;
										}
									}
									else
									{
										aStamina = aData.StaminaCost;
									}
									
									mEffectTitle[mFightBtnNum - (i + 1)].text = GLoadFileMgr.pStringsFile.GetTextByID(85) + ":" + aStamina;
									mEffectTitle[mFightBtnNum - (i + 1)].gameObject.SetActive(true);
									mEffectTitle2[mFightBtnNum - (i + 1)].text = GLoadFileMgr.pStringsFile.GetTextByID(86) + ":" + aData.TotalRoundNum;
									mEffectTitle2[mFightBtnNum - (i + 1)].gameObject.SetActive(true);
									mFightSStamina[i] = aStamina;
								}
							}
						}
						mTitle.text = GLoadFileMgr.pStoryWarFile.GetRecordByIndex(bSecondStageIdx).MainStageName;
						break;
					case eFightKind.Periodical:
						int cSecondStageIdx = GLoadFileMgr.pWeekWarFile.GetSecondStageIdx(mMainStageID[mMainStageIdx - 1]);
						for(int i= cSecondStageIdx; i< GLoadFileMgr.pWeekWarFile.GetRecordAmount();i++)
						{
							rWeekWarType aData = GLoadFileMgr.pWeekWarFile.GetRecordByIndex(i);
							
							if(aData != null)
							{
								if(aData.MainStageIdx != mMainStageID[mMainStageIdx - 1])
								{
									continue;
								}
								else
								{
									if(GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF,aData.NeedMark) || aData.NeedMark == 0)//解鎖
									{
										mTmpIdx++;
										aDictionary.Add(mTmpIdx.ToString(),aData.ID);
										if(aDictionary.Count >= GLoadFileMgr.pWeekWarFile.GetSecondStageNum(mMainStageID[mMainStageIdx - 1])){break;}
									}
									else{
										break;
									}
								}
							}
						}
						
						CreateFightBtn(mTmpIdx);
						
						for(int i = 0;i < mFightBtnNum;i++)
						{
							rWeekWarType aData = GLoadFileMgr.pWeekWarFile.GetRecordByID(aDictionary[(i + 1).ToString()]);
							
							if(aData != null)
							{
								
								// Weekly sub-stage buttons take their background from StageKind.
								if(aData.StageKind == 1)
								{
									mFightBtnObj[i].FindChild("event/Background").GetComponent<UISlicedSprite>().spriteName = "Share_but_02a";
								}
								else
								{
									mFightBtnObj[i].FindChild("event/Background").GetComponent<UISlicedSprite>().spriteName = "Share_but_10a";
								}
								mFightTitle[mFightBtnNum - (i + 1)].text = aData.BattleName;
								CheckFightStatus((byte)(mFightBtnNum - (i + 1)),aData.ID,2);
								
								byte aStamina = 0;
								
								if(aData != null)
								{
									if(aData.StaminaDivRate > 0)
									{
										double aNowTime = GGameEngine.GameMgr.pServerTime % 1;
										
										if(CheckFightWeekDay(aData.SpBonusWeekDay) && aData.SpBonusEndTime > aNowTime && aData.SpBonusStartTime > 0 && aNowTime >= aData.SpBonusStartTime)  
										{
											if(aData.StaminaCost % aData.StaminaDivRate == 0)
											{
												aStamina = (byte) (aData.StaminaCost / aData.StaminaDivRate);
											}
											else
											{
												aStamina = (byte) (aData.StaminaCost / aData.StaminaDivRate + 1);
											}
										}
										else
										{
											aStamina = aData.StaminaCost;
										}
									}
									else
									{
										aStamina = aData.StaminaCost;
									}
									
									mEffectTitle[mFightBtnNum - (i + 1)].text = GLoadFileMgr.pStringsFile.GetTextByID(85) + ":" + aStamina;
									mEffectTitle[mFightBtnNum - (i + 1)].gameObject.SetActive(true);
									mEffectTitle2[mFightBtnNum - (i + 1)].text = GLoadFileMgr.pStringsFile.GetTextByID(86) + ":" + aData.TotalRoundNum;
									mEffectTitle2[mFightBtnNum - (i + 1)].gameObject.SetActive(true);
									mFightSStamina[i] = aStamina;
								}
							}
						}
						mTitle.text = GLoadFileMgr.pWeekWarFile.GetRecordByIndex(cSecondStageIdx).MainStageName;
						break;
				}
				// Stage 2 hides the friend list, shows the back button and hides the cutover
				// button.
				mFriendHelpObj.SetActive(false);
				mTitleObj.SetActive(true);
				TweenPosition.Begin(mTitleObj,0.2f,new Vector3(0f, -10.5873f, 0f));
				mTitleBackBtnObj.SetActive(true);
				mCutoverBtnObj.SetActive(false);
				// Restores the friend clip window to one page height, keeping its centre.
				Vector4 aTemp = mHelpClipPanel.clipRange;
				mHelpClipPanel.clipRange = new Vector4(aTemp.x, aTemp.y, 640f,Math.Abs(mFriendPanelDefault_Y) +4);
				break;
		}
		aDictionary.Clear();
		aDictionary = null;
	}

	/// <summary>
	/// Flags the story-unlock message when the mark just reported is the first story record's
	/// NeedMark, iIsMark is false and CommonSF now has that mark. Returns at once when CommonSF is
	/// null or any check fails.
	/// </summary>
	public static void CanOpenStoryWar(ushort iMarkIdx,bool iIsMark)
	{		
		rStoryWarType aData = GLoadFileMgr.pStoryWarFile.GetRecordByIndex(0);
		if(GGameEngine.GameMgr.mBaseType.CommonSF == null)
		{
			return;
		}
		
		if(aData != null)
		{
			if(iMarkIdx != aData.NeedMark)//不是條件值
			{
				return;
			}
			if(iIsMark)//留言條件 false + true
			{
				return;
			}
			if(GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF,aData.NeedMark))
			{
				mIsOpenStoryWar = true;
			}
		}
	}
	
	/// <summary>
	/// Returns to stage 1 after checking, in order: a full pet bag (BagIsUpperLimit returns 2)
	/// opens a three-choice box, a pending story unlock opens its message, and a team over its cost
	/// opens an edit prompt. The menu shows only when none of these applies.
	/// </summary>
	public static void BackTopStage()
	{
		///檢查寵物箱是否已達上限
		if(GHeroUI.BagIsUpperLimit() == 2)
		{
			string aStr = GLoadFileMgr.pStringsFile.GetTextByID(136) + "\n" + GHeroUI.GetBagNumString();
			
			GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_ThreeBtn(
				aStr
				,GNewMainUI.ExpansionBag
				,GNewMainUI.OpenPetMix
				,GNewMainUI.OpenSellPet
				,string.Empty
				,string.Empty
				,string.Empty
				,1,-100));
		}
		else if(mIsOpenStoryWar)
		{
			mIsOpenStoryWar = false;
			GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(string.Empty,GLoadFileMgr.pStringsFile.GetTextByID(258),FinishAndToStoryWar));
		}
		else if(!CheckNowTeamCost())    //檢查是否已超過cost
		{
			GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(string.Empty,GLoadFileMgr.pStringsFile.GetTextByID(248),GNewMainUI.GotoEditTeam));
		}
		else
		{
			// Shows the list without UIMove: mStage is set to 1 and UIMoveIn runs at once, with
			// mIsMoveOver held false only during that call.
			if(mStage != 1 && mIsMoveOver)
			{	
				GGUIController.ShowMenu("FightStageUI");
				mIsMoveOver = false;
				mStage = 1;
				UIMoveIn();
				mIsMoveOver = true;
			}
		}
	}
	
	/// <summary>
	/// Sums the Cost of the main team's five slots and compares it with the level record's
	/// CurrCost. Example: costs 10, 12 and 8 total 30, which passes at CurrCost 30 because the test
	/// is &lt;=. A missing level record gives false.
	/// </summary>
	public static bool CheckNowTeamCost()
	{
		rPersonalType aPerData = GLoadFileMgr.pPersonalFile.GetRecordByID(GGameEngine.GameMgr.mBaseType.LV);
		ushort aCost = 0;
		
		if(aPerData == null)
		{
			return false;
		}
		
		byte aNowTeam = GGameEngine.GameMgr.mBaseType.MainTeamIdx;
		
		for(int j = 0;j < 5;j++)
		{
			// MainTeamIdx and member indexes are one-based; 0 means an empty slot.
			ushort aIdx = GGameEngine.GameMgr.mBaseType.TeamMemIdxAy[aNowTeam - 1].MemberIdxAy[j];
			if(aIdx > 0)
			{
				rItemType aItemData = GGameEngine.GameMgr.mBaseType.HeroBag[aIdx - 1];
				rPetType aPetData = GLoadFileMgr.pPetFile.GetRecordByID(aItemData.ItemID);
				if(aPetData != null)
				{
					aCost += aPetData.Cost;
				}
			}
		}
		
		if(aCost <= aPerData.CurrCost)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Slides the current screen out whenever the function kind changes or the screen is not stage
	/// 1. mStage goes to 0 only when the kind changed, so a later UIMove(1) passes its
	/// different-stage guard.
	/// </summary>
	public static void CheckStage(byte iOldFuncKind,byte iNewFuncKind)
	{
		if(iOldFuncKind != iNewFuncKind || mStage != 1)//舊的功能種類和新的不一樣
		{
			UIMoveOut();
			if(iOldFuncKind != iNewFuncKind)
			{
				mStage = 0;
			}
		}
	}
	
	
	/// <summary>
	/// Opens the boss pet's info and hides the team panel; InfoBackBtnClick shows the panel again.
	/// </summary>
	public static void BossIconClick(object iObject)
	{
		if(mBossData.ItemID == 0)
		{
			return;
		}
		GNewMainUI.OpenSelectPetInfo(mBossData,0);
		mOrganizeObj.SetActive(false);
	}
	
	/// <summary>
	/// Restores, by stage, what OpenFriendInfo, OpenMyInfo or BossIconClick hid. Stage 99
	/// re-enables GNewMainUI's confirm view and shows the friend list, stage 3 shows the friend
	/// list, and stage 5 shows the team panel. Refresh redraws each panel after it is reactivated.
	/// </summary>
	public static void InfoBackBtnClick()
	{
		if(mStage == 99)
		{
			GNewMainUI.SetConfirmAct(true);
			mFriendHelpObj.SetActive(true);
			mFriendHelpObj.GetComponent<UIPanel>().Refresh();
		}
		switch(mStage)
		{
			case 3:
				mFriendHelpObj.SetActive(true);
				mFriendHelpObj.GetComponent<UIPanel>().Refresh();
				break;
			case 5:
				mOrganizeObj.SetActive(true);
				mOrganizeObj.GetComponent<UIPanel>().Refresh();
				break;
		}
	}
	
	/// <summary>
	/// A null payload skips the sound, and at stage 1 back asks to quit the game. Stage 5 goes back
	/// two steps to 3, skipping 4; every other stage goes back one. Example: from 99, UIMove(98)
	/// slides out only the confirm title, and UIMoveIn turns 98 into 3, leaving the friend list in
	/// place.
	/// </summary>
	public static void BackBtnClick(object iObject)
	{
		if(iObject != null)
		{
			GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(3));
		}
		if(mStage ==1)
		{
			GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox(
				GLoadFileMgr.pStringsFile.GetTextByID(332),
				GLoadFileMgr.pStringsFile.GetTextByID(333),
				GGameEngine.GameMgr.GameQuit,null,1,-100));
			return;
		}
		if(mStage != 5)
		{
			GGameEngine.Mono.StartCoroutine(UIMove((byte)(mStage-1)));
		}
		else
		{
			GGameEngine.Mono.StartCoroutine(UIMove((byte)(mStage-2)));
		}		
	}
	
	/// <summary>
	/// Shows the confirmed helper's pet info, hiding the friend list and the confirm view. Nothing
	/// happens when no pet is set.
	/// </summary>
	public static void OpenSelectPetInfo(object iObject)
	{
		if(mSelectPetData.ItemID == 0)
		{
			return;
		}
		if(mFriendHelpObj.activeSelf)
		{
			mFriendHelpObj.SetActive(false);
		}
		GNewMainUI.SetConfirmAct(false);
		GNewMainUI.OpenSelectPetInfo(mSelectPetData,0);
	}
	
	/// <summary>
	/// Payload 1 sets stage 4 and moves to 5, so UIMoveOut slides the friend title out. Payloads 2
	/// and 3 look up the sub-stage from mMainStageID and mFightIdx in the current table and send
	/// the battle request: 2 in mode 0, and 3 as a raid in mode 1.
	/// </summary>
	public static void ConfirmBtnClick(object iObject)
	{
		byte aBtnKind = (byte)iObject;//1是編輯隊伍，2是聯機，3是掃蕩
		if(aBtnKind ==1)
		{
			mStage = 4;
			GGameEngine.Mono.StartCoroutine(UIMove((byte)(mStage+1)));
			return;
		}
		else
		{
			GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1));
			ushort aSceneID = 0;
			ushort aDoneMark = 0;
			switch((eFightKind)mFightKind)
			{
				case eFightKind.Normal:
					aSceneID = GLoadFileMgr.pNormalWarFile.GetSecondStageID(mMainStageID[mMainStageIdx - 1],mFightIdx);
					mIsGetPrize = GLoadFileMgr.pNormalWarFile.GetGemPrize(aSceneID);
					aDoneMark = GLoadFileMgr.pNormalWarFile.GetDoneMark(aSceneID);
					break;
				case eFightKind.Story:
					aSceneID = GLoadFileMgr.pStoryWarFile.GetSecondStageID(mMainStageID[mMainStageIdx - 1],mFightIdx);
					mIsGetPrize = GLoadFileMgr.pStoryWarFile.GetGemPrize(aSceneID);
					aDoneMark = GLoadFileMgr.pStoryWarFile.GetDoneMark(aSceneID);
					break;
				case eFightKind.Periodical:
					aSceneID = GLoadFileMgr.pWeekWarFile.GetSecondStageID(mMainStageID[mMainStageIdx - 1],mFightIdx);
					mIsGetPrize = GLoadFileMgr.pWeekWarFile.GetGemPrize(aSceneID);
					aDoneMark = GLoadFileMgr.pWeekWarFile.GetDoneMark(aSceneID);
					break;
				default:
					break;
			}
			
			if(aBtnKind == 2)
			{
				GGameEngine.GameMgr.pSocketMgr.Send_32_1_NormalGame(aSceneID,mStrangeData.FriendManID,GHeroUI.GetNowEditTeam(),0,mStrangeData.Data.ItemID);
				GNetFight.mbattleKind = 0;
			}
			else
			{
				// A raid needs the sub-stage's DoneMark to be nonzero and set in CommonSF;
				// otherwise message 364 shows.
				if(!GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF,aDoneMark) || aDoneMark == 0)
				{
					GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(string.Empty,GLoadFileMgr.pStringsFile.GetTextByID(364),null));
					return;
				}
				
				// With no raids left, the refill prompt shows the level record's FastClearTimes.
				if(GGameEngine.GameMgr.mBaseType.FastClearTimes <= 0)
				{
					rPersonalType aPersonalData = GLoadFileMgr.pPersonalFile.GetRecordByID(GGameEngine.GameMgr.mBaseType.LV);
					GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox(
						string.Empty,
						string.Format(GLoadFileMgr.pStringsFile.GetTextByID(363), aPersonalData.FastClearTimes),
						RaidsRefill,null));
					return;
				}
				GGameEngine.GameMgr.pSocketMgr.Send_32_1_NormalGame(aSceneID,mStrangeData.FriendManID,GHeroUI.GetNowEditTeam(),1,mStrangeData.Data.ItemID);
				GNetFight.mbattleKind = 1;
			}
			
			// Disables all three start colliders so the request is not sent twice; UIMoveIn
			// re-enables them at stage 5.
			UnityEngine.BoxCollider aCollider = (UnityEngine.BoxCollider) mBtnStart.GetComponent<UnityEngine.BoxCollider>();
			if(aCollider != null)
			{
				aCollider.enabled = false;
			}
			UnityEngine.BoxCollider aCollider2 = (UnityEngine.BoxCollider) mBtnRaids.GetComponent<UnityEngine.BoxCollider>();
			if(aCollider2 != null)
			{
				aCollider2.enabled = false;
			}
			UnityEngine.BoxCollider aCollider3 = (UnityEngine.BoxCollider) mBtnStart2.GetComponent<UnityEngine.BoxCollider>();
			if(aCollider3 != null)
			{
				aCollider3.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Requires at least 50 stones, counting Real plus Fake. Below that the box closes and a buy
	/// prompt opens; otherwise a raid refill purchase is sent.
	/// </summary>
	public static void RaidsRefill(object iObject)
	{
		uint aTotalStone = GGameEngine.GameMgr.mBaseType.GoldMoney.Real + GGameEngine.GameMgr.mBaseType.GoldMoney.Fake;
		if(aTotalStone < 50)
		{
			GMessageBoxUI.CloseMessageBox(null);
			GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox(
				string.Empty,GLoadFileMgr.pStringsFile.GetTextByID(90),GNewMainUI.GotoBuyStone));
			return;
		}

		GGameEngine.GameMgr.pSocketMgr.Send_34_9_SendInterFaceBuy((byte)eBuyInterFaceKind.RaidsRefill,0,0,0,0,0,0,0,0);
	}
	
	/// <summary>
	/// The payload is the one-based HeroBag index bound in SetTeamData. An empty slot returns
	/// without hiding anything, while a null or zero payload still hides the team panel.
	/// </summary>
	public static void OpenMyInfo(object iObject)
	{
		byte aChoose = 0;
		if(iObject != null)
		{
			aChoose = (byte)iObject;
		}
		if(aChoose > 0)
		{
			rItemType aItemData = GGameEngine.GameMgr.mBaseType.HeroBag[aChoose - 1];
			if(aItemData.ItemID == 0)
			{
				return;
			}
			GNewMainUI.OpenSelectPetInfo(aItemData,0);
		}
		mOrganizeObj.SetActive(false);
	}
	
	/// <summary>
	/// The payload is a one-based index into mHelpFriendData. A null payload, as bound for the team
	/// panel's sixth slot, reuses the last mSelectFriendIdx. Opening info also makes that entry the
	/// current helper in mStrangeData. A helper without a pet returns before any panel is hidden.
	/// </summary>
	public static void OpenFriendInfo(object iObject)
	{
		if(iObject != null)
		{
			if( (byte)iObject > 0)
			{
				mSelectFriendIdx = (byte)iObject;
			}
		}
		if(mSelectFriendIdx > 0)
		{
			mStrangeData = mHelpFriendData[mSelectFriendIdx - 1].FriendData;
			if(mStrangeData.Data.ItemID == 0)
			{
				return;
			}
			
			GNewMainUI.OpenSelectPetInfo(mStrangeData.Data,0);
		}
		switch(mStage)
		{
			case 3:
				mFriendHelpObj.SetActive(false);
				break;
			case 5:
				mOrganizeObj.SetActive(false);
				break;
		}
		
		GNewMainUI.SetConfirmAct(false);
		mTitleObj.SetActive(false);
	}
	
	/// <summary>
	/// Destroys the previous buttons and builds iNum new ones in rows 100 apart, starting at y -25.
	/// Button names end in i + 1, matching the click path built from mObjName[0][3]. At stage 3 it
	/// only clears the old buttons.
	/// </summary>
	public static void CreateFightBtn(int iNum)
	{
		GameObject aObj = null;
		Vector3 aPos;
		aPos = new Vector3();
		
		for(int i = 0;i < mFightBtnNum;i++)
		{
			UnityEngine.Object.DestroyImmediate(mFightBtnObj[i]);
			UnityEngine.Object.DestroyImmediate(mFightTitle[i]);
			UnityEngine.Object.DestroyImmediate(mFightNewPic[i]);
			UnityEngine.Object.DestroyImmediate(mFightNewPicObj[i]);
			UnityEngine.Object.DestroyImmediate(mEffectTitle[i]);
			UnityEngine.Object.DestroyImmediate(mEffectTitle2[i]);
		}
		
		mFightClipPanel.RemoveAllChild();
		
		if(mStage == 3)
		{
			return;
		}
		mFightBtnNum = iNum;
		// At most five rows fit in the 548-tall clip window.
		if(mFightBtnNum >= 5)
		{
			PageCount = 5;
		}
		else
		{
			PageCount = mFightBtnNum;
		}
		
		mFightBtnObj = new GameObject[mFightBtnNum];
		mFightTitle = new UILabel[mFightBtnNum];
		mFightNewPic = new UISprite[mFightBtnNum];
		mFightNewPicObj = new GameObject[mFightBtnNum];
		mEffectTitle = new UILabel[mFightBtnNum];
		mEffectTitle2 = new UILabel[mFightBtnNum];
		
		mFightSStamina = new byte[mFightBtnNum];
		
		for(int i = 0;i < mFightBtnNum;i++)
		{
			aObj = UnityEngine.Object.Instantiate(GNewMainUI.mObj) as GameObject;
			aObj.name = "FightBtn" + (i + 1);
			mFightClipPanel.AddChild(aObj);
			mFightBtnObj[i] = aObj;
			// The first five buttons start at x 1000 for UIMoveIn to slide in. The rest start at x
			// 0, and Update shows them as they scroll into view.
			if(i < 5)
			{
				mFightBtnObj[i].transform.localPosition = new Vector3(1000,-25f + i * (-100f),0);
			}
			else{
				mFightBtnObj[i].transform.localPosition = new Vector3(0,-25f + i * (-100f),0);
			}
			mFightBtnObj[i].transform.localScale = new Vector3(1,1,1);
			mFightTitle[i] = mFightBtnObj[i].FindChild("event/word_event").GetComponent<UILabel>();
			mFightTitle[i].font = GNewMainUI.mFontObj.GetComponent<UIFont>();
			aPos = mFightTitle[i].transform.localPosition;
			aPos.z = -1f;
			mFightTitle[i].transform.localPosition = aPos;
			mEffectTitle[i] = mFightBtnObj[i].FindChild("event/word_treasure").GetComponent<UILabel>();
			mEffectTitle[i].font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
			mEffectTitle[i].pivot = UIWidget.Pivot.Left;
			mEffectTitle[i].LocalPostion(new Vector3(100f,9f,-5.504173f));
			mEffectTitle[i].gameObject.SetActive(false);
			mEffectTitle2[i] = mFightBtnObj[i].FindChild("event/word_treasure_time").GetComponent<UILabel>();
			mEffectTitle2[i].font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
			mEffectTitle2[i].pivot = UIWidget.Pivot.Left;
			mEffectTitle2[i].LocalPostion(new Vector3(100f,-23.82278f,-5.504173f));
			mEffectTitle2[i].gameObject.SetActive(false);
			mFightNewPic[i] = mFightBtnObj[i].FindChild("event/picture_new").GetComponent<UISprite>();
			mFightNewPicObj[i] = mFightBtnObj[i].FindChild("event/picture_new").gameObject;
		}
		
		for(int i = 0;i < mFightBtnNum;i++)
		{
			UIDragPanelContents aContent = mFightBtnObj[i].FindChild("event").AddComponent<UIDragPanelContents>();
			aContent.draggablePanel = mFightDragPanel;
			// With five or fewer buttons, dragging is switched off so the list cannot scroll.
			if(mFightBtnNum <= 5)
			{
				aContent.enabled = false;
			}
			mFightBtnObj[i].SetActive(true);//為了判斷UI啟用，所以只能動態建立時啟用
			// The payload mFightBtnNum - i reverses the order, so the top button carries the
			// highest one-based index.
			mUIActor.OnUIClick(mObjName[0][3] + (i + 1) + "/event",new OnUIButtonEvent(FightBtnClick),(byte)(mFightBtnNum - i));
			
			if(mFightKind == (byte)eFightKind.Normal)
			{
				mFightBtnObj[i].FindChild("event/Background").GetComponent<UISlicedSprite>().spriteName = "Share_but_01a";
			}
			else
			{
				mFightBtnObj[i].FindChild("event/Background").GetComponent<UISlicedSprite>().spriteName = "Share_but_02a";
			}
		}
		
		if(mFightBtnNum > 5)
		{
			// Each button gets 560 / count of the track, and the thumb spans five buttons.
			// Example: 8 buttons give 70 each, so the thumb is 350 tall at y -46 + (560 - 350) / 2
			// = 59, the top of the track.
			mScaleY = 560 / (float) mFightBtnNum;
			if(mScrollPic != null)
			{
				mScrollPic.transform.localScale = new Vector3(12f,mScaleY * 5f,0f);
			}
			mScrollPosY = -46 + ( 560 - mScaleY * 5)/2;
			if(mScrollPic != null)
			{
				mScrollPic.transform.localPosition = new Vector3(309f,mScrollPosY,0);
				mScrollPic.SetActive(true);
			}
			if(mScrollBg != null)
			{
				mScrollBg.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Resets helper-list paging for iNum entries. The panels go back to pages 0, 1 and 2, every
	/// button is reactivated and the paging counters restart. ResetFriendData then hides the unused
	/// slots.
	/// </summary>
	public static void UpdateFriendNum(int iNum)
	{
		mFriendBtnNum = iNum;
		if(mFriendBtnNum >= mFriendPageCount)
		{
			PageCount = mFriendPageCount;
		}
		else
		{
			PageCount = mFriendBtnNum;
		}
		
		// Example: 7 entries give 560 / 7 = 80 per entry, a 320-tall thumb over four rows, at y
		// -46 + 120 = 74.
		if(mFriendBtnNum > mFriendPageCount)
		{
			mScaleY = 560 / (float) mFriendBtnNum;
			if(mHelpScrollPic != null)
			{
				mHelpScrollPic.transform.localScale = new Vector3(12f,mScaleY * mFriendPageCount,0f);
			}
			mScrollPosY = -46 + ( 560 - mScaleY * mFriendPageCount)/2;
			if(mHelpScrollPic != null)
			{
				mHelpScrollPic.transform.localPosition = new Vector3(310f,mScrollPosY,0);
				mHelpScrollPic.SetActive(true);
			}
			if(mHelpScrollBg != null)
			{
				mHelpScrollBg.SetActive(true);
			}
		}
		
		for(int i = 0;i < mPageFriendPanel.Length;i++)
		{
			mPageFriendPanel[i].LocalPostion(new Vector3(0,i * -mFriendPanelDefault_Y,0));
		}
		
		for(int i = 0;i < mFriendBtnObj.Length;i++)
		{
			if(!mFriendBtnObj[i].activeSelf)
			{
				mFriendBtnObj[i].SetActive(true);
			}
		}
		mNowPanelPos = 0;
		mNowPanelIdx = 0;
		mNowPage = 0;
		// mOldPage starts at 1, so the first downward recycle loop begins at page 1.
		mOldPage = 1;
	}
	
	/// <summary>
	/// Builds the twelve reusable helper buttons once, four in each of three page panels stacked
	/// 500 apart. Each button gets its labels, a pet button, drag forwarding to the helper drag
	/// panel and an initial click payload of i + 1, which OnDragFinished rebinds later. Sets
	/// mIsCreateFriendObj when done.
	/// </summary>
	public static IEnumerator CreateFriendBtn()
	{
		mFriendBtnObj = new GameObject[mMaxFriendNum];
		mFriendTitle = new UILabel[mMaxFriendNum];
		mFriendBaseActor = new TActor[mMaxFriendNum];
		mFriendIconObj = new TActor[mMaxFriendNum];
		mFriendIcon = new GameObject[mMaxFriendNum];
		mFriendKindLabel = new UILabel[mMaxFriendNum];
		mFriendPointLabel = new UILabel[mMaxFriendNum];
		mSurplusTimeLabel = new UILabel[mMaxFriendNum];
		mFriendPointFrame = new GameObject[mMaxFriendNum];
		mPageFriendPanel = new GameObject[mMaxFriendNum / mFriendPageCount];
		
		for(int j = 0;j < mPageFriendPanel.Length;j++)
		{
			mPageFriendPanel[j] = new GameObject();
			mPageFriendPanel[j].name = "FriendPanel" + (j + 1);
			mPageFriendPanel[j].AddComponent<UIPanel>();
			mHelpClipPanel.AddChild(mPageFriendPanel[j]);
			mPageFriendPanel[j].LocalScale(Vector3.one);
			mPageFriendPanel[j].LocalPostion(new Vector3(0,j * -mFriendPanelDefault_Y,0));
		}
		
		for(int i = 0;i < mMaxFriendNum;i++)
		{
			mFriendBtnObj[i] = UnityEngine.Object.Instantiate(GNewMainUI.mFriendObj) as GameObject;
			// Names repeat FriendBtn0 to FriendBtn3 inside each panel.
			mFriendBtnObj[i].name = "FriendBtn" + i % mFriendPageCount;
			mPageFriendPanel[i / mFriendPageCount].AddChild(mFriendBtnObj[i]);
			
			mFriendKindLabel[i] = mFriendBtnObj[i].FindChild("Button_01/word_friend").GetComponent<UILabel>();
			mFriendKindLabel[i].font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
			mFriendPointLabel[i] = mFriendBtnObj[i].FindChild("Button_01/word_point10").GetComponent<UILabel>();
			mFriendPointLabel[i].font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
			mFriendPointFrame[i] = mFriendBtnObj[i].FindChild("Button_01/Share_bk_05A").gameObject;
			mSurplusTimeLabel[i] = mFriendBtnObj[i].FindChild("Button_01/word_Time").GetComponent<UILabel>();
			mSurplusTimeLabel[i].font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
			mSurplusTimeLabel[i].text = string.Empty; 
			mFriendIcon[i] = UnityEngine.Object.Instantiate(GNewMainUI.mPetBtnObj) as GameObject;
			mFriendIcon[i].name = "PetBtn";
			mFriendBtnObj[i].AddChild(mFriendIcon[i]);
			mFriendIcon[i].LocalPostion(new Vector3(-246.7386f,99.33752f,0f));
			mFriendIcon[i].LocalScale(new Vector3(1f,1f,1f));
			mFriendIcon[i].SetActive(true);
			mFriendBtnObj[i].FindChild("Button_01/word_friendLV").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
			mFriendBaseActor[i] = new TActor(mFriendBtnObj[i].gameObject);
			mFriendIconObj[i] = new TActor(mFriendBtnObj[i].FindChild("PetBtn").gameObject);
			mFriendIconObj[i].m_GameObject.SetActive(true);
			mFriendBtnObj[i].FindChild("Button_01").AddComponent<UIDragPanelContents>().draggablePanel = mHelpDragPanel;
			mFriendBtnObj[i].SetActive(true);//為了判斷UI啟用，所以只能動態建立時啟用
			mFriendBaseActor[i].OnUIClick("Button_01",FriendBtnClick,(byte)(i + 1));
			// Rows inside a panel sit at y 13, -112, -237 and -362.
			mFriendBtnObj[i].transform.localPosition = new Vector3(0f,13f + i % mFriendPageCount * mFriendSpacingY,0);
				
			mFriendBtnObj[i].transform.localScale = new Vector3(1,1,1);
			mFriendIconObj[i].OnUIClick("Head/Head_Sprite",OpenFriendInfo,(byte)(i + 1));
		}
		mIsCreateFriendObj = true;
		yield break;
	}
	
	/// <summary>
	/// Builds the team panel: one team with six pet buttons 106 apart from x -265 to 265, stored at
	/// team * 6 + slot, plus the leader and helper skill labels. Yields a frame after each team.
	/// </summary>
	public static IEnumerator CreateTeamPanel()
	{
		GameObject aObj = null;
		GameObject aPetObj = null;
		GameObject aLabelObj = null;
		
		mTeamNum = 1;
		mOrganizeTeamObj = new GameObject[mTeamNum];
		mOrganizeIconObj = new GameObject[mTeamNum * 6];
		mOrg_SKName_Label = new UILabel[mTeamNum];
		mOrg_SKExp_Label = new UILabel[mTeamNum];
		mOrg_FriendSKName_Label = new UILabel[mTeamNum];
		mOrg_FriendSKExp_Label = new UILabel[mTeamNum];
		
		for(int i = 0;i < mTeamNum;i++)
		{
			mOrganizeTeamObj[i] = MonoSingleton<RMS>.Inst.ResLoad("TeamPanel");
			mOrganizeTeamObj[i].name = "Team" + (i + 1);
			// Dragging is off for the single team.
			mOrganizeTeamObj[i].GetComponent<UIDragPanelContents>().draggablePanel = mOrganizeDragPanel;
			mOrganizeTeamObj[i].GetComponent<UIDragPanelContents>().enabled = false;
			mOrganizePanelObj.AddChild(mOrganizeTeamObj[i]);
			mOrganizeTeamObj[i].LocalScale(new Vector3(1,1,1));
			mOrganizeTeamObj[i].LocalPostion(new Vector3(i * 850,0,0));
			mOrganizeTeamObj[i].AddComponent<BoxCollider>();
			mOrganizeTeamObj[i].GetComponent<BoxCollider>().center = new Vector3(27f,-30f,-1f);
			mOrganizeTeamObj[i].GetComponent<BoxCollider>().size = new Vector3(851.5f,270f,0f);
			mOrganizeTeamObj[i].SetActive(true);//為了判斷UI啟用，所以只能動態建立時啟用
			for(int j = 0;j < 6;j++)
			{
				aPetObj = UnityEngine.Object.Instantiate(GNewMainUI.mPetBtnObj) as GameObject;
				aPetObj.name = "PetBtn" + (j + 1);
				mOrganizeTeamObj[i].FindChild("Hero_frame").AddChild(aPetObj);
				aPetObj.LocalPostion(new Vector3(-265 + j * 106,-31.27056f,-1f));
				aPetObj.LocalScale(new Vector3(1f,1f,1f));
				aPetObj.SetActive(true);
				mOrganizeIconObj[(i) * 6 + j] = aPetObj;
			}
			mOrg_SKName_Label[i] = ((UILabel) mOrganizeTeamObj[i].FindChild("war_base/word_01a").GetComponent<UILabel>());
			mOrg_SKName_Label[i].pivot = UIWidget.Pivot.Left;
			mOrg_SKName_Label[i].font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
			mOrg_SKName_Label[i].LocalPostion(new Vector3(-315f,80f,-5f));

			mOrg_SKExp_Label[i] = ((UILabel) mOrganizeTeamObj[i].FindChild("war_base/word_gs_explain").GetComponent<UILabel>());
			mOrg_SKExp_Label[i].pivot = UIWidget.Pivot.Left;
			mOrg_SKExp_Label[i].font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
			mOrg_SKExp_Label[i].LocalPostion(new Vector3(-315f,45.5f,-5f));

			mOrg_FriendSKName_Label[i] = ((UILabel) mOrganizeTeamObj[i].FindChild("war_base/word_02a").GetComponent<UILabel>());
			mOrg_FriendSKName_Label[i].pivot = UIWidget.Pivot.Right;
			mOrg_FriendSKName_Label[i].font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
			mOrg_FriendSKName_Label[i].LocalPostion(new Vector3(314f,-123f,-5f));

			mOrg_FriendSKExp_Label[i] = ((UILabel) mOrganizeTeamObj[i].FindChild("war_base/word_fs_explain").GetComponent<UILabel>());
			mOrg_FriendSKExp_Label[i].pivot = UIWidget.Pivot.Right;
			mOrg_FriendSKExp_Label[i].font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
			mOrg_FriendSKExp_Label[i].LocalPostion(new Vector3(314f,-158f,-5f));
			
			yield return new WaitForEndOfFrame();
		}
		yield break;
	}
	
	/// <summary>
	/// Refreshes the team panel from the main team, or the edited team when MainTeamIdx is 0, and
	/// from the current helper, then chooses the start buttons. The raid and second start buttons
	/// show only when iFastClearKind is nonzero and iDoneMark is nonzero and set in CommonSF.
	/// Otherwise only the single start button shows.
	/// </summary>
	public static void SetTeamData(byte iFastClearKind = 0,ushort iDoneMark = 0)
	{
		for(int k = 0;k < mOrganizeIconObj.Length;k++)
		{
			// Icons are cleared first, so slots left empty do not keep an earlier pet.
			mOrganizeIconObj[k].GetComponent<PetAttr>().ClearIconPic();
		}
		
		byte aNowTeam = GGameEngine.GameMgr.mBaseType.MainTeamIdx;
		
		if(aNowTeam == 0)
		{
			aNowTeam = GHeroUI.GetNowEditTeam();
		}
		
		for(int i = 0; i < mOrganizeTeamObj.Length; i++)
		{
			for(int j =0;j < GGameEngine.GameMgr.mBaseType.TeamMemIdxAy[aNowTeam - 1].MemberIdxAy.Length; j++)
			{
				ushort aIdx = GGameEngine.GameMgr.mBaseType.TeamMemIdxAy[aNowTeam - 1].MemberIdxAy[j];
				// Each icon is activated first, then hidden again when its slot is empty (index
				// 0).
				mOrganizeIconObj[i * 6 + j].SetActive(true);
				if(aIdx == 0)
				{
					mOrganizeIconObj[i * 6 + j].SetActive(false);
				}
				else
				{
					rItemType aItemData = GGameEngine.GameMgr.mBaseType.HeroBag[aIdx - 1];
					rPetType aData = GLoadFileMgr.pPetFile.GetRecordByID(aItemData.ItemID);
					
					mOrganizeIconObj[i * 6 + j].GetComponent<PetAttr>().SetNpcAttr(mOrganizeIconObj[i * 6 + j].transform.localPosition.x,mOrganizeIconObj[i * 6 + j].transform.localPosition.y,aItemData.ItemID,(byte)aItemData.ItemLV,aItemData.HP_PlusValue,aItemData.ATK_PlusValue,aItemData.REV_PlusValue, null);
					mOrganizeIconObj[i * 6 + j].GetComponent<PetAttr>().SetPlusAttr(aItemData.HP_AttrPlusValue,aItemData.ATK_AttrPlusValue,aItemData.REV_AttrPlusValue);
					mOrganizeIconObj[i * 6 + j].LocalPostion(new Vector3(mOrganizeIconObj[i * 6 + j].transform.localPosition.x,mOrganizeIconObj[i * 6 + j].transform.localPosition.y,-1f));
					// Slot 0 is the leader, whose skill name and description fill the upper
					// labels.
					if(j == 0)
					{
						if(aData != null)
						{
							mOrg_SKName_Label[i].text = GLoadFileMgr.pStringsFile.GetTextByID(169) + ":" + GLoadFileMgr.pPetLSkillFile.GetSkillNameByID(aData.LSkill_ID);
							mOrg_SKExp_Label[i].text = GLoadFileMgr.pPetLSkillFile.GetSkillMemoByID(aData.LSkill_ID);
						}
						else
						{
							mOrg_SKName_Label[i].text = string.Empty;
							mOrg_SKExp_Label[i].text = string.Empty;
						}
					}
					// A head click passes the one-based HeroBag index to OpenMyInfo.
					mUIActor.OnUIClick(mObjName[1][1] + "/MainPanel/Team" + (i + 1) + "/Hero_frame/PetBtn" + (j + 1) + "/Head/Head_Sprite",OpenMyInfo,(byte)aIdx);
				}
			}
			// The helper pet goes into slot 5 of each team, overwriting whatever the member loop
			// put there.
			if(mStrangeData.Data.ItemID > 0)
			{
				rPetType aHelpData = GLoadFileMgr.pPetFile.GetRecordByID(mStrangeData.Data.ItemID);
				mOrganizeIconObj[i * 6 + 5].GetComponent<PetAttr>().SetNpcAttr(mOrganizeIconObj[i * 6 + 5].transform.localPosition.x ,mOrganizeIconObj[i * 6 + 5].transform.localPosition.y ,mStrangeData.Data.ItemID,(byte)mStrangeData.Data.ItemLV,mStrangeData.Data.HP_PlusValue,mStrangeData.Data.ATK_PlusValue,mStrangeData.Data.REV_PlusValue, null);
				mOrganizeIconObj[i * 6 + 5].LocalPostion(new Vector3(mOrganizeIconObj[i * 6 + 5].transform.localPosition.x,mOrganizeIconObj[i * 6 + 5].transform.localPosition.y,-1f));
				mOrganizeIconObj[i * 6 + 5].GetComponent<PetAttr>().SetPlusAttr(mStrangeData.Data.HP_AttrPlusValue,mStrangeData.Data.ATK_AttrPlusValue,mStrangeData.Data.REV_AttrPlusValue);
				if(aHelpData != null)
				{
					mOrg_FriendSKName_Label[i].text = GLoadFileMgr.pStringsFile.GetTextByID(170) + ":" + GLoadFileMgr.pPetLSkillFile.GetSkillNameByID(aHelpData.LSkill_ID);
					mOrg_FriendSKExp_Label[i].color = Color.white;
					// Friends show the helper's skill description; others show text 335 pulsing
					// red on a 0.5 s loop. The friend branch tweens back to white once, which
					// stops any pulse left from before.
					if(CheckIsFriend())
					{
						mOrg_FriendSKExp_Label[i].text = GLoadFileMgr.pPetLSkillFile.GetSkillMemoByID(aHelpData.LSkill_ID);
						TweenColor.Begin(mOrg_FriendSKExp_Label[i].gameObject,0f,Color.white);
						mOrg_FriendSKExp_Label[i].GetComponent<TweenColor>().style = UITweener.Style.Once;
					}
					else
					{
						mOrg_FriendSKExp_Label[i].text = GLoadFileMgr.pStringsFile.GetTextByID(335);
						TweenColor.Begin(mOrg_FriendSKExp_Label[i].gameObject,0.5f,Color.red);
						mOrg_FriendSKExp_Label[i].GetComponent<TweenColor>().style = UITweener.Style.Loop;
					}
				}
				else
				{
					mOrg_FriendSKName_Label[i].text = string.Empty;
					mOrg_FriendSKExp_Label[i].text = string.Empty;
				}
				// A null payload makes OpenFriendInfo reuse the last selected helper index.
				mUIActor.OnUIClick(mObjName[1][1] + "/MainPanel/Team" + (i + 1) + "/Hero_frame/PetBtn"+6+"/Head/Head_Sprite",OpenFriendInfo,null);
			}
		}
		
		if(iFastClearKind == 0 || !GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF,iDoneMark) || iDoneMark == 0)
		{

			if(mOrganizeObj.FindChild("OtherPanel/Button_Raids") != null)
			{
				mOrganizeObj.FindChild("OtherPanel/Button_Raids").gameObject.SetActive(false);
			}
			if(mOrganizeObj.FindChild("OtherPanel/Button_star2") != null)
			{
				mOrganizeObj.FindChild("OtherPanel/Button_star2").gameObject.SetActive(false);
			}
			
			if(mOrganizeObj.FindChild("OtherPanel/Button_star") != null)
			{
				mOrganizeObj.FindChild("OtherPanel/Button_star").gameObject.SetActive(true);
			}
		}
		else
		{
			if(mOrganizeObj.FindChild("OtherPanel/Button_Raids") != null)
			{
				mOrganizeObj.FindChild("OtherPanel/Button_Raids").gameObject.SetActive(true);
			}
			if(mOrganizeObj.FindChild("OtherPanel/Button_star2") != null)
			{
				mOrganizeObj.FindChild("OtherPanel/Button_star2").gameObject.SetActive(true);
			}
			
			if(mOrganizeObj.FindChild("OtherPanel/Button_star") != null)
			{
				mOrganizeObj.FindChild("OtherPanel/Button_star").gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Stores the one-based helper index. At stage 3 it switches to stage 99 and calls UIMoveIn
	/// directly, opening the confirm view over the list without a transition.
	/// </summary>
	public static void FriendBtnClick(object iObject)
	{
		if(!mIsMoveOver)
		{
			return;	
		}
		
		GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1));
		mSelectFriendIdx = (byte)iObject;
		
		if(mStage == 3)
		{
			mStage = 99;
			UIMoveIn();
		}
	}
	
	/// <summary>
	/// Restores stamina by the first available option: a RevItem in ExtraItemBag (sent with its
	/// one-based slot), else a purchase when Real plus Fake stones reach 30, else a buy-stone
	/// prompt.
	/// </summary>
	public static void CheckStone(object iObject)
	{
		uint aTotalStone = GGameEngine.GameMgr.mBaseType.GoldMoney.Real + GGameEngine.GameMgr.mBaseType.GoldMoney.Fake;
		
		for(int i = 0;i < GGameEngine.GameMgr.mBaseType.ExtraItemBag.Length;i++)
		{
			if(GGameEngine.GameMgr.mBaseType.ExtraItemBag[i].ItemID == (uint)eExtraItem.RevItem
				&& GGameEngine.GameMgr.mBaseType.ExtraItemBag[i].Quant > 0)
			{
				GGameEngine.GameMgr.pSocketMgr.Send_34_16_UseItem((ushort)(i + 1),(byte)eUSEITEMKIND.CureDevil,0,0,0,0,0,0);
				return;
			}
		}
		
		if(aTotalStone >= 30)
		{
			GStoreUI.SendREVStamina();
		}
		else
		{
			GMessageBoxUI.CloseMessageBox(null);
			GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox(
				string.Empty,GLoadFileMgr.pStringsFile.GetTextByID(90),GNewMainUI.GotoBuyStone));
		}
	}
	
	
	/// <summary>
	/// Stage 1 stores the main stage and moves to 2. Stage 2 checks stamina, asks the server for
	/// any empty friend or stranger list, and moves to 3. Any other stage calls UIMove(0).
	/// </summary>
	public static void FightBtnClick(object iObject)
	{
		byte aNextStage = 0;
		
		if(!mIsMoveOver)
		{
			return;	
		}
		GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1));	
		mFightIdx = (byte)iObject;
		if(mStage == 1)
		{
			mMainStageIdx = (byte)iObject;
			aNextStage = 2;
		}
		else if(mStage == 2)
		{
			rPersonalType aPersonalData = GLoadFileMgr.pPersonalFile.GetRecordByID(GGameEngine.GameMgr.mBaseType.LV);
			if(aPersonalData == null)
			{
				UnityEngine.Debug.Log(GLoadFileMgr.pStringsFile.GetTextByID(91));
				return;
			}
			else
			{
				// Example: a need of 8 with CurrStamina 50 and Stamina 5 passes the first test and
				// opens the refill prompt. A need of 8 with CurrStamina 6 shows message 336
				// instead.
				ushort aNeedStamina = mFightSStamina[mFightIdx - 1];
				if(aPersonalData.CurrStamina < aNeedStamina)
				{
					GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(string.Empty,GLoadFileMgr.pStringsFile.GetTextByID(336),null));
					return;
				}
				if(aNeedStamina > GGameEngine.GameMgr.mBaseType.Stamina
					&& aPersonalData.CurrStamina >= aNeedStamina)
				{
					if(GNewMainUI.mStaminaItemNum > 0)
					{
						GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox(
							string.Empty,GLoadFileMgr.pStringsFile.GetTextByID(290) + GNewMainUI.mStaminaItemNum,CheckStone,null));
					}
					else
					{
						GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox(
							string.Empty,GLoadFileMgr.pStringsFile.GetTextByID(92),CheckStone,null));
					}
					return;
				}
				
				// Empty lists are requested from the server. An empty stranger list stops here,
				// and CheckIsClaimFriend moves to stage 3 once the reply is handled.
				if(GNewMainUI.mFriendDataNum == 0)
				{
					GGameEngine.GameMgr.pSocketMgr.Send_34_6_Friend();
					mIsClaimMyFriend = true;
				}
				if(GNewMainUI.mStrangeFriendDataNum == 0)
				{
					GGameEngine.GameMgr.pSocketMgr.Send_34_5_HelpFriend();
					mIsClaimFriend = true;
					return;
				}
				aNextStage = 3;
			}
		}
		GGameEngine.Mono.StartCoroutine(UIMove(aNextStage));
	}
	
	/// <summary>
	/// Turns pending list requests into one move to stage 3. Trace with both flags set: the first
	/// block skips the move because the friend flag is still set, and clears the stranger flag. The
	/// second block then moves and clears the friend flag. Any call with at least one flag set
	/// starts UIMove(3) once.
	/// </summary>
	public static void CheckIsClaimFriend()
	{
		if(mIsClaimFriend)
		{
			if(!mIsClaimMyFriend)
			{
				GGameEngine.Mono.StartCoroutine(UIMove(3));
			}
			mIsClaimFriend = false;
		}
		
		if(mIsClaimMyFriend)
		{
			if(!mIsClaimFriend)
			{
				GGameEngine.Mono.StartCoroutine(UIMove(3));
			}
			mIsClaimMyFriend = false;
		}
	}
	
	/// <summary>
	/// Runs one screen change: slides the old screen out, waits 0.3 s and sets mStage. It then
	/// shows a story picture or the boss icon when due, waits for the friend buttons at stage 3 and
	/// slides the new screen in. Nothing happens when iNewStage equals mStage or another move is
	/// running, so callers that must rebuild the current screen change mStage first.
	/// </summary>
	public static IEnumerator UIMove(byte iNewStage)
	{
		if(mStage != iNewStage && mIsMoveOver)
		{
			mIsMoveOver = false;
			
			UIMoveOut();
			
			yield return GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pMusicMgr.PlayMusic("CreateRole", true, 0.8f));
			yield return new WaitForSeconds(0.3f);
			// mStage changes only after UIMoveOut, which reads the old value to choose what to
			// slide away.
			mStage = iNewStage;
			yield return GGameEngine.Mono.StartCoroutine(ShowStoryPic());
			if(mIsShowStroyPic) //如果有出現劇情劇情
			{
				yield return new WaitForSeconds(0.3f);
			}
			
			yield return GGameEngine.Mono.StartCoroutine(LoadBossIcon());
			if(mIsLoadBossIcon)
			{
				yield return new WaitForSeconds(0.3f);
			}
			
			// Runs GShow's move when its UI is not moved in yet.
			if(!GShow.bUIMoveIn)
			{
				yield return GGameEngine.Mono.StartCoroutine(GShow.UiMove());
			}
			
			if(mStage == 3)
			{
				while(!mIsCreateFriendObj)
				{
					yield return new WaitForEndOfFrame();
				}
			}
			UIMoveIn();
			// Without mark 3997 in CommonSF, an extra 0.2 s passes before input is accepted again.
			if(!GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF,3997))
			{
				yield return new WaitForSeconds(0.2f);
			}
			mIsShowStroyPic = false;//隱藏劇情少女
			mIsLoadBossIcon = false; //Boss Icon隱藏
			GNewPlayerTeachUI.SetNewPlayerStage();
			// Clicks and Update resume from here.
			mIsMoveOver = true;
		}
	}
	
	/// <summary>
	/// Shows a story picture at most once per id, recording it in pShowPicSaveFile before display.
	/// Stage 2 checks the chosen story main stage and shows at most one picture. Stage 3 checks the
	/// chosen sub-stage and also records its done mark and whether a picture is tied to it. Other
	/// kinds and stages do nothing.
	/// </summary>
	public static IEnumerator ShowStoryPic()
	{
		if(mStage == 2)
		{
			if(mFightKind == (byte)eFightKind.Story)
			{
				int aSecondStageIdx = GLoadFileMgr.pStoryWarFile.GetSecondStageIdx(mMainStageID[mMainStageIdx - 1]);
				bool mIsOpenPic = false;//控制多個次關卡的打開Alter
				// Walks the main stage's sub-stage records, starting from its first index.
				for(int i= 0; i< GLoadFileMgr.pStoryWarFile.GetSecondStageNum(mMainStageID[mMainStageIdx - 1]);i++)
				{
					rStoryWarType aData = GLoadFileMgr.pStoryWarFile.GetRecordByIndex(aSecondStageIdx + i);
					if(aData == null)
					{
						continue;
					}
					// Pictures are saved under the main stage id, so once saved they are not shown
					// again for that main stage.
					rTShowPicSaveType aSaveData = GLoadFileMgr.pShowPicSaveFile.GetRecordByID(aData.MainStageIdx);
					if(aSaveData == null)
					{
						if(GLoadFileMgr.pStroyPicFile.CheckPicsByMainStageIdx(aData.MainStageIdx) && !mIsOpenPic)//跳出關卡的Alter選單
						{
							rTShowPicSaveType pData = new rTShowPicSaveType();
							pData.ID = aData.MainStageIdx;
							pData.PicID = aData.MainStageIdx;
							GLoadFileMgr.pShowPicSaveFile.AddData(aData.MainStageIdx,pData);
							mIsOpenPic = true;
							yield return GGameEngine.Mono.StartCoroutine(GNewMainUI.LoadShowPic(1,aData.MainStageIdx));
							mIsShowStroyPic = true;
						}
					}
				}
			}
		}
		else if(mStage == 3)
		{
			if(mFightKind == (byte)eFightKind.Story)
			{
				ushort aID = GLoadFileMgr.pStoryWarFile.GetSecondStageID(mMainStageID[mMainStageIdx - 1],mFightIdx);
				rTShowPicSaveType aData = GLoadFileMgr.pShowPicSaveFile.GetRecordByID(aID);
				if(aData == null)
				{
					if(GLoadFileMgr.pStroyPicFile.CheckPicsByStageIdx(aID))
					{
						rTShowPicSaveType pData = new rTShowPicSaveType();
						pData.ID = aID;
						pData.PicID = aID;
						GLoadFileMgr.pShowPicSaveFile.AddData(aID,pData);
						yield return GGameEngine.Mono.StartCoroutine(GNewMainUI.LoadShowPic(2,aID));
						mIsShowStroyPic = true;
					}
				}
				// DoneMark is reset and reloaded for the chosen sub-stage; mIsReadStroyPic is true
				// only when that mark has a picture.
				DoneMark = 0;
				mIsReadStroyPic = false;
				DoneMark = GLoadFileMgr.pStoryWarFile.GetDoneMarkByStageID(aID);
				if(DoneMark != 0)
				{
					if(GLoadFileMgr.pStroyPicFile.CheckPicsByDoneMarkIdx(DoneMark))
					{
						mIsReadStroyPic = true;
					}
				}
			}
		}
		yield break;
	}
	
	/// <summary>
	/// Slides the current screen away. Stages 1 and 2 move the title and cutover off, 3 and 4 the
	/// friend title and rule button, and 5 the team parts. Stage 99 only hides the confirm title
	/// and returns, keeping the list in view. Then stages below 3 slide the fight buttons right,
	/// and the others slide the friend clip panel to x 1000.
	/// </summary>
	public static void UIMoveOut()
	{
		byte aCount = 0;
		switch(mStage)
		{
			case 1:case 2:
				TweenPosition.Begin(mTitleObj,0.2f,new Vector3(-1000f, -10.5873f, 0f));
				TweenPosition.Begin(mCutoverBtnObj,0.2f,new Vector3(1000f,-9f,0f));
				break;
			case 3:
				TweenPosition.Begin(mFriendTitleObj,0.2f,new Vector3(-1000f, -10.5873f, 0f));
				TweenPosition.Begin(mRuleBtnObj,0.2f,new Vector3(1060.6049f,-8.20864f,0f));
				break;
			case 5:
				TweenPosition.Begin(mOrganizePanelObj,0.2f,new Vector3(1000,0,0));
				TweenPosition.Begin(mOrganizeTitleObj,0.2f,new Vector3(-1006.68866f, -10.5873f, 0f));
				TweenPosition.Begin(mOrganIzeOtherPanel,0.2f,new Vector3(1000,0,0));
				TweenPosition.Begin(mBossFrameObj,0.2f,new Vector3(1000,55f,0f));
				break;
			case 4:case 99:
				if(mStage == 4)
				{
					TweenPosition.Begin(mFriendTitleObj,0.2f,new Vector3(-1000f, -10.5873f, 0f));
					TweenPosition.Begin(mRuleBtnObj,0.2f,new Vector3(1060.6049f,-8.20864f,0f));
				}
				GNewMainUI.SetConfirmTitleAct(false);
				if(mStage == 99)
				{
					return;
				}
				break;
		}
		if(mStage < 3)
		{
			for(int i = 0;i < mFightBtnNum;i++)
			{
				if(mFightBtnObj[i].activeSelf)
				{
					// Only active buttons move. The delay starts at 0.1 s and grows by 0.02 s for
					// each button, so they leave one after another.
					TweenPosition.Begin(mFightBtnObj[i],0.1f + (aCount * 0.02f),new Vector3(1000,-25f + i * (-100f),0));
					aCount++;
				}
			}
			if(mScrollPic != null)
			{
				mScrollPic.SetActive(false);
			}
			if(mScrollBg != null)
			{
				mScrollBg.SetActive(false);
			}
			
		}
		else
		{
			// Keeps the current y, so the scroll position survives the slide.
			TweenPosition.Begin(mHelpClipPanel.gameObject,0.2f,new Vector3(1000,mHelpClipPanel.transform.localPosition.y,53));
			if(mHelpScrollPic != null)
			{
				mHelpScrollPic.SetActive(false);
			}
			if(mHelpScrollBg != null)
			{
				mHelpScrollBg.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// At stage 5, loads the boss of the chosen sub-stage into the boss frame: its name, its pet
	/// icon, stars equal to its Rarity, and mBossData at level 1. Without a boss pet the frame is
	/// hidden.
	/// </summary>
	public static IEnumerator LoadBossIcon()
	{
		if(mStage != 5)
		{
			yield break;
		}

		ushort aID = 0;
		ushort iPetID = 0;
		switch((eFightKind)mFightKind)
		{
			case eFightKind.Normal:
				aID = GLoadFileMgr.pNormalWarFile.GetSecondStageID(mMainStageID[mMainStageIdx - 1],mFightIdx);
				rNormalWarType aNormalWarData = GLoadFileMgr.pNormalWarFile.GetRecordByID(aID);
				iPetID = aNormalWarData.Bosspetid;
				break;
			case eFightKind.Story:
				aID = GLoadFileMgr.pStoryWarFile.GetSecondStageID(mMainStageID[mMainStageIdx - 1],mFightIdx);
				rStoryWarType aStoryWarData = GLoadFileMgr.pStoryWarFile.GetRecordByID(aID);
				iPetID = aStoryWarData.Bosspetid;
				break;
			case eFightKind.Periodical:
				aID = GLoadFileMgr.pWeekWarFile.GetSecondStageID(mMainStageID[mMainStageIdx - 1],mFightIdx);
				rWeekWarType aWeekWarData = GLoadFileMgr.pWeekWarFile.GetRecordByID(aID);
				iPetID = aWeekWarData.Bosspetid;
				break;
		}

		rPetType aPetData = GLoadFileMgr.pPetFile.GetRecordByID(iPetID);
		if(aPetData != null && iPetID != 0)
		{
			mBossFrameObj.SetActive(true);
			mBossNameLabel.text = string.Empty;
			
			// All six stars are hidden first, then the first Rarity stars are shown.
			for(int i = 0;i < 6;i++)
			{
				if( mBossFrameObj.FindChild("star" + (i + 1)).gameObject.activeSelf)
				{
					 mBossFrameObj.FindChild("star" + (i + 1)).gameObject.SetActive(false);
				}
			}
			mBossNameLabel.text = aPetData.NAME;
			// Recreates the pet button when it is missing from the frame.
			if(mBossFrameObj.FindChild("PetBtn") == null)
			{
				GameObject aObj = UnityEngine.Object.Instantiate(GNewMainUI.mPetBtnObj) as GameObject;
				aObj.name = "PetBtn";
				mBossFrameObj.AddChild(aObj);
				aObj.LocalPostion(new Vector3(218f,105f,-1f));
				aObj.LocalScale(new Vector3(1f,1f,1f));
				aObj.SetActive(true);
			}
			GameObject PetObj = mBossFrameObj.FindChild("PetBtn").gameObject;
			PetObj.LocalPostion(new Vector3(218f,105f,-1f));
			
			if(PetObj == null)
			{
				yield break;
			}
			
			PetObj.GetComponent<PetAttr>().SetNpcAttr(PetObj.transform.localPosition.x,PetObj.transform.localPosition.y,iPetID,0,0,0,0, null);
			
			Vector3 aPos = PetObj.transform.localPosition;
			aPos.z = -1f;
			PetObj.LocalPostion(aPos);
			
			for(int i = 0;i < aPetData.Rarity;i++)
			{
				mBossFrameObj.FindChild("star" + (i + 1)).gameObject.SetActive(true);
			}
			
			// Minimal item record, so BossIconClick can open its info.
			mBossData = new rItemType();
			mBossData.ItemID = aPetData.ID;
			mBossData.ItemLV = 1;
			mBossData.SkillLV = 1;
			
			mUIActor.OnUIClick(mObjName[1][1] + "/boss_frame/PetBtn/Head/Head_Sprite",BossIconClick,1);// 1寵物ＩＣＯＮ
			yield break;
		}	
		
		mBossFrameObj.SetActive(false);
	}
	
	
	/// <summary>
	/// Shows the screen for the current mStage. Stages 1 and 2 rebuild the fight list, 3 builds and
	/// sorts the helper list and slides it in, and 5 fills the team panel. 98 switches back to 3,
	/// and 99 opens the confirm view for the selected helper. Stages 5, 98 and 99 return before the
	/// slide-in code at the end.
	/// </summary>
	public static void UIMoveIn()
	{
		GNewMainUI.SetConfirmAct(false);
		if(mCutoverBtnObj.activeSelf)
		{
			mCutoverBtnObj.SetActive(false);
		}
		switch(mStage)
		{
			case 1:case 2:
				mOrganizeObj.SetActive(false);
				// The main panel is hidden here and shown again by CheckAndCreatFightBase.
				mMainPanelObj.SetActive(false);
				mFriendHelpObj.SetActive(false);
				CheckAndCreatFightBase();
				break;
			case 3:
				mOrganizeObj.SetActive(false);
				mMainPanelObj.SetActive(false);
				byte aStrangeNum = GNewMainUI.mStrangeFriendDataNum;
				
				if(aStrangeNum > 0)
				{
					if(aStrangeNum > 3)
					{
						// Random.Range with ints excludes its upper bound, so 7 strangers give a
						// start from 1 to 4. The three-entry window then ends no later than the
						// 6th stranger.
						mStrangeidx = (byte)UnityEngine.Random.Range(1, aStrangeNum - 2);
						aStrangeNum = 3;
					}
					
					// Listed entries are up to three strangers plus all friends.
					aStrangeNum += GNewMainUI.mFriendDataNum;
					UpdateFriendNum(aStrangeNum);
					SetPetOrderByKind();
				}
				else
				{
					UpdateFriendNum(GNewMainUI.mFriendDataNum);
					SetPetOrderByKind();
				}
				mFriendHelpObj.SetActive(true);
				TweenPosition.Begin(mFriendTitleObj,0.2f,new Vector3(0f, -10.5873f, 0f));
				TweenPosition.Begin(mRuleBtnObj,0.2f,new Vector3(60.60481f,-8.20864f,0f));
				break;
			case 5:
				// Re-enables the start and raid colliders that ConfirmBtnClick disabled.
				UnityEngine.BoxCollider aCollider = (UnityEngine.BoxCollider) mBtnRaids.GetComponent<UnityEngine.BoxCollider>();
				if(aCollider != null)
				{
					aCollider.enabled = true;
				}
				UnityEngine.BoxCollider aCollider2 = (UnityEngine.BoxCollider) mBtnStart.GetComponent<UnityEngine.BoxCollider>();
				if(aCollider2 != null)
				{
					aCollider2.enabled = true;
				}
				UnityEngine.BoxCollider aCollider3 = (UnityEngine.BoxCollider) mBtnStart2.GetComponent<UnityEngine.BoxCollider>();
				if(aCollider3 != null)
				{
					aCollider3.enabled = true;
				}
				mFriendHelpObj.SetActive(false);
				mOrganizeObj.SetActive(true);
				TweenPosition.Begin(mOrganizePanelObj,0.2f,new Vector3(0,0,0));
				TweenPosition.Begin(mOrganizeTitleObj,0.2f,new Vector3(-006.68866f, -10.5873f, 0f));
				TweenPosition.Begin(mOrganIzeOtherPanel,0.2f,new Vector3(0,0,0));
				TweenPosition.Begin(mBossFrameObj,0.2f,new Vector3(0,55f,0f));

				byte aFastClearKind = 0;
				ushort aDoneMark = 0;
				
				switch((eFightKind)mFightKind)
				{
					case eFightKind.Normal:
						// The label shows the main stage name and the sub-stage name on two lines.
						// The fast clear kind and done mark decide which start buttons SetTeamData
						// shows.
						ushort aSceneID = GLoadFileMgr.pNormalWarFile.GetSecondStageID(mMainStageID[mMainStageIdx - 1],mFightIdx);
						mOrg_MainStageLabel.text = GLoadFileMgr.pNormalWarFile.GetMainStageName(mMainStageID[mMainStageIdx - 1]) + "\n" + GLoadFileMgr.pNormalWarFile.GetSecondStageName(aSceneID);
						aFastClearKind = GLoadFileMgr.pNormalWarFile.GetFastClearKind(aSceneID);
						aDoneMark = GLoadFileMgr.pNormalWarFile.GetDoneMark(aSceneID);
						break;
					case eFightKind.Story:
						ushort bSceneID = GLoadFileMgr.pStoryWarFile.GetSecondStageID(mMainStageID[mMainStageIdx - 1],mFightIdx);
						mOrg_MainStageLabel.text = GLoadFileMgr.pStoryWarFile.GetMainStageName(mMainStageID[mMainStageIdx - 1]) + "\n" + GLoadFileMgr.pStoryWarFile.GetSecondStageName(bSceneID);
						aFastClearKind = GLoadFileMgr.pStoryWarFile.GetFastClearKind(bSceneID);
						aDoneMark = GLoadFileMgr.pStoryWarFile.GetDoneMark(bSceneID);
						break;
					case eFightKind.Periodical:
						ushort cSceneID = GLoadFileMgr.pWeekWarFile.GetSecondStageID(mMainStageID[mMainStageIdx - 1],mFightIdx);
						mOrg_MainStageLabel.text = GLoadFileMgr.pWeekWarFile.GetMainStageName(mMainStageID[mMainStageIdx - 1]) + "\n" + GLoadFileMgr.pWeekWarFile.GetSecondStageName(cSceneID);
						aFastClearKind = GLoadFileMgr.pWeekWarFile.GetFastClearKind(cSceneID);
						aDoneMark = GLoadFileMgr.pWeekWarFile.GetDoneMark(cSceneID);
						break;
				}
				SetTeamData(aFastClearKind,aDoneMark);
				return;
				
			case 98:
				mStage = 3;
				return;
			case 99:
				GNewMainUI.SetConfirmAct(true);
				GNewMainUI.SetConfirmTitleAct(true);
				// Loads the chosen entry as the helper and opens the confirm view. mTodayIsUsed
				// comes from the FriendList entry with the same FriendManID.
				if(mSelectFriendIdx > 0)
				{
					mStrangeData = mHelpFriendData[mSelectFriendIdx - 1].FriendData;
					mSelectPetData = mStrangeData.Data;
					GNewMainUI.OpenConfirmUI(mSelectPetData,GLoadFileMgr.pStringsFile.GetTextByID(GNewMainUI.mBtnTitle[0][1]),mStrangeData.Name,string.Empty,0);
					mTodayIsUsed = false;
					for(int i = 0;i < GGameEngine.GameMgr.mBaseType.FriendList.Length;i++)
					{
						if(GGameEngine.GameMgr.mBaseType.FriendList[i].FriendManID == mStrangeData.FriendManID)
						{
							mTodayIsUsed = GGameEngine.GameMgr.mBaseType.FriendList[i].TodayUsed;
							break;
						}
					}
				}
				GNewPlayerTeachUI.SetNewPlayerStage();
				return;
		}
		
		if(mStage < 3)
		{
			for(int i = 0;i < mFightBtnNum;i++)
			{
				// Rows 0 to 5 are placed at x 1000 and slide in with a 0.02 s stagger; later rows
				// keep the positions CreateFightBtn gave them.
				if(i <= 5)
				{
					mFightBtnObj[i].SetActive(true);
					mFightBtnObj[i].transform.localPosition = new Vector3(1000,-25f + i * (-100f),0);
					TweenPosition.Begin(mFightBtnObj[i],0.1f + (i * 0.02f),new Vector3(0,-25f + i * (-100f),0));
				}
			}
		}
		else
		{
			// The friend clip panel slides in, keeping its y.
			TweenPosition.Begin(mHelpClipPanel.gameObject,0.2f,new Vector3(0,mHelpClipPanel.transform.localPosition.y,53));
		}
	}
	
	/// <summary>
	/// Cycles Property, ATK, HP, REC and back to Property, then re-sorts the list.
	/// </summary>
	public static void ChangeOrderKind(object iObject)
	{
		switch(mOrderKind)
		{
			case OrderKind.Property:
				mOrderKind = OrderKind.ATK;
				break;
			case OrderKind.ATK:
				mOrderKind = OrderKind.HP;
				break;
			case OrderKind.HP:
				mOrderKind = OrderKind.REC;
				break;
			case OrderKind.REC:
				mOrderKind = OrderKind.Property;
				break;
		}
		
		SetPetOrderByKind();
	}
	
	/// <summary>
	/// Builds the helper list from friends in mHelpFriendDataIdx and a window of up to three
	/// strangers starting at mStrangeidx, skipping 0 indexes. A temporary PetAttr computes each
	/// pet's stats, and the entries are then sorted by mOrderKind. They are copied into a new
	/// mHelpFriendData of exactly the collected size and shown by ResetFriendData.
	/// </summary>
	public static void SetPetOrderByKind()
	{
		ushort tmpIdx = 0;
		byte aLoad = 0;
		// Fixed capacity of 153 entries for the collected list.
		TOrderFriendData[] tmpOrderData = new TOrderFriendData[153];
		string aKind = GLoadFileMgr.pStringsFile.GetTextByID(195);
		mRuleLabel.text = aKind + ":" + GLoadFileMgr.pStringsFile.GetTextByID(mOrderKindName[(byte)mOrderKind]);
		// Throwaway object, so PetAttr can compute stats without touching a visible icon; it is
		// destroyed after collection.
		GameObject aTempObj = new GameObject();
		PetAttr pet_attr = aTempObj.AddComponent<PetAttr>();
		for(int i = 0;i < GNewMainUI.mFriendDataNum;i++)
		{
			ushort aIdx = GGameEngine.GameMgr.mHelpFriendDataIdx[i];
			if(aIdx > 0)
			{
				tmpOrderData[tmpIdx].PetIdx = aIdx;
				tmpOrderData[tmpIdx].FriendData = GGameEngine.GameMgr.mHelpFriendData[aIdx - 1];
					
				// Entries without a pet keep 0 stats and a MainProperty of 0, so they end up last
				// in stat orders and first in Property order.
				if(GGameEngine.GameMgr.mHelpFriendData[aIdx - 1].Data.ItemID > 0)
				{
					rPetType aPetData = GLoadFileMgr.pPetFile.GetRecordByID(tmpOrderData[tmpIdx].FriendData.Data.ItemID);
					if(aPetData != null)
					{
						tmpOrderData[tmpIdx].MainProperty = aPetData.MainProperty;
					}
					
					pet_attr.SetNpcAttr(0,0,tmpOrderData[tmpIdx].FriendData.Data.ItemID,(byte)tmpOrderData[tmpIdx].FriendData.Data.ItemLV,tmpOrderData[tmpIdx].FriendData.Data.HP_PlusValue,tmpOrderData[tmpIdx].FriendData.Data.ATK_PlusValue,tmpOrderData[tmpIdx].FriendData.Data.REV_PlusValue);
					pet_attr.SetPlusAttr(tmpOrderData[tmpIdx].FriendData.Data.HP_AttrPlusValue,tmpOrderData[tmpIdx].FriendData.Data.ATK_AttrPlusValue,tmpOrderData[tmpIdx].FriendData.Data.REV_AttrPlusValue);
					
					tmpOrderData[tmpIdx].PetATK = pet_attr.GetAtk();
					tmpOrderData[tmpIdx].PetHP = pet_attr.GetHP();
					tmpOrderData[tmpIdx].PetREC = pet_attr.GetRcv();

				}
				tmpIdx++;
			}
		}
		
		if(GNewMainUI.mStrangeFriendDataNum > 3)
		{
			aLoad = 3;
		}
		else
		{
			aLoad = GNewMainUI.mStrangeFriendDataNum;
		}
		
		for(int i = 0;i < aLoad;i++)
		{
			// Stranger k of the window comes from position mStrangeidx + k - 1.
			ushort aIdx = GGameEngine.GameMgr.mStrangeFriendDataIdx[mStrangeidx + i - 1];
			if(aIdx > 0)
			{
				tmpOrderData[tmpIdx].PetIdx = aIdx;
				tmpOrderData[tmpIdx].IsStrange = true;
				tmpOrderData[tmpIdx].FriendData = GGameEngine.GameMgr.mStrangeFriendData[aIdx - 1];
				if(GGameEngine.GameMgr.mStrangeFriendData[aIdx - 1].Data.ItemID > 0)
				{
					rPetType aPetData = GLoadFileMgr.pPetFile.GetRecordByID(tmpOrderData[tmpIdx].FriendData.Data.ItemID);
					if(aPetData != null)
					{
						tmpOrderData[tmpIdx].MainProperty = aPetData.MainProperty;
					}
					
					pet_attr.SetNpcAttr(0,0,tmpOrderData[tmpIdx].FriendData.Data.ItemID,(byte)tmpOrderData[tmpIdx].FriendData.Data.ItemLV,tmpOrderData[tmpIdx].FriendData.Data.HP_PlusValue,tmpOrderData[tmpIdx].FriendData.Data.ATK_PlusValue,tmpOrderData[tmpIdx].FriendData.Data.REV_PlusValue);
					pet_attr.SetPlusAttr(tmpOrderData[tmpIdx].FriendData.Data.HP_AttrPlusValue,tmpOrderData[tmpIdx].FriendData.Data.ATK_AttrPlusValue,tmpOrderData[tmpIdx].FriendData.Data.REV_AttrPlusValue);
					
					tmpOrderData[tmpIdx].PetATK = pet_attr.GetAtk();
					tmpOrderData[tmpIdx].PetHP = pet_attr.GetHP();
					tmpOrderData[tmpIdx].PetREC = pet_attr.GetRcv();
				}
				tmpIdx++;
			}
		}
		
		UnityEngine.Object.Destroy(aTempObj);
		
		// Exchange sort: for each i, any later entry that beats it swaps in. Example with ATK 300,
		// 500, 400: at i 0 the 500 swaps in, giving 500, 300, 400; at i 1 the 400 swaps in, giving
		// 500, 400, 300. Equal values never swap, but swaps can reorder ties.
		switch(mOrderKind)
		{
			case OrderKind.Property:
				for(int i = 0;i < tmpIdx;i++)
				{
					if(tmpOrderData[i].PetIdx > 0)
					{
						for(int j = i + 1;j < tmpIdx;j++)
						{
							if(tmpOrderData[j].PetIdx > 0)
							{
								// Property sorts ascending; the stat orders below sort descending.
								if(tmpOrderData[j].MainProperty < tmpOrderData[i].MainProperty)
								{
									TOrderFriendData aTemp;
									aTemp = tmpOrderData[i];
									tmpOrderData[i] = tmpOrderData[j];
									tmpOrderData[j] = aTemp;
								}
							}
						}
					}
				}
				break;
			case OrderKind.ATK:
				for(int i = 0;i < tmpIdx;i++)
				{
					if(tmpOrderData[i].PetIdx > 0)
					{
						for(int j = i + 1;j < tmpIdx;j++)
						{
							if(tmpOrderData[j].PetIdx > 0)
							{
								if(tmpOrderData[j].PetATK > tmpOrderData[i].PetATK)
								{
									TOrderFriendData aTemp;
									aTemp = tmpOrderData[i];
									tmpOrderData[i] = tmpOrderData[j];
									tmpOrderData[j] = aTemp;
								}
							}
						}
					}
				}
				break;
			case OrderKind.HP:
				for(int i = 0;i < tmpIdx;i++)
				{
					if(tmpOrderData[i].PetIdx > 0)
					{
						for(int j = i + 1;j < tmpIdx;j++)
						{
							if(tmpOrderData[j].PetIdx > 0)
							{
								if(tmpOrderData[j].PetHP > tmpOrderData[i].PetHP)
								{
									TOrderFriendData aTemp;
									aTemp = tmpOrderData[i];
									tmpOrderData[i] = tmpOrderData[j];
									tmpOrderData[j] = aTemp;
								}
							}
						}
					}
				}
				break;
			case OrderKind.REC:
				for(int i = 0;i < tmpIdx;i++)
				{
					if(tmpOrderData[i].PetIdx > 0)
					{
						for(int j = i + 1;j < tmpIdx;j++)
						{
							if(tmpOrderData[j].PetIdx > 0)
							{
								if(tmpOrderData[j].PetREC > tmpOrderData[i].PetREC)
								{
									TOrderFriendData aTemp;
									aTemp = tmpOrderData[i];
									tmpOrderData[i] = tmpOrderData[j];
									tmpOrderData[j] = aTemp;
								}
							}
						}
					}
				}
				break;
		}
		
		// Sized to the collected count, which ResetFriendData uses to hide unused buttons.
		mHelpFriendData = new TFriendData[tmpIdx];
		for(int i = 0; i < tmpIdx; i++)
		{
			mHelpFriendData[i].PetIdx = tmpOrderData[i].PetIdx;
			mHelpFriendData[i].FriendData = tmpOrderData[i].FriendData;
			mHelpFriendData[i].IsStrange = tmpOrderData[i].IsStrange;
		}
		ResetFriendData();
		tmpOrderData = null;
	}
	
	/// <summary>
	/// Fills the twelve buttons straight from mHelpFriendData by slot index, which fits panels at
	/// their starting pages as UpdateFriendNum sets them. Dragging is enabled only with more than
	/// four entries, and slots past the data are hidden. Labels and icons follow the same rules as
	/// SetFriendData.
	/// </summary>
	public static void ResetFriendData()
	{
		rHelpFriendData aData;
		for(int i = 0; i < mMaxFriendNum; i++)
		{
			if(mFriendBtnNum <= mFriendPageCount)
			{
				mFriendBtnObj[i].FindChild("Button_01").GetComponent<UIDragPanelContents>().enabled = false;
			}
			else
			{
				mFriendBtnObj[i].FindChild("Button_01").GetComponent<UIDragPanelContents>().enabled = true;
			}
			if(i >= mHelpFriendData.Length)
			{
				mFriendBtnObj[i].SetActive(false);
				continue;
			}
			
			if(!mHelpFriendData[i].IsStrange)
			{
				mFriendKindLabel[i].text = GLoadFileMgr.pStringsFile.GetTextByID(88);
				mFriendKindLabel[i].color = GNewMainUI.mFriendColor[(byte)eFriendType.Friend];
				
				for(int j = 0;j < GGameEngine.GameMgr.mBaseType.FriendList.Length;j++)
				{
					if(GGameEngine.GameMgr.mBaseType.FriendList[j].FriendManID == mHelpFriendData[i].FriendData.FriendManID)
					{
						if(!GGameEngine.GameMgr.mBaseType.FriendList[j].TodayUsed)
						{
							mFriendPointLabel[i].text = "10" + GLoadFileMgr.pStringsFile.GetTextByID(133);
							mFriendPointLabel[i].color = GNewMainUI.mFriendColor[(byte)eFriendType.Friend];
							mFriendPointFrame[i].SetActive(true);
						}
						else
						{
							mFriendPointLabel[i].text = string.Empty;
							mFriendPointFrame[i].SetActive(false);
						}
						break;	
					}
				}
				
			}
			else
			{
				mFriendKindLabel[i].text = GLoadFileMgr.pStringsFile.GetTextByID(89);
				mFriendKindLabel[i].color = GNewMainUI.mFriendColor[(byte)eFriendType.FriendlyPeople];
				mFriendPointLabel[i].text = "5" + GLoadFileMgr.pStringsFile.GetTextByID(133);
				mFriendPointLabel[i].color = GNewMainUI.mFriendColor[(byte)eFriendType.FriendlyPeople];
				mFriendPointFrame[i].SetActive(true);
				mSurplusTimeLabel[i].text = string.Empty; 
			}

			aData = mHelpFriendData[i].FriendData;
			GameObject PetObj = mFriendBtnObj[i].FindChild("PetBtn").gameObject;
			PetAttr mPetAttr = PetObj.GetComponent<PetAttr>();
			// Reset to a question mark first, so a slot whose entry has no pet does not show the
			// previous pet.
			mPetAttr.ClearIconPic();
			mPetAttr.SetQuestionMark();//怪獸恢複問號
			if(aData.Data.ItemID > 0)
			{
				mPetAttr.SetNpcAttr(PetObj.transform.localPosition.x,PetObj.transform.localPosition.y,aData.Data.ItemID,(byte)aData.Data.ItemLV,aData.Data.HP_PlusValue,aData.Data.ATK_PlusValue,aData.Data.REV_PlusValue, null);
				mPetAttr.SetPlusAttr(aData.Data.HP_AttrPlusValue,aData.Data.ATK_AttrPlusValue,aData.Data.REV_AttrPlusValue);
				Vector3 aPos = PetObj.transform.localPosition;
				aPos.z = -12f;
				PetObj.LocalPostion(aPos);
				switch(mOrderKind)
				{
					case OrderKind.Property:
						mPetAttr.SetShowKind(ePetShowKind.None);
						break;
					case OrderKind.ATK:
						mPetAttr.SetShowKind(ePetShowKind.Atk);
						break;
					case OrderKind.HP:
						mPetAttr.SetShowKind(ePetShowKind.HP);
						break;
					case OrderKind.REC:
						mPetAttr.SetShowKind(ePetShowKind.Rec);
						break;
				}
			}
			
			UILabel aNameLable = mFriendBtnObj[i].FindChild("Button_01/word_Lv_nb").GetComponent<UILabel>();
			aNameLable.text = string.Empty + aData.FriendLv;
			aNameLable.pivot = UIWidget.Pivot.Left;
			aNameLable.LocalPostion(new Vector3(-76.68442f,-33.39467f,-15f));
			mFriendTitle[i] = mFriendBtnObj[i].FindChild("Button_01/word_ID").GetComponent<UILabel>();
			mFriendTitle[i].text = aData.Name;
			mFriendTitle[i].pivot = UIWidget.Pivot.Left;
			mFriendTitle[i].LocalPostion(new Vector3(-179.2366f,-6.921526f,-5f));
			
			mFriendTitle[i].font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		}
	}
	
	public static void SetHideForRaids()
	{
		mUI.SetActive(false);
	}
	
	public static void OpenPvP(object iObject)
	{
		GNewMainUI.OpenPvPStage();
	}
	
	/// <summary>
	/// Updates the raid count on its button and the countdown to the next raid recovery. The
	/// countdown hides when raids are at the level maximum or no update time is recorded.
	/// </summary>
	public static void UpdateTime()
	{
		if(!mIsInitOver)return;

		((UILabel) mOrganizeObj.FindChild("OtherPanel/Button_Raids/word_Start").GetComponent<UILabel>()).text = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(361), GGameEngine.GameMgr.mBaseType.FastClearTimes);
		rPersonalType aPersonalData = GLoadFileMgr.pPersonalFile.GetRecordByID(GGameEngine.GameMgr.mBaseType.LV);
		if(aPersonalData != null && GGameEngine.GameMgr.mBaseType.FastClearTimes >= aPersonalData.FastClearTimes)
		{
			if(mFCTime != null)
			{
				mFCTime.gameObject.SetActive(false);
			}
			return;
		}

		if(GGameEngine.GameMgr.mBaseType.FCT_UpdateTime > 0)
		{
			if(mFCTime != null)
			{
				mFCTime.gameObject.SetActive(true);
			}
			DateTime aTime = GConverDateTime.ConverDateTime(GGameEngine.GameMgr.mBaseType.FCT_UpdateTime);
			Debug.Log("掃蕩回復時間" + aTime);
			// The next recovery, in days, is FCT_UpdateTime + 30 * 60 / 86400. Example: update
			// time 0.5 and now 0.51 give 0.0108333 days, which is 936 s; adding 1 gives 937, shown
			// as 15:37.
			double aTemp = (GGameEngine.GameMgr.mBaseType.FCT_UpdateTime + mRecoverRaidsTime * 60 / 86400f) - (GGameEngine.GameMgr.pServerTime) ;
			aTemp = aTemp * 86400;
			mReciprocalTime = (int)(aTemp + 1);
			byte aMinute = (byte)(mReciprocalTime / 60);
			byte aSecond = (byte)(mReciprocalTime % 60);
			// At 30 minutes or more, the seconds are dropped: 1801 s becomes 1800 and shows 30:00.
			if(aMinute >= (int)mRecoverRaidsTime && aSecond > 0)
			{
				mReciprocalTime -= aSecond;
				aSecond = 0;
				
			}
			
			if(mFCTime != null)
			{
				if(aMinute < mRecoverRaidsTime)
				{
					// Seconds below 10 get a leading zero, as in 15:07.
					if(aSecond < 10)
						mFCTime.text = aMinute + ":0" + aSecond;                                                                         
					else
						mFCTime.text = aMinute + ":" + aSecond;
				}
				else
				{
					if(aSecond < 10)
						mFCTime.text = aMinute + ":0" + aSecond;
					else
						mFCTime.text = aMinute + ":" + aSecond;
				}	
			}
		}
		else
		{
				if(mFCTime != null)
				{
					mFCTime.gameObject.SetActive(false);
				}	
		}
	}
	
	/// <summary>
	/// Does nothing until Init is done and while a move runs. Stages 3 and above, other than 5, run
	/// OnDragFinished and move the friend thumb. Stages below 3 clamp the fight list's scroll, move
	/// its thumb and hide rows outside the clip window.
	/// </summary>
	public static void Update()
	{
		if(!mIsInitOver || !mIsMoveOver)
		{
			return;
		}
		int aCount = 0;
		if(mStage >= 3 && mStage != 5)
		{
			if(mHelpClipPanel == null)
			{
				return;
			}
			if(!mHelpClipPanel.gameObject.activeSelf)
			{
				return;
			}
			OnDragFinished();
			aCount = mFriendBtnNum;
			if(mHelpScrollPic != null)
			{
				// The thumb moves one entry height per 125 of scroll: a per-entry height of 80 and
				// a y of 250 move it 160 down.
				mHelpScrollPic.transform.localPosition = new Vector3(310f,mScrollPosY - mHelpClipPanel.transform.localPosition.y / -mFriendSpacingY * mScaleY,0);
			}
		}
		else
		{
			if(mFightClipPanel == null)
			{
				return;
			}
			if(!mFightClipPanel.gameObject.activeSelf)
			{
				return;
			}
			aCount = mFightBtnNum;
			// Clamped at the top: a negative y restores the starting position and clip window.
			if(mFightClipPanel.transform.localPosition.y < 0)
			{
				mFightClipPanel.transform.localPosition = new Vector3(0,0,35);
				mFightClipPanel.clipRange = new
					Vector4(0f,-55f,640f,548f);
			}
			// Clamped at the bottom: 8 buttons with five visible allow an offset of up to 300. The
			// clip centre shifts by the same amount, so the visible window stays fixed on screen.
			if(mFightClipPanel.transform.localPosition.y > (aCount - PageCount) * 100)
			{
				mFightClipPanel.transform.localPosition = new Vector3(0,(aCount - PageCount) * 100,35);
				mFightClipPanel.clipRange = new Vector4(0f,-55f - (aCount - PageCount) * 100,640f,548f);
			}
			if(mScrollPic != null)
			{
				// The thumb moves by the scroll / 100 rows, times the per-row height.
				mScrollPic.transform.localPosition = new Vector3(309,mScrollPosY - mFightClipPanel.transform.localPosition.y / 100 * mScaleY,0);
			}
			for(int i = 0;i < mFightBtnNum;i++)
			{
				// Row i is hidden once it has scrolled above the top (y - 113 at or past (i + 1) *
				// 100) or when it lies below the bottom edge. Example at y 300: row 0 hides (187
				// >= 100) while row 1 stays (187 < 200). Rows lie at -25 - 100 i, so rows 9 and
				// later are below 848.
				if(mFightClipPanel.transform.localPosition.y - 113 >= (i + 1) * 100 || 
					mFightClipPanel.transform.localPosition.y + mFightClipPanel.clipRange.w <= Math.Abs(mFightBtnObj[i].transform.localPosition.y))
				{
					if(mFightBtnObj[i].activeSelf)
					{
						mFightBtnObj[i].SetActive(false);
						continue;
					}
				}
				
				if(mFightClipPanel.transform.localPosition.y - 113 < (i + 1) * 100)
				{
					if(mFightClipPanel.transform.localPosition.y + mFightClipPanel.clipRange.w > Math.Abs(mFightBtnObj[i].transform.localPosition.y))
					{
						if(!mFightBtnObj[i].activeSelf)
						{
							// A zero-length tween snaps the row to x 0 as it becomes visible.
							TweenPosition.Begin(mFightBtnObj[i],0,new Vector3(0,-25f + i * (-100f),0));
							mFightBtnObj[i].SetActive(true);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Shows the menu and advances the fight kind by one step through ChangeFightKind; the payload
	/// 1 is not read.
	/// </summary>
	public static void FinishAndToStoryWar(object iObject)
	{
		GGUIController.ShowMenu("FightStageUI");
		ChangeFightKind(1);
	}
	
	/// <summary>
	/// Destroys the menu and every cached object and resets the counters, so Init can build
	/// everything again. mFightKind, mEnterFightKind, mOrderKind and mStrangeData keep their
	/// values.
	/// </summary>
	public static void Free()
	{
		mStage = 0;
		mMainStageIdx = 0;		
		mFightIdx = 0;
		PageCount = 0;
		mSelectFriendIdx = 0;
		// Unity's Destroy takes effect at the end of the frame, so the child references used below
		// are still valid during this call.
		UnityEngine.Object.Destroy(mUI);
		mUI = null;
		mFightBtnNum = 0;
		mFriendBtnNum = 0;
		mIsMoveOver = true;
		mIsInitOver = false;
		mStrangeidx = 1;
		
		if(mMainStageID != null)
		{
			for(int i = 0;i< mMainStageID.Length;i++)
			{
				mMainStageID[i] = 0;
			}
			mMainStageID = null;
		}
		
		/*************************MainFightPage*********************************/
		UnityEngine.Object.Destroy(mMainPanelObj);
		mMainPanelObj = null;
		UnityEngine.Object.Destroy(mFightClipPanel.gameObject);
		mFightClipPanel = null;
		UnityEngine.Object.Destroy(mFightDragPanel);
		mFightDragPanel = null;
		
		if(mFightBtnObj != null)
		{
			for(int i = 0;i < mFightBtnObj.Length;i++)
			{
				UnityEngine.Object.Destroy(mFightBtnObj[i]);
				mFightBtnObj[i] = null;
			}
			mFightBtnObj = null;
		}
		
		if(mFightNewPic != null)
		{
			for(int i = 0;i < mFightNewPic.Length;i++)
			{
				UnityEngine.Object.Destroy(mFightNewPic[i]);
				mFightNewPic[i] = null;
			}
			mFightNewPic = null;
		}
		
		if(mFightNewPicObj != null)
		{
			for(int i = 0;i < mFightNewPicObj.Length;i++)
			{
				UnityEngine.Object.Destroy(mFightNewPicObj[i]);
				mFightNewPicObj[i] = null;
			}
			mFightNewPicObj = null;
		}
		
		UnityEngine.Object.Destroy(mTitleObj);
		mTitleObj = null;
		
		if(mFightSStamina != null)
		{
			for(int i = 0;i < mFightSStamina.Length;i++)
			{
				mFightSStamina[i] = 0;
			}
			mFightSStamina = null;
		}
		
		UnityEngine.Object.Destroy(mCutoverBtnObj);
		mCutoverBtnObj = null;
		UnityEngine.Object.Destroy(mTitleBackBtnObj);
		mTitleBackBtnObj = null;
		UnityEngine.Object.Destroy(mTitle.gameObject);
		mTitle = null;
		UnityEngine.Object.Destroy(mScrollPic);
		mScrollPic = null;
		UnityEngine.Object.Destroy(mScrollBg);
		mScrollBg = null;
		
		/********EditTeam**********/
		UnityEngine.Object.Destroy(mOrganizeObj);
		mOrganizeObj = null;
		UnityEngine.Object.Destroy(mOrganizePanelObj);
		mOrganizePanelObj = null;
		UnityEngine.Object.Destroy(mOrganizeTitleObj);
		mOrganizeTitleObj = null;
		UnityEngine.Object.Destroy(mOrg_MainStageLabel.gameObject);
		mOrg_MainStageLabel = null;
		
		if(mOrg_SKName_Label != null)
		{
			for(int i = 0;i < mOrg_SKName_Label.Length;i++)
			{
				UnityEngine.Object.Destroy(mOrg_SKName_Label[i].gameObject);
				mOrg_SKName_Label[i] = null;
			}
			mOrg_SKName_Label = null;
		}
		
		if(mOrg_SKExp_Label != null)
		{
			for(int i = 0;i < mOrg_SKExp_Label.Length;i++)
			{
				UnityEngine.Object.Destroy(mOrg_SKExp_Label[i].gameObject);
				mOrg_SKExp_Label[i] = null;
			}
			mOrg_SKExp_Label = null;
		}
		
		if(mOrg_FriendSKName_Label != null)
		{
			for(int i = 0;i < mOrg_FriendSKName_Label.Length;i++)
			{
				UnityEngine.Object.Destroy(mOrg_FriendSKName_Label[i].gameObject);
				mOrg_FriendSKName_Label[i] = null;
			}
			mOrg_FriendSKName_Label = null;
		}
		
		if(mOrg_FriendSKExp_Label != null)
		{
			for(int i = 0;i < mOrg_FriendSKExp_Label.Length;i++)
			{
				UnityEngine.Object.Destroy(mOrg_FriendSKExp_Label[i].gameObject);
				mOrg_FriendSKExp_Label[i] = null;
			}
			mOrg_FriendSKExp_Label = null;
		}
		
		UnityEngine.Object.Destroy(mBossFrameObj);
		mBossFrameObj = null;
		UnityEngine.Object.Destroy(mBossNameLabel);
		mBossNameLabel = null;
		
		/**************FriendPage***************/
		UnityEngine.Object.Destroy(mFriendHelpObj);
		mFriendHelpObj = null;
		UnityEngine.Object.Destroy(mFriendTitleObj);
		mFriendTitleObj = null;
		UnityEngine.Object.Destroy(mHelpClipPanel.gameObject);
		mHelpClipPanel = null;
		UnityEngine.Object.Destroy(mHelpDragPanel);
		mHelpDragPanel = null;
		UnityEngine.Object.Destroy(mRuleBtnObj);
		mRuleBtnObj = null;
		
		if(mFriendBtnObj != null)
		{
			for(int i = 0;i < mFriendBtnObj.Length;i++)
			{
				if(mFriendBtnObj[i] != null)
				{
					UnityEngine.Object.Destroy(mFriendBtnObj[i]);
					mFriendBtnObj[i] = null;
				}
			}
			mFriendBtnObj = null;
		}
		
		if(mFriendBaseActor != null)
		{
			for(int i = 0;i < mFriendBaseActor.Length;i++)
			{
				if(mFriendBaseActor[i] != null)
				{
					UnityEngine.Object.Destroy(mFriendBaseActor[i].m_GameObject);
					mFriendBaseActor[i] = null;
				}
			}
			mFriendBaseActor = null;
		}
		
		if(mFriendIconObj != null)
		{
			for(int i = 0;i < mFriendIconObj.Length;i++)
			{
				if(mFriendIconObj[i] != null)
				{
					UnityEngine.Object.Destroy(mFriendIconObj[i].m_GameObject);
					mFriendIconObj[i] = null;
				}
			}
			mFriendIconObj = null;
		}
		
		if(mFriendKindLabel != null)
		{
			for(int i = 0;i < mFriendKindLabel.Length;i++)
			{
				if(mFriendKindLabel[i] != null)
				{
					UnityEngine.Object.Destroy(mFriendKindLabel[i]);
					mFriendKindLabel[i] = null;
				}
			}
			mFriendKindLabel = null;
		}
		
		if(mFriendPointLabel != null)
		{
			for(int i = 0;i < mFriendPointLabel.Length;i++)
			{
				if(mFriendPointLabel[i] != null)
				{
					UnityEngine.Object.Destroy(mFriendPointLabel[i]);
					mFriendPointLabel[i] = null;
				}
			}
			mFriendPointLabel = null;
		}
		
		if(mSurplusTimeLabel != null)
		{
			for(int i = 0;i < mSurplusTimeLabel.Length;i++)
			{
				if(mSurplusTimeLabel[i] != null)
				{
					UnityEngine.Object.Destroy(mSurplusTimeLabel[i]);
					mSurplusTimeLabel[i] = null;
				}
			}
			mSurplusTimeLabel = null;
		}
		
		if(mFriendPointFrame != null)
		{
			for(int i = 0;i < mFriendPointFrame.Length;i++)
			{
				if(mFriendPointFrame[i] != null)
				{
					UnityEngine.Object.Destroy(mFriendPointFrame[i]);
					mFriendPointFrame[i] = null;
				}
			}
			mFriendPointFrame = null;
		}
		
		if(mFriendIcon != null)
		{
			for(int i = 0;i < mFriendIcon.Length;i++)
			{
				if(mFriendIcon[i] != null)
				{
					UnityEngine.Object.Destroy(mFriendIcon[i]);
					mFriendIcon[i] = null;
				}
			}
			mFriendIcon = null;
		}
		
		if(mPageFriendPanel != null)
		{
			for(int i = 0;i < mPageFriendPanel.Length;i++)
			{
				if(mPageFriendPanel[i] != null)
				{
					UnityEngine.Object.Destroy(mPageFriendPanel[i]);
					mPageFriendPanel[i] = null;
				}
			}
			mPageFriendPanel = null;
		}
		
		mNowPanelPos = 0;
		mNowPanelIdx = 0;
		mNowPage = 0;
		mOldPage = 0;
		mIsCreateFriendObj = false;
		
		/*******NeedResetPage***********/
		UnityEngine.Object.Destroy(mHelpScrollPic);
		mHelpScrollPic = null;
		UnityEngine.Object.Destroy(mHelpScrollBg);
		mHelpScrollBg = null;
		
		if(mOrganizeTeamObj != null)
		{
			for(int i = 0;i < mOrganizeTeamObj.Length;i++)
			{
				UnityEngine.Object.Destroy(mOrganizeTeamObj[i]);
				mOrganizeTeamObj[i] = null;
			}
			mOrganizeTeamObj = null;
		}
		
		if(mOrganizeIconObj != null)
		{
			for(int i = 0;i < mOrganizeIconObj.Length;i++)
			{
				UnityEngine.Object.Destroy(mOrganizeIconObj[i]);
				mOrganizeIconObj[i] = null;
			}
			mOrganizeIconObj = null;
		}
		
		if(mFightTitle != null)
		{
			for(int i = 0;i < mFightTitle.Length;i++)
			{
				UnityEngine.Object.Destroy(mFightTitle[i].gameObject);
				mFightTitle[i] = null;
			}
			mFightTitle = null;
		}
		
		if(mFriendTitle != null)
		{
			for(int i = 0;i < mFriendTitle.Length;i++)
			{
				if(mFriendTitle[i] != null)
				{
					UnityEngine.Object.Destroy(mFriendTitle[i].gameObject);
					mFriendTitle[i] = null;
				}
			}
			mFriendTitle = null;
		}
		
		if(mEffectTitle != null)
		{
			for(int i = 0;i < mEffectTitle.Length;i++)
			{
				UnityEngine.Object.Destroy(mEffectTitle[i].gameObject);
				mEffectTitle[i] = null;
			}
			mEffectTitle = null;
		}
		
		if(mEffectTitle2 != null)
		{
			for(int i = 0;i < mEffectTitle2.Length;i++)
			{
				UnityEngine.Object.Destroy(mEffectTitle2[i].gameObject);
				mEffectTitle2[i] = null;
			}
			mEffectTitle2 = null;
		}
		
		mScrollPosY = 0f;
		mScaleY = 0f;
		UnityEngine.Object.Destroy(mUIActor.m_GameObject);
		mUIActor = null; 
		
		UnityEngine.Object.Destroy(mBtnStart);
		mBtnStart = null;
		
		UnityEngine.Object.Destroy(mBtnStart2);
		mBtnStart2 = null;
		
		UnityEngine.Object.Destroy(mBtnRaids);
		mBtnRaids = null;
	}
}
