/*
 * Runs one enemy unit in a turn-based match-the-board battle: it shows the enemy's portrait, HP
 * bar and attack-countdown label on a 2D layer kept over its 3D position, counts turns down, and
 * attacks the first player entry in Puzzle.Self when the countdown reaches zero. Each turn the
 * caller asks CheckUseSkill which skill IDs fire from the four condition slots that
 * SetAttackCondition loaded, then runs them through AttackForSkill. Damage skills call CalcAtk to
 * subtract HP and store the result in mTempAtk, and Attack and AttackAni then animate it. Property
 * setters both store state and drive visuals: effect objects, the countdown animation and the
 * mBufferAy list of status icons that ChangeIcon cycles. SetNPCID must run before combat to build
 * the portrait and reset all per-monster state, and MoveBlood handles the death sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PuzzleEnemy : PuzzleHum
{
    /// <summary>
    /// Duration in seconds shared by the countdown shrink, the skill-name fade-in, the blood-delta
    /// hold and the treasure count-up.
    /// </summary>
    private const float  ScaleAnimTime = 0.3f;
    /// <summary>
    /// Fixed number of skill condition slots; SetAttackCondition fills indices 0 to 3 explicitly,
    /// so it must stay 4 unless that method changes too.
    /// </summary>
    public const int     MAXATTACKCONDITIONNUM = 4;
    /// <summary>
    /// Flight time in seconds for TokenGet and the rise time of the treasure text in TreasureGet;
    /// it is static, so a change applies to every enemy.
    /// </summary>
    public static float  GetDropTime   = 0.5f;

    /// <summary>
    /// Row index into Puzzle.mEmenyTable chosen by GetEmenyKind from the monster's Size; it selects
    /// HP-bar width, sprite and offset in SetNPCID.
    /// </summary>
    public int mEmenyKind;

    /// <summary>
    /// Turns left before the next normal attack; Attack fires only when this is zero and then
    /// reloads it from EachRoundAtk.
    /// </summary>
    private byte _mRemainRound;
    public byte mRemainRound
    {
        get { return _mRemainRound; }
        // Every assignment, including ++ and --, rewrites the label and replays the shrink
        // animation, but only once Init has created the label and only while the enemy is active,
        // since coroutines cannot start on an inactive object.
        set
        {
            _mRemainRound = value;
            if (mRemainRoundText != null)
            {
                mRemainRoundText.text = value.ToString();
                if (gameObject.activeSelf)
                {
                    StartCoroutine(RoundAnim());
                }
            }
        }
    }
    /// <summary>
    /// Countdown length that Attack and AttackForSkill write back into mRemainRound after an
    /// attack.
    /// </summary>
    public byte EachRoundAtk;

    /// <summary>
    /// Set while MoveBlood animates the HP bar; clearing it from outside makes the running
    /// animation stop at its current value.
    /// </summary>
    public bool  mIsMoveBlood;
    public bool  mIsAnim;
    /// <summary>
    /// Set while the death sequence plays, which also ends the ChangeIcon loop.
    /// </summary>
    public bool  mbDie;              //表示已死但正在執行死亡動畫
    private bool mbFlicker;

    /// <summary>
    /// Damage dealt by the last CalcAtk or CalcAtkByValue; Attack, AttackAni, AttackPosition and
    /// AttackValue read it for counters and the floating damage text, so it must be set before they
    /// run.
    /// </summary>
    public int   mTempAtk;

    public ushort mMonsterID;

    public ushort mAttackMode;      //隊形
    public ushort mAttackModelID;   //連結技隊形
    /// <summary>
    /// Four skill slots filled by SetAttackCondition and evaluated in order by CheckUseSkill; their
    /// LimitValue and ShowValue counters persist across mode changes.
    /// </summary>
    public rAttackCondition[] mAttackCondition = new rAttackCondition[MAXATTACKCONDITIONNUM];
    private int  _mNextAtk;
    /// <summary>
    /// Extra attack percentage added by CalcAtk, set by the charge skill (type 4).
    /// </summary>
    public int mNextAtk
    {
        get { return _mNextAtk; }
        set
        {
            // Zero clears the pending charge and destroys its effect; any nonzero value starts
            // AddNextAtk, which spawns a fresh charge effect.
            _mNextAtk = value;
            if (value == 0)
            {
                if (mEffChargeObj != null)
                {
                    GameObject.DestroyObject(mEffChargeObj);
                    mEffChargeObj = null;
                }
            }
            else
            {
                StartCoroutine(AddNextAtk());
            }
        }
    }

    private int _mNextSkill;
    /// <summary>
    /// Skill ID queued by the consecutive-attack skill (type 10) for a later turn.
    /// </summary>
    public int mNextSkill
    {
        get { return _mNextSkill; }
        set { _mNextSkill = value; }
    }

    /// <summary>
    /// Sprite names of active enemy statuses, cycled above the round label by ChangeIcon; setters
    /// append on each positive assignment, so repeated skills can add the same name again, and only
    /// SetNPCID empties it.
    /// </summary>
    private List<string> mBufferAy = new List<string>();

    private int _mAngryRound;
    /// <summary>
    /// Turns of rage left; SubRound counts it down, and reaching zero also clears mAngryAtk, which
    /// destroys the rage effect.
    /// </summary>
    public int mAngryRound
    {
        get{ return _mAngryRound; }
        set
        {
            _mAngryRound = value;
            if (value == 0)
                mAngryAtk = 0;
        }
    }

    private int _mAngryAtk;
    /// <summary>
    /// Rage attack bonus in percent, added by CalcAtk alongside mNextAtk for as long as mAngryRound
    /// stays above zero.
    /// </summary>
    public int mAngryAtk
    {
        get { return _mAngryAtk; }
        set
        {
            _mAngryAtk = value;
            // Zero removes the rage effect; any other value spawns a new one through AddAngryAtk.
            if (value == 0)
            {
                if (mEffAngryObj != null)
                {
                    GameObject.DestroyObject(mEffAngryObj);
                    mEffAngryObj = null;
                }
            }
            else
            {
                StartCoroutine(AddAngryAtk());
            }
        }
    }

    private int _mBufferAntiCD;
    /// <summary>
    /// Turns during which the anti-debuff shield (skill type 9) stays up; negative values are
    /// stored as zero.
    /// </summary>
    public int mBufferAntiCD
    {
        get{ return _mBufferAntiCD; }
        set
        {
            // Reaching zero does not hide the shield sprite here; SetNPCID is where it is switched
            // off.
            if (value <= 0)
            {
                _mBufferAntiCD = 0;
            }
            else
            {
                _mBufferAntiCD = value;
                // Each positive assignment, including SubRound's decrements, looks up and re-shows
                // the shield sprite on the round label.
                UISprite aSprite = mRoundLabel.transform.FindChild("Sprite_Buffer").GetComponent<UISprite>();
                if (aSprite != null)
                {
                    aSprite.gameObject.SetActive(true);
                    aSprite.spriteName = "Jewelry_icon_14a";
                }
            }
        }
    }

    private float _mCounterPercent;
    public float mCounterPercent
    {
        get{ return _mCounterPercent; }
        set
        {
            // Counter ratio set by skill type 103 as percent/100; a positive value adds its status
            // icon.
            _mCounterPercent = value;
            if (value > 0)
            {
                mBufferAy.Add("Jewelry_icon_010a");
            }
        }
    }

    private int _mBombAtk;
    public int mBombAtk
    {
        get{ return _mBombAtk; }
        set
        {
            // Bomb damage from skill type 104; a positive value adds its status icon.
            _mBombAtk = value;
            if (value > 0)
            {
                mBufferAy.Add("Jewelry_icon_11a");
            }
        }
    }

    private PuzzleConst.eElement _mElementShield;
    public PuzzleConst.eElement mElementShield
    {
        get{ return _mElementShield; }
        set
        {
            // Element the enemy resists (skill type 106); each of the five elements adds its
            // matching icon, and None or any other value adds nothing.
            _mElementShield = value;
            switch(value)
            {
                case PuzzleConst.eElement.Fire:
                    mBufferAy.Add("Jewelry_iconFire_05a");
                    break;
                case PuzzleConst.eElement.Water:
                    mBufferAy.Add("Jewelry_iconWater_04a");
                    break;
                case PuzzleConst.eElement.Green:
                    mBufferAy.Add("Jewelry_iconGreen_02a");
                    break;
                case PuzzleConst.eElement.Bright:
                    mBufferAy.Add("Jewelry_iconLight_01a");
                    break;
                case PuzzleConst.eElement.Dark:
                    mBufferAy.Add("Jewelry_iconMoon_03a");
                    break;
            }
        }
    }

    /// <summary>
    /// Damage reduction fraction paired with mElementShield, stored as percent/100.
    /// </summary>
    private float _mShieldDelAtk;
    public float mShieldDelAtk
    {
        get{ return _mShieldDelAtk; }
        set{ _mShieldDelAtk = value; }
    }

    private int _mComboShield;
    public int mComboShield
    {
        get{ return _mComboShield; }
        set{ _mComboShield = value;
            // Combo count required by skill type 107; only values 3 to 6 have an icon, so other
            // values are stored without one.
            switch(_mComboShield)
            {
                case 3:
                    mBufferAy.Add("Jewelry_iconCombo3");
                    break;
                case 4:
                    mBufferAy.Add("Jewelry_iconCombo4");
                    break;
                case 5:
                    mBufferAy.Add("Jewelry_iconCombo5");
                    break;
                case 6:
                    mBufferAy.Add("Jewelry_iconCombo6");
                    break;
            }
        }
    }

    /// <summary>
    /// Reduction percentage paired with mComboShield.
    /// </summary>
    private int _mComboShieldINT;
    public int mComboShieldINT
    {
        get{ return _mComboShieldINT; }
        set{_mComboShieldINT = value; }
    }

    private int _mPositionDmg;
    /// <summary>
    /// Flat damage per hit from skill type 101, dealt by AttackPosition; a positive value adds its
    /// status icon.
    /// </summary>
    public int mPositionDmg
    {
        get{ return _mPositionDmg; }
        set{ _mPositionDmg = value;
            if (value > 0)
            {
                mBufferAy.Add("Jewelry_icon_13a");
            }
        }
    }

    public SangoAvatar mAvatar;
    /// <summary>
    /// Anchor on the 2D UI layer that Update2DPos keeps over the 3D transform; the portrait, HP
    /// bar, round label and buffer icon are all its children.
    /// </summary>
    public GameObject  m2DPos;
    public GameObject  m2DPic;
    public UITexture   m2DTexture;

    public GameObject mBloodObj;
    public UIFilledSprite mBloodSprite;
    public UISprite mToken;
    public GameObject mBallEgg;

    public GameObject mTreasure;
    public UILabel mTreasureText;

    public UILabel     mRemainRoundText;
    public GameObject  mRoundLabel;

    public GameObject mBufferObj;
    public UITexture mBufferTexure;

    public BoxCollider mCollider;
    /// <summary>
    /// Resting scale of the countdown text that RoundAnim shrinks back to.
    /// </summary>
    private Vector3 OrigRoundSacle = new Vector3(35, 30, 1);

    private Vector3 TokenOrigPos   = Vector3.zero;
    /// <summary>
    /// Peak local offset for the token bounce in TokenBorn; only its y difference from TokenOrigPos
    /// is used.
    /// </summary>
    private Vector3 TokenHighPos   = new Vector3(0, 100, 0);
    /// <summary>
    /// Local start and end points the treasure amount text rises between in TreasureGet.
    /// </summary>
    private Vector3 TreasureStart  = new Vector3(0, 80, -50);
    private Vector3 TreasureEnd    = new Vector3(0, 155, -50);
    private float   TokenBornTime  = 0.5f;

    public GameObject mEffChargeObj;
    public GameObject mEffAngryObj;
    
    /// <summary>
    /// Init has no yield before its end, so it finishes inside Awake; Puzzle.Self and its
    /// mEnemyGroup must already exist by then.
    /// </summary>
    protected virtual void Awake()
    {
        StartCoroutine(Init());
    }

    /// <summary>
    /// Builds the 2D widgets once per enemy: the anchor under the enemy group, a hidden HP bar, a
    /// transparent buffer-icon texture and a hidden round label, plus the BoxCollider that lets
    /// OnPress receive touches. SetNPCID later sizes and shows them per monster.
    /// </summary>
    private IEnumerator Init()
    {
        //2DPos
        m2DPos = new GameObject();
        m2DPos.name = "Enemy2DPos";
        m2DPos.transform.parent        = Puzzle.Self.mEnemyGroup.transform;
        m2DPos.transform.localPosition = Vector3.zero;
        m2DPos.transform.localScale    = Vector3.one;

        mBloodObj = MonoSingleton<RMS>.Inst.ResLoad("monster_HP");
        mBlood = mBloodObj.GetComponent<UISlider>();
        mBloodSprite = mBloodObj.GetComponentInChildren<UIFilledSprite>();
        mBloodObj.transform.parent = m2DPos.transform;
        mBloodObj.transform.localPosition = new Vector3(-45, 200, 0);
        mBloodObj.transform.localScale = Vector3.one;
        mBloodObj.SetActive(false);

        mBufferObj = new GameObject("Buffer");
        mBufferObj.transform.parent = m2DPos.transform;
        mBufferObj.transform.localPosition = Vector3.zero;
        mBufferObj.transform.localScale = Vector3.one;
        mBufferTexure = mBufferObj.transform.AddComponent<UITexture>();
        // Buffer icon starts fully transparent; PlayBuffer flashes it to full alpha and fades it
        // out again.
        TweenAlpha.Begin(mBufferObj,0,0);
        mBufferTexure.shader = Resources.Load("_Shaders/Unlit - Transparent Colored") as Shader;

        mRoundLabel = MonoSingleton<RMS>.Inst.ResLoad("word_round");
        mRoundLabel.transform.parent        = m2DPos.transform;
        mRoundLabel.transform.localPosition = PuzzleConst.EnemyRoundPos;
        mRoundLabel.transform.localScale    = Vector3.one;
        mRemainRoundText = mRoundLabel.FindChild("word_round_nb").GetComponent<UILabel>();
        mRoundLabel.SetActive(false);

        mBallEgg = null;
        mCollider = this.AddComponent<BoxCollider>();
        mCollider.isTrigger = false;
        // Whole 2D group stays hidden until SetNPCID assigns a monster.
        m2DPos.SetActive(false);
        yield break;
    }

    /// <summary>
    /// Toggles this enemy as the player's chosen target on touch-down; releases and enemies with no
    /// HP are ignored.
    /// </summary>
    void OnPress(bool aPress)
    {
        if (!aPress)
            return;
        if (mHp == 0)
            return;
        // Pressing the already-selected enemy clears the selection, with -1 meaning no target.
        if (Puzzle.Self.mTargetIdx == mIndex)
        {
            Puzzle.Self.mTargetIdx = -1;
            Puzzle.Self.mTarget.SetActive(false);
        }
        else
        {
            StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(60, false));
            Puzzle.Self.mTargetIdx = mIndex;
            // Reparents the shared target marker onto this enemy's 2D anchor so it follows the
            // enemy.
            Puzzle.Self.mTarget.transform.parent        = m2DPos.transform;
            Puzzle.Self.mTarget.transform.localPosition = new Vector3(0, 300, 0);
            Puzzle.Self.mTarget.transform.localScale    = new Vector3(84, 85, 0);
            // Turning the marker off before on makes it go through activation again even when it
            // was already visible on another enemy.
            Puzzle.Self.mTarget.SetActive(false);
            Puzzle.Self.mTarget.SetActive(true);
            GNewPlayerTeachUI.SetNewPlayerStage();
        }
    }

    /// <summary>
    /// Per-turn countdown. Rage and shield turns drop by one through their setters, which handle
    /// expiry. The attack countdown stops at zero; assigning zero again still refreshes the label.
    /// The body has no yield before returning, so it completes within the StartCoroutine call.
    /// </summary>
    public IEnumerator SubRound()
    {
        if (mAngryRound > 0)    mAngryRound--;
        if (mBufferAntiCD > 0)  mBufferAntiCD--;
        if (mRemainRound <= 0)
        {
            mRemainRound = 0;
            yield break;
        }
        --mRemainRound;
    }

    /// <summary>
    /// Maps drop-pet rarity to an index into the ball and egg effect arrays: 1 and 2 give 0, 3
    /// gives 1, 4 gives 2, and anything else gives 3.
    /// </summary>
    private int GetBallEggKind(byte iStar)
    {
        int aKind = 0;
        switch (iStar)
        {
            case 1:
            case 2:
                aKind = 0;
                break;
            case 3:
                aKind = 1;
                break;
            case 4:
                aKind = 2;
                break;
            case 5:
            case 6:
            default:
                aKind = 3;
                break;
        }
        return aKind;
    }

    /// <summary>
    /// Works out this enemy's hit and applies it to the player. The base is mAtk times (iPercent +
    /// charge + rage)/100. It is then scaled by the player's damage modifier for the enemy's
    /// element and the leaders' defence product, and reduced by active player buffers. Example:
    /// mAtk 200, iPercent 100, charge 50, rage 0 gives 200 × 2.5 = 500 before modifiers. The result
    /// is kept in mTempAtk for the animation that follows.
    /// </summary>
    public void CalcAtk(float iPercent)
    {
        int aAtk = Mathf.RoundToInt(mAtk * ((iPercent + mNextAtk + mAngryAtk) / 100f));
        // Charge is used up here; the setter also destroys the charge effect.
        mNextAtk = 0;
        // Finds the column of the enemy's element in ExcelElementTable, which indexes both the
        // player's mDelDmgAddition and the leader lookup; if the element has no column, no element
        // scaling happens.
        for (int i = 0; i < PuzzleConst.ExcelElementTable.Length; i++)
        {
            if ((byte)mElement == PuzzleConst.ExcelElementTable[i])
            {
                aAtk = Mathf.RoundToInt(aAtk * Puzzle.Self.mPvEPlayer[0].mDelDmgAddition[i] * GetLeaderDefAdditionCondition(i));
                break;
            }
        }
        aAtk = Puzzle.Self.DoBufferDelAtk(aAtk, mElement);
        int aTemp = Puzzle.Self.mPvEPlayer[0].mHp;
        // HP is clamped at zero so later checks and bar animations never see a negative value.
        Puzzle.Self.mPvEPlayer[0].mHp -= aAtk;
        if (Puzzle.Self.mPvEPlayer[0].mHp < 0)
        {
            Puzzle.Self.mPvEPlayer[0].mHp = 0;
        }
        // Revival: if this hit drops HP to zero from at least mRebornNeedHp percent of max HP, HP
        // is restored to mRebornHp. Example: max 1000 and need 50 give a threshold of 500, so 600
        // HP hit for 700 revives, while 400 HP does not.
        if (Puzzle.Self.mPvEPlayer[0].mHp == 0 && aTemp >= Mathf.RoundToInt(Puzzle.Self.mPvEPlayer[0].mMaxHp * (Puzzle.Self.mPvEPlayer[0].mRebornNeedHp / 100.0f)))
        {
            // Pet buttons that have a revive value play their jump animation to show which pets
            // caused the revival.
            for (int i = 0; i < PuzzleConst.MaxPet + 1; i++)
            {
                if (Puzzle.Self.mPetBtn[i].mRebornHp > 0)
                    StartCoroutine(Puzzle.Self.mPetBtn[i].MoveBtnJump(false));
            }
            Puzzle.Self.mPvEPlayer[0].mHp = Puzzle.Self.mPvEPlayer[0].mRebornHp;
            Puzzle.Self.DoRecoverEffect();
        }
        mTempAtk = aAtk;
    }

    /// <summary>
    /// Applies a fixed amount of damage with HP clamped at zero, skipping element, leader, buffer
    /// and revival handling; used by position damage and direct-damage skills.
    /// </summary>
    public void CalcAtkByValue(int iAtk)
    {
        Puzzle.Self.mPvEPlayer[0].mHp -= iAtk;
        if (Puzzle.Self.mPvEPlayer[0].mHp < 0)
        {
            Puzzle.Self.mPvEPlayer[0].mHp = 0;
        }
        mTempAtk = iAtk;
    }

    /// <summary>
    /// Returns the skill IDs to fire. In a normal turn (ibFirstSkill false) slots are checked in
    /// order and the first that passes both its condition and its use limit is returned alone. With
    /// ibFirstSkill true, every slot of type 3 (battle start) is collected, but a type 1 or 2 slot
    /// met before them ends the scan early. A non-zero iAttackMode reloads the slots first. If
    /// nothing fires and the mode links to another mode, the linked mode is loaded and checked
    /// recursively as a normal turn.
    /// </summary>
    public List<int> CheckUseSkill(ushort iAttackMode, bool ibFirstSkill = false)
    {
        List<int> aIDList = new List<int>();
        aIDList.Clear();
        if (iAttackMode > 0)
        {
            SetAttackCondition(iAttackMode);
        }
        for(int i=0;i<mAttackCondition.Length;i++)
        {
            if (mAttackCondition[i].Condition == 0)
                continue;
            bool aConditionTrue = false;
            switch(mAttackCondition[i].Condition)
            {
                case 1://觸發 時機：回合開始時/發動技能隨機
                    // At battle start, random and HP-based slots are not evaluated; meeting one
                    // returns what has been collected so far.
                    if (ibFirstSkill)
                        return aIDList;
                    if (CheckSkillByRandom(i))
                        aConditionTrue = true;
                    break;
                case 2://觸發 時機：回合開始時/發動技能依照體力
                    if (ibFirstSkill)
                        return aIDList;
                    if (CheckSkillByHp(i))
                        aConditionTrue = true;
                    break;
                case 3://觸發時機：遊戲一開始
                    if (!ibFirstSkill)
                        continue;
                    aConditionTrue = true;
                    break;
                default:
                    continue;
            }
            // Limit 0 means unlimited; otherwise a slot stops firing once LimitValue reaches
            // Limit. Example: Limit 2 fires on two turns, then is skipped.
            if (mAttackCondition[i].Limit > 0 && mAttackCondition[i].LimitValue >= mAttackCondition[i].Limit)
                continue;
            if (aConditionTrue)
            {
                // Both counters advance on each firing; AttackForSkill compares ShowValue with
                // Show to decide whether to show the skill name.
                mAttackCondition[i].LimitValue++;
                mAttackCondition[i].ShowValue++;
                Debug.Log("發動技能ID:"+mAttackCondition[i].Skill);
                // A slot that fires with skill 0 consumes the turn and returns the list without
                // adding itself, which blocks the fallback to the linked mode.
                if (mAttackCondition[i].Skill == 0)
                    return aIDList;
                aIDList.Add(mAttackCondition[i].Skill);
                if (!ibFirstSkill)
                    return aIDList;
            }
        }
        if (aIDList.Count > 0)
            return aIDList;
        // Recursion loads mAttackModelID's slots, and SetAttackCondition replaces mAttackModelID
        // with that mode's own link, so the chain ends at a mode whose link is 0.
        return mAttackModelID > 0 ? CheckUseSkill(mAttackModelID) : aIDList;
    }

    /// <summary>
    /// Multiplies the defence modifiers that each pet button reports for element column iIdx,
    /// ignoring values that are zero or negative. Example: 0.8 and 0.5 give 0.4; with no positive
    /// values the result stays 1.
    /// </summary>
    public float GetLeaderDefAdditionCondition(int iIdx)
    {
        float aDelDmgAddition = 1f;
        for (int i = 0; i < PuzzleConst.MaxPet+1; i++)
        {
            float aAddition = Puzzle.Self.mPetBtn[i].GetLeaderDefAdditionCondition(iIdx);
            if (aAddition > 0)
                aDelDmgAddition *= aAddition;
        }
        return aDelDmgAddition;
    }

    /// <summary>
    /// Plays a normal attack using the damage already applied by CalcAtk; it does nothing while the
    /// countdown is above zero, so callers force it by setting mRemainRound to 0 first.
    /// </summary>
    public IEnumerator Attack()
    {
        if (mRemainRound > 0)
            yield break;
        mRemainRound = EachRoundAtk;
        if (mEffChargeObj != null)
        {
            GameObject.DestroyObject(mEffChargeObj);
            mEffChargeObj = null;
        }
        
        // The rage effect is kept while rage turns remain, so it persists across attacks.
        if (mAngryRound==0 && mEffAngryObj!=null)
        {
            GameObject.DestroyObject(mEffAngryObj);
            mEffAngryObj = null;
        }
        for (int i = 0; i < PuzzleConst.ExcelElementTable.Length; i++)
        {
            if ((byte)mElement == PuzzleConst.ExcelElementTable[i])
            {
                // Pet buttons whose damage modifier for this element is below 1 jump to show they
                // reduced the hit.
                for (int j = 0; j < PuzzleConst.MaxPet + 1;j++ )
                {
                    if (Puzzle.Self.mPetBtn[j].mDelDmgAddition[i] < 1)
                        StartCoroutine(Puzzle.Self.mPetBtn[j].MoveBtnJump(false));   
                }
                break;
            }
        }
        // Player counter effects start with the damage just dealt and run alongside the attack
        // animation, which this coroutine waits on.
        StartCoroutine(Puzzle.Self.DoBufferCounter(mTempAtk));
        StartCoroutine(Puzzle.Self.DoCounter(mIndex,mTempAtk));
        yield return StartCoroutine(AttackAni(true));
        yield break;
    }

    /// <summary>
    /// Shows the hit: the portrait flashes red and squashes to 0.8 then stretches to 1.2, an attack
    /// light flies along a Bezier curve to the player's HP bar, and then the damage text, bar shake
    /// and HP slide play. With ibWaitBlood, the damage label stays for ScaleAnimTime after the bar
    /// finishes and is then hidden.
    /// </summary>
    public IEnumerator AttackAni(bool ibWaitBlood = false)
    {
        // Start point is the portrait's position combined from enemy-group, portrait and anchor x
        // offsets, raised slightly and pushed just in front; the destination takes the same depth
        // so the light moves in one plane.
        Vector3 aSour = Puzzle.Self.mEnemyGroup.transform.localPosition + m2DPic.transform.localPosition + new Vector3(m2DPos.transform.localPosition.x, 0, -0.1f);
        aSour = new Vector3(aSour.x,aSour.y + 0.17f,aSour.z);
        Vector3 aDest = Puzzle.Self.mPvEPlayer[0].BloodPos();
        aDest = new Vector3(aDest.x, aDest.y, aSour.z);
        // Each enemy index owns its own attack light, which is tinted with this enemy's element.
        Puzzle.Self.mAtkLight[mIndex][0].mElement = mElement;
        StartCoroutine(Flicker());
        StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(82, false));

        Vector3 aTempScale = m2DPic.transform.localScale;
        TweenScale.Begin(m2DPic,0.1f,new Vector3(aTempScale.x * 0.8f,aTempScale.y * 0.8f,aTempScale.z));
        yield return new WaitForSeconds(0.1f);
        TweenScale.Begin(m2DPic, 0.1f, new Vector3(aTempScale.x * 1.2f, aTempScale.y * 1.2f, aTempScale.z));
        yield return new WaitForSeconds(0.1f);

        Puzzle.Self.mAtkLight[mIndex][0].gameObject.SetActive(true);
        yield return StartCoroutine(Puzzle.Self.mAtkLight[mIndex][0].DoBezierMove(aSour, aDest, PuzzleConst.AtkLightTime));

        TweenScale.Begin(m2DPic,0.2f,new Vector3(aTempScale.x,aTempScale.y,aTempScale.z));
        // Ends the Flicker loop, which then restores the portrait to white.
        mbFlicker = false;
        StartCoroutine(Puzzle.Self.mPvEPlayer[0].SetBloodDeltaText(-mTempAtk));

        StartCoroutine(Puzzle.Self.mPvEPlayer[0].DoShockBlood());
        StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(28, false));

        yield return StartCoroutine(Puzzle.Self.mPvEPlayer[0].MoveBlood());
        if (ibWaitBlood)
        {
            yield return new WaitForSeconds(ScaleAnimTime);
            Puzzle.Self.mPvEPlayer[0].mBloodDelta.gameObject.SetActive(false);
        }
        yield break;
    }

    /// <summary>
    /// Deals the stored position damage through CalcAtkByValue, shows the Position effect, then
    /// animates the player's HP loss.
    /// </summary>
    public IEnumerator AttackPosition()
    {
        CalcAtkByValue(mPositionDmg);
        StartCoroutine(PlayBuffer(EnemyBehavior.Position));
        StartCoroutine(Puzzle.Self.mPvEPlayer[0].SetBloodDeltaText(-mTempAtk));

        StartCoroutine(Puzzle.Self.mPvEPlayer[0].DoShockBlood());
        StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(28, false));

        yield return StartCoroutine(Puzzle.Self.mPvEPlayer[0].MoveBlood());
    }

    /// <summary>
    /// Only animates the player's HP loss by the stored mTempAtk, so the damage must already be
    /// applied by CalcAtk or CalcAtkByValue.
    /// </summary>
    public IEnumerator AttackValue(int iValue)
    {
        StartCoroutine(Puzzle.Self.mPvEPlayer[0].SetBloodDeltaText(-mTempAtk));

        StartCoroutine(Puzzle.Self.mPvEPlayer[0].DoShockBlood());
        StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(28, false));

        yield return StartCoroutine(Puzzle.Self.mPvEPlayer[0].MoveBlood());
    }

    /// <summary>
    /// Compares two values using the slot's ConditionSymbol: 1 is &gt;, 2 is &gt;=, 3 is ==, 4 is
    /// &lt;=, 5 is &lt;; any other symbol never matches. Example: symbol 5, values 30 and 40 gives
    /// true.
    /// </summary>
    public bool CompareSkill(int iIdx,int iValue1,int iValue2)
    {
        switch (mAttackCondition[iIdx].ConditionSymbol)
        {
            case 1:
                if (iValue1 > iValue2)
                    return true;
                break;
            case 2:
                if (iValue1 >= iValue2)
                    return true;
                break;
            case 3:
                if (iValue1 == iValue2)
                    return true;
                break;
            case 4:
                if (iValue1 <= iValue2)
                    return true;
                break;
            case 5:
                if (iValue1 < iValue2)
                    return true;
                break;
            default:
                return false;
        }
        return false;
    }

    public bool CheckSkillByRandom(int iIdx)
    {
        // Integer Random.Range excludes the upper bound, so the roll is 0 to 99; with symbol 5 and
        // ConditionValue 30 the slot fires on rolls 0 to 29, a 30% chance.
        int aRandom = UnityEngine.Random.Range(0,100);
        if (CompareSkill(iIdx, aRandom, mAttackCondition[iIdx].ConditionValue))
        {
            return true;
        }
        return false;
    }

    public bool CheckSkillByHp(int iIdx)
    {
        // ConditionValue is a percentage of max HP. Example: max HP 5000 and value 30 give a
        // threshold of 1500, so symbol 4 fires at or below 1500 HP.
        if (CompareSkill(iIdx, mHp, Mathf.RoundToInt(mMaxHp * (mAttackCondition[iIdx].ConditionValue/100f))))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Shuffles the list in place by swapping each position with a random index from 0 to Count-2,
    /// and returns the same list object.
    /// </summary>
    private List<byte> ListRandom(List<byte> myList)
    {
        int aRandomCol = 0;
        byte aTempCol;
        for (int i = 0; i < myList.Count; i++)
        {
            aRandomCol = UnityEngine.Random.Range(0, myList.Count - 1);
            if (aRandomCol != i)
            {
                aTempCol = myList[i];
                myList[i] = myList[aRandomCol];
                myList[aRandomCol] = aTempCol;
            }
        }
        return myList;
    } 

    /// <summary>
    /// Seals pets for skill type 2 and returns the sealed button indexes, or null when nothing was
    /// sealed, which makes AttackForSkill fall back to a normal attack. The target count comes from
    /// Range(BindMin, BindMax), which excludes BindMax for integers; zero yields null.
    /// </summary>
    public List<byte> BindPet(rMonSkillType iMonSkill)
    {
        List<byte> aList = new List<byte>();
        aList.Clear();
        int aTargetNum = UnityEngine.Random.Range(iMonSkill.BindMin, iMonSkill.BindMax);
        if (aTargetNum == 0)
            return null;
        if (iMonSkill.limit == 1)    //不能重複封印,如果有任何已經封印的就不新增
        {
            for (int i = 0; i < PuzzleConst.MaxPet+1; i++)
            {
                if (Puzzle.Self.mPetBtn[i].mBindNum > 0)    //有封印
                    return null;
            }
        }
        for (int i = 0; i < PuzzleConst.MaxPet + 1; i++)
        {
            // Empty pet slots (mNpcID 0) are never targeted.
            if (Puzzle.Self.mPetBtn[i].mNpcID==0)
                continue;
            // BindTarget 6 accepts any pet, 1 to 5 select pets of that ExcelElementTable element,
            // and 0 or other values select none.
            if (iMonSkill.BindTarget == 6)  //隨機
            {
                aList.Add((byte)i);
            }
            else if (iMonSkill.BindTarget > 0)
            {
                if ((int)Puzzle.Self.mPetBtn[i].mElement == PuzzleConst.ExcelElementTable[iMonSkill.BindTarget - 1])
                {
                    aList.Add((byte)i);
                }
            }
        }
        if (aList.Count == 0)
            return null;
        aList = ListRandom(aList);
        // After shuffling, entries beyond the target count are removed. Example: 4 candidates and
        // a target of 2 leave the first 2 shuffled entries.
        for (int i = aList.Count - 1; i >= aTargetNum; i--)
        {
            aList.RemoveAt(i);
        }
        for (int i = 0; i < aList.Count;i++)
        {
            // Seal length includes BindTurnsMax because the upper bound is incremented; it adds to
            // any seal already present.
            int aTurn = UnityEngine.Random.Range(iMonSkill.BindTurnsMin, iMonSkill.BindTurnsMax+1);
            if (Puzzle.Self.mPetBtn[aList[i]].mNpcID > 0)
                Puzzle.Self.mPetBtn[aList[i]].mBindNum += aTurn;
        }
        // Leader skills are recalculated because sealed pets change which leader effects apply.
        Puzzle.Self.ResetAllLeaderSkill();
        return aList;
    }

    /// <summary>
    /// Shows the skill name banner at this enemy's horizontal position for one second, sliding the
    /// label in 20 units while it fades in. If the banner object is missing, only the sound plays.
    /// </summary>
    private IEnumerator ShowSkillName(rMonSkillType iMonSkill)
    {
        StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(88, false));
        if (Puzzle.Self.mEnemySkillText != null)
        {
            Puzzle.Self.mEnemySkillText.SetActive(true);
            UISprite aSkillSprite = Puzzle.Self.mEnemySkillText.FindChild("Sprite (Jewelry_skillbk01a)").GetComponent<UISprite>();
            // Enemy x is its own local x plus its parent's, the same frame the banner uses.
            aSkillSprite.transform.localPosition = new Vector3(base.transform.localPosition.x + base.transform.parent.localPosition.x,
                                                                            aSkillSprite.transform.localPosition.y,
                                                                            aSkillSprite.transform.localPosition.z);
            UILabel aSkillLabel = Puzzle.Self.mEnemySkillText.FindChild("word_Player").GetComponent<UILabel>();
            aSkillLabel.text = iMonSkill.SkillName;
            aSkillLabel.transform.localPosition = new Vector3(base.transform.localPosition.x + base.transform.parent.localPosition.x,
                                                                            aSkillLabel.transform.localPosition.y,
                                                                            aSkillLabel.transform.localPosition.z);
            aSkillLabel.gameObject.transform.localPosition = aSkillLabel.gameObject.transform.localPosition - new Vector3(20f, 0f, 0f);
            TweenPosition.Begin(aSkillLabel.gameObject, 0.2f, aSkillLabel.gameObject.transform.localPosition + new Vector3(20f, 0f, 0f));
            TweenAlpha.Begin(aSkillLabel.gameObject, 0, 0);
            TweenAlpha.Begin(aSkillLabel.gameObject, ScaleAnimTime, 1);
            yield return new WaitForSeconds(1f);
            Puzzle.Self.mEnemySkillText.SetActive(false);
        }
        yield break;
    }
    /// <summary>
    /// Spawns the charge effect under the enemy and after one second shrinks three named particle
    /// emitters. If a child or component is missing, or the effect was destroyed and the field
    /// nulled during the wait, the exception is caught and swallowed.
    /// </summary>
    private IEnumerator AddNextAtk()
    {
        mEffChargeObj = MonoSingleton<RMS>.Inst.ResLoad("Eff_charge");
        mEffChargeObj.transform.parent = this.transform;
        mEffChargeObj.transform.localPosition = Vector3.zero;
        mEffChargeObj.transform.localScale = Vector3.one;
        mEffChargeObj.SetActive(true);
        StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(90, false));
        yield return new WaitForSeconds(1f);
        try
        {
            mEffChargeObj.transform.FindChild("CIR").GetComponent<ParticleEmitter>().minSize = 0.01f;
            mEffChargeObj.transform.FindChild("CIR").GetComponent<ParticleEmitter>().maxSize = 0.02f;
            mEffChargeObj.transform.FindChild("line").GetComponent<ParticleEmitter>().minSize = 0.4f;
            mEffChargeObj.transform.FindChild("line").GetComponent<ParticleEmitter>().maxSize = 0.6f;
            mEffChargeObj.transform.FindChild("StarsInAir").GetComponent<ParticleEmitter>().minSize = 0.05f;
            mEffChargeObj.transform.FindChild("StarsInAir").GetComponent<ParticleEmitter>().maxSize = 0.06f;
        }
        catch { }
        yield break;
    }

    /// <summary>
    /// Same sequence as AddNextAtk, but for the rage effect held in mEffAngryObj.
    /// </summary>
    private IEnumerator AddAngryAtk()
    {
        mEffAngryObj = MonoSingleton<RMS>.Inst.ResLoad("Eff_charge");
        mEffAngryObj.transform.parent = this.transform;
        mEffAngryObj.transform.localPosition = Vector3.zero;
        mEffAngryObj.transform.localScale = Vector3.one;
        mEffAngryObj.SetActive(true);
        StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(90, false));
        yield return new WaitForSeconds(1f);
        try
        {
            mEffAngryObj.transform.FindChild("CIR").GetComponent<ParticleEmitter>().minSize = 0.01f;
            mEffAngryObj.transform.FindChild("CIR").GetComponent<ParticleEmitter>().maxSize = 0.02f;
            mEffAngryObj.transform.FindChild("line").GetComponent<ParticleEmitter>().minSize = 0.4f;
            mEffAngryObj.transform.FindChild("line").GetComponent<ParticleEmitter>().maxSize = 0.6f;
            mEffAngryObj.transform.FindChild("StarsInAir").GetComponent<ParticleEmitter>().minSize = 0.05f;
            mEffAngryObj.transform.FindChild("StarsInAir").GetComponent<ParticleEmitter>().maxSize = 0.06f;
        }
        catch { }
        yield break;
    }
    /// <summary>
    /// Runs one skill record from the monster skill file according to its SkillType. Skills that
    /// cannot take effect, such as a second charge, a rage while rage is active or a seal with no
    /// target, fall back to a normal 100% attack that runs while this coroutine waits only the
    /// light's travel time. An unknown skill ID ends without effect, while the countdown has
    /// already been restarted.
    /// </summary>
    public IEnumerator AttackForSkill(int iSkill)
    {
        // Restarts the countdown when this skill is the turn's attack, so the next one is
        // scheduled.
        if (mRemainRound == 0)
        {
            mRemainRound = EachRoundAtk;
        }
        bool bShowSkillName = true;
        for (int i = 0; i < mAttackCondition.Length; i++)
        {
            if (mAttackCondition[i].Skill == iSkill)
            {
                // Show 0 means the name is always shown. Otherwise it is shown for the first Show
                // uses: ShowValue was already incremented in CheckUseSkill, hence the -1. Example:
                // Show 2 shows on uses 1 and 2 and hides from use 3.
                if (mAttackCondition[i].Show == 0)
                    break;
                if (mAttackCondition[i].Show > 0 && mAttackCondition[i].ShowValue - 1 >= mAttackCondition[i].Show)
                {
                    bShowSkillName = false;
                    break;
                }
            }
        }
        rMonSkillType aMonSkill = GLoadFileMgr.pMonSkillFile.GetRecordByID(iSkill);
        if (aMonSkill == null)
            yield break;
        switch (aMonSkill.SkillType)
        {
            case 1: //傷害性技能
                if (bShowSkillName)
                    yield return StartCoroutine(ShowSkillName(aMonSkill));
                // Hits Frequency times; each hit zeroes the countdown, because Attack otherwise
                // returns without attacking.
                for (int i = 0; i < aMonSkill.Frequency; i++)
                {
                    mRemainRound = 0;   //強制發動
                    CalcAtk(aMonSkill.percent);
                    yield return StartCoroutine(Attack());
                }
                break;
            case 2: //封印技
                List<byte> aPetList = BindPet(aMonSkill);
                if (aPetList == null)   //沒有目標(封印)或是封印次數已經滿了(大魔王)
                {
                    mRemainRound = 0;   //強制發動
                    CalcAtk(100f);
                    StartCoroutine(Attack());
                    yield return new WaitForSeconds(PuzzleConst.AtkLightTime);
                }
                else
                {
                    if (bShowSkillName)
                        yield return StartCoroutine(ShowSkillName(aMonSkill));
                    for (int i = 0; i < aPetList.Count; i++)
                    {
                        if (Puzzle.Self.mPetBtn[aPetList[i]].mNpcID > 0 && Puzzle.Self.mPetBtn[aPetList[i]].mBindNum > 0)
                        {
                            Puzzle.Self.mBindEff[aPetList[i]].SetActive(true);
                            Puzzle.Self.mBindEff[aPetList[i]].transform.localPosition = this.transform.localPosition + this.transform.parent.localPosition + new Vector3(0, 0, -10);
                            TweenPosition.Begin(Puzzle.Self.mBindEff[aPetList[i]].gameObject, 0.4f, Puzzle.Self.mPetBtn[aPetList[i]].transform.localPosition + Puzzle.Self.mPetBtn[aPetList[i]].transform.FindChild("Background/Background").transform.localPosition);
                        }
                    }
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(89, false));
                    for (int i = 0; i < aPetList.Count; i++)
                    {
                        if (Puzzle.Self.mPetBtn[aPetList[i]].mNpcID > 0 && Puzzle.Self.mPetBtn[aPetList[i]].mBindNum > 0)
                        {
                            Puzzle.Self.mBindEff[aPetList[i]].SetActive(false);
                            Puzzle.Self.mPetBtn[aPetList[i]].transform.FindChild("Bind").gameObject.SetActive(true);
                        }
                    }
                }
                break;
            case 3: //恢復技 recover 恢復HP百分比
                if (bShowSkillName)
                    yield return StartCoroutine(ShowSkillName(aMonSkill));
                GameObject aRecoverHpObj = MonoSingleton<RMS>.Inst.ResLoad("Eff_BackBlood");
                aRecoverHpObj.transform.parent = this.transform;
                aRecoverHpObj.transform.localPosition = Vector3.zero;
                aRecoverHpObj.transform.localScale = Vector3.one;
                aRecoverHpObj.SetActive(true);
                StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(100, false));
                // Heals a percentage of max HP, clamped to max. Example: max 2000 and recover 25
                // heal 500, so 1800 HP becomes 2000.
                int aRecoverHp = Mathf.RoundToInt(mMaxHp * (aMonSkill.recover/100f));
                mHp += aRecoverHp;
                if (mHp > mMaxHp)
                    mHp = mMaxHp;
                StartCoroutine(MoveBlood());
                break;
            case 4: //集氣技 percent 下一次攻擊增減
                // Charge only stacks once; with a charge already pending this turn becomes a plain
                // attack, which consumes the charge in CalcAtk.
                if (mNextAtk == 0)
                {
                    if (bShowSkillName)
                        yield return StartCoroutine(ShowSkillName(aMonSkill));
                    mNextAtk = aMonSkill.percent;
                }
                else
                {
                    mRemainRound = 0;   //強制發動
                    CalcAtk(100f);
                    StartCoroutine(Attack());
                    yield return new WaitForSeconds(PuzzleConst.AtkLightTime);
                }
                break;
            case 5: //緩衝技
                if (bShowSkillName)
                    yield return StartCoroutine(ShowSkillName(aMonSkill));
                break;
            case 6: //屬性封印技
                // ExcelElementTable[BindTarget-1] names the element to seal; CheckElementToNone
                // decides whether sealing it is possible, else a normal attack runs.
                if (Puzzle.Self.CheckElementToNone((PuzzleConst.eElement)PuzzleConst.ExcelElementTable[aMonSkill.BindTarget - 1]))
                {
                    if (bShowSkillName)
                        yield return StartCoroutine(ShowSkillName(aMonSkill));
                    yield return StartCoroutine(Puzzle.Self.ChangePlayerElement((PuzzleConst.eElement)PuzzleConst.ExcelElementTable[aMonSkill.BindTarget - 1], PuzzleConst.eElement.CantUse));
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    mRemainRound = 0;   //強制發動
                    CalcAtk(100f);
                    StartCoroutine(Attack());
                    yield return new WaitForSeconds(PuzzleConst.AtkLightTime);
                }
                break;
            case 7: //狂暴技 percent 攻擊力增加比例 Frequency 隔幾回合後會有動作
                // Rage starts only when none is active: Frequency becomes its turn count and
                // percent its attack bonus.
                if (mAngryRound == 0)
                {
                    if (bShowSkillName)
                        yield return StartCoroutine(ShowSkillName(aMonSkill));
                    mAngryRound = aMonSkill.Frequency;
                    mAngryAtk = aMonSkill.percent;
                }
                else
                {
                    mRemainRound = 0;   //強制發動
                    CalcAtk(100f);
                    StartCoroutine(Attack());
                    yield return new WaitForSeconds(PuzzleConst.AtkLightTime);
                }
                break;
            case 8: //集中技 percent 可自訂攻擊倍率
                if (bShowSkillName)
                    yield return StartCoroutine(ShowSkillName(aMonSkill));
                mRemainRound = 0;   //強制發動
                // Equals CalcAtk(percent), so percent acts directly as the attack multiplier in
                // percent. Example: 250 deals 2.5 times attack.
                CalcAtk(100f * (aMonSkill.percent/100f));
                StartCoroutine(Attack());
                yield return new WaitForSeconds(PuzzleConst.AtkLightTime);
                break;
            case 9: //反彈技 percent 反彈技回復技能的再次發動前可發動回合數
                if (bShowSkillName)
                    yield return StartCoroutine(ShowSkillName(aMonSkill));
                //刪除被魔王減益的異常狀態
                for (int i = 0; i < Puzzle.MAXBUFFERNUM; i++)
                {
                    if (Puzzle.Self.mBuffer[i].ID != 0)
                    {
                        if (Puzzle.Self.CheckBufferIsAnti(Puzzle.Self.mBuffer[i].BufferID))
                        {
                            Puzzle.Self.RemoveBuffer(Puzzle.Self.mBuffer[i].ID);
                        }
                    }
                }
                mBufferAntiCD = aMonSkill.percent;
                StartCoroutine(PlayBuffer(EnemyBehavior.Shield));
                break;
            case 10:    //連續攻擊技 Frequency 下回合發動 percent 發動技能編號
                if (bShowSkillName)
                    yield return StartCoroutine(ShowSkillName(aMonSkill));
                // Delays the next attack by Frequency turns and queues the skill ID stored in
                // percent for the caller to run.
                mRemainRound = aMonSkill.Frequency;
                mNextSkill = aMonSkill.percent;
                break;
            case 101:   //位置銷毀技 percent 位置傷害值(自訂HP%)
                if (bShowSkillName)
                    yield return StartCoroutine(ShowSkillName(aMonSkill));
                // Damage is truncated to an integer. Example: player max HP 3000 and percent 15
                // give 450 per position hit.
                mPositionDmg = (int)(Puzzle.Self.mPvEPlayer[0].mMaxHp * (aMonSkill.percent / 100f));
                break;
            case 102:   //速擊技 INT 秒數
                if (bShowSkillName)
                    yield return StartCoroutine (ShowSkillName(aMonSkill));
                // Sets the global drag time from INT, which affects the whole board rather than
                // this enemy alone; the effect plays only when the name is shown.
                PuzzleConst.DragSetTime = aMonSkill.INT;
                mBufferAy.Add("Jewelry_icon_12a");
                if (bShowSkillName)
                    StartCoroutine(PlayBuffer(EnemyBehavior.FastPlay));
                break;
            case 103:   //反擊技 percent 反擊傷害值(自訂CD%)
                if (bShowSkillName)
                    yield return StartCoroutine(ShowSkillName(aMonSkill));
                mCounterPercent = aMonSkill.percent/100f;
                break;
            case 104:   //炸彈技 INT 炸彈的傷害
                if (bShowSkillName)
                    yield return StartCoroutine(ShowSkillName(aMonSkill));
                mBombAtk = aMonSkill.INT;
                break;
            case 105:   //直接傷害技 percent 固定傷害百分比
                if (bShowSkillName)
                    yield return StartCoroutine(ShowSkillName(aMonSkill));
                // Direct damage is a percentage of the player's max HP and ignores element and
                // buffer modifiers.
                CalcAtkByValue((int)(Puzzle.Self.mPvEPlayer[0].mMaxHp*(aMonSkill.percent/100f)));
                yield return StartCoroutine(AttackAni(true));
                break;
            case 106://免疫屬性技 percent是減少幾%傷害 BindTarget 屬性
                if (bShowSkillName)
                    yield return StartCoroutine(ShowSkillName(aMonSkill));
                // BindTarget 0 shows the name but sets no shield.
                if (aMonSkill.BindTarget > 0)
                {
                    mElementShield = (PuzzleConst.eElement)PuzzleConst.ExcelElementTable[aMonSkill.BindTarget-1];
                    mShieldDelAtk = aMonSkill.percent/100f;
                }
                break;
            case 107://固定連擊傷害消失技 Frequency是幾Combo才消失 INT是減少的比例%
                if (bShowSkillName)
                    yield return StartCoroutine(ShowSkillName(aMonSkill));
                mComboShield = aMonSkill.Frequency;
                mComboShieldINT = aMonSkill.INT;
                break;
            case 108:
                // Converts player elements from the BindTarget column to the INT column; both must
                // be non-zero, and nothing, not even the name, is shown unless CheckElementToNone
                // allows the conversion.
                if(aMonSkill.BindTarget>0&&aMonSkill.INT>0)
                {
                    PuzzleConst.eElement aFromElement = (PuzzleConst.eElement)PuzzleConst.ExcelElementTable[aMonSkill.BindTarget - 1];
                    PuzzleConst.eElement aTranElement = (PuzzleConst.eElement)PuzzleConst.ExcelElementTable[aMonSkill.INT - 1];
                    if (Puzzle.Self.CheckElementToNone(aFromElement))
                    {
                        if (bShowSkillName)
                            yield return StartCoroutine(ShowSkillName(aMonSkill));
                        yield return StartCoroutine(Puzzle.Self.ChangePlayerElement(aFromElement, aTranElement));
                    }
                }
                break;
        }
        yield break;
    }

    /// <summary>
    /// Alternates the portrait between white and red every 0.05 seconds until AttackAni clears
    /// mbFlicker; returns immediately if the portrait has no UITexture.
    /// </summary>
    private IEnumerator Flicker()
    {
        mbFlicker = true;
        bool   aFlag   = false;
        UITexture aTexture = m2DPic.GetComponent<UITexture>();
        if (aTexture == null)
            yield break;
        while (true)
        {
            if (!mbFlicker)
                break;
            if (!aFlag)
            {
                aTexture.color = Color.white;
            }
            else
            {
                aTexture.color = Color.red;
            }
            aFlag = !aFlag;
            yield return new WaitForSeconds(0.05f);
        }
        aTexture.color = Color.white;
    }
    
    /// <summary>
    /// Keeps the countdown label white while more than one turn remains; at one turn it spends 0.15
    /// seconds white and 0.15 red in each cycle. At zero both waits last no time, so the label
    /// switches colour on each pass. Runs until the enemy object is deactivated.
    /// </summary>
    private IEnumerator RoundFlicker()
    {
        while (transform.gameObject.activeSelf)
        {
            mRemainRoundText.color = Color.white;
            if (mRemainRoundText.text.ToInt() > 1)
            {
                yield return new WaitForEndOfFrame();
            }
            else
            {
                yield return new WaitForSeconds(mRemainRoundText.text.ToInt() * 0.15f);
                mRemainRoundText.color = Color.red;
                yield return new WaitForSeconds(mRemainRoundText.text.ToInt() * 0.15f);
            }
        }
    }

    /// <summary>
    /// Snaps the countdown text to twice its resting scale and shrinks it linearly over
    /// ScaleAnimTime, then sets it exactly to rest to remove frame-time error. Example: (70,60)
    /// shrinks by (35,30) over 0.3 seconds.
    /// </summary>
    public IEnumerator RoundAnim()
    {
        mRemainRoundText.transform.localScale = OrigRoundSacle * 2;
        Vector3 aSacleV = -OrigRoundSacle/ScaleAnimTime;
        float aTime = 0.0f;
        yield return true;
        while (aTime < ScaleAnimTime)
        {
            aTime += Time.deltaTime;
            mRemainRoundText.transform.localScale += aSacleV * Time.deltaTime;
            yield return true;
        }
        mRemainRoundText.transform.localScale = OrigRoundSacle;

    }

    /// <summary>
    /// Pulses the countdown text between white and red by driving its green and blue channels with
    /// FunMono.Sin values; each half-pulse lasts 0.3 × min(turns left, 5) seconds, so 2 turns give
    /// 0.6 seconds. Loops while the enemy has an NPC ID.
    /// </summary>
    public IEnumerator FlashCD()
    {
        if (mRemainRoundText == null)
            yield break;
        float aTime = ScaleAnimTime;
        Color aColor = new Color(1,1,1,1);
        while (mNpcID != 0)
        {
            foreach (float aSin in FunMono.Sin(0, 90, aTime * Mathf.Min(mRemainRound, 5)))
            {
                aColor.g = aSin;
                aColor.b = aSin;
                mRemainRoundText.color = aColor;
                yield return true;
            }
            foreach (float aSin in FunMono.Sin(90, 0, aTime * Mathf.Min(mRemainRound, 5)))
            {
                aColor.g = aSin;
                aColor.b = aSin;
                mRemainRoundText.color = aColor;
                yield return true;
            }
        }
    }
    
    /// <summary>
    /// Slides the HP bar from the displayed value mNewHp to the real mHp, writing each step back to
    /// mNewHp so an interrupted slide resumes from where it stopped. When HP is zero at the end, it
    /// plays the death sequence: experience reward, fade-out, coin and ball drops, then Clear.
    /// </summary>
    public override IEnumerator MoveBlood()
    {
        // An enemy already shown as dead is left alone, so repeated calls do not replay death.
        if (mHp == 0 && mNewHp == 0)
            yield break;
        mIsMoveBlood = true;
        mbDie = false;
        if (mHp == mNewHp)
        {
            mBlood.sliderValue = mNewHp / mMaxHp;
        }
        else
        {
            foreach (int aNewHp in FunMono.Line((int)mNewHp, mHp, PuzzleConst.BloodMoveTime))
            {
                mNewHp = aNewHp;
                mBlood.sliderValue = (float)aNewHp / (float)mMaxHp;
                if (mIsMoveBlood)
                {
                    yield return true;
                }
                else
                {
                    yield break;
                }
            }
        }
        if (mHp == 0)
        {
            mbDie = true;
            // Experience comes from the monster record of mMonsterID and is added to the battle
            // total once the bar reaches zero.
            rMonsterType aVotaryMon = GLoadFileMgr.pMonsterFile.GetRecordByID(mMonsterID);
            if (aVotaryMon != null)
            {
                Puzzle.Self.mExp += aVotaryMon.Exp;
            }
            TweenAlpha.Begin(m2DPic, 0.5f, 0);
            TweenAlpha.Begin(mBloodObj, 0.5f, 0);
            TweenAlpha.Begin(mRoundLabel, 0.5f, 0);
            TweenAlpha.Begin(mRemainRoundText.gameObject, 0.5f, 0);
            yield return new WaitForSeconds(0.5f);
            // Coins drop only when the stage data gives money for this slot in the current round
            // and the enemy is still active.
            if (PuzzleStage.Self.mStage.DataAy[PuzzleStage.Self.mRound][mIndex].Money > 0 && gameObject.activeSelf)
            {
                StartCoroutine(DoCoinEffect());
                StartCoroutine(Puzzle.Self.DoEnemyDropMoney(PuzzleStage.Self.mStage.DataAy[PuzzleStage.Self.mRound][mIndex].Money));
            }
            yield return new WaitForSeconds(0.75f);
            // Ball or egg made by SetNPCID is revealed and looped; drop types 2 to 4 also play an
            // extra sound.
            if (mBallEgg != null)
            {
                mBallEgg.SetActive(true);
                mBallEgg.transform.FindChild("Ball").animation.wrapMode = WrapMode.Loop;
                mBallEgg.transform.FindChild("Ball").animation.Play("Yuanchi_act");
                if (PuzzleStage.Self.mStage.DataAy[PuzzleStage.Self.mRound][mIndex].Drop >= 2 && PuzzleStage.Self.mStage.DataAy[PuzzleStage.Self.mRound][mIndex].Drop <= 4)
                {
                    GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(73, false));
                }
            }
            yield return new WaitForSeconds(0.5f);
            // Clear deactivates the enemy and its 2D anchor; mIsMoveBlood is cleared only after
            // it, so waiting code sees the whole death sequence.
            Clear();
            mIsMoveBlood = false;
            UpdatePos();
        }
        else
        {
            mIsMoveBlood = false;
        }
    }

    /// <summary>
    /// Spawns a copy of the shared coin effect under the portrait.
    /// </summary>
    public IEnumerator DoCoinEffect()
    {
        StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(69, false));
        GameObject aCoinEff = Instantiate(Puzzle.Self.mCoinsEffect) as GameObject;
        aCoinEff.transform.parent        = m2DPic.transform;
        aCoinEff.transform.localPosition = Vector3.zero;
        aCoinEff.transform.localScale    = Vector3.zero;
        aCoinEff.SetActive(true);
        yield break;
    }

    /// <summary>
    /// Shows the token and bounces it using |sin(2πt/T)| for T = 0.5 s, giving two hops up to 100
    /// units. Example: the first peak is at t = 0.125 s. mIsAnim stays set until it lands back at
    /// the origin.
    /// </summary>
    public IEnumerator TokenBorn()
    {
        mIsAnim = true;
        mToken.transform.localPosition = TokenOrigPos;
        mToken.gameObject.SetActive(true);

        float aMaxHigh = TokenHighPos.y - TokenOrigPos.y;
        float aTime    = 0;
        yield return true;
        while (aTime < TokenBornTime)
        {
            aTime += Time.deltaTime;
            mToken.transform.localPosition = TokenOrigPos + new Vector3(0, aMaxHigh * Mathf.Abs(Mathf.Sin(Mathf.PI * 2 * aTime / TokenBornTime)), 0);
            yield return true;
        }
        mToken.transform.localPosition = TokenOrigPos;
        mIsAnim = false;
    }

    /// <summary>
    /// Flies the token on a quadratic Bezier from its position to the token counter and then adds
    /// one token. The counter lives on the 2D camera, so its position goes to screen space and back
    /// through the 3D camera at the token's distance.
    /// </summary>
    public IEnumerator TokenGet()
    {
        mIsAnim = true;
        mToken.transform.localPosition = TokenOrigPos;
        yield return true;

        Vector3 aSour = mToken.transform.position + new Vector3(0, 0, -0.1f);
        Vector3 aDest = Puzzle.Self.mTokenNumText.gameObject.transform.position;
        {
            aDest = Puzzle.Self.m2DCamera.WorldToScreenPoint(aDest);
            aDest = Puzzle.Self.m3DCamera.ScreenToWorldPoint(new Vector3(aDest.x, aDest.y, Vector3.Distance(Puzzle.Self.m3DCamera.transform.position, aSour)));
        }
        // Control point takes the higher of the two y values, so the path arcs over rather than
        // dipping.
        Vector3 aCurvePos = new Vector3(aSour.x, Mathf.Max(aSour.y, aDest.y), aSour.z);
        float aTime = 0;
        yield return false;
        while (aTime < GetDropTime)
        {
            aTime += Time.deltaTime;
            mToken.transform.position = Extension.QuBezier(aSour, aDest, aCurvePos, aTime / GetDropTime);
            yield return false;
        }
        mToken.transform.position = aDest;
        mToken.gameObject.SetActive(false);

        Puzzle.Self.mTokenNum++;
        mIsAnim = false;
    }

    /// <summary>
    /// Opens the chest and adds the money to the total at once; the text counts up over
    /// ScaleAnimTime while rising from TreasureStart to TreasureEnd over GetDropTime, then both are
    /// hidden.
    /// </summary>
    public IEnumerator TreasureGet(int aMoney)
    {
        float aTime = GetDropTime;
        mTreasure.SetActive(true);
        mTreasureText.gameObject.SetActive(true);

        mTreasure.animation.Play("Treasure BOX OPEN", PlayMode.StopSameLayer);
        Puzzle.Self.mMoney += aMoney;
        StartCoroutine(Puzzle.Self.DoMoneyMove(ScaleAnimTime));

        StartCoroutine(TreasureMove(aMoney, ScaleAnimTime));
        foreach (Vector3 aPos in FunMono.Line(TreasureStart, TreasureEnd, aTime) )
        {
            mTreasureText.transform.localPosition = aPos;
            yield return true;
        }

        mTreasure.SetActive(false);
        mTreasureText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Writes "+n" for each value FunMono.Line yields between 0 and aMoney over aTime.
    /// </summary>
    public IEnumerator TreasureMove(int aMoney, float aTime)
    {
        foreach (int aM in FunMono.Line(0, aMoney, aTime))
        {
            mTreasureText.text = "+" + aM.ToString();
            
            yield return true;
        }
    }
    
    /// <summary>
    /// Moves the 3D body along a line each frame while keeping it facing the camera and the 2D
    /// widgets over it; the walk animation switches to idle at the end.
    /// </summary>
    public IEnumerator Walk(Vector3 aDest, float aTime)
    {
        Vector3 aSour = transform.position;
        StartCoroutine(mAvatar.PlayAnim(eSangoAnim.Walk));
        foreach (Vector3 aPos in FunMono.Line(aSour, aDest, aTime))
        {
            transform.position = aPos;
            FaceCamera();
            Update2DPos();
            yield return true;
        }
        StartCoroutine(mAvatar.PlayAnim(eSangoAnim.Idle));
    }

    /// <summary>
    /// Same per-frame update as Walk, but along a FunMono.SinY arc of height aHigh, ending in
    /// PlayIdle so a weak enemy stays in its weak pose.
    /// </summary>
    public IEnumerator JumpBack(Vector3 aDest, float aHigh, float aTime)
    {
        Vector3 aSour = transform.position;
        StartCoroutine(mAvatar.PlayAnimTime(eSangoAnim.Jump, aTime));
        foreach (Vector3 aPos in FunMono.SinY(aSour, aDest, aHigh, aTime))
        {
            transform.position = aPos;
            FaceCamera();
            Update2DPos();
            yield return true;
        }
        PlayIdle();
    }

    /// <summary>
    /// Cycles the status icons in mBufferAy, one every 3 seconds, until the enemy dies, then hides
    /// the sprite. The timer starts at 3, so the first icon appears on the first frame the list is
    /// non-empty.
    /// </summary>
    public IEnumerator ChangeIcon()
    {
        int aIndex = 0;
        float aFlashTime = 3;
        UISprite mSprite = mRoundLabel.transform.FindChild("Sprite_MonBuffer").GetComponent<UISprite>();
        while (!mbDie)
        {
            if (mBufferAy.Count == 0)
            {
                yield return new WaitForEndOfFrame();
                continue;
            }
            aFlashTime += Time.deltaTime;
            if (aFlashTime <= 3f)
            {
                yield return new WaitForEndOfFrame();
                continue;
            }
            aFlashTime = 0f;
            if (!mSprite.gameObject.activeSelf)
            {
                mSprite.gameObject.SetActive(true);
            }
            // Index wraps to 0 after the last entry. Example: with 3 icons the order is 0, 1, 2,
            // 0.
            mSprite.spriteName = mBufferAy[aIndex++];
            if (aIndex == mBufferAy.Count)
                aIndex = 0;
            yield return new WaitForEndOfFrame();
        }
        mSprite.gameObject.SetActive(false);
    }

    /// <summary>
    /// Plays the visual for an enemy behaviour: a particle effect under the enemy, then the icon
    /// texture flashed to full alpha and faded out over one second. Counter, Position and Boom wait
    /// a second before the icon, and Position and Boom add a second effect; None, FirstAttack,
    /// Combo, ElementShield and AttackShield show nothing.
    /// </summary>
    public IEnumerator PlayBuffer(EnemyBehavior iBehavior)
    {
        switch (iBehavior)
        {
            case EnemyBehavior.None:
                break;
            case EnemyBehavior.Counter:
                GameObject aEff1 = MonoSingleton<RMS>.Inst.ResLoad("skill0001");
                aEff1.SetActive(true);
                aEff1.transform.parent = this.transform;
                aEff1.transform.localPosition = Vector3.zero;
                aEff1.transform.localScale = new Vector3(2, 2, 2);
                yield return new WaitForSeconds(1f);
                TweenAlpha.Begin(mBufferObj,0,1);
                mBufferTexure.mainTexture = Resources.Load("Picture/Skill/Skill_icon_ActBack") as Texture;
                mBufferTexure.transform.localPosition = new Vector3(0, m2DPic.transform.localPosition.y, -10f);
                mBufferTexure.MakePixelPerfect();
                TweenAlpha.Begin(mBufferObj, 1, 0);
                break;
            case EnemyBehavior.Position:
                GameObject aEff2 = MonoSingleton<RMS>.Inst.ResLoad("skill0001");
                aEff2.SetActive(true);
                aEff2.transform.parent = this.transform;
                aEff2.transform.localPosition = Vector3.zero;
                aEff2.transform.localScale = new Vector3(2, 2, 2);
                yield return new WaitForSeconds(1f);
                TweenAlpha.Begin(mBufferObj, 0, 1);
                mBufferTexure.mainTexture = Resources.Load("Picture/Skill/Skill_icon_Poison") as Texture;
                mBufferTexure.transform.localPosition = new Vector3(0, m2DPic.transform.localPosition.y, -10f);
                mBufferTexure.MakePixelPerfect();
                TweenAlpha.Begin(mBufferObj, 1, 0);
                GameObject aEff3 = MonoSingleton<RMS>.Inst.ResLoad("skill0003");
                aEff3.SetActive(true);
                aEff3.transform.parent = this.transform;
                aEff3.transform.localPosition = Vector3.zero;
                aEff3.transform.localScale = new Vector3(2, 2, 2);
                break;
            case EnemyBehavior.FirstAttack:
                break;
            case EnemyBehavior.Shield:
                GameObject aEff4 = MonoSingleton<RMS>.Inst.ResLoad("skill0005");
                aEff4.SetActive(true);
                aEff4.transform.parent = this.transform;
                aEff4.transform.localPosition = Vector3.zero;
                aEff4.transform.localScale = new Vector3(2, 2, 2);
                TweenAlpha.Begin(mBufferObj, 0, 1);
                mBufferTexure.mainTexture = Resources.Load("Picture/Skill/Skill_icon_noUse") as Texture;
                mBufferTexure.transform.localPosition = new Vector3(0, m2DPic.transform.localPosition.y, -10f);
                mBufferTexure.MakePixelPerfect();
                TweenAlpha.Begin(mBufferObj, 1, 0);
                break;
            case EnemyBehavior.FastPlay:
                GameObject aEff5 = MonoSingleton<RMS>.Inst.ResLoad("skill0001");
                aEff5.SetActive(true);
                aEff5.transform.parent = this.transform;
                aEff5.transform.localPosition = Vector3.zero;
                aEff5.transform.localScale = new Vector3(2, 2, 2);
                TweenAlpha.Begin(mBufferObj, 0, 1);
                mBufferTexure.mainTexture = Resources.Load("Picture/Skill/Skill_icon_Fast") as Texture;
                mBufferTexure.transform.localPosition = new Vector3(0, m2DPic.transform.localPosition.y, -10f);
                mBufferTexure.MakePixelPerfect();
                TweenAlpha.Begin(mBufferObj, 1, 0);
                break;
            case EnemyBehavior.Boom:
                GameObject aEff6 = MonoSingleton<RMS>.Inst.ResLoad("skill0001");
                aEff6.SetActive(true);
                aEff6.transform.parent = this.transform;
                aEff6.transform.localPosition = Vector3.zero;
                aEff6.transform.localScale = new Vector3(2, 2, 2);
                yield return new WaitForSeconds(1f);
                TweenAlpha.Begin(mBufferObj, 0, 1);
                mBufferTexure.mainTexture = Resources.Load("Picture/Skill/Skill_icon_Boom") as Texture;
                mBufferTexure.transform.localPosition = new Vector3(0, m2DPic.transform.localPosition.y, -10f);
                mBufferTexure.MakePixelPerfect();
                TweenAlpha.Begin(mBufferObj, 1, 0);
                GameObject aEff7 = MonoSingleton<RMS>.Inst.ResLoad("skill0006");
                aEff7.SetActive(true);
                aEff7.transform.parent = this.transform;
                aEff7.transform.localPosition = Vector3.zero;
                aEff7.transform.localScale = new Vector3(2, 2, 2);
                break;
            case EnemyBehavior.Combo:

                break;
            case EnemyBehavior.ElementShield:

                break;
            case EnemyBehavior.AttackShield:

                break;
        }
        yield break;
    }

    public void CloseAllEleLight()
    {
    }

    /// <summary>
    /// Below 20% of max HP, and not at zero, the weak pose replaces the ready pose. Example: 150 of
    /// 1000 is 0.15, so weak plays.
    /// </summary>
    public void PlayReady()
    {
        if (mHp != 0 && (float)mHp / (float)mMaxHp < 0.2f)
        {
            StartCoroutine(mAvatar.PlayAnim(eSangoAnim.Weak));
            return;
        }
        StartCoroutine(mAvatar.PlayAnim(eSangoAnim.Ready));
    }

    /// <summary>
    /// Same 20% rule as PlayReady, choosing between weak and idle.
    /// </summary>
    public void PlayIdle()
    {
        if (mHp != 0 && (float)mHp / (float)mMaxHp < 0.2f)
        {
            StartCoroutine(mAvatar.PlayAnim(eSangoAnim.Weak));
            return;
        }
        StartCoroutine(mAvatar.PlayAnim(eSangoAnim.Idle));
    }

    /// <summary>
    /// Returns the first row of Puzzle.mEmenyTable whose XSize is at least the monster size, so
    /// rows must be sorted by rising XSize; sizes above every row fall back to row 0.
    /// </summary>
    private int GetEmenyKind(int iSize)
    {
        for (int i = 0; i < Puzzle.mEmenyTable.Length; i++)
        {
            if (iSize <= Puzzle.mEmenyTable[i].XSize)
                return i;
        }
        return 0;
    }

    /// <summary>
    /// Sets up the enemy for monster iNpcID: rebuilds the portrait, sizes it from the monster
    /// record, lays out the round label and HP bar from the size row, creates any drop ball or egg,
    /// resets all skill state, and starts the bar, countdown flicker and icon cycle. If the monster
    /// or pet record is missing, it returns after showing an empty portrait, with the earlier state
    /// untouched.
    /// </summary>
    public virtual void SetNPCID(int iNpcID)
    {
        if (m2DPic != null)
        {
            Destroy(m2DPic);
            m2DPic = null;
        }

        m2DPic           = new GameObject();
        m2DPic.name      = "EnemyPic";
        m2DTexture       = m2DPic.AddComponent<UITexture>();
        m2DPic.transform.parent        = m2DPos.transform;
        m2DPic.transform.localPosition = Vector3.zero;
        m2DPic.transform.localScale    = Vector3.one;
        m2DPos.SetActive(true);

        rMonsterType aData = GLoadFileMgr.pMonsterFile.GetRecordByID(iNpcID);
        if (aData == null) return;
        rPetType aBase = GLoadFileMgr.pPetFile.GetRecordByID(aData.PetID);
        if (aBase == null) return;

        UITexture aTexture = m2DPic.GetComponent<UITexture>();
        m2DPic.SetActive(true);
        aTexture.mainTexture = GGameEngine.GameMgr.GetFigurePic(aBase.Photo);
        aTexture.shader = Resources.Load("_Shaders/Unlit - Transparent Colored") as Shader;
        // Unloads assets no longer referenced, such as the previous portrait texture.
        Resources.UnloadUnusedAssets();
        mEmenyKind = GetEmenyKind(aData.Size);
        // Portrait size is the texture size times SizeRate/100. Example: a 512×512 texture at rate
        // 50 becomes 256×256.
        aTexture.LocalScale(new Vector3(aTexture.mainTexture.width * (aData.SizeRate / 100f), aTexture.mainTexture.height * (aData.SizeRate / 100f), 0));
        aTexture.transform.localPosition = new Vector3(0, aData.Height, 50);

        // Places the round label 50 units left and near the portrait's top edge: half its height
        // plus its Height offset, minus 10.
        mRoundLabel.transform.localPosition = new Vector3(-50, aTexture.transform.localScale.y / 2 + aData.Height - 10, 0);
        mRoundLabel.SetActive(true);
        mBloodObj.transform.localPosition = new Vector3(-45 - Puzzle.mEmenyTable[mEmenyKind].XOffset, 200, 0);
        GameObject aBlood = mBloodObj.transform.FindChild("Background").gameObject;
        aBlood.transform.localPosition = new Vector3(0, 0, 0);
        Vector3 aScale = aBlood.transform.localScale;
        aScale.x = Puzzle.mEmenyTable[mEmenyKind].Blood_X;
        aBlood.transform.localScale = aScale;
        GameObject aForeGround = mBloodObj.transform.FindChild("Foreground").gameObject;
        aForeGround.GetComponent<UIFilledSprite>().spriteName = Puzzle.mEmenyTable[mEmenyKind].Blood_ForeGround;
        // Attribute 0 keeps the default bar colour; values from 1 up pick an element colour
        // through ExcelElementTable.
        if (aData.Attribute > 0)
        {
            aForeGround.GetComponent<UIFilledSprite>().color = PuzzleConst.EleColor[(int)PuzzleConst.ExcelElementTable[aData.Attribute - 1]];
        }
        aForeGround.transform.localPosition = new Vector3(Puzzle.mEmenyTable[mEmenyKind].Blood_ForeX,
                                                                     Puzzle.mEmenyTable[mEmenyKind].Blood_ForeY, 0);
        aScale = aForeGround.transform.localScale;
        aScale.x = Puzzle.mEmenyTable[mEmenyKind].Blood_X - 10;
        aScale.y = 10;
        aForeGround.transform.localScale = aScale;

        mBloodObj.SetActive(true);

        if (mBallEgg != null)
        {
            GameObject.DestroyObject(mBallEgg);
            mBallEgg = null;
        }
        // Drop 1 uses the normal effect set, 2 to 4 the plus set, and both are indexed by the drop
        // pet's rarity through GetBallEggKind.
        if (PuzzleStage.Self.mStage.DataAy[PuzzleStage.Self.mRound][mIndex].Drop >= 1 && PuzzleStage.Self.mStage.DataAy[PuzzleStage.Self.mRound][mIndex].Drop <= 4)
        {
            rPetType aPetBase = GLoadFileMgr.pPetFile.GetRecordByID(PuzzleStage.Self.mStage.DataAy[PuzzleStage.Self.mRound][mIndex].DID);
            if (aPetBase != null)
            {
                int aKind = GetBallEggKind(aPetBase.Rarity);
                if (PuzzleStage.Self.mStage.DataAy[PuzzleStage.Self.mRound][mIndex].Drop == 1)
                {
                    mBallEgg = Instantiate(Puzzle.Self.mBallEggEffects[aKind]) as GameObject;
                }
                else
                {
                    mBallEgg = Instantiate(Puzzle.Self.mBallEggPlusEffects[aKind]) as GameObject;
                }
                mBallEgg.transform.parent = Puzzle.Self.mEnemyGroup.transform;
                mBallEgg.transform.localPosition = aTexture.transform.localPosition;
                mBallEgg.transform.localScale = Vector3.one;
            }
        }

        mRoundLabel.transform.FindChild("Sprite_Buffer").gameObject.SetActive(false);
        // Must be active before the coroutines below start.
        this.gameObject.SetActive(true);
        StartCoroutine(MoveBlood());
        StartCoroutine(RoundFlicker());
        mbDie = false;
        // Status icons are cleared before the resets that follow; those zero or None values add no
        // icons, so the list starts empty.
        mBufferAy.Clear();
        mNextAtk = 0;
        mNextSkill = 0;
        mAngryRound = 0;
        mAngryAtk = 0;
        mBufferAntiCD = 0;
        mCounterPercent = 0;
        mBombAtk = 0;
        mElementShield = PuzzleConst.eElement.None;
        mShieldDelAtk = 0;
        mComboShield = 0;
        mComboShieldINT = 0;
        mPositionDmg = 0;
        
        StartCoroutine(ChangeIcon());
    }

    /// <summary>
    /// Removes the monster: the object is activated first so the avatar's clear coroutine can
    /// start, then the enemy and its 2D anchor are hidden. UpdatePos skips enemies whose mNpcID is
    /// zero.
    /// </summary>
    public void Clear()
    {
        gameObject.SetActive(true);
        mNpcID = 0;
        if(mAvatar)
        {
            StartCoroutine(mAvatar.Clear());
        }
        StopCoroutine("FlashCD");
        this.gameObject.SetActive(false);
        m2DPos.SetActive(false);
    }

    public void SetEleEmit(PuzzleConst.eElement aEle)
    {
    }

    public void DestroyBallEgg()
    {
        if (mBallEgg != null)
        {
            GameObject.DestroyObject(mBallEgg);
            mBallEgg = null;
        }
    }

    /// <summary>
    /// Loads the four skill slots for mode iAttackMode from the mode file. With bFirst, all slots
    /// and the linked mode are reset, so usage counts start at zero. Otherwise each slot keeps its
    /// LimitValue and ShowValue, so limits carry over when a linked mode replaces the slots. Mode 0
    /// or an unknown mode leaves the slots as they are.
    /// </summary>
    public void SetAttackCondition(ushort iAttackMode, bool bFirst = false)
    {
        if (bFirst)
        {
            mAttackModelID = 0;
            for (int i = 0; i < mAttackCondition.Length;i++)
            {
                mAttackCondition[i] = new rAttackCondition(true);
            }
        }
        if (iAttackMode == 0)
            return;
        rMonSkillModeType aAttackC = GLoadFileMgr.pMonSkillModeFile.GetRecordByID(iAttackMode);
        if (aAttackC == null)
            return;
        byte aLimitValue = mAttackCondition[0].LimitValue;
        byte aShowValue  = mAttackCondition[0].ShowValue;
        mAttackCondition[0] = GLoadFileMgr.pMonSkillModeFile.GetSkill1(iAttackMode);
        mAttackCondition[0].LimitValue = aLimitValue;
        mAttackCondition[0].ShowValue  = aShowValue;
        aLimitValue = mAttackCondition[1].LimitValue;
        aShowValue  = mAttackCondition[1].ShowValue;
        mAttackCondition[1] = GLoadFileMgr.pMonSkillModeFile.GetSkill2(iAttackMode);
        mAttackCondition[1].LimitValue = aLimitValue;
        mAttackCondition[1].ShowValue  = aShowValue;
        aLimitValue = mAttackCondition[2].LimitValue;
        aShowValue  = mAttackCondition[2].ShowValue;
        mAttackCondition[2] = GLoadFileMgr.pMonSkillModeFile.GetSkill3(iAttackMode);
        mAttackCondition[2].LimitValue = aLimitValue;
        mAttackCondition[2].ShowValue  = aShowValue;
        aLimitValue = mAttackCondition[3].LimitValue;
        aShowValue  = mAttackCondition[3].ShowValue;
        mAttackCondition[3] = GLoadFileMgr.pMonSkillModeFile.GetSkill4(iAttackMode);
        mAttackCondition[3].LimitValue = aLimitValue;
        mAttackCondition[3].ShowValue  = aShowValue;
        // Records the linked mode that CheckUseSkill falls back to when none of these slots fire.
        mAttackModelID = GLoadFileMgr.pMonSkillModeFile.GetRecordByID(iAttackMode).ModeID;
    }

    /// <summary>
    /// Enemies are placed with the PvP row layout.
    /// </summary>
    public Vector3 GetOrigPos()
    {
        return GetPvPOrigPos();
    }
    /// <summary>
    /// Spreads enemies along the line from FirstEnemyPos to SecondEnemyPos in camera space. One
    /// enemy sits at step 2. With 2 enemies the first sits at step 1 and spacing is 5/2, which is 2
    /// in integer division. With 3, the first is at step 1 and spacing 5/3 is 1.
    /// </summary>
    private Vector3 GetPvEOrigPos()
    {
        Vector3 aDir = PuzzleConst.SecondEnemyPos - PuzzleConst.FirstEnemyPos;
        Vector3 aPos;

        if ( Puzzle.Self.mEnemyNum == 1 )
            aPos = PuzzleConst.FirstEnemyPos + aDir*2;
        else
        {
            float aFirstDir;
            if ( Puzzle.Self.mEnemyNum == 2 )
                aFirstDir = 1f;
            else
                aFirstDir = 2f - ( Puzzle.Self.mEnemyNum/2f - 0.5f);
            Vector3 aDiff        = ( 5 / Puzzle.Self.mEnemyNum ) * aDir;
            Vector3 aFirstPos    = PuzzleConst.FirstEnemyPos +  aFirstDir*aDir;
            aPos = aFirstPos + aDiff * mIndex;
        }
        return Puzzle.Self.m3DCamera.transform.TransformPoint(aPos);
    }

    /// <summary>
    /// Places enemy mIndex at PvPEnemyOrigPos plus (rate + mIndex) steps of PvPEnemyRowLen, where
    /// the rate table centres rows of 1 to 5 enemies. Example: 3 enemies use rate 1, so indexes 0
    /// to 2 sit at steps 1 to 3. Four enemies widen the step by 4/3.
    /// </summary>
    private Vector3 GetPvPOrigPos()
    {
        Vector3 aDir = PuzzleConst.PvPEnemyRowLen;
        Vector3 aPos;
        int[] aPosRate = {2,1,1,0,0};
        if (Puzzle.Self.mEnemyNum == 4)
        {
            aDir *= 4/3f;
        }

        Vector3 aDiff  = ( 5 / Puzzle.Self.mEnemyNum ) * aDir;
        Vector3 aFirstPos = PuzzleConst.PvPEnemyOrigPos + aPosRate[Puzzle.Self.mEnemyNum - 1]*aDir;
        aPos = aFirstPos + aDir * mIndex;
        return aPos;
    }

    /// <summary>
    /// Point other code uses as this enemy's screen-layer position: the 2D anchor raised by 0.17.
    /// </summary>
    public override Vector3 mPosition()
    {
        return m2DPos.transform.position + new Vector3(0, 0.17f, 0);
    }
    /// <summary>
    /// Keeps only the yaw of LookAt, so the body turns toward the camera without tilting.
    /// </summary>
    private void FaceCamera()
    {
        transform.LookAt( Puzzle.Self.m3DCamera.transform.position );
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
    }

    public void UpdatePos()
    {
        if (mNpcID == 0)
            return;

        transform.position = GetOrigPos();
        
        FaceCamera();

        Update2DPos();
    }

    /// <summary>
    /// Projects the 3D position to the screen with the 3D camera and back into the 2D camera's
    /// world at depth 0.1, so the UI widgets sit over the body.
    /// </summary>
    public void Update2DPos()
    {
        Vector3 aPos2D = Puzzle.Self.m3DCamera.WorldToScreenPoint(transform.position + new Vector3(0, 0, 0));
        m2DPos.transform.position = Puzzle.Self.m2DCamera.ScreenToWorldPoint(new Vector3(aPos2D.x, aPos2D.y, 0.1f));
    }

    /// <summary>
    /// Effect kinds that PlayBuffer understands; several have no visual yet.
    /// </summary>
    public enum EnemyBehavior
    {
        None,
        Counter,
        Position,
        FirstAttack,
        Shield,
        FastPlay,
        Boom,
        Combo,
        ElementShield,      //免疫屬性
        AttackShield
    };
}
