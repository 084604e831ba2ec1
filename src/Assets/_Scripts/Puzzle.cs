/*
 * Keeps one Puzzle component reachable through the static Self, together with the board, counters,
 * scene objects and lookup tables the rest of the class works on. Creating the component, whether
 * through Init after its one-second wait or otherwise, runs Awake. Awake claims Self, names the
 * object, disables multi-touch, resets mState and mPvPState to none and starts InitPuzzle. Free is
 * the matching teardown coroutine: it clears saved fight data, records a story picture on success,
 * opens the clear message box and NewMainUI, and waits for the menu to finish initializing and for
 * ClearOK to set mbClearOK. It then destroys the scene objects, deletes the puzzle atlas, nulls
 * Self and asks Unity to unload unused assets, with mbGameFail steering it between the failure and
 * success paths.
 */
#define PUZZLE_UPDATE
#define WIN_EFFECT_UPDATE
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

public partial class Puzzle : MonoBehaviour
{
    /// <summary>
    /// Public, so Unity serializes it and a value set in the inspector replaces these three
    /// defaults when the component is loaded.
    /// </summary>
    public int[] mAntiBufferAy = new int[3] { 1, 5, 7 };
    /// <summary>
    /// Setting the flag also shows or hides the buffer-time label so the label matches the flag;
    /// the null check skips that when the label is unassigned or has already been destroyed by
    /// Free, since Unity's == treats destroyed objects as null.
    /// </summary>
    public bool mbUnlimitMove
    {
        get { return _mbUnlimitMove; }
        set
        {
            _mbUnlimitMove = value;
            if (mBufferTimeObj != null)
                mBufferTimeObj.SetActive(value);
        }
    }

    private eState _mState;
    /// <summary>
    /// Plain pass-through to _mState with no side effects; Awake resets it to eState.none before
    /// InitPuzzle starts.
    /// </summary>
    public eState mState
    {
        get { return _mState; }
        set { _mState = value; }
    }
    private ePvPState _mPvPState;
    public ePvPState mPvPState
    {
        get { return _mPvPState; }
        set { _mPvPState = value; }
    }

    /// <summary>
    /// Singleton handle, assigned in Awake and in Init and set back to null at the very end of
    /// Free; Free reaches most scene objects through it.
    /// </summary>
    public static Puzzle Self;
    public ePuzzleSpeed mPuzzleSpeed;
    /// <summary>
    /// Read by the mBuffer field initializer, so a different value only takes effect for components
    /// created after the change; arrays already allocated keep their old length.
    /// </summary>
    public static int MAXBUFFERNUM = 20;
    /// <summary>
    /// Read by Free: when true, the story-picture record and the Clearing menu are skipped and
    /// NewMainUI opens with Finish_OpenMenu instead of Finish_OpenMenu_Clear.
    /// </summary>
    private bool mbGameFail = false;

    //拼图棋盘
    public PuzzleConst.eElement[,] mElement;
    public byte[,] mOldElement;

    public byte[,] mComboResult;
    private byte[] mComboResultCnt;
    private byte[] mPvPEleResult;
    public byte[,] mIndexMap;
    //预留飞行物
    public byte[] mReserveLen;

    //当前连击变数
    public int mCombo;
    //过渡连击变数
    public int mOldCombo;
    //总连击数
    public int mTotalCombo;
    //当前回合数
    public int mTotalRound;

    //敌人数量
    public int mEnemyNum;
    //主角HP
    public int mHp;
    public int mMaxHp;
    public int mRecover;

    /// <summary>
    /// pvp 开转换4连血珠的次数
    /// </summary>
    public int mBloodElementNum;

    public PuzzleStage mStage;
    public Vector3 mNewWalkPos;

    //游戏内金钱,经验
    public int mMoney;
    public int mExp;

    private int _mLookMoney;
    public int mLookMoney
    {
        get { return _mLookMoney; }
        set { _mLookMoney = value; }
    }
    public int mTeachCount;
    private int _mTokenNum = 0;
    public int mTokenNum
    {
        get { return _mTokenNum; }
        set { _mTokenNum = value; }
    }
    public bool FightGetMoneyPoint = false;
    //是否是正在等待開轉商店
    public bool bWaitStore = false;
    public bool bIsWin = false;

