/*
 * Holds the shared static state for a hero and pet management UI. This part of the partial class
 * holds layout constants, cached scene objects, labels, icon arrays and pet index buffers for team
 * editing, pet selection, pet mixing, mix-up, selling, quality upgrade and sort-order windows. Its
 * one method turns off multi-touch and then hands control to the Init coroutine, passing along the
 * actor it receives. Because every field is static, values survive between openings of the menu
 * for as long as the class stays loaded. Any reset has to be done explicitly.
 */
using rso;
using P31RestKit;
using WelbeTec.Json;
using UnityEngine;
using UnityEngine.Assertions;

public static partial class GHeroUI
{
    /// <summary>
    /// A byte keeps this index in the range 0 to 255, and it starts at the first entry.
    /// </summary>
    private static byte mFightIdx = 0; //AllFightUnit.PetTeam的Index
    //部份參數
    private const float mSpacingPosX = 120f, mSpacingPosY = 115f, mIconDefaultPosX = 155f;
    /// <summary>
    /// mIconPanelCenterY (-39.5) is also the starting value for both mIconCenterY and mIconCenterY2
    /// further down, so changing it moves all three.
    /// </summary>
    private const float mIconPanelSizeW = 494f, mIconPanelSizeH = 650f, mIconPanelCenterY = -39.5f;
    /// <summary>
    /// These are static readonly rather than const. With these values, 60 icons split into exactly
    /// 3 groups of 20.
    /// </summary>
    public static readonly int mMaxIconNum = 60;//預設60張ICON圖
    public static readonly int mPageOfIconNum = 20;
    /// <summary>
    /// This holds the same number as mPageOfIconNum but as a byte const, so the two must be edited
    /// together if they are meant to match.
    /// </summary>
    private const byte mPageBagNum = 20;
    private const float mIconPanelDefault_X = 460f;
    /// <summary>
    /// Starts at 0, the first of the two states described beside it.
    /// </summary>
    private static byte mStage = 0;//Stage=0原本Debug呈現，Stage=1原本的PetBtn
    private static int mFightBtnNum = 0;
    /// <summary>
    /// Array fields declared without an initializer, like this one, are null until something
    /// assigns them. Indexing them before that throws NullReferenceException.
    /// </summary>
    private static GameObject[] mFightBtnObj;
    //整備部分
    //PetTeam的Icon和Panel及Index編號
    private static GameObject[] mEditTeamPanelObj;
    private static UIPanel[] mEditTeamPanel;//id is AllFightUnit.PetTeam的PanelID
    private static TActor[] mEditTeamIcon;
    private static PetAttr[] mEditTeamPetAttr;
    private static UILabel[] mEditPetValueLabel;//全部
    private static UILabel[] mEditTotalValueLabel;//隊伍總和
    private static UILabel[] mEditLSkillName;
    private static UILabel[] mEditLSkillExplain;
    private static ushort[] mTempTeamIdxData;//開個暫存的，存寵物的Idx
    /// <summary>
    /// This is a ushort array, so each entry holds 0 to 65535; arithmetic past that wraps silently
    /// unless done in a checked context.
    /// </summary>
    private static ushort[] mTeamNowUseCost;
    //整備部分選擇寵物用的Icon和Panel，Idx編號(Table idx 0給寵物Idx值)
    private static GameObject[] mPetSelectIconObj;
    private static TActor[] mPetSelectIcon;
    private static PetAttr[] mPetSelectAttr;
    private static rItemType mSelectPetData;
    //主寵物Icon夾，他idx其實是0；
    private static rItemType mMainMixPetData;
    //欲丟進NowPanel的friend data
    private static ushort[] mPetIdxdata;//玩家現有寵物 Idx(寵物流水號numIdx) 
    private static ushort[] mTempSlelectIdxData;//開個暫存的，存寵物的Idx(寵物流水號numIdx) 的備此
    //分頁Icon資料
    private static GameObject[] mPagePetIconPanel;
    private static float mNowPanelPos;//捲軸滾動後，計算NowPanel加減量後之Pos
    private static int mNowPanelIdx;//target後，NowPanel用來計算的index(需存)
    private static ushort mNowPage;//玩家的所在頁數
    private static ushort mOldPage;//紀錄上一個球動作時的Page
    //MixUI的小Icon資料，需做交換動作
    private static GameObject mPetMixObj = null;
    private static GameObject mPetMixTitleObj = null;
    private static GameObject mPetMixTitleBtnObj = null;
    private static GameObject mMixStuffPanelObj = null;
    private static BoxCollider mPetMixObjBox = null;
    private static BoxCollider mPetMixBtnBox = null;
    private static BoxCollider mPetMoneyMixBtnBox = null;
    private static UIButton mPetMixBtn = null;
    private static UILabel mPetMixBtnLabel = null;
    private static UIButton mPetMoneyMixBtn = null;
    private static UILabel mPetMoneyMixBtnLabel = null;
    private static UIPanel mPetMixMainPanelObj = null;
    private static TActor mMainMixPetIcon = null;
    private static PetAttr mMainMixPetAttr = null;
    /// <summary>
    /// Initialized to 1, the first listed stage, not 0. Code that treats 0 as the start would not
    /// match this field's default.
    /// </summary>
    private static byte mMixPetStage = 1;//=1主動這，=2被動寵物選項，=3被動寵要進階寵物丟入等，=4結果
    /// <summary>
    /// Defaults to 1, the value the comment beside it gives for the 20-icon case.
    /// </summary>
    private static byte mMixPetIdx = 1;//0=0~5Icon有動, 1=20Icon無動
    private static GameObject mMixPetChoicesBtn = null;
    private static GameObject mMixPetStartBtn = null;
    private static GameObject mMixPetPassBtn = null;
    private static GameObject mMoneyMixPetBtn = null;
    private static byte mNowSelectMixNum = 0;
    private static UILabel mMainMixPetInfoLabel = null;
    private static UILabel mMainMixPetEXPLabel = null;
    private static UILabel mMainMixPetMoneyLabel = null;
    private static UILabel mMixPetGetEXPLabel = null;
    private static UISlider mMixExpSlider = null;
    private static UISlider mMixOracleExpSlider = null;
    /// <summary>
    /// A float accumulator that starts at 0.
    /// </summary>
    private static float mGetExpT = 0f;
    private static bool mIsShowMixEffect = false;
    private static TActor[] mOtherMixPetIcon;
    private static PetAttr[] mOtherMixPetAttr;
    private static ushort[] mMixPetIdxData;
    private static ushort[] mTempMixPetIdxData;
    /// <summary>
    /// A ushort index that defaults to 0.
    /// </summary>
    private static ushort mPetMixOKIdx = 0;
    private static TweenAlpha mMixExpTweenAlpha;
    private static GameObject mSuccessEffect = null;
    private static GameObject mMainPetEffect = null;
    private static GameObject mStuffPetEffect = null;
    //MixUP做等級和進技能
    private static UILabel mPetMixActLabel = null;
    private static UISprite[] mLvUPTextPic;
    private static UISprite[] mSkillLvUPTextPic;

