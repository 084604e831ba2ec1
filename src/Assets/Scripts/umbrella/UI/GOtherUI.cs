using UnityEngine;
using System.Collections;
using System;
using Object = UnityEngine.Object;

public static class GOtherUI
{
    //魔王突襲_好友間距
    private const float             mFriendSpacingY = -125f;
    //摺圖圖鑑移動長度
    private const float             mIconPanelDefault_X = 535.0f;
    ////寵物辭典圖示模式距離(圖鑑)
    private const float             mSpacingPosX = 120.0f;
    /// <summary>
    /// Row step between picture-book icons. A slot's y is mIconDefaultPosX minus its row times this
    /// value, and Update divides the icon panel's y by it to move the scrollbar thumb one
    /// mPetScaleY per row.
    /// </summary>
    private const float             mSpacingPosY = 107.0f;
    /// <summary>
    /// Despite its name, this is used as the y of the first icon row (155). The x of the first
    /// column is the literal -245 wherever a slot position is computed.
    /// </summary>
    private const float             mIconDefaultPosX = 155.0f;

    //按鈕物件
    private static GameObject[]     mFightBtnObj;
    //按鈕文字
    private static UILabel[]        mFightTitle;
    //切換頁面按鈕
    private static GameObject[]     mChangePageBtn;

    //寵物物件
    private static GameObject[]     mPetManualIconObj;
    //寵物按鈕(底座+圖示)
    private static TActor[]         mPetManualIcon;
    //寵物按鈕(compent)
    private static PetAttr[]        mPetManualAttr;
    //目前所選寵物
    private static rItemType        mSelectPetData;
    //長度(IconPanel)
    private static GameObject[]     mManualIconPanel;

    //目前頁面y座標
    private static float            mNowPanelPos;
    //目前為哪個BtnPanel(1~3)
    private static int              mNowPanelIdx;
    //目前為第幾頁
    private static ushort           mNowPage;
    //舊的頁數
    private static ushort           mOldPage;


    //控制器[On]物件
    private static GameObject[]     mOnButton;
    //控制器[Off]物件
    private static GameObject[]     mOffButton;
    //任務資料
    private static rPrizeDataType[] mMissionPrize;

    //最大圖示數量
    public static readonly int      mMaxIconNum = 75;
    //1頁圖示數量
    public static readonly int      mPageOfIconNum = 25;

    //UI所選附屬選單
    private static byte             mFightIdx = 0;
    //1:TOP 2:SATGE1 3:STAGE2
    private static byte             mStage = 0;
    //按鈕數量
    private static int              mFightBtnNum = 0;
    
    /// <summary>
    /// False while UIMove is between sliding out and sliding in, and during BackTopStage.
    /// FightBtnClick, BackTopStage, UIMove and Update all do nothing while it is false.
    /// </summary>
    private static bool             mIsMoveOver = true;
    
    /// <summary>
    /// Set only as the last step of Init and cleared by Free. Update returns early until it is set,
    /// so it does not run against objects Init has not built yet.
    /// </summary>
    private static bool             mIsInitOver = false;
    
    /// <summary>
    /// Root object of the OtherUI menu. Init, BackTopStage and BackBtnClick each look it up again
    /// through GGUIController.FindMenu.
    /// </summary>
    private static GameObject       mUI = null;
    
    /// <summary>
    /// Actor for the menu. Every OnUIClick registration in Init and CreateFightBtn goes through it,
    /// so it must be assigned before CreateFightBtn runs.
    /// </summary>
    private static TActor           mUIActor = null;

    //控制UI
    #region UI LOOK
    private static GameObject         mMainPanelObj = null;
    
    /// <summary>
    /// Clipping panel that parents the entry buttons. Its localPosition.y is the scroll offset,
    /// which Update clamps to 0..(open buttons - 5) * 100 while moving clipRange.y by the opposite
    /// amount.
    /// </summary>
    private static UIPanel            mOtherClipPanel = null;
    
    /// <summary>
    /// Drag handler on the same object as mOtherClipPanel. Its scale of (0,1,0) limits dragging to
    /// the vertical axis.
    /// </summary>
    private static UIDraggablePanel   mOtherDragPanel = null;
    
    //上標題
    private static GameObject         mMainTitleObj = null;
    
    /// <summary>
    /// Scrollbar thumb for the entry list. Init loads it inactive, and it is shown only when more
    /// than five buttons exist and more than five are open.
    /// </summary>
    private static GameObject         mScrollPic = null;
    
    /// <summary>
    /// Scrollbar track for the entry list, fixed at x 309, centred at y -50 and 540 units tall.
    /// </summary>
    private static GameObject         mScrollBg = null;
    
    /// <summary>
    /// Thumb y when a list is at its top. Update subtracts (scroll offset / row step) * mScaleY
    /// from it. CreateFightBtn, CalculateShowBtnNum and CreateCouponBtn all write it, so the entry
    /// list and the coupon list share it.
    /// </summary>
    private static float              mScrollPosY = 0.0f;
    
    /// <summary>
    /// Thumb travel per row: 540 divided by the number of rows. Like mScrollPosY, the entry list
    /// and the coupon list share it, and the last builder to run owns it.
    /// </summary>
    private static float              mScaleY = 0.0f;
    #endregion

    #region 訊息
    /// <summary>
    /// Root of the news sub-screen, shown for fight index 1.
    /// </summary>
    private static GameObject     mNewsUIObj = null;
    
    //上標題
    private static GameObject     mNewsTitle = null;

    /// <summary>
    /// News body panel. It is parked at x 1000 and tweened to 0 when the news screen opens.
    /// </summary>
    private static GameObject     mNewsPanel = null;

    /// <summary>
    /// Label that receives up to five news items per page, limited to 8 lines in Init.
    /// </summary>
    private static UILabel        mNewsLabel = null;

    /// <summary>
    /// One past the index of the last news item on the current page. ChangeNews starts the next
    /// forward page here and derives the previous page's start from it.
    /// </summary>
    private static ushort         mNowNewsIdx = 0;
    
    /// <summary>
    /// Number of news items up to the end of the current page. ChangeNews compares it with the
    /// total to hide Next, and with 5 to decide whether a previous page exists.
    /// </summary>
    private static ushort         mNewsCount = 0;
    #endregion

    #region 寵物辭典
    /// <summary>
    /// Root of the pet picture book, shown for fight index 2. GetPetOpenConfirm hides it before
    /// opening a pet's info, and InfoBackBtnClick shows it again.
    /// </summary>
    private static GameObject       mPetManualObj = null;

    //上標題
    private static GameObject       mPetManualTitleObj = null;
    
    /// <summary>
    /// Body of the picture book. It is parked at x 1000 and tweened to 0 when the book opens.
    /// </summary>
    private static GameObject       mPetMainPanel = null;
    /// <summary>
    /// Collider behind the icons that passes drags on empty space to mPetDragPanel.
    /// CreatePetBtnIcon resizes it to cover every page when there are more than 25 pets.
    /// </summary>
    private static BoxCollider      mBackDragPanelBox = null;
    //顯示寵物數量
    private static ushort           mPetManualNum = 0;
    //OpenFight按鈕數量
    private static int              OtherPageCount = 5;
    //按鈕數量
    private static int              PageCount = 0;

    //寵物圖示容器
    private static UIDraggablePanel mPetDragPanel = null;
    
    /// <summary>
    /// Hard-clipped panel holding the three recycled 25-icon panels. Its localPosition.y is the
    /// drag offset that OnDragFinished divides by 534 to get a page number.
    /// </summary>
    private static UIPanel          mPetIconPanel = null;
    
    /// <summary>
    /// Picture-book scrollbar thumb. CreatePetBtnIcon sets its height and rest position only when
    /// there are more than 25 pets.
    /// </summary>
    private static GameObject       mPetScrollPic = null;
    
    /// <summary>
    /// Picture-book scrollbar track at x 309, centred at y -46 and 560 tall.
    /// </summary>
    private static GameObject       mPetScrollBg = null;
    
    /// <summary>
    /// Thumb y with the book at its top. Update subtracts (panel y / 107) * mPetScaleY from it.
    /// </summary>
    private static float            mPetScrollPosY = 0.0f;
    
    /// <summary>
    /// Thumb travel per icon row: 560 divided by the number of 5-icon rows.
    /// </summary>
    private static float            mPetScaleY = 0.0f;
    #endregion

    #region 改名
    /// <summary>
    /// Root of the rename sub-screen, shown for fight index 3.
    /// </summary>
    private static GameObject     mChangeNameUIObj = null;
    //上標題
    private static GameObject     mChangeNameTitle = null;

    /// <summary>
    /// Rename panel (child KeyName). It is parked at x 1000 until the rename screen opens.
    /// </summary>
    private static GameObject     mChanbeNamePanel = null;

    /// <summary>
    /// Text of the rename input. It is reset to the player's current name on open and on cancel,
    /// and YesChangeName reads it.
    /// </summary>
    private static UILabel        mChangeNameLabel = null;
    #endregion

    #region 序號兌換
    /// <summary>
    /// Root of the serial sub-screen, shown for fight index 4.
    /// </summary>
    private static GameObject     mSerialObj = null;
    //副標題
    private static GameObject     mSerialTitleObj = null;
    //移動的物件
    private static GameObject     mSerialMoveObj = null;
    
    /// <summary>
    /// Send button of the serial panel. Apart from Init, only Free references it.
    /// </summary>
    private static GameObject     mSendSerialBtn = null;
    
    /// <summary>
    /// Object that carries the serial label. Init adds a UIInput limited to 20 characters and a
    /// trigger collider to it, so the serial is typed straight into this label.
    /// </summary>
    private static GameObject     mKeyInIDObj = null;
    
    /// <summary>
    /// Label of that input. SendSerial reads it, and it is cleared when the serial panel slides
    /// out.
    /// </summary>
    private static UILabel        mKeyInIDInput = null;
    
    /// <summary>
    /// Set when a serial is sent and cleared about two seconds later by ResetBtn. SendSerial
    /// ignores clicks while it is set.
    /// </summary>
    private static bool           mIsSendSerial = false;
    #endregion

    #region 聲音-畫面-設定
    /// <summary>
    /// Root of the settings sub-screen, shown for fight index 5. It is found by the literal name
    /// Setting rather than through mObjName.
    /// </summary>
    private static GameObject     mControlObj = null;
    //副標題
    private static GameObject     mControlTitleObj = null;
    //移動的物件
    private static GameObject     mControlMoveObj = null;
    #endregion

    #region 優惠劵
    //優惠券模板
    private static GameObject        mCouponListObj = null;
    
    /// <summary>
    /// One instantiated copy of mCouponListObj per entry of mMissionPrize, placed 125 units apart.
    /// </summary>
    private static GameObject[]      mCouponBtnObj = null;
    
    /// <summary>
    /// Number of coupon rows built by the most recent CreateCouponBtn call. Free sets it back to 0.
    /// </summary>
    private static byte              mCouponNum = 0;
    
    /// <summary>
    /// Number of rows visible at once: 4, or fewer when there are fewer rows. The coupon scroll
    /// limit is (mCouponNum - this) * 125.
    /// </summary>
    private static byte              mCouponPageCount = 4;

    //座標固定的物件
    private static UIDraggablePanel  mCouponDragPanel = null;

    /// <summary>
    /// Alpha-clipped panel that parents the coupon rows. Update clamps its y to 0..(mCouponNum -
    /// mCouponPageCount) * 125.
    /// </summary>
    private static UIPanel           mCouponClipPanel = null;

    /// <summary>
    /// Title label of each coupon row, filled from PrizeTitle after a color tag.
    /// </summary>
    private static UILabel[]         mServiceNum = null;

    /// <summary>
    /// Prize description label of each coupon row, filled from prizeinfor.
    /// </summary>
    private static UILabel[]         mPrize = null;

    /// <summary>
    /// Coupon scrollbar thumb. CreateCouponBtn sizes it and shows it when there are more rows than
    /// fit on a page.
    /// </summary>
    private static GameObject         mCouponScrollPic = null;
    
    /// <summary>
    /// Coupon scrollbar track at x 309, centred at y -46 and 560 tall.
    /// </summary>
    private static GameObject         mCouponScrollBg = null;

    //儲存優惠劵物件
    private static GameObject     mCouponObj = null;
    //副標題
    private static GameObject     mCouponTitleObj = null;
    //移動的物件
    private static GameObject     mCouponMoveObj = null;
    //詳細內容
    private static UILabel        mWord_prize = null;
    //好友序號
    private static UILabel        mWord_Service = null;
    //輸入序號物件
    private static GameObject     mEnterCodeObj = null;

    //自己的ID
    private static UILabel        mPlayerCode = null;
    //好友兌換序號
    private static UILabel        mFriendCode = null;
    #endregion
    #region 重置角色
    /// <summary>
    /// Root of the role-reset sub-screen, shown for fight index 7.
    /// </summary>
    private static GameObject     mResetRoleUIObj = null;
    //上標題
    private static GameObject     mResetRoleTitle = null;

    /// <summary>
    /// Reset panel. It is parked at x 1000 until the reset screen opens.
    /// </summary>
    private static GameObject     mResetRolePanel = null;

    /// <summary>
    /// Confirmation text box. CheckSendResetRole requires it to equal RESET exactly.
    /// </summary>
    private static UILabel        mResetRoleLabel = null;
    #endregion
    #region 問題回報
    
    //C_S副標題
    private static GameObject     mC_S_ReturnObj = null;
    //副標題
    private static GameObject     mC_S_ReturnTitleObj = null;
    //移動的物件
    private static GameObject     mC_S_MoveObj = null;

    /// <summary>
    /// Contact text label. Init fills it only on Android, with string 343 and the first mC_S_Mail
    /// entry.
    /// </summary>
    private static UILabel        mC_S_Label = null;
    #endregion
    /// <summary>
    /// Child paths under the menu root. Row 0 holds the main title and the prefix of the entry
    /// buttons (button n becomes FightBtn n). Row 1 holds the sub-screen roots: entries 1 to 4 and
    /// 7 open for the same fight index, CouponCode (5) opens for index 6 and C_S_Return (8) for
    /// index 9.
    /// </summary>
    private static string[][]     mObjName = new string[][] 
    {
        new string[] 
        {
            "OtherMainPanel/But_title",
            "OtherMainPanel/ClipPanel/FightBtn"
        },
        new string[]
        {
            "OtherMainPanel",
            "News",
            "PetManual",
            "ChangeName",
            "Serial",
            "CouponCode",
            "Mycard",
            "ResetRole",
            "C_S_Return"
        }
    };

    /// <summary>
    /// Sprite names for coupon rows, indexed by the first prize's PrizeKind minus one, so PrizeKind
    /// must lie in 1..5.
    /// </summary>
    private static string[]       mItemPicName = new string[]
    {
        "Reward_icon_06a",
        "Reward_iconcoin_01a",
        "Reward_iconfriend_03a",
        "Reward_iconbag_02a",
        "Reward_iconUP_05a"
    };

    /// <summary>
    /// Inclusive PrizeFlagID range that picks which entries of GameMgr.mMissionData become coupon
    /// rows.
    /// </summary>
    private static ushort[]       mPrizeFlagID = new ushort[] 
    { 
        1501,
        1511
    };