    /// <summary>
    /// 免费取得魂/导引每次出现的珠子种类的计数
    /// </summary>
    private System.Collections.Generic.List<PuzzleConst.eElement> mNoBallKind = new System.Collections.Generic.List<PuzzleConst.eElement>();

    private byte mNoBallMode = 0;
    public bool bIsRevived = true;
    /// <summary>
    /// 復活標記
    /// </summary>
    private bool mRebornFlag = false;
    
    private bool mbOtherBufferFlag = false;

    //手指拖曳的珠
    private PuzzleMoveData[] mMoveData;
    private int mMoveStart;
    private int mMoveEnd;
    //珠移動
    public bool mIsMoveEle;

    private PuzzlePetMoveData[] mPetMoveData;
    private int mPetMoveStart;
    private int mPetMoveEnd;
    //寵物移動
    public bool mIsPetMove;
    //寵物攻擊目標
    public int mTargetIdx;

    public PuzzlePvEPlayer[] mPvEPlayer;

    private string[] mPvEBGSoundStr;
    private string[] mPvPBGSoundStr;
    private string[] mBossSoundStr;

    //第一次判定
    private bool mFirstDetermine;
    //回復力優先規則
    private float[] Passive;
    //buff
    private float[] Buff;
    //是否第一次進入PvP
    bool mFirstEntryPvP;
    private bool mDebugGUI = false;
    private byte[] mBtnGenEle;
    private byte[] mUpGenEle;
    private byte[,] mBtnElePool;
    private byte[,] mUpElePool;
    private int mBtnPoolTakeIdx = 0;
    private int mUpPoolTakeIdx = 0;
    private int mPvPStageIdx = 0;
    private int mPvPFormationIdx = 0;

    private string mScaleStr = "1";
    private string mIDStr = "1";
    private string mRankStr = "1";

    //UI	
    public GameObject mUI;
    //money
    public UILabel mCoinText;
    public UILabel mCoinHero;
    //3D
    public GameObject mSkillHint;
    public UILabel mSkillHintText;
    public UISlicedSprite mSkillHintBgPic;
    private GameObject mStartPvPBtn;
    public Camera m3DCamera;
    public UICamera m3DMCamera;
    public Camera m2DCamera;
    public GameObject mWall;
    public GameObject mBossPlane;
    public GameObject mEle_Frame;
    //珠要顯示特效,先由中間物件(TActor)做監控
    public PuzzleElement[] mEleSprite;
    public PuzzleEleBtn[] mEleBtn;
    public byte[] mPetIdxMap;
    public PuzzlePetBtn[] mPetBtn;
    public GameObject mEnemyGroup;
    public PuzzleEnemy[] mEnemy;
    public PuzzleBossAnim[] mBossAnim;
    public PuzzleCombo[] mComboText;
    private UISlicedSprite[] mAtkFrame;

    public PuzzleAtkLight[][] mAtkLight;

    public GameObject mRoundText;
    public GameObject mWarningText;
    public TActor mClearText;
    public TActor mLoseText;
    public GameObject mComboEff;
    public GameObject mComboEff2;
    public GameObject[] mBindEff;

    private GameObject[] mClearGameObj;
    public ParticalController[] mClearP;

    public GameObject mSkillUpText;

    public GameObject mEnemySkillText;

    public UILabel mMoneyNumText;
    public UILabel mTokenNumText;

    public GameObject[] mAtkLightEffects;
    public GameObject[] mAtkLightBalls;

    //3D
    public PuzzleCollider[] mLeftCollider;
    public PuzzleCollider[] mRightCollider;
    public PuzzleCollider[] mUpCollider;
    public PuzzleCollider[] mBelowCollider;
    public PuzzleEleBtn mLastBtn;
    public GameObject mTarget;
    public ParticalController[] mEleLight;

