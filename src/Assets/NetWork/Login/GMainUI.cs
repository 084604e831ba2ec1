/*
 * Runs the main menu shell as a static class. It loads the main UI prefabs, wires the six function
 * buttons and the shared Confirm and Information panels, and swaps function panels that live in
 * other menus. A Finish_OpenMenu variant sets mFuncKind and starts Init, which loads across
 * frames, preloads the Fight and Hero menus, raises mIsInitOver for the Update* refreshes and
 * opens the starting screen. Panel switches go through UIMove or UIIsOpenAndRunEvent, and
 * shared-panel clicks are forwarded according to mFuncKind. The static Update ticks the active
 * panel, the countdowns, a light and two scrolling lines; Free destroys everything and resets the
 * flags.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Prime31;

public static class GNewMainUI
{
	/// <summary>
	/// Highlight frames, one per function button, built in Init in the same order as mObjName.
	/// SetFucBtnLight indexes this array with the FuncKind value minus one, so Fight lights entry 0
	/// and Other lights entry 5.
	/// </summary>
	private static UnityEngine.GameObject[]  mLightFrameObj = null;
	/// <summary>
	/// Background sprites of the six function buttons. They are filled alongside mLightFrameObj in
	/// Init and destroyed in Free.
	/// </summary>
	private static UISlicedSprite[]  mFucBtnPicObj = null;	
	/// <summary>
	/// Paths of the six function buttons under the UI actor. Init binds entry i to FunBtnClick with
	/// payload i + 1, so this order must follow FuncKind from Fight to Other.
	/// </summary>
	public static string[][]  mObjName = new string[][]{
		new string[]{
			"MainUI_Btn/But_fight",
			"MainUI_Btn/But_hero",
			"MainUI_Btn/But_store",
			"MainUI_Btn/But_lottery",
			"MainUI_Btn/But_friend",
			"MainUI_Btn/But_other",
		},
	};		
	public static int[][] mBtnTitle = new int[][]{
		new int[]{  81, 140, 141 },
		new int[]{  119, 120, 143, 144, 145, 119, 359 },
		new int[]{  146, 147, 66, 67, 68 },
		new int[]{  148, 149, 150, 151 },		
		new int[]{  152, 153, 154, 155, 156 },
		new int[]{  157, 244, 245, 158, 256, 261, 292, 310, 257, 342, 344, 347, 388 },
	};	
	public static int[]    mBtnTitleNum = new int[]{6, 4, 3, 4, 12};
	/// <summary>
	/// 0:None, 1:Fight, 2:Hero, 3:Store, 4:Lottery, 5:Friend, 6:Other
	/// </summary>
	public enum FuncKind : int
	{
		/// <summary>
		/// Values 1 to 6 match the six main buttons, and the mLightFrameObj slot is the value minus
		/// one. The higher values have no button of their own, and UIMoveIn lights the Fight slot
		/// for PvP instead.
		/// </summary>
		none = 0,
		Fight = 1,
		Hero = 2,
		Store = 3,
		Lottery = 4,
		Friend = 5,
		Other = 6,
		/// <summary>
		/// SubTotal and Post are start modes read at the end of Init. AddFriend is set while the
		/// friend point menu opens.
		/// </summary>
		SubTotal = 7,
		AddFriend = 8,
		Post = 9,
		PvP = 10,
	}
    
	public enum MsgKind : int
	{
		/// <summary>
		/// States of the second scrolling line, driven from Update. WaitTime counts down mWaitTime,
		/// RunToLeft slides the message in, RunStop holds it for mRunMsgTime and RunOut slides it
		/// off. End lets the next queued message start at once, without the wait that follows none.
		/// </summary>
		none = 0,		
		WaitTime = 1,
		RunToLeft = 2,
		RunStop = 3,
		RunOut = 4,
		End = 5,
	}
	
	public static UnityEngine.Color[] mFriendColor = new UnityEngine.Color[]{new UnityEngine.Color(0.9529412f,0.6470588f,0.254902f,1f), new UnityEngine.Color(0.6470588f,1f,0.454902f,1f), new UnityEngine.Color(0f,0f,0f,1f),};
	/// <summary>
	/// These three fields hold the data kept by BuyProductSuccess. The signature and JSON go into
	/// the verification request, and mGoogleProductID is consumed by GoogleBuySuccess once that
	/// request succeeds.
	/// </summary>
	public static string mGoogleProductID;
	/// <summary>
	/// Holds one slot per entry of DefineProgram.mProductIdentifiers, so its length follows that
	/// list.
	/// </summary>
	public static GoogleSkuInfo[] mProductData = new GoogleSkuInfo[DefineProgram.mProductIdentifiers.Length];
	public static string mGoogleOriginalJson = string.Empty;
	public static string mGoogleSignature = string.Empty;

	/// <summary>
	/// The active function panel, which every click forwarder switches on. It starts as Post, and
	/// each Finish_OpenMenu variant overwrites it before Init so that the end of Init knows which
	/// screen to open.
	/// </summary>
	private static GNewMainUI.FuncKind mFuncKind = GNewMainUI.FuncKind.Post;
	/// <summary>
	/// Root of the NewMainUI menu. The Information and Confirm panels are parented under it, and
	/// the share view hides and restores its MainUI_Top, MainUI_Btn and MainUi_sWord groups.
	/// </summary>
	private static UnityEngine.GameObject mUI = null;
    
	/// <summary>
	/// Tween length used when SetConfirmTitleAct slides the Confirm info panel.
	/// </summary>
	public const  float   mMoveTime                   = 0.2f;
	/// <summary>
	/// Pause used between the steps of a panel switch, and the polling interval of
	/// CheckUIInitStatus.
	/// </summary>
	public const  float   mUIMoveTime                 = 0.3f;
		
	/// <summary>
	/// False while UIMove runs. UIMove ignores new requests and Update skips all its work until
	/// this is true again.
	/// </summary>
	private static bool mIsMoveOver = true;
	/// <summary>
	/// Set by Init just before its first round of Update* calls. Those refresh methods and Update
	/// return early while it is false, and Free clears it.
	/// </summary>
	public  static bool mIsInitOver = false;
	private static bool mIsFirstOpen = true;
	/// <summary>
	/// Set at the very end of Init. Until then Update skips the tutorial tick and both scrolling
	/// lines.
	/// </summary>
	private static bool mIsOpenOver = false;
	/// <summary>
	/// Raised by ExpansionBag and consumed by GoToFightStage, which does nothing unless this flag
	/// is set.
	/// </summary>
	private static bool mIsBuyBag = false;
	private static TActor mUIActor = null;
	public  static UnityEngine.GameObject mObj = null;
	public  static UnityEngine.GameObject mFriendObj = null;
	public  static UnityEngine.GameObject mFontObj = null;
	public  static UnityEngine.GameObject mRewardObj = null;
	public  static UnityEngine.GameObject mAddFriendObj = null;
	public  static UnityEngine.GameObject mLetterObj = null;
	public  static UnityEngine.GameObject mFriendList = null;
	public  static UnityEngine.GameObject mPvPListObj = null;
	public  static UIAtlas  mFriendUIHeadPic = null;
	private static UILabel mHeroNewNumLabel = null;
	private static UnityEngine.GameObject mHeroNewSprite = null;
	private static UILabel mLotteryNumLabel = null;
	private static UnityEngine.GameObject mLotteryNumSprite = null;
	private static UILabel mFriendNewNumLabel = null;
	private static UnityEngine.GameObject mFriendNewSprite = null;
	/// <summary>
	/// Number of help-friend slots currently available. UpdateFriendDataNum writes it together with
	/// GGameEngine.GameMgr.mHelpFriendDataIdx.
	/// </summary>
	public  static byte mFriendDataNum = 0;
	public  static byte mStrangeFriendDataNum = 0;
	/// <summary>
	/// Running count shown on the friend button badge. UpdataNewLetterNum and
	/// UpdateFriendLetterNewNum add to it, and GetNewMsgNum reads it.
	/// </summary>
	private static int mNewFriendAndLetterNum = 0;
	/// <summary>
	/// Written by LoadPetManualIcon with the page number of the last PetManualAtlas it built.
	/// </summary>
	public  static byte mNowPetManualAtlasNo  = 1;//目前圖鑑圖集編號
	/// <summary>
	/// Total quantity of item 20004 in the extra item bag. UpdateItemNum sums it, and
	/// UpdatemStamina shows it in brackets after the stamina value.
	/// </summary>
	public  static byte mStaminaItemNum = 0;
	/// <summary>
	/// Index of the next entry of GGameEngine.GameMgr.mPostString that PostMsgClick will show. This
	/// class only ever increases it.
	/// </summary>
	public  static ushort mPostStringIdx=0;
	public  static UnityEngine.GameObject mPetBtnObj = null;
	
	//經驗值文字等
	private static UILabel mExpLabel = null;
	private static UnityEngine.GameObject mExpFrame = null;
	private static UISlicedSprite mExpSprite = null;
	/// <summary>
	/// Seconds left on the stamina countdown. UpdateTime sets it from server time, and Update
	/// lowers it by one for each second gathered in mCumulationTime.
	/// </summary>
	private static int mReciprocalTime = 0;
	private static float mCumulationTime = 0f;
    private static UILabel mTimeLabel = null;
	private static UILabel mStaminaLabel = null;
	private static UISlider mExpSlider = null;
	private static UISlider mStaSlider = null;
	private static UILabel mLevelLabel = null;
	private static UILabel mMoneyLabel = null;
	private static UILabel mNameLabel = null;
	private static UILabel mDiamondLabel = null;
	private static UnityEngine.GameObject mMainPanelObj = null;
	
	//星石光
	private static UnityEngine.GameObject mStoneLightObj = null;
	//0:沒光, 1:有光
	private static byte mStoneLightKind = 0;
	
	/// <summary>
	/// Seconds until the light toggles. Update alternates between 20 seconds hidden and 1.5 seconds
	/// shown, and mStoneLightKind tracks which of the two phases is running.
	/// </summary>
	private static float mStoneLightTime = 20f;
	
	// 跑馬燈文字
	private static UnityEngine.GameObject mRunWord = null;
	private static UILabel mRunWordLabel = null;
	/// <summary>
	/// Index of the next mRunwordString entry for the rotating first line. It wraps to 0 once it
	/// reaches the list length.
	/// </summary>
	private static int RunWordNum = 0;
	private static UnityEngine.GameObject mRunMsg = null;
	private static UILabel mRunMsgLabel = null;
	/// <summary>
	/// Hold time left in the RunStop state, set to 1.5 seconds when the message reaches its stop
	/// point.
	/// </summary>
	private static float mRunMsgTime = 0f;
	
	/// <summary>
	/// Notifies.
	/// </summary>
	private static GNewMainUI.MsgKind mMsgKind = GNewMainUI.MsgKind.none;
	/// <summary>
	/// Queue of messages for the second scrolling line. AddMag fills it up to 200 entries, and
	/// Update drains it one message at a time from the front.
	/// </summary>
	private static List<string> aMsgList = new List<string>();
	/// <summary>
	/// Countdown before the first message leaves WaitTime. RunOut resets it to 10 seconds on each
	/// frame.
	/// </summary>
	private static float mWaitTime = 10f; 
	
	/// <summary>
	/// Informations.
	/// </summary>
	//介面物件
	private static UnityEngine.GameObject mInformationUI = null;
	private static UnityEngine.GameObject mInfoIconObj = null;
	private static PetAttr mInfoIconAttrObj = null;
	
	private static UnityEngine.GameObject[]  mInfoStarObj = null;
	private static UILabel mInfoLV_Label = null;
	private static UILabel mInfoMaxLV_Label = null;
	private static UILabel mInfoNextExp_Label = null;
	private static UILabel mInfoAtk_Label = null;
	private static UILabel mInfoHp_Label = null;
	private static UILabel mInfoREV_Label = null;
	private static UILabel mInfoAtkPlus_Label = null;
	private static UILabel mInfoHPPlus_Label = null;
	private static UILabel mInfoREVPlus_Label = null;
	private static UILabel mInfoName_Label = null;
	private static UILabel mInfoNo_Label = null;
	private static UILabel mInfoCost_Label = null;
	private static UILabel mInfoSkCD_Label = null;
	private static UILabel mInfoSkLv_Label = null;
	private static UILabel mInfoLSkName_Label = null;
	private static UILabel mInfoLSkExplain_Label = null;
	private static UILabel mInfoSkName_Label = null;
	private static UILabel mInfoSkExplain_Label = null;
	private static UILabel mInfoSkCDWord_Label = null;
	private static UILabel mInfoPetType_Label = null;
	
	/// <summary>
	/// Maps a pet's HeroType or SubHeroType to a string-table ID in OpenSelectPetInfo. Indexes must
	/// stay within these 14 entries; entry 0 and the last four hold 0.
	/// </summary>
	public static int[] mHeroTypeName = new int[]{
		0, 173, 
		174, 
		175, 
		176, 
		177, 
		178, 
		179,
		180,
		181, 
		0, 0, 0, 0,
	};
	
	/// <summary>
	/// Keeps the ShowEggPlus loop running. ShowEggPlus sets it true when it starts, and
	/// InfoBackBtnClick clears it, which ends the loop at its next check.
	/// </summary>
	private static bool mShowPlusEffect = true;
	//完整屬性
	private static UILabel mInfoTotalHP_Lebel = null;
	private static UILabel mInfoTotalAtk_Label = null;
	private static UILabel mInfoTotalRev_Label = null;
	//特效
	private static UnityEngine.GameObject mInfoEffect = null;
	//屬性加乘
	private static UILabel mInfoHP_AttrPlus_Label = null;
	private static UILabel mInfoATK_AttrPlus_Label = null;
	private static UILabel mInfoREV_AttrPlus_Label = null;
	//截圖
	private static UnityEngine.GameObject mInfoShareObj = null;
	private static UnityEngine.GameObject mInfoShareLabel = null;
	/// <summary>
	/// Item shown last by OpenSelectPetInfo. ShowEggPlus reads its plus values to decide which
	/// labels fade.
	/// </summary>
	private static rItemType mItemType;
	private static UILabel mInfoShareWord = null;
	/// <summary>
	/// Screen capture made by TakeScreen. It is shown in the share view's Hero_Pic and destroyed by
	/// ScreenshotEncode.
	/// </summary>
	private static UnityEngine.Texture2D mInfoTexture = null;
	/// <summary>
	/// PNG bytes of the last image post. They are kept so GetPostSuccess can post again after
	/// publish permission is granted.
	/// </summary>
	private static byte[] mPostImageBytes = null;
	
	
	
	/// <summary>
	/// Confirms.
	/// </summary>
	//介面物件
	private static UnityEngine.GameObject mConfirmObj = null;
	private static UnityEngine.GameObject mConfirmIconObj = null;
	private static PetAttr mConfirmPetAttr = null;
	private static UnityEngine.GameObject mConfirmInfoPanel = null;
	private static UnityEngine.GameObject mConfirmTitleObj = null;
	private static UILabel mConfirmTitleLabel = null;
	private static UILabel mConfirmLv_Label = null;
	private static UILabel mConfirmSK_Label = null;
	private static UILabel mConfirmHeroName_Label = null;
	private static UILabel mConfirmBtnTitle_Label = null;
	private static UnityEngine.GameObject mSkillPicObj = null;
	private static UnityEngine.GameObject mLSkillPicObj = null;
	private static UnityEngine.GameObject mBothSkillPicObj = null;
	
	/// <summary>
	/// ShowPics.
	/// </summary>
	//介面物件
	public static  string mShowPicName = string.Empty;
	/// <summary>
	/// Name of the atlas that LoadShowPic adds story pictures to.
	/// </summary>
	public const  string mShowPicKindName = "ShowPicGroup";
	
	//屬性加乘
	private static UILabel mHPPlus  = null;
	private static UILabel mAtkPlus = null;
	private static UILabel mRecPlus = null;
	
	/// <summary>
	/// 是否是PvP戰鬥.
	/// </summary>
	public static bool mIsPvPFight = false;
	
	public  static string mServerTimeString="";
	/// <summary>
	/// Prefix of the atlases built by LoadPetManualIcon, which appends a page number. It is also
	/// the atlas name that LoadFriendIcon checks and fills without a number.
	/// </summary>
	public const string mPetManualKindName = "PetManualAtlas";
	
	public const byte mPageShowCount  = 5;
	/// <summary>
	/// Vertical position passed to the message box that ExpansionBag opens.
	/// </summary>
	public const float SpacingPosY     = -100f;
	public const float mScrollBarPosX =  309 ;
	public const float mScrollBarScaleX =   12 ;
	public const float mDragDefaultPosX =  -25 ;
	/// <summary>
	/// AddMag
	/// </summary>
	public static void AddMag(string[] iMsg)
	{
		// Appends messages in order until the queue holds 200. The rest of iMsg is dropped, and
		// Update later takes messages from the front.
		for( int i = 0 ; i < iMsg.Length ; ++i )
		{
			if( aMsgList.Count >= 200 )
			{
				break ;
			}
			aMsgList.Add( iMsg[i] ) ;
		}
	}

	/// <summary>
	/// Finish_OpenMenu
	/// </summary>
	public static void Finish_OpenMenu(TActor iUIActor)
	{
		// none makes Init end by closing the login message box and opening the Fight panel.
		mFuncKind = FuncKind.none;
		// Multi-touch is turned off before the menu is built; the Clear and Post variants do the
		// same.
		UnityEngine.Input.multiTouchEnabled = false;																				
		GGameEngine.Mono.StartCoroutine(Init(iUIActor));
	}

	#region Main
	/// <summary>
	/// GNewMainUI_CheckStage
	/// </summary>
	public static void GNewMainUI_CheckStage()
	{
		// With no lottery reward waiting, the Fight panel opens. Otherwise the Lottery panel opens
		// and runs event 1, which opens its reward screen.
		if( GLotteryUI.GetCanTakeRewardNum() <= 0 )
		{
			GNewMainUI_Start();
		}
		else
		{
			GNewMainUI_ToReward();
		}
	}
	
	/// <summary>
	/// GNewMainUI_Start
	/// </summary>
	public static void GNewMainUI_Start()
	{
		// mFuncKind is already Fight when FunBtnClick runs, so UIMove sees no change of kind and
		// skips SetPanelActive. UIMoveOut also reports Fight to Fight.
		mFuncKind = GNewMainUI.FuncKind.Fight;
		mMainPanelObj.SetActive( true );
		FunBtnClick( (byte)(int)mFuncKind );
	}
	
	/// <summary>
	/// GNewMainUI_PVP
	/// </summary>
	public static void GNewMainUI_PVP()
	{
		// Follows the same pattern as GNewMainUI_Start with PvP (value 10). Because PvP has no
		// button, UIMoveIn later pulses the Fight slot instead of calling SetFucBtnLight.
		mFuncKind = GNewMainUI.FuncKind.PvP;
		mMainPanelObj.SetActive( true );
		FunBtnClick( (byte)((int)mFuncKind) );
		mIsPvPFight = true;
	}
	
	/// <summary>
	/// GNewMainUI_ToReward
	/// </summary>
	public static void GNewMainUI_ToReward()
	{
		// The button panel is shown, then the Lottery panel opens with event 1 (the reward screen)
		// without going through UIMove.
		mMainPanelObj.SetActive( true );
		GGameEngine.Mono.StartCoroutine(UIIsOpenAndRunEvent( (byte)((int)FuncKind.Lottery) , (byte)1 ));
	}
	
	/// <summary>
	/// MainPanelActive
	/// </summary>
	public static void MainPanelActive(bool iBool)
	{
		mMainPanelObj.SetActive( iBool );
	}

	public static void Finish_OpenMenu_Clear(TActor iUIActor)
	{
		// SubTotal matches neither of the two ending branches of Init, so Init loads everything
		// but opens no panel and leaves the button panel hidden.
		mFuncKind = FuncKind.SubTotal;
		UnityEngine.Input.multiTouchEnabled = false;
		
		GGameEngine.Mono.StartCoroutine(Init(iUIActor));
				
	}

	public static void Finish_OpenMenu_Post(TActor iUIActor)
	{
		// Post makes Init end by closing the login message box and calling PostMsgClick with null.
		mFuncKind = FuncKind.Post;
		UnityEngine.Input.multiTouchEnabled = false;
		
		GGameEngine.Mono.StartCoroutine(Init(iUIActor));
	}
	
	/// <summary>
	/// 開啟好友點數介面
	/// </summary>
	public static void OpenFriendPointUI()
	{
		// 判斷是否有出現助戰好友，沒有則直接進入下一階段
		if( GFightStageUI.mStrangeData.FriendManID > 0 )
		{
			// AddFriend is set while the friend point menu opens with its own open and free
			// callbacks. With no helper friend (FriendManID of 0), the Fight panel opens directly.
			mFuncKind = GNewMainUI.FuncKind.AddFriend;
			GGameEngine.Mono.StartCoroutine(GGUIController.OpenMenu(GGameEngine.Mono, "FriendPointUI", new OpenMenuEvent(GFriendPointUI.Finish_OpenMenu), new CloseMenuEvent(GFriendPointUI.Free)));
		}
		else
		{
			GNewMainUI_Start();
		}
	}

	/// <summary>
	/// Init
	/// </summary>
	public static System.Collections.IEnumerator Init(TActor iUIActor)
	{
		// This bare object becomes the experience label under ExpFrame further down.
		UnityEngine.GameObject aLabelObj = new UnityEngine.GameObject();
		GLoadFileMgr.pFightSaveFile.ClearData();
		yield return GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pMusicMgr.PlayMusic("CreateRole", true, 0.8f));	
		
		// Each load is followed by WaitForEndOfFrame, so the loading work is spread over many
		// frames instead of one.
		mFontObj                       = MonoSingleton<RMS>.Inst.ResLoad("word");
		yield return new WaitForEndOfFrame();
		// mUI must be found before the Information and Confirm panels are parented to it later in
		// this method.
		mUI                            = GGUIController.FindMenu("NewMainUI").m_GameObject;
		mObj                           = MonoSingleton<RMS>.Inst.ResLoad("But_event_01");
		yield return new WaitForEndOfFrame();
		mFriendObj                     = MonoSingleton<RMS>.Inst.ResLoad("friends");
		yield return new WaitForEndOfFrame();
		mAddFriendObj                  = MonoSingleton<RMS>.Inst.ResLoad("Addfriend");
		yield return new WaitForEndOfFrame();
		// The two answer labels of the add-friend prefab switch to the system font, as many labels
		// below do.
		mAddFriendObj.transform.FindChild("fh_base/Button_no/word_Refusel").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>() ;
		mAddFriendObj.transform.FindChild("fh_base/Button_ok/word_Yes").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>() ;
		mLetterObj                     = MonoSingleton<RMS>.Inst.ResLoad("Letter");
		yield return new WaitForEndOfFrame();
		mFriendList                    = MonoSingleton<RMS>.Inst.ResLoad("FriendList");
		yield return new WaitForEndOfFrame();
		mPvPListObj                    = MonoSingleton<RMS>.Inst.ResLoad("PvPList");
		yield return new WaitForEndOfFrame();
		mPetBtnObj                     = MonoSingleton<RMS>.Inst.ResLoad("PetBtn");
		yield return new WaitForEndOfFrame();
		mInformationUI                 = MonoSingleton<RMS>.Inst.ResLoad("Information");
		yield return new WaitForEndOfFrame();
		mConfirmObj                    = MonoSingleton<RMS>.Inst.ResLoad("Confirm");
		yield return new WaitForEndOfFrame();
		mRewardObj                     = MonoSingleton<RMS>.Inst.ResLoad("RewardEvent");
		yield return new WaitForEndOfFrame(); 

		if( mFuncKind == GNewMainUI.FuncKind.none || mFuncKind == GNewMainUI.FuncKind.Post )
		{
			if( mIsFirstOpen  )
			{
				mIsFirstOpen = false;
			}
		}
		// mUIActor must be set before any FindChild or OnUIClick call below. The button panel
		// starts hidden and is shown by GNewMainUI_Start, GNewMainUI_PVP, GNewMainUI_ToReward or
		// MainPanelActive.
		mUIActor = iUIActor; 
		mMainPanelObj = mUIActor.FindChild( "MainUI_Btn" );
		mMainPanelObj.SetActive( false );
		mStoneLightObj = mUIActor.FindChild("MainUI_Top/Sprite (mainUI_coinEf_01a)");
		
		// Six slots, one per entry of mObjName[0].
		mLightFrameObj = new UnityEngine.GameObject[6];
		mFucBtnPicObj = new UISlicedSprite[6];

		// 全部按鈕事件設定，加入UI介面元件
		for( int i = 0; i < mLightFrameObj.Length ; ++ i )
		{
			// Each button passes i + 1 as its payload. FunBtnClick casts that to a byte and hands
			// it to UIMove as the new FuncKind: the first button gives Fight (1) and the sixth
			// gives Other (6).
			mUIActor.OnUIClick( (string)mObjName[(byte)0][i], new OnUIButtonEvent( FunBtnClick ), (byte)(i + 1) );
			
			mLightFrameObj[i]    = mUIActor.FindChild( mObjName[(byte)0][i] + "/Sprite (mainUI_LineEf_01a)" );
			mFucBtnPicObj[i]      = mUIActor.FindChild( mObjName[(byte)0][i] + "/Background" ).GetComponent<UISlicedSprite>();
		}
		
		
		// 上方列表
		// 可領取人數
	    mHeroNewNumLabel = Extension.FindChild(mMainPanelObj, "But_hero/notify_nb").GetComponent<UILabel>() ;
		// These label and sprite pairs are the badges that UpdateGetNewPetNum, UpdateRewardTakeNum
		// and UpdateFriendNewNum show and hide.
		mHeroNewSprite   = Extension.FindChild(mMainPanelObj, "But_hero/notify_01a").gameObject ;
		// 可領取人數		
	    mLotteryNumLabel = Extension.FindChild(mMainPanelObj, "But_lottery/notify_nb").GetComponent<UILabel>() ;
		mLotteryNumSprite   = Extension.FindChild(mMainPanelObj, "But_lottery/notify_01a").gameObject ;
		// 新信件件數
	    mFriendNewNumLabel = Extension.FindChild(mMainPanelObj, "But_friend/notify_nb").GetComponent<UILabel>() ;
		mFriendNewSprite   = Extension.FindChild(mMainPanelObj, "But_friend/notify_01a").gameObject ;
		
		// There are two scrolling lines. Runword carries the rotating mRunwordString entries and
		// Runword2 carries queued messages. Both start at x 465 with a left pivot, so x marks the
		// left edge of the text.
		mRunWord = mUIActor.FindChild("MainUi_sWord/Runword") ;
		mRunWordLabel = mRunWord.GetComponent<UILabel>() ;
		mRunWordLabel.text = "" ;
		mRunWordLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>() ;
		mRunWordLabel.pivot = UIWidget.Pivot.Left ; 
		mRunWord.transform.localPosition = new Vector3( 465 , -356 , -5 ) ;
		
		mRunMsg = mUIActor.FindChild("MainUi_sWord/Runword2") ;
		mRunMsgLabel = mRunMsg.GetComponent<UILabel>() ;
		mRunMsgLabel.text = "" ;
		mRunMsgLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>() ;
		mRunMsgLabel.pivot = UIWidget.Pivot.Left ; 
		mRunMsg.transform.localPosition = new Vector3( 465 , -356 , 0 ) ;
		
		// ExpFrame holds the experience bubble. ShowExpLabel shows it while the top bar is pressed
		// and hides it on release.
		mExpFrame =  mUIActor.FindChild("MainUI_Top/ExpFrame") ;
		Extension.LocalPostion( mExpFrame , new Vector3( 0 , 0 , -8 ) ) ;
		
		mExpSprite = mUIActor.FindChild("MainUI_Top/ExpFrame/FrameSprite").GetComponent<UISlicedSprite>() ;
		Extension.LocalPostion( mExpSprite , new Vector3( 0 , 407 , 0 ) ) ;
		mExpSprite.depth = 9 ;

		yield return new WaitForEndOfFrame(); 
		#region 經驗值文字
		aLabelObj.AddComponent<UILabel>() ;
		aLabelObj.name = "ExpLabel" ;
		mExpLabel =  aLabelObj.GetComponent<UILabel>() ;
		mExpLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>() ;
		// A 640 by 160 collider centered at y 400 is added to MainUI_Top, so presses on the top
		// bar reach ShowExpLabel.
		mUIActor.FindChild("MainUI_Top").AddComponent<BoxCollider>() ;
		mUIActor.FindChild("MainUI_Top").GetComponent<BoxCollider>().center = new Vector3( 0 , 400 , 0 ) ;
		mUIActor.FindChild("MainUI_Top").GetComponent<BoxCollider>().size = new Vector3( 640 , 160 , 1 ) ;
		mUIActor.OnUIPress("MainUI_Top" ,  new OnUIPressEvent( ShowExpLabel ), null );
		
		Extension.AddChild(  mUIActor.FindChild("MainUI_Top/ExpFrame") , aLabelObj );
		Extension.LocalPostion( aLabelObj , new Vector3( 0 , 400 , -20 ) ) ;
		Extension.LocalScale( aLabelObj , new Vector3( 25 , 25 , 1 ) ) ;
		mExpLabel.depth = 10 ;

		#endregion

		yield return new WaitForEndOfFrame(); 
		mDiamondLabel = mUIActor.FindChild("MainUi_sWord/Word_gem").GetComponent<UILabel>();
		mDiamondLabel.text = "0";
		mLevelLabel = mUIActor.FindChild("MainUi_sWord/Word_level").GetComponent<UILabel>();
		mLevelLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		mLevelLabel.pivot = UIWidget.Pivot.Right;
		mMoneyLabel = mUIActor.FindChild("MainUi_sWord/Word_money").GetComponent<UILabel>();
		mMoneyLabel.text = "0";
		mStaminaLabel = mUIActor.FindChild("MainUi_sWord/Word_UP").GetComponent<UILabel>();
		mStaminaLabel.pivot = UIWidget.Pivot.Left ; 
		Extension.LocalPostion( mStaminaLabel , new Vector3( -255 , 339.8816f , -5 ) ) ;
		mTimeLabel = mUIActor.FindChild("MainUi_sWord/Word_STA").GetComponent<UILabel>();
		mNameLabel = mUIActor.FindChild("MainUi_sWord/player_Name").GetComponent<UILabel>();
		mNameLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		Extension.LocalPostion( mNameLabel , new Vector3( -280 , 439f , -5 ) ) ;
		Extension.LocalScale( mNameLabel , new Vector3( 30 , 30 , 1 ) ) ;
		mNameLabel.text = (string)GGameEngine.GameMgr.mBaseType.Name ;
		mNameLabel.pivot = UIWidget.Pivot.Left ; 
		
		// The colliders on the two bars are turned off so they take no input. The sliders are
		// moved only by UpdateExp and UpdatemStamina.
		mUIActor.FindChild("MainUI_Top/Bar_EXP").GetComponent<BoxCollider>().enabled= false;
		mExpSlider = mUIActor.FindChild("MainUI_Top/Bar_EXP").GetComponent<UISlider>() ;
		mUIActor.FindChild("MainUI_Top/Bar_HP").GetComponent<BoxCollider>().enabled= false;
		mStaSlider = mUIActor.FindChild("MainUI_Top/Bar_HP").GetComponent<UISlider>() ;
		
	    yield return new WaitForEndOfFrame(); 
        #region	Information UI 初始化
		//Information 
		mInformationUI.name = "Information";
		// The Information panel is parented under mUI at z -14. Its collider is widened to 680 by
		// 940, and a click on it closes the panel through InfoBackBtnClick.
		Extension.AddChild( mUI , mInformationUI );
		mInformationUI.transform.localPosition = new Vector3(0,0,-14);
		Extension.LocalScale( mInformationUI , new Vector3(1,1,1) ); 
		//Information Panel
		Extension.AddComponent<UIPanel>(Extension.FindChild( mInformationUI,"title")) ;
		//Information BoxCollider
		mInformationUI.GetComponent<BoxCollider>().size = new Vector3(680,940,0);

		//-------------------詳細資料介面物件的指定-------------------
		//設置特效物件
		yield return new WaitForEndOfFrame(); 
		// The hero info effect is parented under the panel and left active, so it shows whenever
		// the panel does.
		mInfoEffect = MonoSingleton<RMS>.Inst.ResLoad("Effect_heroinfo") ; 
		mInfoEffect.transform.parent = mInformationUI.transform;
		mInfoEffect.transform.localPosition =Vector3.zero;
		mInfoEffect.transform.localScale = Vector3.one;
		mInfoEffect.SetActive(true);
		//星星
		yield return new WaitForEndOfFrame(); 
		// Finds seven stars, title/star1 to title/star7, and pulls each forward to z -1.
		// OpenSelectPetInfo shows as many of them as the pet's Rarity.
		mInfoStarObj = new UnityEngine.GameObject[7];
		for( int aI = 0; aI < 7;aI++)
		{
			mInfoStarObj[aI] = Extension.FindChild( mInformationUI, "title/star" + (aI+1)).gameObject;
			Vector3 aPos = mInfoStarObj[aI].transform.localPosition;
			aPos.z = -1 ;
			Extension.LocalPostion( mInfoStarObj[aI] , aPos ) ;
		}
		
		//攻擊力
		mInfoAtk_Label = Extension.FindChild( mInformationUI, "under/word_02a").GetComponent<UILabel>();
		mInfoAtk_Label.pivot = UIWidget.Pivot.Left;
		//攻擊力加乘
		mInfoAtkPlus_Label = Extension.FindChild( mInformationUI, "under/word_02b"  ).GetComponent<UILabel>();
		//出隊費用
		mInfoCost_Label = Extension.FindChild(mInformationUI , "under/word_cost").GetComponent<UILabel>();
		//level
		mInfoLV_Label = Extension.FindChild( mInformationUI, "under/word_lvnb1").GetComponent<UILabel>();
		mInfoMaxLV_Label = Extension.FindChild( mInformationUI, "under/word_lvnb2").GetComponent<UILabel>();
		//HP
		yield return new WaitForEndOfFrame(); 
		mInfoHp_Label = Extension.FindChild( mInformationUI, "under/word_01a").GetComponent<UILabel>();
		mInfoHp_Label.pivot = UIWidget.Pivot.Left;
		//HP加乘
		mInfoHPPlus_Label = Extension.FindChild( mInformationUI, "under/word_01b"  ).GetComponent<UILabel>();
		//Rev
		yield return new WaitForEndOfFrame(); 
		mInfoREV_Label = Extension.FindChild( mInformationUI, "under/word_03a"  ).GetComponent<UILabel>();
		mInfoREV_Label.pivot = UIWidget.Pivot.Left;
		//Rev加乘
		mInfoREVPlus_Label = Extension.FindChild( mInformationUI, "under/word_03b"  ).GetComponent<UILabel>();
		yield return new WaitForEndOfFrame(); 
		mInfoTotalHP_Lebel = Extension.FindChild( mInformationUI, "under/word_01").GetComponent<UILabel>();
		mInfoTotalHP_Lebel.pivot = UIWidget.Pivot.Left;
		mInfoTotalAtk_Label = Extension.FindChild( mInformationUI, "under/word_02").GetComponent<UILabel>();
		mInfoTotalAtk_Label.pivot = UIWidget.Pivot.Left;
		mInfoTotalRev_Label = Extension.FindChild( mInformationUI, "under/word_03").GetComponent<UILabel>();
		mInfoTotalRev_Label.pivot = UIWidget.Pivot.Left;

		yield return new WaitForEndOfFrame(); 
		mInfoHP_AttrPlus_Label = Extension.FindChild( mInformationUI, "under/word_01c").GetComponent<UILabel>();
		mInfoATK_AttrPlus_Label = Extension.FindChild( mInformationUI, "under/word_02c").GetComponent<UILabel>();
		mInfoREV_AttrPlus_Label = Extension.FindChild( mInformationUI, "under/word_03c").GetComponent<UILabel>();
		
		//CD
		yield return new WaitForEndOfFrame(); 
		mInfoSkCD_Label = Extension.FindChild( mInformationUI, "under/word_skdown"  ).GetComponent<UILabel>();
		//等級
		mInfoSkLv_Label = Extension.FindChild( mInformationUI, "under/word_skillLv"  ).GetComponent<UILabel>();
		//技能2
		mInfoLSkName_Label = Extension.FindChild( mInformationUI, "under/word_skill02"  ).GetComponent<UILabel>();
		mInfoLSkName_Label.pivot = UIWidget.Pivot.Left;
		// The skill labels use a left pivot and fixed positions, and the explanation labels get a
		// lineWidth of 600.
		Extension.LocalPostion( mInfoLSkName_Label , new Vector3( -292 , -413 , 0 ) ) ;
		yield return new WaitForEndOfFrame(); 
		mInfoLSkExplain_Label = Extension.FindChild( mInformationUI, "under/word_skill02word"  ).GetComponent<UILabel>();
		mInfoLSkExplain_Label.pivot = UIWidget.Pivot.Left;
		Extension.LocalPostion( mInfoLSkExplain_Label , new Vector3( -300 , -455 , 0 ) ) ;
		//不自動轉行讓物件在手動轉行
		mInfoLSkExplain_Label.lineWidth = 600 ;
		//技能
		mInfoSkName_Label = Extension.FindChild(mInformationUI , "under/word_skill01").GetComponent<UILabel>();
		mInfoSkName_Label.pivot = UIWidget.Pivot.Left;
		mInfoSkExplain_Label = Extension.FindChild(mInformationUI , "under/word_skill01word").GetComponent<UILabel>();
		mInfoSkExplain_Label.pivot = UIWidget.Pivot.Left;
		Extension.LocalPostion( mInfoSkExplain_Label , new Vector3( -300 , -365 , 0 ) ) ;
		//不自動轉行讓物件在手動轉行
		mInfoSkExplain_Label.lineWidth = 600 ;
		//Name
		yield return new WaitForEndOfFrame(); 
		mInfoName_Label = Extension.FindChild( mInformationUI, "title/word_title"  ).GetComponent<UILabel>();
		mInfoNo_Label = Extension.FindChild( mInformationUI, "title/word_nb"  ).GetComponent<UILabel>();
		mInfoPetType_Label = Extension.FindChild( mInformationUI, "under/word_herotype"  ).GetComponent<UILabel>();
		
		//截圖
		yield return new WaitForEndOfFrame(); 
		// The share panel gets a text input of at most 100 characters with a trigger collider. Its
		// text later becomes the caption of the image post.
		mInfoShareObj  = Extension.FindChild(mInformationUI,"Share").gameObject ;
		mInfoShareLabel = Extension.FindChild(mInfoShareObj,"Share_Word").gameObject;
		mInfoShareLabel.AddComponent<UIInput>();
		mInfoShareLabel.GetComponent<UIInput>().maxChars = 100 ;
		mInfoShareLabel.AddComponent<BoxCollider>() ;
		mInfoShareLabel.GetComponent<BoxCollider>().isTrigger = true;
		mInfoShareLabel.GetComponent<BoxCollider>().size= new Vector3(18 ,5 , 0 ) ;
		mInfoShareLabel.GetComponent<BoxCollider>().center = new Vector3( 9 , 0 , 0 ) ;
		mInfoShareWord = mInfoShareLabel.GetComponent<UILabel>();
		mInfoShareWord.text = string.Empty;
		mInfoShareWord.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		Extension.FindChild(mInfoShareObj, "ShareBtn/Send").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();

		//欄位字型
		mInfoLSkName_Label.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		mInfoLSkExplain_Label.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		
		mInfoLV_Label.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		mInfoMaxLV_Label.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		mInfoSkName_Label.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		mInfoSkExplain_Label.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		mInfoPetType_Label.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		//設置頭外框
		yield return new WaitForEndOfFrame();
   		// A PetBtn copy is placed in the icon panel, and the whole Information panel is hidden a
   		// frame later. mInfoIconObj is then looked up through that same path.
   		UnityEngine.GameObject aObj  = UnityEngine.Object.Instantiate(mPetBtnObj) as UnityEngine.GameObject;
		aObj.name = "PetBtn";
		Extension.AddChild( Extension.FindChild( mInformationUI,"under/PetIconPanel"), aObj );
		Extension.LocalPostion( aObj , new Vector3(-256,-233,-1)  );
		Extension.LocalScale( aObj , new Vector3(1,1,1)  );
		aObj.SetActive( true ) ;
		yield return new WaitForEndOfFrame();
		mInformationUI.SetActive( false );
		
		mInfoIconObj = Extension.FindChild( mInformationUI,"under/PetIconPanel/PetBtn").gameObject;
		Extension.FindChild( mInfoIconObj, "Egg_Label" ).GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		mInfoIconAttrObj = mInfoIconObj.GetComponent<PetAttr>() ;
		mInfoIconAttrObj.ClearIconPic();
		
		
		yield return new WaitForEndOfFrame();
		// Both the back button and the panel background close the panel through InfoBackBtnClick.
		mUIActor.OnUIClick("Information/title/Btn_back", new OnUIButtonEvent(InfoBackBtnClick ), null);
    	mUIActor.OnUIClick("Information", new OnUIButtonEvent(InfoBackBtnClick ), null);

		#endregion

        #region	Confirm UI 初始化
		//以下為Confirm的區域------------------------------------------
		mConfirmObj.name = "Confirm";
		// Confirm sits at z -50, in front of Information at -14, and has its own 640 by 810
		// collider.
		Extension.AddChild(mUI, mConfirmObj );
		mConfirmObj.AddComponent<BoxCollider>();
		mConfirmObj.GetComponent<BoxCollider>().center= new Vector3(0,-85,-0.25f);
		mConfirmObj.GetComponent<BoxCollider>().size= new Vector3(640,810,0);
		mConfirmObj.transform.localPosition =new Vector3(0,0,-50);
		Extension.LocalScale( mConfirmObj , new Vector3(1,1,1) );
		Extension.FindChild( mConfirmObj, "InfoPanel/BtnPanel/Button_Sure/word_sure").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		Extension.FindChild( mConfirmObj, "InfoPanel/BtnPanel/Button_HeroNew/word_HeroNew" ).GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		Extension.FindChild( mConfirmObj, "InfoPanel/BtnPanel/Button_Cancel/word_title_set" ).GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		Extension.FindChild( mConfirmObj, "InfoPanel/BtnPanel/Button_delete/word_delete" ).GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		
		//設置頭外框
		yield return new WaitForEndOfFrame(); 
		// The second PetBtn copy serves as the Confirm icon. As with Information, the panel is
		// hidden before the icon is looked up.
		aObj  = UnityEngine.Object.Instantiate(mPetBtnObj) as UnityEngine.GameObject;
		aObj.name = "PetBtn";
		Extension.AddChild( Extension.FindChild( mConfirmObj, "InfoPanel/BtnPanel"), aObj );
		Extension.LocalPostion( aObj , new Vector3(-89.42575f , 117.6405f , 1) );
		Extension.LocalScale( aObj , new Vector3(1,1,1)  );
		aObj.SetActive( true ) ;
		yield return new WaitForEndOfFrame();
		mConfirmObj.SetActive( false );
		mConfirmIconObj = Extension.FindChild( mConfirmObj, "InfoPanel/BtnPanel/PetBtn").gameObject;
		Extension.FindChild( mConfirmIconObj, "Egg_Label" ).GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		mConfirmPetAttr = mConfirmIconObj.GetComponent<PetAttr>() ;
		mConfirmPetAttr.ClearIconPic();
		
		//Confirm InfoPanel
		mConfirmInfoPanel = Extension.FindChild( mConfirmObj, "InfoPanel").gameObject;
		// The info panel starts off to the right at x 1001.7. SetConfirmTitleAct slides it to x
		// 1.7 and back.
		Extension.LocalPostion( mConfirmInfoPanel , new Vector3(1001.7345f , -10.58736f , 0) );
		//Confirm Word BigTitle
		mConfirmTitleObj = Extension.FindChild( mConfirmObj, "But_title").gameObject;
		mConfirmTitleLabel = Extension.FindChild( mConfirmObj, "But_title/wrod_Bigtitle").GetComponent<UILabel>();
		Extension.LocalPostion( mConfirmTitleObj , new Vector3(0 , -10.58736f , -1) );
		
		//Confirm Button Cancel Title
        Extension.FindChild( mConfirmInfoPanel, "BtnPanel/Button_Cancel/word_title_set").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		Extension.FindChild( mConfirmInfoPanel, "BtnPanel/Button_HeroNew/word_HeroNew" ).GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		//Confirm Word LVHP
		yield return new WaitForEndOfFrame();
		mConfirmLv_Label = Extension.FindChild( mConfirmInfoPanel, "word_LVHP"  ).GetComponent<UILabel>();
		mConfirmLv_Label.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		//Confirm Word SKILL
		mConfirmSK_Label = Extension.FindChild( mConfirmInfoPanel, "word_SKILL"  ).GetComponent<UILabel>();
		mConfirmSK_Label.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		//Confirm Word HeroName
		mConfirmHeroName_Label = Extension.FindChild( mConfirmInfoPanel, "word_ID"  ).GetComponent<UILabel>();
		//Confirm Button Title
		mConfirmBtnTitle_Label = Extension.FindChild( mConfirmInfoPanel, "BtnPanel/Button_Sure/word_sure"  ).GetComponent<UILabel>();
		mConfirmBtnTitle_Label.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		//Confirm Skill1
		mSkillPicObj = Extension.FindChild(mConfirmInfoPanel , "Skill_01").gameObject;
		//Confirm Skill2
		mLSkillPicObj = Extension.FindChild(mConfirmInfoPanel , "Skill_L02a").gameObject;
		//Confirm Both
		mBothSkillPicObj = Extension.FindChild(mConfirmInfoPanel , "Skill_1+2").gameObject;
		//Confirm Word Title
		mConfirmHeroName_Label.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		mConfirmTitleObj.SetActive( false );
		
		//按鈕設置
		yield return new WaitForEndOfFrame(); 
		// Payload 0 (cancel) and payload 1 (title back) select different sounds in BackBtnClick.
		// MainUI_BG passes 2 and main_base_01a passes 1 to TopAndBottomClick.
		mUIActor.OnUIClick("Confirm/InfoPanel/BtnPanel/Button_Cancel", new OnUIButtonEvent(BackBtnClick), (byte)0);
		mUIActor.OnUIClick("Confirm/But_title/Btn_back", new OnUIButtonEvent(BackBtnClick), (byte)1);
		mUIActor.OnUIClick("Confirm/InfoPanel/BtnPanel/Button_HeroNew", new OnUIButtonEvent(OpenPetInfo), null );
		mUIActor.OnUIClick("Confirm/InfoPanel/BtnPanel/Button_Sure", new OnUIButtonEvent(ConfirmBtnClick), (byte)1);
    	mUIActor.OnUIClick("Confirm/InfoPanel/BtnPanel/Button_delete",  new OnUIButtonEvent(ConfirmDelClick), (byte)1);
		mUIActor.OnUIClick("MainUI_BG", new OnUIButtonEvent(TopAndBottomClick ), (byte)2 ); 
		mUIActor.OnUIClick("MainUI_Top/main_base_01a", new OnUIButtonEvent(TopAndBottomClick ), (byte)1 ); 
		mUIActor.OnUIClick("Information/Share/ShareBtn", new OnUIButtonEvent( SendPostImage  ), null ); 

		#endregion

		// 預讀入功能UI
		yield return GGameEngine.Mono.StartCoroutine(OpenFuncUI(1));
		// The Fight (1) and Hero (2) menus are loaded here and left hidden. Later switches to them
		// skip the load and the wait in OpenFuncUI.
		yield return GGameEngine.Mono.StartCoroutine(OpenFuncUI(2));
		
	
		// mIsInitOver must be raised before the refresh calls below, because they return at once
		// while it is false. Each refresh gets its own frame.
		mIsInitOver = true;
		UpdateLV();
		yield return new WaitForEndOfFrame(); 
		UpdateMoney();
		yield return new WaitForEndOfFrame(); 
		UpdateMoneyPoint();
		yield return new WaitForEndOfFrame(); 
		UpdateTime();
		yield return new WaitForEndOfFrame(); 
		UpdatemStamina();
		yield return new WaitForEndOfFrame(); 
		UpdateExp();
		yield return new WaitForEndOfFrame(); 
		UpdateFriendDataNum();
		yield return new WaitForEndOfFrame(); 
		UpdateItemNum();
		yield return new WaitForEndOfFrame(); 				
		UpdateGetNewPetNum( (ushort)GLoadFileMgr.pGetNewPetSavefile.GetRecordAmount() );
		yield return new WaitForEndOfFrame(); 
		UpdateFriendNewNum( (ushort)mNewFriendAndLetterNum ) ;
		yield return new WaitForEndOfFrame(); 		
		GLotteryUI.UpdateRewardTakeNum();
		yield return new WaitForEndOfFrame(); 
		//取消推播
		GGameEngine.GameMgr.CancelNotifi();
		
		// Only none and Post open a screen here. Every other mode leaves the next step to its
		// caller.
		if( mFuncKind == GNewMainUI.FuncKind.none )
		{
			yield return GGameEngine.Mono.StartCoroutine(GMessageBoxUI.CloseLoginMessageBox(-50));
			GNewMainUI_Start();
		}
		
		if( mFuncKind == FuncKind.Post )
		{
			yield return GGameEngine.Mono.StartCoroutine(GMessageBoxUI.CloseLoginMessageBox(-50));
			PostMsgClick( null ) ;
		}

		if( DefineProgram.mbInternal_Use )
		{
			mUI.AddComponent<DebugPassTeach>() ;
		}
		// From this point Update also runs the tutorial tick and both scrolling lines.
		mIsOpenOver = true;
	}	
	
	/// <summary>
	/// CheckUIInitStatus
	/// </summary>
	public static System.Collections.IEnumerator CheckUIInitStatus()
	{
		// Polls the panel named by mFuncKind every mUIMoveTime seconds until it reports that its
		// init is done. none, SubTotal, AddFriend and Post have no case and finish at once.
		switch( mFuncKind )
		{
		case FuncKind.Fight:
			while( !GFightStageUI.IsInitOver() )
			{
				yield return new WaitForSeconds(mUIMoveTime);
			}
			break;
		case FuncKind.Hero:
			while( !GHeroUI.IsInitOver() )
			{
				yield return new WaitForSeconds(mUIMoveTime);
			}
			break;
		case FuncKind.Store:
			while( !GStoreUI.IsInitOver() )
			{
				yield return new WaitForSeconds(mUIMoveTime);
			}
			break;
		case FuncKind.Lottery:
			while( !GLotteryUI.IsInitOver() )
			{
				yield return new WaitForSeconds(mUIMoveTime);
			}
			break;
		case FuncKind.Friend:
			while( !GFriendUI.IsInitOver() )
			{
				yield return new WaitForSeconds(mUIMoveTime);
			}
			break;
		case FuncKind.Other:
			while( !GOtherUI.IsInitOver() )
			{
				yield return new WaitForSeconds(mUIMoveTime);
			}
			break;
		case FuncKind.PvP:
			while( !GPvPStageUI.IsInitOver() )
			{
				yield return new WaitForSeconds(mUIMoveTime);
			}
			break;
		}
	}
	
	/// <summary>
	/// UIIsOpenAndRunEvent
	/// iEventIdx 事件編號
	/// </summary>
	public static System.Collections.IEnumerator UIIsOpenAndRunEvent(byte iNewFuncKind, byte iEventIdx)
	{
		// Runs straight through without the mIsMoveOver guard, the pause and the SetPanelActive
		// step that UIMove uses. The current panel is told about the switch, the target menu is
		// loaded if missing, mFuncKind changes, and the event runs once the panel reports init.
		UIMoveOut( iNewFuncKind );
		yield return GGameEngine.Mono.StartCoroutine(OpenFuncUI(iNewFuncKind));
		mFuncKind = (FuncKind)(int)iNewFuncKind ;
		yield return GGameEngine.Mono.StartCoroutine(CheckUIInitStatus());
		bool bSetFucBtnLight = true ;
		// Event 1 opens the reward screen. Event 2 returns Fight or Lottery to its top stage.
		// Events 3 and 4 open the hero panel's mix or sell screen with 1 or 2. Event 5 opens the
		// stone purchase, 6 opens team editing, and 7 opens the PvP top stage and requests its
		// history.
		switch( iEventIdx )
		{
		case 1: // 領獎介面
			GLotteryUI.OpenRewardlUI();
			break;
		case 2: // 點戰鬥介面
			if( mFuncKind == GNewMainUI.FuncKind.Fight )
			{
				GFightStageUI.BackTopStage();
			}			
			if( mFuncKind == GNewMainUI.FuncKind.Lottery )
			{
				GLotteryUI.BackTopStage();
			}			
			break;
		case 3: // 點入合成介面
			GHeroUI.OpenMixorSellUI( 1 );
			break;
		case 4: // 點入掃除介面
			GHeroUI.OpenMixorSellUI( 2 );
			break;
		case 5: // 點入星石購買
			yield return GGameEngine.Mono.StartCoroutine(GoToStore());
			break;
		case 6:
			GHeroUI.OpenEditTeamUI();
			break;
		case 7:
			if( GGUIController.FindMenu( "FightStageUI" ) != null )
			{
				GGUIController.HideMenu( "FightStageUI" );
			}
			GGameEngine.Mono.StartCoroutine(GPvPStageUI.BackTopStage());
			// PvP has no button slot of its own, so the highlight is left alone for this event.
			bSetFucBtnLight = false;
			GGameEngine.GameMgr.pSocketMgr.Send_36_12_GetPvpHistory();
			break;
		}
		
		if( bSetFucBtnLight )
		{
			SetFucBtnLight();
		}
	}
	
	/// <summary>
	/// SetFucBtnLight
	/// </summary>
	public static void SetFucBtnLight()
	{
		// Turns all frames off, then makes the frame for mFuncKind pulse: alpha starts at 1 and
		// ping-pongs toward 0.1 over one second. mFuncKind must be between Fight and Other,
		// because its value minus one is the index; Other (6) uses slot 5.
		for( int i = 0 ; i < mLightFrameObj.Length ; ++i )
		{
			mLightFrameObj[i].SetActive( false ) ;
		}
		
		mLightFrameObj[((byte)(int)mFuncKind) - 1].SetActive( true ) ;
		mLightFrameObj[((byte)(int)mFuncKind) - 1].GetComponent<UISprite>().alpha = 1;
		TweenAlpha.Begin(mLightFrameObj[((byte)(int)mFuncKind) - 1],1,0.1f);
		mLightFrameObj[((byte)(int)mFuncKind) - 1].GetComponent<TweenAlpha>().style = UITweener.Style.PingPong;
	}

	#endregion
	#region	MainUI函式
	public static void TopAndBottomClick(object iObject )
	{
		// The payload is 1 from the top bar or 2 from the background. Only the Hero and Friend
		// panels act on it.
		byte aKind = (byte)iObject;
		switch( mFuncKind )
		{
		case FuncKind.Fight:
			break;
		case FuncKind.Hero:
			GHeroUI.TopAndBottomClick( aKind ) ;
			break;
		case FuncKind.Store:
			break;
		case FuncKind.Lottery:
			break;
		case FuncKind.Friend:
			GGameEngine.Mono.StartCoroutine(GFriendUI.TopAndBottomClick( aKind )) ;
			break;
		case FuncKind.Other:
			break;
		}
	}
	
	/// <summary>
	/// PostMsgClick
	/// </summary>
	public static void PostMsgClick( object iObject )
	{
		// Shows the server post strings ten lines per message box. The box's button calls this
		// method again, so 23 strings give boxes of 10, 10 and 3 lines, and the fourth call takes
		// the branch below.
		byte aCount=0;
		string aMsg = string.Empty;


		// Runs after the last chunk. With Facebook prompts off, the normal start continues at
		// once.
		if( mPostStringIdx >= GGameEngine.GameMgr.mPostString.Count )
		{
			if( !DefineProgram.mIsOpenAskFB )
			{
				GNewMainUI_CheckStage() ;
				return;
			}
			
			// 比較時間是否過了本天
			DateTime aNowTime = Extension.ToDateTime(GGameEngine.GameMgr.pServerTime);
			// Server time plus one minute is compared with each record's saved EndTime.
			aNowTime = aNowTime.AddMinutes(1);

			// 跳過首次填寫顯示
			if( GMark.Is( GGameEngine.GameMgr.mBaseType.CommonSF , 3988 ) == false )
			{
				// While mark 3988 is not set, record 1 controls the first prompt. A missing or
				// expired record is replaced by one whose EndTime comes from SetNextEndTime, and
				// the prompt opens. An unexpired record falls through to the next check.
				// SendOpenMark2 sends this same mark number.
				rFBAskSaveType aData = GLoadFileMgr.pFBAskSaveFile.GetRecordByID(1);
                if (aData != null )
                {
                    UnityEngine.Debug.Log( "EndTime = " + Extension.ToDateTime(aData.EndTime) ) ;

                    if (aNowTime.ToOADate() > aData.EndTime)
                    {
                        // 重換新的資料
                        aData = new rFBAskSaveType();
                        aData.ID        = (int)1;
                        
                        aData.EndTime = GLoadFileMgr.pFBAskSaveFile.SetNextEndTime(aNowTime.ToOADate());

                        GLoadFileMgr.pFBAskSaveFile.AddData(aData.ID, aData);

                        GNewMainUI_PostFirstFB();
                        return;
                    }
                }
                else
                {
                    aData = new rFBAskSaveType();

                    aData.ID        = (int)1;
                    aData.EndTime = GLoadFileMgr.pFBAskSaveFile.SetNextEndTime(aNowTime.ToOADate());

                    GLoadFileMgr.pFBAskSaveFile.AddData(aData.ID, aData);
                    
                    GNewMainUI_PostFirstFB();
                    return;
                }

			}
			
			// 跳過星石貼文顯示
			if( GMark.Is( GGameEngine.GameMgr.mBaseType.CommonSF , 199 ) == false )
			{
				// Mark 199 and record 2 work the same way for the second prompt, and SendOpenMark
				// sends this mark number. At most one prompt opens per call. Its buttons continue
				// to CheckStage unless the Lottery panel is current.
				rFBAskSaveType aData = GLoadFileMgr.pFBAskSaveFile.GetRecordByID(2);
                if (aData != null )
                {
                    UnityEngine.Debug.Log( "EndTime = " + Extension.ToDateTime(aData.EndTime) ) ;

                    if (aNowTime.ToOADate() > aData.EndTime) 
                    {
                        // 重換新的資料
                        aData = new rFBAskSaveType();
                        aData.ID        = (int)2;
                        
                        aData.EndTime = GLoadFileMgr.pFBAskSaveFile.SetNextEndTime(aNowTime.ToOADate());

                        GLoadFileMgr.pFBAskSaveFile.AddData(aData.ID, aData);
                        GNewMainUI_PostFaceBook() ;
                        return ;
                    }
                }
                else
                {
                    aData = new rFBAskSaveType();

                    aData.ID        = (int)2;
                    aData.EndTime = GLoadFileMgr.pFBAskSaveFile.SetNextEndTime(aNowTime.ToOADate());

                    GLoadFileMgr.pFBAskSaveFile.AddData(aData.ID, aData);    
                    GNewMainUI_PostFaceBook() ;
                    return ;
                }

			}
			// No prompt was due, so the normal start continues.
			GNewMainUI_CheckStage() ;
			return ;                                   
			
		}

		if( GGameEngine.GameMgr.mPostString.Count  > 0 )
		{
			// The loop resumes at mPostStringIdx and advances it with each entry, and aCount stops
			// it after ten. The next call therefore continues where this one stopped.
			for( int i = mPostStringIdx ; i < GGameEngine.GameMgr.mPostString.Count ; ++i )
			{
				aMsg = aMsg + GGameEngine.GameMgr.mPostString[i] + "\n";
				mPostStringIdx++ ;
				aCount++ ;
				
				if( aCount == 10 )
				{
					break ;							
				}			
				
			}
		}
		
		// The title is string 320. The button handler is this method, which shows the next chunk
		// or moves on.
		GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn( 
		GLoadFileMgr.pStringsFile.GetTextByID( 320 ) , 
		aMsg , 
		new OnUIButtonEvent( PostMsgClick ) ,
		0f ,
		0 ,
		-100 ));
	}

	//功能別
	public static FuncKind GetFunKind()
	{
		return mFuncKind;
	}

	/// <summary>
	/// LoadShowPic
	/// </summary>
	public static System.Collections.IEnumerator LoadShowPic( byte iKind , int iPicID )
	{
        System.Collections.Generic.List<string> aPicList = new System.Collections.Generic.List<string>();
		// iKind selects the lookup. Kind 2 takes a stage picture and opens it with
		// OpenPicWithTexture without touching the atlas. Kinds 1 and 3 add the picture to the
		// ShowPicGroup atlas, creating it at 1024 if missing or adding the texture if absent, then
		// open it with OpenPicWithClick. Any other kind opens nothing.
		if( iKind == 2 )
		{
			mShowPicName = GLoadFileMgr.pStroyPicFile.GetStringByStageID( iPicID ) ;
		}
		else if( iKind == 1 )
		{
			mShowPicName = GLoadFileMgr.pStroyPicFile.GetStringByMainStageID( iPicID ) ;
			aPicList.Add( mShowPicName );
			
			if( GGameEngine.GameMgr.pLoadPngMgr.GetAtlas( mShowPicKindName ) == null )
			{
				yield return GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pLoadPngMgr.SetAtlas( aPicList , mShowPicKindName , 1024 ) );
			}
			else
			{
				if( !GGameEngine.GameMgr.pLoadPngMgr.CheckHavePicByPicName( mShowPicName , mShowPicKindName ) )
				{
					yield return GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pLoadPngMgr.AddTexture( mShowPicName , mShowPicKindName , 1024 ) );
				}
			}
		}
		else if( iKind == 3 )
		{
			mShowPicName = GLoadFileMgr.pStroyPicFile.GetStringByDoneMarkStageID( iPicID ) ;
			aPicList.Add( mShowPicName );
			if( GGameEngine.GameMgr.pLoadPngMgr.GetAtlas( mShowPicKindName ) == null )
			{
				yield return GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pLoadPngMgr.SetAtlas( aPicList , mShowPicKindName , 1024 ) ); 
			}
			else
			{
				if( !GGameEngine.GameMgr.pLoadPngMgr.CheckHavePicByPicName( mShowPicName , mShowPicKindName ) )
				{
					yield return GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pLoadPngMgr.AddTexture( mShowPicName , mShowPicKindName , 1024 ) );
				}
			}
		}		
		
		if( iKind == 2 )
		{
			yield return GGameEngine.Mono.StartCoroutine(GShow.OpenPicWithTexture(mShowPicName , null));
		}
		else if( iKind == 1 || iKind == 3 )
		{
			yield return GGameEngine.Mono.StartCoroutine(GShow.OpenPicWithClick( mShowPicName , null));
		}
	}

	/// <summary>
	/// LoadPetManualIcon
	/// </summary>
	public static System.Collections.IEnumerator LoadPetManualIcon()
	{
		System.Collections.Generic.List<string> aPicList = new System.Collections.Generic.List<string>();
		// Walks every pet record by index and collects the distinct icons of pets marked in
		// HeroHandBookSF. It builds one sorted 1024 atlas per 100 icons, named PetManualAtlas1,
		// PetManualAtlas2 and so on. With 230 icons, atlases 1 and 2 hold 100 each, atlas 3 holds
		// 30, and mNowPetManualAtlasNo ends at 3.
		byte aNowListCount = 0 ;
		ushort aNowIdx = 0;
		byte MenualIconNo = 1 ;

		while( aNowListCount <= 100 )
		{
			// A full page is flushed at the top of the next pass, before the next record is read,
			// and the list is cleared for the next page.
			if( aNowListCount == 100 )
			{
				aNowListCount = 0 ;
				aPicList.Sort();
				yield return GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pLoadPngMgr.SetAtlas( aPicList , mPetManualKindName + MenualIconNo , 1024 )) ;
				MenualIconNo++;
				aPicList.Clear();
			}
			
			// Each record is looked up again by its ID, and duplicate icon names are skipped so
			// each icon is counted once.
			rPetType aData = GLoadFileMgr.pPetFile.GetRecordByIndex( aNowIdx );
			if( aData != null && aData.ID > 0 )
			{
				if( GMark.Is( GGameEngine.GameMgr.mBaseType.HeroHandBookSF , (int)aData.ID) )
				{
					rPetType aPetData = GLoadFileMgr.pPetFile.GetRecordByID( (int)aData.ID );
					if( aPetData != null )
					{
						if( !aPicList.Contains( aPetData.Icon ) )
						{
							aPicList.Add( aPetData.Icon );
							aNowListCount++ ;
						}
					}
				}
			}
			
			aNowIdx++;
			// At the last record, whatever is collected becomes the final atlas and the loop ends.
			if( aNowIdx >= GLoadFileMgr.pPetFile.GetRecordAmount() )
			{
				aPicList.Sort();
				yield return GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pLoadPngMgr.SetAtlas( aPicList , mPetManualKindName + MenualIconNo , 1024 )) ;
				break;
			}
		}
		mNowPetManualAtlasNo = MenualIconNo ;

	}
	/// <summary>
	/// LoadFriendIcon
	/// </summary>
	public static System.Collections.IEnumerator LoadFriendIcon()
	{
		// Gathers the pet icons of help friends, of the first 20 strangers and of the fixed record
		// 189 that PetManualAtlas does not hold yet. It then adds them all in one AddTexture call.
		// mStrangeFriendData needs at least 20 entries.
		System.Collections.Generic.List<string> aPicList = new System.Collections.Generic.List<string>();
		aPicList.Clear();
		
		for( int i = 0 ; i < GGameEngine.GameMgr.mHelpFriendData.Length ; ++i )
		{
			if( GGameEngine.GameMgr.mHelpFriendData[i].Data.ItemID > 0 )
			{
				rPetType aPetData = GLoadFileMgr.pPetFile.GetRecordByID( (int)GGameEngine.GameMgr.mHelpFriendData[i].Data.ItemID );
				if( aPetData != null )
				{
					if( !GGameEngine.GameMgr.pLoadPngMgr.GetAtlasByPicName( aPetData.Icon , mPetManualKindName ) )
					{
						aPicList.Add( aPetData.Icon ) ;
					}
				}
			}
		}
		
		for( int i = 0 ; i < 20 ; ++i )
		{
			if( GGameEngine.GameMgr.mStrangeFriendData[i].Data.ItemID > 0 )
			{
				rPetType aPetData = GLoadFileMgr.pPetFile.GetRecordByID( (int)GGameEngine.GameMgr.mStrangeFriendData[i].Data.ItemID );
				if( aPetData != null )
				{
					if( !GGameEngine.GameMgr.pLoadPngMgr.GetAtlasByPicName( aPetData.Icon , mPetManualKindName ) )
					{
						aPicList.Add( aPetData.Icon ) ;
					}
				}
			}
		}
		
		// 好友提示專用頭像
		rPetType aPetData2 = GLoadFileMgr.pPetFile.GetRecordByID( (int) 189 );
		if( aPetData2 != null )
		{
			if( !GGameEngine.GameMgr.pLoadPngMgr.GetAtlasByPicName( aPetData2.Icon , mPetManualKindName ) )
			{
				aPicList.Add( aPetData2.Icon ) ;
			}
		}		
		
		if( aPicList.Count > 0 )
		{
		    // The names are logged only once the main UI has finished Init.
		    if( mIsInitOver )
			{
    			for( int i = 0 ; i < aPicList.Count ; ++i )
		        {
			        UnityEngine.Debug.Log( "Need Create PicName:" + aPicList[i]  );
    		    }		
			}
			
			yield return GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pLoadPngMgr.AddTexture( aPicList , mPetManualKindName , 1024 ));
		}
	}
			
	/// <summary>
	/// BuyProductSuccess
	/// </summary>
	public static void BuyProductSuccess( GooglePurchase ipurchase)    
	{
		// Keeps the purchase fields, then asks the internal or external verification URL, chosen
		// by mbInternal_Use, to check them. GoogleBuySuccess consumes the product only when that
		// request succeeds.
		mGoogleProductID    = ipurchase.productId;
		mGoogleOriginalJson = ipurchase.originalJson;
		mGoogleSignature    = ipurchase.signature;
		
		UnityEngine.Debug.Log( "Account:" + GGameEngine.GameMgr.mBaseType.Account.ToString().Trim() );
		UnityEngine.Debug.Log( "OriginalJson:" + mGoogleOriginalJson );
		UnityEngine.Debug.Log( "Signature:" + mGoogleSignature );

		try
		{
			if( DefineProgram.mbInternal_Use )
			{
				// The signature is sent with + replaced by _. The MD5 hash is built from the
				// account, DBID and GSID, then the unmodified signature and a fixed suffix, and is
				// lowercased.
				GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.Poster(DefineProgram.mGoogleInURL , "uid=" + (string)GGameEngine.GameMgr.mBaseType.Account
				+ "&serverno=" + GGameEngine.mDBID 
				+ "&flow=" + GGameEngine.mGSID 
				+ "&signature=" + mGoogleSignature.Replace( "+" , "_" ) 
				+ "&message=" + mGoogleOriginalJson 
				+ "&hash=" + Extension.ToMD5( (string)GGameEngine.GameMgr.mBaseType.Account 
				+ GGameEngine.mDBID 
				+ GGameEngine.mGSID
				+ mGoogleSignature +"HASH_SALT_PLACEHOLDER" ).ToLower()  , 
				null ,  new OnPosterSuccess( GoogleBuySuccess) , null ));
			}
			else
			{
				GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.Poster(DefineProgram.mGoogleOutURL , "uid=" + (string)GGameEngine.GameMgr.mBaseType.Account 
				+ "&serverno=" + GGameEngine.mDBID 
				+ "&flow=" + GGameEngine.mGSID 
				+ "&signature=" + mGoogleSignature.Replace( "+" , "_" ) 
				+ "&message=" + mGoogleOriginalJson  
				+ "&hash=" + Extension.ToMD5( (string)GGameEngine.GameMgr.mBaseType.Account 
				+ GGameEngine.mDBID 
				+ GGameEngine.mGSID 
				+ mGoogleSignature +"HASH_SALT_PLACEHOLDER" ).ToLower()  , 
				null , 
				new OnPosterSuccess( GoogleBuySuccess) , null ));
			}			
		}
		catch( System.Exception ex )
		{
			UnityEngine.Debug.Log( ex.ToString() ) ;
		}
	}
	
	/// <summary>
	/// GoogleBuySuccess
	/// </summary>
	public static void GoogleBuySuccess( )
	{
		// Consumes the product recorded by BuyProductSuccess; this runs as the success callback of
		// the verification post.
		GoogleIAB.consumeProduct( mGoogleProductID  );
	}

	/// <summary>
	/// AddFriendMsgClick
	/// </summary>
	public static void AddFriendMsgClick( object iObject )
	{
		// Only the Friend panel reacts, by starting its friend search again.
		switch( mFuncKind )
		{
		case GNewMainUI.FuncKind.Fight:
			break;
		case GNewMainUI.FuncKind.Hero:
			break;
		case GNewMainUI.FuncKind.Store:
			break;
		case GNewMainUI.FuncKind.Lottery:
			break;
		case GNewMainUI.FuncKind.Friend:
			GFriendUI.InitSearch();
			break;
		case GNewMainUI.FuncKind.Other:
			break;
		}		
	}
	
	/// <summary>
	/// DelFriendMsgCheck
	/// </summary>
	public static void DelFriendMsgCheck( object iObject )
	{
		// Only the Friend panel reacts, by returning to its top view.
		switch( mFuncKind )
		{
		case GNewMainUI.FuncKind.Fight:
			break;
		case GNewMainUI.FuncKind.Hero:
			break;
		case GNewMainUI.FuncKind.Store:
			break;
		case GNewMainUI.FuncKind.Lottery:
			break;
		case GNewMainUI.FuncKind.Friend:
			GFriendUI.BackToTop();
			break;
		case GNewMainUI.FuncKind.Other:
			break;
		}				
	}
	
	/// <summary>
	/// DelFriendMsgClick
	/// </summary>
	public static void DelFriendMsgClick( object iObject )
	{
		// Reached from the confirmation box that ConfirmDelClick opens. It marks the request as
		// sent and sends the friend request with code 2 for the stranger data's FriendManID.
		switch( mFuncKind )
		{
		case GNewMainUI.FuncKind.Fight:
			break;
		case GNewMainUI.FuncKind.Hero:
			break;
		case GNewMainUI.FuncKind.Store:
			break;
		case GNewMainUI.FuncKind.Lottery:
			break;
		case GNewMainUI.FuncKind.Friend:
			UnityEngine.Debug.Log( "刪除好友協定送出" ) ;
			GFriendUI.mIsSendMan = true ;
			GGameEngine.GameMgr.pSocketMgr.Send_34_3_FriendRelated(2 , (int)GFriendUI.mStrangeData.FriendManID , 1 ) ;
			break;
		case GNewMainUI.FuncKind.Other:
			break;
		}				
	}	
	
	/// <summary>
	/// ConfirmBtnClick
	/// </summary>
	public static void ConfirmBtnClick(object iObject)
	{
		// Plays sound 1, then forwards to the panel named by mFuncKind. PvP uses the hero panel's
		// handler, and Store, Lottery and Other do nothing.
		GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1,false,null ));

		switch( mFuncKind )
		{
		case GNewMainUI.FuncKind.Fight:
			GFightStageUI.ConfirmBtnClick( iObject );
			break;
		case GNewMainUI.FuncKind.Hero:
			GHeroUI.ConfirmBtnClick( iObject );
			break;
		case GNewMainUI.FuncKind.Store:
			break;
		case GNewMainUI.FuncKind.Lottery:
			break;
		case GNewMainUI.FuncKind.Friend:
			GFriendUI.ConfirmBtnClick( iObject );
			break;
		case GNewMainUI.FuncKind.Other:
			break;
		case GNewMainUI.FuncKind.PvP:
			GHeroUI.ConfirmBtnClick( iObject );
			break;
		}
	}

	/// <summary>
	/// OpenPetInfo
	/// </summary>
	public static void OpenPetInfo(object iObject)
	{
		// Plays the click sound and asks the current panel to open its selected pet's info. Fight
		// and Friend pass 0, and PvP is routed to the hero panel.
		GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1,false,null ));

		switch( mFuncKind )
		{
		case GNewMainUI.FuncKind.Fight:
			GFightStageUI.OpenSelectPetInfo( 0 );
			break;
		case GNewMainUI.FuncKind.Hero:
			GHeroUI.OpenSelectPetInfo( );
			break;
		case GNewMainUI.FuncKind.Store:
			break;
		case GNewMainUI.FuncKind.Lottery:
			break;
		case GNewMainUI.FuncKind.Friend:
			GFriendUI.OpenSelectPetInfo( 0);
			break;
		case GNewMainUI.FuncKind.Other:
			break;
		case GNewMainUI.FuncKind.PvP:
			GHeroUI.OpenSelectPetInfo( );
			break;
		}
	}
	
	/// <summary>
	/// BackBtnClick
	/// </summary>
	public static void BackBtnClick(object iObject)
	{
		// The payload is 0 from the Confirm cancel button (sound 1) or 1 from the title back
		// button (sound 3). Any other value plays no sound but still forwards to the panel.
		byte aEventKind = (byte)iObject;
		
		if( aEventKind == 0)
		{
			GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1,false,null ));
		}
		else if( aEventKind == 1)
		{
			GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(3,false,null ));
		}
		
		switch( mFuncKind )
		{
		case GNewMainUI.FuncKind.Fight:
			GFightStageUI.BackBtnClick(null);
			break;
		case GNewMainUI.FuncKind.Hero:
			GHeroUI.BackBtnClick(null);
			break;
		case GNewMainUI.FuncKind.Store:
			break;
		case GNewMainUI.FuncKind.Lottery:
			break;
		case GNewMainUI.FuncKind.Friend:
			GFriendUI.BackBtnClick(null);
			break;
		case GNewMainUI.FuncKind.Other:
			break;
		case GNewMainUI.FuncKind.PvP:
			GHeroUI.BackBtnClick(null);
			break;
		}
	}
	
	/// <summary>
	/// ConfirmDelClick
	/// </summary>
	public static void ConfirmDelClick(object iObject)
	{
		// Only the Friend panel acts. It opens a confirmation box with string 287, and that box's
		// OK button calls DelFriendMsgClick.
		GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1,false,null ));

		switch( mFuncKind )
		{
		case GNewMainUI.FuncKind.Fight:
			break;
		case GNewMainUI.FuncKind.Hero:
			break;
		case GNewMainUI.FuncKind.Store:
			break;
		case GNewMainUI.FuncKind.Lottery:
			break;
		case GNewMainUI.FuncKind.Friend:
			GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox("", GLoadFileMgr.pStringsFile.GetTextByID(287) , new OnUIButtonEvent( DelFriendMsgClick ), null , 1f , -120f ));
			break;
		case GNewMainUI.FuncKind.Other:
			break;
		}		
	}
	
	/// <summary>
	/// InfoBackBtnClick
	/// </summary>
	public static void InfoBackBtnClick(object iObject)
	{
		// Hides the panel and clears mShowPlusEffect, which ends the ShowEggPlus loop at its next
		// check.
		GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(3,false,null ));
		mInformationUI.SetActive( false );
		mShowPlusEffect = false;

		// When the tutorial record stands at stage 61, closing this panel advances the tutorial.
		rPlayerTeachSaveType aSaveData = GLoadFileMgr.pPlayerTeachSaveFile.GetRecordByID( 1 ) ;
		if( aSaveData != null )
		{
			if( aSaveData.Stage == 61 )
			{
				GNewPlayerTeachUI.SetNewPlayerStage();
			}
		}
		// If the share view is still open, the views that TakePicture hid are restored before the
		// close is forwarded.
		if(mInfoShareObj.activeSelf)
		{
			Extension.FindChild(mInformationUI,"Hero").gameObject.SetActive( true );
			Extension.FindChild(mInformationUI,"title").gameObject.SetActive( true );
			Extension.FindChild(mInformationUI,"under").gameObject.SetActive( true );
			Extension.FindChild(mInformationUI,"War_BK_01a").gameObject.SetActive( true );
			
			GLotteryUI.SetMainPanelAct(true);
		
			mInfoShareObj.SetActive(false);
			Extension.FindChild(mUI,"MainUI_Top").gameObject.SetActive( true );
			Extension.FindChild(mUI,"MainUI_Btn").gameObject.SetActive( true );
			Extension.FindChild(mUI,"MainUi_sWord").gameObject.SetActive( true );
			mInformationUI.GetComponent<BoxCollider>().enabled = true;
		}
		
		switch( mFuncKind )
		{
		case GNewMainUI.FuncKind.Fight:
			GFightStageUI.InfoBackBtnClick();
			break;
		case GNewMainUI.FuncKind.Hero:
			GHeroUI.InfoBackBtnClick();
			break;
		case GNewMainUI.FuncKind.Store:
			break;
		case GNewMainUI.FuncKind.Lottery:
			break;
		case GNewMainUI.FuncKind.Friend:
			GFriendUI.InfoBackBtnClick();
			break;
		case GNewMainUI.FuncKind.Other:
			GOtherUI.InfoBackBtnClick();
			break;
		case GNewMainUI.FuncKind.PvP:
			GHeroUI.InfoBackBtnClick();
			break;
		}	
		
	}

	/// <summary>
	/// OpenSelectPetInfo
	/// </summary>
	public static void OpenSelectPetInfo( rItemType iItemType , byte iPostMessage = 0)
	{
		// An ItemID of 0 returns before anything is shown.
		if( iItemType.ItemID == 0 )
		{
			return ;
		}
		
		mInformationUI.SetActive( true );
		mInfoIconAttrObj.gameObject.SetActive( true );
		//Information 攻擊力、生命力、恢復力、技能
		//攻擊力plus、生命力plus
		//Information 水彩
		UnityEngine.GameObject aWaterColorObj = mInformationUI.transform.FindChild("under/Share_water_01a").gameObject;
		aWaterColorObj.gameObject.SetActive( false ) ;
		//Information Hero Data
		rPetType aPetType = GLoadFileMgr.pPetFile.GetRecordByID( (int)iItemType.ItemID );
		if( aPetType == null )
		{
			return ;
		}
		
		UnityEngine.GameObject aTexture = mInformationUI.transform.FindChild("Hero").gameObject;
		if( aTexture == null )
		{
			return ;
		}
		aTexture.transform.localPosition = new Vector3( 0 , aPetType.Height ,- 3 ) ;
		UITexture aUITexture = aTexture.GetComponent<UITexture>();
		if( aUITexture == null )
		{
			return ;
		}
		// The figure is scaled to its texture size times SizeRate percent: a 512 by 600 texture at
		// SizeRate 80 becomes 409.6 by 480. UnloadUnusedAssets runs right after the texture swap.
		aUITexture.mainTexture = GGameEngine.GameMgr.GetFigurePic( aPetType.Photo );
		Resources.UnloadUnusedAssets();
		if( aUITexture.mainTexture != null )
		{
			aTexture.transform.localScale = new Vector3( aUITexture.mainTexture.width * ( aPetType.SizeRate / 100f ) , aUITexture.mainTexture.height * ( aPetType.SizeRate / 100f ) , 0 );
		}
		
		// The stats come from the icon's PetAttr after SetNpcAttr and SetPlusAttr. ShowEggPlus
		// later moves those stats to the total labels and reuses these three labels for the bonus
		// amounts.
		mInfoIconAttrObj.SetNpcAttr( mInfoIconAttrObj.transform.localPosition.x , mInfoIconAttrObj.transform.localPosition.y , iItemType.ItemID , (byte)iItemType.ItemLV , iItemType.HP_PlusValue , iItemType.ATK_PlusValue , iItemType.REV_PlusValue , null );
		mInfoIconAttrObj.SetPlusAttr( iItemType.HP_AttrPlusValue , iItemType.ATK_AttrPlusValue , iItemType.REV_AttrPlusValue );
		Extension.LocalPostion( mInfoIconObj , new   Vector3 (mInfoIconObj.transform.localPosition.x,mInfoIconObj.transform.localPosition.y,-1));
		mInfoIconObj.transform.localPosition = new Vector3 (mInfoIconObj.transform.localPosition.x,mInfoIconObj.transform.localPosition.y,-1);

		mInfoLV_Label.text = iItemType.ItemLV.ToString();
		
		mInfoHp_Label.text = mInfoIconAttrObj.GetHP().ToString();
		mInfoAtk_Label.text = mInfoIconAttrObj.GetAtk().ToString();
		mInfoREV_Label.text = mInfoIconAttrObj.GetRcv().ToString();
		
		// 攻擊力加乘
		if( iItemType.ATK_PlusValue > 0) 
		{
			// Each plus label shows (+n) only for a positive value and is hidden otherwise. The
			// three attribute-plus labels below follow the same rule.
			mInfoAtkPlus_Label.text = "(+" + iItemType.ATK_PlusValue + ")";
			mInfoAtkPlus_Label.gameObject.SetActive(true);
		}
		else
		{
			mInfoAtkPlus_Label.gameObject.SetActive(false);
		}
		// HP加乘
		if( iItemType.HP_PlusValue > 0 )
		{
			mInfoHPPlus_Label.text = "(+" + iItemType.HP_PlusValue + ")";
			mInfoHPPlus_Label.gameObject.SetActive(true);
		}
		else
		{
			mInfoHPPlus_Label.gameObject.SetActive(false);
		}
		// REV加乘
		if( iItemType.REV_PlusValue > 0)
		{
			mInfoREVPlus_Label.text = "(+" + iItemType.REV_PlusValue + ")";
			mInfoREVPlus_Label.gameObject.SetActive(true);
		}
		else
		{
			mInfoREVPlus_Label.gameObject.SetActive(false);
		}
		
		//設定屬性加乘
		if( iItemType.HP_AttrPlusValue > 0 )
		{
			mInfoHP_AttrPlus_Label.text = "(+" + iItemType.HP_AttrPlusValue + ")";
			mInfoHP_AttrPlus_Label.gameObject.SetActive(true);
		}
		else
		{
			mInfoHP_AttrPlus_Label.gameObject.SetActive(false);
		}
		if( iItemType.ATK_AttrPlusValue > 0)
		{
			mInfoATK_AttrPlus_Label.text = "(+" + iItemType.ATK_AttrPlusValue + ")";
			mInfoATK_AttrPlus_Label.gameObject.SetActive(true);
		}
		else
		{
			mInfoATK_AttrPlus_Label.gameObject.SetActive(false);
		}
		if( iItemType.REV_AttrPlusValue > 0)
		{
			mInfoREV_AttrPlus_Label.text = "(+" + iItemType.REV_AttrPlusValue + ")";
			mInfoREV_AttrPlus_Label.gameObject.SetActive(true);
		}
		else
		{
			mInfoREV_AttrPlus_Label.gameObject.SetActive(false);
		}
		//出隊費用
		
			if( aPetType != null )
			{
				mInfoName_Label.text = aPetType.NAME;
				mInfoNo_Label.text = "NO." + aPetType.ID;
				mInfoMaxLV_Label.text = "/" + aPetType.MaxLV;
			    mInfoCost_Label.text = GLoadFileMgr.pStringsFile.GetTextByID( 171 ) + ":" + aPetType.Cost;

				if( aPetType.SubHeroType > 0 )
				{
					// HeroType indexes mHeroTypeName. When SubHeroType is above 0, the label shows
					// the main type and the sub type joined by a slash.
					string aInfoStr = GLoadFileMgr.pStringsFile.GetTextByID( mHeroTypeName[(byte)aPetType.HeroType] );
					aInfoStr = aInfoStr + "/" + GLoadFileMgr.pStringsFile.GetTextByID( mHeroTypeName[(byte)aPetType.SubHeroType] );
					mInfoPetType_Label.text = aInfoStr;
				}
				else
				{
					mInfoPetType_Label.text = GLoadFileMgr.pStringsFile.GetTextByID( mHeroTypeName[ (byte)aPetType.HeroType ] );
				}
				// Stars below Rarity are shown: Rarity 4 lights stars 0 to 3 and hides stars 4 to
				// 6.
				for( byte i = 0; i < 7; ++i )
				{
					if( i < aPetType.Rarity )
					{
						mInfoStarObj[i].SetActive(true);
					}
					else
					{
						mInfoStarObj[i].SetActive(false);
					}
				}
				
				//按鈕技能
				rPetSkillType aPetSkillType = GLoadFileMgr.pPetSkillFile.GetRecordByID( (int)aPetType.Skill_ID );
				if( aPetSkillType != null )
				{
					// The cooldown shown is InitCD reduced by one for each skill level above 1, so
					// InitCD 10 at SkillLV 3 shows 8. The bracketed hex tags are NGUI color codes,
					// closed by [-].
					mInfoSkCD_Label.text = "[a5ff74]" + GLoadFileMgr.pStringsFile.GetTextByID( 211 ) + ":" + (aPetSkillType.InitCD - ( iItemType.SkillLV - 1 ) )  + "[-]";
					// Skill levels below SkillMaxLV show the number; at or above the maximum the
					// label reads Max.
					if( iItemType.SkillLV < aPetSkillType.SkillMaxLV )
					{
						mInfoSkLv_Label.text = "[a5ff74]Lv:" + iItemType.SkillLV + "[-]";
					}
					else
					{
						mInfoSkLv_Label.text = "[a5ff74]Lv:Max[-]";
					}
				}
				else
				{
					mInfoSkCD_Label.text = "";
					mInfoSkLv_Label.text = "";
				}
				
			}
			
		mInfoLSkName_Label.text = "[fff799]" + GLoadFileMgr.pStringsFile.GetTextByID( 230 ) + ":" + GLoadFileMgr.pPetLSkillFile.GetSkillNameByID(aPetType.LSkill_ID) + "[-]";
		mInfoLSkExplain_Label.text = "[ffffff]" + GLoadFileMgr.pPetLSkillFile.GetSkillMemoByID(aPetType.LSkill_ID) + "[-]";
		mInfoSkName_Label.text = "[fff799]" + GLoadFileMgr.pStringsFile.GetTextByID( 212 ) + ":" + GLoadFileMgr.pPetSkillFile.GetSkillNameByID(aPetType.Skill_ID) + "[-]";
		mInfoSkExplain_Label.text =  "[ffffff]" + GLoadFileMgr.pPetSkillFile.GetSkillMemoByID(aPetType.Skill_ID) + "[-]";
		mItemType = iItemType;
		//設定可顯示資訊長度
		mInformationUI.GetComponent<UIPanel>().Refresh();
		//為蛋類加乘數值
		GGameEngine.Mono.StartCoroutine(ShowEggPlus());
		//初次
		if (GMark.Is( GGameEngine.GameMgr.mBaseType.CommonSF , 3997) == true && DefineProgram.mIsOpenAskFB && iPostMessage != 0)
		{
			// The share prompt appears only when mark 3997 is set, Facebook prompts are on and the
			// caller passed a nonzero iPostMessage. YesShare starts TakePicture, and NoThx turns
			// the panel's collider back on.
			GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox("" , aPetType.NAME + GLoadFileMgr.pStringsFile.GetTextByID( 421 ) , new OnUIButtonEvent( YesShare ), new OnUIButtonEvent( NoThx) , 1f , -100f ));
		}
	}
	
	/// <summary>
	/// TakePicture
	/// </summary>
	public static System.Collections.IEnumerator TakePicture()
	{
		// For language ID 2 the logo sprite is switched before the capture.
		UnityEngine.GameObject aTitleObj = mInformationUI.transform.FindChild("Sprite (logo_01a)").gameObject;
		if( aTitleObj == null)
		{
			yield break;
		}
		if (DefineProgram.mLanguageID == 2)
		{
			UISprite aSprite = aTitleObj.GetComponent<UISprite>();
			if ( aSprite == null )
			{
				yield break;
			}
			aSprite.spriteName = "FTP_HKlogo_01a";
		}
		
		UnityEngine.GameObject aBackObj  = mInformationUI.transform.FindChild("title/Btn_back").gameObject;
		if( aBackObj == null)
		{                                                     
			yield break;
		}
	
		// The logo is shown and the back button hidden for one drawn frame so the capture includes
		// the logo and not the button. Afterwards both are switched back.
		aTitleObj.SetActive( true );
		aBackObj.SetActive( false );
		yield return new WaitForEndOfFrame();
		yield return GGameEngine.Mono.StartCoroutine(TakeScreen());
		yield return new WaitForEndOfFrame();
		aTitleObj.SetActive( false );
		aBackObj.SetActive( true );
		//開始整體漸變
		mInformationUI.GetComponent<BoxCollider>().enabled = false;
		Extension.FindChild(mInformationUI,"Hero").gameObject.SetActive( false );
		Extension.FindChild(mInformationUI,"title").gameObject.SetActive( false );
		Extension.FindChild(mInformationUI,"under").gameObject.SetActive( false );
		Extension.FindChild(mInformationUI,"War_BK_01a").gameObject.SetActive( false );
		//隱藏下方頭框
		GLotteryUI.SetMainPanelAct(false);
		//開啟截圖畫面
		mInfoShareObj.SetActive(true);
		Extension.FindChild(mUI,"MainUI_Top").gameObject.SetActive( false );
		Extension.FindChild(mUI,"MainUI_Btn").gameObject.SetActive( false );
		Extension.FindChild(mUI,"MainUi_sWord").gameObject.SetActive( false );
		mInfoShareWord.text = string.Empty;
		//閃圖
		yield return GGameEngine.Mono.StartCoroutine(PicEffect());
	}
	
	/// <summary>
	/// PicEffect
	/// </summary>
    public static System.Collections.IEnumerator PicEffect()
	{
		// Shrinks Hero_Pic from 640 by 800 toward 512 by 640 in integer steps of 25 and 32, one
		// step per frame, reading the scale back each time. The sizes run 615x768, 590x736,
		// 565x704, 540x672 and 515x640. The y check then snaps it to 512x640, and the loop ends
		// after five frames.
		int StartX = 640;
		int StartY = 800;
		int MoveX = StartX;
		int MoveY = StartY;
		int FinalX = 512;
		int FinalY = 640;
		int RunEffectSec = 5;
		
		while(MoveX != FinalX && MoveY != FinalY)
		{
			Extension.LocalScale( mInfoShareObj.transform.FindChild("Hero_Pic").gameObject , new Vector3((MoveX-((StartX-FinalX)/RunEffectSec)),(MoveY-((StartY-FinalY)/RunEffectSec)),-5));
			yield return new WaitForEndOfFrame();
		    MoveX = (int)mInfoShareObj.transform.FindChild("Hero_Pic").gameObject.transform.localScale.x;
		    MoveY = (int)mInfoShareObj.transform.FindChild("Hero_Pic").gameObject.transform.localScale.y;
			if(MoveX <= FinalX || MoveY <= FinalY)
			{
				MoveX = FinalX ;
				MoveY = FinalY ;
				Extension.LocalScale( mInfoShareObj.transform.FindChild("Hero_Pic").gameObject , new Vector3(MoveX,MoveY,-5));
			} 
		}
	}
	
	/// <summary>
	/// ScreenShot
	/// </summary>
	public static void YesShare( object iObject )
	{
		// Starts the capture and the share view; it is wired as the yes button of the share
		// prompt.
		GGameEngine.Mono.StartCoroutine(TakePicture()) ;
	}
	
	/// <summary>
	/// NoThx
	/// </summary>
	public static void NoThx( object iObject )
	{
		// Declining only turns the Information collider back on.
		mInformationUI.GetComponent<BoxCollider>().enabled = true;
	}
	
	/// <summary>
	/// ScreenShot
	/// </summary>
	public static void SendPostImage( object iObject )
	{
		// ScreenshotEncode reaches its end without a yield, so StartCoroutine runs it to
		// completion here. It finishes before the lines below repeat its restoration and open the
		// confirmation box with string 429.
		GGameEngine.Mono.StartCoroutine(ScreenshotEncode());
		Extension.FindChild(mInformationUI,"Hero").gameObject.SetActive( true );
		Extension.FindChild(mInformationUI,"title").gameObject.SetActive( true );
		Extension.FindChild(mInformationUI,"under").gameObject.SetActive( true );
		Extension.FindChild(mInformationUI,"War_BK_01a").gameObject.SetActive( true );
		GLotteryUI.SetMainPanelAct(true);
		Extension.FindChild(mUI,"MainUI_Top").gameObject.SetActive( true );
		Extension.FindChild(mUI,"MainUI_Btn").gameObject.SetActive( true );
		Extension.FindChild(mUI,"MainUi_sWord").gameObject.SetActive( true );
		mInformationUI.GetComponent<BoxCollider>().enabled = true;
		mInfoShareObj.SetActive(false);
		
		GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn( 
		string.Empty, 
		GLoadFileMgr.pStringsFile.GetTextByID( 429 ) , 
		null ,
		1f ,
		1 ,
		-100 ));
	}

	/// <summary>
	/// SetConfirmAct
	/// </summary>
	public static void SetConfirmAct(bool iBool )
	{
		mConfirmObj.SetActive( iBool );
		// The panel is refreshed right after it is toggled so that it redraws in its new state.
		mConfirmObj.GetComponent<UIPanel>().Refresh();
	}
	
	/// <summary>
	/// SetConfirmTitleAct
	/// </summary>
	public static void SetConfirmTitleAct( bool iBool )
	{
		// aBool records the title's previous state. Only a change from hidden to shown advances
		// the tutorial stage.
		bool aBool = mConfirmTitleObj.activeSelf;
		mConfirmTitleObj.SetActive( iBool );

		// Hiding tweens the info panel back to x 1001.7 over mMoveTime. Showing first snaps it
		// there, so each slide-in starts from the same point, then tweens it to x 1.7.
		if( !iBool )
		{
			TweenPosition.Begin(mConfirmInfoPanel,mMoveTime,new Vector3(1001.7345f , -10.58736f , 0));
		}
		else
		{
			Extension.LocalPostion( mConfirmInfoPanel , new Vector3(1001.7345f , -10.58736f , 0) );

			TweenPosition.Begin(mConfirmInfoPanel,mMoveTime,new Vector3(1.734495f , -10.58736f , 0));
		}
		
		if((aBool == false) && (iBool == true))
		{
			GNewPlayerTeachUI.SetNewPlayerStage();
		}
	}

	/// <summary>
	/// OpenConfirmUI
	/// </summary>
	public static void OpenConfirmUI( rItemType iItemType , string iTitle , string iIDName = "" , string iBtnTitle = "" , byte iKind = 0)
	{                     
		// The delete button is hidden first, and only kind 1 shows it. Kind 1 also sets the
		// confirm caption to string 288, and kind 2 sets it to string 307 inside a color tag; both
		// override iBtnTitle.
		mConfirmTitleLabel.text = iTitle;
		if( iBtnTitle != string.Empty )
		{
			mConfirmBtnTitle_Label.text = iBtnTitle;
		}
		else
		{
			mConfirmBtnTitle_Label.text = GLoadFileMgr.pStringsFile.GetTextByID( 226 );
		}
		
		Extension.FindChild( mConfirmInfoPanel, "BtnPanel/Button_delete").gameObject.SetActive( false );
		
		if( iKind != 0 )
		{
			if( iKind == 1 )
			{
				mConfirmBtnTitle_Label.text = GLoadFileMgr.pStringsFile.GetTextByID( 288 );
				Extension.FindChild( mConfirmInfoPanel, "BtnPanel/Button_delete").gameObject.SetActive( true );
			}
			else if( iKind == 2 )
			{
				mConfirmBtnTitle_Label.text = "[fb8930]" + GLoadFileMgr.pStringsFile.GetTextByID( 307 ) + "[-]";
				Extension.FindChild( mConfirmInfoPanel, "BtnPanel/Button_delete").gameObject.SetActive( false );
			}
		}
		
		// With no pet record, only the titles change and the rest of the panel keeps its previous
		// contents.
		rPetType aPetType = GLoadFileMgr.pPetFile.GetRecordByID( (int)iItemType.ItemID );
		if( aPetType != null )
		{
			mConfirmPetAttr.SetNpcAttr( mConfirmPetAttr.transform.localPosition.x , mConfirmPetAttr.transform.localPosition.y , iItemType.ItemID , (byte)iItemType.ItemLV , iItemType.HP_PlusValue , iItemType.ATK_PlusValue , iItemType.REV_PlusValue , null );
			mConfirmPetAttr.SetPlusAttr( iItemType.HP_AttrPlusValue , iItemType.ATK_AttrPlusValue , iItemType.REV_AttrPlusValue );
			
			Extension.LocalPostion( mConfirmIconObj , new   Vector3 (mConfirmIconObj.transform.localPosition.x,mConfirmIconObj.transform.localPosition.y,-1));
			
			string aLV = string.Empty;
			string aSkLv = string.Empty;
			mSkillPicObj.SetActive( false );
			mLSkillPicObj.SetActive( false );
			mBothSkillPicObj.SetActive( false );

			// One skill icon is shown: the combined icon when both skills exist, otherwise the
			// icon of the one skill present, or none.
			if( aPetType.Skill_ID > 0 && aPetType.LSkill_ID > 0 )
			{
				mBothSkillPicObj.SetActive( true );
			}
			else if( aPetType.Skill_ID > 0 )
			{
				mSkillPicObj.SetActive( true );
			}
			else if( aPetType.LSkill_ID > 0 )
			{
				mLSkillPicObj.SetActive( true );
			}

			// The values label and the captions label are built line by line so they stay aligned.
			// Level 12 of 50 with skill level 2 below its maximum gives 12, 2, HP, attack and
			// recovery. The captions are LV:, string 101, then strings 102 to 104. With no skill
			// level or no skill record, both second lines are blank.
			if( iItemType.ItemLV != aPetType.MaxLV )
			{
				aLV = iItemType.ItemLV.ToString() + "\n";
			}
			else
			{
				aLV = "Max\n";
			}
			
			if( iItemType.SkillLV > 0 )
			{
				rPetSkillType aPetSkillType = GLoadFileMgr.pPetSkillFile.GetRecordByID( (int)aPetType.Skill_ID );
				if( aPetSkillType != null )
				{
					if( iItemType.SkillLV < aPetSkillType.SkillMaxLV )
					{
						aLV = aLV + iItemType.SkillLV.ToString() + "\n";
					}
					else
					{
						aLV = aLV + "Max\n";
					}			
					aSkLv =  "LV:\n" + GLoadFileMgr.pStringsFile.GetTextByID( 101 ) + ":\n";
				}
				else
				{
					aLV = aLV + "\n";
					aSkLv = "LV:" + "\n" + "\n";
				}
			}
			else
			{
				aLV = aLV + "\n";
				aSkLv = "LV:" + "\n" + "\n";
			}
			
			
			mConfirmLv_Label.text = aLV + mConfirmPetAttr.GetHP() + "\n" + mConfirmPetAttr.GetAtk() + "\n" + mConfirmPetAttr.GetRcv();
			mConfirmSK_Label.text = aSkLv
			+ GLoadFileMgr.pStringsFile.GetTextByID( 102 ) + ":\n"
			+ GLoadFileMgr.pStringsFile.GetTextByID( 103 ) + ":\n"
			+ GLoadFileMgr.pStringsFile.GetTextByID( 104 );

			if( iIDName != string.Empty )
			{
				// When an ID name is given, it goes on its own line above the pet name.
				mConfirmHeroName_Label.text = iIDName + "\n" + aPetType.NAME;
			}
			else
			{            		
				mConfirmHeroName_Label.text = aPetType.NAME;
			}
		}
	}
	#endregion
	#region	FuncUI函式
	/// <summary>
	/// 設定FunKind
	/// </summary>
	public static void SetFuncKind(object iObject)
	{
		// Payload 1 joins the PvP team and payload 2 leaves it, both through the hero panel. Any
		// other value only plays the sound.
		GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1,false,null ));

		byte aEventKind = (byte)iObject;
		if( aEventKind == 1 )
		{
			//出隊編成
			GHeroUI.GoInPvPTeam(null);
		}
		else if( aEventKind == 2 )
		{
			GHeroUI.LeavePvPTeam(null);
		}
	}
	
	/// <summary>
	/// 按鈕切換介面
	/// </summary>
	public static void FunBtnClick( object iObject )
	{
		// The payload must be a boxed byte holding the target FuncKind value, as registered in
		// Init.
		GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1,false,null ));
		
		GGameEngine.Mono.StartCoroutine(UIMove( (byte)iObject ));
	}
	
	/// <summary>
	/// UIMove
	/// </summary>
	public static System.Collections.IEnumerator UIMove( byte NewFuncKind )
	{
		// Requests that arrive while a move is running are dropped, not queued.
		if( mIsMoveOver )
		{
			mIsMoveOver = false;
			//設定背景音樂
			yield return GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pMusicMgr.PlayMusic("CreateRole",true,0.8f));	
			// The order matters. The old panel hears of the switch, the pause lets it react, and
			// its menu is hidden only if the kind really changes. mFuncKind is updated before the
			// target menu is opened and polled.
			UIMoveOut( NewFuncKind ) ;
			yield return new WaitForSeconds(mUIMoveTime);
			if( (byte)(int)mFuncKind != NewFuncKind )
			{
				SetPanelActive();
			}
			mFuncKind = (GNewMainUI.FuncKind)NewFuncKind ;
			yield return GGameEngine.Mono.StartCoroutine(OpenFuncUI( NewFuncKind ));
			yield return GGameEngine.Mono.StartCoroutine(CheckUIInitStatus());

			// On the Fight panel with teaching on, mark 3997 not set and tutorial stage 1,
			// pictures 1 and 2 are shown before the panel returns to its top stage.
			if( mFuncKind == GNewMainUI.FuncKind.Fight && DefineProgram.mIsOpenTeach && GMark.Is( GGameEngine.GameMgr.mBaseType.CommonSF , 3997 ) == false)
			{
				rPlayerTeachSaveType aTeachData = GLoadFileMgr.pPlayerTeachSaveFile.GetRecordByID( 1 ) ;			
    			if( aTeachData.Stage == 1 )
				{
                    int[] PicID = new int[2] { 1, 2 };

                    yield return GGameEngine.Mono.StartCoroutine(GShow.OpenTextures( PicID, null));

					yield return new WaitForSeconds(mUIMoveTime);
				}					
			}
			
			
			// mIsMoveOver is released last, after UIMoveIn and the tutorial step, so Update stays
			// paused for the whole switch.
			UIMoveIn();
			GNewPlayerTeachUI.SetNewPlayerStage();
			mIsMoveOver = true;
		}
	}

	/// <summary>
	/// UIMoveOut
	/// </summary>
	public static void UIMoveOut( byte iNewFuncKind )
	{
		// Gives the current panel the old and new kinds before a switch. PvP notifies both the PvP
		// panel and the hero panel.
		switch( mFuncKind )
		{
		case GNewMainUI.FuncKind.Fight:
			GFightStageUI.CheckStage( (byte)(int)mFuncKind , iNewFuncKind );
			break;
		case GNewMainUI.FuncKind.Hero:
			GHeroUI.CheckStage( (byte)(int)mFuncKind , iNewFuncKind );
			break;
		case GNewMainUI.FuncKind.Store:
			GStoreUI.CheckStage( (byte)(int)mFuncKind , iNewFuncKind );
			break;
		case GNewMainUI.FuncKind.Lottery:
			GLotteryUI.CheckStage( (byte)(int)mFuncKind , iNewFuncKind );
			break;
		case GNewMainUI.FuncKind.Friend:
			GFriendUI.CheckStage( (byte)(int)mFuncKind , iNewFuncKind );
			break;
		case GNewMainUI.FuncKind.Other:
			GOtherUI.CheckStage( (byte)(int)mFuncKind , iNewFuncKind );
			break;
		case GNewMainUI.FuncKind.PvP:
			GPvPStageUI.CheckStage((byte)(int)mFuncKind , iNewFuncKind);
			GHeroUI.CheckStage( (byte)(int)mFuncKind , iNewFuncKind );
			break;
		}
		
	}

	/// <summary>
	/// 擴充背包
	/// </summary>
	public static void ExpansionBag(object iObject)
	{
		// Below 30 stones in total, a prompt (string 125) offers buying stones or going back to
		// the fight stage. Otherwise a buy request of type 2 is sent. mIsBuyBag is set in both
		// cases.
		uint aBuyNum = GGameEngine.GameMgr.mBaseType.GoldMoney.Fake + GGameEngine.GameMgr.mBaseType.GoldMoney.Real;
		if (aBuyNum < 30)
		{
			GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox("" , 
			GLoadFileMgr.pStringsFile.GetTextByID( 125 ) , 
			new OnUIButtonEvent( GotoBuyStone ) , 
			new OnUIButtonEvent( GoToFightStage ) ,
			1f ,
			SpacingPosY
			));
		}
		else
		{
			GGameEngine.GameMgr.pSocketMgr.Send_34_9_SendInterFaceBuy(2, 0, 0, 0, 0 , 0 , 0 , 0 , 0 );
		}
		mIsBuyBag = true;
	}
	
	/// <summary>
	/// GoToFightStage
	/// </summary>
	public static void GoToFightStage(object iObject)
	{
		// Acts only after ExpansionBag. It sends the Fight or Lottery panel back to its top stage
		// through event 2, then clears the flag.
		if( !mIsBuyBag )
		{
			return ;
		}
		if( mFuncKind == GNewMainUI.FuncKind.Fight )
		{
			GGameEngine.Mono.StartCoroutine(UIIsOpenAndRunEvent( (byte)((int)FuncKind.Fight) , (byte)2 ));
		}		
		
		if( mFuncKind == GNewMainUI.FuncKind.Lottery )
		{
			GGameEngine.Mono.StartCoroutine(UIIsOpenAndRunEvent( (byte)((int)FuncKind.Lottery) , (byte)2 ));
		}
		mIsBuyBag = false;
	}

	/// <summary>
	/// oPenPetMix
	/// </summary>
	public static void OpenPetMix(object iObject)
	{
		// Jumps to the hero panel and opens its mix screen (event 3).
		GGameEngine.Mono.StartCoroutine(UIIsOpenAndRunEvent( (byte)((int)FuncKind.Hero) , (byte)3 ));
	}
	
	/// <summary>
	/// OpenSellPet
	/// </summary>
	public static void OpenSellPet(object iObject)
	{
		// Jumps to the hero panel and opens its sell screen (event 4).
		GGameEngine.Mono.StartCoroutine(UIIsOpenAndRunEvent( (byte)((int)FuncKind.Hero) , (byte)4 ));
	}
	
	/// <summary>
	/// GotoBuyStone
	/// </summary>
	public static void GotoBuyStone(object iObject)
	{
		// Jumps to the store panel and runs the stone purchase (event 5).
		GGameEngine.Mono.StartCoroutine(UIIsOpenAndRunEvent( (byte)((int)FuncKind.Store) , (byte)5 ));
	}
	
	/// <summary>
	/// GotoBuyStoneForPvP
	/// </summary>
	public static void GotoBuyStoneForPvP(object iObject)
	{
		// The PvP menu is hidden here before the jump to the store.
		if( GGUIController.FindMenu( "PvPStageUI" ) != null )
		{
			GGUIController.HideMenu( "PvPStageUI" );
		}
		GGameEngine.Mono.StartCoroutine(UIIsOpenAndRunEvent( (byte)((int)FuncKind.Store) , (byte)5 ));
	}
	
	/// <summary>
	/// 開啟商人之店
	/// </summary>
	public static System.Collections.IEnumerator GoToStore()
	{
		// aOldFuncKind is read when the coroutine starts. After StoreUI is shown and the buy-point
		// flow begins, the menu matching that kind is hidden for Fight, Hero or Lottery.
		GNewMainUI.FuncKind aOldFuncKind = mFuncKind;
		GGUIController.ShowMenu( "StoreUI" );
		GStoreUI.YesGotoBuyPoint(null);
		switch( aOldFuncKind )
		{
		case GNewMainUI.FuncKind.Fight:
			GGUIController.HideMenu( "FightStageUI" );
			break;
		case GNewMainUI.FuncKind.Hero:
			GGUIController.HideMenu( "HeroUI" );
			break;
		case GNewMainUI.FuncKind.Lottery:
			GGUIController.HideMenu( "LotteryUI" );
			break;
		}
		yield break;
	}
	
	/// <summary>
	/// 與英雄切換
	/// </summary>
	public static void GotoEditTeam(object iObject)
	{
		// Jumps to the hero panel and opens team editing (event 6).
		GGameEngine.Mono.StartCoroutine(UIIsOpenAndRunEvent( (byte)((int)FuncKind.Hero) , (byte)6 ));
	}
	
	/// <summary>
	/// CheckPingGateKind
	/// </summary>
	public static void CheckPingGateKind()
	{
		byte aPingGateKind = GGameEngine.GameMgr.mPingGateKind;
		
		// Only gate kind 1 starts the store's buy-point ping.
		if( aPingGateKind == (byte)1 )
		{
			GStoreUI.PingGateForBuyPoint();
		}
	}
	
	/// <summary>
	/// OpenPvPStage
	/// </summary>
	public static void OpenPvPStage()
	{
		// Switches to PvP with event 7, which hides the fight menu, opens the PvP top stage and
		// requests the PvP history.
		GGameEngine.Mono.StartCoroutine(UIIsOpenAndRunEvent( (byte)((int)FuncKind.PvP) , (byte)7 ));
	}
	
	/// <summary>
	/// 畫面功能回初始位置
	/// </summary>
	public static void UIMoveIn()
	{
		// Sends the new panel back to its top stage and lights its button. PvP restarts the PvP
		// view, pulses the Fight slot (index 0) and returns before SetFucBtnLight, whose index
		// must stay within the six slots.
		switch( mFuncKind )
		{
		case GNewMainUI.FuncKind.Fight:
			GFightStageUI.BackTopStage();
			break;
		case GNewMainUI.FuncKind.Hero:
			GHeroUI.BackTopStage();
			break;
		case GNewMainUI.FuncKind.Store:
			GStoreUI.BackTopStage();
			break;
		case GNewMainUI.FuncKind.Lottery:
			GLotteryUI.BackTopStage();
			break;
		case GNewMainUI.FuncKind.Friend:
			GFriendUI.BackTopStage();
			break;
		case GNewMainUI.FuncKind.Other:
			GOtherUI.BackTopStage();
			break;
		case GNewMainUI.FuncKind.PvP:
			GGameEngine.Mono.StartCoroutine(GPvPStageUI.GetBackToPvP());
			mLightFrameObj[0].SetActive( true ) ;
			mLightFrameObj[0].GetComponent<UISprite>().alpha = 1;
			TweenAlpha.Begin(mLightFrameObj[0],1,0.1f);
			mLightFrameObj[0].GetComponent<TweenAlpha>().style = UITweener.Style.PingPong;
			return;
		}
		SetFucBtnLight();
	}
	
	/// <summary>
	/// 開啟指定功能介面
	/// </summary>
	public static System.Collections.IEnumerator OpenFuncUI( byte iFuncKind )
	{
		// Each case opens the menu with its Finish_OpenMenu and Free callbacks, hides it at once
		// so the caller decides when it shows, and waits mUIMoveTime. A menu that already exists
		// is left as it is with no wait, and kinds without a case do nothing.
		switch( (FuncKind)iFuncKind )
		{
		case GNewMainUI.FuncKind.Fight:
			//開啟戰鬥頁面
			if( GGUIController.FindMenu( "FightStageUI" ) == null )
			{
				yield return GGameEngine.Mono.StartCoroutine(GGUIController.OpenMenu( 
				GGameEngine.Mono, 
				"FightStageUI" , 
				new OpenMenuEvent( GFightStageUI.Finish_OpenMenu ) , 
				new CloseMenuEvent( GFightStageUI.Free ) ));
				
				GGUIController.HideMenu( "FightStageUI" );	
				
				yield return new WaitForSeconds(mUIMoveTime);
			}
			break;
		case GNewMainUI.FuncKind.Hero:
			//開啟英雄頁面
			if( GGUIController.FindMenu( "HeroUI" ) == null )
			{
				yield return GGameEngine.Mono.StartCoroutine(GGUIController.OpenMenu( 
				GGameEngine.Mono, 
				"HeroUI" , 
				new OpenMenuEvent( GHeroUI.Finish_OpenMenu ) , 
				new CloseMenuEvent( GHeroUI.Free ) ));
				
				GGUIController.HideMenu( "HeroUI" );	
				yield return new WaitForSeconds(mUIMoveTime);
			}
			break;
		case GNewMainUI.FuncKind.Store:
			//開啟商店頁面
			if( GGUIController.FindMenu( "StoreUI" ) == null )
			{
				yield return GGameEngine.Mono.StartCoroutine(GGUIController.OpenMenu( 
				GGameEngine.Mono, 
				"StoreUI" , 
				new OpenMenuEvent( GStoreUI.Finish_OpenMenu ) , 
				new CloseMenuEvent( GStoreUI.Free ) ));
				
				GGUIController.HideMenu( "StoreUI" );	
				yield return new WaitForSeconds(mUIMoveTime);
			}
			break;
		case GNewMainUI.FuncKind.Lottery:
			//開啟獎勵頁面
			if( GGUIController.FindMenu( "LotteryUI" ) == null )
			{
				yield return GGameEngine.Mono.StartCoroutine(GGUIController.OpenMenu( 
				GGameEngine.Mono, 
				"LotteryUI" , 
				new OpenMenuEvent( GLotteryUI.Finish_OpenMenu ) , 
				new CloseMenuEvent( GLotteryUI.Free ) ));
				
				GGUIController.HideMenu( "LotteryUI" );
				yield return new WaitForSeconds(mUIMoveTime);
			}
			break;
		case GNewMainUI.FuncKind.Friend:
			//開啟好友頁面
			if( GGUIController.FindMenu( "FriendUI" ) == null )
			{
				yield return GGameEngine.Mono.StartCoroutine(GGUIController.OpenMenu(
				GGameEngine.Mono,
				"FriendUI" ,
				new OpenMenuEvent( GFriendUI.Finish_OpenMenu ) , 
				new CloseMenuEvent( GFriendUI.Free ) ));
				
				GGUIController.HideMenu( "FriendUI" );
				yield return new WaitForSeconds(mUIMoveTime);
			}
			break;
		case GNewMainUI.FuncKind.Other:
			//開啟其他頁面
			if( GGUIController.FindMenu( "OtherUI" ) == null )
			{
				yield return GGameEngine.Mono.StartCoroutine(GGUIController.OpenMenu(
				GGameEngine.Mono,
				"OtherUI" ,
				new OpenMenuEvent( GOtherUI.Finish_OpenMenu ) , 
				new CloseMenuEvent( GOtherUI.Free ) ));
				
				GGUIController.HideMenu( "OtherUI" );
				yield return new WaitForSeconds(mUIMoveTime);
			}
			break;
		case GNewMainUI.FuncKind.PvP:
			//開啟對戰頁面
			if( GGUIController.FindMenu( "PvPStageUI" ) == null )
			{
				yield return GGameEngine.Mono.StartCoroutine( GGUIController.OpenMenu( 
				GGameEngine.Mono , 
				"PvPStageUI" , 
				new OpenMenuEvent( GPvPStageUI.Finish_OpenMenu ) , 
				new CloseMenuEvent( GPvPStageUI.Free ) ) );
				
				GGUIController.HideMenu( "PvPStageUI" );	
				yield return new WaitForSeconds(mUIMoveTime);
			}
			break;
		}
	}
	
	/// <summary>
	/// SetPanelActive
	/// </summary>
	public static void SetPanelActive()
	{
		// Hides the menu of the current mFuncKind before a switch. PvP also hides the hero and
		// fight menus when they exist.
		switch( mFuncKind )
		{
		case GNewMainUI.FuncKind.Fight:
			GGUIController.HideMenu( "FightStageUI" );
			break;
		case GNewMainUI.FuncKind.Hero:
			GGUIController.HideMenu( "HeroUI" );
			break;
		case GNewMainUI.FuncKind.Store:
			GGUIController.HideMenu( "StoreUI" );
			break;
		case GNewMainUI.FuncKind.Lottery:
			GGUIController.HideMenu( "LotteryUI" );
			break;
		case GNewMainUI.FuncKind.Friend:
			GGUIController.HideMenu( "FriendUI" );
			break;
		case GNewMainUI.FuncKind.Other:
			GGUIController.HideMenu( "OtherUI" );
			break;
		case GNewMainUI.FuncKind.PvP:
			GGUIController.HideMenu( "PvPStageUI" );
			if( GGUIController.FindMenu( "HeroUI" ) != null )
			{
				GGUIController.HideMenu( "HeroUI" );
			}
			if( GGUIController.FindMenu( "FightStageUI" ) != null )
			{
				GGUIController.HideMenu( "FightStageUI" );
			}
			break;
		}
	}
	#endregion
	#region	MainUI更新

	public static void ShowExpLabel( bool iPress , object iObject )
	{
		// Does nothing before Init has found the frame. Otherwise the frame is shown while pressed
		// and hidden on release.
		if( mExpFrame == null )
		{
			return ;
		}
		if( iPress )
		{
			mExpFrame.SetActive( true ) ;
		}
		else
		{
			mExpFrame.SetActive( false ) ;
		}
	}

	/// <summary>
	/// 刷新玩家名稱
	/// </summary>
	public static void UpdatePlayerName()
	{
		// Copies the player name into the top label again, for example after the name changes.
		mNameLabel.text = (string)GGameEngine.GameMgr.mBaseType.Name ;
	}
	
	/// <summary>
	/// 刷新等級
	/// </summary>
	public static void UpdateLV()
	{
		// Like the other refresh methods, it does nothing before Init raises mIsInitOver. The
		// label is string 159 followed by the level.
		if( !mIsInitOver )
		{
			return ;
		}
		mLevelLabel.text = GLoadFileMgr.pStringsFile.GetTextByID( 159 ) + GGameEngine.GameMgr.mBaseType.LV;
	}
	
	/// <summary>
	/// 刷新金錢
	/// </summary>
	public static void UpdateMoney()
	{
		if( !mIsInitOver )
		{
			return ;
		}
		// The money label is rewritten from mBaseType.Money as plain text.
		mMoneyLabel.text = "" + GGameEngine.GameMgr.mBaseType.Money;
	}
	
	/// <summary>
	/// 刷新星石
	/// </summary>
	public static void UpdateMoneyPoint()
	{
		if( !mIsInitOver )
		{
			return ;
		}
		// The stone count is Real plus Fake, the same sum that ExpansionBag checks.
		mDiamondLabel.text = "" + ( GGameEngine.GameMgr.mBaseType.GoldMoney.Real + GGameEngine.GameMgr.mBaseType.GoldMoney.Fake);
	}
	
	/// <summary>
	/// 刷新「經驗值」
	/// </summary>
	public static void UpdateExp()
	{
		if( !mIsInitOver )
		{
			return ;
		}
		if( mExpSlider != null )
		{
			// Uses the level table row for the player's current level, and does nothing when that
			// row is missing.
			rPersonalType aPersonal = GLoadFileMgr.pPersonalFile.GetRecordByID( (int)GGameEngine.GameMgr.mBaseType.LV );
			if( aPersonal != null )
			{
				// The first line (string 138) shows CurrSumExp plus PlayerEXP.
				uint aNextNeedExp = aPersonal.CurrSumExp + GGameEngine.GameMgr.mBaseType.PlayerEXP;
				
				// The bar is PlayerEXP over NeedExp, so 150 of 400 gives 0.375.
				mExpSlider.sliderValue = (float)GGameEngine.GameMgr.mBaseType.PlayerEXP / (float)aPersonal.NeedExp ;
				string aStr = "" ;
				string aStr2 = "" ;
				// This check keeps the remaining amount from going negative. With NeedExp 400 and
				// PlayerEXP 150 the second line shows 250, and with PlayerEXP above NeedExp it
				// shows 0.
				if( aPersonal.NeedExp >= GGameEngine.GameMgr.mBaseType.PlayerEXP )
				{
					aStr = String.Format(GLoadFileMgr.pStringsFile.GetTextByID( 138 ) , aNextNeedExp );
					aStr2 = String.Format(GLoadFileMgr.pStringsFile.GetTextByID( 139 ) , (aPersonal.NeedExp - GGameEngine.GameMgr.mBaseType.PlayerEXP) );				
					mExpLabel.text =  aStr + "\n" + aStr2  ;
				}
				else
				{
					aStr = String.Format(GLoadFileMgr.pStringsFile.GetTextByID( 138 ) , aNextNeedExp );
					aStr2 = String.Format(GLoadFileMgr.pStringsFile.GetTextByID( 139 ) , 0 );				
					mExpLabel.text =  aStr + "\n" + aStr2 ;					
				}
				
				// The bubble sprite is 25 units wide per character of the longer line, so a
				// 14-character line gives 350.
				if( aStr.Length > aStr2.Length )
				{
					Extension.LocalScale( mExpSprite , new Vector3( aStr.Length * 25 , 100 , 1 ) ) ;
				}
				else
				{
					Extension.LocalScale( mExpSprite , new Vector3( aStr2.Length * 25 , 100 , 1 ) ) ;
				}
			}
		}
	}
	
	/// <summary>
	/// 刷新剩餘時間
	/// </summary>
	public static void UpdateTime()
	{
		if( !mIsInitOver )
		{
			return ;
		}
		// When stamina is at or above the level's CurrStamina, the timer label is hidden and the
		// method returns.
		rPersonalType aPersonal = GLoadFileMgr.pPersonalFile.GetRecordByID( (int)GGameEngine.GameMgr.mBaseType.LV );
		
		if( aPersonal != null )
		{
			if( GGameEngine.GameMgr.mBaseType.Stamina >= aPersonal.CurrStamina )
			{
				if( mTimeLabel != null )
				{
					mTimeLabel.gameObject.SetActive( false );
				}
				return ;
			}			
		}
		
		// With a StaminaUpdateTime of 0 or less, the timer label is hidden.
		if( GGameEngine.GameMgr.mBaseType.StaminaUpdateTime > 0d )
		{			
			if( mTimeLabel != null )
			{
				mTimeLabel.gameObject.SetActive( true );
			}
			
			// The 86400 factor turns a difference of day fractions into seconds: the gap from
			// server time to StaminaUpdateTime plus a fixed offset, rounded up by one. The offset
			// alone gives about 600 seconds.
			double aCanLvUpTime = ( GGameEngine.GameMgr.mBaseType.StaminaUpdateTime + 0.0069444444961845875) - GGameEngine.GameMgr.pServerTime;
			aCanLvUpTime *= 86400;//24*60*60
			mReciprocalTime = (int)(aCanLvUpTime + 1);
			
			byte aMin = (byte)(mReciprocalTime/60);
			byte aSec = (byte)(mReciprocalTime%60);

			// At ten minutes or more the seconds are dropped from the count as well as from the
			// label. For example, 755 seconds (12:35) becomes 720 and shows 12:00.
			if( aMin >= 10 && aSec > 0 )
			{
				mReciprocalTime = mReciprocalTime - aSec;
				aSec = 0;
			}
			
			if( mTimeLabel != null )
			{
				// Seconds are zero-padded and minutes are not, so 5 minutes 7 seconds shows 5:07.
				if( aMin < 10) 
				{
					if(  aSec < 10)
					{
						mTimeLabel.text = "" + aMin + ":0" + aSec  ;
					}
					else
					{
						mTimeLabel.text = "" + aMin + ":" + aSec  ;
					}
    			}
				else 
				{
					if( aSec < 10)
					{
						mTimeLabel.text = "" + aMin + ":0"+ aSec ;
					}
					else
					{
						mTimeLabel.text =  "" +  aMin + ":" + aSec ;
					}
				}
			}
			
		}
		else
		{
			if( mTimeLabel != null )
			{
				mTimeLabel.gameObject.SetActive( false );
			}
		}
	}
	/// <summary>
	/// 刷新體力
	/// </summary>
	public static void UpdatemStamina()
	{
		if( !mIsInitOver )
		{
			return ;
		}
		
		if( mStaminaLabel != null )
		{
			// The label reads stamina/maximum (+items): 45 of 60 with 2 items gives 45/60 (+2).
			// The slider below gets 45 / 60 = 0.75.
			rPersonalType aPersonal = GLoadFileMgr.pPersonalFile.GetRecordByID( (int)GGameEngine.GameMgr.mBaseType.LV );
			if( aPersonal != null )
			{
				mStaminaLabel.text = "" + GGameEngine.GameMgr.mBaseType.Stamina + "/" + aPersonal.CurrStamina;
			}					
			else
			{
				mStaminaLabel.text = GGameEngine.GameMgr.mBaseType.Stamina + "/0";
			}
			mStaminaLabel.text = mStaminaLabel.text + " (+" + mStaminaItemNum + ")";
		}
		if( mStaSlider != null )
		{
			rPersonalType aPersonal = GLoadFileMgr.pPersonalFile.GetRecordByID( (int)GGameEngine.GameMgr.mBaseType.LV );
			if( aPersonal != null )
			{
				mStaSlider.sliderValue = (float)GGameEngine.GameMgr.mBaseType.Stamina / (float)aPersonal.CurrStamina ;
			}					
			else
			{
				mStaSlider.sliderValue = GGameEngine.GameMgr.mBaseType.Stamina / GGameEngine.GameMgr.mBaseType.Stamina;
			}
		}
		// UpdateTime runs afterwards so the countdown matches the new stamina.
		UpdateTime();
	}

	public static void UpdateFriendAppearTime(int iFriendManID)
	{
		// Pushes a helper friend's next appearance forward from server time by a step chosen from
		// the saved level gap, then saves the record and recounts the available friends. A gap of
		// 35 adds 0.0833. Gaps of 10 or below, negative ones included, add the smallest step. It
		// returns early when no record exists.
		rFriendAppearSaveType aData = new rFriendAppearSaveType();
		aData = GLoadFileMgr.pFriendAppearSaveFile.GetDataByManID(iFriendManID);
		if(aData == null)
		{
			return;
		}
		
		
		int aLvGap = aData.LvGap;
		
		if( aLvGap > 50)
		{
			aData.NextAppearTime = GGameEngine.GameMgr.pServerTime + 0.125;
		}
		else if( aLvGap > 40 && aLvGap <= 50)
		{
			aData.NextAppearTime = GGameEngine.GameMgr.pServerTime + 0.1041666641831398;
		}
		else if( aLvGap > 30 && aLvGap <= 40)
		{
			aData.NextAppearTime = GGameEngine.GameMgr.pServerTime + 0.0833333358168602;
		}
		else if( aLvGap > 20 && aLvGap <= 30)
		{
			aData.NextAppearTime = GGameEngine.GameMgr.pServerTime + 0.0625;
		}
		else if( aLvGap > 10 && aLvGap <= 20)
		{
			aData.NextAppearTime = GGameEngine.GameMgr.pServerTime + 0.0416666679084301;
		}
		else
		{
			aData.NextAppearTime = GGameEngine.GameMgr.pServerTime + 0.02083333395421505;
		}
		
		// The record is deleted and added again under its own ID rather than edited in place.
		GLoadFileMgr.pFriendAppearSaveFile.DelDataByManID( iFriendManID );
		GLoadFileMgr.pFriendAppearSaveFile.AddData( aData.ID , aData);
		

		UpdateFriendDataNum() ;
	}


	/// <summary>
	/// 刷新好友資訊
	/// </summary>
	public static void UpdateFriendDataNum()
	{
		// Rebuilds the list of available help friends. Each slot with a friend gets an appear
		// record keyed by slot number i + 1. New records start available (NextAppearTime 0), and
		// old ones become available once their time has passed. Available slots go into
		// mHelpFriendDataIdx in order, 1-based: if slots 0 and 2 qualify, it starts 1, 3 and the
		// count is 2.
		mFriendDataNum = 0;
		
		for( int i = 0 ; i < GGameEngine.GameMgr.mHelpFriendData.Length ; ++ i )
		{
			uint aFriendManID = GGameEngine.GameMgr.mHelpFriendData[i].FriendManID;
			ushort aFriendLv = GGameEngine.GameMgr.mHelpFriendData[i].FriendLv;
			if( aFriendManID > 0 )
			{
				rFriendAppearSaveType aData = new rFriendAppearSaveType();
				// LvGap is the friend's level minus the player's level, so it is negative for
				// friends of a lower level.
				int aGap = aFriendLv - GGameEngine.GameMgr.mBaseType.LV;
				aData.ID = (ushort)(i + 1);
				if( GLoadFileMgr.pFriendAppearSaveFile.GetDataByManID( (int)aFriendManID ) == null )
				{
					aData.FriendManID 	 		= (int)aFriendManID;
					aData.LvGap 			 	= aGap;
					aData.NextAppearTime 	    = 0.00 ;
				}
				else
				{
					aData = GLoadFileMgr.pFriendAppearSaveFile.GetDataByManID( (int)aFriendManID );
					aData.LvGap 				= aGap;
					if( aData.NextAppearTime < GGameEngine.GameMgr.pServerTime )
					{
						aData.NextAppearTime    = 0.00 ;
					}
					// The old record is removed before AddData, so the slot key holds a single
					// record.
					GLoadFileMgr.pFriendAppearSaveFile.DelDataByManID( (int)aFriendManID );
				}				
				GLoadFileMgr.pFriendAppearSaveFile.AddData( (ushort)(i + 1) , aData);
				if( aData.NextAppearTime == 0.00 )
				{
					GGameEngine.GameMgr.mHelpFriendDataIdx[ mFriendDataNum ] = (byte)(i+1);
					mFriendDataNum++ ;
				}
			}
		}
		
		UpdateStrangeFriendData() ;
	}

	/// <summary>
	/// Uses the same steps as UpdateFriendAppearTime, larger for a higher iLv: above 50 adds 0.125,
	/// and 10 or below adds 0.0208.
	/// </summary>
	public static double GetNextAppearTime(int iLv)
	{
		if( iLv > 50)
		{
			return GGameEngine.GameMgr.pServerTime + 0.125;
		}
		else if( iLv > 40 && iLv <= 50)
		{
			return GGameEngine.GameMgr.pServerTime + 0.1041666641831398;
		}
		else if( iLv > 30 && iLv <= 40)
		{
			return GGameEngine.GameMgr.pServerTime + 0.0833333358168602;
		}
		else if( iLv > 20 && iLv <= 30)
		{
			return GGameEngine.GameMgr.pServerTime + 0.0625;
		}
		else if( iLv > 10 && iLv <= 20)
		{
			return GGameEngine.GameMgr.pServerTime + 0.0416666679084301;
		}
		else
		{
			return GGameEngine.GameMgr.pServerTime + 0.02083333395421505;
		}
	}
	
	/// <summary>
	/// These steps run the other way. Above 50 adds the smallest offset (0.0833) and 10 or below
	/// adds the largest (0.625).
	/// </summary>
	public static double GetCanUseTime(int iLv)
	{
		if( iLv > 50)
		{
			return GGameEngine.GameMgr.pServerTime + 0.0833333358168602;
		}
		else if( iLv > 40 && iLv <= 50)
		{
			return GGameEngine.GameMgr.pServerTime + 0.1666666716337204;
		}
		else if( iLv > 30 && iLv <= 40)
		{
			return GGameEngine.GameMgr.pServerTime + 0.2916666567325592;
		}
		else if( iLv > 20 && iLv <= 30)
		{
			return GGameEngine.GameMgr.pServerTime + 0.375;
		}
		else if( iLv > 10 && iLv <= 20)
		{
			return GGameEngine.GameMgr.pServerTime + 0.4166666567325592;
		}
		else
		{
			return GGameEngine.GameMgr.pServerTime + 0.625;
		}
	}

	/// <summary>
	/// UpdateStrangeFriendData
	/// </summary>
	public static void UpdateStrangeFriendData()
	{
		// Asks the fight panel to check its claimable friend, but only once Init is done.
		if( !mIsInitOver )
		{
			return ;
		}
		GFightStageUI.CheckIsClaimFriend() ;
	}	
	
	/// <summary>
	/// UpdateStrangeFriendDataNum
	/// </summary>
	public static void UpdateStrangeFriendDataNum()
	{
		// Packs the stranger slots that have a friend into mStrangeFriendDataIdx as 1-based
		// indices and counts them in mStrangeFriendDataNum.
		mStrangeFriendDataNum = 0;
		
		for( int i = 0 ; i < GGameEngine.GameMgr.mStrangeFriendData.Length ; ++ i )
		{
			if( GGameEngine.GameMgr.mStrangeFriendData[i].FriendManID > 0 )
			{
				GGameEngine.GameMgr.mStrangeFriendDataIdx[ mStrangeFriendDataNum ] = (byte)(i+1);
				mStrangeFriendDataNum++ ;
			}
		}
		
		UpdateStrangeFriendData() ;
	}		
	
	/// <summary>
	/// 新寵獸Icon Num
	/// </summary>
	public static void UpdateGetNewPetNum( ushort iNum )
	{
		// Does nothing until Init has found the badge objects. Counts up to 99 show as numbers,
		// 100 or more show as N, and 0 hides the badge.
		if( mHeroNewNumLabel == null )
		{
			return;
		}				
		if( mHeroNewSprite == null )
		{
			return;
		}
		
		if( iNum > 0 )
		{                                  
			mHeroNewNumLabel.gameObject.SetActive( true ) ;
			if( iNum <= 99 )
			{
				mHeroNewNumLabel.text = iNum.ToString();
			}
			else
			{
				mHeroNewNumLabel.text = "N";
			}
			mHeroNewSprite.SetActive( true ) ;
		}
		else
		{
			mHeroNewNumLabel.gameObject.SetActive( false ) ;
			mHeroNewSprite.SetActive( false ) ;
		}
		
	}
	
	/// <summary>
	/// 新獎勵Icon Num
	/// </summary>
	public static void UpdateRewardTakeNum( ushort iNum )
	{
		// Follows the same badge rules as UpdateGetNewPetNum, applied to the lottery button.
		if( mLotteryNumLabel == null )
		{
			return;
		}				
		if( mLotteryNumSprite == null )
		{
			return;
		}
		
		if( iNum > 0 )
		{
			mLotteryNumLabel.gameObject.SetActive( true ) ;
			if( iNum <= 99 )
			{
				mLotteryNumLabel.text = iNum.ToString();
			}
			else
			{
				mLotteryNumLabel.text = "N";
			}
			mLotteryNumSprite.SetActive( true ) ;
		}
		else
		{
			mLotteryNumLabel.gameObject.SetActive( false ) ;
			mLotteryNumSprite.SetActive( false ) ;
		}
		
	}
	
	/// <summary>
	/// 刷新信件數量
	/// </summary>
	public static void UpdataNewLetterNum()
	{
		// Reads mail records by index from 0 to GetRecordAmount and adds those whose NewLetter is
		// 1 to mNewFriendAndLetterNum. It does not clear the count first and does not refresh the
		// badge.
		for( int i = 0 ;i <GLoadFileMgr.pMailSaveFile.GetRecordAmount();i++ )
		{
			rMailInfo aRecordAmount = GLoadFileMgr.pMailSaveFile.GetMailDataByID ( (ushort)i );
			if( aRecordAmount.NewLetter == 1)
			{
				mNewFriendAndLetterNum++;
			}
		}
	}
	
	public static void UpdateFriendLetterNewNum( int iNum )
	{
		// Adds iNum to the running count and shows the new total on the friend badge.
		mNewFriendAndLetterNum += iNum ;
		UpdateFriendNewNum((ushort)mNewFriendAndLetterNum )  ;
	}
	
	public static int GetNewMsgNum()
	{
		return mNewFriendAndLetterNum ;
	}
	
	/// <summary>
	/// 好友Icon Num
	/// </summary>
	public static void UpdateFriendNewNum( ushort iNum )
	{
		// The friend badge shows the full count with no 99 limit, and 0 hides it.
		if( mFriendNewNumLabel == null )
		{
			return;
		}				
		if( mFriendNewSprite == null )
		{
			return;
		}
		
		if( iNum > 0 )
		{
			mFriendNewNumLabel.gameObject.SetActive( true ) ;
			mFriendNewNumLabel.text = iNum.ToString();
			mFriendNewSprite.SetActive( true ) ;
		}
		else
		{
			mFriendNewNumLabel.gameObject.SetActive( false ) ;
			mFriendNewSprite.SetActive( false ) ;
		}
	}
	
	/// <summary>
	/// UpdateItemNum
	/// </summary>
	public static void UpdateItemNum()
	{
		// Sums every bag entry with ItemID 20004 and a positive quantity. Stamina is then redrawn
		// so the bracketed item count updates.
		mStaminaItemNum = 0;
		
		for( int i = 0 ; i < GGameEngine.GameMgr.mBaseType.ExtraItemBag.Length ; ++i )
		{
			if( GGameEngine.GameMgr.mBaseType.ExtraItemBag[i].ItemID == (int)20004 )
			{
				if( GGameEngine.GameMgr.mBaseType.ExtraItemBag[i].Quant > 0 )
				{
					mStaminaItemNum += GGameEngine.GameMgr.mBaseType.ExtraItemBag[i].Quant ;
				}
			}			
		}
		
		UpdatemStamina();
	}
	
	/// <summary>
	/// RaidClear 關卡掃蕩側面
	/// </summary>
	public static System.Collections.IEnumerator RaidClear()
	{
		// Clears the fight save, closes the login message box and opens the Clearing menu with its
		// own callbacks.
		GLoadFileMgr.pFightSaveFile.ClearData();
	    yield return GGameEngine.Mono.StartCoroutine(GMessageBoxUI.CloseLoginMessageBox(-50));
		yield return GGameEngine.Mono.StartCoroutine(GGUIController.OpenMenu( 
																			GGameEngine.Mono, 
																			"Clearing" , 
																			new OpenMenuEvent( GClearUI.Finish_OpenMenu ) , 
																			new CloseMenuEvent( GClearUI.Free ) ));
		
	}
	
	/// <summary>
	/// SetHideForRaids
	/// </summary>
	public static void SetHideForRaids()
	{
		// Hides the main button panel.
		Extension.FindChild(mUI,"MainUI_Btn").gameObject.SetActive( false ) ;
	}
	
	#region IconPic
	/// <summary>
	/// GetPetEggType
	/// </summary>
	public static string GetPetEggType( byte iStar )
	{
		// Stars 1 and 2 share one ring asset, stars 3 and 4 each get their own, and any other
		// value, including 0, falls to the default. The two 3D variants below use the same
		// grouping.
		string aPicName = string.Empty;
		switch( iStar )
		{
		case 1:
		case 2:
			aPicName = "16_Ring_White";
			break;
		case 3:
			aPicName = "16_Ring_Green";
			break;
		case 4:
			aPicName = "16_Ring_Blue";
			break;
		default:
			aPicName = "16_Ring_Purple";
			break;
		}
		return aPicName;
	}
	
	/// <summary>
	/// Get3DPetEggType
	/// </summary>
	public static string Get3DPetEggType( byte iStar )
	{
		string aPicName = string.Empty;
		switch( iStar )
		{
		case 1:
		case 2:
			aPicName = "Ball_w_3d_New";
			break;
		case 3:
			aPicName = "Ball_g_3d_New";
			
			break;
		case 4:
			aPicName = "Ball_b_3d_New";
			break;
		default:
			aPicName = "Ball_p_3d_New";
			break;
		}
		return aPicName;
	}

	public static string Get3DPetEggChild( byte iStar )
	{
		string aPicName = string.Empty;
		switch( iStar )
		{
		case 1:
		case 2:
			aPicName = "Ball_w_3d";
			break;
		case 3:
			aPicName = "Ball_g_3d";
			break;
		case 4:
			aPicName = "Ball_b_3d";
			break;
		default:
			aPicName = "Ball_p_3d";
			break;
		}
		return aPicName;
	}
	
	/// <summary>
	/// Get2DPetEggType
	/// </summary>
	public static string Get2DPetEggType( byte iStar , ushort iEggCount )
	{
		// Uses the same star grouping. An iEggCount of 0 picks the first name of each pair, and
		// any other count picks the second.
		string aPicName = string.Empty;
		switch( iStar )
		{
		case 1:
		case 2:
			if( iEggCount == 0 )
			{
				aPicName = "War_icon_03a";
			}
			else
			{
				aPicName = "War_icon_04a";
			}
			break;
		case 3:
			if( iEggCount == 0 )
			{
				aPicName = "War_icon_05a";

			}
			else
			{
				aPicName = "War_icon_06a";
			}
			break;
		case 4:
			if( iEggCount == 0 )
			{
				aPicName = "War_icon_07a";
			}
			else
			{
				aPicName = "War_icon_08a";
			}
			break;
		default:
			if( iEggCount == 0 )
			{
				aPicName = "War_icon_01a";
			}
			else
			{
				aPicName = "War_icon_02a";
			}
			break;
		}
		return aPicName;
	}	
	#endregion
	
	/// <summary>
	/// CallBackBtnClick
	/// </summary>
	public static void CallBackBtnClick()
	{
		// Forwards a back press with payload 1 to the current panel when its menu exists. PvP and
		// the modes without a button have no case.
		switch( mFuncKind )
		{
		case GNewMainUI.FuncKind.Fight:
			if( GGUIController.FindMenu( "FightStageUI" ) != null )
			{
				GFightStageUI.BackBtnClick( 1 );
			}
			break;
		case GNewMainUI.FuncKind.Hero:
			if( GGUIController.FindMenu( "HeroUI" ) != null )
			{
				GHeroUI.BackBtnClick( 1 );
			}
			break;
		case GNewMainUI.FuncKind.Store:
			if( GGUIController.FindMenu( "StoreUI" ) != null )
			{
				GStoreUI.BackBtnClick( 1 );
			}
			break;
		case GNewMainUI.FuncKind.Lottery:
			if( GGUIController.FindMenu( "LotteryUI" ) != null )
			{
				GLotteryUI.BackBtnClick( 1 );
			}
			break;
		case GNewMainUI.FuncKind.Friend:
			if( GGUIController.FindMenu( "FriendUI" ) != null )
			{
				GFriendUI.BackBtnClick( 1 );
			}
			break;
		case GNewMainUI.FuncKind.Other:
			if( GGUIController.FindMenu( "OtherUI" ) != null )
			{
				GOtherUI.BackBtnClick( 1 );
			}
			break;
		}
	}

	public static void Update()
	{
		// Nothing runs before Init is done or while a panel switch is in progress.
		if( !mIsInitOver || !mIsMoveOver )
		{
			return ;
		}
		// Only the current panel is ticked. In PvP the hero panel also ticks while
		// GPvPStageUI.mPvPIdx is 1.
		switch( mFuncKind )
		{
		case GNewMainUI.FuncKind.Fight:
			if( GGUIController.FindMenu( "FightStageUI" ) != null )
			{
				GFightStageUI.Update();
			}
			break;
		case GNewMainUI.FuncKind.Hero:
			if( GGUIController.FindMenu( "HeroUI" ) != null )
			{
				GHeroUI.Update() ;
			}
			break;
		case GNewMainUI.FuncKind.Store:
			if( GGUIController.FindMenu( "StoreUI" ) != null )
			{
				GStoreUI.Update() ;
			}
			break;
		case GNewMainUI.FuncKind.Lottery:
			if( GGUIController.FindMenu( "LotteryUI" ) != null )
			{
				GLotteryUI.Update() ;
			}
			break;
		case GNewMainUI.FuncKind.Friend:
			if( GGUIController.FindMenu( "FriendUI" ) != null )
			{
				GFriendUI.Update() ;
			}
			break;
		case GNewMainUI.FuncKind.Other:
			if( GGUIController.FindMenu( "OtherUI" ) != null )
			{
				GOtherUI.Update() ;
			}
			break;
		case GNewMainUI.FuncKind.PvP:
			if( GGUIController.FindMenu( "PvPStageUI" ) != null )
			{
				GPvPStageUI.Update();
			}
			if( GPvPStageUI.mPvPIdx == 1 )
			{
		        if( GGUIController.FindMenu( "HeroUI" ) != null )
				{
					GHeroUI.Update();
				}
			}
			break;
		}  
		
		//星石光Tween
		if( mStoneLightTime >= 0f )
		{
			// The light alternates: after 20 seconds hidden it appears at a fixed position for 1.5
			// seconds, then hides for 20 seconds again.
			mStoneLightTime -= Time.deltaTime ;
			if( mStoneLightTime <= 0f )
			{
				if( mStoneLightKind == (byte)0 )
				{
					mStoneLightKind = (byte)1;
					mStoneLightTime = 1.5f ;
					Extension.LocalPostion( mStoneLightObj , new Vector3( 161.779f , 456.011f , 0 ) ) ;
					mStoneLightObj.SetActive( true ) ;
				}
				else
				{
					mStoneLightKind = (byte)0;
					mStoneLightTime = 20f ;
					mStoneLightObj.SetActive( false );
				}
			}
		}
		
		//經驗值Meter倒數
		if( GGameEngine.GameMgr.mBaseType.StaminaUpdateTime > 0d && mReciprocalTime > 0 )
		{
			// Once per accumulated second the countdown drops by one and the label is rewritten in
			// UpdateTime's m:ss form. The accumulator restarts at 0, so any extra time past one
			// second is not carried over.
			mCumulationTime += Time.deltaTime ;
			if( mCumulationTime >= 1f )
			{
				mReciprocalTime --;
				mCumulationTime = 0f ;
				
				byte aMin = (byte)(mReciprocalTime/60);
				byte aSec = (byte)(mReciprocalTime%60);
				
				if( aMin < 10) 
				{
					if(  aSec < 10)
					{
						mTimeLabel.text = "" + aMin + ":0" + aSec  ;
					}
					else
					{
						mTimeLabel.text = "" + aMin + ":" + aSec ;
					}
    			}
				else 
				{
					if( aSec < 10)
					{
						mTimeLabel.text = "" + aMin + ":0"+ aSec ;
					}
					else
					{
						mTimeLabel.text =  "" +  aMin + ":" + aSec ;
					}
				}
			}
		}
		
		//戰鬥關卡回補次數倒數
		if( GGameEngine.GameMgr.mBaseType.FCT_UpdateTime > 0d && GFightStageUI.mReciprocalTime > 0 )
		{
			// The fight panel's refill countdown ticks the same way on its own fields, comparing
			// minutes with its mRecoverRaidsTime.
			GFightStageUI.mCumulationTime += Time.deltaTime ;
			if( GFightStageUI.mCumulationTime >= 1f )
			{
				GFightStageUI.mReciprocalTime --;
				GFightStageUI.mCumulationTime = 0f ;
				
				byte aMin = (byte)(GFightStageUI.mReciprocalTime/60);
				byte aSec = (byte)(GFightStageUI.mReciprocalTime%60);
				
				if( aMin < GFightStageUI.mRecoverRaidsTime) 
				{
					if(  aSec < 10)
					{
						GFightStageUI.mFCTime.text = "" + aMin + ":0" + aSec  ;
					}
					else
					{
						GFightStageUI.mFCTime.text = "" + aMin + ":" + aSec ;
					}
    			}
				else 
				{
					if( aSec < 10)
					{
						GFightStageUI.mFCTime.text = "" + aMin + ":0"+ aSec ;
					}
					else
					{
						GFightStageUI.mFCTime.text =  "" +  aMin + ":" + aSec ;
					}
				}
			}			
		}
		
		// The tutorial tick and the scrolling lines below wait for the end of Init.
		if( !mIsOpenOver )
		{
			return ;
		}
		
		if( GGUIController.FindMenu( "NewPlayerTeach" ) != null )
		{
			GNewPlayerTeachUI.Update();
		}
		
		// 跑馬燈狀態解析  start		
		if( aMsgList.Count > 0 )
		{
			// When the line is idle (none or End), the next queued message is loaded. After a
			// previous message (End) it starts scrolling at once and hides the rotating line;
			// after none it first waits in WaitTime.
			if( mMsgKind == GNewMainUI.MsgKind.none ||
		        mMsgKind == GNewMainUI.MsgKind.End )
			{
		   		mRunMsgLabel.text = aMsgList[0] ;
		   		aMsgList.RemoveAt( 0 );
		   		if( mMsgKind != GNewMainUI.MsgKind.none )
		   		{
		   			mMsgKind = GNewMainUI.MsgKind.RunToLeft ;
		   			mRunWord.SetActive( false ) ;
		   		}
		   		else
		   		{
					mMsgKind = GNewMainUI.MsgKind.WaitTime;
		   		}
			}
		}
		else
		{
			// With the queue empty and the line idle, the rotating line comes back and the state
			// returns to none, so the next message waits again.
			if( mMsgKind == GNewMainUI.MsgKind.none ||
		        mMsgKind == GNewMainUI.MsgKind.End )
			{
				if( !mRunWord.activeSelf )
				{
					mRunWord.SetActive( true );
					mMsgKind = GNewMainUI.MsgKind.none ;
				}
			}
		}
			
		switch( mMsgKind )
		{
		case GNewMainUI.MsgKind.WaitTime :
			// When the wait runs out, the message starts scrolling and the rotating line is
			// hidden.
			mWaitTime -= Time.deltaTime ;
			if( mWaitTime <= 0f )
			{
				mMsgKind = GNewMainUI.MsgKind.RunToLeft ;
				mRunWord.SetActive( false ) ;
			}
			break;
		case GNewMainUI.MsgKind.RunToLeft:
			if( mRunMsgLabel.text != string.Empty )
		    {
			   float aMoveParam = Time.deltaTime;
			   if( aMoveParam >= 0.02f)
			   {
				   aMoveParam = 0.02f;
			   }
			   // The message moves left at 1000 units per second of frame time. When it reaches x
			   // -295 it holds for 1.5 seconds.
			   mRunMsg.transform.localPosition = new Vector3( mRunMsg.transform.localPosition.x - (Time.deltaTime*1000) , mRunMsg.transform.localPosition.y , mRunMsg.transform.localPosition.z ) ;
		    }
			if( mRunMsg.transform.localPosition.x <= -295 )
			{
				mMsgKind = GNewMainUI.MsgKind.RunStop;
				mRunMsgTime = 1.5f;
			}
			break;
		case GNewMainUI.MsgKind.RunStop :
			mRunMsgTime -= Time.deltaTime;
			if( mRunMsgTime <= 0f )
			{
				mMsgKind = GNewMainUI.MsgKind.RunOut;
			}
			break;
		case GNewMainUI.MsgKind.RunOut : 
			// RunOut moves left at 100 units per second until the text's right end is past x -325;
			// with a relativeSize.x of 10 that is below -545. The text is then cleared, moved back
			// to (320, -360) and the state becomes End.
			mRunMsg.transform.localPosition = new Vector3( mRunMsg.transform.localPosition.x - Time.deltaTime*100 , mRunMsg.transform.localPosition.y , mRunMsg.transform.localPosition.z ) ;
			Vector2 aRelativeSize = mRunMsgLabel.relativeSize ;
			if( mRunMsg.transform.localPosition.x < (-325) - aRelativeSize.x * 22 )
			{
				mRunMsgLabel.text = string.Empty ;
				mRunMsg.transform.localPosition = new Vector3( 320 , -360 , 0 ) ;
				mMsgKind = GNewMainUI.MsgKind.End ;
			}
			// mWaitTime is refilled to 10 seconds on every RunOut frame, ready for the next
			// WaitTime.
			mWaitTime = 10f;
			break;
		}
		
		// When empty, the rotating line takes the next mRunwordString entry and wraps RunWordNum
		// to 0. Otherwise it moves 2 units per frame until it passes the same left limit, then
		// clears and returns to (320, -360, -5).
		if( mRunWord.activeSelf )
		{
			if( mRunWordLabel.text == string.Empty )
			{
				if(GGameEngine.GameMgr.mRunwordString.Count > 0 )
				{
					mRunWordLabel.text = GGameEngine.GameMgr.mRunwordString[RunWordNum];
					RunWordNum++ ;
				}
				
				
				if( RunWordNum >= GGameEngine.GameMgr.mRunwordString.Count )
				{
					RunWordNum =0;
				}
			}
			else
			{
				mRunWord.transform.localPosition = new Vector3( mRunWord.transform.localPosition.x - 2 , mRunWord.transform.localPosition.y , mRunWord.transform.localPosition.z ) ;
				Vector2 aRelativeSize2 = mRunWordLabel.relativeSize ;
				if( mRunWord.transform.localPosition.x < (-325) - aRelativeSize2.x * 22 )
				{
					mRunWordLabel.text = string.Empty ;
					mRunWord.transform.localPosition = new Vector3( 320 , -360 , -5 ) ;
				}
				
			}
		}
		// 跑馬燈狀態解析  end
	}
	
	/// <summary>
	/// ShowEggPlus 個蛋提示
	/// </summary>
	public static System.Collections.IEnumerator ShowEggPlus()
	{
		// The full stats move to the total labels, and the HP, attack and recovery labels are
		// reused for the egg bonus at 10, 5 and 3 per plus point. An HP_PlusValue of 3 shows +30.
		mInfoTotalHP_Lebel.text = mInfoIconAttrObj.GetHP().ToString();
		mInfoTotalAtk_Label.text = mInfoIconAttrObj.GetAtk().ToString();
		mInfoTotalRev_Label.text = mInfoIconAttrObj.GetRcv().ToString();
		mInfoHp_Label.text = "+" + mItemType.HP_PlusValue*10;
		mInfoAtk_Label.text = "+" + mItemType.ATK_PlusValue*5;
		mInfoREV_Label.text = "+" + mItemType.REV_PlusValue*3;
		mShowPlusEffect = true;
		float PlusTime = 0f;
		byte mPlusStage = (byte)0;
		// Runs a five-stage loop of about one second each until mShowPlusEffect is cleared. Stage
		// 0 shows totals and hides bonuses, 1 fades totals out, 2 fades bonuses in, 3 fades
		// bonuses out, and 4 fades totals back in. Stages 1 to 4 only touch stats with a positive
		// plus value, so the others keep showing their total.
		while(mShowPlusEffect)
		{
			PlusTime = PlusTime + Time.deltaTime;
			if((int)mPlusStage == 0)
			{
				if(PlusTime >= 1f)
				{
					PlusTime = 0f;
					mPlusStage = (byte)1;
				}
				//原始數值顯示
				mInfoTotalHP_Lebel.GetComponent<UILabel>().alpha = 1;
				mInfoTotalAtk_Label.GetComponent<UILabel>().alpha = 1;
				mInfoTotalRev_Label.GetComponent<UILabel>().alpha = 1;
				//增加數值隱藏
				mInfoHp_Label.GetComponent<UILabel>().alpha = 0;
				mInfoAtk_Label.GetComponent<UILabel>().alpha = 0;
				mInfoREV_Label.GetComponent<UILabel>().alpha = 0;
			}
			else if((int)mPlusStage == 1) 
			{
				if(PlusTime >= 1f)
				{
					// PlusTime is clamped to 1 so the last alpha of a stage is exactly 0 or 1. It
					// is then reset to 0 for the next stage.
					PlusTime = (float)1;
					mPlusStage = (byte)2;
				}
				//原始數值隱藏
				if(mItemType.HP_PlusValue > 0)
				    mInfoTotalHP_Lebel.GetComponent<UILabel>().alpha = (1f-PlusTime/1f)*1f;
				if(mItemType.ATK_PlusValue > 0)
				    mInfoTotalAtk_Label.GetComponent<UILabel>().alpha = (1f-PlusTime/1f)*1f;
				if(mItemType.REV_PlusValue > 0)
				    mInfoTotalRev_Label.GetComponent<UILabel>().alpha = (1f-PlusTime/1f)*1f;
				
				if((int)mPlusStage == 2)
				{
					PlusTime = (float)0;
				}
			}
			else if((int)mPlusStage == 2)
			{
				if(PlusTime >= 1f)
				{
					PlusTime = (float)1;
					mPlusStage = (byte)3;
				}
				//增加數值
				if(mItemType.HP_PlusValue > 0)
				    mInfoHp_Label.GetComponent<UILabel>().alpha = (PlusTime/1f)*1f;
				if(mItemType.ATK_PlusValue > 0)
				    mInfoAtk_Label.GetComponent<UILabel>().alpha = (PlusTime/1f)*1f;
				if(mItemType.REV_PlusValue > 0)
				    mInfoREV_Label.GetComponent<UILabel>().alpha = (PlusTime/1f)*1f;
				
				if((int)mPlusStage == 3)
				{
					PlusTime = (float)0;
				}
			}
			else if((int)mPlusStage == 3) 
			{
				if(PlusTime >= 1f)
				{
					PlusTime = (float)1;
					mPlusStage = (byte)4;
				}
				//增加數值
				if(mItemType.HP_PlusValue > 0)
				    mInfoHp_Label.GetComponent<UILabel>().alpha = (1f-PlusTime/1f)*1f;
				if(mItemType.ATK_PlusValue > 0)
				    mInfoAtk_Label.GetComponent<UILabel>().alpha = (1f-PlusTime/1f)*1f;
				if(mItemType.REV_PlusValue > 0)
				    mInfoREV_Label.GetComponent<UILabel>().alpha = (1f-PlusTime/1f)*1f;
				
				if((int)mPlusStage == 4)
				{
					PlusTime = (float)0;
				}
			}
			else if((int)mPlusStage == 4) 
			{
				if(PlusTime >= 1f)
				{
					PlusTime = (float)1;
					mPlusStage = (byte)5;	
				}
				//原始數值顯示
				if(mItemType.HP_PlusValue > 0)
				    mInfoTotalHP_Lebel.GetComponent<UILabel>().alpha = (PlusTime/1f)*1f;
				if(mItemType.ATK_PlusValue > 0)
				    mInfoTotalAtk_Label.GetComponent<UILabel>().alpha = (PlusTime/1f)*1f;
				if(mItemType.REV_PlusValue > 0)
				    mInfoTotalRev_Label.GetComponent<UILabel>().alpha = (PlusTime/1f)*1f;

				if((int)mPlusStage == 5)
				{
					PlusTime = (float)0;
					mPlusStage = (byte)0;
				}
			}
			yield return new WaitForEndOfFrame();
		}
	}
	#endregion	
	#region	合照
	/// <summary>
	/// WaitConnect
	/// </summary>
	public static System.Collections.IEnumerator WaitConnect()
	{
		// Waits up to 10 seconds, frame by frame, for pSocketMgr.mbReConnect, and on timeout ends
		// without sending. On Android a non-empty Facebook token is then sent with
		// Send_1_155_AccountToFB.
		float aWaitTime = 0 ;
		while( true )
		{
			aWaitTime += Time.deltaTime ;
			
			if( GGameEngine.GameMgr.pSocketMgr.mbReConnect )
			{
				break;
			}
			if( aWaitTime >= 10 )
			{
				yield break;
			}
			yield return new WaitForEndOfFrame();			
		}

		string token = string.Empty;
		if (Application.platform == RuntimePlatform.Android)
		{
			token = FacebookAndroid.getAccessToken();
			Debug.Log("session token received");
			if(token != null && token != ""){
			    GGameEngine.GameMgr.pSocketMgr.Send_1_155_AccountToFB(1, token);
			}
		}
	}
	
	/// <summary>
	/// sessionOpenedEvent
	/// </summary>
	public static void sessionOpenedEvent()
	{
		// On the login screen, an opened session completes a login with payload 2. Otherwise the
		// token is sent unless mark 3993 is already set.
		if( GGUIController.FindMenu( "LoginUI" ) != null )
		{
			GLoginUI.LoginBtnClick( (byte)2 );
			UnityEngine.Debug.Log( "Run LoginBtnClick" );
			return ;
		}

		if( GMark.Is( GGameEngine.GameMgr.mBaseType.CommonSF , 3993 ) )
		{
			return ;
		}
		GGameEngine.Mono.StartCoroutine(WaitConnect());		
	}
	
	/// <summary>
	/// loginFailedEvent
	/// </summary>
	public static void loginFailedEvent( P31Error error )
	{
		// On Android a failed login shows a one-button box with string 351; other platforms show
		// nothing.
		if (Application.platform == RuntimePlatform.Android)
		{
			GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn( 
		        string.Empty, 
		        GLoadFileMgr.pStringsFile.GetTextByID( 351 ) , 
		        null ,
		        1f ,
		        1 ,
		        -100 ));
		}
	}
	
	/// <summary>
	/// FaceBookPostHandler
	/// </summary>
	private static void FaceBookPostHandler( string error , object result )
	{
		// On Android a failed post asks for publish permissions again. Success runs GetSuccess to
		// repost, and failure shows GetFail's box.
		if( error != null )
		{
			Debug.LogError( error );
			if (Application.platform == RuntimePlatform.Android)
	        {
				FacebookManager.reauthorizationSucceededEvent += GetSuccess;
				FacebookManager.reauthorizationFailedEvent += GetFail;
				FacebookAndroid.reauthorizeWithPublishPermissions( new string[] { "publish_actions", "publish_stream"}, FacebookSessionDefaultAudience.EVERYONE );
			}
		}
		else
		{
			Prime31.Utils.logObject(result);
			//發文成功
		}
	}
	
	/// <summary>
	/// GetSuccess
	/// </summary>
	public static void GetSuccess()
	{
		string aType = string.Empty;
		
		string aLink = string.Empty;
		string aName = string.Empty;
		string aCaption = string.Empty;
		string aDescription = string.Empty;
		string aPicLink = string.Empty;
		
		string aSubTitle = string.Empty;
		string aIntroduction = string.Empty;
		
		// Repeats the daily post using the type-2 data. Post 1 opens a share dialog with link,
		// title, picture, subtitle and introduction. Any other value posts a message with a link,
		// where the message is Introduction and the name joins Title and Subtitle.
		rFBPostType aData = GLoadFileMgr.pFBPost.GetDailyPostData( (byte)DefineProgram.mLanguageID , 2);
		if( aData == null )
		{
			return;
		}
		if( aData.Post == 1 )
		{
			aLink = aData.Link;
			aName = aData.Title;
			aPicLink = aData.PICLink;
			aCaption = aData.Subtitle;
			aDescription = aData.Introduction;
			
			Dictionary<string, object>  postparams;
			postparams = new Dictionary<string, object>()
			{
				{"link", aLink},
				{"name", aName},
				{"picture", aPicLink},
				{"caption", aCaption},
				{"description", aDescription},
			};
			
			if (Application.platform == RuntimePlatform.Android)
		    {
        	    FacebookAndroid.showFacebookShareDialog( postparams );
        	}
		}
		else
		{
			aType = aData.Introduction ;
			aLink = aData.Link;
			aName = aData.Title + " " + aData.Subtitle;
			
			if (Application.platform == RuntimePlatform.Android)
		    {
				Facebook.instance.postMessageWithLink( aType , aLink , aName , FaceBookPostHandler );
		    }
		}
	}
	
	/// <summary>
	/// GetFail
	/// </summary>
	public static void GetFail( P31Error Error )
	{
		// Shows a one-button box with string 422 after permission was refused.
		Debug.Log( "GetFail" ) ;
		GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn( 
		        string.Empty, 
				GLoadFileMgr.pStringsFile.GetTextByID( 422 ) , 
		        null ,
		        1f ,
		        1 ,
		        -100 ));		
	}
	
	/// <summary>
	/// GNewMainUI_PostFaceBook
	/// </summary>
	public static void GNewMainUI_PostFaceBook()
	{
		// Asks with string 412 whether to post; the answer goes to YesPost or NoPost.
		GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox(string.Empty , 
			GLoadFileMgr.pStringsFile.GetTextByID( 412 ) , 
			new OnUIButtonEvent( YesPost ),
			new OnUIButtonEvent( NoPost ) ,
			1f ,
			-100f ));	
	}
	
	/// <summary>
	/// YesPost
	/// </summary>
	public static void YesPost( object iobject )
	{
		string aType = string.Empty;
		string aLink = string.Empty;
		string aName = string.Empty;
		string aCaption = string.Empty;
		string aDescription = string.Empty;
		string aPicLink = string.Empty;
		
		string aSubTitle = string.Empty;
		string aIntroduction = string.Empty;

		// Posts the same way as GetSuccess, except that the message form requires Post to be 2 and
		// other values post nothing. The normal start then continues unless the Lottery panel is
		// current, and a box's button sends mark 199 through SendOpenMark.
		rFBPostType aData = GLoadFileMgr.pFBPost.GetDailyPostData( (byte)DefineProgram.mLanguageID , 2);
		if( aData == null )
		{
			return;
		}
		if( aData.Post == 1 )
		{
			aLink = aData.Link;
			aName = aData.Title;
			aPicLink = aData.PICLink;
			aCaption = aData.Subtitle;
			aDescription = aData.Introduction;
			
			Dictionary<string, object>  postparams;
			postparams = new Dictionary<string, object>()
			{
				{"link", aLink},
				{"name", aName},
				{"picture", aPicLink},
				{"caption", aCaption},
				{"description", aDescription},
			};
			
			if (Application.platform == RuntimePlatform.Android)
		    {
        	    FacebookAndroid.showFacebookShareDialog( postparams );
        	}
		}
		else if( aData.Post == 2 )
		{
		    aType = aData.Introduction ;
		    aLink = aData.Link;
		    aName = aData.Title + " " + aData.Subtitle;
		    
		    if (Application.platform == RuntimePlatform.Android)
	        {
				Facebook.instance.postMessageWithLink( aType , aLink , aName , FaceBookPostHandler );
			}
		}
		
		if( mFuncKind != GNewMainUI.FuncKind.Lottery )
		{
			GNewMainUI_CheckStage() ;
		}
		GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn( 
		        string.Empty, 
		        GLoadFileMgr.pStringsFile.GetTextByID( 429 ) , 
		        new OnUIButtonEvent( SendOpenMark ) ,
		        1f ,
		        1 ,
		        -100 ));	
	}
	
	/// <summary>
	/// SendOpenMark
	/// </summary>
	public static void SendOpenMark(object iObject )
	{
		// Sends mark 199, the mark PostMsgClick checks before its second prompt.
		ushort[] aMarks = new ushort[1];
		aMarks[0]       = 199 ;
		GGameEngine.GameMgr.pSocketMgr.Send_34_20_FinishTeach( 1 , aMarks ) ;
	}
	
	/// <summary>
	/// NoPost
	/// </summary>
	public static void NoPost( object iobject )
	{
		Debug.Log( "不PO文章" ) ;
		// Declining only continues the normal start, unless the Lottery panel is current.
		if( mFuncKind != GNewMainUI.FuncKind.Lottery )
		{
			GNewMainUI_CheckStage() ;
		}
	}
	
	/// <summary>
	/// GNewMainUI_PostFirstFB
	/// </summary>
	public static void GNewMainUI_PostFirstFB()
	{
		// Asks with string 411; the answer goes to YesDoIt or NoDoIt.
		GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox(string.Empty , 
		GLoadFileMgr.pStringsFile.GetTextByID( 411 ) , 
		new OnUIButtonEvent( YesDoIt ),
		new OnUIButtonEvent( NoDoIt ),
		1f ,
		-100f ));
	}
	
	/// <summary>
	/// YesDoIt
	/// </summary>
	public static void YesDoIt( object iObject )
	{
		// Uses the newborn post data. The introduction's format placeholder receives the player's
		// ManID minus 100000000, converted by GOtherUI.ConvertToN with 36.
		rFBPostType aData = GLoadFileMgr.pFBPost.GetNewBornData( (byte)DefineProgram.mLanguageID , 1 );
		if( aData == null )
		{
			return;
		}
		//***組好再傳出去，至於是否Facebook貼文的功能就交由玩家決定
		string  aLink = aData.Link;
		string  aName = aData.Title;
		string  aPicLink = aData.PICLink;
		string  aSubTitle = aData.Subtitle;
		string  aIntroduction  = string.Format( aData.Introduction , GOtherUI.ConvertToN( (int)GGameEngine.GameMgr.mBaseType.ManID - 100000000 , 36 ) );
		
		Dictionary<string , object> postparams;
		postparams = new Dictionary<string , object>()
		{
			{ "link" , aLink} ,
			{ "name" , aName} ,
			{ "picture" , aPicLink} ,
			{ "caption" , aSubTitle} ,
			{ "description" , aIntroduction}
		};
		
		//抬頭,internet連結,描述
		if( Application.platform == RuntimePlatform.Android )
		{
			FacebookAndroid.showFacebookShareDialog( postparams );
		}
		
		// As with YesPost, the normal start continues, and a box's button sends mark 3988 through
		// SendOpenMark2.
		if( mFuncKind != GNewMainUI.FuncKind.Lottery )
		{
			GNewMainUI_CheckStage();
		}
		
		GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn( string.Empty , GLoadFileMgr.pStringsFile.GetTextByID( 429 ) , new OnUIButtonEvent( SendOpenMark2 ) , 1f , 1 , - 100 ));
	}
	
	/// <summary>
	/// SendOpenMark2
	/// </summary>
	public static void SendOpenMark2( object iObject )
	{
		// Sends mark 3988, the mark PostMsgClick checks before its first prompt.
		ushort[] aMarks = new ushort[1];
		aMarks[0] = 3988;
		GGameEngine.GameMgr.pSocketMgr.Send_34_20_FinishTeach( 1 , aMarks );
	}
	
	/// <summary>
	/// NoDoIt
	/// </summary>
	public static void NoDoIt( object iObject )
	{
		Debug.Log( "拒絕發布" );
		
		// Declining only continues the normal start, unless the Lottery panel is current.
		if( mFuncKind != GNewMainUI.FuncKind.Lottery )
		{
			GNewMainUI_CheckStage();
		}
	}
	
	/// <summary>
	/// FaceBookPostImageHandler
	/// </summary>
	private static void FaceBookPostImageHandler( string error , object result )
	{
		// Works like FaceBookPostHandler, but a granted permission reposts the image through
		// GetPostSuccess.
		if( error != null )
		{
			Debug.LogError( error );
			if (Application.platform == RuntimePlatform.Android)
	        {
				FacebookManager.reauthorizationSucceededEvent += GetPostSuccess;
				FacebookManager.reauthorizationFailedEvent += GetFail;
				FacebookAndroid.reauthorizeWithPublishPermissions( new string[] { "publish_actions", "publish_stream"}, FacebookSessionDefaultAudience.EVERYONE );
			}
		}
		else
		{
			Prime31.Utils.logObject(result);
		}
	}
	
	/// <summary>
	/// GetPostSuccess
	/// </summary>
	public static void GetPostSuccess()
	{
		Debug.Log( "GetPostSuccess" );
		// Reposts mPostImageBytes with the share caption followed by string 430. With no stored
		// bytes, nothing is sent.
		if (Application.platform == RuntimePlatform.Android && mPostImageBytes != null)
		{
			Facebook.instance.postImage( mPostImageBytes, mInfoShareWord.text + " " + GLoadFileMgr.pStringsFile.GetTextByID( 430 ) , FaceBookPostImageHandler );
		}
	}
	#endregion
	#region	對Facebook貼圖
	/// <summary>
	/// TakeScreen()
	/// </summary>
	public static System.Collections.IEnumerator TakeScreen()
	{
		//***取得畫面開啟之外框與標題
		string mScreenName = string.Empty;
		// Captures the screen minus a sixth of its height, centered. At 480 by 800, CutRange is
		// 133 and a 480 by 667 RGB image is read from y 66. ReadPixels runs after
		// WaitForEndOfFrame so the frame is fully drawn.
		int CutRange = 0;
		//480x800
		CutRange = Screen.height/6; 
		yield return new WaitForEndOfFrame();
        //取中
		mInfoTexture = new UnityEngine.Texture2D( Screen.width , Screen.height - CutRange , TextureFormat.RGB24 , false );	
		mInfoTexture.ReadPixels(new UnityEngine.Rect( 0 , CutRange / 2 , Screen.width , Screen.height - CutRange ),0,0);
		mInfoTexture.Apply();
		yield return 0;
		byte[] bytes = mInfoTexture.EncodeToPNG();			
		mScreenName = "Screen.png" ;
		// The PNG is written to persistentDataPath/Screen.png, which ScreenshotEncode reads back
		// and deletes. The texture itself is shown in the share view's Hero_Pic.
		System.IO.File.WriteAllBytes( UnityEngine.Application.persistentDataPath  +  "/" + mScreenName , bytes );
		mInfoShareObj.transform.FindChild("Hero_Pic").GetComponent<UITexture>().mainTexture = mInfoTexture;
	}
	
	/// <summary>
	/// ScreenshotEncode() 截圖
	/// </summary>
	public static System.Collections.IEnumerator ScreenshotEncode()
	{
		//***取得畫面開啟之外框與標題
		string mScreenName = string.Empty;
		// Needs TakeScreen to have run first, because it reads mInfoTexture and the saved file.
		// The freshly encoded bytes are replaced by the file's contents before posting.
		byte[] bytes = mInfoTexture.EncodeToPNG();
		mScreenName = "Screen.png" ;
		string pathToImage = UnityEngine.Application.persistentDataPath  +  "/" + mScreenName ;
		bytes = System.IO.File.ReadAllBytes( pathToImage );
		mPostImageBytes = bytes;
		
		if (Application.platform == RuntimePlatform.Android)
        {
			Facebook.instance.postImage( bytes, mInfoShareWord.text + " " + GLoadFileMgr.pStringsFile.GetTextByID( 430 ) , FaceBookPostImageHandler );
		}
		
		// After posting, the texture is destroyed and the file deleted, and the views that
		// TakePicture hid are shown again.
		UnityEngine.Object.DestroyObject( mInfoTexture );
		System.IO.File.Delete( UnityEngine.Application.persistentDataPath  +  "/" + mScreenName );
		
		Extension.FindChild(mInformationUI,"Hero").gameObject.SetActive( true );
		Extension.FindChild(mInformationUI,"title").gameObject.SetActive( true );
		Extension.FindChild(mInformationUI,"under").gameObject.SetActive( true );
		Extension.FindChild(mInformationUI,"War_BK_01a").gameObject.SetActive( true );
		GLotteryUI.SetMainPanelAct(true);
		mInfoShareObj.SetActive(false);
		Extension.FindChild(mUI,"MainUI_Top").gameObject.SetActive( true );
		Extension.FindChild(mUI,"MainUI_Btn").gameObject.SetActive( true );
		Extension.FindChild(mUI,"MainUi_sWord").gameObject.SetActive( true );
		mInformationUI.GetComponent<BoxCollider>().enabled = true;
	    yield break;
	}
	#endregion
	#region	釋放
	/// <summary>
	/// 釋放物件
	/// </summary>
	public static void Free()
	{
		// Destroys what Init loaded or found and nulls each reference. It resets mFuncKind,
		// mIsMoveOver, mIsInitOver and mIsBuyBag so the next Finish_OpenMenu variant starts Init
		// with default flags.
		UnityEngine.Object.Destroy( mObj );
		mObj                           = null;
		UnityEngine.Object.Destroy( mFriendObj );
		mFriendObj                     = null;
		UnityEngine.Object.Destroy( mFontObj );
		mFontObj                       = null;
		UnityEngine.Object.Destroy( mRewardObj );
		mRewardObj                     = null;
		UnityEngine.Object.Destroy( mFriendList );
		mFriendList                    = null;
		UnityEngine.Object.Destroy( mPvPListObj );
		mPvPListObj                    = null;
		UnityEngine.Object.Destroy( mAddFriendObj );
		mAddFriendObj                  = null;
		UnityEngine.Object.Destroy( mLetterObj );
		mLetterObj                     = null;
		mFriendUIHeadPic               = null;
		UnityEngine.Object.Destroy( mPetBtnObj );
		mPetBtnObj                     = null;
		mFuncKind                      = FuncKind.none ;
		UnityEngine.Object.Destroy( mUI );
		mUI                            = null;
		mIsMoveOver                    = true;
		mIsInitOver                    = false;
		mIsBuyBag                      = false;
		UnityEngine.Object.Destroy( mUIActor.m_GameObject );
		mUIActor                       = null;
		UnityEngine.Object.Destroy( mExpLabel.gameObject );
		mExpLabel                      = null;
		UnityEngine.Object.Destroy( mExpFrame );
		mExpFrame                      = null;
		UnityEngine.Object.Destroy( mExpSprite );
		mExpSprite                     = null;
		mReciprocalTime                = 0;
		mCumulationTime                = 0f;
		UnityEngine.Object.Destroy( mTimeLabel.gameObject );
		mTimeLabel                     = null;
		UnityEngine.Object.Destroy( mStaminaLabel.gameObject );
		mStaminaLabel                  = null;
		UnityEngine.Object.Destroy( mExpSlider );
		mExpSlider                     = null;
		UnityEngine.Object.Destroy( mStaSlider );
		mStaSlider                     = null;
		UnityEngine.Object.Destroy( mLevelLabel.gameObject );
		mLevelLabel                    = null;
		UnityEngine.Object.Destroy( mMoneyLabel.gameObject );
		mMoneyLabel                    = null;
		UnityEngine.Object.Destroy( mNameLabel.gameObject );
		mNameLabel                     = null;
		UnityEngine.Object.Destroy( mDiamondLabel.gameObject );
		mDiamondLabel                  = null;
		UnityEngine.Object.Destroy( mMainPanelObj );
		mMainPanelObj                  = null;
		// The arrays are checked for null before their elements are destroyed, and each slot is
		// nulled before the array itself.
		if( mLightFrameObj != null )
		{
			for( int i = 0 ; i < mLightFrameObj.Length ; ++ i )
			{
				UnityEngine.Object.Destroy( mLightFrameObj[i] );
				mLightFrameObj[i]          = null;
			}
			mLightFrameObj                 = null;
		}
		if( mFucBtnPicObj != null )
		{
			for( int i = 0 ; i < mFucBtnPicObj.Length ; ++ i )
			{
				UnityEngine.Object.Destroy( mFucBtnPicObj[i] );
				mFucBtnPicObj[i]               = null;
			}
			mFucBtnPicObj                  = null;
		}
		UnityEngine.Object.Destroy( mRunWord );
		mRunWord                       = null;
		UnityEngine.Object.Destroy( mRunMsg );
		mRunMsg                        = null;
		UnityEngine.Object.Destroy( mInformationUI );
		mInformationUI                 = null;
		UnityEngine.Object.Destroy( mInfoIconObj );
		mInfoIconObj                   = null;
		UnityEngine.Object.Destroy( mInfoEffect );
		mInfoEffect                    = null;
		UnityEngine.Object.Destroy( mInfoIconAttrObj );
		mInfoIconAttrObj               = null;
		if( mInfoStarObj != null )
		{
			for( int i = 0 ; i < mInfoStarObj.Length ; ++ i )
			{
				UnityEngine.Object.Destroy( mInfoStarObj[i] );
				mInfoStarObj[i]                = null;
			}
			mInfoStarObj                   = null;
		}
		UnityEngine.Object.Destroy( mInfoLV_Label );
		mInfoLV_Label                  = null;
		UnityEngine.Object.Destroy( mInfoMaxLV_Label );
		mInfoMaxLV_Label               = null;
		UnityEngine.Object.Destroy( mInfoNextExp_Label );
		mInfoNextExp_Label             = null;
		UnityEngine.Object.Destroy( mInfoAtk_Label );
		mInfoAtk_Label                 = null;
		UnityEngine.Object.Destroy( mInfoHp_Label );
		mInfoHp_Label                  = null;
		UnityEngine.Object.Destroy( mInfoREV_Label );
		mInfoREV_Label                 = null;
		UnityEngine.Object.Destroy( mInfoAtkPlus_Label );
		mInfoAtkPlus_Label             = null;
		UnityEngine.Object.Destroy( mInfoHPPlus_Label );
		mInfoHPPlus_Label              = null;
		UnityEngine.Object.Destroy( mInfoREVPlus_Label );
		mInfoREVPlus_Label             = null;
		UnityEngine.Object.Destroy( mInfoName_Label );
		mInfoName_Label                = null;
		UnityEngine.Object.Destroy( mInfoNo_Label );
		mInfoNo_Label                  = null;
		UnityEngine.Object.Destroy( mInfoCost_Label );
		mInfoCost_Label                = null;
		UnityEngine.Object.Destroy( mInfoSkCD_Label );
		mInfoSkCD_Label                = null;
		UnityEngine.Object.Destroy( mInfoSkLv_Label );
		mInfoSkLv_Label                = null;
		UnityEngine.Object.Destroy( mInfoLSkName_Label );
		mInfoLSkName_Label             = null;
		UnityEngine.Object.Destroy( mInfoLSkExplain_Label );
		mInfoLSkExplain_Label          = null;
		UnityEngine.Object.Destroy( mInfoSkName_Label );
		mInfoSkName_Label              = null;
		UnityEngine.Object.Destroy( mInfoSkExplain_Label );
		mInfoSkExplain_Label           = null;
		UnityEngine.Object.Destroy( mInfoSkCDWord_Label );
		mInfoSkCDWord_Label            = null;
		UnityEngine.Object.Destroy( mInfoPetType_Label );
		mInfoPetType_Label             = null;
		UnityEngine.Object.Destroy( mInfoTotalHP_Lebel );
		mInfoTotalHP_Lebel             = null;
		UnityEngine.Object.Destroy( mInfoTotalAtk_Label );
		mInfoTotalAtk_Label            = null;
		UnityEngine.Object.Destroy( mInfoTotalRev_Label );
		mInfoTotalRev_Label            = null;
		UnityEngine.Object.Destroy( mConfirmObj );
		mConfirmObj                    = null;
		UnityEngine.Object.Destroy( mConfirmIconObj );
		mConfirmIconObj                = null;
		UnityEngine.Object.Destroy( mConfirmPetAttr );
		mConfirmPetAttr                = null;
		UnityEngine.Object.Destroy( mConfirmInfoPanel );
		mConfirmInfoPanel              = null;
		UnityEngine.Object.Destroy( mConfirmTitleObj );
		mConfirmTitleObj               = null;
		UnityEngine.Object.Destroy( mConfirmTitleLabel );
		mConfirmTitleLabel             = null;
		UnityEngine.Object.Destroy( mConfirmLv_Label );
		mConfirmLv_Label               = null;
		UnityEngine.Object.Destroy( mConfirmSK_Label );
		mConfirmSK_Label               = null;
		UnityEngine.Object.Destroy( mConfirmHeroName_Label );
		mConfirmHeroName_Label         = null;
		UnityEngine.Object.Destroy( mHPPlus );
		mHPPlus                        = null;
		UnityEngine.Object.Destroy( mAtkPlus );
		mAtkPlus                       = null;
		UnityEngine.Object.Destroy( mRecPlus );
		mRecPlus                       = null;
	}	
	#endregion
}