    /// <summary>
    /// PrizeFlagID values whose coupon row shows a pet icon, built from PrizeNumbers, instead of
    /// the item sprite.
    /// </summary>
    private static ushort[]       mPrizeHead = new ushort[]
    {
        1503,
        1511
    };
    //==============================================================================
    public static void Finish_OpenMenu(TActor iUIActor)
    {
        // Multi-touch is switched off for this screen before Init starts. Init has to run as a
        // coroutine on GGameEngine.Mono because it yields a frame after each sprite load.
        UnityEngine.Input.multiTouchEnabled = false;
        
        GGameEngine.Mono.StartCoroutine(Init(iUIActor));
    }
    //==============================================================================
    public static System.Collections.IEnumerator Init(TActor iUIActor)
    {
        // Sections run in a fixed order: entry list, news, picture book, rename, settings and
        // serial, coupon, reset, contact, click handlers, and the coupon row template last.
        // Several sections read fields set by earlier ones, so reordering them can leave nulls.
        mUI = GGUIController.FindMenu("OtherUI").m_GameObject;
        
        // Stored before CreateFightBtn, which registers each button's click through this actor.
        mUIActor = iUIActor;

        #region 主Panel設置
        //==========主Panel
        mMainPanelObj = Extension.FindChild(mUI, mObjName[1][0]).gameObject;
        
        // Builds a new object that is both a UIPanel and a UIDraggablePanel and parents it under
        // OtherMainPanel. It becomes mOtherClipPanel, the scrolling container for the entry
        // buttons.
        GameObject aObj = new GameObject();
        
        aObj.AddComponent<UIPanel>();
        
        aObj.name = "ClipPanel";
        
        aObj.AddComponent<UIDraggablePanel>();

        mOtherDragPanel = aObj.GetComponent<UIDraggablePanel>();

        mOtherDragPanel.scale = new Vector3(0.0f, 1.0f, 0.0f);
        
        // NGUI's own bounds are switched off here; Update clamps the list position by hand every
        // frame instead.
        mOtherDragPanel.restrictWithinPanel = false;

        mOtherDragPanel.momentumAmount = 35f;
        
        Extension.AddChild(mMainPanelObj, aObj);

        aObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

        aObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        mOtherClipPanel = aObj.GetComponent<UIPanel>();

        // Clip window of 640 x 560 centred 55 units below the panel origin. UIMoveIn rewrites the
        // same rectangle; Update uses height 548 and shifts y opposite to the scroll so the window
        // stays put while the content moves.
        mOtherClipPanel.clipRange = new Vector4(0.0f, -55.0f, 640.0f, 560.0f);

        mMainTitleObj = Extension.FindChild(mUI, mObjName[0][0]).gameObject;

        // Titles start parked at x -1000 and bodies at x 1000. UIMoveIn tweens them to 0, and
        // UIMoveOut sends them back.
        mMainTitleObj.transform.localPosition = new Vector3(-1000.0f, -10.5873f, -2f);

        // The title text is the localized string whose ID is GNewMainUI.mBtnTitle[5][0]. The
        // sub-screen titles below use mBtnTitle[5][k] for their fight index k.
        Extension.FindChild(mMainTitleObj, "wrod_Bigtitle").GetComponent<UILabel>().text = GLoadFileMgr.pStringsFile.GetTextByID(GNewMainUI.mBtnTitle[5][0]);

        mMainTitleObj.SetActive(true);

        // The scrollbar sprites are loaded inactive, with a frame yielded after each load. They
        // stay hidden until CreateFightBtn finds more than five open buttons.
        mScrollPic = MonoSingleton<RMS>.Inst.ResLoad("ScrollPic");

        mScrollPic.name = "ScrollPic";

        mScrollPic.SetActive(false);

        yield return new WaitForEndOfFrame();

        mScrollBg = MonoSingleton<RMS>.Inst.ResLoad("ScrollBg");

        mScrollBg.name = "ScrollBg";

        mScrollBg.SetActive(false);

        yield return new WaitForEndOfFrame();

        Extension.AddChild(mMainPanelObj, mScrollPic);

        Extension.AddChild(mMainPanelObj, mScrollBg);

        // The track sits at x 309, centred at y -50 and 540 tall. The thumb formulas in
        // CreateFightBtn, CalculateShowBtnNum and Update assume these same -50 and 540.
        mScrollBg.transform.localPosition = new Vector3(309.0f, -50f, 0.0f);

        mScrollBg.transform.localScale = new Vector3(14f, 540, 0.0f);

        // Needs mUIActor, mOtherClipPanel, mOtherDragPanel and mScrollPic from above. Builds as
        // many entry buttons as GNewMainUI.mBtnTitleNum[4] gives, together with their click
        // handlers.
        CreateFightBtn(GNewMainUI.mBtnTitleNum[4]);

        // Holds the Previous and Next news buttons. The array is created here, after the entry
        // buttons, and filled in the news section below.
        mChangePageBtn = new GameObject[2];
        #endregion

        

        #region 訊息 (殘念
        
        // News sub-screen: the title and body start off-screen and both page buttons start hidden.
        // ChangeNews later decides which page buttons to show.
        mNewsUIObj = Extension.FindChild(mUI, mObjName[1][1]).gameObject;
        
        mNewsTitle = Extension.FindChild(mNewsUIObj, "But_title").gameObject;

        Extension.LocalPostion(mNewsTitle, new Vector3(-1000.0f, -10.5873f, 0f));
        
        Extension.FindChild(mNewsTitle, "wrod_Bigtitle").GetComponent<UILabel>().text = GLoadFileMgr.pStringsFile.GetTextByID(GNewMainUI.mBtnTitle[5][1]);
        
        mNewsPanel = Extension.FindChild(mNewsUIObj, "MainPanel").gameObject;
        
        Extension.LocalPostion(mNewsPanel, new Vector3(1000.0f, 0.0f, 0f));

        mChangePageBtn[0] = Extension.FindChild(mNewsPanel, "But_Previous").gameObject;

        mChangePageBtn[0].SetActive(false);

        mChangePageBtn[1] = Extension.FindChild(mNewsPanel, "But_Next").gameObject;

        mChangePageBtn[1].SetActive(false);

        mNewsLabel = Extension.FindChild(mNewsPanel, "word_NewsWord").GetComponent<UILabel>();

        mNewsLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();

        // Caps the label at eight lines; a page holds up to five items, so longer items are
        // limited by this cap.
        mNewsLabel.maxLineCount = 8;

        Extension.FindChild(mNewsPanel, "But_Next/word_Next").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        
        // The Next and Previous captions come from string IDs 247 and 246.
        Extension.FindChild(mNewsPanel, "But_Next/word_Next").GetComponent<UILabel>().text = GLoadFileMgr.pStringsFile.GetTextByID(247);

        Extension.FindChild(mNewsPanel, "But_Previous/word_Previous").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();

        Extension.FindChild(mNewsPanel, "But_Previous/word_Previous").GetComponent<UILabel>().text = GLoadFileMgr.pStringsFile.GetTextByID(246);
        #endregion

        #region 寵物辭典
        
        //ScorllBar
        mPetScrollPic = MonoSingleton<RMS>.Inst.ResLoad("ScrollPic");
        
        // The picture book gets its own pair of scrollbar sprites, loaded the same way as the
        // entry list's, with a frame yielded after each load.
        mPetScrollPic.name = "PetScrollPic";
        
        mPetScrollPic.SetActive(false);

        yield return new WaitForEndOfFrame();

        mPetScrollBg = MonoSingleton<RMS>.Inst.ResLoad("ScrollBg");

        mPetScrollBg.name = "PetScrollBg";

        mPetScrollBg.SetActive(false);

        yield return new WaitForEndOfFrame();


        //現在設置的寵物圖示Panel容器
        GameObject bObj = new GameObject();
        
        // PetIconPanel is a hard-clipped UIPanel with a vertical-only UIDraggablePanel using
        // momentum, placed under PetManual/PetMainPanel at z 30. It becomes mPetIconPanel and
        // parents the three recycled icon panels.
        bObj.AddComponent<UIPanel>();

        bObj.name = "PetIconPanel";

        mPetDragPanel = bObj.AddComponent<UIDraggablePanel>();

        mPetDragPanel.scale = new Vector3(0.0f, 1f, 0.0f);

        mPetDragPanel.momentumAmount = 35f;

        mPetDragPanel.dragEffect = UIDraggablePanel.DragEffect.Momentum;

        Extension.AddChild(Extension.FindChild(mUI, "PetManual/PetMainPanel"), bObj);
        
        bObj.transform.localPosition = new Vector3(0.0f, 0.0f, 30.0f);
        
        bObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        
        mPetIconPanel = bObj.GetComponent<UIPanel>();

        mPetIconPanel.clipping = UIDrawCall.Clipping.HardClip;

        // Clip window of 640 x 560 centred at (22.5, -72.5). UIMoveIn restores this exact
        // rectangle each time the book reopens.
        mPetIconPanel.clipRange = new Vector4(22.5f, -72.5f, 640f, 560f);

        // BackDragPanel is a child of PetIconPanel whose BoxCollider and UIDragPanelContents pass
        // drags on the background to mPetDragPanel.
        GameObject cObj = new GameObject();

        cObj.AddComponent<UIPanel>();

        cObj.name = "BackDragPanel";

        cObj.AddComponent<UIDragPanelContents>();

        cObj.GetComponent<UIDragPanelContents>().draggablePanel = mPetDragPanel;

        cObj.AddComponent<BoxCollider>();

        // The parent is found by path, so this step depends on bObj having been named PetIconPanel
        // and attached just above.
        Extension.AddChild(Extension.FindChild(mUI, "PetManual/PetMainPanel/PetIconPanel"), cObj);

        cObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

        cObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        mBackDragPanelBox = cObj.GetComponent<BoxCollider>();

        // Height starts at 0. CreatePetBtnIcon resizes the collider when there are more than 25
        // pets.
        mBackDragPanelBox.size = new Vector3(640.0f, 0.0f, 1.0f);

        mBackDragPanelBox.center = new Vector3(0.0f, -47.0f, 3.0f);

        //==========寵物辭典設置
        mPetManualObj = Extension.FindChild(mUI, mObjName[1][2]).gameObject;
        
        mPetManualTitleObj = Extension.FindChild(mPetManualObj, "But_title").gameObject;

        Extension.FindChild(mPetManualTitleObj, "wrod_Bigtitle").GetComponent<UILabel>().text = GLoadFileMgr.pStringsFile.GetTextByID(GNewMainUI.mBtnTitle[5][2]);
        
        mPetMainPanel = Extension.FindChild(mPetManualObj, "PetMainPanel").gameObject;
        
        Extension.LocalPostion(mPetMainPanel, new Vector3(1000.0f, 0.0f, 0f));

        Extension.AddChild(mPetMainPanel, mPetScrollPic);

        Extension.AddChild(mPetMainPanel, mPetScrollBg);

        // Track at x 309, centred at y -46 and 560 tall. CreatePetBtnIcon, called next, computes
        // the thumb from these same numbers and needs every picture-book field set above.
        mPetScrollBg.transform.localPosition = new Vector3(309.0f, -46f, 0.0f);

        mPetScrollBg.transform.localScale = new Vector3(14f, 560, 0.0f);

        //建立寵物辭典icon
        CreatePetBtnIcon();
        #endregion

        #region 改名
        
        // Rename sub-screen: the title is parked left and the KeyName panel right, and the input
        // starts with the player's name.
        mChangeNameUIObj = Extension.FindChild(mUI, mObjName[1][3]).gameObject;
        
        mChangeNameTitle = Extension.FindChild(mChangeNameUIObj, "But_title").gameObject;

        Extension.LocalPostion(mChangeNameTitle, new Vector3(-1000.0f, -10.5873f, 0f));
        
        Extension.FindChild(mChangeNameTitle, "wrod_Bigtitle").GetComponent<UILabel>().text = GLoadFileMgr.pStringsFile.GetTextByID(GNewMainUI.mBtnTitle[5][3]);
        
        mChanbeNamePanel = Extension.FindChild(mChangeNameUIObj, "KeyName").gameObject;
        
        Extension.LocalPostion(mChanbeNamePanel, new Vector3(1000.0f, 0.0f, 0f));
        
        mChangeNameLabel = Extension.FindChild(mChangeNameUIObj, "KeyName/IDInput/Label").GetComponent<UILabel>();
        
        mChangeNameLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        
        mChangeNameLabel.text = GGameEngine.GameMgr.mBaseType.Name;

        //RoleName
        Extension.FindChild(mChangeNameUIObj, "KeyName/word_Name").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        //Cancel
        Extension.FindChild(mChanbeNamePanel, "But_Cancel/word_Cancel").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        //Sure
        Extension.FindChild(mChanbeNamePanel, "But_Sure/word_Sure").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        #endregion

        // Fills the first news page now. UIMoveIn resets both paging counters and calls ChangeNews
        // again each time the news screen opens.
        ChangeNews((byte)2);

        #region 聲音-畫面
        // Serial entry: the title is parked at x -1000 and the body at (1000, -100), the y that
        // UIMoveIn and UIMoveOut keep.
        mSerialObj = Extension.FindChild(mUI, mObjName[1][4]).gameObject;
        
        mSerialTitleObj = Extension.FindChild(mSerialObj, "But_title").gameObject;

        Extension.LocalPostion(mSerialTitleObj,new Vector3(-1000.0f, -10.5873f, 0f));

        mSerialMoveObj = Extension.FindChild(mSerialObj, "Serial").gameObject;

        Extension.LocalPostion(mSerialMoveObj,new Vector3(1000.0f, -100f, 0f));

        //發送
        Extension.FindChild(mSerialMoveObj, "SendBtn/Send").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        //兌換序號
        Extension.FindChild(mSerialMoveObj, "word_Serial").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();

        mSendSerialBtn = Extension.FindChild(mSerialMoveObj, "SendBtn").gameObject;
        
        mKeyInIDObj = Extension.FindChild(mSerialMoveObj, "word_SerialNum").gameObject;

        mKeyInIDObj.GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();

        // The label object gets its own UIInput limited to 20 characters and a trigger collider of
        // 15 x 2 offset 5 to the right. The serial is therefore typed directly into
        // word_SerialNum.
        mKeyInIDObj.AddComponent<UIInput>();

        mKeyInIDObj.GetComponent<UIInput>().maxChars = 20;
        
        mKeyInIDObj.AddComponent<BoxCollider>();
       
        mKeyInIDObj.GetComponent<BoxCollider>().isTrigger = true;

        mKeyInIDObj.GetComponent<BoxCollider>().size = new Vector3(15, 2, 0);

        mKeyInIDObj.GetComponent<BoxCollider>().center = new Vector3(5, 0, 0);
        
        // mKeyInIDInput is the UILabel on that same object, and it is what SendSerial reads and
        // sends.
        mKeyInIDInput = mKeyInIDObj.GetComponent<UILabel>();


        mKeyInIDInput.text = string.Empty;

        // Settings: four on/off button pairs. Index 0 is mIsPlayBGSound, 1 mIsPlayGameSound, 2
        // mIsShowProperty and 3 mIsConfirmSkill, matching the cases in GetControlOn and
        // GetControlOff.
        mOnButton = new GameObject[4];

        mOffButton = new GameObject[4];

        mControlObj = Extension.FindChild(mUI, "Setting").gameObject;

        mControlObj.AddComponent<BoxCollider>();

        mControlObj.GetComponent<BoxCollider>().center = Vector3.zero;

        mControlObj.GetComponent<BoxCollider>().size = new Vector3(645f, 965f, 0);

        mControlTitleObj = Extension.FindChild(mControlObj, "But_title").gameObject;

        mControlTitleObj.transform.localPosition = new Vector3(-1000.0f, 0f, 0f);

        Extension.FindChild(mControlTitleObj, "wrod_Bigtitle").GetComponent<UILabel>().text = GLoadFileMgr.pStringsFile.GetTextByID(GNewMainUI.mBtnTitle[5][5]);

        mControlMoveObj = Extension.FindChild(mControlObj, "Menu_All").gameObject;

        mControlMoveObj.transform.localPosition = new Vector3(1000.0f, 0f, -110f);

        Extension.FindChild(mControlMoveObj, "word_attribute").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();

        Extension.FindChild(mControlMoveObj, "word_BGM").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();

        Extension.FindChild(mControlMoveObj, "word_sound").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();

        Extension.FindChild(mControlMoveObj, "word_sure").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();

        // Button paths are built from the index: pair i uses Button_on_0(i+1)a and
        // Butto_off_0(i+1)a, and both handlers receive i as a byte.
        for (int i = 0; i < 4; i++)
        {
            mOnButton[i] = Extension.FindChild(mControlObj, "Menu_All/Button_on_0" + (i + 1) + "a").gameObject;

            mOffButton[i] = Extension.FindChild(mControlObj, "Menu_All/Butto_off_0" + (i + 1) + "a").gameObject;

            mUIActor.OnUIClick("Setting/Menu_All/Button_on_0" + (i + 1) + "a", GetControlOn, (byte)i);

            mUIActor.OnUIClick("Setting/Menu_All/Butto_off_0" + (i + 1) + "a", GetControlOff, (byte)i);
        }

        // Record 1 of the system save holds the settings. The button that matches the saved state
        // is disabled: for example, mIsPlayBGSound 1 disables the On button so only Off can be
        // pressed, and any other value disables Off.
        rSystemSaveType aSystemSave = GLoadFileMgr.pSystemSaveFile.GetRecordByID(1);

        if (aSystemSave.mSetting.mIsPlayBGSound == 1)
            mOnButton[0].GetComponent<UIButton>().isEnabled = false;
        else
            mOffButton[0].GetComponent<UIButton>().isEnabled = false;

        if (aSystemSave.mSetting.mIsPlayGameSound == 1)
            mOnButton[1].GetComponent<UIButton>().isEnabled = false;
        else
            mOffButton[1].GetComponent<UIButton>().isEnabled = false;

        if (aSystemSave.mSetting.mIsShowProperty == 1)
            mOnButton[2].GetComponent<UIButton>().isEnabled = false;
        else
            mOffButton[2].GetComponent<UIButton>().isEnabled = false;

        if (aSystemSave.mSetting.mIsConfirmSkill == 1)
            mOnButton[3].GetComponent<UIButton>().isEnabled = false;
        else
            mOffButton[3].GetComponent<UIButton>().isEnabled = false;
        #endregion

        #region 序號兌換
       
        // Reuses aObj for a second panel-plus-drag object under CouponCode/Prize, alpha-clipped to
        // 640 x 640. It becomes mCouponClipPanel, the parent of the coupon rows.
        aObj = new GameObject();

        aObj.AddComponent<UIPanel>();

        aObj.name = "ClipPanel";

        aObj.AddComponent<UIDraggablePanel>();

        mCouponDragPanel = aObj.GetComponent<UIDraggablePanel>();

        mCouponDragPanel.scale = new Vector3(0.0f, 1.0f, 0.0f);

        mCouponDragPanel.restrictWithinPanel = false;

        mCouponDragPanel.momentumAmount = 35f;

        Extension.AddChild(Extension.FindChild(mUI, mObjName[1][5] + "/Prize"), aObj);

        aObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

        aObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        mCouponClipPanel = aObj.GetComponent<UIPanel>();

        mCouponClipPanel.clipping = UIDrawCall.Clipping.AlphaClip;

        mCouponClipPanel.clipRange = new Vector4(0.0f, 0.0f, 640f, 640f);
        
        Extension.LocalScale(mCouponClipPanel, new Vector3(1.0f, 1.0f, 1.0f));
 
        //==========優惠卷
        mCouponObj = Extension.FindChild(mUI, mObjName[1][5]).gameObject;
        
        mCouponTitleObj = Extension.FindChild(mCouponObj, "But_title").gameObject;

        Extension.LocalPostion(mCouponTitleObj, new Vector3(-1000.0f, -10.5873f, 0f));
        
        mCouponMoveObj = Extension.FindChild(mCouponObj, "Prize/CouponMoveObj").gameObject;

        Extension.LocalPostion(mCouponMoveObj, new Vector3(1000.0f, 0.0f, 0f));
        //礼包
        Extension.FindChild(mCouponMoveObj, "Button_Sure/word_Ongoing").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();

        mWord_Service = Extension.FindChild(mCouponMoveObj, "word_Service").gameObject.GetComponent<UILabel>();

        mWord_Service.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();

        // Shows the player's code: ManID minus 100000000, written in base 36 by ConvertToN, after
        // a color tag and string 292. ConvertToN needs that difference to be non-negative.
        mWord_Service.text = "[a5ff74]" + GLoadFileMgr.pStringsFile.GetTextByID(292) + ":" + ConvertToN((int)GGameEngine.GameMgr.mBaseType.ManID - 100000000, 36);

        mWord_prize = Extension.FindChild(mCouponMoveObj, "word_prize").GetComponent<UILabel>();

        mWord_prize.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        
        mWord_prize.text = string.Empty;
        
        // Friend-code entry panel, parked at x 1000 with z -50. EnterCode brings it in, and
        // UIMoveOut sends it back out when it is active.
        mEnterCodeObj = Extension.FindChild(mCouponObj, "CodeEnter").gameObject;
        
        Extension.LocalPostion(mEnterCodeObj, new Vector3(1000.0f, 0.0f, -50f));
        //填写
        Extension.FindChild(mEnterCodeObj, "Button_Sure/word_Sure").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();

        mPlayerCode = Extension.FindChild(mEnterCodeObj, "word_ID").gameObject.GetComponent<UILabel>();

        mPlayerCode.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();

        // The same base-36 code is shown again on the entry panel, labelled with string 331.
        mPlayerCode.text = "[fb8930]"+GLoadFileMgr.pStringsFile.GetTextByID(331)+":" + ConvertToN((int)GGameEngine.GameMgr.mBaseType.ManID - 100000000, 36);

        mFriendCode = Extension.FindChild(mEnterCodeObj, "CodeInput/Label").gameObject.GetComponent<UILabel>();
        
        mFriendCode.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();

        //ScorllBar
        mCouponScrollPic = MonoSingleton<RMS>.Inst.ResLoad("ScrollPic");

        mCouponScrollPic.name = "CouponScrollPic";

        mCouponScrollPic.SetActive(false);

        yield return new WaitForEndOfFrame();

        mCouponScrollBg = MonoSingleton<RMS>.Inst.ResLoad("ScrollBg");

        mCouponScrollBg.name = "CouponScrollBg";

        mCouponScrollBg.SetActive(false);

        yield return new WaitForEndOfFrame();

        // The coupon scrollbar parts go under Prize, the same parent as mCouponClipPanel. They are
        // sized later by CreateCouponBtn.
        Extension.AddChild(Extension.FindChild(mCouponObj, "Prize"), mCouponScrollPic);

        Extension.AddChild(Extension.FindChild(mCouponObj, "Prize"), mCouponScrollBg);

        mCouponScrollBg.transform.localPosition = new Vector3(309.0f, -46f, 0.0f);

        mCouponScrollBg.transform.localScale = new Vector3(14f, 560, 0.0f);

        #endregion
 
        #region 重置角色
        
        // Role-reset sub-screen: the title is parked left and the body right, and the text box
        // starts empty.
        mResetRoleUIObj = Extension.FindChild(mUI, mObjName[1][7]).gameObject;
        
        mResetRoleTitle = Extension.FindChild(mResetRoleUIObj, "But_title").gameObject;

        Extension.LocalPostion(mResetRoleTitle, new Vector3(-1000.0f, -10.5873f, 0f));
        
        Extension.FindChild(mResetRoleTitle, "wrod_Bigtitle").GetComponent<UILabel>().text = GLoadFileMgr.pStringsFile.GetTextByID(GNewMainUI.mBtnTitle[5][7]);;
        
        mResetRolePanel = Extension.FindChild(mResetRoleUIObj, "MainPanel").gameObject;
        
        Extension.LocalPostion(mResetRolePanel, new Vector3(1000.0f, 0.0f, 0f));
        
        mResetRoleLabel = Extension.FindChild(mResetRolePanel, "IDInput/Label").GetComponent<UILabel>();
        
        mResetRoleLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        
        mResetRoleLabel.text = string.Empty;
        
        Extension.FindChild(mResetRolePanel, "But_Sure/word_Sure").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        
        // The Sure caption comes from string ID 298.
        Extension.FindChild(mResetRolePanel, "But_Sure/word_Sure").GetComponent<UILabel>().text = GLoadFileMgr.pStringsFile.GetTextByID(298);
        
        Extension.FindChild(mResetRolePanel, "word_Name").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();

        Extension.FindChild(mResetRolePanel, "word_NewsWord").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();

        #endregion

        #region 問題回報

        // Contact sub-screen, reached through fight index 9. Its root is mObjName[1][8] and its
        // title is mBtnTitle[5][9].
        mC_S_ReturnObj = Extension.FindChild(mUI, mObjName[1][8]).gameObject;

        mC_S_ReturnTitleObj = Extension.FindChild(mC_S_ReturnObj, "But_title").gameObject;

        Extension.LocalPostion(mC_S_ReturnTitleObj, new Vector3(-1000.0f, -10.5873f, 0f));

        Extension.FindChild(mC_S_ReturnTitleObj, "wrod_Bigtitle").GetComponent<UILabel>().text = GLoadFileMgr.pStringsFile.GetTextByID(GNewMainUI.mBtnTitle[5][9]);

        mC_S_MoveObj = Extension.FindChild(mC_S_ReturnObj, "MainPanel").gameObject;

        Extension.LocalPostion(mC_S_MoveObj, new Vector3(1000.0f, 0.0f, 0f));

        mC_S_Label = Extension.FindChild(mC_S_MoveObj, "word_NewsWord").GetComponent<UILabel>();

        mC_S_Label.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();

        // The contact text is set only on Android; on other platforms the label keeps the prefab's
        // text.
        if(Application.platform == RuntimePlatform.Android)
        {
            mC_S_Label.text = GLoadFileMgr.pStringsFile.GetTextByID(343) + "\n\n"+"Android：\n" + DefineProgram.mC_S_Mail[0];
        }

        #endregion

        #region Click Event
        //=======================================================================
        //News
        mUIActor.OnUIClick(mObjName[1][1] + "/MainPanel/But_Next", ChangeNews, (byte)2);

        // Previous passes 1 and Next passes 2 to ChangeNews, the two directions it tells apart.
        // Each Btn_back passes the int 1, which BackBtnClick only checks for null to play the back
        // sound.
        mUIActor.OnUIClick(mObjName[1][1] + "/MainPanel/But_Previous", ChangeNews, (byte)1);

        mUIActor.OnUIClick(mObjName[1][1] + "/But_title/Btn_back", BackBtnClick, 1);
        //=======================================================================
        //PetManual
        mUIActor.OnUIClick(mObjName[1][2] + "/But_title/Btn_back", BackBtnClick, 1);
        
        //=======================================================================
        //ChangeName
        mUIActor.OnUIClick(mObjName[1][3] + "/KeyName/But_Sure", YesChangeName);
        
        mUIActor.OnUIClick(mObjName[1][3] + "/KeyName/But_Cancel", CancelChangeName);
        
        mUIActor.OnUIClick(mObjName[1][3] + "/But_title/Btn_back", BackBtnClick, 1);
        //=======================================================================
        //Serial
        
        mUIActor.OnUIClick(mObjName[1][4] + "/But_title/Btn_back", BackBtnClick, 1);
        
        mUIActor.OnUIClick(mObjName[1][4] + "/Serial/SendBtn", SendSerial, 1);
        //=======================================================================
        //Control
        
        mUIActor.OnUIClick("Setting/But_title/Btn_back", BackBtnClick, 1);
        //=======================================================================
        //Coupon
        
        mUIActor.OnUIClick("CouponCode/But_title/Btn_back", BackBtnClick, 1);
        
        // On the coupon screen, the prize panel's Button_Sure opens the friend-code entry, and the
        // entry's own Button_Sure sends the code.
        mUIActor.OnUIClick("CouponCode/Prize/CouponMoveObj/Button_Sure", EnterCode, 1);
        
        mUIActor.OnUIClick("CouponCode/CodeEnter/Button_Sure", SendCode, 1);

        mUIActor.OnUIClick(mObjName[1][7] + "/But_title/Btn_back", BackBtnClick, 1);

        // Reset goes through CheckSendResetRole, which checks the text and asks for confirmation
        // before SendResetRole runs.
        mUIActor.OnUIClick(mObjName[1][7] + "/MainPanel/But_Sure", CheckSendResetRole);

        mUIActor.OnUIClick(mObjName[1][8] + "/But_title/Btn_back", BackBtnClick, 1);
        #endregion

        // DebugDeleteSave is added only when DefineProgram.mbInternal_Use is set. BackTopStage and
        // BackBtnClick enable and disable it under the same flag.
        if (DefineProgram.mbInternal_Use)
            mUI.AddComponent<DebugDeleteSave>();

        // Row template for the coupon list, loaded last. CreateCouponBtn instantiates one copy per
        // row, so the template must exist before the coupon screen first opens.
        mCouponListObj = MonoSingleton<RMS>.Inst.ResLoad("CouponList");

        //獎勵 
        Extension.FindChild(mCouponListObj, "event/word_prize").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();

        Extension.FindChild(mCouponListObj, "event/word_Service").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();

        yield return new WaitForEndOfFrame();

        // Set only after every yield above has finished; IsInitOver and Update both check it.
        mIsInitOver = true;

    }
    //==============================================================================
    public static bool IsInitOver()
    {
        // True from the end of Init until Free runs.
        return mIsInitOver;
    }
    //============================================================================== 
    public static void OnDragFinished()
    {
        // Reuses three 25-icon panels so that 75 icon objects can cover any number of pets. The
        // drag offset y of mPetIconPanel divided by 534 gives how many pages have scrolled past.
        // When the content moved up, each page newly passed moves a panel to page mNowPage + 2 and
        // refills it from the pet file. When it moved down, each page returned to moves the newest
        // panel back to page mNowPage and refills it. Update calls this every frame while the book
        // is shown.
        double aPos = 0.0;

        ushort aPosNum = 0;

        // The panel's y grew since the last frame, so the content moved up and later pages may
        // need loading.
        if(mNowPanelPos < mPetIconPanel.transform.localPosition.y)
        {
            ushort aPetNum = 0;

            // Page count, rounded up: 60 pets give 3 pages and 76 give 4.
            if(mPetManualNum % mPageOfIconNum == 0)

                aPetNum = (ushort)(mPetManualNum / mPageOfIconNum);

            else

                aPetNum = (ushort)((mPetManualNum / mPageOfIconNum) + 1);

            // Pages scrolled; for example, y 1100 gives about 2.06.
            aPos = System.Math.Abs(mPetIconPanel.transform.localPosition.y) / 534;

            // Nothing is recycled until one and a half pages have scrolled, or when three pages or
            // fewer exist, because the three panels already hold them.
            if(aPos > 1.5 && aPetNum > 3)
            {
                aPosNum = (ushort)System.Math.Round(aPos, 0, MidpointRounding.AwayFromZero);
                
                // One pass per page crossed since mOldPage. Going from 0 to 2 runs twice:
                // mManualIconPanel[0] moves to y -1605 with records 75–99, then [1] moves to -2140
                // with records 100–124.
                for(int i = mOldPage; i < aPosNum; i ++)
                {
                    // A pass runs only while (mNowPage + 2) * 25 is at most the number of pets.
                    // For example, the first pass needs at least 50 pets and the second at least
                    // 75.
                    if((mNowPage + 2) * mPageOfIconNum <= mPetManualNum)
                    {
                        mNowPanelIdx ++;
                        
                        // mNowPanelIdx cycles 1, 2, 3, 1, ... and names, 1-based, the panel that
                        // now holds the furthest loaded page.
                        if(mNowPanelIdx > 3)

                            mNowPanelIdx = 1;
                        
                        mNowPage ++;
                        
                        // A panel sits at page * -535, so page 3 lands at y -1605.
                        mManualIconPanel[mNowPanelIdx - 1].transform.localPosition = new Vector3(0.0f, (mNowPage + 2) * -535, 0.0f);
                        
                        for(int j = 0; j < mPageOfIconNum; j++)
                        {
                            // Record index for slot j of the page being loaded; for example, page
                            // 3, slot 4 reads record 79.
                            rPetType aPetData = GLoadFileMgr.pPetFile.GetRecordByIndex((mNowPage + 2) * mPageOfIconNum + j);
                            
                            // Slot in the 75-entry arrays: panel mNowPanelIdx - 1 owns slots 25 *
                            // (mNowPanelIdx - 1) through that value plus 24.
                            ushort aIdx = (ushort)((mNowPanelIdx - 1) * mPageOfIconNum + j);
                            
                            // Past the end of the pet file, the slot is hidden instead of
                            // refilled.
                            if(aPetData == null)
                            {
                                mPetManualIcon[aIdx].m_GameObject.SetActive(false);

                                continue;
                            }

                            // IDs 0 and above 30000 are skipped, as when CreatePetBtnIcon counts
                            // pets, and the slot keeps whatever it showed before.
                            if(aPetData.ID == 0 || aPetData.ID > 30000)

                                continue;
                            //判斷是否有取得圖鑑
                            if(GMark.Is(GGameEngine.GameMgr.mBaseType.HeroHandBookSF, aPetData.ID))

                            {
                                // For an owned pet (GMark.Is reports its ID in HeroHandBookSF),
                                // the icon shows the pet and its click opens that ID. The position
                                // arguments repeat the slot's grid position from CreatePetBtnIcon.
                                mPetManualAttr[aIdx].SetNpcAttr
                                (
                                    -245.0f + ((j % mPageOfIconNum) % 5) * mSpacingPosX,
                                    mIconDefaultPosX - ((j % mPageOfIconNum) / 5) * mSpacingPosY,
                                    aPetData.ID,
                                    1, 0, 0, 0
                                );
                                
                                mPetManualAttr[aIdx].SetShowKind(ePetShowKind.ItemID);
                                
                                mPetManualIcon[aIdx].OnUIClick("Head/Head_Sprite", GetPetOpenConfirm, aPetData.ID); 
                            }
                            else
                            {
                                // For a pet not yet owned, the icon is drawn and then covered by a
                                // question mark, and its click passes 0, which GetPetOpenConfirm
                                // turns away after playing its sound.
                                mPetManualAttr[aIdx].SetNpcAttr
                                (
                                    -245.0f + ((j % mPageOfIconNum) % 5) * mSpacingPosX,
                                    mIconDefaultPosX - ((j % mPageOfIconNum) / 5) * mSpacingPosY,
                                    aPetData.ID,
                                    1, 0, 0, 0
                                );
                                
                                mPetManualAttr[aIdx].SetQuestionMark();
                                
                                mPetManualAttr[aIdx].SetShowKind(ePetShowKind.ItemID);
                                
                                mPetManualIcon[aIdx].OnUIClick("Head/Head_Sprite", GetPetOpenConfirm, (ushort)0);
                            }
                            
                            // Slots hidden earlier for running past the file are shown again once
                            // a record lands in them.
                            if(!mPetManualIcon[aIdx].m_GameObject.activeSelf)

                                mPetManualIcon[aIdx].m_GameObject.SetActive(true);
                        }
                    }
                }
            }
            
            // mOldPage keeps the rounded page reached, so the next call handles only pages crossed
            // after this one.
            mOldPage = (ushort)System.Math.Round(aPos, 0, MidpointRounding.AwayFromZero);
        }
        else if(mNowPanelPos > mPetIconPanel.transform.localPosition.y)
        {
            // The panel's y shrank, so the content moved back towards earlier pages. Those pages
            // are loaded into the panel that held the furthest one.
            ushort aPetNum = 0;

            if(mPetManualNum % mPageOfIconNum == 0)

                aPetNum = (ushort)(mPetManualNum / mPageOfIconNum);

            else

                aPetNum = (ushort)((mPetManualNum / mPageOfIconNum) + 1);

            aPos = System.Math.Abs(mPetIconPanel.transform.localPosition.y) / 534;

            // The backward case uses floor instead of rounding and has no 1.5-page threshold, and
            // aPosNum is raised to at least 1. For example, mOldPage 2 with y 300 (aPos 0.56)
            // makes one pass, i from 1 to 1.
            if(aPetNum > 3)
            {
                aPosNum = (ushort)System.Math.Floor(aPos);

                if(aPosNum == 0)

                    aPosNum = 1;
                
                for(int i = aPosNum; i < mOldPage; i ++)
                {
                    // Each pass steps back one page. The newest panel moves to page mNowPage and
                    // is refilled from record mNowPage * 25 + j, then mNowPanelIdx steps back,
                    // wrapping from 1 to 3.
                    mNowPage --;
                    
                    mManualIconPanel[mNowPanelIdx - 1].transform.localPosition = new Vector3(0.0f, mNowPage * -535, 0.0f);
                    
                    for(int j = 0; j < mPageOfIconNum; j++)
                    {
                        rPetType aPetData = GLoadFileMgr.pPetFile.GetRecordByIndex(mNowPage * mPageOfIconNum + j);
                       
                     
                        // Here, records past the end of the file are skipped rather than hidden.
                        if(aPetData == null)

                            continue;
                        
                        if(aPetData.ID == 0 || aPetData.ID > 30000)

                            continue;
                        
                        ushort aIdx = (ushort)((mNowPanelIdx - 1) * mPageOfIconNum + j);
                        
                        if(GMark.Is(GGameEngine.GameMgr.mBaseType.HeroHandBookSF, aPetData.ID))
                        {
                            mPetManualAttr[aIdx].SetNpcAttr(
                                -245.0f + ((j % mPageOfIconNum) % 5) * mSpacingPosX,
                                mIconDefaultPosX - ((j % mPageOfIconNum) / 5) * mSpacingPosY,
                                aPetData.ID,
                                1, 0, 0, 0
                            );

                            mPetManualAttr[aIdx].SetShowKind(ePetShowKind.ItemID);
                            
                            mPetManualIcon[aIdx].OnUIClick("Head/Head_Sprite", GetPetOpenConfirm, aPetData.ID); 
                        }
                        else
                        {
                            mPetManualAttr[aIdx].SetNpcAttr(
                                -245.0f + ((j % mPageOfIconNum) % 5) * mSpacingPosX,
                                mIconDefaultPosX - ((j % mPageOfIconNum) / 5) * mSpacingPosY,
                                aPetData.ID,
                                1, 0, 0, 0
                            );

                            mPetManualAttr[aIdx].SetQuestionMark();
                            
                            mPetManualAttr[aIdx].SetShowKind(ePetShowKind.ItemID);
                            
                            mPetManualIcon[aIdx].OnUIClick("Head/Head_Sprite", GetPetOpenConfirm, (ushort)0);
                        }

                        if(!mPetManualIcon[aIdx].m_GameObject.activeSelf)

                            mPetManualIcon[aIdx].m_GameObject.SetActive(true);
                    }
                    
                    mNowPanelIdx --;
                    
                    if(mNowPanelIdx < 1)

                        mNowPanelIdx = 3;
                }
            }
            
            // Stored with floor so the next call, in either direction, compares against the page
            // now in view.
            mOldPage = (ushort)System.Math.Floor(aPos);
        }
        
        // Remembered so the next call can tell the drag direction; an unchanged y makes the next
        // call do nothing but store it again. UIMoveIn seeds this value when the book opens.
        mNowPanelPos = mPetIconPanel.transform.localPosition.y;
    }
    //==============================================================================
    public static void FBAccountBinding(object iObject)
    {
        // Hides every entry button that CheckBtnIsOpen now rejects, but only while GMark.Is
        // reports 3993 in CommonSF, the same mark that closes the button titled with string 257.
        // The argument is not used.
        if(GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, 3993))
        {
            for (int i = 0; i < mFightBtnNum; i++)
            {
                if(!CheckBtnIsOpen(mFightTitle[i].text))
                {
                    mFightBtnObj[i].SetActive(false);
                }
            }
        }
    }
    //==============================================================================
    public static void ChangeNews(object iObject)
    {
        // Pages through GameMgr.mNewsString five items at a time: 1 goes back and any other value
        // goes forward. The argument must be a boxed byte, because unboxing an int to byte throws.
        // With 12 items, forward calls show 0–4, 5–9 and then 10–11; Previous is switched on only
        // on that last page, and going back from it shows 5–9 with both buttons on.
        byte aBtnDir = (byte)iObject;
        byte aCount = 0;
        ushort aLastNum = 0;
        ushort aAddNews = 0;
        int aNewsNum = 0;
        
        // The total is read fresh on each call, so a change in the list is picked up at the next
        // page turn.
        aNewsNum = GGameEngine.GameMgr.mNewsString.Count;
        
        // With no news, both buttons are hidden and the label is emptied.
        if(aNewsNum <= 0)
        {
            mChangePageBtn[0].SetActive(false);

            mChangePageBtn[1].SetActive(false);

            mNewsLabel.text = string.Empty;

            return;
        }
        
        if(aBtnDir == 1)
        {
            // If at most 5 items are counted, there is no earlier page to go back to.
            if(mNewsCount - 5 <= 0)
            
                return;

            mChangePageBtn[1].SetActive(false);

            mNewsLabel.text = string.Empty;
            
            // With fewer than 10 items there are at most two pages, so going back means starting
            // from index 0; for example, 7 items at index 7 give 7 - 7 = 0.
            if(aNewsNum < 10)
            {
                if(mNowNewsIdx - aNewsNum >= 0)
                {
                    aLastNum = (ushort)(mNowNewsIdx - aNewsNum);
                }
                else
                
                    aLastNum = 0;
            }
            else
            {
                if(mNowNewsIdx - 10 >= 0)
                {
                    // From 10 items up, the previous page starts 5 before the current page's
                    // start. For example, 12 items at index 12 give ((11 / 5) * 5) - 5 = 5.
                    aLastNum = (ushort)(((mNowNewsIdx - 1) / 5) * 5 - 5);
                }
                else
                
                    aLastNum = 0;
            }
            
            aAddNews = (ushort)(aLastNum + 5);
            
            // Appends up to five items from aLastNum, separated by newlines. mNewsCount drops once
            // per item, and mNowNewsIdx follows the last index written.
            for(int i = aLastNum; i < aAddNews; i++)
            {
                if(i != mNowNewsIdx && aCount != 4)
                {
                    mNewsLabel.text += GGameEngine.GameMgr.mNewsString[i] + "\n";
                }
                else
                
                    mNewsLabel.text += GGameEngine.GameMgr.mNewsString[i];

                aCount ++;

                mNewsCount --;
                
                mNowNewsIdx = (ushort)i;
                
                if(aCount == 5)
                
                    break;
            }
            
            // Afterwards mNowNewsIdx is one past the last item shown, and mNewsCount is set equal
            // to it, so both describe the new page end.
            mNowNewsIdx ++;

            mNewsCount = mNowNewsIdx;

            mChangePageBtn[1].SetActive(true);

            // Back on the first page: Previous is hidden and mNewsCount is pinned to 5, while Next
            // stays on from the line above.
            if(mNewsCount - 5 <= 0)
            {
                mChangePageBtn[0].SetActive(false);
                
                if(mNewsCount != aNewsNum)
                
                    mChangePageBtn[1].SetActive(true);
                
                mNewsCount = 5;
            }
            else
            
                mChangePageBtn[0].SetActive(true);
        }
        else
        {
            // Going forward stops when every item is already counted.
            if(mNewsCount == aNewsNum)
            
                return;

            mChangePageBtn[0].SetActive(false);

            mNewsLabel.text = string.Empty;
            
            // Starts at mNowNewsIdx and appends up to five items, adding one to mNewsCount for
            // each.
            for(int i = mNowNewsIdx; i < GGameEngine.GameMgr.mNewsString.Count; i ++)
            {
                if(i != GGameEngine.GameMgr.mNewsString.Count && aCount != 4)
                    
                    mNewsLabel.text += GGameEngine.GameMgr.mNewsString[i] + "\n";
                
                else
                
                    mNewsLabel.text += GGameEngine.GameMgr.mNewsString[i];

                aCount ++;
                
                mNewsCount ++;

                mNowNewsIdx = (ushort)i;

                if(aCount == 5)
                
                    break;
            }
            
            mNowNewsIdx ++;

            // On the last page, Next is hidden and Previous shows if there was more than one page;
            // on any other forward page, Next stays on and Previous stays hidden.
            if(mNewsCount == aNewsNum)
            {
                mChangePageBtn[1].SetActive(false);
                
                if(mNewsCount - 5 > 0)
                
                    mChangePageBtn[0].SetActive(true);
            }
            else
            
                mChangePageBtn[1].SetActive(true);
        }
    }
    //==============================================================================
    public static void BackTopStage()
    {
        // Returns to the entry list. It is skipped when the list is already current (mStage 1) or
        // a move is running. Unlike UIMove, it does not slide anything out first and does not
        // wait: it shows the menu and calls UIMoveIn directly, so mIsMoveOver is false only while
        // this call runs.
        if(mStage != 1 && mIsMoveOver)
        {
            GGUIController.ShowMenu("OtherUI");

            mIsMoveOver = false;

            mStage = 1;

            UIMoveIn();

            // Re-enables the DebugDeleteSave that BackBtnClick disabled when leaving stage 1; Init
            // adds that component under the same flag.
            if (DefineProgram.mbInternal_Use)
            {
                mUI = GGUIController.FindMenu("OtherUI").m_GameObject;

                if (mUI != null && mUI.GetComponent<DebugDeleteSave>().enabled == false)
                {
                    mUI.GetComponent<DebugDeleteSave>().enabled = true;
                }
            }
            
            mIsMoveOver = true;
        }
    }
    //==============================================================================
    public static void CheckStage(byte iOldFuncKind, byte iNewFuncKind)
    {
        // If the function kinds differ, or this screen is not on its entry list, the current stage
        // slides out. A change of kind also resets mStage to 0, so that a later BackTopStage,
        // which skips when mStage is 1, can show the list again; with equal kinds and mStage 1,
        // nothing happens.
        if(iOldFuncKind != iNewFuncKind || mStage != 1)
        {
            UIMoveOut();
            
            if(iOldFuncKind != iNewFuncKind)
            
                mStage = 0;
        }
    }
    //==============================================================================
    #region PetManual
    //2D寵物圖鑑
    public static void CreatePetBtnIcon()
    {
        // Counts the pets that appear in the book, then builds a fixed pool: three IconPanels 535
        // units apart under mPetIconPanel, and 75 icons, 25 per panel, on a 5 x 5 grid. The icons
        // start cleared; UpdatePetManeal and OnDragFinished fill them. For more than 25 pets it
        // also sizes the scrollbar thumb and the background drag collider.
        GameObject  aObj = null;

        ushort aNum = 0;

        mPetManualNum = 0;

        for(int i = 0; i < GLoadFileMgr.pPetFile.GetRecordAmount(); i ++)
        {
            rPetType aPetData = GLoadFileMgr.pPetFile.GetRecordByIndex(i);
            
            if(aPetData == null)

                continue;
            
            // Only non-null records whose ID is neither 0 nor above 30000 are counted.
            if(aPetData.ID == 0 || aPetData.ID > 30000)

                continue;
            
            mPetManualNum ++;
        }
        
        // PageCount is 5 from 25 pets up; below that it is the number of full rows of five, so 13
        // pets give 2.
        if(mPetManualNum >= 25)

            PageCount = 5;

        else

            PageCount = mPetManualNum / 5;
            
        mPetManualIconObj = new GameObject[mMaxIconNum];
        
        mPetManualIcon = new TActor[mMaxIconNum];

        mPetManualAttr = new PetAttr[mMaxIconNum];

        mManualIconPanel = new GameObject[3];

        // Panel i starts at y -535 * i, so the three panels cover pages 0, 1 and 2 until
        // OnDragFinished moves them.
        for(int i = 0; i < mManualIconPanel.Length; i++)
        {
            mManualIconPanel[i] = new GameObject();

            mManualIconPanel[i].name = "IconPanel" + (i + 1);

            mManualIconPanel[i].AddComponent<UIPanel>();

            Extension.AddChild(mPetIconPanel as MonoBehaviour, mManualIconPanel[i]);
            
            Extension.LocalScale(mManualIconPanel[i], Vector3.one);
            
            Extension.LocalPostion(mManualIconPanel[i], new Vector3(0.0f, i * -535.0f, 0.0f));
        }
         
        for(int i = 0; i < mMaxIconNum; i ++)
        {
            aObj = Object.Instantiate(GNewMainUI.mPetBtnObj) as GameObject;
            
            // Names repeat per panel (PetIcon0 to PetIcon24), and icon i goes into panel i / 25.
            aObj.name = "PetIcon" + i % mPageOfIconNum;
            
            Extension.AddChild(mManualIconPanel[i / mPageOfIconNum], aObj);

            mPetManualIconObj[i] = aObj;
            
            mPetManualIcon[i] = new TActor(aObj);

            mPetManualIcon[i].m_GameObject.SetActive(true);
            
            Extension.LocalScale(mPetManualIcon[i].m_GameObject, new Vector3(1.0f, 1.0f, 1.0f));
            
            // Grid position inside the panel: column (i % 25) % 5 and row (i % 25) / 5. For
            // example, icon 37 is slot 12, column 2, row 2, at x -245 + 240 = -5 and y 155 - 214 =
            // -59.
            Extension.LocalPostion(mPetManualIcon[i].m_GameObject, 
                                   new Vector3(
                                       -245.0f + ((i % mPageOfIconNum) % 5) * mSpacingPosX,
                                       mIconDefaultPosX - ((i % mPageOfIconNum) / 5) * mSpacingPosY, 0.0f));
            
                          // Each icon's head sprite passes drags to mPetDragPanel, so the book
                          // also scrolls when a drag starts on an icon.
                          mPetManualIcon[i].FindChild("Head/Head_Sprite").gameObject.AddComponent<UIDragPanelContents>();

                        mPetManualIcon[i].FindChild("Head/Head_Sprite").gameObject.GetComponent<UIDragPanelContents>().draggablePanel = mPetDragPanel;
            
            mPetManualAttr[i] = mPetManualIcon[i].m_GameObject.GetComponent<PetAttr>();

            mPetManualAttr[i].ClearIconPic();
        }

        if(mPetManualNum > 25)
        {
            byte aBtnNum = 0;

            // Rows of five, rounded up: 60 pets make 12 rows, so mPetScaleY is 560 / 12 ≈ 46.7 and
            // the thumb, five rows tall, is about 233.
            if(mPetManualNum % 5 == 0)

                aBtnNum = (byte)(mPetManualNum / 5);

            else

                aBtnNum = (byte)(mPetManualNum / 5 + 1);

            mPetScaleY = 560f / aBtnNum;

            if(mPetScrollPic != null)
            {
                mPetScrollPic.transform.localScale = new Vector3(12.0f, mPetScaleY * 5, 0);
            }
            
            // The rest position puts the thumb's top at the track's top: -46 + (560 - 233.3) / 2 ≈
            // 117.3 in the 60-pet case.
            mPetScrollPosY = -46.0f + ((560 - mPetScaleY * 5) / 2);

            if(mPetScrollPic != null)
            {
                mPetScrollPic.transform.localPosition = new Vector3(309.0f,mPetScrollPosY, 0.0f);
            }

            if(mBackDragPanelBox != null)
            {
                ushort aPetNum = 0;
                
                if(mPetManualNum % mPageOfIconNum == 0)
                    
                    aPetNum = (ushort)(mPetManualNum / mPageOfIconNum);
                
                else
                    
                    aPetNum = (ushort)((mPetManualNum / mPageOfIconNum) + 1);

                // The collider spans one 535-unit page per 25 pets. For 60 pets (3 pages) its
                // height term is -1605 and its centre moves to -47 - 2 * 535 / 2 = -582, the
                // middle of the three pages.
                mBackDragPanelBox.size = new Vector3(640.0f , aPetNum * -535, 1.0f);
                
                mBackDragPanelBox.center = new Vector3(0.0f , -47.0f - (aPetNum - 1) * mIconPanelDefault_X / 2, 3.0f);
            }
        }
    }
    //==============================================================================
    //2D寵物圖鑑
    public static void UpdatePetManeal()
    {
        // Fills the 75 pooled icons from pet records 0–74 in order, so here slot i gets record i.
        // UIMoveIn calls this when the book opens, and OnDragFinished then overwrites whole panels
        // as pages scroll.
        for(int i = 0; i < mMaxIconNum; i ++)
        {
            rPetType aPetData = GLoadFileMgr.pPetFile.GetRecordByIndex(i);

            if(aPetData == null)

                continue;

            // Null records and IDs of 0 or above 30000 leave their slot untouched.
            if(aPetData.ID == 0 || aPetData.ID > 30000)

                continue;
            
            //判斷是否有取得圖鑑
            if(GMark.Is(GGameEngine.GameMgr.mBaseType.HeroHandBookSF, aPetData.ID))
            {
                // For an owned pet, the icon shows it and its click passes the pet ID.
                mPetManualAttr[i].SetNpcAttr
                (
                    -245.0f + ((i % mPageOfIconNum) % 5) * mSpacingPosX,
                    mIconDefaultPosX - ((i % mPageOfIconNum) / 5) * mSpacingPosY,
                    aPetData.ID,
                    1, 0, 0, 0
                );
                
                mPetManualAttr[i].SetShowKind(ePetShowKind.ItemID);
                
                mPetManualIcon[i].OnUIClick("Head/Head_Sprite", GetPetOpenConfirm, aPetData.ID); 
            }
            else
            {
                // For a pet not yet owned, a question mark covers the icon and its click passes 0.
                mPetManualAttr[i].SetNpcAttr
                (
                    -245.0f + ((i % mPageOfIconNum) % 5) * mSpacingPosX,
                    mIconDefaultPosX - ((i % mPageOfIconNum) / 5) * mSpacingPosY,
                    aPetData.ID,
                    1, 0, 0, 0
                );

                mPetManualAttr[i].SetQuestionMark();

                mPetManualAttr[i].SetShowKind(ePetShowKind.ItemID);
                
                mPetManualIcon[i].OnUIClick("Head/Head_Sprite", GetPetOpenConfirm, (ushort)0);
            }

            // Slots that OnDragFinished hid are shown again here.
            if(!mPetManualIcon[i].m_GameObject.activeSelf)

                mPetManualIcon[i].m_GameObject.SetActive(true);
        }
    }
    //==============================================================================
    public static void GetPetOpenConfirm(object iObject)
    {
        // The argument is a boxed ushort: the pet ID for owned pets and 0 for the rest. The click
        // sound plays in both cases, but 0 returns before anything opens.
        ushort aPetID = (ushort)iObject;
        
        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1, false, null));
        
        if(aPetID == 0)
        
            return;
       
        rItemType aItem;
        
        // The pet is handed to the info view as a new rItemType with ItemID set to the pet ID and
        // item and skill level 1. The book is hidden first, and InfoBackBtnClick shows it again.
        aItem = new rItemType();
        
        aItem.ItemID = aPetID;
        
        aItem.ItemLV = 1;
        
        aItem.SkillLV = 1;
        
        if(mPetManualObj.activeSelf)
        
            mPetManualObj.SetActive(false);
        
        GNewMainUI.OpenSelectPetInfo(aItem, 0);
    }
    //==============================================================================
    public static void InfoBackBtnClick()
    {
        // Reactivates the book and refreshes its panel so its widgets are redrawn after being
        // inactive.
        mPetManualObj.SetActive(true);
        
        mPetManualObj.GetComponent<UIPanel>().Refresh();
    }
    #endregion
    //==============================================================================
    #region Fight System
    public static bool CheckBtnIsOpen(string iTitle)
    {
        // Decides by comparing the button's displayed title with three localized strings, so it
        // relies on those texts differing from every other title. String 256 is closed while
        // SwitchData.SerialCode is 0, string 257 once GMark.Is reports 3993 in CommonSF, and
        // string 388 unless DefineProgram.mLanguageID is 2. Any other title is open.
        if(GLoadFileMgr.pStringsFile.GetTextByID(256) == iTitle)
        {
            if(GGameEngine.GameMgr.mSwitchData.SerialCode == 0)
            
                return false;
        }
        
        if(GLoadFileMgr.pStringsFile.GetTextByID(257) == iTitle)
        {
            if(GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, 3993))
            
                return false;
        }
        if (GLoadFileMgr.pStringsFile.GetTextByID(388) == iTitle)
        {
            if (DefineProgram.mLanguageID != 2)
            {
                return false;
            }
        }
        
        return true;
    }
    //==============================================================================
    public static int CalculateShowBtnNum()
    {
        // Hides closed buttons, packs the open ones into consecutive slots at y -25, -125, -225,
        // ... and returns how many are open. Update calls it every frame on the entry list, so a
        // button that closes disappears and the rest close the gap.
        int aReNum = mFightBtnNum;

        int aCount = 0;

        for(int i = 0; i < mFightBtnNum; i ++)
        {
            if(!CheckBtnIsOpen(mFightTitle[i].text))
            {
                mFightBtnObj[i].SetActive(false);

                aReNum --;
            }
            else
            {
                Extension.LocalPostion(mFightBtnObj[i], new Vector3(mFightBtnObj[i].transform.localPosition.x, -25 + aCount * -100, 0.0f));
                
                aCount ++;
            }
        }
        
        // With more than five buttons in total, the thumb is resized from the open count: 8 open
        // give mScaleY 67.5, a 337.5-tall thumb and a rest y of -50 + 101.25 = 51.25.
        if(mFightBtnNum > 5)
        {
            mScaleY = 540f / aReNum;

            if(mScrollPic != null)
            {
                mScrollPic.transform.localScale = new Vector3(12.0f, mScaleY * 5, 0);
            }
            
            mScrollPosY = -50f + ((540 - mScaleY * 5) / 2);
        }

        return aReNum;
    }
    //==============================================================================
    public static void CreateFightBtn(int iNum)
    {
        // Rebuilds the entry buttons from GNewMainUI.mObj. The old buttons are destroyed and the
        // clip panel emptied, then iNum buttons are created with title IDs mBtnTitle[5][1..iNum],
        // laid out 100 units apart by open count, given drag forwarding and click handlers, and
        // given a scrollbar when more than five are open.
        GameObject aObj = null;

        Vector3 aVector = new Vector3();

        byte aCount = 0;

        for(int i = 0; i < mFightBtnNum; i ++)
        {
            MonoBehaviour.DestroyImmediate(mFightBtnObj[i]);
            
            MonoBehaviour.DestroyImmediate(mFightTitle[i]);
        }
        
        Extension.RemoveAllChild(mOtherClipPanel as MonoBehaviour);
        
        mFightBtnNum = iNum;
        
        mFightBtnObj = new GameObject[mFightBtnNum];
        
        mFightTitle = new UILabel[mFightBtnNum];
        
        for(int i = 0; i < mFightBtnNum; i ++)
        {
            aObj = Object.Instantiate(GNewMainUI.mObj) as GameObject;
            
            aObj.name = "FightBtn" + (i + 1);

            Extension.AddChild(mOtherClipPanel as MonoBehaviour, aObj);
            
            mFightBtnObj[i] = aObj;
            
            // The first five start at x 1000, off to the right, ready for UIMoveIn's slide; later
            // ones start at x 0.
            if(i < 5)
            {
                // The y comes from the count of open buttons so far, so a closed button takes the
                // next open one's slot. With button 2 closed, buttons 2 and 3 both sit at -125.
                mFightBtnObj[i].transform.localPosition = new Vector3(1000.0f, -25 + aCount * -100, 0.0f);
            }
            else
            {
                mFightBtnObj[i].transform.localPosition = new Vector3(0.0f, -25 + aCount * -100, 0.0f);
            }

            mFightBtnObj[i].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            mFightTitle[i] = Extension.FindChild(mFightBtnObj[i], "event/word_event").GetComponent<UILabel>();

            mFightTitle[i].font = GNewMainUI.mFontObj.GetComponent<UIFont>();

            mFightTitle[i].text = GLoadFileMgr.pStringsFile.GetTextByID(GNewMainUI.mBtnTitle[5][i + 1]);
           
            // The title label is moved to z -1 while its x and y are kept.
            aVector = Extension.FindChild(mFightBtnObj[i], "event/word_event").GetComponent<UILabel>().transform.localPosition;

            aVector.z = -1.0f;
            
            Extension.LocalPostion(Extension.FindChild(mFightBtnObj[i], "event/word_event").GetComponent<UILabel>(), aVector);
            
            if(!CheckBtnIsOpen(mFightTitle[i].text))
            {
                mFightBtnObj[i].SetActive(false);
            }
            else
            {
                aCount ++;
            }
        }

        for(int i = 0; i < mFightBtnNum; i ++)
        {
            // Second pass, after every button exists and aCount holds the final open count. Each
            // button's event child passes drags to mOtherDragPanel, with the forwarding disabled
            // when five or fewer buttons are open.
            UIDragPanelContents logDragScorllView = Extension.AddComponent<UIDragPanelContents>(Extension.FindChild(mFightBtnObj[i], "event")); 

            logDragScorllView.draggablePanel = mOtherDragPanel;

            if(aCount <= 5)
            
                logDragScorllView.enabled = false;
            
            // Click path: FightBtn(i+1)/event under the clip panel, with the 1-based index passed
            // as a byte to FightBtnClick.
            mUIActor.OnUIClick(mObjName[0][1] + (i + 1) + "/event", FightBtnClick, (byte)(i + 1));
        }
        
        // The scrollbar is used only with more than five buttons in total and more than five open.
        // For example, 7 open give mScaleY 540 / 7 ≈ 77.1 and a thumb about 385.7 tall whose top
        // meets the track's top at y 220.
        if(mFightBtnNum > 5)
        {
            if(aCount <= 5)

                return;
            
            mScaleY = 540f / aCount;

            if(mScrollPic != null)
            {
                mScrollPic.transform.localScale = new Vector3(12.0f, mScaleY * 5, 0);
            }
            
            mScrollPosY = -50f + ((540 - mScaleY * 5) / 2);
            
            if(mScrollPic != null)
            {
                mScrollPic.transform.localPosition = new Vector3(309.0f,mScrollPosY, 0.0f);

                mScrollPic.SetActive(true);
            }
            
            if(mScrollBg != null)
            {
                mScrollBg.SetActive(true);
            }
        }
    }
    //==============================================================================
    public static void FightBtnClick(object iObject)
    {
        // Handler for the entry buttons. The argument is the 1-based button index as a byte,
        // stored in mFightIdx before the switch so that UIMoveIn and UIMoveOut pick the sub-screen
        // from it. From the entry list the target stage is 2; from stage 2 it would be 3, and from
        // any other stage 0.
        byte aBackStage = 0;
        
        if(!mIsMoveOver)
        
            return;
        
        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1, false, null));
        
        mFightIdx = (byte)iObject;
        
        if(mStage == 1)
        
            aBackStage = 2;
        
        else if(mStage == 2)
        
            aBackStage = 3;

        // Indexes that open a sub-screen go through UIMove, including 4 and 9, which reach it by
        // default. Indexes 8, 10, 11 and 12 act at once and leave mStage unchanged.
        switch(mFightIdx)
        {
            case 1: 
                GGameEngine.Mono.StartCoroutine(UIMove(aBackStage));
                break;

            case 2: 
                GGameEngine.Mono.StartCoroutine(UIMove(aBackStage));
                break;

            case 3: 
                GGameEngine.Mono.StartCoroutine(UIMove(aBackStage));
                break;
            
            case 7: 
                GGameEngine.Mono.StartCoroutine(UIMove(aBackStage));
                break;

            case 5: 
                GGameEngine.Mono.StartCoroutine(UIMove(aBackStage));
                break;

            case 6: 
                GGameEngine.Mono.StartCoroutine(UIMove(aBackStage));
                break;

            // Index 8 acts only on Android. A null or empty access token, or an invalid session,
            // leads to logout and then login through FacebookAndroid; a valid session goes
            // straight to GNewMainUI.sessionOpenedEvent.
            case 8:
            string aToken = string.Empty;

            if(Application.platform == RuntimePlatform.Android)
            {
                aToken = FacebookAndroid.getAccessToken();

                if(aToken == null)
                {
                    FacebookAndroid.logout();

                    FacebookAndroid.login();
                }
                else if(aToken == string.Empty)
                {
                    FacebookAndroid.logout();

                    FacebookAndroid.login();
                }
                else if(FacebookAndroid.isSessionValid() == false)
                {
                    Facebook.instance.accessToken = string.Empty;
                    
                    FacebookAndroid.logout();
                    
                    FacebookAndroid.login();
                }
                else
                {
                    GNewMainUI.sessionOpenedEvent();
                }
            }

                break;

            case 10:  //LogOut

                // Index 10 leaves the current account through ChangeAccount.
                ChangeAccount();

                break;

            case 11:	//官网

                // Indexes 11 and 12 open the web addresses stored in DefineProgram.
                Application.OpenURL(DefineProgram.mOfficialWeb);
                break;

            case 12:	//discuss

                Application.OpenURL(DefineProgram.mGameForumWeb);
                break;

            default:
                GGameEngine.Mono.StartCoroutine(UIMove(aBackStage));
                break;
        }
    }

    /// <summary>
    /// Ends the session and returns to the login screen. It clears the stored access token, resets
    /// the fight kind, disconnects and reinitializes the socket, closes every menu, rewrites
    /// login-kind record 1 with LoginKind 0, plays the CreateRole music and opens LoginUI with
    /// GLoginUI's open and free callbacks.
    /// </summary>
    public static void ChangeAccount()
    {
        Facebook.instance.accessToken = string.Empty;
        
        GFightStageUI.ResetFightKind();
        
        GGameEngine.GameMgr.pSocketMgr.mSocket.Disconnect();
        
        GGameEngine.GameMgr.pSocketMgr.mSocket.Initialization();

        GGUIController.RemoveAllMenu();

        rLoginKindSaveType aLoginKindSave = new rLoginKindSaveType();
        
        // Record 1 is deleted by key and then added again with LoginKind 0, rather than edited in
        // place.
        GLoadFileMgr.pLoginKindSaveFile.DelData("1");
        
        aLoginKindSave.ID = 1;
        
        aLoginKindSave.LoginKind = 0;

        GLoadFileMgr.pLoginKindSaveFile.AddData(aLoginKindSave.ID, aLoginKindSave);

        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pMusicMgr.PlayMusic("CreateRole", true, 0.8f));
        
        GGameEngine.Mono.StartCoroutine(GGUIController.OpenMenu(GGameEngine.Mono, "LoginUI", new OpenMenuEvent(GLoginUI.Finish_OpenMenu), new CloseMenuEvent(GLoginUI.Free)));
    }

    //==============================================================================
    public static void BackBtnClick(object iObject)
    {
        // Shared by every back button; a non-null argument plays sound 3. On the entry list it
        // opens a confirm box (strings 332 and 333) whose accept action is GameMgr.GameQuit. On a
        // sub-screen it disables DebugDeleteSave under the internal flag and moves one stage back,
        // for example from 2 to 1.
        if(iObject != null)
        {
            GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(3, false, null));
        }

        if(mStage == 1)
        {
            GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox(GLoadFileMgr.pStringsFile.GetTextByID(332), 
                                                                          GLoadFileMgr.pStringsFile.GetTextByID(333), GGameEngine.GameMgr.GameQuit
                                                                          , null, 1.0f, -100));
        }
        else
        {
            if (DefineProgram.mbInternal_Use)
            {
                mUI = GGUIController.FindMenu("OtherUI").m_GameObject;

                if (mUI != null)
                {
                    mUI.GetComponent<DebugDeleteSave>().enabled = false;
                }
            }
            
            GGameEngine.Mono.StartCoroutine(UIMove((byte)(mStage - 1)));
        }
    }
    #endregion
    //==============================================================================
    #region ChangeName
    public static void YesChangeName(object iObject)
    {
        // Checks the new name before sending it. A name made only of spaces shows message 323;
        // this includes the empty string, because 0 spaces equals length 0. A name shorter than 2
        // characters shows message 240. Otherwise the name is sent with Send_34_10_ChangeName and
        // the sub-screen slides out.
        byte aCount = 0;
        
        string aMsg = @" ";

        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1, false, null));

        // Counts single space characters only; tabs and other whitespace are not counted.
        for(int i = 0; i < mChangeNameLabel.text.Length; i ++)
        {
            if(mChangeNameLabel.text[i].ToString() == aMsg)
            
                aCount ++;
        }
        
        if(aCount == mChangeNameLabel.text.Length)
        {
            GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(string.Empty, 
                                                                                  GLoadFileMgr.pStringsFile.GetTextByID(323), null, 1.0f, 1, -100));

            return;
        }
        
        if(mChangeNameLabel.text.Length < 2)
        {
            GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(string.Empty, 
                                                                                  GLoadFileMgr.pStringsFile.GetTextByID(240), null, 1.0f, 1, -100));

            return;
        }

        if(mChangeNameLabel.text != string.Empty)
        {
            GGameEngine.GameMgr.pSocketMgr.Send_34_10_ChangeName(mChangeNameLabel.text);
        }
        
        // This only slides the screen out and leaves mStage at its value. ChangeNameMesClick is
        // the handler that steps back a stage through UIMove.
        UIMoveOut();
    }
    //==============================================================================
    public static void CancelChangeName(object iObject)
    {
        // Discards edits by restoring the player's current name.
        mChangeNameLabel.text = GGameEngine.GameMgr.mBaseType.Name;;
    }
    #endregion
    //==============================================================================
    #region SendSerial
    
    public static void SendSerial(object iObject)
    {
        // Sends a non-empty serial with Send_34_12_RefillPoint and locks further sends. ResetBtn
        // starts on every click that gets past the lock, empty or not, and clears the lock about
        // two seconds later.
        if(mIsSendSerial)
        
            return;
        
        if(mKeyInIDInput.text != string.Empty)
        {
            GGameEngine.GameMgr.pSocketMgr.Send_34_12_RefillPoint(0, mKeyInIDInput.text, "0");
            
            mIsSendSerial = true;
        }
        
        GGameEngine.Mono.StartCoroutine(ResetBtn());
    }
    
    /// <summary>
    /// Counts down two seconds of Time.deltaTime, yielding once per frame, then clears
    /// mIsSendSerial.
    /// </summary>
    public static System.Collections.IEnumerator ResetBtn()
    {
        float aWaitTime = 2.0f;
        
        while(aWaitTime > 0)
        {
            aWaitTime -= Time.deltaTime;
            
            yield return new WaitForEndOfFrame();
        }

        mIsSendSerial = false;
    }
    #endregion  
    //==============================================================================
    #region Coupon
    public static void EnterCode(object iObject)
    {
        // Swaps the prize list for the friend-code entry: the entry panel is activated, Prize is
        // hidden, the input is cleared, and the panel is tweened to x 0 over 0.2 s.
        mEnterCodeObj.SetActive(true);
        
        Extension.FindChild(mCouponObj, "Prize").gameObject.SetActive(false);
        
        mFriendCode.text = string.Empty;
        
        TweenPosition.Begin(mEnterCodeObj, 0.2f, new Vector3(0.0f, 0.0f, -50f));
    }
    //==============================================================================
    public static void SendCode(object iObject)
    {
        // Sends the typed friend code only when it is not empty; an empty input does nothing.
        if(mFriendCode.text != string.Empty)
        {
            GGameEngine.GameMgr.pSocketMgr.Send_34_11_SendInviteCode(mFriendCode.text);
        }
    }

    /// <summary>
    /// Requires the reset box to hold exactly RESET, with the same case. Any other text, and empty
    /// text, shows message 309, while RESET opens a confirm box (message 311) whose accept action
    /// is SendResetRole.
    /// </summary>
    public static void CheckSendResetRole(object iObject)
    {

        if(mResetRoleLabel.text != string.Empty)
        {
            if(mResetRoleLabel.text != "RESET")
            {
                GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(string.Empty,GLoadFileMgr.pStringsFile.GetTextByID(309),null,1,1,-100));

                return;
            }
            else
            {
                GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox(string.Empty, GLoadFileMgr.pStringsFile.GetTextByID(311), SendResetRole, null, 1.0f, -100));
            }
        }
        else
        {
            GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(string.Empty,GLoadFileMgr.pStringsFile.GetTextByID(309),null,1,1,-100));
            
            return;
        }
    }

    /// <summary>
    /// Sends the reset box's current text with Send_1_5_ResetRole. It is reached only through
    /// CheckSendResetRole's confirm box.
    /// </summary>
    public static void SendResetRole(object iObject)
    {
        GGameEngine.GameMgr.pSocketMgr.Send_1_5_ResetRole(mResetRoleLabel.text);
    }

    #endregion
    //==============================================================================
    #region Control
    //==============================================================================
    private static void GetControlOn(object iObject)
    {
        // Turns a setting on; the argument is the pair index as a boxed byte. A setting already at
        // 1 returns without saving. Otherwise it is set to 1, its On button is disabled and its
        // Off button enabled, so only the opposite choice can be clicked. Index 0 also resumes the
        // background music.
        byte aButtonNum = (byte)iObject;
        
        rSystemSaveType aSystemSave = GLoadFileMgr.pSystemSaveFile.GetRecordByID(1);
        
        switch(aButtonNum)
        {
            case 0:

                if(aSystemSave.mSetting.mIsPlayBGSound == 1)
                
                    return;
                
                aSystemSave.mSetting.mIsPlayBGSound = 1;
                
                mOnButton[0].GetComponent<UIButton>().isEnabled = false;
                
                mOffButton[0].GetComponent<UIButton>().isEnabled = true;
                
                GGameEngine.GameMgr.pMusicMgr.Play();

                break;

            case 1:

                if(aSystemSave.mSetting.mIsPlayGameSound == 1)

                    return;

                aSystemSave.mSetting.mIsPlayGameSound = 1;

                mOnButton[1].GetComponent<UIButton>().isEnabled = false;
                
                mOffButton[1].GetComponent<UIButton>().isEnabled = true;

                break;

            case 2:

                if(aSystemSave.mSetting.mIsShowProperty == 1)

                    return;

                aSystemSave.mSetting.mIsShowProperty = 1;

                mOnButton[2].GetComponent<UIButton>().isEnabled = false;
                
                mOffButton[2].GetComponent<UIButton>().isEnabled = true;

                break;

            case 3:

                if(aSystemSave.mSetting.mIsConfirmSkill == 1)

                    return;

                aSystemSave.mSetting.mIsConfirmSkill = 1;

                mOnButton[3].GetComponent<UIButton>().isEnabled = false; 
                
                mOffButton[3].GetComponent<UIButton>().isEnabled = true;

                break;
        }

        // The record is written back under its own ID. An index outside 0–3 skips every case and
        // saves the record unchanged.
        GLoadFileMgr.pSystemSaveFile.AddData(aSystemSave.ID, aSystemSave);
    }
    //==============================================================================
    private static void GetControlOff(object iObject)
    {
        // Mirror of GetControlOn, using the value 2 for off. Index 0 also pauses the background
        // music, and a setting already at 2 returns without saving.
        byte aButtonNum = (byte)iObject;
        
        rSystemSaveType aSystemSave = GLoadFileMgr.pSystemSaveFile.GetRecordByID(1);
        
        switch(aButtonNum)
        {
            case 0:
                
                if(aSystemSave.mSetting.mIsPlayBGSound == 2)
                
                    return;

                aSystemSave.mSetting.mIsPlayBGSound = 2;
                
                mOnButton[0].GetComponent<UIButton>().isEnabled = true;
                
                mOffButton[0].GetComponent<UIButton>().isEnabled = false;
                
                GGameEngine.GameMgr.pMusicMgr.Pause();

                break;

            case 1:
                
                if(aSystemSave.mSetting.mIsPlayGameSound == 2)

                    return;
                
                aSystemSave.mSetting.mIsPlayGameSound = 2;
                
                mOnButton[1].GetComponent<UIButton>().isEnabled = true;
                
                mOffButton[1].GetComponent<UIButton>().isEnabled = false;

                break;

            case 2:

                if(aSystemSave.mSetting.mIsShowProperty == 2)

                    return;

                aSystemSave.mSetting.mIsShowProperty = 2;

                mOnButton[2].GetComponent<UIButton>().isEnabled = true;
                
                mOffButton[2].GetComponent<UIButton>().isEnabled = false;

                break;

            case 3:

                if(aSystemSave.mSetting.mIsConfirmSkill == 2)

                    return;

                aSystemSave.mSetting.mIsConfirmSkill = 2;

                mOnButton[3].GetComponent<UIButton>().isEnabled = true;
                
                mOffButton[3].GetComponent<UIButton>().isEnabled = false;

                break;
        }

        GLoadFileMgr.pSystemSaveFile.AddData(aSystemSave.ID, aSystemSave);
    }

    //==============================================================================

    public static void ChangeNameMesClick(object iObject)
    {
        // Steps back one stage through UIMove; the argument is ignored.
        GGameEngine.Mono.StartCoroutine(UIMove((byte)(mStage - 1)));
    }

    #endregion
    //==============================================================================
    #region ===== 進制方法 =====
    public static string ConvertToN(int Num, int Base = 36)
    {
        //在此設定替代字母清單 索引值對應10進位 ex.0=0,1=1,2=2,3=3...34=y,35=z
        string DivString = String.Empty;
        
        // Digit table: 0–9 for the values 0–9, a–z for 10–35 and A–Z for 36–61. That is why bases
        // above 62 are clamped to 62.
        for (int i = 0; i < 10; i++)
            DivString += i.ToString();
        
        for (int i = 97; i < 97 + 26; i++)
            DivString += Convert.ToChar(i);
        
        for (int i = 65; i < 65 + 26; i++)
            DivString += Convert.ToChar(i);
        
        if (Base > 62)
            Base = 62;
        
        string iReturn = String.Empty; int idx=0;
        
        // Remainders are collected least significant digit first, and the string is reversed at
        // the end. For 100 in base 36, the remainder 28 gives 's' and the quotient 2 gives '2', so
        // iReturn is "s2" and the result "2s". A negative Num skips the loop and goes straight to
        // DivString[Num], which throws.
        while (Num >= Base)
        {
            idx = Num % Base;
            
            iReturn += DivString[idx];
            
            Num /= Base;
        }
        
        iReturn += DivString[Num];
        
        string aReturn = String.Empty;
        
        for (int i = iReturn.Length - 1; i >= 0; i--)
            aReturn += iReturn[i];
        
        return aReturn;
    }
    #endregion 
    //==============================================================================
    #region Create Coupon
    public static void CreateCouponBtn(byte iNum)
    {
        // Rebuilds the coupon list. It destroys the previous rows, sets the page size, writes the
        // invite summary into mWord_prize, then instantiates iNum rows from mCouponListObj 125
        // units apart. Each row is filled from mMissionPrize[i], so that array must hold at least
        // iNum entries; UIMoveIn fills it just before calling this.
        GameObject  aObj = null;
        
        for(int i = 0; i < mCouponNum; i ++)
        {
            MonoBehaviour.DestroyImmediate(mCouponBtnObj[i]);
            
            MonoBehaviour.DestroyImmediate(mServiceNum[i]);

            MonoBehaviour.DestroyImmediate(mPrize[i]);
        }
        
        Extension.RemoveAllChild(mCouponClipPanel as MonoBehaviour);
        
        mCouponNum = iNum;

        // The page size is 4, or iNum when smaller; for example, 3 rows give a page of 3 and no
        // scrolling.
        if(mCouponNum >= 4)
        {
            mCouponPageCount = 4;
        }
        else
        {
            mCouponPageCount = mCouponNum;
        }

        byte aCount = 0;

        // Counts the help-friend slots whose FriendManID is above 0.
        for(int i =0 ; i < GGameEngine.GameMgr.mHelpFriendData.Length; i ++)
        {
            if(GGameEngine.GameMgr.mHelpFriendData[i].FriendManID > 0)

                aCount ++;
        }

        ushort aMax = 0;

        aMax = GLoadFileMgr.pPersonalFile.GetTotalFriendNumByLV(GGameEngine.GameMgr.mBaseType.LV);

        // String 295 is formatted with four values: that count, the friend cap for the player's
        // level, InvitationNums and the literal 20.
        mWord_prize.text = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(295), aCount,aMax,GGameEngine.GameMgr.mBaseType.InvitationNums,20);

        mCouponBtnObj = new  GameObject[mCouponNum];

        mServiceNum = new UILabel[mCouponNum];

        mPrize = new UILabel[mCouponNum];

        for(int i = 0; i < mCouponNum; i ++)
        {
            aObj = Object.Instantiate(mCouponListObj) as GameObject;

            aObj.name = "Coupon" + (i + 1);
            
            Extension.AddChild(mCouponClipPanel as MonoBehaviour, aObj);
            
            mCouponBtnObj[i] = aObj;

            // Row i sits at y -30 - 125 * i: row 0 at -30, row 1 at -155, row 2 at -280.
            // UIMoveOut, UIMoveIn and Update all use the same formula.
            mCouponBtnObj[i].transform.localPosition = new Vector3(0.0f , -30f + i * mFriendSpacingY, 0.0f);

            mCouponBtnObj[i].transform.localScale = new Vector3(1.0f,1.0f,1.0f);

            mCouponBtnObj[i].transform.localScale = new Vector3(1.0f,1.0f,1.0f);

            mServiceNum[i] = Extension.FindChild(mCouponBtnObj[i], "event/word_Service").GetComponent<UILabel>();

            mServiceNum[i].text = "[fff799]" + mMissionPrize[i].PrizeTitle;

            mPrize[i] = Extension.FindChild(mCouponBtnObj[i], "event/word_prize").GetComponent<UILabel>();

            mPrize[i].text = mMissionPrize[i].prizeinfor;

            // The sprite is picked by the first prize's PrizeKind, with 1 to 5 mapping to
            // mItemPicName[0] to [4].
            Extension.FindChild(mCouponBtnObj[i], "event/Sprite (shop_bigcoin_06a)").GetComponent<UISprite>().spriteName = mItemPicName[mMissionPrize[i].PrizeInfoAy[0].PrizeKind - 1];


            // Rows whose PrizeFlagID equals either mPrizeHead value hide that sprite. They get a
            // pet icon at (-217, 132) instead, showing the pet whose ID is the first prize's
            // PrizeNumbers.
            if(mMissionPrize[i].PrizeFlagID == mPrizeHead[0] || mMissionPrize[i].PrizeFlagID == mPrizeHead[1])
            {
                Extension.FindChild(mCouponBtnObj[i], "event/Sprite (shop_bigcoin_06a)").gameObject.SetActive(false);

                GameObject aImgObj = null;
                
                aImgObj = Object.Instantiate(GNewMainUI.mPetBtnObj) as GameObject;
                
                aImgObj.name = "PetBtn";
                
                Extension.AddChild(mCouponBtnObj[i], aImgObj);

                Extension.LocalPostion(aImgObj, new Vector3(-217.0f, 132.0f, 0.0f));

                Extension.LocalScale(aImgObj, new Vector3(1.0f, 1.0f, 1.0f));
                
                aImgObj.SetActive(true);
                
                aImgObj.GetComponent<PetAttr>().SetNpcAttr(aImgObj.transform.localPosition.x, aImgObj.transform.localPosition.y, (ushort)mMissionPrize[i].PrizeInfoAy[0].PrizeNumbers, 0, 0, 0, 0);
            }

            // The finished mark is shown once InvitationNums has reached the first partition
            // value.
            if(GGameEngine.GameMgr.mBaseType.InvitationNums >= mMissionPrize[i].PartitionInfoAy[0].PartitionValue)
            {
                Extension.FindChild(mCouponBtnObj[i], "event/Sprite (Reward_iconfinsh_04a)").gameObject.SetActive(true);
            }
        }
        
        for(int i = 0; i < mCouponNum; i ++)
        {
            UIDragPanelContents logDragScorllView = Extension.AddComponent<UIDragPanelContents>(Extension.FindChild(mCouponBtnObj[i], "event")); 

            logDragScorllView.draggablePanel = mCouponDragPanel;

            // Rows pass drags to mCouponDragPanel only when there are more than four of them.
            if(mCouponNum <= 4)
            
                logDragScorllView.enabled = false;
            
            mCouponBtnObj[i].SetActive(true);
        }
        
        // The scrollbar is used when the rows exceed one page. For example, 6 rows give mScaleY
        // 90, a 360-tall thumb and a rest y of -50 + 90 = 40. These are the same mScaleY and
        // mScrollPosY fields the entry list's thumb uses.
        if(mCouponNum > mCouponPageCount)
        {
            mScaleY = 540f / mCouponNum;

            if(mCouponScrollPic != null)
            {
                mCouponScrollPic.transform.localScale = new Vector3(12.0f, mScaleY * mCouponPageCount, 0);
            }
            
            mScrollPosY = -50f + ((540 - mScaleY * mCouponPageCount) / 2);
            
            if(mCouponScrollPic != null)
            {
                mCouponScrollPic.transform.localPosition = new Vector3(310.0f,mScrollPosY, 0.0f);

                mCouponScrollPic.SetActive(true);
            }
            
            if(mCouponScrollBg != null)
            {
                mCouponScrollBg.SetActive(true);
            }
        }
    }
    #endregion
    //==============================================================================
    #region UIMove
    //==============================================================================
    public static System.Collections.IEnumerator UIMove(byte iNewStage)
    {
        // Runs only when the stage really changes and no move is in progress. The current stage
        // slides out, a 0.3 s wait outlasts the 0.2 s title and body tweens, then mStage switches
        // and the new stage slides in. mIsMoveOver stays false during the wait, so clicks and
        // Update skip their work.
        if(mStage != iNewStage && mIsMoveOver)
        {
            mIsMoveOver = false;

            UIMoveOut();
            
            yield return new WaitForSeconds(0.3f);
            
            mStage = iNewStage;

            UIMoveIn();
            
            mIsMoveOver = true;
        }
    }
    //==============================================================================
    //離開畫面動畫
    public static void UIMoveOut()
    {
        // Tweens the current stage's parts off screen: titles to x -1000 and bodies to x 1000.
        // Deactivating the sub-screen roots is left to UIMoveIn's stage-1 branch, and the entry
        // list's root is deactivated by its stage-2 branch.
        byte aCount = 0;
        
        switch(mStage)
        {
            case 1:
                
                #region===== MainPanel =====
                
                TweenPosition.Begin(mMainTitleObj, 0.2f, new Vector3(-1000.0f, -10.5873f, -2f));
                
                for(int i = 0; i < mFightBtnNum; i ++)
                {
                    if(mFightBtnObj[i].activeSelf)
                    {
                        // Durations grow by 0.02 s per open button (0.10, 0.12, 0.14, ...), so
                        // lower buttons leave slightly later. The target y is taken from the
                        // button index i.
                        TweenPosition.Begin(mFightBtnObj[i], 0.1f + aCount * 0.02f, new Vector3(1000.0f, -25 + i * -100, 0.0f));

                        aCount++;
                    }
                }
                #endregion

                break;

            case 2:
                
                switch(mFightIdx)
                {
                    case 1:

                        #region===== News =====
                        
                        TweenPosition.Begin(mNewsTitle, 0.2f, new Vector3(-1000.0f, -10.5873f, 0f));
                        
                        TweenPosition.Begin(mNewsPanel, 0.2f, new Vector3(1000.0f, 0.0f, 0f));

                        #endregion

                        break;


                    case 2:

                        #region===== PetManual =====
                        
                        TweenPosition.Begin(mPetManualTitleObj, 0.2f, new Vector3(-1000.0f, -10.5873f, 0f));
                        
                        TweenPosition.Begin(mPetMainPanel, 0.2f, new Vector3(1000.0f, 0.0f, 0f));
                        
                        #endregion

                        break;


                    case 3:

                        #region===== ChangeName =====
                        
                        TweenPosition.Begin(mChangeNameTitle, 0.2f, new Vector3(-1000.0f, -10.5873f, 0f));
                        
                        TweenPosition.Begin(mChanbeNamePanel, 0.2f, new Vector3(1000.0f, 0.0f, 0f));
                        
                        #endregion

                        break;
                        
                    case 4:

                        #region===== Serial =====
                        
                        TweenPosition.Begin(mSerialTitleObj, 0.2f, new Vector3(-1000.0f, -10.5873f, 0f));
                        
                        TweenPosition.Begin(mSerialMoveObj, 0.2f, new Vector3(1000.0f, -100f, 0f));
                        
                        // Leaving the serial screen also clears the typed serial.
                        mKeyInIDInput.text = string.Empty;
                        
                        #endregion

                        break;
                        
                    case 5:

                        #region===== Control =====
                        
                        TweenPosition.Begin(mControlTitleObj, 0.2f, new Vector3(-1000.0f, 0f, 0f));
                        
                        TweenPosition.Begin(mControlMoveObj, 0.2f, new Vector3(1000.0f, 0f, -110f));

                        #endregion

                        break;

                    case 6:

                        #region===== Coupon =====
                        
                        TweenPosition.Begin(mCouponTitleObj, 0.2f, new Vector3(-1000.0f, -10.5873f, 0f));
                        
                        TweenPosition.Begin(mCouponMoveObj, 0.2f, new Vector3(1000.0f, 0.0f, 0f));
                        
                        
                        // Coupon rows leave the same way, staggered by 0.02 s, and the coupon
                        // scrollbar is hidden when it was in use.
                        for(int i = 0; i < mCouponNum; i ++)
                        {
                            if(mCouponBtnObj[i].activeSelf)
                            {
                                TweenPosition.Begin(mCouponBtnObj[i], 0.1f + aCount * 0.02f, new Vector3(1000.0f, -30f + i * mFriendSpacingY, 0.0f));

                                aCount++;
                            }
                        }

                        if(mCouponNum > mCouponPageCount)
                        {
                            if(mCouponScrollPic != null)
                            {
                                mCouponScrollPic.SetActive(false);
                            }
                            
                            if(mCouponScrollBg != null)
                            {
                                mCouponScrollBg.SetActive(false);
                            }

                        }
                        
                        // The friend-code panel leaves too when it is open.
                        if(mEnterCodeObj.activeSelf)
                        {
                            TweenPosition.Begin(mEnterCodeObj, 0.2f,new Vector3(1000.0f, 0.0f, -50f));
                        }
                        
                        #endregion

                        break;

                    case 7:

                        #region===== ResetRole =====
                        
                        TweenPosition.Begin(mResetRoleTitle, 0.2f, new Vector3(-1000.0f, -10.5873f, 0f));
                        
                        TweenPosition.Begin(mResetRolePanel, 0.2f, new Vector3(1000.0f, 0.0f, 0f));

                        #endregion

                        break;

                    case 9:

                        TweenPosition.Begin(mC_S_ReturnTitleObj, 0.2f, new Vector3(-1000.0f, -10.5873f, 0f));

                        TweenPosition.Begin(mC_S_MoveObj, 0.2f, new Vector3(1000.0f, 0.0f, 0f));

                        break;
                }
                
                break;
        }

        // The picture-book scrollbar is hidden after every slide-out, whatever the current stage
        // was.
        if(mPetScrollPic != null)
        {
            mPetScrollPic.SetActive(false);
        }
        
        if(mPetScrollBg != null)
        {
            mPetScrollBg.SetActive(false);
        }
    }
    //==============================================================================
    //改變畫面動畫
    public static void UIMoveIn()
    {
        // Shows the stage now held in mStage. Stage 1 activates the entry list, deactivates the
        // eight sub-screen roots, returns the clip panel to the top and slides in the first six
        // open buttons. Stage 2 deactivates the entry list and opens the sub-screen for mFightIdx,
        // resetting its paging or contents.
        switch(mStage)
        {
            case 1:
                
                #region===== MainPanel =====
                
                mMainPanelObj.SetActive(true);
                
                mChangeNameUIObj.SetActive(false);
                
                mNewsUIObj.SetActive(false);
                
                mPetManualObj.SetActive(false);
                
                mSerialObj.SetActive(false);
                
                mControlObj.SetActive(false);
                
                mCouponObj.SetActive(false);

                mResetRoleUIObj.SetActive(false);

                mC_S_ReturnObj.SetActive(false);
                
                TweenPosition.Begin(mMainTitleObj, 0.2f, new Vector3(0.0f, -10.5873f, 0f));
                
                // Back to the top: y 0 and the clip rectangle Init used.
                mOtherClipPanel.transform.localPosition = new Vector3(0.0f, 0.0f, 35f);
                
                mOtherClipPanel.clipRange = new Vector4(0.0f, -55.0f, 640.0f, 560f);
                
                byte aCount = 0;
                
                for(int i = 0; i < mFightBtnNum; i ++)
                {
                    if(!CheckBtnIsOpen(mFightTitle[i].text))
                    {
                    }
                    else
                    {
                        // Only the first six open buttons are activated and tweened here. Later
                        // ones are activated by Update when they scroll into the clip window.
                        if(aCount < 6)
                        {
                            mFightBtnObj[i].SetActive(true);
                            
                            mFightBtnObj[i].transform.localPosition = new Vector3(1000.0f, -25 + aCount * -100, 0.0f);
                            
                            TweenPosition.Begin(mFightBtnObj[i], 0.1f + aCount * 0.02f, new Vector3(0.0f, -25 + aCount * -100, 0.0f));

                        }

                        aCount ++;
                    }
                }

                #endregion

                break;

            case 2:
                
                mMainPanelObj.SetActive(false);
                
                switch(mFightIdx)
                {
                    case 1:

                        #region===== News =====
                        
                        mNewsUIObj.SetActive(true);

                        TweenPosition.Begin(mNewsTitle, 0.2f, new Vector3(0.0f, -10.5873f, 0f));
                        
                        TweenPosition.Begin(mNewsPanel, 0.2f, new Vector3(0.0f, 0.0f, 0f));

                        // Paging restarts at the first news page each time the screen opens.
                        mNowNewsIdx = 0;
                        
                        mNewsCount = 0;
                        
                        ChangeNews((byte)2);

                        #endregion

                        break;

                    case 2:

                        #region===== PetManual =====
                        
                        mPetManualObj.SetActive(true);
                        
                        // Icons are refilled from record 0 and the three panels returned to pages
                        // 0–2, undoing any recycling from an earlier visit.
                        UpdatePetManeal();
                        
                        TweenPosition.Begin(mPetManualTitleObj, 0.2f, new Vector3(0.0f, -10.5873f, 0f));
                        
                        TweenPosition.Begin(mPetMainPanel, 0.2f, new Vector3(0.0f, 0.0f, 0f));
                        
                        for(int i = 0; i < mManualIconPanel.Length; i++)
                        {
                            Extension.LocalPostion(mManualIconPanel[i], new Vector3(0.0f, i * -535, 0.0f));
                        }
                        
                        mPetIconPanel.transform.localPosition = new Vector3(0.0f, 0.0f, 30.0f);

                        mPetIconPanel.clipRange = new Vector4(22.5f, -72.5f, 640.0f, 560f);

                        mPetIconPanel.Refresh();

                        // mNowPanelIdx 0 means no panel has been recycled yet; OnDragFinished's
                        // first forward pass makes it 1.
                        mNowPanelIdx = 0;
                        
                        mNowPage = 0;
                        
                        mOldPage = 0;

                        mNowPanelPos = mPetIconPanel.transform.localPosition.y;
                        
                        if(mPetScrollPic != null)
                        {
                            mPetScrollPic.SetActive(true);
                        }
                        
                        if(mPetScrollBg != null)
                        {
                            mPetScrollBg.SetActive(true);
                        }

                        #endregion

                        break;

                    case 3:

                        #region===== ChangeName =====
                        
                        mChangeNameUIObj.SetActive(true);

                        TweenPosition.Begin(mChangeNameTitle, 0.2f, new Vector3(0.0f, -10.5873f, 0));
                        
                        TweenPosition.Begin(mChanbeNamePanel, 0.2f, new Vector3(0.0f, 0.0f, 0f));
                        
                        mChangeNameLabel.text = GGameEngine.GameMgr.mBaseType.Name;
                        
                        #endregion

                        break;
                        
                    case 4:

                        #region===== Serial =====
                        
                        mSerialObj.SetActive(true);

                        TweenPosition.Begin(mSerialTitleObj, 0.2f, new Vector3(0.0f, -10.5873f, 0f));
                        
                        TweenPosition.Begin(mSerialMoveObj, 0.2f, new Vector3(0.0f, -100f, 0f));

                        #endregion

                        break;
                        
                    case 5:

                        #region===== Control =====

                        mControlObj.SetActive(true);
                        
                        TweenPosition.Begin(mControlTitleObj, 0.2f, new Vector3(0.0f, 0f, 0f));
                        
                        TweenPosition.Begin(mControlMoveObj, 0.2f, new Vector3(0.0f, 0f, -110f));
                        
                        #endregion

                        break;

                    case 6:

                        #region===== Coupon =====
                        
                        mCouponObj.SetActive(true);
                        
                        mEnterCodeObj.SetActive(false);
                        
                        Extension.FindChild(mCouponObj, "Prize").gameObject.SetActive(true);
                        

                        
                        // Two passes over GameMgr.mMissionData. The first counts the entries whose
                        // PrizeFlagID lies in the mPrizeFlagID range, to size mMissionPrize, and
                        // the second copies them in order.
                        byte aNum = 0;
                        
                        for(int i = 0; i < GGameEngine.GameMgr.mMissionData.Count; i ++)
                        {
                            rPrizeDataType aMission = GGameEngine.GameMgr.mMissionData[i];
                            
                            if(aMission.PrizeFlagID >= mPrizeFlagID[0] && aMission.PrizeFlagID <= mPrizeFlagID[1])
                            {
                                aNum ++;
                            }
                        }
                        
                        mMissionPrize = new rPrizeDataType[aNum];

                        aNum = 0;
                        
                        for(int i = 0; i < GGameEngine.GameMgr.mMissionData.Count; i ++)
                        {
                            rPrizeDataType aMission = GGameEngine.GameMgr.mMissionData[i];

                            if(aMission.PrizeFlagID >= mPrizeFlagID[0] && aMission.PrizeFlagID <= mPrizeFlagID[1])
                            {
                                mMissionPrize[aNum] = aMission;

                                Debug.Log(mMissionPrize[aNum].PrizeFlagID);

                                aNum++;
                            }
                        }
                        
                        // The rows are rebuilt on every visit, after mMissionPrize has been
                        // filled.
                        CreateCouponBtn(aNum);
                        
                        mCouponClipPanel.transform.localPosition = new Vector3(0.0f, 0.0f, 30);
                        
                        mCouponClipPanel.clipRange = new Vector4(0.0f, 0.0f, 640.0f, 640f);
                        
                        TweenPosition.Begin(mCouponTitleObj, 0.2f, new Vector3(0.0f, -10.5873f, 0f));
                        
                        TweenPosition.Begin(mCouponMoveObj, 0.2f, new Vector3(0.0f, 0.0f, -110f));
                        
                        // Rows 0 to mCouponPageCount slide in, which is five rows when the page is
                        // 4, staggered 0.02 s apart. Update shows the rest as they scroll into
                        // view.
                        for(int i = 0; i < mCouponNum; i ++)
                        {
                            if(i <= mCouponPageCount)
                            {
                                mCouponBtnObj[i].SetActive(true);
                                
                                mCouponBtnObj[i].transform.localPosition = new Vector3(1000.0f, -30f + i * mFriendSpacingY, 0.0f);
                                
                                TweenPosition.Begin(mCouponBtnObj[i], 0.1f + i * 0.02f, new Vector3(0.0f, -30f + i * mFriendSpacingY, 0.0f));
                            }
                        }
                        
                        if(mCouponNum > 4)
                        {
                            if(mCouponScrollBg != null)
                            {
                                mCouponScrollBg.SetActive(true);
                            }
                            
                            if(mCouponScrollPic != null)
                            {
                                mCouponScrollPic.SetActive(true);
                            }
                        }

                        // While GMark.Is reports 3996 in CommonSF, the button that opens the
                        // friend-code entry is hidden.
                        if(GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, 3996))
                        {
                            Extension.FindChild(mCouponMoveObj, "Button_Sure").gameObject.SetActive(false);
                        }
                        
                        #endregion

                        break;

                    case 7:

                        #region===== ResetRole =====
                        
                        mResetRoleUIObj.SetActive(true);

                        TweenPosition.Begin(mResetRoleTitle, 0.2f, new Vector3(0.0f, -10.5873f, 0));
                        
                        TweenPosition.Begin(mResetRolePanel, 0.2f, new Vector3(0.0f, 0.0f, 0f));
                        
                        // The reset text box starts empty on every visit.
                        mResetRoleLabel.text = string.Empty;
                        
                        #endregion

                        break;

                    case 9:

                        mC_S_ReturnObj.SetActive(true);

                        TweenPosition.Begin(mC_S_ReturnTitleObj, 0.2f, new Vector3(0.0f, -10.5873f, 0f));

                        TweenPosition.Begin(mC_S_MoveObj, 0.2f, new Vector3(0.0f, 0.0f, 0f));

                        break;
                }
                
                break;
        }
    }
    #endregion
    //==============================================================================
    public static void Update()
    {
        // Per-frame work, skipped until Init ends and during UIMove. On a sub-screen, only the
        // picture book (2) and the coupon list (6) need it. On the entry list (mStage 0 or 1) it
        // clamps the list, moves the thumb, and shows or hides buttons by their position against
        // the clip window.
        if(!mIsInitOver || !mIsMoveOver)
        
            return;
        
        int aTmp = 0;
        
        if(mStage >= 2)
        {
            switch(mFightIdx)
            {
                case 2:
                    
                    if(!mPetManualObj.activeSelf)
                    
                        return;
                    
                    if(mPetIconPanel == null)
                    
                        return;
                    
                    // OnDragFinished runs every frame here, not only when a drag ends; when the
                    // panel's y has not changed it only stores y.
                    OnDragFinished();
                    
                    if(mPetScrollPic != null)
                    {
                        // The thumb follows the scroll, moving mPetScaleY per 107 units of drag.
                        // For example, 60 pets at y 535 place it at about 117.3 - 5 * 46.7 ≈ -116.
                        mPetScrollPic.transform.localPosition = new Vector3(309.0f, mPetScrollPosY - (mPetIconPanel.transform.localPosition.y / mSpacingPosY) * mPetScaleY, 0.0f);
                    }
                    
                    break;
                    
                case 6:

                    if(mCouponClipPanel == null)

                        return;

                    if(!mCouponClipPanel.gameObject.activeSelf)

                        return;

                    // Clamps the coupon drag between 0 and (rows - page) * 125. For example, 7
                    // rows with a page of 4 allow y up to 375, and clipRange.y becomes -375 so the
                    // clip window stays in place while the rows move.
                    aTmp = mCouponNum;
                    
                    if(mCouponClipPanel.transform.localPosition.y < 0)
                    {
                        mCouponClipPanel.transform.localPosition = new Vector3(0.0f, 0.0f, 30f);
                        
                        mCouponClipPanel.clipRange = new Vector4(0.0f, 0.0f, 640.0f, 640f);
                    }
                    
                    if(mCouponClipPanel.transform.localPosition.y > (aTmp - mCouponPageCount) * 125)
                    {
                        mCouponClipPanel.transform.localPosition = new Vector3(0.0f, (aTmp - mCouponPageCount) * 125, 30f);
                        
                        mCouponClipPanel.clipRange = new Vector4(0.0f, 0.0f - (aTmp - mCouponPageCount) * 125, 640.0f, 640f);
                    }
                    
                    //======
                    
                    if(mCouponScrollPic != null)
                    {
                        // The thumb moves mScaleY per 125 units scrolled.
                        mCouponScrollPic.transform.localPosition = new Vector3(309.0f, mScrollPosY - mCouponClipPanel.transform.localPosition.y / 125 * mScaleY, 0.0f);
                    }
                    //======

                    for(int i = 0; i < mCouponNum; i ++)
                    {
                        // Hides row i once it has scrolled more than 137 units past its slot, or
                        // when it sits at or below the clip window's bottom. At y 0 with a page of
                        // 4, row 5 passes the second test (629 < 640) and row 6 (754) is hidden.
                        if(mCouponClipPanel.transform.localPosition.y - 137 >= (i + 1) * 125 || mCouponClipPanel.transform.localPosition.y + mCouponClipPanel.clipRange.w <= (mCouponPageCount - 30 + System.Math.Abs(mCouponBtnObj[i].transform.localPosition.y)))
                        {
                            if(mCouponBtnObj[i].activeSelf)
                            {
                                mCouponBtnObj[i].SetActive(false);
                            }
                        }
                        
                        // Shows a hidden row again, snapped to its slot, once it is back inside
                        // both limits.
                        if(mCouponClipPanel.transform.localPosition.y - 137 < (i + 1) * 125)
                        {
                            if((mCouponClipPanel.transform.localPosition.y + mCouponClipPanel.clipRange.w > mCouponPageCount - 30 + System.Math.Abs(mCouponBtnObj[i].transform.localPosition.y)) && !mCouponBtnObj[i].activeSelf)
                            {
                                TweenPosition.Begin(mCouponBtnObj[i], 0.0f, new Vector3(0.0f, -30f + i * mFriendSpacingY, 0.0f));
                                
                                mCouponBtnObj[i].SetActive(true);
                            }
                        }
                    }

                    break;
            }
            
        }
        else
        {
            // Entry-list branch: CalculateShowBtnNum repacks the open buttons each frame and
            // returns the count used for the clamp.
            if(mOtherClipPanel == null)
            
                return;

            if(!mOtherClipPanel.gameObject.activeSelf)
            
                return;

            aTmp = CalculateShowBtnNum();
         
            if(mOtherClipPanel.transform.localPosition.y < 0)
            {
                mOtherClipPanel.transform.localPosition = new Vector3(0.0f, 0.0f, 35f);
                
                mOtherClipPanel.clipRange = new Vector4(0.0f, -55.0f, 640.0f, 548f);
            }
            
            // The scroll limit is (open buttons - 5) * 100. For example, 8 open allow y from 0 to
            // 300, with clipRange.y at -355 at the bottom.
            if(mOtherClipPanel.transform.localPosition.y > (aTmp - OtherPageCount) * 100)
            {
                mOtherClipPanel.transform.localPosition = new Vector3(0.0f, (aTmp - OtherPageCount) * 100, 35f);
                
                mOtherClipPanel.clipRange = new Vector4(0.0f, -55f - (aTmp - OtherPageCount) * 100, 640.0f, 548f);
            }
            
            //======
            
            if(mScrollPic != null)
            {
                // One 100-unit row of scroll moves the thumb by mScaleY. With 8 open and y 300, it
                // goes from 51.25 to 51.25 - 3 * 67.5 = -151.25, where its bottom meets the
                // track's bottom at -320.
                mScrollPic.transform.localPosition = new Vector3(309.0f, mScrollPosY - mOtherClipPanel.transform.localPosition.y / 100 * mScaleY, 0.0f);
            }
            //======
            
            byte aCount = 0;
            
            for(int i = 0; i < mFightBtnNum; i ++)
            {
                // Button i is hidden once the list has scrolled 113 units past its slot, or when
                // it lies at or beyond the clip window's lower edge (y + 548). At y 0 the sixth
                // slot (525) stays visible and the seventh (625) is hidden.
                if(mOtherClipPanel.transform.localPosition.y - 113 >= (i + 1) * 100 || mOtherClipPanel.transform.localPosition.y + mOtherClipPanel.clipRange.w <= System.Math.Abs(mFightBtnObj[i].transform.localPosition.y))
                {
                    if(mFightBtnObj[i].activeSelf)
                    {
                        mFightBtnObj[i].SetActive(false);
                    }
                }
                
                if(mOtherClipPanel.transform.localPosition.y - 113 < (i + 1) * 100)
                {
                    // Buttons that CheckBtnIsOpen rejects are not shown again here. An open one is
                    // snapped to slot aCount and activated.
                    if((mOtherClipPanel.transform.localPosition.y + mOtherClipPanel.clipRange.w > System.Math.Abs(mFightBtnObj[i].transform.localPosition.y)) && !mFightBtnObj[i].activeSelf)
                    {
                        if(!CheckBtnIsOpen(mFightTitle[i].text))
                        {
                            continue;
                        }

                        TweenPosition.Begin(mFightBtnObj[i], 0.0f, new Vector3(0.0f, -25 + aCount * -100, 0.0f));
                        
                        mFightBtnObj[i].SetActive(true);
                    }
                }
                
                aCount ++;
            }
        }
    }
    //==============================================================================
    public static void Free()
    {
        // Resets the navigation flags, then destroys the menu root, its actor and the cached
        // objects of the entry list, rename, serial, settings, coupon, news page buttons and
        // picture book, nulling each reference so a later Init builds them anew. Update stops as
        // soon as mIsInitOver is cleared.
        mFightIdx = 0;

        mStage = 0;
        
        mFightBtnNum = 0;
        
        mIsMoveOver = true;
        
        mIsInitOver = false;
        
        // Object.Destroy takes effect at the end of the frame, so the Destroy calls below on this
        // root's children only target objects already due for removal.
        Object.Destroy(mUI);
        
        mUI = null;
        
        Object.Destroy(mUIActor.m_GameObject);
        
        mUIActor = null;
        
        //=====主Panel=====
        Object.Destroy(mMainPanelObj);
        
        mMainPanelObj = null;
        
        Object.Destroy(mOtherClipPanel);
        
        mOtherClipPanel = null;
        
        Object.Destroy(mOtherDragPanel);
        
        mOtherDragPanel = null;
        //=====附屬選單=====
        if(mFightBtnObj != null)
        {
            for(int i = 0; i < mFightBtnObj.Length; i ++)
            {
                Object.Destroy(mFightBtnObj[i]);

                mFightBtnObj[i] = null;
            }
            
            mFightBtnObj = null;
        }
        
        if(mFightTitle != null)
        {
            for(int i = 0; i < mFightTitle.Length; i ++)
            {
                Object.Destroy(mFightTitle[i]);

                mFightTitle[i] = null;
            }
            
            mFightTitle = null;
        }
        
        //=====MainPanel1(TOP)=====
        Object.Destroy(mMainTitleObj);
        
        mMainTitleObj = null;
        
        Object.Destroy(mScrollPic);
        
        mScrollPic = null;
        
        Object.Destroy(mScrollBg);
        
        mScrollBg = null;
        
        mScrollPosY = 0.0f;
        
        mScaleY = 0.0f;
        
        //=====ChangeName=====
        Object.Destroy(mChangeNameUIObj);
        
        mChangeNameUIObj = null;
        
        Object.Destroy(mChangeNameTitle);
        
        mChangeNameTitle = null;
        
        Object.Destroy(mChanbeNamePanel);
        
        mChanbeNamePanel = null;

        Object.Destroy(mChangeNameLabel);
        
        mChangeNameLabel = null;
        
        //=====Serial=====
        Object.Destroy(mSerialObj);
        
        mSerialObj = null;
        
        Object.Destroy(mSerialTitleObj);
        
        mSerialTitleObj = null;
        
        Object.Destroy(mSerialMoveObj);
        
        mSerialMoveObj = null;
        
        Object.Destroy(mSendSerialBtn);
        
        mSendSerialBtn = null;
        
        Object.Destroy(mKeyInIDObj);
        
        mKeyInIDObj = null;
        
        Object.Destroy(mKeyInIDInput);
        
        mKeyInIDInput = null;
        
        //=====Setting=====
        Object.Destroy(mControlObj);
        
        mControlObj = null;
        
        Object.Destroy(mControlTitleObj);
        
        mControlTitleObj = null;
        
        Object.Destroy(mControlMoveObj);
        
        mControlMoveObj = null;
        
        if(mOnButton != null)
        {
            for(int i = 0; i < mOnButton.Length; i ++)
            {
                Object.Destroy(mOnButton[i]);

                mOnButton[i] = null;
            }
        }

         
        if(mOffButton != null)
        {
            for(int i = 0; i < mOffButton.Length; i ++)
            {
                Object.Destroy(mOffButton[i]);

                mOffButton[i] = null;
            }
        }
        
        //=====CouponCode=====
        
        Object.Destroy(mCouponListObj);
        
        mCouponListObj = null;
        
        if(mCouponBtnObj != null)
        {
            for(int i = 0; i < mCouponBtnObj.Length; i ++)
            {
                Object.Destroy(mCouponBtnObj[i]);

                mCouponBtnObj[i] = null;
            }
            
            mCouponBtnObj = null;
        }
        
        // mCouponNum is zeroed so that the next CreateCouponBtn has no earlier rows to destroy.
        mCouponNum = 0;
        
        Object.Destroy(mCouponDragPanel);
        
        mCouponDragPanel = null;
        
        Object.Destroy(mCouponClipPanel);
        
        mCouponClipPanel = null;

        if(mServiceNum != null)
        {
            for(int i = 0; i < mServiceNum.Length; i ++)
            {
                Object.Destroy(mServiceNum[i].gameObject);

                mServiceNum[i] = null;
            }
            
            mServiceNum = null;
        }

        if(mPrize != null)
        {
            for(int i = 0; i < mPrize.Length; i ++)
            {
                Object.Destroy(mPrize[i].gameObject);

                mPrize[i] = null;
            }
            
            mPrize = null;
        }
        
        Object.Destroy(mCouponScrollPic);

        mCouponScrollPic = null;
        
        Object.Destroy(mCouponScrollBg);

        mCouponScrollBg = null;
        
        
        Object.Destroy(mCouponObj);
        
        mCouponObj = null;
        
        Object.Destroy(mCouponTitleObj);
        
        mCouponTitleObj = null;
        
        Object.Destroy(mCouponMoveObj);
        
        mCouponMoveObj = null;
        
        Object.Destroy(mWord_prize);
        
        mWord_prize = null;

        Object.Destroy(mWord_Service);
        
        mWord_Service = null;
        //======
        #region News

        if(mChangePageBtn != null)
        {
            for(int i = 0; i < mChangePageBtn.Length; i ++)
            {
                Object.Destroy(mChangePageBtn[i]);

                mChangePageBtn[i] = null;
            }
            
            mChangePageBtn = null;
        }

        #endregion

        #region PetManual

        if(mPetManualIconObj != null)
        {
            for(int i = 0; i < mPetManualIconObj.Length; i ++)
            {
                Object.Destroy(mPetManualIconObj[i]);

                mPetManualIconObj[i] = null;
            }
            
            mPetManualIconObj = null;
        }
        
        if(mPetManualIcon != null)
        {
            for(int i = 0; i < mPetManualIcon.Length; i ++)
            {
                Object.Destroy(mPetManualIcon[i].m_GameObject);

                mPetManualIcon[i] = null;
            }
            
            mPetManualIcon = null;
        }
        
        if(mPetManualAttr != null)
        {
            for(int i = 0; i < mPetManualAttr.Length; i ++)
            {
                Object.Destroy(mPetManualAttr[i].gameObject);

                mPetManualAttr[i] = null;
            }
            
            mPetManualAttr = null;
        }
        
        if(mManualIconPanel != null)
        {
            for(int i = 0; i < mManualIconPanel.Length; i ++)
            {
                Object.Destroy(mManualIconPanel[i]);

                mManualIconPanel[i] = null;
            }
            
            mManualIconPanel = null;
        }

        // Reset here; CreatePetBtnIcon counts the pets again on the next Init.
        mPetManualNum = 0;

        #endregion


        // UIMoveIn rebuilds this array each time the coupon screen opens.
        mMissionPrize = null;
    }
}