    public GameObject[] mBallEggEffects;
    public GameObject[] mBallEggPlusEffects;
    /// <summary>
    /// 增加金錢的特效
    /// </summary>
    public GameObject mCoinsEffect;
    
    /// <summary>
    /// 回血特效
    /// </summary>
    public GameObject mBloodRecoverEffect;

    //位置箭頭
    public GameObject mPositionEffect;

    /// <summary>
    /// 死亡特效
    /// </summary>
    public GameObject mDieEffect;

    //教學用盤面
    private static int[][] mTeachBaseTable = new int[][]
    {
        new int[] { 5, 5, 2, 2, 1, 2 },
        new int[] { 3, 5, 1, 1, 2, 1 },
        new int[] { 3, 1, 4, 2, 3, 2 },
        new int[] { 2, 1, 1, 3, 3, 5 },
        new int[] { 4, 3, 1, 2, 6, 6 }
    };
    /// <summary>
    /// Seven grids, each five rows by six columns like mTeachBaseTable; unlike the base table, many
    /// cells here hold -1 alongside values from 1 to 6.
    /// </summary>
    private static int[][][] mTeachDownTable = new int[][][]
    {
        new int[][]
        {
            new int[] { -1, -1, 1, 4, 1, -1 },
            new int[] { -1, -1, -1, -1, -1, -1 },
            new int[] { -1, -1, -1, -1, -1, -1 },
            new int[] { -1, -1, -1, -1, -1, -1 },
            new int[] { -1, -1, -1, -1, -1, -1 }
        },
        new int[][]
        {
            new int[] { -1, -1, 6, -1, -1, -1 },
            new int[] { -1, -1, 6, -1, -1, -1 },
            new int[] { -1, -1, 5, -1, -1, -1 },
            new int[] { -1, -1, 1, -1, -1, -1 },
            new int[] { -1, -1, 1, -1, -1, -1 }
        },
        new int[][]
        {
            new int[] { 6, 6, 3, 5, 1, 1 },
            new int[] { -1, -1, 3, 4, 4, 5 },
            new int[] { -1, -1, -1, 6, 2, 1 },
            new int[] { -1, -1, -1, -1, -1, -1 },
            new int[] { -1, -1, -1, -1, -1, -1 }
        },
        new int[][]
        {
            new int[] { 5, 5, 3, -1, -1, -1 },
            new int[] { -1, -1, -1, -1, -1, -1 },
            new int[] { -1, -1, -1, -1, -1, -1 },
            new int[] { -1, -1, -1, -1, -1, -1 },
            new int[] { -1, -1, -1, -1, -1, -1 }
        },
        new int[][]
        {
            new int[] { 1, 2, 3, -1, -1, -1 },
            new int[] { -1, -1, -1, -1, -1, -1 },
            new int[] { -1, -1, -1, -1, -1, -1 },
            new int[] { -1, -1, -1, -1, -1, -1 },
            new int[] { -1, -1, -1, -1, -1, -1 }
        },
        new int[][]
        {
            new int[] { 1, 2, 3, -1, -1, -1 },
            new int[] { -1, -1, -1, -1, -1, -1 },
            new int[] { -1, -1, -1, -1, -1, -1 },
            new int[] { -1, -1, -1, -1, -1, -1 },
            new int[] { -1, -1, -1, -1, -1, -1 }
        },
        new int[][]
        {
            new int[] { 1, 2, 3, -1, -1, -1 },
            new int[] { -1, -1, -1, -1, -1, -1 },
            new int[] { -1, -1, -1, -1, -1, -1 },
            new int[] { -1, -1, -1, -1, -1, -1 },
            new int[] { -1, -1, -1, -1, -1, -1 }
        }
    };
    /// <summary>
    /// Six grids of the same five-by-six shape, one fewer than mTeachDownTable; public and static,
    /// so other classes can read it without a Puzzle instance.
    /// </summary>
    public static int[][][] mTeachFinishTable = new int[][][]
    {
        new int[][]
        {
            new int[] { 5, 5, 2, 2, 2, 1 },
            new int[] { 3, 5, 1, 1, 2, 1 },
            new int[] { 3, 1, 4, 2, 3, 2 },
            new int[] { 2, 1, 1, 3, 3, 5 },
            new int[] { 4, 3, 1, 2, 6, 6 }
        },
        new int[][]
        {
            new int[] { 5, 5, 1, 4, 1, 1 },
            new int[] { 3, 5, 1, 1, 2, 1 },
            new int[] { 3, 4, 1, 2, 3, 2 },
            new int[] { 2, 1, 1, 3, 3, 5 },
            new int[] { 4, 3, 1, 2, 6, 6 }
        },
        new int[][]
        {
            new int[] { 5, 5, 5, 4, 1, 1 },
            new int[] { 3, 5, 1, 1, 1, 1 },
            new int[] { 3, 4, 5, 2, 2, 2 },
            new int[] { 2, 1, 6, 3, 3, 3 },
            new int[] { 4, 3, 6, 2, 6, 6 }
        },
        new int[][]
        {
            new int[] { 6, 6, 3, 6, 1, 2 },
            new int[] { 3, 5, 3, 4, 4, 5 },
            new int[] { 3, 4, 5, 5, 1, 1 },
            new int[] { 2, 1, 6, 4, 1, 1 },
            new int[] { 4, 3, 6, 2, 6, 6 }
        },
        new int[][]
        {
            new int[] { 6, 6, 3, 6, 2, 1 },
            new int[] { 3, 5, 3, 4, 4, 5 },
            new int[] { 3, 4, 5, 5, 1, 1 },
            new int[] { 2, 1, 6, 4, 1, 1 },
            new int[] { 4, 3, 6, 2, 6, 6 }
        },
        new int[][]
        {
            new int[] { 6, 6, 6, 3, 2, 1 },
            new int[] { 3, 5, 3, 4, 4, 5 },
            new int[] { 3, 4, 5, 5, 1, 1 },
            new int[] { 2, 1, 6, 4, 1, 1 },
            new int[] { 4, 3, 6, 2, 6, 6 }
        }
    };