    private static rItemType[] mTempStuffItemData;

    private static GameObject[] mLvUPArtWordObj;
    private static GameObject[] mSkillUPArtWordObj;

    private static TActor[] mMixUPStuffIcon;
    private static PetAttr[] mMixUPStuffAttr;
    private static UILabel[] mMixUPStuffNumLabel;
    private static GameObject mMixSkillPicObj = null;
    private static GameObject mMixLSkillPicObj = null;
    private static GameObject mMixBothSkillPicObj = null;
    /// <summary>
    /// Defaults to false, as does mIsShowMixEffect above.
    /// </summary>
    private static bool mIsPassMixEffect = false;

    //MIX_UP和MixPet共用
    private static GameObject mMixUPObj = null;
    private static GameObject mMixUPTitleObj = null;
    private static BoxCollider mMixUPBtnBox = null;
    private static UIButton mMixUPBtn = null;
    private static UILabel mMixUPBtnLabel = null;
    private static UIPanel mMixUPMainPanel = null;
    private static TActor mMixUPPetIcon = null;
    private static PetAttr mMixUPPetAttr = null;
    private static UILabel mMixUPPetInfoLabel = null;
    private static UILabel mMixUPPetInfoNameLabel = null;
    private static UILabel mMixUPNeedMoneyLabel = null;
    private static TActor mMixUPResultIcon = null;
    private static PetAttr mMixUPResultPetAttr = null;
    private static UILabel mMixUPResultInfoLabel = null;
    private static UILabel mMixUPResultInfoNameLabel = null;
    private static GameObject mOpenEggEffect = null;
    private static GameObject mPetLvTypeEffect = null;
    private static GameObject mStuffDownEffect = null;
    private static GameObject mMidSwirlEffect = null;
    private static GameObject mStuffMixEffect = null;
    private static GameObject mMixUPSkillPicObj = null;
    private static GameObject mMixUPLSkillPicObj = null;
    private static GameObject mMixUPBothSkillPicObj = null;
    private static GameObject mMixUPRstSkillPicObj = null;
    private static GameObject mMixUPRstLSkillPicObj = null;
    private static GameObject mMixUPRstBothSkillPicObj = null;


