/*
 * Main PvE puzzle state machine: FixedUpdate calls UpdateState every physics step. Each case
 * either does its work once and moves mState on, or starts a coroutine and waits in a state the
 * switch ignores until something else sets the next state. Also holds the buy-to-continue path
 * after a loss, the revive and game-over steps, and a delayed PvP pool start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Puzzle : MonoBehaviour
{
    /// <summary>
    /// Steps of the PvP flow; WaitToPoolInit sets this to none while it waits.
    /// </summary>
    public enum ePvPState
    {
        none,
        WaitFormation,
        StageInit,
        PoolInit,
        RoundInit,
        Prepare,
        DragPet,
        BtnSkill,
        BtnDetermine,
        BtnDisPei,
        BtnAtk,
        BtnDown,
        BtnAllKill,
        UpSkill,
        UpDetermine,
        UpDisPei,
        UpAtk,
        UpDown,
        UpAllKill,
        IsAllEleEpy,
        Downing,
        UsingSkill,
        Quit,
        GoNextStage,
    }

    public enum eState
    {
        none,

        AllStageInit,
        StageInit,
        Walk,
        StageLoad,
        RoundInit,
        WaitRound,
        Skill,
        MonsterSkill,
        WaitMonSkill,
        WaitDrag,
        ShowBoss,
        Drag,
        BeforeDetermine,
        Determine,
        DisPei,
        Down,
        Downing,
        Combo,
        Attack,
        EnemyAtk,
        AllKill,
        PlayerDie,
        RoundFinish,
        Drop,
        StageFinish,
        ShowEnding,
        /// <summary>
        /// MonsterMove is an alias of WaitRound, so both names compare equal.
        /// </summary>
        Prize,MonsterMove = WaitRound,
    }

    /// <summary>
    /// With language ID 3 it sends the other payment request and shows a message whose button calls
    /// WaitFortumo. Other non-MyCard builds query the Google store inventory and start the
    /// 30-second CheckData wait, or, without subscription support, show a message and go straight
    /// to CheckContinue.
    /// </summary>
    private void YesBuy(object iObject)
    {
        if (DefineProgram.mLanguageID == 3)
        {
            GStoreUI.SendFortumoPayment();
            StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(string.Empty, GLoadFileMgr.pStringsFile.GetTextByID(440), WaitFortumo, 1f, 1, -150f));

        }
        else if (!DefineProgram.mIsMyCard)
        {
            if (GoogleIAB.areSubscriptionsSupported())
            {
                GoogleIAB.queryInventory(DefineProgram.mProductIdentifiers);
                bWaitStore = true;
                StartCoroutine(CheckData());
            }
            else
            {
                GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(string.Empty, GLoadFileMgr.pStringsFile.GetTextByID(319), null, 1f, 1, -100f));
                CheckContinue(null);
            }
        }
    }

    private void WaitFortumo(object iobject)
    {
        CheckContinue(null);
        Debug.Log("WaitFortumo");
    }


    IEnumerator CheckData()
    {
        // Polls each frame until bWaitStore becomes false; after 30 seconds it clears the flag
        // itself and calls CheckContinue.
        float bWaitTime = 30;
        while (bWaitStore)
        {
            bWaitTime -= Time.deltaTime;

            if (bWaitTime <= 0)
            {
                bWaitStore = false;
                CheckContinue(null);
                yield break;
            }

            yield return new WaitForEndOfFrame();
        }

    }

    private void NoToContinue(object iObject)
    {
        GGameEngine.GameMgr.pSocketMgr.Send_32_2_GameResult(1, GGameEngine.GameMgr.mBaseType.MRS.FightSceneID);
    }


    public IEnumerator Reborn()
    {
        // Lifts the black cover and lose text and runs DoTransEle with Rand for both arguments.
        // Then it refills the first player's HP, clears every pet button's bind count, and sets
        // RoundFinish so the next UpdateState runs RoundFinish and then RoundInit.
        mRebornFlag = true;

        GameObject aBlackObj = mUI.transform.FindChild("Sprite (Share_bk_03a)").gameObject;
        if (aBlackObj == null)
            yield break;
        aBlackObj.SetActive(false);
        mLoseText.bHidden = true;

        yield return StartCoroutine(DoTransEle(PuzzleConst.eElement.Rand, PuzzleConst.eElement.Rand));

        mPvEPlayer[0].mHp = mPvEPlayer[0].mMaxHp;
        StartCoroutine(mPvEPlayer[0].MoveBlood());

        for (int i = 0; i < PuzzleConst.MaxPet + 1; i++)
            mPetBtn[i].mBindNum = 0;

        mState = eState.RoundFinish;
    }

    public void GameOver()
    {
        GameObject aBlackObj = mUI.transform.FindChild("Sprite (Share_bk_03a)").gameObject;
        if (aBlackObj == null)
            return;
        aBlackObj.SetActive(true);


        if (aBlackObj.activeSelf)
        {
            TweenAlpha.Begin(aBlackObj, 0.1f, 1);           //启动TweenAlpha,  time  = 0.1f,  to = 1
        }

        mbGameFail = true;

        // Prize makes UpdateState start Free once and then drop to none.
        mState = eState.Prize;      //显示成绩

        if (mLoseText != null)
            mLoseText.bHidden = true;
    }

    /// <summary>
    /// Running the switch in FixedUpdate ties state steps to the physics rate, not the frame rate.
    /// </summary>
    void FixedUpdate()
    {
        UpdateState();
    }
    void UpdateState()
    {
        switch (mState)
        {
            case eState.none:
                break;
            case eState.AllStageInit:
                PvEAllStageInit();
                StartCoroutine(CheckSkillAct());
                mStage.StageInit();
                mState = eState.StageInit;
                break;
            case eState.StageInit:
                // This case sets no new state, so it runs again on every FixedUpdate until another
                // call changes mState; the same holds for Down.
                StageInit();
                StartCoroutine(DoWalk());
                break;
            case eState.Walk:
                break;
            case eState.StageLoad:      //加载怪物            
                mStage.SetStage();      //设置怪物数量，和名称 等         
                mStage.LoadStage();
                StartCoroutine(mStage.ShowEnemy());     //登场
                mState = eState.RoundInit;
                break;
            case eState.RoundInit:
                // WaitRound is set before RoundInit so that any state RoundInit sets is not
                // overwritten afterwards.
                mState = eState.WaitRound;
                RoundInit();
                break;
            case eState.MonsterSkill:
                // The state changes first so the coroutine is not started again on the next step;
                // it runs up to its first yield inside StartCoroutine.
                mState = eState.WaitMonSkill;
                StartCoroutine(DoMonsterFirstSkill());      //怪物第一回合的技能
                break;
            case eState.BeforeDetermine:
                // Stays here while elements are still moving; the first check after that is marked
                // as first.
                if (!mIsMoveEle)
                {
                    mFirstDetermine = true;
                    mState = eState.Determine;
                }
                break;
            case eState.Determine:

                DetermineLine();                    //判定数组中的消除 并计算连击数及造成的伤害
                // An unchanged combo count means nothing matched. On the first check the enemy
                // attacks; on later checks after a drop, DoComboDouble runs.
                if (mCombo == mOldCombo)            //没消除宝珠
                {
                    if (mFirstDetermine)            //第一回合
                    {
                        StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(76, false, null));
                        StartCoroutine(DoEnemyArk());
                    }
                    else          //非第一回合，即宝珠下落后没有形成消除
                        StartCoroutine(DoComboDouble());
                }
                else            //消除了宝珠
                {
                    mFirstDetermine = false;
                    mState = eState.DisPei;
                    StartCoroutine(Dispel());       //进行消除动画   
                }
                break;
            case eState.DisPei:
                break;
            case eState.Down:
                DownElement();
                AddElement();
                StartCoroutine(DoDownElement());
                break;
            case eState.Downing:
                break;
            case eState.Attack:         //没有需要下落的宝珠了
                break;
            case eState.AllKill:
                // Player death is checked before enemy death, so a round where both happen ends as
                // a loss.
                if (IsPlayerDie())
                {
                    SaveFightData();
                    StartCoroutine(CheckPlayerDie());
                    mState = eState.PlayerDie;
                }
                else if (IsEnemyAllKill())
                {
                    RoundFinish();
                    StartCoroutine(DoDrop());
                }
                else
                {
                    mState = eState.RoundFinish;
                }
                break;
            case eState.PlayerDie:
                if (DefineProgram.mLanguageID == 3)
                {
                    GGameEngine.GameMgr.PollBroadcastMessages();
                }
                break;
            case eState.RoundFinish:
                RoundFinish();
                mState = eState.RoundInit;
                break;
            case eState.StageFinish:
                // With stages left, the flow returns to StageInit for the next one.
                if (mStage.IsFinish())
                {
                    SaveFightData();
                    StartCoroutine(DoShowEnding());
                }
                else
                {
                    mState = eState.StageInit;
                }
                break;
            case eState.Prize:
                StartCoroutine(Free());
                mState = eState.none;
                break;
        }
    }

    IEnumerator WaitToPoolInit()
    {
        // Waits one second with the PvP state at none, then starts PvPPoolInit as its own
        // coroutine.
        mPvPState = ePvPState.none;
        yield return new WaitForSeconds(1.0f);
        StartCoroutine(PvPPoolInit());
    }

}