    public static string[] mBackGroundTable = new string[] { "Share_fire_01a", "Share_water_01a", "Share_wood_01a", "Share_light_01a", "Share_shadow_01a" };
    /// <summary>
    /// Five colours with full alpha, the same count as the five names in mBackGroundTable.
    /// </summary>
    public static Color[] mBackGroundColorTable = new Color[] { new Color(0.40392157f, 0.09803922f, 0.14509805f, 1.0f), new Color(0.18039216f, 0.22352941f, 0.35686275f, 1.0f), new Color(0.21568628f, 0.45490196f, 0.14901961f, 1.0f), new Color(0.5176471f, 0.5294118f, 0.09019608f, 1.0f), new Color(0.3882353f, 0.13333334f, 0.37254903f, 1.0f) };
    public GameObject[] mShowBossEffect;
    public static string[] mParticalTable = new string[] { "Stone_Leaf", "Stone_Fire", "Stone_Water", "Stone_Dark", "Stone_Light", "Stone_Heart" };
    /// <summary>
    /// Like mAtkLightParticalTable below, six entries with an empty name at index 0, whereas
    /// mParticalTable has a real name in all six slots starting at index 0.
    /// </summary>
    public static string[] mAtkParticalTable = new string[] { "", "Effect_wood_0614", "Effect_fire_0614", "Effect_water_0614", "Effect_dark_0614", "Effects_lightning_new" };
    public static string[] mAtkLightParticalTable = new string[] { "", "eff_spot_Green", "eff_spot_Red", "eff_spot_Blue", "eff_spot_Purple", "eff_spot_Yellow" };
    public static string[] mBallEggParticalTable = new string[] { "Ball_w_act", "Ball_g_act", "Ball_b_act", "Ball_p_act" };
    /// <summary>
    /// Six names in which the first two are identical.
    /// </summary>
    public static string[] mEffBossTable = new string[] { "Effect_BossWood", "Effect_BossWood", "Effect_BossFire", "Effect_BossWater", "Effect_BossDark", "Effect_BossLight" };
    public static rEmenyPic[] mEmenyTable= new rEmenyPic[]
    {
        new rEmenyPic(100,100,0,220,90,"War_monsterhp_01b","War_monsterhp_01a",3f,-3.051758E-05f),
        new rEmenyPic(150,150,25,245,140,"War_monsterhp_01b","War_monsterhp_02a",2f,-0.5990753f),
        new rEmenyPic(200,200,50,250,190,"War_monsterhp_01b","War_monsterhp_03a",4f,-3.051758E-05f),
        new rEmenyPic(300,300,100,310,290,"War_monsterhp_01b","War_monsterhp_04a",4f,-0.5714264f),
        new rEmenyPic(500,400,200,295,503,"War_monsterhp_01b","War_monsterhp_05a",2.512756f,-1.525879E-05f)
    };

