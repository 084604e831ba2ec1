/// <summary>
/// Drives a friend menu built on NGUI, with screens for the top menu, the friend and message lists,
/// player search, a mailbox, and reading and writing letters, all held in static fields. The
/// mailbox mixes saved letters with pending friend requests. Finish_OpenMenu starts the Init
/// coroutine, which finds the menu's objects, adds draggable clip panels, loads scrollbars one per
/// frame, registers click handlers and copies the friend list before setting mIsInitOver.
/// Navigation is a state machine on mStage (top menu, sub-screen, letter screens, confirm dialog),
/// with mFightIdx choosing the sub-screen. UIMove slides the current screen out with UIMoveOut,
/// waits half a second, then builds and slides in the next one with UIMoveIn, and mIsMoveOver
/// blocks clicks and Update while this runs. Update clamps list scrolling and hides rows outside
/// the clip window, and Free destroys the objects and resets state.
/// </summary>
public static class GFriendUI {
    private const byte mFriendPageCount = 4;
    private const float XSpacingPosY = -112f;
    /// <summary>
    /// Vertical step between rows of the friend and mailbox lists. Row i sits at y = -50 + i *
    /// -125, so the third row (i = 2) is at -300. Update and TopAndBottomClick use the matching 125
    /// scroll unit.
    /// </summary>
    private const float mFriendSpacingY = -125f;
    /// <summary>
    /// Top-menu buttons built by CreateFightBtn, one per menu entry, all parented to
    /// mFriendClipPanel.
    /// </summary>
    private static UnityEngine.GameObject[] mFightBtnObj;
    /// <summary>
    /// Pet of the friend picked in stage 99. It feeds the confirm dialog and OpenSelectPetInfo,
    /// which does nothing while its ItemID is 0.
    /// </summary>
    private static rItemType mSelectPetData;
    /// <summary>
    /// Rows on the FriendHelp clip panel, index-aligned with FriendListData. The ATK, HP and REC
    /// sorts swap both arrays together so each row object stays beside its data.
    /// </summary>
    private static UnityEngine.GameObject[] mFriendBtnObj;
    /// <summary>
    /// TActor wrappers around each friend row's PetBtn. They are created in step with
    /// mFriendBtnObj, so a rebuild destroys both using the same count, mFriendBtnNum.
    /// </summary>
    private static TActor[] mFriendIconObj;
    /// <summary>
    /// Mailbox rows: saved letters come first with the newest on top, then one row for each pending
    /// friend request.
    /// </summary>
    private static UnityEngine.GameObject[] mManagementBtnObj;
    /// <summary>
    /// Pending friend requests. Mailbox row i shows entry i minus the number of saved letters, so
    /// Addmit, NOAddmit and OpenFriendInfo2 subtract the letter count to get back here.
    /// GetAddFriendInfo appends, GetAddFriendInfo2 replaces, and ReFreshAskFriendData and
    /// ReListAddFriend each shrink it by one.
    /// </summary>
    public static rMsgLeaderInfoType[] mAskFriendData;
    /// <summary>
    /// Scratch copy used while ReFreshAskFriendData removes one request. It is left as an empty
    /// array afterwards.
    /// </summary>
    private static rMsgLeaderInfoType[] mChangeAskFriendData;
    /// <summary>
    /// Friends copied from the engine's help-friend data by UpdataNewFriendList into a 150-slot
    /// array. Entries whose FriendManID is 0 are skipped, so real friends fill the front. Slots
    /// past the end keep FriendManID 0, and UIMoveIn, ChangeOrderKind and SetPetOrderByKind count
    /// friends by testing for that.
    /// </summary>
    private static rHelpFriendData[] FriendListData;
    /// <summary>
    /// String-table IDs for the sort-kind label, indexed by the OrderKind value. Its five entries
    /// match the five kinds that ChangeOrderKind cycles through.
    /// </summary>
    private static int[] mOrderKindName = new int[]{161, 108, 102, 109, 196};
    /// <summary>
    /// Current sort order of the friend list. ChangeOrderKind advances it and Free resets it to
    /// Property.
    /// </summary>
    private static GFriendUI.OrderKind mOrderKind = GFriendUI.OrderKind.Property;
    /// <summary>
    /// Selects which sub-screen stage 2 shows. CreateFightBtn gives button i the value mFightBtnNum
    /// - i, and UIMoveIn reads it as 1 message list, 2 mailbox, 3 search, 4 friend list. Values 1
    /// and 4 share the FriendHelp panel.
    /// </summary>
    private static byte mFightIdx = 0;
    /// <summary>
    /// Screen state. 0 is the start value and the value CheckStage sets when another function takes
    /// over; 1 is the top menu; 2 is the sub-screen picked by mFightIdx; 9 is reading a letter. 10
    /// is writing to a listed friend, 11 is replying to a letter, 99 is the confirm dialog over the
    /// friend list, and 98 is a pass-through that UIMoveIn turns back into 2.
    /// </summary>
    private static byte mStage = 0;
    private static int mFightBtnNum = 0;
    /// <summary>
    /// False while UIMove is between slide-out and slide-in. FightBtnClick, FriendBtnClick,
    /// MessageBtnClick, ReadLetter and Update return early while it is false, and UIMove will not
    /// start a second move.
    /// </summary>
    private static bool mIsMoveOver = true;
    /// <summary>
    /// Set only at the end of Init and cleared by Free. Update does nothing while it is false.
    /// </summary>
    private static bool mIsInitOver = false;
    private static UnityEngine.GameObject mMainPanelObj = null;
    private static UnityEngine.GameObject mUI = null;
    private static UIDraggablePanel mFriendDragPanel = null;
    private static UIPanel mFriendClipPanel = null;
    private static UnityEngine.GameObject mTitleObj = null;
    private static TActor mUIActor = null;
    /// <summary>
    /// Index into mPlayTime chosen by the last CheckTime call: 1 from the minutes branch, 2 from
    /// hours, 3 from days. CreateManagementBtn reads it right after calling CheckTime for the same
    /// row, so those two steps must stay in that order.
    /// </summary>
    private static int GetLetterString = 0;
    /// <summary>
    /// Badge labels and their backing sprites for the first and third top-menu buttons. UIMoveIn
    /// shows the new-friend count on the first and the remaining new-message count on the third.
    /// </summary>
    private static UILabel[] mNewNumLabel = null;
    private static UnityEngine.GameObject[] mNewNumSprite = null;
    private static UnityEngine.GameObject mFriendHelpObj = null;
    private static UnityEngine.GameObject mFriendTitleObj = null;
    private static UIPanel mHelpClipPanel = null;
    private static UIDraggablePanel mHelpDragPanel = null;
    private static UnityEngine.GameObject mRuleBtnObj = null;
    private static UILabel mRuleLabel = null;
    private static UnityEngine.GameObject mFriendRuleObj = null;
    /// <summary>
    /// Number of rows currently built on the FriendHelp panel. It sizes the destroy loop of the
    /// next rebuild and the scroll limits in Update.
    /// </summary>
    private static int mFriendBtnNum = 0;
    /// <summary>
    /// 1-based row index of the friend last clicked, with 0 meaning none. UIMoveIn stages 10 and 99
    /// read FriendListData only when it is above 0.
    /// </summary>
    private static byte mSelectFriendIdx = 0;
    private static UnityEngine.GameObject mHelpScrollPic = null;
    private static UnityEngine.GameObject mHelpScrollBg = null;
    private static UnityEngine.GameObject mScrollPic = null;
    private static UnityEngine.GameObject mScrollBg = null;
    private static UnityEngine.GameObject mMsgScrollPic = null;
    private static UnityEngine.GameObject mMsgScrollBg = null;
    /// <summary>
    /// Scrollbar thumb geometry shared by the list builders and Update. mScaleY is 540 divided by
    /// the row count, and mScrollPosY is the thumb's centre when the list is at the top.
    /// </summary>
    private static float mScrollPosY = 0f;
    private static float mScaleY = 0f;
    /// <summary>
    /// Number of rows shown at once: the row count, capped at 4. Update limits scrolling to (rows -
    /// PageCount) * 125, which is 0 for four rows or fewer.
    /// </summary>
    private static int PageCount = 0;
    /// <summary>
    /// Offset into FriendListData added by OpenFriendInfo. It starts at 1 and Free puts it back to
    /// 1, which makes that index simply the selected row minus one.
    /// </summary>
    private static byte mStrangeidx = 1;
    private static UILabel mWord_prize = null;
    private static UnityEngine.GameObject mFriendSerachObj = null;
    private static UnityEngine.GameObject mFriendSerachTitleObj = null;
    private static UnityEngine.GameObject mSerachBtnObj = null;
    private static UnityEngine.GameObject mSearchMoveObj = null;
    private static UIPanel mSerachClipPanel = null;
    private static UIDraggablePanel mFriendSerachDragPanel = null;
    private static UnityEngine.GameObject mPlayerIDObj = null;
    private static UnityEngine.GameObject mKeyInIDObj = null;
    private static UILabel mKeyInIDInput = null;
    private static UnityEngine.GameObject mYesBtnObj = null;
    private static UnityEngine.GameObject mNoBtnObj = null;
    private static UnityEngine.GameObject mFriendInfoObj = null;
    /// <summary>
    /// mInSearchID holds the ID sent by the last search. OpenSearchData copies it into mSearchID
    /// when a result is shown, so AddFriendBtnClick only sends an ID whose result is on screen; 0
    /// means there is nothing to add.
    /// </summary>
    private static int mSearchID = 0;
    private static int mInSearchID = 0;
    private static UIPanel mManagementClipPanel = null;
    private static UIDraggablePanel mManagementDragPanel = null;
    private static UnityEngine.GameObject mManagementObj = null;
    private static UnityEngine.GameObject mManagementTitleObj = null;
    private static int mManagementNum = 0;
    private static UnityEngine.GameObject mNewLetterObj = null;
    private static UnityEngine.GameObject mOldLetterObj = null;
    /// <summary>
    /// Mailbox row count: letters plus pending requests. GetMsgNum raises it, while the
    /// letter-delete and request paths lower it by one.
    /// </summary>
    public static int mMsgNum = 0;
    private static UnityEngine.GameObject mSendReadLetterObj = null;
    private static UIPanel mLetterClipPanel = null;
    private static UIDraggablePanel mLetterDragPanel = null;
    private static UnityEngine.GameObject mSendLetterObj = null;
    private static UnityEngine.GameObject mSendBtnObj = null;
    private static UnityEngine.GameObject mBackBtnObj = null;
    private static UILabel mLetterIDInput = null;
    private static UIPanel mReadClipPanel = null;
    private static UIDraggablePanel mReadDragPanel = null;
    private static UnityEngine.GameObject mReadLetterObj = null;
    private static UnityEngine.GameObject mReadMoveIbj = null;
    private static UnityEngine.GameObject mDeleteLetterBtnObj = null;
    private static UnityEngine.GameObject mBackLetterBtnObj = null;
    private static UnityEngine.GameObject mReplyLetterBtnObj = null;
    /// <summary>
    /// Makes the next CreateManagementBtn place its first rows on screen instead of off to the
    /// right, for rebuilds that have no slide-in after them. CreateManagementBtn clears it.
    /// </summary>
    private static bool mIsReFresh = false;
    /// <summary>
    /// Set when a friend request is accepted or refused.
    /// </summary>
    public static bool mIsSendMan = false;
    public static int ShowMsgNum = 0;
    private static int mTempSelectIdx = 0;
    /// <summary>
    /// Plays the same role as mIsReFresh for the friend-list builders. ChangeOrderKind sets it so
    /// re-sorted rows appear in place.
    /// </summary>
    private static bool mIsChangeKind = false;
    /// <summary>
    /// Count for the first top-menu badge. UIMoveIn subtracts it from the shared new-message total,
    /// and resets it to 0 when the friend list opens.
    /// </summary>
    public static ushort mNewFriendNum = 0;
    /// <summary>
    /// Swap slot for row objects while SetPetOrderByKind sorts.
    /// </summary>
    private static UnityEngine.GameObject mSortObj = null;
    /// <summary>
    /// Child paths under the menu root, read as mObjName[row][column] by Init and the list
    /// builders.
    /// </summary>
    private static string[][] mObjName = new string[][]{new string[]{"FriendMainPanel/title", "FriendMainPanel/ClipPanel/FightBtn", "FriendHelp", "FriendHelp/title", "FriendHelp/ClipPanel/FriendBtn"}, new string[]{"FriendMainPanel", "Search", "FriendHelp/rule_btn", "Search/But_title", "search_btn", string.Empty, string.Empty, string.Empty, "Search/But_title"}};
    /// <summary>
    /// String-table IDs for the time suffix shown after a letter's age, indexed by GetLetterString.
    /// </summary>
    private static int[] mPlayTime = new int[]{202, 252, 253, 254};
    /// <summary>
    /// Friend record the letter and pet-info screens act on. Its FriendManID is the recipient in
    /// SendBtnClick, and its Name labels the send screen. OpenFriendInfo2 may overwrite only its
    /// Data field, leaving the other fields from an earlier pick.
    /// </summary>
    public static rHelpFriendData mStrangeData = default(rHelpFriendData);
    /// <summary>
    /// Turns off multi-touch and runs Init as a coroutine on the engine's MonoBehaviour. Init
    /// yields between frames, so calling it directly would only create the iterator.
    /// </summary>
    public static void Finish_OpenMenu(TActor iUIActor) {
        UnityEngine.Input.multiTouchEnabled = false;
        GGameEngine.Mono.StartCoroutine(Init(iUIActor));
    }
    /// <summary>
    /// Shows or hides the clip panel that holds the top-menu buttons.
    /// </summary>
    public static void SetMainPanelAct(bool iBool) {
        mFriendClipPanel.gameObject.SetActive(iBool);
    }
    /// <summary>
    /// Builds every screen of the menu once. Each list uses the same recipe: a new GameObject named
    /// ClipPanel, holding a UIPanel with alpha clipping and a UIDraggablePanel. The drag panel has
    /// scale (0, 1, 0), which limits dragging to the vertical axis, and restrictWithinPanel false,
    /// which leaves scroll limits to Update. Titles start at x = -1000 and content at x = 1000;
    /// UIMoveIn tweens in from these off-screen spots and UIMoveOut tweens back to them.
    /// </summary>
    public static System.Collections.IEnumerator Init(TActor iUIActor) {
        // Every later FindChild is relative to the FriendUI menu root found here, so that menu
        // must already exist.
        mUI = GGUIController.FindMenu("FriendUI").m_GameObject;
        mUIActor = iUIActor;
        mMainPanelObj = Extension.FindChild(mUI, mObjName[1][0]).gameObject;
        UnityEngine.GameObject aObj = new UnityEngine.GameObject();
        aObj.AddComponent<UIPanel>();
        aObj.name = "ClipPanel";
        aObj.AddComponent<UIDraggablePanel>();
        mFriendDragPanel = aObj.GetComponent<UIDraggablePanel>();
        mFriendDragPanel.scale = new UnityEngine.Vector3(0f, 1f, 0f);
        mFriendDragPanel.restrictWithinPanel = false;
        mFriendDragPanel.momentumAmount = 100f;
        Extension.AddChild(mMainPanelObj, aObj);
        aObj.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 0f);
        aObj.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
        mFriendClipPanel = aObj.GetComponent<UIPanel>();
        mFriendClipPanel.clipping = UIDrawCall.Clipping.AlphaClip;
        // Clip window as (centre x, centre y, width, height): 640 by 560, centred 47 below the
        // panel origin. UIMoveIn restores this same window on stage 1.
        mFriendClipPanel.clipRange = new UnityEngine.Vector4(0f, -47f, 640f, 560f);
        mTitleObj = Extension.FindChild(mUI, mObjName[0][0]).gameObject;
        mTitleObj.transform.localPosition = new UnityEngine.Vector3(-1000f, -10.58736f, -2f);
        Extension.FindChild(mTitleObj, "title").GetComponent<UILabel>().text = GLoadFileMgr.pStringsFile.GetTextByID(GNewMainUI.mBtnTitle[4][0]);
        mTitleObj.SetActive(true);
        // Needs mFriendClipPanel and mUIActor set above, since it parents the buttons to that
        // panel and registers their clicks through the actor.
        CreateFightBtn(GNewMainUI.mBtnTitleNum[3]);
        mFriendHelpObj = Extension.FindChild(mUI, mObjName[0][2]).gameObject;
        mFriendTitleObj = Extension.FindChild(mUI, mObjName[0][3]).gameObject;
        Extension.LocalPostion(mFriendTitleObj, new UnityEngine.Vector3(-1000f, -10.5873f, 0f));
        mFriendTitleObj.SetActive(true);
        mFriendRuleObj = Extension.FindChild(mFriendHelpObj, "rule_btn").gameObject;
        // The rule button and its container are both parked at x = 1262. That is 1000 right of the
        // 262 that UIMoveIn moves them to.
        Extension.LocalPostion(mFriendRuleObj, new UnityEngine.Vector3(1262f, 270f, 0f));
        mRuleLabel = Extension.FindChild(mFriendTitleObj, "word_List_hp").GetComponent<UILabel>();
        mRuleBtnObj = Extension.FindChild(mUI, mObjName[1][2]).gameObject;
        mRuleBtnObj.transform.localPosition = new UnityEngine.Vector3(1262f, 270f, 0f);
        aObj = new UnityEngine.GameObject();
        aObj.AddComponent<UIPanel>();
        aObj.name = "ClipPanel";
        aObj.AddComponent<UIDraggablePanel>();
        mHelpDragPanel = aObj.GetComponent<UIDraggablePanel>();
        mHelpDragPanel.scale = new UnityEngine.Vector3(0f, 1f, 0f);
        mHelpDragPanel.restrictWithinPanel = false;
        mHelpDragPanel.momentumAmount = 100f;
        Extension.AddChild(Extension.FindChild(mUI, "FriendHelp"), aObj);
        // The friend-count label starts blank until CreateFriendBtn fills it.
        mWord_prize = Extension.FindChild(mFriendTitleObj, "word_prize").GetComponent<UILabel>();
        mWord_prize.text = string.Empty;
        aObj.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 0f);
        aObj.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
        mHelpClipPanel = aObj.GetComponent<UIPanel>();
        mHelpClipPanel.clipping = UIDrawCall.Clipping.AlphaClip;
        // The friend-list window is 640 by 504 (|-500| + 4), centred at y = -76. UIMoveIn and
        // Update reset the panel to this same rectangle, so all three places must change together.
        mHelpClipPanel.clipRange = new UnityEngine.Vector4(0f, -76f, 640f, System.Math.Abs(-500f) + 4f);
        Extension.LocalScale((UnityEngine.MonoBehaviour)mHelpClipPanel, new UnityEngine.Vector3(1f, 1f, 1f));
        mFriendSerachObj = Extension.FindChild(mUI, mObjName[1][1]).gameObject;
        aObj = new UnityEngine.GameObject();
        aObj.AddComponent<UIPanel>();
        aObj.name = "ClipPanel";
        aObj.AddComponent<UIDraggablePanel>();
        mFriendSerachDragPanel = aObj.GetComponent<UIDraggablePanel>();
        mFriendSerachDragPanel.scale = new UnityEngine.Vector3(0f, 1f, 0f);
        mFriendSerachDragPanel.restrictWithinPanel = false;
        mFriendSerachDragPanel.momentumAmount = 100f;
        Extension.AddChild(mFriendSerachObj, aObj);
        aObj.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 0f);
        aObj.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
        mSerachClipPanel = aObj.GetComponent<UIPanel>();
        mSerachClipPanel.clipping = UIDrawCall.Clipping.AlphaClip;
        mSerachClipPanel.clipRange = new UnityEngine.Vector4(0f, -47f, 640f, 560f);
        Extension.LocalScale((UnityEngine.MonoBehaviour)mSerachClipPanel, new UnityEngine.Vector3(1f, 1f, 1f));
        mFriendSerachTitleObj = Extension.FindChild(mUI, mObjName[1][3]).gameObject;
        Extension.LocalPostion(mFriendSerachTitleObj, new UnityEngine.Vector3(-1000f, -10.5873f, 0f));
        mFriendSerachTitleObj.SetActive(true);
        mSearchMoveObj = Extension.FindChild(mFriendSerachObj, "Search").gameObject;
        // Search content is parked at (1000, -60), and UIMoveIn slides it to x = 0.
        Extension.LocalPostion(mSearchMoveObj, new UnityEngine.Vector3(1000f, -60f, 0f));
        Extension.FindChild(mSearchMoveObj, "But_AddFriend/word_AddFriend").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        Extension.FindChild(mSearchMoveObj, "But_Cancel/word_Cancel").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        Extension.FindChild(mSearchMoveObj, "word_ID").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        Extension.FindChild(mSearchMoveObj, "word_ID2").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        Extension.FindChild(mSearchMoveObj, "word_IdDrass").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        Extension.FindChild(mSearchMoveObj, "word_IdDrass2").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        Extension.FindChild(mSearchMoveObj, "word_Player").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        mSerachBtnObj = Extension.FindChild(mSearchMoveObj, mObjName[1][4]).gameObject;
        mNoBtnObj = Extension.FindChild(mSearchMoveObj, "But_Cancel").gameObject;
        // Add and Cancel stay hidden until OpenSearchData has a result to act on.
        mNoBtnObj.SetActive(false);
        mYesBtnObj = Extension.FindChild(mSearchMoveObj, "But_AddFriend").gameObject;
        mYesBtnObj.SetActive(false);
        mKeyInIDObj = Extension.FindChild(mSearchMoveObj, "word_IdDrass").gameObject;
        // Turns the ID label into a text field limited to 9 characters, with a trigger BoxCollider
        // as its tap area. The UILabel kept in mKeyInIDInput holds the text that SearchBtnClick
        // reads.
        mKeyInIDObj.AddComponent<UIInput>();
        mKeyInIDObj.GetComponent<UIInput>().maxChars = 9;
        mKeyInIDObj.AddComponent<UnityEngine.BoxCollider>();
        mKeyInIDObj.GetComponent<UnityEngine.BoxCollider>().isTrigger = true;
        mKeyInIDObj.GetComponent<UnityEngine.BoxCollider>().size = new UnityEngine.Vector3(15f, 2f, 0f);
        mKeyInIDObj.GetComponent<UnityEngine.BoxCollider>().center = new UnityEngine.Vector3(5f, 0f, 0f);
        mKeyInIDInput = mKeyInIDObj.GetComponent<UILabel>();
        mKeyInIDInput.text = string.Empty;
        mPlayerIDObj = Extension.FindChild(mSearchMoveObj, "word_IdDrass2").gameObject;
        // Shows the player's own ID next to the search field.
        mPlayerIDObj.GetComponent<UILabel>().text = GGameEngine.GameMgr.mBaseType.ManID.ToString();
        mFriendInfoObj = Extension.FindChild(mSearchMoveObj, "word_Player").gameObject;
        // A clone of the pet button for the search result, kept hidden until OpenSearchData fills
        // it in.
        UnityEngine.GameObject bObj = UnityEngine.Object.Instantiate(GNewMainUI.mPetBtnObj) as UnityEngine.GameObject;
        bObj.name = "PetBtn";
        Extension.AddChild(mSearchMoveObj, bObj);
        Extension.LocalPostion(bObj, new UnityEngine.Vector3(-231f, 22f, 0f));
        Extension.LocalScale(bObj, new UnityEngine.Vector3(1f, 1f, 1f));
        bObj.SetActive(false);
        mManagementObj = Extension.FindChild(mUI, "Management").gameObject;
        aObj = new UnityEngine.GameObject();
        aObj.AddComponent<UIPanel>();
        aObj.name = "ClipPanel";
        aObj.AddComponent<UIDraggablePanel>();
        mManagementDragPanel = aObj.GetComponent<UIDraggablePanel>();
        mManagementDragPanel.scale = new UnityEngine.Vector3(0f, 1f, 0f);
        mManagementDragPanel.restrictWithinPanel = false;
        mManagementDragPanel.momentumAmount = 100f;
        Extension.AddChild(mManagementObj, aObj);
        mManagementTitleObj = Extension.FindChild(mManagementObj, "Title").gameObject;
        Extension.LocalPostion(mManagementTitleObj, new UnityEngine.Vector3(-1000f, -10.5873f, 0f));
        mManagementTitleObj.SetActive(true);
        aObj.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 0f);
        aObj.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
        mManagementClipPanel = aObj.GetComponent<UIPanel>();
        mManagementClipPanel.clipping = UIDrawCall.Clipping.AlphaClip;
        mManagementClipPanel.clipRange = new UnityEngine.Vector4(0f, -76f, 640f, System.Math.Abs(-500f) + 4f);
        Extension.LocalScale((UnityEngine.MonoBehaviour)mManagementClipPanel, new UnityEngine.Vector3(1f, 1f, 1f));
        mSendReadLetterObj = Extension.FindChild(mUI, "Send").gameObject;
        Extension.LocalPostion(mSendReadLetterObj, new UnityEngine.Vector3(0f, 0f, 0f));
        // The writing screen is the inner child Send/Send, parked at (1000, -150), which is where
        // UIMoveOut returns it.
        mSendLetterObj = Extension.FindChild(mUI, "Send/Send").gameObject;
        Extension.LocalPostion(mSendLetterObj, new UnityEngine.Vector3(1000f, -150f, 0f));
        Extension.FindChild(mSendLetterObj, "word_Letterword").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        Extension.FindChild(mSendLetterObj, "word_player").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        aObj = new UnityEngine.GameObject();
        aObj.AddComponent<UIPanel>();
        aObj.name = "ClipPanel";
        aObj.AddComponent<UIDraggablePanel>();
        mLetterDragPanel = aObj.GetComponent<UIDraggablePanel>();
        mLetterDragPanel.scale = new UnityEngine.Vector3(0f, 1f, 0f);
        mLetterDragPanel.restrictWithinPanel = false;
        mLetterDragPanel.momentumAmount = 100f;
        Extension.AddChild(mSendLetterObj, aObj);
        aObj.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 0f);
        aObj.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
        mLetterClipPanel = aObj.GetComponent<UIPanel>();
        mLetterClipPanel.clipping = UIDrawCall.Clipping.AlphaClip;
        mLetterClipPanel.clipRange = new UnityEngine.Vector4(0f, -47f, 640f, 560f);
        Extension.LocalScale((UnityEngine.MonoBehaviour)mLetterClipPanel, new UnityEngine.Vector3(1f, 1f, 1f));
        mSendBtnObj = Extension.FindChild(mSendLetterObj, "send_btn").gameObject;
        mBackBtnObj = Extension.FindChild(mSendReadLetterObj, "But_title").gameObject;
        Extension.LocalPostion(mBackBtnObj, new UnityEngine.Vector3(-1000f, 0f, 0f));
        // Send and back on the letter-writing screen. Back discards the text and returns to stage
        // 2 through NoSendBtnClick, not through BackBtnClick.
        mUIActor.OnUIClick("Send/Send/send_btn", new OnUIButtonEvent(SendBtnClick), null);
        mUIActor.OnUIClick("Send/But_title/Btn_back", new OnUIButtonEvent(NoSendBtnClick), null);
        // Letter body field: up to 120 characters, an active colour from the shared friend
        // palette, and a trigger collider of 18 by 10 as its tap area. Its label is 570 wide with
        // a top-left pivot, so long text wraps downward.
        Extension.AddComponent<UIInput>(Extension.FindChild(mSendLetterObj, "word_Letterword"));
        Extension.FindChild(mSendLetterObj, "word_Letterword").GetComponent<UIInput>().maxChars = 120;
        Extension.FindChild(mSendLetterObj, "word_Letterword").GetComponent<UIInput>().activeColor = GNewMainUI.mFriendColor[2];
        Extension.AddComponent<UnityEngine.BoxCollider>(Extension.FindChild(mSendLetterObj, "word_Letterword"));
        Extension.FindChild(mSendLetterObj, "word_Letterword").GetComponent<UnityEngine.BoxCollider>().isTrigger = true;
        Extension.FindChild(mSendLetterObj, "word_Letterword").GetComponent<UnityEngine.BoxCollider>().size = new UnityEngine.Vector3(18f, 10f, 1f);
        Extension.FindChild(mSendLetterObj, "word_Letterword").GetComponent<UnityEngine.BoxCollider>().center = new UnityEngine.Vector3(9f, -4f, 1f);
        mLetterIDInput = Extension.FindChild(mSendLetterObj, "word_Letterword").GetComponent<UILabel>();
        mLetterIDInput.lineWidth = 570;
        mLetterIDInput.pivot = UIWidget.Pivot.TopLeft;
        mLetterIDInput.text = string.Empty;
        mReadLetterObj = Extension.FindChild(mUI, "Read").gameObject;
        Extension.LocalPostion(mReadLetterObj, new UnityEngine.Vector3(0f, 0f, 0f));
        aObj = new UnityEngine.GameObject();
        aObj.AddComponent<UIPanel>();
        aObj.name = "ClipPanel";
        aObj.AddComponent<UIDraggablePanel>();
        mReadDragPanel = aObj.GetComponent<UIDraggablePanel>();
        mReadDragPanel.scale = new UnityEngine.Vector3(0f, 1f, 0f);
        mReadDragPanel.restrictWithinPanel = false;
        mReadDragPanel.momentumAmount = 100f;
        Extension.AddChild(mReadLetterObj, aObj);
        aObj.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 0f);
        aObj.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
        mReadClipPanel = aObj.GetComponent<UIPanel>();
        mReadClipPanel.clipping = UIDrawCall.Clipping.AlphaClip;
        mReadClipPanel.clipRange = new UnityEngine.Vector4(0f, -47f, 640f, 560f);
        Extension.LocalScale((UnityEngine.MonoBehaviour)mReadClipPanel, new UnityEngine.Vector3(1f, 1f, 1f));
        // Delete and reply get their click handlers in ReadLetter, once the letter being read is
        // known.
        mDeleteLetterBtnObj = Extension.FindChild(mReadLetterObj, "Read/btn_delete").gameObject;
        mBackLetterBtnObj = Extension.FindChild(mReadLetterObj, "But_title").gameObject;
        Extension.LocalPostion(mBackLetterBtnObj, new UnityEngine.Vector3(-1000f, 0f, 0f));
        mBackLetterBtnObj.SetActive(true);
        mReplyLetterBtnObj = Extension.FindChild(mReadLetterObj, "Read/btn_reply").gameObject;
        mReadMoveIbj = Extension.FindChild(mReadLetterObj, "Read").gameObject;
        mReadMoveIbj.transform.localPosition = UnityEngine.Vector3.zero;
        Extension.FindChild(mReadMoveIbj, "word_Letterword").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        Extension.FindChild(mReadMoveIbj, "word_Name").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
        // Blanks the reader's text and sender name.
        InitReadLetterUI();
        // Three scrollbar pairs, for the top menu, the friend list and the mailbox, each loaded
        // one resource per frame with a WaitForEndOfFrame between loads. They start hidden, and
        // the list builders show them only when a list has more than four rows.
        mScrollPic = MonoSingleton<RMS>.Inst.ResLoad("ScrollPic");
        mScrollPic.name = "ScrollPic";
        mScrollPic.SetActive(false);
        yield return new UnityEngine.WaitForEndOfFrame();
        mScrollBg = MonoSingleton<RMS>.Inst.ResLoad("ScrollBg");
        mScrollBg.name = "ScrollBg";
        mScrollBg.SetActive(false);
        yield return new UnityEngine.WaitForEndOfFrame();
        Extension.AddChild(Extension.FindChild(mUI, "FriendMainPanel"), mScrollPic);
        Extension.AddChild(Extension.FindChild(mUI, "FriendMainPanel"), mScrollBg);
        mScrollBg.transform.localPosition = new UnityEngine.Vector3(309f, -50f, 0f);
        // The bar's size is set through its scale: 14 wide and 560 tall, centred at x = 309 beside
        // the list.
        mScrollBg.transform.localScale = new UnityEngine.Vector3(14f, 560f, 0f);
        mHelpScrollPic = MonoSingleton<RMS>.Inst.ResLoad("ScrollPic");
        mHelpScrollPic.name = "ScrollPic";
        mHelpScrollPic.SetActive(false);
        yield return new UnityEngine.WaitForEndOfFrame();
        mHelpScrollBg = MonoSingleton<RMS>.Inst.ResLoad("ScrollBg");
        mHelpScrollBg.name = "ScrollBg";
        mHelpScrollBg.SetActive(false);
        yield return new UnityEngine.WaitForEndOfFrame();
        Extension.AddChild(Extension.FindChild(mUI, "FriendHelp"), mHelpScrollPic);
        Extension.AddChild(Extension.FindChild(mUI, "FriendHelp"), mHelpScrollBg);
        mHelpScrollBg.transform.localPosition = new UnityEngine.Vector3(309f, -50f, 0f);
        mHelpScrollBg.transform.localScale = new UnityEngine.Vector3(14f, 540f, 0f);
        mMsgScrollPic = MonoSingleton<RMS>.Inst.ResLoad("ScrollPic");
        mMsgScrollPic.name = "ScrollPic";
        mMsgScrollPic.SetActive(false);
        yield return new UnityEngine.WaitForEndOfFrame();
        mMsgScrollBg = MonoSingleton<RMS>.Inst.ResLoad("ScrollBg");
        mMsgScrollBg.name = "ScrollBg";
        mMsgScrollBg.SetActive(false);
        yield return new UnityEngine.WaitForEndOfFrame();
        Extension.AddChild(Extension.FindChild(mUI, "Management"), mMsgScrollPic);
        Extension.AddChild(Extension.FindChild(mUI, "Management"), mMsgScrollBg);
        mMsgScrollBg.transform.localPosition = new UnityEngine.Vector3(309f, -50f, 0f);
        mMsgScrollBg.transform.localScale = new UnityEngine.Vector3(14f, 540f, 0f);
        // Back buttons pass 1 so BackBtnClick plays its sound. ConfirmBtnClick calls it with null,
        // which skips the sound.
        mUIActor.OnUIClick("Management/Title/Btn_back", new OnUIButtonEvent(BackBtnClick), 1);
        mUIActor.OnUIClick(mObjName[0][2] + "/title/Btn_back", new OnUIButtonEvent(BackBtnClick), 1);
        mUIActor.OnUIClick(mObjName[1][8] + "/Btn_back", new OnUIButtonEvent(BackBtnClick), 1);
        mUIActor.OnUIClick(mObjName[1][1] + "/Search/search_btn", new OnUIButtonEvent(SearchBtnClick), null);
        mUIActor.OnUIClick("Search/Search/But_AddFriend", new OnUIButtonEvent(AddFriendBtnClick), null);
        mUIActor.OnUIClick("Search/Search/But_Cancel", new OnUIButtonEvent(NoAddFriendBtnClick), null);
        // The rule button cycles the friend-list sort order.
        mUIActor.OnUIClick("FriendHelp/rule_btn", new OnUIButtonEvent(ChangeOrderKind), null);
        // FriendListData must exist before mIsInitOver lets Update and the list screens read it.
        UpdataNewFriendList();
        mSortObj = GNewMainUI.mFriendList;
        mIsInitOver = true;
        yield break;
    }
    public static bool IsInitOver() {
        return mIsInitOver;
    }
    /// <summary>
    /// Rebuilds the mailbox with iNum rows: the first min(iNum, letters) rows are saved letters,
    /// newest first, and the rest are pending requests. For example, with 3 letters and iNum 5,
    /// rows 0 to 2 show save-file records 2, 1, 0, and rows 3 and 4 show mAskFriendData[0] and [1].
    /// iNum minus the letter count must not exceed mAskFriendData's length. Old rows are destroyed
    /// immediately, so the click paths built from the reused names below find only the new rows.
    /// </summary>
    public static void CreateManagementBtn(int iNum) {
        UnityEngine.GameObject aBtnObj = null;
        rMailInfo aMailInfo;
        rMsgLeaderInfoType aAskInfo = default(rMsgLeaderInfoType);
        for (int i = 0; i < mManagementNum; i++) {
            UnityEngine.Object.DestroyImmediate(mManagementBtnObj[i]);
        }
        Extension.RemoveAllChild((UnityEngine.MonoBehaviour)mManagementClipPanel);
        mManagementNum = iNum;
        mManagementBtnObj = new UnityEngine.GameObject[mManagementNum];
        // PageCount follows the row count up to 4; for example, 2 rows give 2 and 7 rows give 4.
        if (mManagementNum >= 4) {
            PageCount = 4;
        } else {
            PageCount = mManagementNum;
        }
        int aMailNum = GLoadFileMgr.pMailSaveFile.GetRecordAmount();
        int aTime = 0;
        for (int i = 0; i < mManagementNum; i++) {
            if (i < aMailNum) {
                aBtnObj = UnityEngine.Object.Instantiate(GNewMainUI.mLetterObj) as UnityEngine.GameObject;
                aBtnObj.name = "Letter" + (i + 1);
                Extension.AddChild((UnityEngine.MonoBehaviour)mManagementClipPanel, aBtnObj);
                mManagementBtnObj[i] = aBtnObj;
                Extension.FindChild(mManagementBtnObj[i], "fh_base").transform.localScale = UnityEngine.Vector3.one;
                Extension.FindChild(mManagementBtnObj[i], "fh_base").transform.localPosition = new UnityEngine.Vector3(0f, 177f, 0f);
                // aMailNum - 1 - i reverses the save-file order, so row 0 is the last record.
                // ReadLetter and OpenFriendInfo2 undo the same reversal.
                aMailInfo = GLoadFileMgr.pMailSaveFile.GetRecordByIndex((ushort)(aMailNum - 1 - i)).MailMsg;
                // The row, its unread icon and its read icon all open the letter, and each passes
                // the row index.
                mUIActor.OnUIClick("Management/ClipPanel/Letter" + (i + 1) + "/fh_base", new OnUIButtonEvent(ReadLetter), (byte)i);
                mUIActor.OnUIClick("Management/ClipPanel/Letter" + (i + 1) + "/fh_base/Button_read", new OnUIButtonEvent(ReadLetter), (byte)i);
                mUIActor.OnUIClick("Management/ClipPanel/Letter" + (i + 1) + "/fh_base/Button_readok", new OnUIButtonEvent(ReadLetter), (byte)i);
                Extension.FindChild(mManagementBtnObj[i], "fh_base/word_gamer").GetComponent<UILabel>().text = "[fff799]" + (string)aMailInfo.Name + "[-]";
                // These two fields are overwritten for each letter row, so after the loop they
                // hold the icons of the last letter row built.
                mNewLetterObj = Extension.FindChild(mManagementBtnObj[i], "fh_base/Button_read").gameObject;
                mOldLetterObj = Extension.FindChild(mManagementBtnObj[i], "fh_base/Button_readok").gameObject;
                // NewLetter 1 marks an unread letter, and ReadLetter changes it to 2.
                if (aMailInfo.NewLetter == 1) {
                    mNewLetterObj.SetActive(true);
                    mOldLetterObj.SetActive(false);
                } else {
                    mNewLetterObj.SetActive(false);
                    mOldLetterObj.SetActive(true);
                }
                // The preview is at most the first 10 characters, because the loop stops after
                // index 9; "Hello there" gives "Hello ther".
                string aPreview = string.Empty;
                for (int j = 0; j < aMailInfo.Context.Text.Length; j++) {
                    aPreview += aMailInfo.Context.Text[j];
                    if (j == 9) {
                        break;
                    }
                }
                Extension.FindChild(mManagementBtnObj[i], "fh_base/word_message").GetComponent<UILabel>().text = "[ffffff]" + aPreview + "[-]";
                // CheckTime also sets GetLetterString, which the time label below reads in this
                // same pass. Request rows use 0 and get an empty time label.
                aTime = CheckTime(aMailInfo.SendDate);
            } else {
                aBtnObj = UnityEngine.Object.Instantiate(GNewMainUI.mAddFriendObj) as UnityEngine.GameObject;
                aBtnObj.name = "AddFriend" + (i + 1);
                Extension.AddChild((UnityEngine.MonoBehaviour)mManagementClipPanel, aBtnObj);
                mManagementBtnObj[i] = aBtnObj;
                Extension.FindChild(mManagementBtnObj[i], "fh_base").transform.localScale = UnityEngine.Vector3.one;
                Extension.FindChild(mManagementBtnObj[i], "fh_base").transform.localPosition = new UnityEngine.Vector3(0f, 177f, 0f);
                mUIActor.OnUIClick("Management/ClipPanel/AddFriend" + (i + 1) + "/fh_base/Button_ok", new OnUIButtonEvent(Addmit), (byte)i);
                mUIActor.OnUIClick("Management/ClipPanel/AddFriend" + (i + 1) + "/fh_base/Button_no", new OnUIButtonEvent(NOAddmit), (byte)i);
                Extension.FindChild(mManagementBtnObj[i], "fh_base/word_Player").GetComponent<UILabel>().text = (string)mAskFriendData[i - aMailNum].Name;
                aTime = 0;
            }
            Extension.FindChild(mManagementBtnObj[i], "fh_base/word_time").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
            if (aTime != 0) {
                // For example, aTime 3 with GetLetterString 2 gives "[e88ff5]3", then the text of
                // string mPlayTime[2], then "[-]". The bracketed codes are NGUI colour tags.
                Extension.FindChild(mManagementBtnObj[i], "fh_base/word_time").GetComponent<UILabel>().text = string.Concat(new object[]{"[e88ff5]", aTime, GLoadFileMgr.pStringsFile.GetTextByID(mPlayTime[GetLetterString]), "[-]"});
            } else {
                Extension.FindChild(mManagementBtnObj[i], "fh_base/word_time").GetComponent<UILabel>().text = string.Empty;
            }
            // Every row gets a pet button at its left, showing the leader pet of the sender or
            // requester.
            UnityEngine.GameObject aPetBtn = UnityEngine.Object.Instantiate(GNewMainUI.mPetBtnObj) as UnityEngine.GameObject;
            aPetBtn.name = "PetBtn";
            Extension.AddChild(aBtnObj, aPetBtn);
            Extension.LocalPostion(aPetBtn, new UnityEngine.Vector3(-229f, 177.6763f, 0f));
            Extension.LocalScale(aPetBtn, new UnityEngine.Vector3(1f, 1f, 1f));
            aPetBtn.SetActive(true);
            if (i < aMailNum) {
                aMailInfo = GLoadFileMgr.pMailSaveFile.GetRecordByIndex((ushort)(aMailNum - 1 - i)).MailMsg;
                aPetBtn.GetComponent<PetAttr>().SetNpcAttr(aPetBtn.transform.localPosition.x, aPetBtn.transform.localPosition.y, aMailInfo.LeaderInfo.ItemID, (byte)aMailInfo.LeaderInfo.ItemLV, aMailInfo.LeaderInfo.HP_PlusValue, aMailInfo.LeaderInfo.ATK_PlusValue, aMailInfo.LeaderInfo.REV_PlusValue, (UIAtlas)null);
                aPetBtn.GetComponent<PetAttr>().SetPlusAttr(aMailInfo.LeaderInfo.HP_AttrPlusValue, aMailInfo.LeaderInfo.ATK_AttrPlusValue, aMailInfo.LeaderInfo.REV_AttrPlusValue);
            } else {
                aAskInfo.LeaderInfo = mAskFriendData[i - aMailNum].LeaderInfo;
                aPetBtn.GetComponent<PetAttr>().SetNpcAttr(aPetBtn.transform.localPosition.x, aPetBtn.transform.localPosition.y, aAskInfo.LeaderInfo.ItemID, (byte)aAskInfo.LeaderInfo.ItemLV, aAskInfo.LeaderInfo.HP_PlusValue, aAskInfo.LeaderInfo.ATK_PlusValue, aAskInfo.LeaderInfo.REV_PlusValue, (UIAtlas)null);
                aPetBtn.GetComponent<PetAttr>().SetPlusAttr(aAskInfo.LeaderInfo.HP_AttrPlusValue, aAskInfo.LeaderInfo.ATK_AttrPlusValue, aAskInfo.LeaderInfo.REV_AttrPlusValue);
            }
            // Wraps the new PetBtn so a tap on its head opens OpenFriendInfo2 with the 1-based row
            // number.
            TActor aPetActor = new TActor(Extension.FindChild(mManagementBtnObj[i], "PetBtn").gameObject);
            aPetActor.m_GameObject.SetActive(true);
            // The first four rows start off screen at x = 1000 for UIMoveIn to slide in. Later
            // rows, or all rows when mIsReFresh is set, go straight to x = 0.
            if (i < 4 && !mIsReFresh) {
                mManagementBtnObj[i].transform.localPosition = new UnityEngine.Vector3(1000f, -50f + i * mFriendSpacingY, 0f);
            } else {
                mManagementBtnObj[i].transform.localPosition = new UnityEngine.Vector3(0f, -50f + i * mFriendSpacingY, 0f);
            }
            mManagementBtnObj[i].transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
            aPetActor.OnUIClick("Head/Head_Sprite", new OnUIButtonEvent(OpenFriendInfo2), (byte)(i + 1));
        }
        mIsReFresh = false;
        // Rows become drag handles for the mailbox panel, but dragging is switched off when there
        // are four rows or fewer.
        for (int i = 0; i < mManagementNum; i++) {
            Extension.AddComponent<UIDragPanelContents>(Extension.FindChild(mManagementBtnObj[i], "fh_base"));
            Extension.FindChild(mManagementBtnObj[i], "fh_base").GetComponent<UIDragPanelContents>().draggablePanel = mManagementDragPanel;
            if (mManagementNum <= 4) {
                ((UnityEngine.Behaviour)Extension.FindChild(mManagementBtnObj[i], "fh_base").GetComponent<UIDragPanelContents>()).enabled = false;
            }
            mManagementBtnObj[i].SetActive(true);
        }
        // Thumb sizing for 6 rows: mScaleY = 540 / 6 = 90, so the thumb is 4 * 90 = 360 tall. Its
        // centre is mScrollPosY = -50 + (540 - 360) / 2 = 40, which puts its top at the bar's top
        // edge, 220.
        if (mManagementNum > 4) {
            mScaleY = 540f / mManagementNum;
            if (mMsgScrollPic != null) {
                mMsgScrollPic.transform.localScale = new UnityEngine.Vector3(12f, mScaleY * 4f, 0f);
            }
            mScrollPosY = -50f + (540f - mScaleY * 4f) / 2f;
            if (mMsgScrollPic != null) {
                mMsgScrollPic.transform.localPosition = new UnityEngine.Vector3(310f, mScrollPosY, 0f);
                mMsgScrollPic.SetActive(true);
            }
            if (mMsgScrollBg != null) {
                mMsgScrollBg.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Turns a letter's send time into one number for its age label, and picks the unit in
    /// GetLetterString: whole days if at least 24 hours, else whole hours if at least one, else
    /// minutes with a minimum of 1. One minute is added to the server time first. A letter 90
    /// minutes old gives 91 minutes (5460 seconds); hours truncate to 1 and days to 0, so it
    /// returns 1 with GetLetterString 2. A letter 10 seconds old gives 70 seconds, which returns 1
    /// with GetLetterString 1.
    /// </summary>
    public static int CheckTime(double LetterTime) {
        System.DateTime aNow = Extension.ToDateTime(GGameEngine.GameMgr.pServerTime).AddMinutes(1d);
        System.DateTime aLetterDate = Extension.ToDateTime(LetterTime);
        int aResult = 0;
        System.TimeSpan aSpan = aNow - aLetterDate;
        UnityEngine.Debug.Log(aSpan.TotalSeconds);
        // Seconds and minutes are remainders within the hour. Only aHours is a running total, and
        // days are derived from it.
        int aSeconds = (int)aSpan.TotalSeconds % 60;
        UnityEngine.Debug.Log(aSeconds);
        int aMinutes = (int)(aSpan.TotalSeconds / 60d) % 60;
        UnityEngine.Debug.Log(aMinutes);
        long aHours = (long)(aSpan.TotalSeconds / 60d / 60d);
        UnityEngine.Debug.Log(aHours);
        if (aHours != 0L) {
            long aDays = 0L;
            aDays = aHours / 24L;
            if (aDays != 0L) {
                aResult = (int)aDays;
                GetLetterString = 3;
            } else {
                aResult = (int)aHours;
                GetLetterString = 2;
            }
        } else if (aMinutes != 0) {
            aResult = aMinutes;
            GetLetterString = 1;
        } else {
            aResult = 1;
            GetLetterString = 1;
        }
        return aResult;
    }
    /// <summary>
    /// Asks the server for the player whose ID is typed (request kind 4) and remembers that ID. An
    /// empty field sends nothing. OpenSearchData adopts this ID when it shows a result.
    /// </summary>
    public static void SearchBtnClick(object iObject) {
        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1, false, null));
        if (mKeyInIDInput.text != string.Empty) {
            GGameEngine.GameMgr.pSocketMgr.Send_34_3_FriendRelated(4, Extension.ToInt(mKeyInIDInput.text), 0);
            mInSearchID = Extension.ToInt(mKeyInIDInput.text);
        }
    }
    /// <summary>
    /// Fills the search screen from one player record: name, level and friend count as current/max,
    /// each after a string-table caption, plus the leader pet on the pet button. It copies
    /// mInSearchID into mSearchID, which arms AddFriendBtnClick, and shows Add and Cancel. The pet
    /// button is hidden while its attributes are set and shown again afterwards.
    /// </summary>
    public static void OpenSearchData(rMsgLeaderInfoType iType) {
        mFriendInfoObj.GetComponent<UILabel>().text = string.Concat(new object[]{GLoadFileMgr.pStringsFile.GetTextByID(201), " :", (string)iType.Name, "\n", GLoadFileMgr.pStringsFile.GetTextByID(159), " :[a5ff74]", iType.LV, "[-]\n", GLoadFileMgr.pStringsFile.GetTextByID(249), " :[a5ff74]", iType.CurrFrdNums, "/", iType.MaxFrdNums, "[-]"});
        mSearchID = mInSearchID;
        UnityEngine.GameObject aPetBtn = Extension.FindChild(mSearchMoveObj, "PetBtn").gameObject;
        aPetBtn.SetActive(false);
        aPetBtn.GetComponent<PetAttr>().SetNpcAttr(aPetBtn.transform.localPosition.x, aPetBtn.transform.localPosition.y, iType.LeaderInfo.ItemID, (byte)iType.LeaderInfo.ItemLV, iType.LeaderInfo.HP_PlusValue, iType.LeaderInfo.ATK_PlusValue, iType.LeaderInfo.REV_PlusValue, (UIAtlas)null);
        aPetBtn.GetComponent<PetAttr>().SetPlusAttr(iType.LeaderInfo.HP_AttrPlusValue, iType.LeaderInfo.ATK_AttrPlusValue, iType.LeaderInfo.REV_AttrPlusValue);
        aPetBtn.SetActive(true);
        mNoBtnObj.SetActive(true);
        mYesBtnObj.SetActive(true);
    }
    /// <summary>
    /// Sends an add request (kind 1) for the displayed search result. With no result, mSearchID is
    /// 0 and the click only plays a sound.
    /// </summary>
    public static void AddFriendBtnClick(object iObject) {
        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1, false, null));
        if (mSearchID == 0) {
            return;
        }
        GGameEngine.GameMgr.pSocketMgr.Send_34_3_FriendRelated(1, mSearchID, 0);
    }
    /// <summary>
    /// Cancels a search by clearing the typed ID. If a result was shown, it also clears the result
    /// text, disarms mSearchID and hides the pet; Add and Cancel are hidden either way.
    /// </summary>
    public static void NoAddFriendBtnClick(object iObject) {
        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1, false, null));
        mKeyInIDInput.text = string.Empty;
        if (mSearchID != 0) {
            mFriendInfoObj.GetComponent<UILabel>().text = string.Empty;
            mSearchID = 0;
            if (Extension.FindChild(mSearchMoveObj, "PetBtn").gameObject.activeSelf) {
                Extension.FindChild(mSearchMoveObj, "PetBtn").gameObject.SetActive(false);
            }
        }
        mNoBtnObj.SetActive(false);
        mYesBtnObj.SetActive(false);
    }
    /// <summary>
    /// Accepts the request on mailbox row aIdx (kind 3, answer 1). Rows after the letters map to
    /// requests; with 3 letters, row 4 is mAskFriendData[1]. The letter count is read again here,
    /// so it must not change between building the rows and the click.
    /// </summary>
    public static void Addmit(object iObject) {
        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1, false, null));
        byte aIdx = (byte)iObject;
        int aManID = mAskFriendData[aIdx - GLoadFileMgr.pMailSaveFile.GetRecordAmount()].ManID;
        mIsSendMan = true;
        GGameEngine.GameMgr.pSocketMgr.Send_34_3_FriendRelated(3, aManID, 1);
    }
    /// <summary>
    /// Refuses the request on row aIdx (kind 3, answer 2), mapping the row to mAskFriendData the
    /// same way Addmit does.
    /// </summary>
    public static void NOAddmit(object iObject) {
        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1, false, null));
        int aMailNum = GLoadFileMgr.pMailSaveFile.GetRecordAmount();
        byte aIdx = (byte)iObject;
        mIsSendMan = true;
        GGameEngine.GameMgr.pSocketMgr.Send_34_3_FriendRelated(3, mAskFriendData[aIdx - aMailNum].ManID, 2);
    }
    /// <summary>
    /// Removes the request from player iFriendID and rebuilds the mailbox in place. The new array
    /// is one shorter, so exactly one entry must carry that ID; IDs [7, 9, 12] with 9 leave [7,
    /// 12]. mMsgNum drops by one, and mIsReFresh keeps the rebuilt rows on screen because no
    /// slide-in follows.
    /// </summary>
    public static void ReFreshAskFriendData(int iFriendID) {
        mChangeAskFriendData = new rMsgLeaderInfoType[mAskFriendData.Length - 1];
        int i = 0;
        int aCount = 0;
        for (; i < mAskFriendData.Length; i++) {
            if (mAskFriendData[i].ManID != iFriendID) {
                mChangeAskFriendData[aCount] = mAskFriendData[i];
                aCount++;
            }
        }
        mAskFriendData = new rMsgLeaderInfoType[mChangeAskFriendData.Length];
        for (int j = 0; j < mChangeAskFriendData.Length; j++) {
            mAskFriendData[j] = mChangeAskFriendData[j];
        }
        mMsgNum--;
        mIsReFresh = true;
        CreateManagementBtn(mMsgNum);
        mChangeAskFriendData = new rMsgLeaderInfoType[0];
    }
    /// <summary>
    /// Sends the letter typed on the writing screen, from the player to mStrangeData.FriendManID.
    /// If the body is empty, it opens a one-button message box with a string-table text instead,
    /// and nothing is sent.
    /// </summary>
    public static void SendBtnClick(object iObject) {
        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1, false, null));
        rMailFromClientInfo aMail;
        aMail = new rMailFromClientInfo();
        aMail.FromID = (int)GGameEngine.GameMgr.mBaseType.ManID;
        aMail.ToID = (int)mStrangeData.FriendManID;
        aMail.Context = (WideChar100)mLetterIDInput.text;
        if (aMail.Context == (WideChar100)(string.Empty)) {
            GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(string.Empty, GLoadFileMgr.pStringsFile.GetTextByID(93), null, 1f, 1, -100f));
            return;
        }
        GGameEngine.GameMgr.pSocketMgr.Send_34_4_SendMail(aMail);
    }
    /// <summary>
    /// Discards the typed letter and returns to stage 2.
    /// </summary>
    public static void NoSendBtnClick(object iObject) {
        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1, false, null));
        mLetterIDInput.text = string.Empty;
        BackToTop();
    }
    /// <summary>
    /// Steps back one stage. On the top menu (stage 1) it instead opens a message box whose
    /// callback is GameQuit. Elsewhere it starts UIMove(mStage - 1): 2 goes to 1, and 99 goes to
    /// 98, which UIMoveIn turns straight into 2 after UIMoveOut has hidden the confirm title. A
    /// null argument skips the click sound.
    /// </summary>
    public static void BackBtnClick(object iObject) {
        if (iObject != null) {
            GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(3, false, null));
        }
        if (mStage == 1) {
            GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox(GLoadFileMgr.pStringsFile.GetTextByID(332), GLoadFileMgr.pStringsFile.GetTextByID(333), new OnUIButtonEvent(GGameEngine.GameMgr.GameQuit), null, 1f, -100f));
            return;
        }
        GGameEngine.Mono.StartCoroutine(UIMove((byte)(mStage - 1)));
    }
    /// <summary>
    /// Toggles between the top menu and the chosen sub-screen. It stores the button's value in
    /// mFightIdx first, so UIMoveIn knows what to build. From any stage other than 1 or 2, the
    /// target is 0.
    /// </summary>
    public static void FightBtnClick(object iObject) {
        byte aNewStage = 0;
        if (!mIsMoveOver) {
            return;
        }
        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1, false, null));
        mFightIdx = (byte)iObject;
        if (mStage == 1) {
            aNewStage = 2;
        } else if (mStage == 2) {
            aNewStage = 1;
        }
        GGameEngine.Mono.StartCoroutine(UIMove(aNewStage));
    }
    /// <summary>
    /// Builds iNum top-menu buttons, with titles taken from GNewMainUI.mBtnTitle[4][i + 1]. Button
    /// i passes mFightBtnNum - i when clicked: with four buttons, the first passes 4 (friend list)
    /// and the last passes 1 (message list). Badges sit on buttons 0 and 2, so at least three
    /// buttons are needed.
    /// </summary>
    public static void CreateFightBtn(int iNum) {
        UnityEngine.GameObject aBtnObj = null;
        UnityEngine.Vector3 aLabelPos;
        aLabelPos = new UnityEngine.Vector3();
        for (int i = 0; i < mFightBtnNum; i++) {
            UnityEngine.Object.DestroyImmediate(mFightBtnObj[i]);
        }
        for (int i = 0; i < mFightBtnNum - 2; i++) {
            UnityEngine.Object.DestroyImmediate(mNewNumLabel[i]);
            UnityEngine.Object.DestroyImmediate(mNewNumSprite[i]);
        }
        Extension.RemoveAllChild((UnityEngine.MonoBehaviour)mFriendClipPanel);
        mFightBtnNum = iNum;
        mFightBtnObj = new UnityEngine.GameObject[mFightBtnNum];
        mNewNumLabel = new UILabel[2];
        mNewNumSprite = new UnityEngine.GameObject[2];
        for (int i = 0; i < mFightBtnNum; i++) {
            aBtnObj = UnityEngine.Object.Instantiate(GNewMainUI.mObj) as UnityEngine.GameObject;
            aBtnObj.name = "FightBtn" + (i + 1);
            Extension.AddChild((UnityEngine.MonoBehaviour)mFriendClipPanel, aBtnObj);
            mFightBtnObj[i] = aBtnObj;
            // The first five buttons start 1000 to the right for UIMoveIn to slide in, spaced 100
            // apart from y = -25.
            if (i < 5) {
                mFightBtnObj[i].transform.localPosition = new UnityEngine.Vector3(1000f, -25f + i * -100f, 0f);
            } else {
                mFightBtnObj[i].transform.localPosition = new UnityEngine.Vector3(0f, -25f + i * -100f, 0f);
            }
            mFightBtnObj[i].transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
            Extension.FindChild(mFightBtnObj[i], "event/word_event").GetComponent<UILabel>().font = GNewMainUI.mFontObj.GetComponent<UIFont>();
            Extension.FindChild(mFightBtnObj[i], "event/word_event").GetComponent<UILabel>().text = GLoadFileMgr.pStringsFile.GetTextByID(GNewMainUI.mBtnTitle[4][i + 1]);
            aLabelPos = Extension.FindChild(mFightBtnObj[i], "event/word_event").GetComponent<UILabel>().transform.localPosition;
            aLabelPos.z = -1f;
            Extension.LocalPostion((UnityEngine.MonoBehaviour)Extension.FindChild(mFightBtnObj[i], "event/word_event").GetComponent<UILabel>(), aLabelPos);
        }
        // The first badge goes on button 0, which passes the friend-list value. The second goes on
        // button 2, which passes the mailbox value when there are four buttons.
        mNewNumLabel[0] = Extension.FindChild(mFightBtnObj[0], "event/notify_nb").GetComponent<UILabel>();
        mNewNumSprite[0] = Extension.FindChild(mFightBtnObj[0], "event/notify_01a").gameObject;
        mNewNumLabel[1] = Extension.FindChild(mFightBtnObj[2], "event/notify_nb").GetComponent<UILabel>();
        mNewNumSprite[1] = Extension.FindChild(mFightBtnObj[2], "event/notify_01a").gameObject;
        for (int i = 0; i < mFightBtnNum; i++) {
            if (i == 2) {
                Extension.FindChild(mFightBtnObj[i], "event/Sprite (friend_icon_02a)").gameObject.SetActive(true);
            }
            UIDragPanelContents aDragContents = Extension.AddComponent<UIDragPanelContents>(Extension.FindChild(mFightBtnObj[i], "event"));
            aDragContents.draggablePanel = mFriendDragPanel;
            // Dragging stays off while there are five buttons or fewer.
            if (mFightBtnNum <= 5) {
                ((UnityEngine.Behaviour)aDragContents).enabled = false;
            }
            mFightBtnObj[i].SetActive(true);
            mUIActor.OnUIClick(mObjName[0][1] + (i + 1) + "/event", new OnUIButtonEvent(FightBtnClick), (byte)(mFightBtnNum - i));
        }
    }
    /// <summary>
    /// Jumps straight to the top menu without the slide-out or the half-second wait, showing the
    /// menu first. It does nothing if already on stage 1 or in the middle of a move.
    /// </summary>
    public static void BackTopStage() {
        if (mStage != 1 && mIsMoveOver) {
            GGUIController.ShowMenu("FriendUI");
            mIsMoveOver = false;
            mStage = 1;
            UIMoveIn();
            mIsMoveOver = true;
        }
    }
    /// <summary>
    /// Slides this menu out unless the same function kind is chosen again while on the top menu. It
    /// resets mStage to 0 only when the kind changed.
    /// </summary>
    public static void CheckStage(byte iOldFuncKind, byte iNewFuncKind) {
        if (iOldFuncKind != iNewFuncKind || mStage != 1) {
            UIMoveOut();
            if (iOldFuncKind != iNewFuncKind) {
                mStage = 0;
            }
        }
    }
    /// <summary>
    /// The only animated screen change. UIMoveOut runs with the old mStage; after 0.5 s, mStage
    /// becomes iNewStage and UIMoveIn builds from it. A request for the current stage, or one made
    /// while another move runs, is dropped. It only runs when started with StartCoroutine.
    /// </summary>
    public static System.Collections.IEnumerator UIMove(byte iNewStage) {
        if (mStage != iNewStage && mIsMoveOver) {
            mIsMoveOver = false;
            UIMoveOut();
            yield return new UnityEngine.WaitForSeconds(0.5f);
            mStage = iNewStage;
            UIMoveIn();
            mIsMoveOver = true;
        }
    }
    /// <summary>
    /// Makes sure the pet icons the current sub-screen will show are in the PetManualAtlas atlas,
    /// loading missing ones one at a time and waiting for each. The friend and message lists (1, 4)
    /// scan FriendListData. The mailbox (2) scans pending requests and then every saved letter's
    /// leader pet. Other sub-screens load nothing.
    /// </summary>
    public static System.Collections.IEnumerator PackageFrinedUIPic() {
        switch (mFightIdx) {
        case 1:
        case 4:
            if (FriendListData != null) {
                int i = 0;
                while (i < FriendListData.Length) {
                    rPetType aPetData = GLoadFileMgr.pPetFile.GetRecordByID((int)FriendListData[i].Data.ItemID);
                    if (aPetData != null && !GGameEngine.GameMgr.pLoadPngMgr.CheckHavePicByPicName(aPetData.Icon, "PetManualAtlas")) {
                        yield return GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pLoadPngMgr.AddTexture(aPetData.Icon, "PetManualAtlas", 1024));
                    }
                    i++;
                }
            }
            break;
        case 2:
            if (mAskFriendData != null) {
                int i = 0;
                while (i < mAskFriendData.Length) {
                    rPetType aPetData = GLoadFileMgr.pPetFile.GetRecordByID((int)mAskFriendData[i].LeaderInfo.ItemID);
                    if (aPetData != null && !GGameEngine.GameMgr.pLoadPngMgr.CheckHavePicByPicName(aPetData.Icon, "PetManualAtlas")) {
                        yield return GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pLoadPngMgr.AddTexture(aPetData.Icon, "PetManualAtlas", 1024));
                    }
                    i++;
                }
            }
            if (GLoadFileMgr.pMailSaveFile.GetRecordAmount() > 0) {
                int i = 0;
                while (i < GLoadFileMgr.pMailSaveFile.GetRecordAmount()) {
                    rPetType aPetData = GLoadFileMgr.pPetFile.GetRecordByID((int)GLoadFileMgr.pMailSaveFile.GetRecordByIndex(i).MailMsg.LeaderInfo.ItemID);
                    if (aPetData != null && !GGameEngine.GameMgr.pLoadPngMgr.CheckHavePicByPicName(aPetData.Icon, "PetManualAtlas")) {
                        yield return GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pLoadPngMgr.AddTexture(aPetData.Icon, "PetManualAtlas", 1024));
                    }
                    i++;
                }
            }
            break;
        }
        yield break;
    }
    /// <summary>
    /// Returns to stage 2, which rebuilds the current sub-screen.
    /// </summary>
    public static void BackToTop() {
        GGameEngine.Mono.StartCoroutine(UIMove(2));
    }
    /// <summary>
    /// Animates the friend-list panel over 0.3 s, either to the top (iKind 1, y = 0) or to the
    /// bottom at y = (mFriendBtnNum - 4) * 125, which is 375 for 7 friends. Position is linear in
    /// time, start + distance * t / 0.3, with t clamped to 0.3 so the last frame lands exactly.
    /// Yielding a Vector3 just waits one frame. It does nothing while FriendHelp is hidden.
    /// </summary>
    public static System.Collections.IEnumerator TopAndBottomClick(byte iKind) {
        if (!mFriendHelpObj.activeSelf) {
            yield break;
        }
        float aTime = 0f;
        float aDuration = 0.3f;
        float aTargetY = 0f;
        if (iKind != 1) {
            aTargetY = (mFriendBtnNum - 4) * 125f;
        }
        float aStartY = mHelpClipPanel.transform.localPosition.y;
        float aDistance = aTargetY - aStartY;
        while (aTime < aDuration) {
            aTime = aTime + UnityEngine.Time.deltaTime;
            if (aTime >= aDuration) {
                aTime = aDuration;
            }
            UnityEngine.Vector3 aPos = new UnityEngine.Vector3(0f, aStartY + aDistance * aTime / aDuration, 30f);
            mHelpClipPanel.transform.localPosition = aPos;
            yield return aPos;
        }
    }
    /// <summary>
    /// Resets the search screen to empty, the same reset UIMoveIn performs when entering it.
    /// </summary>
    public static void InitSearch() {
        mKeyInIDInput.text = string.Empty;
        mFriendInfoObj.GetComponent<UILabel>().text = string.Empty;
        mSearchID = 0;
        if (Extension.FindChild(mSearchMoveObj, "PetBtn").gameObject.activeSelf) {
            Extension.FindChild(mSearchMoveObj, "PetBtn").gameObject.SetActive(false);
        }
        mNoBtnObj.SetActive(false);
        mYesBtnObj.SetActive(false);
    }
    /// <summary>
    /// Starts tweens that move the current screen off, chosen by mStage and, for stage 2, by
    /// mFightIdx: titles go to x = -1000 and content to x = 1000. Top-menu and friend rows are
    /// staggered by 0.1 s plus 0.02 s per active row, so they leave one after another. Scrollbars
    /// and the confirm title are hidden at once. Stages 0 and 98 move nothing.
    /// </summary>
    public static void UIMoveOut() {
        byte aTweenIdx = 0;
        switch (mStage) {
        case 1:
            TweenPosition.Begin(mTitleObj, 0.2f, new UnityEngine.Vector3(-1000f, -10.58736f, -2f));
            for (int i = 0; i < mFightBtnNum; i++) {
                if (mFightBtnObj[i].activeSelf) {
                    TweenPosition.Begin(mFightBtnObj[i], 0.1f + aTweenIdx * 0.02f, new UnityEngine.Vector3(1000f, i * mFriendSpacingY, 0f));
                    aTweenIdx++;
                }
            }
            break;
        case 2:
            switch (mFightIdx) {
            case 1:
            case 4:
                TweenPosition.Begin(mFriendTitleObj, 0.2f, new UnityEngine.Vector3(-1000f, -10.5873f, 0f));
                TweenPosition.Begin(mFriendRuleObj, 0.2f, new UnityEngine.Vector3(1262f, 270f, 0f));
                mRuleBtnObj.transform.localPosition = new UnityEngine.Vector3(1262f, 270f, 0f);
                for (int i = 0; i < mFriendBtnNum; i++) {
                    if (mFriendBtnObj[i].activeSelf) {
                        TweenPosition.Begin(mFriendBtnObj[i], 0.1f + aTweenIdx * 0.02f, new UnityEngine.Vector3(1000f, -50f + i * mFriendSpacingY, 0f));
                        aTweenIdx++;
                    }
                }
                if (mFriendBtnNum > 4) {
                    if (mScrollPic != null) {
                        mScrollPic.SetActive(false);
                    }
                    if (mScrollBg != null) {
                        mScrollBg.SetActive(false);
                    }
                }
                if (mHelpScrollPic != null) {
                    mHelpScrollPic.SetActive(false);
                }
                if (mHelpScrollBg != null) {
                    mHelpScrollBg.SetActive(false);
                }
                break;
            case 3:
                TweenPosition.Begin(mFriendSerachTitleObj, 0.2f, new UnityEngine.Vector3(-1000f, -10.5873f, 0f));
                TweenPosition.Begin(mSearchMoveObj, 0.1f, new UnityEngine.Vector3(1000f, -60f, 0f));
                mKeyInIDInput.text = string.Empty;
                break;
            case 2:
                for (int i = 0; i < mManagementNum; i++) {
                    if (mManagementBtnObj[i].activeSelf) {
                        mManagementBtnObj[i].SetActive(true);
                        mManagementBtnObj[i].transform.localPosition = new UnityEngine.Vector3(0f, i * -100f, 0f);
                        TweenPosition.Begin(mManagementBtnObj[i], 0.1f + i * 0.02f, new UnityEngine.Vector3(1000f, i * -100f, 0f));
                        mManagementBtnObj[i].transform.localPosition = new UnityEngine.Vector3(0f, -50f + i * mFriendSpacingY, 0f);
                        TweenPosition.Begin(mManagementBtnObj[i], 0.1f + i * 0.02f, new UnityEngine.Vector3(1000f, -50f + i * mFriendSpacingY, 0f));
                    }
                }
                TweenPosition.Begin(mManagementTitleObj, 0.2f, new UnityEngine.Vector3(-1000f, -10.5873f, 0f));
                if (mMsgScrollPic != null) {
                    mMsgScrollPic.SetActive(false);
                }
                if (mMsgScrollBg != null) {
                    mMsgScrollBg.SetActive(false);
                }
                break;
            }
            break;
        case 9:
            TweenPosition.Begin(mReadMoveIbj, 0.1f, new UnityEngine.Vector3(1000f, 0f, 0f));
            TweenPosition.Begin(mBackLetterBtnObj, 0.2f, new UnityEngine.Vector3(-1000f, 0f, 0f));
            break;
        case 10:
            // Stages 10 and 11 share the writing screen, so both park it at (1000, -150) and clear
            // the typed text.
            TweenPosition.Begin(mSendLetterObj, 0.1f, new UnityEngine.Vector3(1000f, -150f, 0f));
            TweenPosition.Begin(mBackBtnObj, 0.1f, new UnityEngine.Vector3(-1000f, 0f, 0f));
            mLetterIDInput.text = string.Empty;
            break;
        case 11:
            TweenPosition.Begin(mSendLetterObj, 0.1f, new UnityEngine.Vector3(1000f, -150f, 0f));
            TweenPosition.Begin(mBackBtnObj, 0.1f, new UnityEngine.Vector3(-1000f, 0f, 0f));
            mLetterIDInput.text = string.Empty;
            break;
        case 99:
            GNewMainUI.SetConfirmTitleAct(false);
            break;
        }
    }
    /// <summary>
    /// Shows the screen for the new mStage (and, in stage 2, mFightIdx), rebuilding lists from
    /// current data and tweening in from the off-screen spots that UIMoveOut uses. It hides the
    /// shared confirm panel first; stage 99 turns it back on.
    /// </summary>
    public static void UIMoveIn() {
        GNewMainUI.SetConfirmAct(false);
        switch (mStage) {
        case 1:
            // Top menu: only the main panel stays active, its clip panel is reset to the top, and
            // up to six buttons slide in.
            mMainPanelObj.SetActive(true);
            mFriendHelpObj.SetActive(false);
            mFriendSerachObj.SetActive(false);
            mManagementObj.SetActive(false);
            mSendReadLetterObj.SetActive(false);
            mReadLetterObj.SetActive(false);
            TweenPosition.Begin(mTitleObj, 0.2f, new UnityEngine.Vector3(0f, -10.58736f, 0f));
            mFriendClipPanel.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 0f);
            mFriendClipPanel.clipRange = new UnityEngine.Vector4(0f, -47f, 640f, 560f);
            for (int i = 0; i < mFightBtnNum; i++) {
                if (i < 6) {
                    mFightBtnObj[i].SetActive(true);
                    mFightBtnObj[i].transform.localPosition = new UnityEngine.Vector3(1000f, -25f + i * -100f, 0f);
                    TweenPosition.Begin(mFightBtnObj[i], 0.1f + i * 0.02f, new UnityEngine.Vector3(0f, -25f + i * -100f, 0f));
                }
            }
            // The first badge shows the new-friend count, or "N" above 99, and is hidden at 0.
            if (mNewFriendNum > 0) {
                if (mNewFriendNum <= 99) {
                    mNewNumLabel[0].text = mNewFriendNum.ToString();
                } else {
                    mNewNumLabel[0].text = "N";
                }
                mNewNumLabel[0].gameObject.SetActive(true);
                mNewNumSprite[0].SetActive(true);
            } else {
                mNewNumLabel[0].gameObject.SetActive(false);
                mNewNumSprite[0].SetActive(false);
            }
            // The second badge shows new messages minus new friends; totals of 5 and 2 give "3".
            // The switch to "N" tests the total, not the difference.
            if (GNewMainUI.GetNewMsgNum() - mNewFriendNum > 0) {
                if (GNewMainUI.GetNewMsgNum() <= 99) {
                    mNewNumLabel[1].text = (GNewMainUI.GetNewMsgNum() - mNewFriendNum).ToString();
                } else {
                    mNewNumLabel[1].text = "N";
                }
                mNewNumLabel[1].gameObject.SetActive(true);
                mNewNumSprite[1].SetActive(true);
            } else {
                mNewNumLabel[1].gameObject.SetActive(false);
                mNewNumSprite[1].SetActive(false);
            }
            break;
        case 2:
            mMainPanelObj.SetActive(false);
            switch (mFightIdx) {
            case 1:
            case 4:
                mFriendHelpObj.SetActive(true);
                // Opening the friend list clears the new-friend badge and takes the same amount
                // off the shared counter.
                if (mNewFriendNum != 0) {
                    GNewMainUI.UpdateFriendLetterNewNum(-mNewFriendNum);
                    mNewFriendNum = 0;
                }
                if (mFightIdx == 1) {
                    mSendReadLetterObj.SetActive(false);
                    Extension.FindChild(mFriendHelpObj, "title/word_title").GetComponent<UILabel>().text = GLoadFileMgr.pStringsFile.GetTextByID(GNewMainUI.mBtnTitle[4][4]);
                } else {
                    Extension.FindChild(mFriendHelpObj, "title/word_title").GetComponent<UILabel>().text = GLoadFileMgr.pStringsFile.GetTextByID(GNewMainUI.mBtnTitle[4][1]);
                }
                byte aFriendNum = 0;
                for (int i = 0; i < FriendListData.Length; i++) {
                    if (FriendListData[i].FriendManID > 0u) {
                        aFriendNum++;
                    }
                }
                // Order matters here. The Property sort reads only FriendListData, so it runs
                // before the rows are built. Other kinds sort after a first build, because ATK, HP
                // and REC read PetAttr values from the built rows, and then the rows are rebuilt
                // in the new order.
                if (mOrderKind == GFriendUI.OrderKind.Property) {
                    SetPetOrderByKind();
                }
                if (mFightIdx == 4) {
                    CreateFriendBtn(aFriendNum);
                } else if (mFightIdx == 1) {
                    CreateFriendForMessageBtn(aFriendNum);
                }
                if (mOrderKind != GFriendUI.OrderKind.Property) {
                    SetPetOrderByKind();
                    if (mFightIdx == 4) {
                        CreateFriendBtn(aFriendNum);
                    } else if (mFightIdx == 1) {
                        CreateFriendForMessageBtn(aFriendNum);
                    }
                }
                TweenPosition.Begin(mFriendTitleObj, 0.2f, new UnityEngine.Vector3(0f, -10.5873f, 0f));
                TweenPosition.Begin(mFriendRuleObj, 0.2f, new UnityEngine.Vector3(262f, 270f, 0f));
                mRuleBtnObj.transform.localPosition = new UnityEngine.Vector3(262f, 270f, 0f);
                // The panel goes back to the top (z 53) with the standard friend-list window.
                mHelpClipPanel.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 53f);
                mHelpClipPanel.clipRange = new UnityEngine.Vector4(0f, -76f, 640f, System.Math.Abs(-500f) + 4f);
                // Only the first four rows slide in, to x = -15. Update brings the rest in as they
                // scroll into view.
                for (int i = 0; i < mFriendBtnNum; i++) {
                    if (i < 4) {
                        mFriendBtnObj[i].SetActive(true);
                        mFriendBtnObj[i].transform.localPosition = new UnityEngine.Vector3(1000f, -50f + i * mFriendSpacingY, 0f);
                        TweenPosition.Begin(mFriendBtnObj[i], 0.1f + i * 0.02f, new UnityEngine.Vector3(-15f, -50f + i * mFriendSpacingY, 0f));
                    }
                }
                break;
            // Search: resets the field, the result text, mSearchID, the pet and Add/Cancel, just
            // as InitSearch does.
            case 3:
                mFriendSerachObj.SetActive(true);
                TweenPosition.Begin(mFriendSerachTitleObj, 0.2f, new UnityEngine.Vector3(0f, -10.5873f, 0f));
                mSerachClipPanel.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 0f);
                mSerachClipPanel.clipRange = new UnityEngine.Vector4(0f, -47f, 640f, 560f);
                TweenPosition.Begin(mSearchMoveObj, 0.1f, new UnityEngine.Vector3(0f, -60f, 0f));
                mKeyInIDInput.text = string.Empty;
                mFriendInfoObj.GetComponent<UILabel>().text = string.Empty;
                mSearchID = 0;
                if (Extension.FindChild(mSearchMoveObj, "PetBtn").gameObject.activeSelf) {
                    Extension.FindChild(mSearchMoveObj, "PetBtn").gameObject.SetActive(false);
                }
                mNoBtnObj.SetActive(false);
                mYesBtnObj.SetActive(false);
                break;
            // Mailbox: rebuilt from mMsgNum, then up to six rows slide in.
            case 2:
                mManagementObj.SetActive(true);
                mReadLetterObj.SetActive(false);
                mSendReadLetterObj.SetActive(false);
                CreateManagementBtn(mMsgNum);
                mManagementClipPanel.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 53f);
                mManagementClipPanel.clipRange = new UnityEngine.Vector4(0f, -76f, 640f, System.Math.Abs(-500f) + 4f);
                TweenPosition.Begin(mManagementTitleObj, 0.2f, new UnityEngine.Vector3(0f, -10.5873f, 0f));
                for (int i = 0; i < mManagementNum; i++) {
                    if (i < 6) {
                        mManagementBtnObj[i].SetActive(true);
                        mManagementBtnObj[i].transform.localPosition = new UnityEngine.Vector3(1000f, -50f + i * mFriendSpacingY, 0f);
                        TweenPosition.Begin(mManagementBtnObj[i], 0.1f + i * 0.02f, new UnityEngine.Vector3(0f, -50f + i * mFriendSpacingY, 0f));
                    }
                }
                break;
            }
            break;
        // Reading a letter hides the mailbox. ReadLetter filled in the reader before starting this
        // move.
        case 9:
            mManagementObj.SetActive(false);
            mReadLetterObj.SetActive(true);
            mManagementClipPanel.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 53f);
            mManagementClipPanel.clipRange = new UnityEngine.Vector4(0f, -47f, 640f, 560f);
            TweenPosition.Begin(mReadMoveIbj, 0.1f, new UnityEngine.Vector3(0f, 0f, 0f));
            TweenPosition.Begin(mBackLetterBtnObj, 0.1f, new UnityEngine.Vector3(0f, 0f, 0f));
            break;
        // Writing to a friend: the recipient is FriendListData at the selected 1-based row, and
        // the writing window sits at y = 190.
        case 10:
            mFriendHelpObj.SetActive(false);
            mSendReadLetterObj.SetActive(true);
            TweenPosition.Begin(mSendLetterObj, 0.2f, new UnityEngine.Vector3(0f, -150f, 0f));
            TweenPosition.Begin(mBackBtnObj, 0.2f, new UnityEngine.Vector3(0f, 0f, 0f));
            mLetterClipPanel.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 0f);
            mLetterClipPanel.clipRange = new UnityEngine.Vector4(0f, 190f, 640f, 560f);
            if (mSelectFriendIdx > 0) {
                mStrangeData = FriendListData[mSelectFriendIdx - 1];
            }
            Extension.FindChild(mSendLetterObj, "word_player").GetComponent<UILabel>().text = GLoadFileMgr.pStringsFile.GetTextByID(250) + " :" + (string)mStrangeData.Name;
            break;
        // Replying reuses the writing screen. ReadLetterReplyClick has already set mStrangeData.
        case 11:
            mReadLetterObj.SetActive(false);
            mSendReadLetterObj.SetActive(true);
            TweenPosition.Begin(mSendLetterObj, 0.2f, new UnityEngine.Vector3(0f, -150f, 0f));
            TweenPosition.Begin(mBackBtnObj, 0.2f, new UnityEngine.Vector3(0f, 0f, 0f));
            mLetterClipPanel.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 0f);
            mLetterClipPanel.clipRange = new UnityEngine.Vector4(0f, 190f, 640f, 560f);
            Extension.FindChild(mSendLetterObj, "word_player").GetComponent<UILabel>().text = GLoadFileMgr.pStringsFile.GetTextByID(250) + " :" + (string)mStrangeData.Name;
            break;
        // 98 is only a return path from the confirm dialog. mStage becomes 2 without rebuilding
        // the list underneath.
        case 98:
            mStage = 2;
            break;
        // Confirm dialog for the selected friend. Its kind is 1 when the friend has no society
        // save record and 2 when one exists. ConfirmBtnClick adds or removes that record for
        // mTempSelectIdx.
        case 99:
            GNewMainUI.SetConfirmAct(true);
            GNewMainUI.SetConfirmTitleAct(true);
            if (mSelectFriendIdx > 0) {
                mStrangeData = FriendListData[mSelectFriendIdx - 1];
                mSelectPetData = mStrangeData.Data;
                mTempSelectIdx = (int)mStrangeData.FriendManID;
                rTSocietySaveType aSocietyData = GLoadFileMgr.pSocietySaveFile.GetRecordByID(mTempSelectIdx);
                byte aConfirmKind = 0;
                if (aSocietyData == null) {
                    aConfirmKind = 1;
                } else {
                    aConfirmKind = 2;
                }
                GNewMainUI.OpenConfirmUI(mSelectPetData, GLoadFileMgr.pStringsFile.GetTextByID(GNewMainUI.mBtnTitle[4][1]), (string)mStrangeData.Name, string.Empty, aConfirmKind);
            }
            break;
        }
    }
    /// <summary>
    /// Rebuilds the friend list with one row per FriendListData entry from 0 to iNum - 1, showing
    /// name, level, grouped ID, last login and leader pet, and replaces the previous rows. Row taps
    /// go to FriendBtnClick and pet-head taps go to OpenFriendInfo, both with the 1-based row
    /// number. Rows start off screen unless mIsChangeKind is set, and this method clears that flag.
    /// </summary>
    public static void CreateFriendBtn(int iNum) {
        UnityEngine.GameObject aBtnObj = null;
        for (int i = 0; i < mFriendBtnNum; i++) {
            UnityEngine.Object.DestroyImmediate(mFriendBtnObj[i]);
            UnityEngine.Object.DestroyImmediate(mFriendIconObj[i].m_GameObject);
        }
        Extension.RemoveAllChild((UnityEngine.MonoBehaviour)mHelpClipPanel);
        mFriendBtnNum = iNum;
        if (mFriendBtnNum >= 4) {
            PageCount = 4;
        } else {
            PageCount = mFriendBtnNum;
        }
        mFriendBtnObj = new UnityEngine.GameObject[mFriendBtnNum];
        mFriendIconObj = new TActor[mFriendBtnNum];
        // The count label is computed from the engine's own help-friend data and a cap based on
        // the player's level. The two values fill a string-table format, for example 12 of 30.
        byte aFriendCount = 0;
        for (int i = 0; i < GGameEngine.GameMgr.mHelpFriendData.Length; i++) {
            if (GGameEngine.GameMgr.mHelpFriendData[i].FriendManID > 0u) {
                aFriendCount++;
            }
        }
        ushort aMaxFriendNum = 0;
        aMaxFriendNum = GLoadFileMgr.pPersonalFile.GetTotalFriendNumByLV(GGameEngine.GameMgr.mBaseType.LV);
        mWord_prize.text = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(314), aFriendCount, aMaxFriendNum);
        for (int i = 0; i < mFriendBtnNum; i++) {
            aBtnObj = UnityEngine.Object.Instantiate(GNewMainUI.mFriendList) as UnityEngine.GameObject;
            aBtnObj.name = "FriendBtn" + (i + 1);
            aBtnObj.transform.localPosition = new UnityEngine.Vector3(-15f, 12f, 0f);
            Extension.AddChild((UnityEngine.MonoBehaviour)mHelpClipPanel, aBtnObj);
            mFriendBtnObj[i] = aBtnObj;
            string aManID = string.Empty;
            aManID = FriendListData[i].FriendManID.ToString();
            string aManIDText = string.Empty;
            // Inserts commas after the third and sixth digits, counted from the left. 123456789
            // becomes 123,456,789, and 1234567 becomes 123,456,7.
            for (int j = 0; j < aManID.Length; j++) {
                aManIDText += aManID[j];
                if (j == 2 || j == 5) {
                    aManIDText += ",";
                }
            }
            Extension.FindChild(aBtnObj, "Button_01/word_Name").GetComponent<UILabel>().text = (string)FriendListData[i].Name;
            Extension.FindChild(aBtnObj, "Button_01/word_Name").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
            Extension.FindChild(aBtnObj, "Button_01/word_Name").GetComponent<UILabel>().pivot = UIWidget.Pivot.Left;
            Extension.FindChild(aBtnObj, "Button_01/word_LV").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
            Extension.FindChild(aBtnObj, "Button_01/word_LV").GetComponent<UILabel>().text = "[fff799]" + FriendListData[i].FriendLv + "[-][a5ff74]   ID:" + aManIDText + "[-]";
            Extension.FindChild(aBtnObj, "Button_01/word_LV").GetComponent<UILabel>().pivot = UIWidget.Pivot.Left;
            System.DateTime aLoginTime = GConverDateTime.ConverDateTime(FriendListData[i].LoginTime);
            Extension.FindChild(aBtnObj, "Button_01/word_Time").GetComponent<UILabel>().text = string.Concat("[5bb1d8]", aLoginTime, "[-]");
            Extension.FindChild(aBtnObj, "Button_01/word_Time").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
            Extension.FindChild(aBtnObj, "Button_01/word_Time").GetComponent<UILabel>().pivot = UIWidget.Pivot.Left;
            UnityEngine.GameObject aPetBtn = UnityEngine.Object.Instantiate(GNewMainUI.mPetBtnObj) as UnityEngine.GameObject;
            aPetBtn.name = "PetBtn";
            Extension.AddChild(aBtnObj, aPetBtn);
            Extension.LocalPostion(aPetBtn, new UnityEngine.Vector3(-225f, 155f, 0f));
            Extension.LocalScale(aPetBtn, new UnityEngine.Vector3(1f, 1f, 1f));
            aPetBtn.SetActive(true);
            aPetBtn.GetComponent<PetAttr>().SetNpcAttr(aPetBtn.transform.localPosition.x, aPetBtn.transform.localPosition.y, FriendListData[i].Data.ItemID, (byte)FriendListData[i].Data.ItemLV, FriendListData[i].Data.HP_PlusValue, FriendListData[i].Data.ATK_PlusValue, FriendListData[i].Data.REV_PlusValue, (UIAtlas)null);
            aPetBtn.GetComponent<PetAttr>().SetPlusAttr(FriendListData[i].Data.HP_AttrPlusValue, FriendListData[i].Data.ATK_AttrPlusValue, FriendListData[i].Data.REV_AttrPlusValue);
            UnityEngine.Vector3 aPetPos = aPetBtn.transform.localPosition;
            aPetPos.z = -5f;
            Extension.LocalPostion(aPetBtn, aPetPos);
            mFriendIconObj[i] = new TActor(Extension.FindChild(mFriendBtnObj[i], "PetBtn").gameObject);
            mFriendIconObj[i].m_GameObject.SetActive(true);
            // Protection_Sprite marks friends with a society save record, the record
            // ConfirmBtnClick toggles. New_Sprite marks friends with a new-friend record, which
            // OpenFriendInfo deletes.
            rTSocietySaveType aSocietyData = GLoadFileMgr.pSocietySaveFile.GetRecordByID(FriendListData[i].FriendManID.ToString());
            if (aSocietyData != null) {
                mFriendIconObj[i].FindChild("Protection_Sprite").gameObject.SetActive(true);
            }
            rNewFrinedSaveFile aNewFriendData = GLoadFileMgr.pNewFriendSaveFile.GetRecordByID(FriendListData[i].FriendManID.ToString());
            if (aNewFriendData != null) {
                mFriendIconObj[i].FindChild("New_Sprite").gameObject.SetActive(true);
            }
            // As in CreateManagementBtn, the first four rows start at x = 1000 for UIMoveIn. After
            // a re-sort, they go straight to x = -15.
            if (i < 4 && !mIsChangeKind) {
                mFriendBtnObj[i].transform.localPosition = new UnityEngine.Vector3(1000f, -50f + i * mFriendSpacingY, 0f);
            } else {
                mFriendBtnObj[i].transform.localPosition = new UnityEngine.Vector3(-15f, -50f + i * mFriendSpacingY, 0f);
            }
            aBtnObj.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
            mFriendIconObj[i].OnUIClick("Head/Head_Sprite", new OnUIButtonEvent(OpenFriendInfo), (byte)(i + 1));
        }
        mIsChangeKind = false;
        // Rows drag the FriendHelp panel only when there are more than four of them.
        for (int i = 0; i < mFriendBtnNum; i++) {
            Extension.AddComponent<UIDragPanelContents>(Extension.FindChild(mFriendBtnObj[i], "Button_01"));
            Extension.FindChild(mFriendBtnObj[i], "Button_01").GetComponent<UIDragPanelContents>().draggablePanel = mHelpDragPanel;
            if (mFriendBtnNum <= 4) {
                ((UnityEngine.Behaviour)Extension.FindChild(mFriendBtnObj[i], "Button_01").GetComponent<UIDragPanelContents>()).enabled = false;
            }
            mFriendBtnObj[i].SetActive(true);
            mUIActor.OnUIClick(mObjName[0][4] + (i + 1) + "/Button_01", new OnUIButtonEvent(FriendBtnClick), (byte)(i + 1));
        }
        // Same thumb sizing as the mailbox. For 9 rows, mScaleY is 60, giving a 240-tall thumb
        // centred at -50 + 150 = 100.
        if (mFriendBtnNum > 4) {
            mScaleY = 540f / mFriendBtnNum;
            if (mHelpScrollPic != null) {
                mHelpScrollPic.transform.localScale = new UnityEngine.Vector3(12f, mScaleY * 4f, 0f);
            }
            mScrollPosY = -50f + (540f - mScaleY * 4f) / 2f;
            if (mHelpScrollPic != null) {
                mHelpScrollPic.transform.localPosition = new UnityEngine.Vector3(310f, mScrollPosY, 0f);
                mHelpScrollPic.SetActive(true);
            }
            if (mHelpScrollBg != null) {
                mHelpScrollBg.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Destroys the friend rows at the end of the frame and nulls their slots. mFriendBtnNum and
    /// mFriendIconObj are left as they are.
    /// </summary>
    public static void DelFriendBtn() {
        if (mFriendBtnObj != null) {
            for (int i = 0; i < mFriendBtnObj.Length; i++) {
                UnityEngine.Object.Destroy(mFriendBtnObj[i]);
                mFriendBtnObj[i] = null;
            }
        }
    }
    /// <summary>
    /// Opens pet details for a friend's leader. A positive argument updates the selected row; with
    /// mStrangeidx at 1, row 3 reads FriendListData[2]. An empty pet (ItemID 0) returns at once,
    /// with the list still visible. After that, the friend's new-friend record is deleted so the
    /// next rebuild drops New_Sprite, and the list and confirm panel are hidden until
    /// InfoBackBtnClick restores them.
    /// </summary>
    public static void OpenFriendInfo(object iObject) {
        if (iObject != null && (byte)iObject > 0) {
            mSelectFriendIdx = (byte)iObject;
        }
        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1, false, null));
        if (mSelectFriendIdx > 0) {
            mStrangeData = FriendListData[mStrangeidx - 1 + (mSelectFriendIdx - 1)];
            if (mStrangeData.Data.ItemID == 0) {
                return;
            }
            GNewMainUI.OpenSelectPetInfo(mStrangeData.Data, 0);
        }
        if (GLoadFileMgr.pNewFriendSaveFile.GetRecordByID(mStrangeData.FriendManID.ToString()) != null) {
            GLoadFileMgr.pNewFriendSaveFile.DelData(mStrangeData.FriendManID.ToString());
        }
        mFriendHelpObj.SetActive(false);
        GNewMainUI.SetConfirmAct(false);
    }
    /// <summary>
    /// Pet details for a mailbox row, using the same letters-then-requests layout as
    /// CreateManagementBtn. For a letter row, it looks up the sender among friends and takes the
    /// whole record; if the sender is not a friend, only mStrangeData.Data is replaced by the pet
    /// saved with the letter. For a request row with 2 letters, row 4 reads mAskFriendData[1]. An
    /// empty pet returns early; otherwise the mailbox and confirm panel are hidden for
    /// InfoBackBtnClick to restore.
    /// </summary>
    public static void OpenFriendInfo2(object iObject) {
        if (iObject != null && (byte)iObject > 0) {
            mSelectFriendIdx = (byte)iObject;
        }
        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1, false, null));
        int aMailNum = GLoadFileMgr.pMailSaveFile.GetRecordAmount();
        int aManID;
        bool aIsFound = false;
        if (mSelectFriendIdx - 1 < aMailNum) {
            aManID = GLoadFileMgr.pMailSaveFile.GetRecordByIndex((ushort)(aMailNum - 1 - (mSelectFriendIdx - 1))).MailMsg.FromID;
            if (mSelectFriendIdx > 0) {
                for (int i = 0; i < FriendListData.Length; i++) {
                    if (aManID == (long)(ulong)FriendListData[i].FriendManID) {
                        mStrangeData = FriendListData[i];
                        aIsFound = true;
                        break;
                    }
                }
                if (!aIsFound) {
                    mStrangeData.Data = GLoadFileMgr.pMailSaveFile.GetRecordByIndex((ushort)(aMailNum - 1 - (mSelectFriendIdx - 1))).MailMsg.LeaderInfo;
                }
                if (mStrangeData.Data.ItemID == 0) {
                    return;
                }
                GNewMainUI.OpenSelectPetInfo(mStrangeData.Data, 0);
            }
        } else {
            aManID = mAskFriendData[mSelectFriendIdx - aMailNum - 1].ManID;
            if (mSelectFriendIdx > 0) {
                for (int i = 0; i < mAskFriendData.Length; i++) {
                    if (aManID == mAskFriendData[i].ManID) {
                        mStrangeData.Data = mAskFriendData[i].LeaderInfo;
                        break;
                    }
                }
                if (mStrangeData.Data.ItemID == 0) {
                    return;
                }
                GNewMainUI.OpenSelectPetInfo(mStrangeData.Data, 0);
            }
        }
        mManagementObj.SetActive(false);
        GNewMainUI.SetConfirmAct(false);
    }
    /// <summary>
    /// Toggles the society save record of the friend chosen in stage 99 (mTempSelectIdx). It either
    /// adds the record and shows that friend's Protection_Sprite, or deletes it and hides the
    /// sprite. The row is found by matching FriendManID, which relies on mFriendBtnObj being in the
    /// same order as FriendListData. It then leaves the dialog through BackBtnClick(null), with no
    /// sound.
    /// </summary>
    public static void ConfirmBtnClick(object iObject) {
        rTSocietySaveType aSocietyData = GLoadFileMgr.pSocietySaveFile.GetRecordByID(mTempSelectIdx);
        if (aSocietyData == null) {
            aSocietyData = new rTSocietySaveType();
            aSocietyData.ID = mTempSelectIdx;
            aSocietyData.FriendManID = mTempSelectIdx;
            GLoadFileMgr.pSocietySaveFile.AddData(mTempSelectIdx, aSocietyData);
            for (int i = 0; i < FriendListData.Length; i++) {
                if (FriendListData[i].FriendManID == 0u) {
                    continue;
                }
                if ((long)(ulong)FriendListData[i].FriendManID == mTempSelectIdx) {
                    Extension.FindChild(mFriendBtnObj[i], "PetBtn/Protection_Sprite").gameObject.SetActive(true);
                    break;
                }
            }
        } else {
            GLoadFileMgr.pSocietySaveFile.DelData(mTempSelectIdx.ToString());
            for (int i = 0; i < FriendListData.Length; i++) {
                if (FriendListData[i].FriendManID == 0u) {
                    continue;
                }
                if ((long)(ulong)FriendListData[i].FriendManID == mTempSelectIdx) {
                    Extension.FindChild(mFriendBtnObj[i], "PetBtn/Protection_Sprite").gameObject.SetActive(false);
                    break;
                }
            }
        }
        BackBtnClick(null);
    }
    /// <summary>
    /// On the friend list, picking a row opens the confirm dialog by setting stage 99 and calling
    /// UIMoveIn directly, with no slide-out and no wait. From any other stage, only the selection
    /// changes.
    /// </summary>
    public static void FriendBtnClick(object iObject) {
        if (!mIsMoveOver) {
            return;
        }
        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1, false, null));
        mSelectFriendIdx = (byte)iObject;
        if (mStage == 2) {
            mStage = 99;
            UIMoveIn();
        }
    }
    /// <summary>
    /// Variant of CreateFriendBtn for the message list. Rows are named SendMessageBtn and show
    /// level without the ID; there is no New_Sprite and no count label. The pet sits at z = -12,
    /// and row taps go to MessageBtnClick. Head taps, Protection_Sprite, scrolling and the
    /// off-screen start work as in CreateFriendBtn.
    /// </summary>
    public static void CreateFriendForMessageBtn(int iNum) {
        UnityEngine.GameObject aBtnObj = null;
        for (int i = 0; i < mFriendBtnNum; i++) {
            UnityEngine.Object.DestroyImmediate(mFriendBtnObj[i]);
            UnityEngine.Object.DestroyImmediate(mFriendIconObj[i].m_GameObject);
        }
        Extension.RemoveAllChild((UnityEngine.MonoBehaviour)mHelpClipPanel);
        mFriendBtnNum = iNum;
        if (mFriendBtnNum >= 4) {
            PageCount = 4;
        } else {
            PageCount = mFriendBtnNum;
        }
        mFriendBtnObj = new UnityEngine.GameObject[mFriendBtnNum];
        mFriendIconObj = new TActor[mFriendBtnNum];
        for (int i = 0; i < mFriendBtnNum; i++) {
            aBtnObj = UnityEngine.Object.Instantiate(GNewMainUI.mFriendList) as UnityEngine.GameObject;
            aBtnObj.name = "SendMessageBtn" + (i + 1);
            aBtnObj.transform.localPosition = new UnityEngine.Vector3(-15f, 12f, 0f);
            Extension.AddChild((UnityEngine.MonoBehaviour)mHelpClipPanel, aBtnObj);
            mFriendBtnObj[i] = aBtnObj;
            Extension.FindChild(aBtnObj, "Button_01/word_Name").GetComponent<UILabel>().text = (string)FriendListData[i].Name;
            Extension.FindChild(aBtnObj, "Button_01/word_Name").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
            Extension.FindChild(aBtnObj, "Button_01/word_Name").GetComponent<UILabel>().pivot = UIWidget.Pivot.Left;
            Extension.FindChild(aBtnObj, "Button_01/word_LV").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
            Extension.FindChild(aBtnObj, "Button_01/word_LV").GetComponent<UILabel>().text = "[fff799]" + FriendListData[i].FriendLv + "[-]";
            Extension.FindChild(aBtnObj, "Button_01/word_LV").GetComponent<UILabel>().pivot = UIWidget.Pivot.Left;
            System.DateTime aLoginTime = GConverDateTime.ConverDateTime(FriendListData[i].LoginTime);
            Extension.FindChild(aBtnObj, "Button_01/word_Time").GetComponent<UILabel>().text = string.Concat("[5bb1d8]", aLoginTime, "[-]");
            Extension.FindChild(aBtnObj, "Button_01/word_Time").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
            Extension.FindChild(aBtnObj, "Button_01/word_Time").GetComponent<UILabel>().pivot = UIWidget.Pivot.Left;
            UnityEngine.GameObject aPetBtn = UnityEngine.Object.Instantiate(GNewMainUI.mPetBtnObj) as UnityEngine.GameObject;
            aPetBtn.name = "PetBtn";
            Extension.AddChild(aBtnObj, aPetBtn);
            Extension.LocalPostion(aPetBtn, new UnityEngine.Vector3(-225f, 155f, 0f));
            Extension.LocalScale(aPetBtn, new UnityEngine.Vector3(1f, 1f, 1f));
            aPetBtn.SetActive(true);
            aPetBtn.GetComponent<PetAttr>().SetNpcAttr(aPetBtn.transform.localPosition.x, aPetBtn.transform.localPosition.y, FriendListData[i].Data.ItemID, (byte)FriendListData[i].Data.ItemLV, FriendListData[i].Data.HP_PlusValue, FriendListData[i].Data.ATK_PlusValue, FriendListData[i].Data.REV_PlusValue, (UIAtlas)null);
            aPetBtn.GetComponent<PetAttr>().SetPlusAttr(FriendListData[i].Data.HP_AttrPlusValue, FriendListData[i].Data.ATK_AttrPlusValue, FriendListData[i].Data.REV_AttrPlusValue);
            UnityEngine.Vector3 aPetPos = aPetBtn.transform.localPosition;
            aPetPos.z = -12f;
            Extension.LocalPostion(aPetBtn, aPetPos);
            mFriendIconObj[i] = new TActor(Extension.FindChild(mFriendBtnObj[i], "PetBtn").gameObject);
            mFriendIconObj[i].m_GameObject.SetActive(true);
            rTSocietySaveType aSocietyData = GLoadFileMgr.pSocietySaveFile.GetRecordByID(FriendListData[i].FriendManID.ToString());
            if (aSocietyData != null) {
                mFriendIconObj[i].FindChild("Protection_Sprite").gameObject.SetActive(true);
            }
            if (i < 4 && !mIsChangeKind) {
                mFriendBtnObj[i].transform.localPosition = new UnityEngine.Vector3(1000f, -50f + i * mFriendSpacingY, 0f);
            } else {
                mFriendBtnObj[i].transform.localPosition = new UnityEngine.Vector3(-15f, -50f + i * mFriendSpacingY, 0f);
            }
            aBtnObj.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
            mFriendIconObj[i].OnUIClick("Head/Head_Sprite", new OnUIButtonEvent(OpenFriendInfo), (byte)(i + 1));
        }
        mIsChangeKind = false;
        for (int i = 0; i < mFriendBtnNum; i++) {
            Extension.AddComponent<UIDragPanelContents>(Extension.FindChild(mFriendBtnObj[i], "Button_01"));
            Extension.FindChild(mFriendBtnObj[i], "Button_01").GetComponent<UIDragPanelContents>().draggablePanel = mHelpDragPanel;
            if (mFriendBtnNum <= 4) {
                ((UnityEngine.Behaviour)Extension.FindChild(mFriendBtnObj[i], "Button_01").GetComponent<UIDragPanelContents>()).enabled = false;
            }
            mFriendBtnObj[i].SetActive(true);
            mUIActor.OnUIClick("FriendHelp/ClipPanel/SendMessageBtn" + (i + 1) + "/Button_01", new OnUIButtonEvent(MessageBtnClick), (byte)(i + 1));
        }
        if (mFriendBtnNum > 4) {
            mScaleY = 540f / mFriendBtnNum;
            if (mHelpScrollPic != null) {
                mHelpScrollPic.transform.localScale = new UnityEngine.Vector3(12f, mScaleY * 4f, 0f);
            }
            mScrollPosY = -50f + (540f - mScaleY * 4f) / 2f;
            if (mHelpScrollPic != null) {
                mHelpScrollPic.transform.localPosition = new UnityEngine.Vector3(310f, mScrollPosY, 0f);
                mHelpScrollPic.SetActive(true);
            }
            if (mHelpScrollBg != null) {
                mHelpScrollBg.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Picks the friend (1-based row) and moves to the writing screen, stage 10.
    /// </summary>
    public static void MessageBtnClick(object iObject) {
        if (!mIsMoveOver) {
            return;
        }
        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1, false, null));
        mSelectFriendIdx = (byte)iObject;
        GGameEngine.Mono.StartCoroutine(UIMove(10));
    }
    public static void InitReadLetterUI() {
        Extension.FindChild(mReadLetterObj, "Read/word_Letterword").GetComponent<UILabel>().text = string.Empty;
        Extension.FindChild(mReadLetterObj, "Read/word_Name").GetComponent<UILabel>().text = string.Empty;
    }
    /// <summary>
    /// Back from a letter returns to the mailbox at stage 2, rather than stage 8, where
    /// BackBtnClick would go.
    /// </summary>
    public static void ReadLetterBackClick(object iObject) {
        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1, false, null));
        BackToTop();
    }
    /// <summary>
    /// The argument is the letter's save ID, set by ReadLetter. After the deletion, mMsgNum drops
    /// by one and the save file is refreshed, and then BackToTop rebuilds the mailbox from mMsgNum.
    /// </summary>
    public static void ReadLetterDeleteClick(object iObject) {
        byte aMailID = (byte)iObject;
        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1, false, null));
        GLoadFileMgr.pMailSaveFile.DelData(aMailID.ToString());
        mMsgNum--;
        GLoadFileMgr.pMailSaveFile.ReFreshData();
        BackToTop();
    }
    /// <summary>
    /// Finds the sender by ID among friends, keeping the last match. If none matches, mStrangeData
    /// keeps its earlier value. It then moves to stage 11.
    /// </summary>
    public static void ReadLetterReplyClick(object iObject) {
        int aFromID = (int)iObject;
        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1, false, null));
        for (int i = 0; i < GGameEngine.GameMgr.mHelpFriendData.Length; i++) {
            if ((long)(ulong)FriendListData[i].FriendManID == aFromID) {
                mStrangeData = FriendListData[i];
            }
        }
        GGameEngine.Mono.StartCoroutine(UIMove(11));
    }
    /// <summary>
    /// Closing pet details restores what OpenFriendInfo, OpenFriendInfo2 or OpenSelectPetInfo hid.
    /// In stage 99 that is the friend list and confirm panel; in stage 2 it is the friend list (1,
    /// 4) or the mailbox (2). The UIPanel is refreshed in each case.
    /// </summary>
    public static void InfoBackBtnClick() {
        if (mStage == 99) {
            GNewMainUI.SetConfirmAct(true);
            mFriendHelpObj.SetActive(true);
            mFriendHelpObj.GetComponent<UIPanel>().Refresh();
        }
        if (mStage == 2) {
            switch (mFightIdx) {
            case 1:
            case 4:
                mFriendHelpObj.SetActive(true);
                mFriendHelpObj.GetComponent<UIPanel>().Refresh();
                break;
            case 2:
                mManagementObj.SetActive(true);
                mManagementObj.GetComponent<UIPanel>().Refresh();
                break;
            }
        }
    }
    /// <summary>
    /// Opens details for the pet chosen in the confirm dialog, hiding the list and confirm panel.
    /// Nothing happens while no pet is chosen (ItemID 0).
    /// </summary>
    public static void OpenSelectPetInfo(object iObject) {
        if (mSelectPetData.ItemID == 0) {
            return;
        }
        if (mFriendHelpObj.activeSelf) {
            mFriendHelpObj.SetActive(false);
        }
        GNewMainUI.SetConfirmAct(false);
        GNewMainUI.OpenSelectPetInfo(mSelectPetData, 0);
    }
    /// <summary>
    /// Opens the letter on mailbox row aIdx, mapped to the save file with the same reversal
    /// CreateManagementBtn uses. An unread letter (NewLetter 1) is marked 2, written back under its
    /// ID, and takes one off the shared new-message count. Reply, back and delete handlers are
    /// registered again for this letter, passing its sender ID and save ID. The reader text is
    /// filled in before moving to stage 9.
    /// </summary>
    public static void ReadLetter(object iobject) {
        if (!mIsMoveOver) {
            return;
        }
        GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1, false, null));
        byte aIdx = (byte)iobject;
        int aMailNum = GLoadFileMgr.pMailSaveFile.GetRecordAmount();
        ushort aMailID = GLoadFileMgr.pMailSaveFile.GetRecordByIndex((ushort)(aMailNum - 1 - aIdx)).ID;
        rMailInfo aMailInfo = GLoadFileMgr.pMailSaveFile.GetRecordByIndex((ushort)(aMailNum - 1 - aIdx)).MailMsg;
        if (aMailInfo.NewLetter == 1) {
            aMailInfo.NewLetter = 2;
            mNewLetterObj.SetActive(false);
            mOldLetterObj.SetActive(true);
            rMailSaveType aMailSave = new rMailSaveType();
            aMailSave.ID = aMailID;
            aMailSave.MailMsg = aMailInfo;
            GLoadFileMgr.pMailSaveFile.AddData(aMailSave.ID, aMailSave);
            GNewMainUI.UpdateFriendLetterNewNum(-1);
        }
        mUIActor.OnUIClick("Read/Read/btn_reply", new OnUIButtonEvent(ReadLetterReplyClick), aMailInfo.FromID);
        mUIActor.OnUIClick("Read/But_title/Btn_back", new OnUIButtonEvent(ReadLetterBackClick), null);
        mUIActor.OnUIClick("Read/Read/btn_delete", new OnUIButtonEvent(ReadLetterDeleteClick), (byte)aMailID);
        Extension.FindChild(mReadLetterObj, "Read/word_Letterword").GetComponent<UILabel>().text = (string)aMailInfo.Context;
        Extension.FindChild(mReadLetterObj, "Read/word_Letterword").GetComponent<UILabel>().lineWidth = 570;
        Extension.FindChild(mReadLetterObj, "Read/word_Name").GetComponent<UILabel>().text = GLoadFileMgr.pStringsFile.GetTextByID(251) + " :" + (string)aMailInfo.Name;
        GGameEngine.Mono.StartCoroutine(UIMove(9));
    }
    /// <summary>
    /// Appends one request by copying into an array one longer; 2 entries become 3, with InfoType
    /// last. A null list starts with InfoType alone. mMsgNum is not changed here.
    /// </summary>
    public static void GetAddFriendInfo(rMsgLeaderInfoType InfoType) {
        if (mAskFriendData != null) {
            rMsgLeaderInfoType[] aOldData;
            int aCount = mAskFriendData.Length;
            aOldData = new rMsgLeaderInfoType[aCount];
            for (int i = 0; i < aCount; i++) {
                aOldData[i] = mAskFriendData[i];
            }
            mAskFriendData = new rMsgLeaderInfoType[aCount + 1];
            for (int i = 0; i < aCount; i++) {
                mAskFriendData[i] = aOldData[i];
            }
            mAskFriendData[aCount] = InfoType;
        } else {
            mAskFriendData = new rMsgLeaderInfoType[1];
            mAskFriendData[0] = InfoType;
        }
    }
    /// <summary>
    /// Replaces the request list with the first inum entries of iInfoType. inum must not exceed
    /// that array's length.
    /// </summary>
    public static void GetAddFriendInfo2(rMsgLeaderInfoType[] iInfoType, int inum) {
        mAskFriendData = new rMsgLeaderInfoType[inum];
        for (int i = 0; i < inum; i++) {
            mAskFriendData[i] = iInfoType[i];
        }
    }
    /// <summary>
    /// Adds iNum to the mailbox row count. Nothing is rebuilt.
    /// </summary>
    public static void GetMsgNum(int iNum) {
        mMsgNum += iNum;
    }
    /// <summary>
    /// Shrinks the request list by one, keeping, in order, those among the first iNum entries whose
    /// ManID is nonzero; ManIDs [5, 0, 8] with iNum 3 give [5, 8]. It lowers mMsgNum and sets
    /// mIsReFresh for the next mailbox build, but does not rebuild.
    /// </summary>
    public static void ReListAddFriend(rMsgLeaderInfoType[] iInfoType, int iNum) {
        rMsgLeaderInfoType[] aNewData = new rMsgLeaderInfoType[iNum > 0 ? iNum - 1 : 0];
        int aNewCount = 0;
        for (int i = 0; i < iNum; i++) {
            if (mAskFriendData[i].ManID != 0 && aNewCount < aNewData.Length) {
                aNewData[aNewCount] = mAskFriendData[i];
                aNewCount++;
            }
        }
        if (iNum - 1 >= 0) {
            mAskFriendData = new rMsgLeaderInfoType[iNum - 1];
            for (int i = 0; i < iNum - 1; i++) {
                mAskFriendData[i] = aNewData[i];
            }
        }
        mMsgNum--;
        mIsReFresh = true;
    }
    /// <summary>
    /// Rebuilds FriendListData as a fresh 150-slot array and packs the engine's friends with
    /// FriendManID above 0 at the front. IDs [0, 41, 0, 77] give slots [41, 77, then empty].
    /// </summary>
    public static void UpdataNewFriendList() {
        FriendListData = new rHelpFriendData[150];
        int i = 0;
        int aCount = 0;
        for (; i < GGameEngine.GameMgr.mHelpFriendData.Length; i++) {
            if (GGameEngine.GameMgr.mHelpFriendData[i].FriendManID > 0u) {
                if (aCount >= 150) {
                    UnityEngine.Debug.Log("爆陣列了");
                }
                FriendListData[aCount] = GGameEngine.GameMgr.mHelpFriendData[i];
                aCount++;
            }
        }
    }
    /// <summary>
    /// Rule-button handler. It advances the sort from Property to ATK, HP, REC, AddPoint and back
    /// to Property, sorts, and rebuilds the current list in place (mIsChangeKind): the message list
    /// when mFightIdx is 1, the friend list otherwise. The ATK, HP and REC sorts read the rows
    /// already on screen, so this needs a built list.
    /// </summary>
    public static void ChangeOrderKind(object iObject) {
        switch (mOrderKind) {
        case GFriendUI.OrderKind.Property:
            mOrderKind = GFriendUI.OrderKind.ATK;
            break;
        case GFriendUI.OrderKind.ATK:
            mOrderKind = GFriendUI.OrderKind.HP;
            break;
        case GFriendUI.OrderKind.HP:
            mOrderKind = GFriendUI.OrderKind.REC;
            break;
        case GFriendUI.OrderKind.REC:
            mOrderKind = GFriendUI.OrderKind.AddPoint;
            break;
        case GFriendUI.OrderKind.AddPoint:
            mOrderKind = GFriendUI.OrderKind.Property;
            break;
        }
        SetPetOrderByKind();
        int aFriendNum = 0;
        for (int i = 0; i < FriendListData.Length; i++) {
            if (FriendListData[i].FriendManID > 0u) {
                aFriendNum++;
            }
        }
        mIsChangeKind = true;
        if (mFightIdx == 1) {
            CreateFriendForMessageBtn(aFriendNum);
        } else {
            CreateFriendBtn(aFriendNum);
        }
    }
    /// <summary>
    /// Writes the sort name into the rule label and sorts the first N filled FriendListData slots.
    /// Each pass i scans j from the end down to i and swaps whenever j beats i, so slot i ends with
    /// the best remaining value. Property sorts ascending by the pet file's MainProperty, and the
    /// other kinds sort descending. ATK, HP and REC compare PetAttr values on the row objects and
    /// swap the rows along with the data. Property and AddPoint swap data only, so the rows must be
    /// rebuilt afterwards. GainTime sorts nothing.
    /// </summary>
    public static void SetPetOrderByKind() {
        int aFriendNum = 0;
        for (int i = 0; i < FriendListData.Length; i++) {
            if (FriendListData[i].FriendManID > 0u) {
                aFriendNum++;
            }
        }
        string aTitle = GLoadFileMgr.pStringsFile.GetTextByID(195);
        byte aKindIdx = (byte)(int)mOrderKind;
        mRuleLabel.text = aTitle + ":" + GLoadFileMgr.pStringsFile.GetTextByID(mOrderKindName[(int)aKindIdx]);
        switch (mOrderKind) {
        case GFriendUI.OrderKind.Property:
            for (int i = 0; i < aFriendNum; i++) {
                for (int j = aFriendNum - 1; j >= i; j--) {
                    if (GLoadFileMgr.pPetFile.GetRecordByID((int)FriendListData[i].Data.ItemID).MainProperty > GLoadFileMgr.pPetFile.GetRecordByID((int)FriendListData[j].Data.ItemID).MainProperty) {
                        rHelpFriendData aTemp = FriendListData[i];
                        FriendListData[i] = FriendListData[j];
                        FriendListData[j] = aTemp;
                    }
                }
            }
            break;
        case GFriendUI.OrderKind.ATK:
            for (int i = 0; i < aFriendNum; i++) {
                for (int j = aFriendNum - 1; j >= i; j--) {
                    if (Extension.FindChild(mFriendBtnObj[i], "PetBtn").GetComponent<PetAttr>().GetAtk() < Extension.FindChild(mFriendBtnObj[j], "PetBtn").GetComponent<PetAttr>().GetAtk()) {
                        rHelpFriendData aTemp = FriendListData[i];
                        FriendListData[i] = FriendListData[j];
                        FriendListData[j] = aTemp;
                        mSortObj = mFriendBtnObj[i];
                        mFriendBtnObj[i] = mFriendBtnObj[j];
                        mFriendBtnObj[j] = mSortObj;
                    }
                }
            }
            break;
        case GFriendUI.OrderKind.HP:
            for (int i = 0; i < aFriendNum; i++) {
                for (int j = aFriendNum - 1; j >= i; j--) {
                    if (Extension.FindChild(mFriendBtnObj[i], "PetBtn").GetComponent<PetAttr>().GetHP() < Extension.FindChild(mFriendBtnObj[j], "PetBtn").GetComponent<PetAttr>().GetHP()) {
                        rHelpFriendData aTemp = FriendListData[i];
                        FriendListData[i] = FriendListData[j];
                        FriendListData[j] = aTemp;
                        mSortObj = mFriendBtnObj[i];
                        mFriendBtnObj[i] = mFriendBtnObj[j];
                        mFriendBtnObj[j] = mSortObj;
                    }
                }
            }
            break;
        // AddPoint ranks by the sum of the HP, ATK and REV plus values; sums of 3, 7, 5 end as 7,
        // 5, 3.
        case GFriendUI.OrderKind.AddPoint:
            for (int i = 0; i < aFriendNum; i++) {
                for (int j = aFriendNum - 1; j >= i; j--) {
                    if (FriendListData[i].Data.HP_PlusValue + FriendListData[i].Data.ATK_PlusValue + FriendListData[i].Data.REV_PlusValue < FriendListData[j].Data.HP_PlusValue + FriendListData[j].Data.ATK_PlusValue + FriendListData[j].Data.REV_PlusValue) {
                        rHelpFriendData aTemp = FriendListData[i];
                        FriendListData[i] = FriendListData[j];
                        FriendListData[j] = aTemp;
                    }
                }
            }
            break;
        case GFriendUI.OrderKind.REC:
            for (int i = 0; i < aFriendNum; i++) {
                for (int j = aFriendNum - 1; j >= i; j--) {
                    if (Extension.FindChild(mFriendBtnObj[i], "PetBtn").GetComponent<PetAttr>().GetRcv() < Extension.FindChild(mFriendBtnObj[j], "PetBtn").GetComponent<PetAttr>().GetRcv()) {
                        rHelpFriendData aTemp = FriendListData[i];
                        FriendListData[i] = FriendListData[j];
                        FriendListData[j] = aTemp;
                        mSortObj = mFriendBtnObj[i];
                        mFriendBtnObj[i] = mFriendBtnObj[j];
                        mFriendBtnObj[j] = mSortObj;
                    }
                }
            }
            break;
        }
    }
    /// <summary>
    /// Per-frame scroll upkeep for the friend list (1, 4) or the mailbox (2) while in stage 2 or
    /// above. It is skipped before Init finishes, during a move, or when the panel is missing or
    /// hidden. It snaps the panel back inside [0, (rows - PageCount) * 125], moves the scrollbar
    /// thumb, and switches rows off and on as they leave and enter the window.
    /// </summary>
    public static void Update() {
        if (!mIsInitOver || !mIsMoveOver) {
            return;
        }
        int aBtnNum = 0;
        if (mStage >= 2) {
            switch (mFightIdx) {
            case 1:
            case 4:
                if (mHelpClipPanel == null) {
                    return;
                }
                if (!mHelpClipPanel.gameObject.activeSelf) {
                    return;
                }
                aBtnNum = mFriendBtnNum;
                // If dragged above the top, the panel is reset to y = 0 with the standard window.
                if (mHelpClipPanel.transform.localPosition.y < 0f) {
                    mHelpClipPanel.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 53f);
                    mHelpClipPanel.clipRange = new UnityEngine.Vector4(0f, -76f, 640f, System.Math.Abs(-500f) + 4f);
                }
                // Past the bottom, allowing 4 units of slack, the panel is clamped and the clip
                // window is moved down by the same amount so the view matches. With 7 rows, the
                // limit is 375 and the clip centre becomes -76 - 375 = -451.
                if (mHelpClipPanel.transform.localPosition.y > 4f + (aBtnNum - PageCount) * 125f) {
                    mHelpClipPanel.transform.localPosition = new UnityEngine.Vector3(0f, (aBtnNum - PageCount) * 125f, 53f);
                    mHelpClipPanel.clipRange = new UnityEngine.Vector4(0f, -76f - (aBtnNum - PageCount) * 125f, 640f, System.Math.Abs(-500f) + 4f);
                }
                // The thumb follows the scroll, moving down mScaleY for each 125 scrolled. With 7
                // rows, mScaleY is about 77.1, so at 375 the thumb sits about 231 below its top
                // position.
                if (mHelpScrollPic != null) {
                    mHelpScrollPic.transform.localPosition = new UnityEngine.Vector3(310f, mScrollPosY - mHelpClipPanel.transform.localPosition.y / 125f * mScaleY, 0f);
                }
                // Row i is switched off once the panel has scrolled 137 past the row's bottom,
                // that is when y - 137 >= (i + 1) * 125 (row 0 at y >= 262). It is also switched
                // off when y plus the 504 window height is no more than |row y| - 46. At y = 0,
                // row 3 (at -425) stays on and row 4 (at -550) goes off, since 504 <= 504. A row
                // coming back is snapped to its home slot by a zero-length tween before it is
                // shown.
                for (int i = 0; i < mFriendBtnNum; i++) {
                    if (mHelpClipPanel.transform.localPosition.y - 137f >= (i + 1) * 125f || mHelpClipPanel.transform.localPosition.y + mHelpClipPanel.clipRange.w <= -46f + System.Math.Abs(mFriendBtnObj[i].transform.localPosition.y)) {
                        if (mFriendBtnObj[i].activeSelf) {
                            mFriendBtnObj[i].SetActive(false);
                            continue;
                        }
                    }
                    if (mHelpClipPanel.transform.localPosition.y - 137f < (i + 1) * 125f) {
                        if (mHelpClipPanel.transform.localPosition.y + mHelpClipPanel.clipRange.w > -46f + System.Math.Abs(mFriendBtnObj[i].transform.localPosition.y) && !mFriendBtnObj[i].activeSelf) {
                            TweenPosition.Begin(mFriendBtnObj[i], 0f, new UnityEngine.Vector3(-15f, -50f + i * mFriendSpacingY, 0f));
                            mFriendBtnObj[i].SetActive(true);
                        }
                    }
                }
                break;
            case 2:
                if (mManagementClipPanel == null) {
                    return;
                }
                if (!mManagementClipPanel.gameObject.activeSelf) {
                    return;
                }
                aBtnNum = mManagementNum;
                if (mManagementClipPanel.transform.localPosition.y < 0f) {
                    mManagementClipPanel.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 53f);
                    mManagementClipPanel.clipRange = new UnityEngine.Vector4(0f, -76f, 640f, System.Math.Abs(-500f) + 4f);
                }
                if (mManagementClipPanel.transform.localPosition.y > 4f + (aBtnNum - PageCount) * 125f) {
                    mManagementClipPanel.transform.localPosition = new UnityEngine.Vector3(0f, (aBtnNum - PageCount) * 125f, 53f);
                    mManagementClipPanel.clipRange = new UnityEngine.Vector4(0f, -76f - (aBtnNum - PageCount) * 125f, 640f, System.Math.Abs(-500f) + 4f);
                }
                if (mMsgScrollPic != null) {
                    mMsgScrollPic.transform.localPosition = new UnityEngine.Vector3(310f, mScrollPosY - mManagementClipPanel.transform.localPosition.y / 125f * mScaleY, 0f);
                }
                // Same clamping, thumb and culling as the friend list, using the mailbox rows at x
                // = 0.
                for (int i = 0; i < aBtnNum; i++) {
                    if (mManagementClipPanel.transform.localPosition.y - 137f >= (i + 1) * 125f || mManagementClipPanel.transform.localPosition.y + mManagementClipPanel.clipRange.w <= -46f + System.Math.Abs(mManagementBtnObj[i].transform.localPosition.y)) {
                        if (mManagementBtnObj[i].activeSelf) {
                            mManagementBtnObj[i].SetActive(false);
                            continue;
                        }
                    }
                    if (mManagementClipPanel.transform.localPosition.y - 137f < (i + 1) * 125f) {
                        if (mManagementClipPanel.transform.localPosition.y + mManagementClipPanel.clipRange.w > -46f + System.Math.Abs(mManagementBtnObj[i].transform.localPosition.y) && !mManagementBtnObj[i].activeSelf) {
                            TweenPosition.Begin(mManagementBtnObj[i], 0f, new UnityEngine.Vector3(0f, -50f + i * mFriendSpacingY, 0f));
                            mManagementBtnObj[i].SetActive(true);
                        }
                    }
                }
                break;
            }
        }
    }
    /// <summary>
    /// Destroys the menu's objects and resets counters, flags and the sort kind, so Init can build
    /// everything again. The static data FriendListData, mAskFriendData, mMsgNum, mNewFriendNum and
    /// mStrangeData are kept. mUIActor, mFriendClipPanel, mHelpClipPanel and mRuleLabel are
    /// dereferenced here, so Free expects Init to have run.
    /// </summary>
    public static void Free() {
        mFightIdx = 0;
        mStage = 0;
        mFightBtnNum = 0;
        mIsMoveOver = true;
        mIsInitOver = false;
        mFriendBtnNum = 0;
        mSelectFriendIdx = 0;
        mScrollPosY = 0f;
        mScaleY = 0f;
        PageCount = 0;
        mStrangeidx = 1;
        UnityEngine.Object.Destroy(mMainPanelObj);
        mMainPanelObj = null;
        UnityEngine.Object.Destroy(mUI);
        mUI = null;
        UnityEngine.Object.Destroy(mFriendDragPanel);
        mFriendDragPanel = null;
        UnityEngine.Object.Destroy(mFriendClipPanel.gameObject);
        mFriendClipPanel = null;
        UnityEngine.Object.Destroy(mTitleObj);
        mTitleObj = null;
        if (mFightBtnObj != null) {
            for (int i = 0; i < mFightBtnObj.Length; i++) {
                UnityEngine.Object.Destroy(mFightBtnObj[i]);
                mFightBtnObj[i] = null;
            }
            mFightBtnObj = null;
        }
        UnityEngine.Object.Destroy(mUIActor.m_GameObject);
        mUIActor = null;
        if (mNewNumLabel != null) {
            for (int i = 0; i < mNewNumLabel.Length; i++) {
                UnityEngine.Object.Destroy(mNewNumLabel[i].gameObject);
                mNewNumLabel[i] = null;
            }
            mNewNumLabel = null;
        }
        if (mNewNumSprite != null) {
            for (int i = 0; i < mNewNumSprite.Length; i++) {
                UnityEngine.Object.Destroy(mNewNumSprite[i].gameObject);
                mNewNumSprite[i] = null;
            }
            mNewNumSprite = null;
        }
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
        UnityEngine.Object.Destroy(mRuleLabel.gameObject);
        mRuleLabel = null;
        UnityEngine.Object.Destroy(mFriendRuleObj);
        mFriendRuleObj = null;
        UnityEngine.Object.Destroy(mHelpScrollPic);
        mHelpScrollPic = null;
        UnityEngine.Object.Destroy(mHelpScrollBg);
        mHelpScrollBg = null;
        UnityEngine.Object.Destroy(mScrollPic);
        mScrollPic = null;
        UnityEngine.Object.Destroy(mScrollBg);
        mScrollBg = null;
        UnityEngine.Object.Destroy(mMsgScrollPic);
        mMsgScrollPic = null;
        UnityEngine.Object.Destroy(mMsgScrollBg);
        mMsgScrollBg = null;
        if (mFriendIconObj != null) {
            for (int i = 0; i < mFriendIconObj.Length; i++) {
                UnityEngine.Object.Destroy(mFriendIconObj[i].m_GameObject);
                mFriendIconObj[i] = null;
            }
            mFriendIconObj = null;
        }
        if (mFriendBtnObj != null) {
            for (int i = 0; i < mFriendBtnObj.Length; i++) {
                UnityEngine.Object.Destroy(mFriendBtnObj[i]);
                mFriendBtnObj[i] = null;
            }
            mFriendBtnObj = null;
        }
        UnityEngine.Object.Destroy(mFriendSerachObj);
        mFriendSerachObj = null;
        UnityEngine.Object.Destroy(mFriendSerachTitleObj);
        mFriendSerachTitleObj = null;
        UnityEngine.Object.Destroy(mSerachBtnObj);
        mSerachBtnObj = null;
        UnityEngine.Object.Destroy(mSearchMoveObj);
        mSearchMoveObj = null;
        UnityEngine.Object.Destroy(mFriendSerachDragPanel);
        mFriendSerachDragPanel = null;
        UnityEngine.Object.Destroy(mSerachClipPanel);
        mSerachClipPanel = null;
        UnityEngine.Object.Destroy(mKeyInIDObj);
        mKeyInIDObj = null;
        UnityEngine.Object.Destroy(mKeyInIDInput);
        mKeyInIDInput = null;
        UnityEngine.Object.Destroy(mPlayerIDObj);
        mPlayerIDObj = null;
        UnityEngine.Object.Destroy(mYesBtnObj);
        mYesBtnObj = null;
        UnityEngine.Object.Destroy(mNoBtnObj);
        mNoBtnObj = null;
        UnityEngine.Object.Destroy(mFriendInfoObj);
        mFriendInfoObj = null;
        UnityEngine.Object.Destroy(mManagementObj);
        mManagementObj = null;
        UnityEngine.Object.Destroy(mNewLetterObj);
        mNewLetterObj = null;
        UnityEngine.Object.Destroy(mOldLetterObj);
        mOldLetterObj = null;
        UnityEngine.Object.Destroy(mManagementTitleObj);
        mManagementTitleObj = null;
        if (mManagementBtnObj != null) {
            for (int i = 0; i < mManagementBtnObj.Length; i++) {
                UnityEngine.Object.Destroy(mManagementBtnObj[i]);
                mManagementBtnObj[i] = null;
            }
            mManagementBtnObj = null;
        }
        mManagementNum = 0;
        UnityEngine.Object.Destroy(mManagementClipPanel);
        mManagementClipPanel = null;
        UnityEngine.Object.Destroy(mManagementDragPanel);
        mManagementDragPanel = null;
        UnityEngine.Object.Destroy(mSendReadLetterObj);
        mSendReadLetterObj = null;
        UnityEngine.Object.Destroy(mSendLetterObj);
        mSendLetterObj = null;
        UnityEngine.Object.Destroy(mSendBtnObj);
        mSendBtnObj = null;
        UnityEngine.Object.Destroy(mBackBtnObj);
        mBackBtnObj = null;
        UnityEngine.Object.Destroy(mLetterIDInput);
        mLetterIDInput = null;
        UnityEngine.Object.Destroy(mLetterDragPanel);
        mLetterDragPanel = null;
        UnityEngine.Object.Destroy(mLetterClipPanel);
        mLetterClipPanel = null;
        UnityEngine.Object.Destroy(mReadClipPanel);
        mReadClipPanel = null;
        UnityEngine.Object.Destroy(mReadDragPanel);
        mReadDragPanel = null;
        UnityEngine.Object.Destroy(mReadLetterObj);
        mReadLetterObj = null;
        UnityEngine.Object.Destroy(mReadMoveIbj);
        mReadMoveIbj = null;
        UnityEngine.Object.Destroy(mReplyLetterBtnObj);
        mReplyLetterBtnObj = null;
        UnityEngine.Object.Destroy(mBackLetterBtnObj);
        mBackLetterBtnObj = null;
        UnityEngine.Object.Destroy(mDeleteLetterBtnObj);
        mDeleteLetterBtnObj = null;
        UnityEngine.Object.Destroy(mSortObj);
        mSortObj = null;
        UnityEngine.Object.Destroy(mWord_prize);
        mWord_prize = null;
        mOrderKind = GFriendUI.OrderKind.Property;
    }
    /// <summary>
    /// Sort kinds for the friend list; each value indexes mOrderKindName. ChangeOrderKind cycles
    /// through the first five, and SetPetOrderByKind has no case for GainTime.
    /// </summary>
    public enum OrderKind : int {
        Property = 0,
        ATK = 1,
        HP = 2,
        REC = 3,
        AddPoint = 4,
        GainTime = 5,
    }
}