    //服役寵物
    private static ushort[] mSellPetIdx;
    private static ushort[] mTempSellPetIdx;
    //額外寵物資料放置資料庫需要圖檔和Sprite
    private static GameObject mPetNumObj = null;
    private static GameObject mPetSellObj = null;
    private static GameObject mBackDragPanelObj = null;
    private static BoxCollider mBackDragPanelBox = null;
    private static UILabel mOrderRuleLabel = null;
    private static UILabel mPetSellLabel1 = null;
    private static UILabel mPetSellLabel2 = null;
    private static UILabel mPetNumLabel1 = null;
    private static byte mNowSelectSellNum = 0;
    /// <summary>
    /// This is a signed int, so a running total above int.MaxValue would wrap to a negative value
    /// in unchecked code.
    /// </summary>
    private static int mSellTotalMoney = 0;

    //質變資料
    private static GameObject mQualityUpObj = null;
    private static GameObject mQualityBtnObj = null;
    private static GameObject[] mQualityStarObj;
    private static GameObject mQualityIconObj = null;
    private static PetAttr mQualityIconAttrObj = null;
    private static UILabel mUp1Atk_Label = null;
    private static UILabel mUp1Hp_Label = null;
    private static UILabel mUp1REV_Label = null;
    private static UILabel mUp2Atk_Label = null;
    private static UILabel mUp2Hp_Label = null;
    private static UILabel mUp2REV_Label = null;
    private static UILabel mQualityName_Label = null;
    private static UILabel mQualityNo_Label = null;
    private static UILabel mQualityPetType_Label = null;
    private static UILabel mQualityCoinLabel = null;
    /// <summary>
    /// A byte count, limited to 0 to 255.
    /// </summary>
    private static byte mQualityItemNum = 0;
    private static UISprite[] mHPArrow;
    private static UISprite[] mAtkArrow;
    private static UISprite[] mRevrrow;

    //質變數值特效
    private static UISlider mHpSprite = null;
    private static UISlider mAtkSprite = null;
    private static UISlider mRevSprite = null;

    //排列設定視窗
    private static bool mIsMoveOver = true;
    private static bool mIsInitOver = false;
    private static bool mIsSendData = false;
    /// <summary>
    /// Public, unlike most fields here, so code outside this class can read and change it directly.
    /// </summary>
    public static bool mIsPvPTeam = false;
    /// <summary>
    /// A public array with no initializer, so it stays null until assigned; readers must handle
    /// null.
    /// </summary>
    public static ushort[] PVP_Team;
    private static GameObject mPetOrderObj = null;
    /// <summary>
    /// The default sort kind is OrderKind.Property.
    /// </summary>
    private static OrderKind mOrderKind = OrderKind.Property;

    //之前和現在的寵物狀態，0=一般，1=建立寵物視窗(為了編輯隊伍人體快取，很快，併寵時發現快取筆數是0，會Create，User用說completed)
    private static byte mBeforeStage = 0;
    /// <summary>
    /// Starts false.
    /// </summary>
    private static bool mIsPetBtnOK = false;

    //UI物件和拖曳等Script物件
    private static GameObject mMainPanelObj = null;
    private static GameObject mUI = null;
    private static UIPanel mHeroClipPanel = null;
    private static UIDraggablePanel mHeroDragPanel = null;
    private static UIDraggablePanel mPetDragPanel = null;
    private static UIPanel mPetIconPanel = null;
    private static GameObject mPetScrollPic = null;
    private static GameObject mPetScrollBg = null;

    //HeroMainUI下戰鬥按鈕
    private static byte mNowTeamNo = 1;
    /// <summary>
    /// A readonly 5, fixed after the type initializes; mPageCount just below also starts at 5 but
    /// stays writable.
    /// </summary>
    private static readonly byte mBaseTeamNum = 5;
    /// <summary>
    /// This is a different field from the int PageCount declared later; the two names differ only
    /// by prefix and case.
    /// </summary>
    private static byte mPageCount = 5;//基本上最少要有5頁的版
    
    //UI文字物件
    private static GameObject mTitleObj = null;
    
    //寵物大頭照兜起來的CLASS
    private static TActor mUIActor = null;

    //UI的一些圖位置、狀態、大小比例縮放
    private static float mPetScrollPosY = 0f;
    private static float mPetScaleY = 0f;

    //玩家寵物Bag的數量和圖示Manage數值
    private static ushort mHavePetDataNum = 0;
    /// <summary>
    /// This count and its neighbours are ushort, so each ranges from 0 to 65535.
    /// </summary>
    private static ushort mNowBagNum = 0;
    private static ushort mPetSelectNum = 0;
    private static ushort mNowCreateReservedNum = 0;
    private static ushort mShowPetIconNum = 0;//舊版本，就不用了
    /// <summary>
    /// A separate int, unrelated by declaration to mPageCount above.
    /// </summary>
    private static int PageCount = 0;