    /// <summary>
    /// 珠音效 寵物攻擊音效表
    /// </summary>
    public static ushort[] mAttackSoundTable = new ushort[] { 34, 31, 29, 30, 33, 32 };
    public static int[] mProperty = new int[] { 0, 163, 164, 165, 166, 167 };

    public UIAtlas mPuzzleAtlas;

    public GameObject mRoom;
    public GameObject mRoomBg;
    public GameObject mNewRoom;
    string mRoomOpenAnim;
    public Vector3 mRoomOrigPos;

    private GameObject mCoverPlane;

    #region 永久繼承技能

    /// <summary>
    /// 進入遊戲按鈕,Buff盒
    /// </summary>
    public GameObject mMenuBtn;
    public GameObject mMenuObj;
    /// <summary>
    /// 防Buff 時間/次數 的Label(顯示)
    /// </summary>
    public GameObject mBufferTimeObj;
    public GameObject mBufferCounterObj;
    /// <summary>
    /// 防buff buffer效果標記相關參數,buff圖組,次數buff觸發條件(類型)
    /// </summary>
    public rBuffer[] mBuffer = new rBuffer[MAXBUFFERNUM];

    /// <summary>
    /// Emptied as the first step of Free, before any yield.
    /// </summary>
    public List<string> mBufferIconStr = new List<string>();

    #endregion

    /// <summary>
    /// Public backing field for mbUnlimitMove; assigning it directly, or through the inspector,
    /// skips the label toggle done by the property setter.
    /// </summary>
    public bool _mbUnlimitMove;
}
public partial class Puzzle : MonoBehaviour
{
    /// <summary>
    /// Coroutine that waits one second and then adds a Puzzle to a new GameObject only if Self is
    /// still null. AddComponent runs Awake immediately on the active object, and Awake has already
    /// set Self and started InitPuzzle, so the assignment here stores the same reference again.
    /// </summary>
    public static System.Collections.IEnumerator Init()
    {
        // Because of this delay, any Puzzle created by other means during that second makes the
        // call end without creating a second one.
        yield return new WaitForSeconds(1f);
        if (Self != null)
        {
            yield break;
        }
        Self = new GameObject().AddComponent<Puzzle>();
    }

    /// <summary>
    /// 遊戲結束之後的結算與資源釋放
    /// </summary>
    public IEnumerator Free()
    {
        mBufferIconStr.Clear();
        if (GGUIController.FindMenu("WarMenuUI") != null)
        {
            // Started on GGameEngine.Mono and not awaited, so the war menu moves alongside the
            // rest of this teardown rather than before it.
            GGameEngine.Mono.StartCoroutine(GWarMenuUI.UIMove(99));
        }
        GLoadFileMgr.pFightSaveFile.ClearData();

        // A story picture is recorded only for a won game, when the read flag is set and DoneMark
        // is nonzero.
        if (!mbGameFail && GFightStageUI.mIsReadStroyPic && GFightStageUI.DoneMark != 0)
        {
            rTShowPicSaveType aData = GLoadFileMgr.pShowPicSaveFile.GetRecordByID((int)GFightStageUI.DoneMark);
            // With no record yet, one is added with both ID and PicID set to DoneMark, the flag is
            // cleared and Free waits for the picture to load; when a record already exists, none
            // of this runs and mIsReadStroyPic stays set.
            if (aData == null)
            {
                rTShowPicSaveType pData = new rTShowPicSaveType();
                pData.ID = GFightStageUI.DoneMark;
                pData.PicID = GFightStageUI.DoneMark;
                GLoadFileMgr.pShowPicSaveFile.AddData(GFightStageUI.DoneMark, pData);
                GFightStageUI.mIsReadStroyPic = false;
                yield return GGameEngine.Mono.StartCoroutine(GNewMainUI.LoadShowPic(3, GFightStageUI.DoneMark));
            }
        }

        // The yield waits only for the box to open, not for a click; the OK button is wired to
        // ClearOK, and the wait for the click comes later.
        yield return base.StartCoroutine(GMessageBoxUI.OpenMessageBox_Clear(GLoadFileMgr.pStringsFile.GetTextByID(225), GLoadFileMgr.pRemind.GetStringByRemindWordID(GLoadFileMgr.pRemind.GetRemindWord()), new OnUIButtonEvent(ClearOK), null, 1f, -150f));

        // Both outcomes open NewMainUI and differ only in the finish callback passed.
        if (mbGameFail)
        {
            yield return base.StartCoroutine(GGUIController.OpenMenu(this, "NewMainUI", GNewMainUI.Finish_OpenMenu, GNewMainUI.Free));
        }
        else
        {
            yield return base.StartCoroutine(GGUIController.OpenMenu(this, "NewMainUI", GNewMainUI.Finish_OpenMenu_Clear, GNewMainUI.Free));
        }
        // Polls once per frame; if GNewMainUI never reports mIsInitOver, Free never reaches the
        // cleanup below.
        while (!GNewMainUI.mIsInitOver)
        {
            yield return new WaitForEndOfFrame();
        }
        if (!mbGameFail)
        {
            // Not yielded, so the Clearing menu opens in parallel while Free moves on to the
            // one-second wait.
            base.StartCoroutine(GGUIController.OpenMenu(this, "Clearing", GClearUI.Finish_OpenMenu, GClearUI.Free));
        }
        yield return new WaitForSeconds(1.0f);
        // The button appears a second after the menus start, and the loop below then polls each
        // frame until ClearOK sets mbClearOK.
        GMessageBoxUI.ShowBtn_Clear();
        while (!mbClearOK)
        {
            yield return new WaitForEndOfFrame();
        }
        // Started on GGameEngine.Mono rather than on this component, so the clearing animation
        // keeps running after this GameObject is destroyed below.
        if (!mbGameFail)
            GGameEngine.Mono.StartCoroutine(GClearUI.Play());

        // Uses Unity's bool conversion, which is false for a missing or destroyed object; the UI
        // is hidden before the objects are torn down.
        if ((bool)mUI)
            mUI.SetActive(false);

        // With Self already null, everything below is skipped, including the atlas deletion,
        // setting Self to null and asset unloading.
        if (Self == null)
            yield break;

        if (Self.mRoom != null)
        {
            DestroyObject(Self.mRoom);
        }
        if (Self.mRoomBg != null)
        {
            DestroyObject(Self.mRoomBg);
        }
        if (Self.mNewRoom != null)
        {
            DestroyObject(Self.mNewRoom);
        }
        if (Self.mUI != null)
        {
            DestroyObject(Self.mUI);
        }
        if (Self.mWall != null)
        {
            DestroyObject(Self.mWall);
        }
        if (Self.mTarget != null)
        {
            DestroyObject(Self.mTarget);
        }
        if (Self.mAtkLightEffects != null)
        {
            for (int i = 0; i < Self.mAtkLightEffects.Length; i++)
            {
                if (Self.mAtkLightEffects[i] == null)
                    continue;

                DestroyObject(Self.mAtkLightEffects[i]);
            }
        }
        if (mAtkLightBalls != null)
        {
            for (int i = 0; i < mAtkLightBalls.Length; i++)
            {
                if (mAtkLightBalls[i] == null)
                    continue;

                DestroyObject(mAtkLightBalls[i]);
            }
        }
        if (mBallEggEffects != null)
        {
            for (int i = 0; i < mBallEggEffects.Length; i++)
            {
                if (mBallEggEffects[i] == null)
                    continue;

                DestroyObject(mBallEggEffects[i]);
            }
        }
        if (mBallEggPlusEffects != null)
        {
            for (int i = 0; i < mBallEggPlusEffects.Length; i++)
            {
                if (mBallEggPlusEffects[i] == null)
                    continue;

                DestroyObject(mBallEggPlusEffects[i]);
            }
        }
        if (mCoinsEffect != null)
        {
            DestroyObject(mCoinsEffect);
        }
        if (mBloodRecoverEffect != null)
        {
            DestroyObject(mBloodRecoverEffect);
        }
        if (mPositionEffect != null)
        {
            DestroyObject(mPositionEffect);
        }
        if (mDieEffect != null)
        {
            DestroyObject(mDieEffect);
        }
        if (mShowBossEffect != null)
        {
            for (int i = 0; i < mShowBossEffect.Length; i++)
            {
                Destroy(mShowBossEffect[i]);
            }
        }
        if (mWarningText != null)
        {
            DestroyObject(Self.mWarningText);
        }
        // These two are TActor instances, released through their own Free rather than destroyed
        // here.
        if (mClearText != null)
        {
            mClearText.Free();
        }
        if (mLoseText != null)
        {
            mLoseText.Free();
        }
        if (mComboEff != null)
        {
            DestroyObject(Self.mComboEff);
        }
        if (mComboEff2 != null)
        {
            DestroyObject(Self.mComboEff2);
        }
        if (mBindEff != null)
        {
            for (int i = 0; i < mBindEff.Length; i++)
            {
                DestroyObject(mBindEff[i]);
            }
        }
        if (mSkillUpText != null)
        {
            DestroyObject(mSkillUpText);
        }
        if (mEnemySkillText != null)
        {
            DestroyObject(mEnemySkillText);
        }
        // The atlas is deleted by name through the load manager, and the field is cleared so this
        // component no longer holds it.
        GGameEngine.GameMgr.pLoadPngMgr.DeleteAtlas("PuzzleAtlas");
        mPuzzleAtlas = null;

        if (Self.mRoundText != null)
        {
            DestroyObject(Self.mRoundText);
        }
        if (mBufferTimeObj != null)
        {
            DestroyObject(mBufferTimeObj);
        }
        if (mBufferCounterObj != null)
        {
            DestroyObject(mBufferCounterObj);
        }

        SangoAvatar.FreeAnim();

        // DestroyObject is deferred to the end of the frame, so the two statements after it still
        // run in this coroutine step.
        if (Self.gameObject != null)
        {
            DestroyObject(Self.gameObject);
        }
        Self = null;
        // The returned operation is not awaited, so Free finishes before Unity has finished
        // unloading assets that are no longer referenced.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Starts false on each new component and is polled by Free to wait for the message-box click.
    /// </summary>
    bool mbClearOK = false;
    /// <summary>
    /// Button callback passed to OpenMessageBox_Clear in Free; it ignores its argument and only
    /// sets mbClearOK, which releases Free's wait loop.
    /// </summary>
    void ClearOK(object iObject)
    {
        mbClearOK = true;
    }
}
public partial class Puzzle : MonoBehaviour
{
    /// <summary>
    /// Unity calls this when the component is created, including from AddComponent in Init. It
    /// claims Self, renames the GameObject to "Puzzle" from the runtime type name, and turns
    /// multi-touch off for the whole application. It then resets both state values to none and
    /// starts InitPuzzle on this component, so that coroutine stops if this GameObject is
    /// destroyed.
    /// </summary>
    void Awake()
    {
        Self = this;
        gameObject.name = GetType().ToString();
        Input.multiTouchEnabled = false;
        mState = eState.none;
        mPvPState = ePvPState.none;
        StartCoroutine(InitPuzzle());
    }
}