    //另外推出來的Icon的容量計算
    private static float mIconPanelPosY = 0f, mIconPanelPosY2 = 0f;
    /// <summary>
    /// The initializers copy the const mIconPanelCenterY, so both values start at -39.5.
    /// </summary>
    private static float mIconCenterY = mIconPanelCenterY, mIconCenterY2 = mIconPanelCenterY;

    //按Cancel時復原
    private static bool mIsShowCancel = false;

    //new寵物數目顯示用
    private static GameObject mNewPetNumSprite = null;
    private static UILabel mNewPetNumLabel = null;

    //編輯隊伍視窗
    private static GameObject mEditTeamObj = null;
    private static GameObject mEditTeamTitleObj = null;
    private static GameObject mEditTeamResetObj = null;
    private static GameObject mEditTeamBtnObj_L = null;
    private static GameObject mEditTeamBtnObj_R = null;
    private static byte mTeamNum = 0;
    private static byte mChangePetIdx = 0;
    private static ushort mTempSelectIdx = 0;
    private static byte mNowValueKind = 0;

    //PetSelect視窗
    private static GameObject mPetSelectObj = null;//舊有的
    private static GameObject mPetSelectTitleObj = null;
    private static GameObject mOrderBtnObj = null;
    private static UILabel mPetSelectTitleLabel = null;
    private static UIPanel mPetMainPanel = null;
    /// <summary>
    /// Both indices start at 0 and are declared together in one statement.
    /// </summary>
    private static int mStartIdx = 0, mBuckleIdx = 0;

    //UI物件路徑名稱
    private static string[][] mObjName = new string[][]
    {
        new string[] { "HeroMainPanel/But_title", "HeroMainPanel/ClipPanel/FightBtn" },
        new string[] { string.Empty, string.Empty, "TEAM", "PetSelect", "PetMIX", "HeroMainPanel", "MIX_UP", "PetOrderUI" },
        new string[] { "hero_tip/word_herotip_Cost", "hero_tip/word_herotip_Cost_nb", "hero_tip/word_herotip_HP_nb", "hero_tip/word_herotip_Back01a_nb", "hero_tip/word_herotip_Back02a_nb", "hero_tip/word_herotip_Back03a_nb", "hero_tip/word_herotip_Back04a_nb", "hero_tip/word_herotip_Back05a_nb", "hero_tip/word_herotip_Back06a_nb", "hero_tip/word_tipword", "hero_tip/word_herotip_2A", "hero_tip/word_herotip_2B", "Team/word_leader", "Team/word_player" }
    };
    //Sprite名稱
    private static string[][] mSpriteName = new string[][]
    {
        new string[] { "Fight_artword_05A", "Fight_artword_05B", "Fight_artword_05C", "Fight_artword_05x" },
        new string[] { "Fight_artword__04A", "Fight_artword__04B", "Fight_artword__04C", "Fight_artword__04D", "Fight_artword__04E", "Fight_artword__04x" }
    };
    /// <summary>
    /// Six entries, read by position; an index outside 0 to 5 throws IndexOutOfRangeException.
    /// </summary>
    private static int[] mOrderKindName = new int[] { 161, 108, 102, 109, 196, 197 };
    /// <summary>
    /// Vector3 is a value type, so code that reads this field gets a copy and cannot change the
    /// stored position through it.
    /// </summary>
    private static Vector3 mPagePicPos = new Vector3(-9f, -300f, 0f);
    /// <summary>
    /// A float width of 28.
    /// </summary>
    private static float mPagePic_W = 28f;

    /////////////////////////////
    /// <summary>
    /// 開啟UI窗景，Stage=0顯示此視窗，Stage=1呈現原本的PetBtn(可打完才發出)
    /// </summary>
    /// <param name="iUIActor"></param>
    public static void Finish_OpenMenu(TActor iUIActor)
    {
        // Unity applies this setting to the whole application, not just this menu, so only one
        // touch is handled until some code turns it back on.
        Input.multiTouchEnabled = false;//避免有些USER量妳，有些兩隻手點來點去
        // StartCoroutine returns at the coroutine's first yield, so this method can return before
        // Init finishes. Callers must not assume the UI is built on return. The coroutine runs on
        // the MonoBehaviour held by GGameEngine.Mono and stops if that object is destroyed or
        // deactivated.
        GGameEngine.Mono.StartCoroutine(Init(iUIActor));//等有這圖檔才執行
    }
};
