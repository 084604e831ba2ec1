/*
 * Drives one pet button on the puzzle battle screen. It shows the pet's running damage number
 * while gems are matched, flies attack lights and hit numbers to enemies, and runs the pet's
 * active skill and its leader-skill modifiers. Awake builds one damage label per enemy slot and
 * hooks presses on the button's background. Once RoundFinish has counted mSkillRound down and
 * raised the button, OnPress sends a release through CheckCanUseSkill and an optional confirm
 * dialog into DoUseSkill, UseSkill and PlaySkill. Damage reaches the battle through mNewHit and
 * mAtkData, read by SkillAtk, AtkEmeny and PlayAtkEmeny, together with Puzzle.Self's enemies,
 * player HP and state. The leader methods at the end store multipliers and conditions that later
 * getters test against current HP or combo.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class PuzzlePetBtn : PuzzleHum
{
    /// <summary>
    /// Set true for the whole of PlayAtkEmeny. It is cleared when the final wait ends, or when a
    /// single-target attack has index -1. Because it is public, callers can tell whether the attack
    /// animation is still running.
    /// </summary>
    public bool mIsPlaying = false;
    /// <summary>
    /// Backing value for mNewHit, the damage number currently shown on this pet's first label.
    /// </summary>
    private int _mNewHit = 0;
    private int mOldHitScale = 0;
    /// <summary>
    /// Count of gems of this pet's element matched this round, added by AddEleNum. RoundInit sets
    /// it back to 0, and GetAtk turns it into the displayed damage.
    /// </summary>
    protected int mElementNum = 0;
    /// <summary>
    /// Incremented once per UseSkill, after PlaySkill has finished.
    /// </summary>
    public    int mSkillCount = 0;
    /// <summary>
    /// True while the skill is charged and the button is raised. FadeBtn sets it and DoUseSkill
    /// clears it.
    /// </summary>
    protected bool _mSkillAct = false;
    /// <summary>
    /// Rounds this pet stays bound. While it is positive, CheckCanUseSkill refuses the skill and
    /// PlayJumpHit does nothing.
    /// </summary>
    private   int _mBindNum = 0;

    /// <summary>
    /// One label per enemy slot, on the same objects as mEmenyHit. Index 0 also serves as this
    /// pet's running damage display, driven through mNewHit.
    /// </summary>
    protected UILabel[] mHitBlood = new UILabel[PuzzleConst.MaxEmeny];
    private GameObject[] mHitNumObj = new GameObject[PuzzleConst.MaxEmeny];


    public UISprite mPetPic = null;
    protected UISprite mFramePic = null;
    private UISprite mBackGround = null;

    private BoxCollider mCollider = null;

    /// <summary>
    /// Optional particle object that SkillBackground fires once while the skill is charged.
    /// </summary>
    public GameObject mShineObj = null;

    /// <summary>
    /// Setting 0 hides the first label; any other value writes the number into it and shows it.
    /// PlayJumpHit, SkillAtk and PlayAtkEmeny therefore update the display just by assigning, and
    /// AtkEmeny reads the same value as the damage to deal.
    /// </summary>
    public int mNewHit
    {
        get
        {
            return _mNewHit;
        }
        set
        {
            _mNewHit = value;
            if (value == 0)
            {
                if (mHitBlood[0] != null) mHitBlood[0].gameObject.SetActive(false);
            }
            else
            {
                mHitBlood[0].text = value.ToString();
                mHitBlood[0].gameObject.SetActive(true);
            }
        }
    }

    public bool mSkillAct
    {
        get
        {
            return _mSkillAct;
        }
        set
        {
            _mSkillAct = value;
        }
    }

    /// <summary>
    /// Stores the new count first, then updates the Bind child. A count of 0 or less calls
    /// ResetAllLeaderSkill and hides the badge. A positive count writes the number into Bind/Number
    /// and shows it, but a rise from 0 leaves it hidden again. Any exception from the child lookups
    /// is caught and logged as a warning, and by then the field has already changed.
    /// </summary>
    public int mBindNum
    {
        get
        {
            return _mBindNum;
        }
        set
        {
            int aOldNum = _mBindNum;
            _mBindNum = value;

            try
            {
                GameObject bindObj = transform.FindChild("Bind").gameObject;

                if (_mBindNum <= 0)
                {
                    Puzzle.Self.ResetAllLeaderSkill();
                    bindObj.SetActive(false);
                }
                else
                {
                    bindObj.SetActive(true);
                    UILabel numLab = bindObj.transform.FindChild("Number").gameObject.GetComponent<UILabel>();
                    numLab.text = value.ToString();

                    if (aOldNum == 0)
                    {
                        bindObj.SetActive(false);
                    }
                }
            }catch{
                Debug.LogWarning("Bind Error");
            }
        }
    }

    /// <summary>
    /// StartCoroutine runs Init up to its first yield. Init has nothing before its yield break, so
    /// all setup finishes inside Awake.
    /// </summary>
    protected virtual void Awake()
    {
        StartCoroutine(Init());
    }

    /// <summary>
    /// Creates PuzzleConst.MaxEmeny label objects from the word_blood resource and parents them to
    /// this button at the background's position. Their UILabel and PuzzleHitNum components are kept
    /// in parallel arrays indexed by enemy slot.
    /// </summary>
    private IEnumerator Init()
    {
        for (int i = 0; i < PuzzleConst.MaxEmeny; i++)
        {
            mHitNumObj[i] = RMS.Inst.ResLoad("word_blood");
            mHitNumObj[i].transform.parent = transform;
            mHitNumObj[i].transform.localPosition = transform.FindChild("Background/Background").transform.localPosition;
            // Scale 35 is set here, but the second loop resets the same objects to 30.
            mHitNumObj[i].transform.localScale = new Vector3(35f, 35f, 0f);
            mHitNumObj[i].SetActive(true);
            mHitNumObj[i].SetActive(false);

            mHitBlood[i] = mHitNumObj[i].GetComponent<UILabel>();
        }

        // The colour uses mElement as it stands during Awake. AddEleNum recolours on every call,
        // so a later element change shows from the next match.
        SetHitBloodColor();

        mEmenyHit = new PuzzleHitNum[PuzzleConst.MaxEmeny];
        for (int i = 0; i < PuzzleConst.MaxEmeny; i++)
        {
            // mEmenyHit[i] and mHitBlood[i] sit on the same object, so the per-enemy hit number
            // and the label share position and scale.
            mEmenyHit[i] = mHitNumObj[i].GetComponent<PuzzleHitNum>();
            mEmenyHit[i].transform.parent = transform;
            mEmenyHit[i].transform.localScale = new Vector3(30f, 30f, 0f);
        }

        // The collider lets the background receive presses, and the listener forwards each press
        // and release to OnPress.
        mCollider = transform.FindChild("Background/Background").AddComponent<BoxCollider>();

        UIEventListener aTemp = transform.FindChild("Background/Background").AddComponent<UIEventListener>();
        aTemp.onPress = OnPress;

        yield break;
    }

    /// <summary>
    /// Each label takes its colour from PuzzleConst.EleColor, indexed by the element's integer
    /// value.
    /// </summary>
    private void SetHitBloodColor()
    {
        for (int i = 0; i < PuzzleConst.MaxEmeny; i++)
        {
            mHitBlood[i].color = PuzzleConst.EleColor[(int)mElement];
        }
    }

    /// <summary>
    /// Restores the pet picture and frame to opaque white before the base stage setup runs.
    /// </summary>
    public override void StageInit()
    {
        if (mPetPic != null)
        {
            mPetPic.color = new Color(1f, 1f, 1f, 1f);
        }
        if (mFramePic != null)
        {
            mFramePic.color = new Color(1f, 1f, 1f, 1f);
        }

        base.StageInit();
    }

    /// <summary>
    /// After the base round reset, clears this round's gem count and, through the mNewHit setter,
    /// hides the damage label.
    /// </summary>
    public override void RoundInit()
    {
        base.RoundInit();

        mElementNum = 0;
        mNewHit = 0;
    }

    /// <summary>
    /// Counts the skill cooldown down by one per round and never below 0. When it reaches 0 and the
    /// pet has a skill that is not already charged, it plays a sound, marks the skill charged and
    /// lifts the button. The mSkillAct check stops this from repeating in later rounds. Example:
    /// mSkillRound 2 charges at the end of the second round.
    /// </summary>
    public virtual void RoundFinish()
    {
        if (mSkillRound > 0) mSkillRound--;
        if (mSkillRound == 0 && mSkill != 0 && !mSkillAct)
        {
            StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(27, false, null));
            StartCoroutine(FadeBtn());
            StartCoroutine(MoveBtnUp());
        }
    }

    /// <summary>
    /// Empty virtual hook that finishes at once.
    /// </summary>
    public virtual IEnumerator SetNPCID()
    {
        yield break;
    }

    /// <summary>
    /// Only marks the skill charged; although it is a coroutine, it completes immediately.
    /// </summary>
    public IEnumerator FadeBtn()
    {
        mSkillAct = true;
        yield break;
    }

    /// <summary>
    /// Slides from the current position to 10 units above GetOrigPos over 0.2 seconds, one step per
    /// frame.
    /// </summary>
    public IEnumerator MoveBtnUp()
    {
         Vector3 aDest = GetOrigPos() + new Vector3(0f, 10f, 0f);
         Vector3 aSour = this.transform.localPosition;
 
         foreach (Vector3 aPos in FunMono.Line(aSour, aDest, 0.2f))
         {
             transform.localPosition = aPos;
             yield return null;
         }
    }

    /// <summary>
    /// Slides back to GetOrigPos over 0.2 seconds. It is used after a skill fires and at the end of
    /// a jump.
    /// </summary>
    public IEnumerator MoveBtnOrig()
    {
        Vector3 aDest = GetOrigPos();
        Vector3 aSour = this.transform.localPosition;

        foreach (Vector3 aPos in FunMono.Line(aSour, aDest, 0.2f))
        {
            transform.localPosition = aPos;
            yield return null;
        }
    }

    /// <summary>
    /// Hops the button up and back. It does nothing while the skill is charged, because the button
    /// is already held up. It also does nothing for indexes 1 to MaxPet-1, so only indexes outside
    /// that range hop.
    /// </summary>
    public IEnumerator MoveBtnJump(bool ibSound = false)
    {
        if (mSkillAct)
        {
            yield break;
        }

        if (mIndex > 0 && mIndex < PuzzleConst.MaxPet)
        {
            yield break;
        }

        if (ibSound) StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(75, false, null));
        // The up move is awaited before the return, so the two moves never write localPosition at
        // the same time.
        yield return StartCoroutine(MoveBtnUp());
        yield return StartCoroutine(MoveBtnOrig());
    }

    /// <summary>
    /// Emits a single particle from mShineObj while the skill is charged; otherwise ends at once.
    /// </summary>
    public IEnumerator SkillBackground()
    {
        if (!mSkillAct)
        {
            yield break;
        }

        if (mShineObj)
        {
            mShineObj.GetComponent<ParticleEmitter>().Emit(1);
        }
    }

    /// <summary>
    /// Shows the AttackWhite child for 0.2 seconds as a flash, then hides it again.
    /// </summary>
    public IEnumerator AttackBackground()
    {
        GameObject aAttackWhiteObj = transform.FindChild("AttackWhite").gameObject;

        if (aAttackWhiteObj == null)
        {
            yield break;
        }

        aAttackWhiteObj.SetActive(true);

        yield return new WaitForSeconds(0.2f);

        aAttackWhiteObj.SetActive(false);
    }

    /// <summary>
    /// Every press shows the hint and every release hides it. The skill only fires on release,
    /// while charged, and while the puzzle is in WaitDrag state, so it cannot start in any other
    /// battle state.
    /// </summary>
    public virtual void OnPress(GameObject go, bool aPress)
    {
        ShowHint(aPress);

        if (!mSkillAct) return;
        if (Puzzle.Self.mState != Puzzle.eState.WaitDrag) return;
        if (aPress) return;

        // Record 1 of the system save holds the player setting. A value of 1 means ask before
        // using a skill; otherwise the skill runs straight after the same CheckCanUseSkill test,
        // without a dialog.
        rSystemSaveType data = GLoadFileMgr.pSystemSaveFile.GetRecordByID(1);
        if (data.mSetting.mIsConfirmSkill == 1)
        {
            CheckIsUseSkill();
        }
        else
        {
            if (CheckCanUseSkill())
            {
                StartCoroutine(DoUseSkill());
            }
        }
    }

    public virtual void OnDrop(GameObject go, GameObject go2)
    {
    }

    /// <summary>
    /// Opens the confirm dialog, with the skill name as title and its memo plus text 160 as the
    /// message. A missing PetAttr or pet record leaves both empty. The usability test runs here,
    /// before the dialog opens, and YesUseSkill does not repeat it.
    /// </summary>
    protected void CheckIsUseSkill()
    {
        if (!CheckCanUseSkill())
        {
            Debug.Log("技能不可使用");
            return;
        }

        string aTitle = string.Empty;
        string aMessage = string.Empty;
        byte i = 0;

        PetAttr aPetAttr = transform.GetComponent<PetAttr>();
        if (aPetAttr != null)
        {
            rPetType aData = GLoadFileMgr.pPetFile.GetRecordByID(aPetAttr.mNpcID);
            if (aData != null)
            {
                // Steps 0 to 2 fill the title and then the message in that order; step 3 matches
                // no case.
                for (i = 0; i < 4; i++)
                {
                    switch (i)
                    {
                        case 0:
                            aTitle = GLoadFileMgr.pPetSkillFile.GetSkillNameByID(aData.Skill_ID);
                            break;
                        case 1:
                            aMessage += GLoadFileMgr.pPetSkillFile.GetSkillMemoByID(aData.Skill_ID) + "\n";
                            break;
                        case 2:
                            aMessage += GLoadFileMgr.pStringsFile.GetTextByID(160);
                            break;
                    }
                }
            }
        }

        // YesUseSkill is passed as the confirm callback, and the coroutine runs on
        // GGameEngine.Mono rather than on this button.
        GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox(aTitle, aMessage, YesUseSkill, null, 0f, -100f));
    }

    protected void YesUseSkill(object iObject)
    {
        ShowSkillConfirm();
    }

    /// <summary>
    /// Builds five pieces of text. They are the pet name; the main attribute, or main/sub when
    /// SubProperty is non-zero, with attack from PetAttr.GetAtk; text 101; the skill name; and text
    /// 77, the remaining mSkillRound and text 83. aMaxLength is the longest single piece, counting
    /// its newline, and is passed on to ShowSkillHint. Without a PetAttr or pet record the hint
    /// gets empty text and length 0.
    /// </summary>
    protected void ShowHint(bool iAct)
    {
        string aAllText = string.Empty;
        int aMaxLength = 0;
        string aText = string.Empty;
        byte i = 0;

        PetAttr aPetAttr = transform.GetComponent<PetAttr>();
        if (aPetAttr != null)
        {
            rPetType aData = GLoadFileMgr.pPetFile.GetRecordByID(aPetAttr.mNpcID);
            if (aData != null)
            {
                for (i = 0; i < 5; i++)
                {
                    switch (i)
                    {
                        case 0:
                            aText = aData.NAME + "\n";
                            break;
                        case 1:
                            if (aData.SubProperty == 0)
                            {
                                aText = GLoadFileMgr.pStringsFile.GetTextByID(161) + ":";
                                // Puzzle.mProperty turns an attribute number into a string ID
                                // before the text lookup.
                                aText = aText + GLoadFileMgr.pStringsFile.GetTextByID(Puzzle.mProperty[aData.MainProperty]) + "  ";
                                aText = aText + GLoadFileMgr.pStringsFile.GetTextByID(108) + ":" + aPetAttr.GetAtk() + "\n";
                            }
                            else
                            {
                                aText = GLoadFileMgr.pStringsFile.GetTextByID(161) + ":";
                                aText = aText + GLoadFileMgr.pStringsFile.GetTextByID(Puzzle.mProperty[aData.MainProperty]) + "/";
                                aText = aText + GLoadFileMgr.pStringsFile.GetTextByID(Puzzle.mProperty[aData.SubProperty]) + "  ";
                                aText = aText + GLoadFileMgr.pStringsFile.GetTextByID(108) + ":" + aPetAttr.GetAtk() + "\n";
                            }
                            break;
                        case 2:
                            aText = GLoadFileMgr.pStringsFile.GetTextByID(101) + "\n";
                            break;
                        case 3:
                            aText = GLoadFileMgr.pPetSkillFile.GetSkillNameByID(aData.Skill_ID) + "\n";
                            break;
                        case 4:
                            aText = GLoadFileMgr.pStringsFile.GetTextByID(77) + " " + mSkillRound;
                            aText += GLoadFileMgr.pStringsFile.GetTextByID(83);
                            break;
                    }

                    if (aMaxLength < aText.Length) aMaxLength = aText.Length;
                    aAllText += aText;
                }
            }
        }

        Puzzle.Self.ShowSkillHint(iAct, aAllText, aMaxLength);
    }

    /// <summary>
    /// Targets 1 to 3 always count as available. Targets 4 to 8 map to Green, Fire, Water, Bright
    /// and Dark, the same mapping as GetTargetElement. These count only if a living enemy among the
    /// first mEnemyNum has that element. Any other value returns false. Example: target 5 with one
    /// living Fire enemy returns true.
    /// </summary>
    private bool CheckHaveTarget(byte iTarget)
    {
        PuzzleConst.eElement aElement = PuzzleConst.eElement.None;
        if (iTarget >= 1 && iTarget <= 3)
        {
            return true;
        }
        else if (iTarget == 4)
        {
            aElement = PuzzleConst.eElement.Green;
        }
        else if(iTarget == 5)
        {
            aElement = PuzzleConst.eElement.Fire;
        }
        else if(iTarget == 6)
        {
            aElement = PuzzleConst.eElement.Water;
        }
        else if (iTarget == 7)
        {
            aElement = PuzzleConst.eElement.Bright;
        }
        else if (iTarget == 8)
        {
            aElement = PuzzleConst.eElement.Dark;
        }
        if(aElement != PuzzleConst.eElement.None)
        {
            for(int i = 0; i < Puzzle.Self.mEnemyNum; i++)
            {
                if(Puzzle.Self.mEnemy[i].mbDie)
                {
                    continue;
                }
                if (Puzzle.Self.mEnemy[i].mElement == aElement)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// A from-value of 7 in any slot returns true as soon as the loop body runs. Otherwise, values
    /// 1 to 5 map through ExcelElementTable, and the method returns true when any board cell
    /// matches one of them; 0 is skipped. The board is read from row index 5 onward, the same
    /// offset PlaySkill uses when counting cleared cells.
    /// </summary>
    private bool CheckHaveElement(byte iTransFromGem1,byte iTransFromGem2,byte iTransFromGem3)
    {
	    for (int i = 0; i < PuzzleConst.MaxCol; i++)
        {
		    for (int j = 0; j < PuzzleConst.MaxRow; j++)
            {
			    if (iTransFromGem1 == 7)
                {
				    return true;
			    }
			    if(iTransFromGem2 == 7)
                {
				    return true;
			    }
			    if(iTransFromGem3 == 7)
                {
				    return true;
			    }
			    //只要有一個元素和棋盤裡任何一顆寶石一樣，都代表是可以使用的
			    if(iTransFromGem1 > 0 && (int)Puzzle.Self.mElement[i,j + 5] == PuzzleConst.ExcelElementTable[iTransFromGem1 - 1])
                {
				    return true;
			    }
			    if(iTransFromGem2 > 0 && (int)Puzzle.Self.mElement[i,j + 5] == PuzzleConst.ExcelElementTable[iTransFromGem2 - 1])
                {
				    return true;
			    }
			    if(iTransFromGem3 > 0 && (int)Puzzle.Self.mElement[i,j + 5] == PuzzleConst.ExcelElementTable[iTransFromGem3 - 1])
                {
				    return true;
			    }
		    }
	    }
	    return false;
    }

    /// <summary>
    /// True if any living enemy's HP is at or below SkillAttr1 percent of its max HP, rounded.
    /// Example: max 1000 and attribute 20 give a limit of 200, so an enemy at 180 qualifies.
    /// FindAtkEmenyGodie later uses the same threshold idea, but rounds the enemy's percentage
    /// instead.
    /// </summary>
    private bool CheckBeDie(int iSkillAttr1)
    {
        for (int i = 0; i < Puzzle.Self.mEnemyNum; i++)
        {
            if (Puzzle.Self.mEnemy[i].mbDie)
            {
                continue;
            }
            if (Puzzle.Self.mEnemy[i].mHp <= Mathf.RoundToInt(Puzzle.Self.mEnemy[i].mMaxHp * (iSkillAttr1/100f)))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The gate for both direct use and the confirm dialog. A bound pet, a missing skill record or
    /// a missing PetAttr blocks the skill. Otherwise each SkillType is checked for whether its
    /// effect has something to act on. Types not listed here, such as 5, 6, 16 and 18, always pass.
    /// </summary>
    private bool CheckCanUseSkill()
    {
        if (mBindNum > 0) return false;

        rPetSkillType aData = GLoadFileMgr.pPetSkillFile.GetRecordByID(mSkill);
        if (aData == null)
        {
            return false;
        }
        PetAttr aPetAttr = transform.GetComponent<PetAttr>();
        if (aPetAttr == null)
        {
            return false;
        }

        switch (aData.SkillType)
        {
            //1.對敵攻擊(數值1為倍率,數值2為回復(吸收)倍率)。
            case 1:
            //2.對敵攻擊(屬性亂數時，數值1,數值2為倍率比)。
            case 2:
            //3.視目標和屬性而定(數值1為倍率)。
            case 3:
                // Needs a target that exists; targets 1 to 3 always pass.
                if (!CheckHaveTarget(aData.Target))
                {
                    return false;
                }
                break;
            //7.給予buffer,依據每種buffer不同而效果不同。
            case 7:
                rSkillBuffType aSkillBuff7 = GLoadFileMgr.pSkillBuffFile.GetRecordByID(aData.GiveBuff);
                if (aSkillBuff7 == null)
                {
                    return false;
                }
                // Refused when a buff of the same kind is already active, so the same kind is not
                // applied twice.
                if (Puzzle.Self.CheckHaveBuffer(aSkillBuff7.Kind))
                {
                    return false;
                }
                break;
            //8 9 10. 回復血
            case 8:
            case 9:
            case 10:
                // Heals are refused only at exactly full HP; any missing point allows them.
                if (Puzzle.Self.mPvEPlayer[0].mHp == Puzzle.Self.mPvEPlayer[0].mMaxHp)
                {
                    return false;
                }
                break;
            //11.直接加大己方寵物的回合數。
            case 11:
                if (!CheckHaveTarget(aData.Target))
                {
                    return false;
                }
                break;
            //12 13.變更寶石，若為0不影響，寶石數值要轉換時，用10進位，亂數寶石用小於100。最常用的是轉換。(數值1為轉換率)【數值用1~5來表示，不是用亂數來搜尋】。
            case 12:
            case 13:
                // Only the three from-gems are tested. At least one of them must be on the board,
                // or be 7.
                if (!CheckHaveElement((byte)aData.TransFromGem1, (byte)aData.TransFromGem2, (byte)aData.TransFromGem3))
                {
                    return false;
                }
                break;
            //15.查看目標所損失血量，依據比例扣血並依據(數值2基礎攻擊)計算實質傷害。
            case 15:
                // Needs at least one living enemy low enough for the finishing skill of type 15.
                if (!CheckBeDie(aData.SkillAttr1))
                {
                    return false;
                }
                break;
            //17.直接按比例減少自身血量，並依據數值3計算實質傷害。（無法被閃避）
            case 17:
                // Self-damage skills need player HP above 1.
                if (Puzzle.Self.mPvEPlayer[0].mHp <= 1)
                {
                    return false;
                }
                break;
            //19.輔助同系列寵物發動1~3次的技能。(數值1為倍率)。
            case 19:
                if (!CheckHaveTarget(aData.Target))
                {
                    return false;
                }
                break;
            //20.增加buffer。
            case 20:
                // Unlike type 7, a missing buff record does not block this type; only an active
                // buff of the same kind does.
                rSkillBuffType aSkillBuff20 = GLoadFileMgr.pSkillBuffFile.GetRecordByID(aData.GiveBuff);
                if(aSkillBuff20 != null && Puzzle.Self.CheckHaveBuffer(aSkillBuff20.Kind))
                {
                    return false;
                }
                break;
            //21.依指定比例減少自身血量，還在違攻擊。
            case 21:
                if (Puzzle.Self.mPvEPlayer[0].mHp <= 1)
                {
                    return false;
                }
                break;
        }

        return true;
    }

    /// <summary>
    /// Dialog route into DoUseSkill, started on this button.
    /// </summary>
    public void ShowSkillConfirm()
    {
        StartCoroutine(DoUseSkill());
    }

    /// <summary>
    /// Clears mSkillAct first so further releases are ignored, and sets the puzzle to Skill state.
    /// The effect object plays for 0.8 seconds and is then destroyed. The button then starts
    /// sliding back while UseSkill runs, without waiting for the slide to finish.
    /// </summary>
    public IEnumerator DoUseSkill()
    {
        mSkillAct = false;
        Puzzle.Self.mState = Puzzle.eState.Skill;
        GameObject aSkillEff = RMS.Inst.ResLoad("Effect_skill_dark");
        aSkillEff.transform.parent = transform.FindChild("Background/Background").transform;
        aSkillEff.transform.localPosition = Vector3.zero;
        aSkillEff.transform.localScale = Vector3.one;
        aSkillEff.SetActive(true);
        StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(36, false, null));
        yield return new WaitForSeconds(0.8f);
        DestroyObject(aSkillEff);
        StartCoroutine(MoveBtnOrig());
        yield return StartCoroutine(UseSkill());
    }

    /// <summary>
    /// 發動技能
    /// </summary>
    /// <param name="iSkill">0就會用自己的技能,其他數字就指定技能</param>
    /// <returns></returns>
    public IEnumerator PlaySkill(int iSkill = 0)
    {
        // Reaching the end of the switch resets mSkillRound to mEachSkillRound. The early yield
        // breaks for a missing record, PetAttr or buff leave the cooldown as it was. A break from
        // inside a case block, as in 16, 17 and 21 when no HP is taken, still reaches the reset.
        if (iSkill == 0)
        {
            iSkill = mSkill;
        }

        rPetSkillType aData = GLoadFileMgr.pPetSkillFile.GetRecordByID(iSkill);
        if (aData == null)
        {
            yield break;
        }
        PetAttr aPetAttr = transform.GetComponent<PetAttr>();
        if (aPetAttr == null)
        {
            yield break;
        }

        Debug.Log(aData.Memo);

        // Each skill gets a new mAtkData, which SkillAtk, AtkEmeny and PlayAtkEmeny then read.
        mAtkData = new TAtkData(true);

        int aAtk = 0;
        int aHeal = 0;
        switch (aData.SkillType)
        {
            //1.對敵攻擊(數值1為倍率,數值2為回復(吸收)倍率)。
            case 1:
                if (aData.Target == 2)
                {
                    mAtkData.AllAtk = false;
                    mAtkData.AtkIdx = FindAtkEmeny();
                }
                else
                {
                    mAtkData.AllAtk = true;
                }
                // Example: mAtk 300 and SkillAttr1 250 give 750. With DmgTransfer 20 the heal is
                // round(750 x 0.2) = 150.
                aAtk = Mathf.RoundToInt(mAtk * (aData.SkillAttr1 / 100f));
                //技能沒辦法被吸血
                yield return StartCoroutine(SkillAtk(aAtk, aData.Def, false, false));
                //技能只能吸血
                if (aData.DmgTransfer > 0)
                {
                    aHeal = Mathf.RoundToInt(aAtk * (aData.DmgTransfer / 100f));
                    yield return StartCoroutine(SkillHeal(aHeal, false));
                }
                break;
            //2.對敵攻擊(屬性亂數時，數值1,數值2為倍率比)。
            case 2:
                if (aData.Target == 2)
                {
                    mAtkData.AllAtk = false;
                    mAtkData.AtkIdx = FindAtkEmeny();
                }
                else
                {
                    mAtkData.AllAtk = true;
                }
                // The pet's element is swapped for the skill's PropertyDmg element while this
                // attack runs. It is restored after the heal, so later normal attacks use the
                // pet's own element.
                PuzzleConst.eElement aNowElement = mElement;
                if (aData.PropertyDmg >= 1 && aData.PropertyDmg <= 5)
                {
                    mElement = (PuzzleConst.eElement)PuzzleConst.ExcelElementTable[aData.PropertyDmg - 1];
                }
                // Both bounds become whole multipliers, and the integer Random.Range excludes its
                // upper bound. Example: SkillAttr1 250 and SkillAttr2 500 give 2 and 5, so the
                // multiplier is 2, 3 or 4.
                int aRange1 = (int)(aData.SkillAttr1 / 100);
                int aRange2 = (int)(aData.SkillAttr2 / 100);
                int aRand = UnityEngine.Random.Range(aRange1, aRange2);
                aAtk = Mathf.RoundToInt(mAtk * aRand);
                //技能沒辦法被吸血
                yield return StartCoroutine(SkillAtk(aAtk, aData.Def, false, false));
                //技能只能吸血
                if (aData.DmgTransfer > 0)
                {
                    aHeal = Mathf.RoundToInt(aAtk * (aData.DmgTransfer / 100f));
                    yield return StartCoroutine(SkillHeal(aHeal, false));
                }
                mElement = aNowElement;
                break;
            //3.視目標和屬性而定(數值1為倍率)。
            case 3:
                if (aData.Target == 2)
                {
                    mAtkData.AllAtk = false;
                    mAtkData.AtkIdx = FindAtkEmeny();
                }
                else
                {
                    mAtkData.AllAtk = true;
                }
                // AtkElement limits the hit to enemies of the target's element, and None means no
                // limit; PlayAtkEmeny applies this filter. PropertyDmg 7 sets the no-relation flag
                // passed to DoAtk.
                mAtkData.AtkElement = GetTargetElement(aData.Target);
                mAtkData.Element = GetElement(aData.PropertyDmg);
                // Flat damage: SkillAttr1 is used as it stands, not scaled by mAtk.
                aAtk = aData.SkillAttr1;
                yield return StartCoroutine(SkillAtk(aAtk, aData.Def, false, (aData.PropertyDmg == 7) ? true : false));
                break;
            //5.對敵攻擊【比例攻擊損血越多傷害越高】(敵人)(數值1—數值2為倍率)。
            case 5:
                mAtkData.AtkIdx = FindAtkEmeny();
                // Damage = |(A1 - A2) x r^(A3/1000) + A2|, where r = (HP - 1)/(MaxHP - 1) of the
                // player. Example: A1 100, A2 500, A3 1000, MaxHP 101. At HP 1, r is 0 and damage
                // is 500; at full HP, r is 1 and damage is 100. With these values, lower player HP
                // means more damage.
                aAtk = Mathf.Abs((int)((aData.SkillAttr1 - aData.SkillAttr2) * Mathf.Pow((float)(Puzzle.Self.mPvEPlayer[0].mHp-1) / (Puzzle.Self.mPvEPlayer[0].mMaxHp-1), (aData.SkillAttr3 / 1000f)) + aData.SkillAttr2));
                yield return StartCoroutine(SkillAtk(aAtk, aData.Def, false, false));
                break;
            //6.對敵攻擊(全部敵人)(數值1為平均攻)。(數值1在實際子彈數上)
            case 6:
                mAtkData.AllAtk = true;
                {
                    GameObject aCameraObj = GameObject.Find("Main Camera");
                    // The camera shake starts 0.8 seconds in and lasts 2 seconds, in local space;
                    // types 17 and 21 use the same shake.
                    iTween.ShakePosition(aCameraObj, iTween.Hash("islocal", true, "x", 0.15f, "time", 2f, "delay", 0.8f));
                }
                aAtk = aData.SkillAttr1;
                //技能沒辦法被吸血
                yield return StartCoroutine(SkillAtk(aAtk, aData.Def, true, false));
                break;
            //7.給予buffer,依據每種buffer不同而效果不同。
            case 7:
                rSkillBuffType aSkillBuff = GLoadFileMgr.pSkillBuffFile.GetRecordByID(aData.GiveBuff);
                if (aSkillBuff == null)
                {
                    yield break;
                }
                // Registers the buff with this pet's index, the skill ID, the round count, the
                // buff record's fields, and the pet's current attack and heal. DoBufferUseSkill is
                // then called with the same skill and buff records.
                Puzzle.Self.AddBuffer(mIndex, aData.ID, aSkillBuff.Kind, aData.BuffRound, aSkillBuff.Property, aSkillBuff.TarProp, aSkillBuff.Value1, aSkillBuff.Value2, aSkillBuff.Clear, mAtk, mHeal);
                Puzzle.Self.DoBufferUseSkill(mIndex, aData, aSkillBuff);
                break;
            //8 9 10. 回復血
            case 8:
                // Type 8 heals SkillAttr1 flat, and type 9 heals the same amount with SkillHeal's
                // second flag set. Type 10 heals SkillAttr1 percent of mHeal, so mHeal 400 and 150
                // give 600.
                aAtk = aData.SkillAttr1;
                yield return StartCoroutine(SkillHeal(aAtk, false));
                break;
            case 9:
                aAtk = aData.SkillAttr1;
                yield return StartCoroutine(SkillHeal(aAtk, true));
                break;
            case 10:
                aAtk = Mathf.RoundToInt(mHeal * (aData.SkillAttr1 / 100f));
                yield return StartCoroutine(SkillHeal(aAtk, false));
                break;
            //11.直接加大己方寵物的回合數。
            case 11:
                aAtk = aData.SkillAttr1;
                yield return StartCoroutine(SkillAddRound(aAtk));
                break;
            //12 13.變更寶石，若為0不影響，寶石數值要轉換時，用10進位，亂數寶石用小於100。最常用的是轉換。(數值1為轉換率)【數值用1~5來表示，不是用亂數來搜尋】。
            case 12:
                // Value 7 on both sides converts random gems to random. A 7 only on the from side
                // converts every element in ExcelElementTable to TransToGem1. Otherwise three
                // from/to pairs run. Conversions are started without waiting, and the skill then
                // waits a fixed 0.5 seconds.
                if (aData.TransFromGem1 == 7 && aData.TransToGem1 == 7)
                {
                    StartCoroutine(Puzzle.Self.DoTransEle(PuzzleConst.eElement.Rand, PuzzleConst.eElement.Rand));
                    yield return new WaitForSeconds(0.5f);
                }
                else if (aData.TransFromGem1 == 7)
                {
                    for (int i = 0; i < PuzzleConst.ExcelElementTable.Length; i++)
                    {
                        StartCoroutine(Puzzle.Self.DoTransEle((PuzzleConst.eElement)PuzzleConst.ExcelElementTable[i], (PuzzleConst.eElement)PuzzleConst.ExcelElementTable[aData.TransToGem1 - 1]));
                    }
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    // A value of 0 maps to element 0 instead of indexing the table, which keeps
                    // index -1 out of ExcelElementTable.
                    PuzzleConst.eElement aEle1 = (PuzzleConst.eElement)((aData.TransFromGem1 - 1 < 0) ? 0 : PuzzleConst.ExcelElementTable[aData.TransFromGem1 - 1]);
                    PuzzleConst.eElement aEle2 = (PuzzleConst.eElement)((aData.TransToGem1 - 1 < 0) ? 0 : PuzzleConst.ExcelElementTable[aData.TransToGem1 - 1]);
                    PuzzleConst.eElement aEle3 = (PuzzleConst.eElement)((aData.TransFromGem2 - 1 < 0) ? 0 : PuzzleConst.ExcelElementTable[aData.TransFromGem2 - 1]);
                    PuzzleConst.eElement aEle4 = (PuzzleConst.eElement)((aData.TransToGem2 - 1 < 0) ? 0 : PuzzleConst.ExcelElementTable[aData.TransToGem2 - 1]);
                    PuzzleConst.eElement aEle5 = (PuzzleConst.eElement)((aData.TransFromGem3 - 1 < 0) ? 0 : PuzzleConst.ExcelElementTable[aData.TransFromGem3 - 1]);
                    PuzzleConst.eElement aEle6 = (PuzzleConst.eElement)((aData.TransToGem3 - 1 < 0) ? 0 : PuzzleConst.ExcelElementTable[aData.TransToGem3 - 1]);
                    StartCoroutine(Puzzle.Self.DoTransEle(aEle1, aEle2));
                    StartCoroutine(Puzzle.Self.DoTransEle(aEle3, aEle4));
                    StartCoroutine(Puzzle.Self.DoTransEle(aEle5, aEle6));
                    yield return new WaitForSeconds(0.5f);
                }
                break;
            case 13:
                // Target 3 hits all enemies; any other target hits the one FindAtkEmeny picks.
                if (aData.Target == 3)
                {
                    mAtkData.AtkIdx = -1;
                    mAtkData.AllAtk = true;
                }
                else
                {
                    mAtkData.AtkIdx = FindAtkEmeny();
                    mAtkData.AllAtk = false;
                }
                mAtkData.Element = GetElement(aData.PropertyDmg);
                PuzzleConst.eElement aAEle1 = (PuzzleConst.eElement)((aData.TransFromGem1 - 1 < 0) ? 0 : PuzzleConst.ExcelElementTable[aData.TransFromGem1 - 1]);
                PuzzleConst.eElement aAEle3 = (PuzzleConst.eElement)((aData.TransFromGem2 - 1 < 0) ? 0 : PuzzleConst.ExcelElementTable[aData.TransFromGem2 - 1]);
                PuzzleConst.eElement aAEle5 = (PuzzleConst.eElement)((aData.TransFromGem3 - 1 < 0) ? 0 : PuzzleConst.ExcelElementTable[aData.TransFromGem3 - 1]);
                //為了保留相連的寶石
                Array.Clear(Puzzle.Self.mReserveLen, 0, Puzzle.Self.mReserveLen.Length);
                // Matching gems are cleared to element 0 and this step is awaited. The cells still
                // at 0 are counted before DownElement and AddElement run.
                yield return StartCoroutine(Puzzle.Self.DoTransEleToNone(aAEle1));
                int aCount = 0;
                for (int i = 0; i < PuzzleConst.MaxCol; i++)
                {
                    for (int j = 0; j < PuzzleConst.MaxRow; j++)
                    {
                        if ((int)Puzzle.Self.mElement[i, j + 5] == 0)
                        {
                            aCount++;
                        }
                    }
                }
                Puzzle.Self.DownElement();
                Puzzle.Self.AddElement();
                yield return StartCoroutine(Puzzle.Self.DoDownElement());
                // Example: mAtk 200 and 6 cleared cells deal 1200.
                aAtk = mAtk * aCount;
                yield return StartCoroutine(SkillAtk(aAtk, aData.Def, false, false));
                break;
            case 15:
                aAtk = aData.SkillAttr1;
                // SkillAttr1 is an HP percentage threshold here, not damage. When an enemy
                // qualifies, the damage becomes its whole current HP, and a death effect is
                // attached to it first. If no enemy is at or below the threshold, nothing happens.
                mAtkData.AtkIdx = FindAtkEmenyGodie(aAtk);
                if (mAtkData.AtkIdx != -1)
                {
                    aAtk = mEnemy[mAtkData.AtkIdx].mHp;
                    GameObject aDieEffect = Instantiate(Puzzle.Self.mDieEffect) as GameObject;
                    aDieEffect.transform.parent = mEnemy[mAtkData.AtkIdx].transform;
                    aDieEffect.transform.localPosition = new Vector3(0f, 0f, -10f);
                    aDieEffect.transform.localScale = Vector3.zero;
                    aDieEffect.SetActive(true);
                    yield return StartCoroutine(SkillAtk(aAtk, aData.Def, false, false));
                }
                break;
            //16.直接按比例減少自身血量，並依據數值3計算實質傷害。
            case 16:
                mAtkData.AtkIdx = FindAtkEmeny();
                {
                    int aDecHp = 0;
                    if (aData.SkillAttr1 > 0)
                    {
                        // With SkillAttr1 set, the cost leaves the player at exactly SkillAttr1
                        // HP; otherwise SkillAttr2 is a percentage of current HP. Example: HP 1000
                        // with SkillAttr1 1 costs 999, and SkillAttr2 30 costs 300. A cost of 0
                        // breaks out of the switch, skipping the attack.
                        aDecHp = Puzzle.Self.mPvEPlayer[0].mHp - aData.SkillAttr1;
                    }
                    else if (aData.SkillAttr2 > 0)
                    {
                        aDecHp = Mathf.RoundToInt(Puzzle.Self.mPvEPlayer[0].mHp * (aData.SkillAttr2 / 100f));
                    }
                    if (aDecHp == 0)
                    {
                        break;
                    }
                    // HP is lowered directly. The delta text is started without waiting, and the
                    // HP bar move is awaited before the attack.
                    Puzzle.Self.mPvEPlayer[0].mHp -= aDecHp;
                    StartCoroutine(Puzzle.Self.mPvEPlayer[0].SetBloodDeltaText(-aDecHp));
                }
                yield return StartCoroutine(Puzzle.Self.mPvEPlayer[0].MoveBlood());
                // Type 16 scales mAtk by SkillAttr3 percent, while type 17 uses SkillAttr3 as flat
                // damage.
                aAtk = Mathf.RoundToInt(mAtk * (aData.SkillAttr3 / 100f));
                yield return StartCoroutine(SkillAtk(aAtk, aData.Def));
                break;
            case 17:
                mAtkData.AtkIdx = FindAtkEmeny();
                {
                    int aDecHp = 0;
                    if (aData.SkillAttr1 > 0)
                    {
                        aDecHp = Puzzle.Self.mPvEPlayer[0].mHp - aData.SkillAttr1;
                    }
                    else if (aData.SkillAttr2 > 0)
                    {
                        aDecHp = Mathf.RoundToInt(Puzzle.Self.mPvEPlayer[0].mHp * (aData.SkillAttr2 / 100f));
                    }
                    if (aDecHp == 0)
                    {
                        break;
                    }
                    {
                        GameObject aCameraObj = GameObject.Find("Main Camera");
                        iTween.ShakePosition(aCameraObj, iTween.Hash("islocal", true, "x", 0.15f, "time", 2f, "delay", 0.8f));
                    }
                    Puzzle.Self.mPvEPlayer[0].mHp -= aDecHp;
                    StartCoroutine(Puzzle.Self.mPvEPlayer[0].SetBloodDeltaText(-aDecHp));
                }
                yield return StartCoroutine(Puzzle.Self.mPvEPlayer[0].MoveBlood());
                aAtk = aData.SkillAttr3;
                yield return StartCoroutine(SkillAtk(aAtk, aData.Def, false, false));
                break;
            //18.讓自己的每一顆寶石都必須直接領到才可以消除。
            case 18:
                // Started without waiting, with SkillAttr1 passed to DoBufferUnlimitMove.
                StartCoroutine(Puzzle.Self.DoBufferUnlimitMove(aData.SkillAttr1));
                break;
            //19.輔助同系列寵物發動1~3次的技能。(數值1為倍率)。
            case 19:
                // Every occupied slot from 0 to MaxPet, this pet included, gets its own scaled
                // attack in mNewHit, its mAtkData and the enemy list, and its label is hidden. One
                // DoAtk call then resolves them together. A single target comes from this pet's
                // FindAtkEmeny, so each helper aims at the enemy picked for this pet's element.
                // Example: a helper with mAtk 400 and SkillAttr1 150 gets 600.
                for (int i = 0; i < PuzzleConst.MaxPet + 1; i++)
                {
                    if (Puzzle.Self.mPetBtn[i].mNpcID == 0)
                    {
                        continue;
                    }
                    if (aData.Target == 2)
                    {
                        Puzzle.Self.mPetBtn[i].mAtkData.AllAtk = false;
                        Puzzle.Self.mPetBtn[i].mAtkData.AtkIdx = FindAtkEmeny();
                    }
                    else
                    {
                        Puzzle.Self.mPetBtn[i].mAtkData.AllAtk = true;
                    }

                    Puzzle.Self.mPetBtn[i].mAtkData.AtkElement = GetTargetElement(aData.Target);
		            Puzzle.Self.mPetBtn[i].mAtkData.Element = GetElement(aData.PropertyDmg);
		            aAtk = Mathf.RoundToInt(Puzzle.Self.mPetBtn[i].mAtk * (aData.SkillAttr1 / 100f));
                    Debug.Log("Atk:" + aAtk);

                    Puzzle.Self.mPetBtn[i].mAtkData.Target = Puzzle.Self.mEnemy;
                    Puzzle.Self.mPetBtn[i].mNewHit = aAtk;
                    Puzzle.Self.mPetBtn[i].mHitBlood[0].gameObject.SetActive(false);
                }
		        yield return StartCoroutine(Puzzle.Self.DoAtk(true, aData.Def, false, (aData.PropertyDmg == 7) ? true : false));
                break;
            //20.增加buffer。
            case 20:
                // Each non-zero attribute is another skill ID, played in turn by a nested
                // PlaySkill. Each nested call creates a new mAtkData and resets mSkillRound
                // itself, and this outer call resets it again at the end.
                if (aData.SkillAttr1 > 0)
                {
                    yield return StartCoroutine(PlaySkill(aData.SkillAttr1));
                }
                if (aData.SkillAttr2 > 0)
                {
                    yield return StartCoroutine(PlaySkill(aData.SkillAttr2));
                }
                if (aData.SkillAttr3 > 0)
                {
                    yield return StartCoroutine(PlaySkill(aData.SkillAttr3));
                }
                break;
            //21.依指定比例減少自身血量，還在違攻擊。
            case 21:
                if (aData.Target == 2)
                {
                    mAtkData.AllAtk = false;
                    mAtkData.AtkIdx = FindAtkEmeny();
                }
                else
                {
                    mAtkData.AllAtk = true;
                }
                {
                    int aDecHp = 0;
                    if (aData.SkillAttr1 > 0)
                    {
                        aDecHp = Puzzle.Self.mPvEPlayer[0].mHp - aData.SkillAttr1;
                    }
                    else if (aData.SkillAttr2 > 0)
                    {
                        aDecHp = Mathf.RoundToInt(Puzzle.Self.mPvEPlayer[0].mHp * (aData.SkillAttr2 / 100f));
                    }
                    if (aDecHp == 0)
                    {
                        break;
                    }
                    {
                        GameObject aCameraObj = GameObject.Find("Main Camera");
                        iTween.ShakePosition(aCameraObj, iTween.Hash("islocal", true, "x", 0.15f, "time", 2f, "delay", 0.8f));
                    }
                    Puzzle.Self.mPvEPlayer[0].mHp -= aDecHp;
                    StartCoroutine(Puzzle.Self.mPvEPlayer[0].SetBloodDeltaText(-aDecHp));
                    yield return StartCoroutine(Puzzle.Self.mPvEPlayer[0].MoveBlood());
                    aAtk = 0;
                    // Attack is the sum of mAtk over every occupied slot, scaled by SkillAttr3
                    // percent and truncated. Example: 300 + 200 + 500 = 1000, and SkillAttr3 150
                    // gives 1500.
                    for (int i = 0; i < PuzzleConst.MaxPet + 1; i++)
                    {
                        if (Puzzle.Self.mPetBtn[i].mNpcID > 0)
                        {
                            aAtk += Puzzle.Self.mPetBtn[i].mAtk;
                        }
                    }
                    bool aNoRelation = false;
                    if(aData.PropertyDmg == 7)
                    {
                        aNoRelation = true;
                    }
                    //技能沒辦法被吸血
                    aAtk = (int)(aAtk * (aData.SkillAttr3 / 100f));
                    yield return StartCoroutine(SkillAtk(aAtk, aData.Def, false, aNoRelation));
                }
                break;
        }

        mSkillRound = mEachSkillRound;
    }

    /// <summary>
    /// Maps targets 4 to 8 to the element that PlayAtkEmeny filters on. Targets 1 to 3 and any
    /// other value give None, meaning no element filter.
    /// </summary>
    private PuzzleConst.eElement GetTargetElement(byte iTarget)
    {
        switch (iTarget)
        {
            //4.綠色
            case 4:
                return PuzzleConst.eElement.Green;
            //5.紅色。
            case 5:
                return PuzzleConst.eElement.Fire;
            //6.藍色。
            case 6:
                return PuzzleConst.eElement.Water;
            //7.光。
            case 7:
                return PuzzleConst.eElement.Bright;
            //8.暗。
            case 8:
                return PuzzleConst.eElement.Dark;
            default:
                return PuzzleConst.eElement.None;
        }
    }

    /// <summary>
    /// Attributes 1 to 5 pick the element from ExcelElementTable at index value - 1. Anything else,
    /// 7 included, gives None, so PlayAtkEmeny keeps the pet's own element for the visuals.
    /// </summary>
    private PuzzleConst.eElement GetElement(byte iProperty)
    {
        switch (iProperty)
        {
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
                return (PuzzleConst.eElement)PuzzleConst.ExcelElementTable[iProperty - 1];
            default:
                return PuzzleConst.eElement.None;
        }
    }

    /// <summary>
    /// Does nothing if every enemy is already dead. Otherwise it refreshes the enemy list and
    /// attack target, and puts the damage into mNewHit, where AtkEmeny reads it. It then hides the
    /// label and awaits Puzzle.DoAtk with the defence value and the percent and no-relation flags.
    /// </summary>
    public virtual IEnumerator SkillAtk(int aAtk, byte iDef, bool iPercent = false, bool iNoRelation = false)
    {
        if (Puzzle.Self.IsEnemyAllKill())
        {
            yield break;
        }
        mEnemy = Puzzle.Self.mEnemy;
        mAtkData.Target = mEnemy;
        mNewHit = aAtk;
        mHitBlood[0].gameObject.SetActive(false);
        yield return StartCoroutine(Puzzle.Self.DoAtk(true, iDef, iPercent, iNoRelation));
    }

    /// <summary>
    /// The player's chosen target wins if it still has HP. Otherwise living enemies are compared: a
    /// higher ePuzzleEleRelation value of this pet's element against the enemy's wins. On a tie the
    /// lower HP wins, and the earlier index is kept on equal HP. Returns -1 when every enemy has 0
    /// HP. Here, living means HP not 0, rather than the mbDie flag.
    /// </summary>
    public int FindAtkEmeny()
    {
        int aFind = -1;
        mEnemy = Puzzle.Self.mEnemy;
        if (Puzzle.Self.mTargetIdx != -1 && Puzzle.Self.mEnemy[Puzzle.Self.mTargetIdx].mHp != 0)
        {
            return Puzzle.Self.mTargetIdx;
        }
        for (int i = 0; i < mEnemy.Length; i++)
        {
            if (mEnemy[i].mHp == 0)
            {
                continue;
            }
            if (aFind == -1)
            {
                aFind = i;
            }
            else
            {
                ePuzzleEleRelation aNewRelation = Puzzle.GetRelation(mElement, mEnemy[i].mElement);
                ePuzzleEleRelation aLastRelation = Puzzle.GetRelation(mElement, mEnemy[aFind].mElement);
                if (aNewRelation > aLastRelation)
                {
                    aFind = i;
                }
                else if (aNewRelation < aLastRelation)
                {
                    continue;
                }
                else
                {
                    if (mEnemy[i].mHp < mEnemy[aFind].mHp)
                    {
                        aFind = i;
                    }
                }
            }
        }
        return aFind;
    }

    /// <summary>
    /// iAtk is a percentage. The chosen target is returned if it is alive and its rounded HP
    /// percent is at or below that value. Otherwise enemies at or below the threshold are collected
    /// with their HP, and the one with the most HP is returned; a later index wins ties, and -1
    /// means none. Example: threshold 40, enemies at 30/100 and 350/1000 (35%): the second is
    /// chosen, with 350 HP.
    /// </summary>
    public int FindAtkEmenyGodie(int iAtk)
    {
        mEnemy = Puzzle.Self.mEnemy;
        int aFind = -1;
        int[] aHp = new int[mEnemy.Length];
        for (int i = 0; i < aHp.Length; i++)
        {
            aHp[i] = 0;
        }
        if (Puzzle.Self.mTargetIdx != -1 && Puzzle.Self.mEnemy[Puzzle.Self.mTargetIdx].mHp != 0 && Mathf.RoundToInt((float)Puzzle.Self.mEnemy[Puzzle.Self.mTargetIdx].mHp / (float)Puzzle.Self.mEnemy[Puzzle.Self.mTargetIdx].mMaxHp * 100f) <= iAtk)
        {
            return Puzzle.Self.mTargetIdx;
        }
        for (int i = 0; i < mEnemy.Length; i++)
        {
            if (mEnemy[i].mHp == 0)
            {
                continue;
            }
            int aPrec = Mathf.RoundToInt((float)mEnemy[i].mHp / (float)mEnemy[i].mMaxHp * 100f);
            if (iAtk < aPrec)
            {
                continue;
            }
            aHp[i] = mEnemy[i].mHp;
        }

        int aMax = 0;
        for (int i = 0; i < aHp.Length; i++)
        {
            if (aHp[i] == 0)
            {
                continue;
            }
            if (aHp[i] >= aMax)
            {
                aFind = i;
                aMax = aHp[i];
            }
        }

        return aFind;
    }

    /// <summary>
    /// Extra attack from gems counted in mOtherAtkNum. Below 3 it adds nothing; otherwise it is
    /// floor(iAtk x aAtkAddition x mOtherAtkAddition), e.g. 200 x 1.5 x 2 = 600.
    /// </summary>
    public int GetOtherAtk(int iAtk, int iCombo, float aAtkAddition)
    {
        int aWeaponNum = mOtherAtkNum;

        if (aWeaponNum < 3)
        {
            return 0;
        }

        float aTimes = 1f;

        return Mathf.FloorToInt(iAtk * aTimes * aAtkAddition * mOtherAtkAddition);
    }

    /// <summary>
    /// Called for each matched group. A group of 5 or more sets this pet to hit all enemies. The
    /// count goes to mElementNum, or to mOtherAtkNum when bNoAddElementNum is set. The label is
    /// reset to base scale and counts up to the new total of GetAtk and GetOtherAtk at combo 1.
    /// </summary>
    public virtual void AddEleNum(int aNum, bool bNoAddElementNum, float aAtkAddition = 1f)
    {
        SetHitBloodColor();

        if (aNum >= 5)
        {
            mAtkData.AllAtk = true;
        }

        if (!bNoAddElementNum)
        {
            mElementNum += aNum;
        }
        else
        {
            mOtherAtkNum += aNum;
        }

        mHitBlood[0].gameObject.transform.localScale = PuzzleConst.HitNumScale;

        StartCoroutine(PlayJumpHit(GetAtk(mAtk, mElementNum, 1, 1f) + GetOtherAtk(mAtk, 1, 1f)));
    }

    /// <summary>
    /// Recounts the displayed damage for the given combo; inactive buttons are skipped.
    /// </summary>
    public void AddCombo(int aCombo)
    {
        if (!gameObject.activeSelf) return;

        StartCoroutine(PlayJumpHit(GetAtk(mAtk, mElementNum, aCombo, 1f) + GetOtherAtk(mAtk, aCombo, 1f)));
    }

    /// <summary>
    /// 是屬性
    /// </summary>
    /// <param name="aCombo"></param>
    public void AddLeaderAddition(int aCombo)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        // Starts one count-up with mAtkAddition applied for each of the first five
        // ExcelElementTable entries that equals this pet's element. An element outside those
        // entries gets no count-up.
        for (int i = 0; i < 5; i++)
        {
            if ((int)mElement == PuzzleConst.ExcelElementTable[i])
            {
                StartCoroutine(PlayJumpHit(GetAtk(mAtk, mElementNum, aCombo, mAtkAddition) + GetOtherAtk(mAtk, aCombo, mAtkAddition)));
            }
        }
    }
    /// <summary>
    /// 技能額外加成
    /// </summary>
    /// <param name="aCombo"></param>
    /// <param name="iRate"></param>
    public void AddAtkSkill(int aCombo, float iRate)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        // Same count-up, with the given rate passed as the addition to both parts.
        StartCoroutine(PlayJumpHit(GetAtk(mAtk, mElementNum, aCombo, iRate) + GetOtherAtk(mAtk, aCombo, iRate)));
    }

    /// <summary>
    /// Animates the label from the current mNewHit to aDestHit over JumpHitTime. The number rises
    /// linearly and is floored each frame. The label rises and falls once along sin from 0 to π,
    /// enlarged 1.5 times, or 1.7 times when iOffsetY lifts it higher. It ends exactly on aDestHit
    /// at its original position and scale. Nothing happens while bound, and overlapping calls each
    /// write mNewHit every frame.
    /// </summary>
    public IEnumerator PlayJumpHit(int aDestHit, float iOffsetY = 0f)
    {
        if (mBindNum > 0) yield break;

        // Example: counting from 0 to 900 with a JumpHitTime of 0.3 gives 3000 per second.
        float aBloodVelocity = (aDestHit - mNewHit) / PuzzleConst.JumpHitTime;
        float aTime = 0f;
        float aAngleVelocity = Mathf.PI / PuzzleConst.JumpHitTime;
        float aNewAngle = 0;
        float aNewHit = mNewHit;

        mNewHit = Mathf.FloorToInt(aNewHit);
        mHitBlood[0].gameObject.transform.localPosition = PuzzleConst.JumpHitOrigPos;
        mHitBlood[0].gameObject.transform.localScale = PuzzleConst.BloodDeltaOrigScale;

        yield return null;

        while (aTime < PuzzleConst.JumpHitTime)
        {
            aTime += Time.deltaTime;
            aNewAngle += aAngleVelocity * Time.deltaTime;
            aNewHit += aBloodVelocity * Time.deltaTime;

            mHitBlood[0].gameObject.transform.localPosition = PuzzleConst.JumpHitOrigPos + new Vector3(0f, (PuzzleConst.JumpHitJumpPos.y + iOffsetY - PuzzleConst.JumpHitOrigPos.y) * Mathf.Sin(aNewAngle), 0f);
            if (iOffsetY > 0f)
            {
                mHitBlood[0].gameObject.transform.localScale = PuzzleConst.BloodDeltaOrigScale * 1.7f;
            }
            else
            {
                mHitBlood[0].gameObject.transform.localScale = PuzzleConst.BloodDeltaOrigScale * 1.5f;
            }
            mNewHit = Mathf.FloorToInt(aNewHit);

            yield return null;
        }

        mNewHit = aDestHit;
        mHitBlood[0].gameObject.transform.localPosition = PuzzleConst.JumpHitOrigPos;
        mHitBlood[0].gameObject.transform.localScale = PuzzleConst.BloodDeltaOrigScale;
    }

    /// <summary>
    /// Grows the label from the combo-1 scale to the combo scale over JumpHitTime.
    /// </summary>
    public IEnumerator AddComboScale(int aCombo)
    {
        Vector3 aSour = PuzzleConst.HitNumScale * GetHitScale(aCombo - 1);
        Vector3 aDest = PuzzleConst.HitNumScale * GetHitScale(aCombo);

        foreach (Vector3 aScale in FunMono.Line(aSour, aDest, PuzzleConst.JumpHitTime))
        {
            mHitBlood[0].gameObject.transform.localScale = aScale;
            yield return true;
        }
    }

    /// <summary>
    /// Adds 0.1 for each combo above 1, capped at 2. Combo 1 gives 1, combo 5 gives 1.4, and combo
    /// 11 and up give 2; combo 0 gives 0.9.
    /// </summary>
    public float GetHitScale(int aCombo)
    {
        float aResult = 1f + 0.1f * (aCombo - 1);
        return Mathf.Min(aResult, 2f);
    }

    /// <summary>
    /// Plays the attack visuals using the per-enemy AtkBefore, AtkAfter and Relation values in
    /// mAtkData. For a single target, one light flies from this button to the enemy and is awaited.
    /// For AllAtk, lights for every hit enemy start together, followed by a wait of AtkLightTime +
    /// 0.1. Then hit effects spawn on the enemies and per-slot hit numbers play. A single-target
    /// attack with index -1 clears the label and ends at once.
    /// </summary>
    public override IEnumerator PlayAtkEmeny(bool iSkill = false)
    {
        TAtkData aAtkData = new TAtkData(true);
        aAtkData = mAtkData;

        mIsPlaying = true;

        Vector3 aSour = transform.FindChild("Background/Background").transform.localPosition + Puzzle.Self.mPetBtn[mIndex].gameObject.transform.localPosition;
        Vector3 aDest = Vector3.zero;

        // A skill with its own element shows its lights, effects and sound in that element instead
        // of the pet's.
        PuzzleConst.eElement aElement = this.mElement;
        if(iSkill && aAtkData.Element != PuzzleConst.eElement.None)
        {
            aElement = aAtkData.Element;
        }

        if (!aAtkData.AllAtk)
        {
            if (aAtkData.AtkIdx == -1)
            {
                mNewHit = 0;
                mIsPlaying = false;
                yield break;
            }
            else
            {
                //這是技能
                if (aAtkData.AtkElement != PuzzleConst.eElement.None && aAtkData.AtkElement != Puzzle.Self.mEnemy[aAtkData.AtkIdx].mElement)
                {
                    yield break;
                }
                aDest = Puzzle.Self.mEnemy[aAtkData.AtkIdx].m2DPos.transform.FindChild("EnemyPic").transform.localPosition + Puzzle.Self.mEnemy[aAtkData.AtkIdx].m2DPos.transform.localPosition + Puzzle.Self.mEnemyGroup.transform.localPosition;
                // The destination is the enemy picture's position lifted by 0.17, with up to 0.05
                // of jitter each way, at the source's depth.
                aDest = new Vector3(aDest.x, aDest.y + 0.17f, aSour.z);
                aDest += new Vector3(UnityEngine.Random.Range(-0.05f, 0.05f), UnityEngine.Random.Range(-0.05f, 0.05f), 0f);
                PuzzleHum.PlayAtkSound(aElement);
                Puzzle.Self.mAtkLight[mIndex][0].mElement = aElement;
                yield return StartCoroutine(Puzzle.Self.mAtkLight[mIndex][0].DoBezierMove(aSour, aDest, PuzzleConst.AtkLightTime));
            }
        }
        else
        {
            for (int i = 0; i < Puzzle.Self.mEnemyNum; i++)
            {
                if (!Puzzle.Self.mEnemy[i].mbDie)
                {
                    //這是技能
                    if (aAtkData.AtkElement != PuzzleConst.eElement.None && aAtkData.AtkElement != Puzzle.Self.mEnemy[i].mElement)
                    {
                        continue;
                    }
                    aDest = Puzzle.Self.mEnemy[i].m2DPos.transform.FindChild("EnemyPic").transform.localPosition + Puzzle.Self.mEnemy[i].m2DPos.transform.localPosition + Puzzle.Self.mEnemyGroup.transform.localPosition;
			        aDest = new Vector3(aDest.x, aDest.y + 0.17f, aSour.z);
			        aDest += new UnityEngine.Vector3(UnityEngine.Random.Range(-0.05f, 0.05f), UnityEngine.Random.Range(-0.05f, 0.05f), 0f);
			        PuzzleHum.PlayAtkSound(aElement);
                    Puzzle.Self.mAtkLight[mIndex][i].mElement = aElement;
			        StartCoroutine(Puzzle.Self.mAtkLight[mIndex][i].DoBezierMove(aSour, aDest, PuzzleConst.AtkLightTime));
                }
            }
            yield return new WaitForSeconds(PuzzleConst.AtkLightTime + 0.1f);
        }

        StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(59, false, null));

        for (int i = 0; i < Puzzle.Self.mEnemyNum; i++)
        {
            if (!aAtkData.AllAtk && i != aAtkData.AtkIdx)
            {
                continue;
            }
            if (!Puzzle.Self.mEnemy[i].mbDie)
            {
                //這是技能
                if (aAtkData.AtkElement != PuzzleConst.eElement.None && aAtkData.AtkElement != Puzzle.Self.mEnemy[i].mElement)
                {
                    continue;
                }
                // The effect prefab is picked by element index and is attached under the enemy's
                // picture at zero scale.
                GameObject aGameObj = Instantiate(Puzzle.Self.mAtkLightEffects[(int)aElement]) as GameObject;
                aGameObj.transform.parent = Puzzle.Self.mEnemy[i].m2DPic.transform.transform;
                aGameObj.transform.localPosition = new Vector3(Puzzle.Self.mAtkLightEffects[(int)aElement].transform.localPosition.x, Puzzle.Self.mAtkLightEffects[(int)aElement].transform.localPosition.y, -10f);
                aGameObj.transform.localScale = Vector3.zero;
                aGameObj.SetActive(true);
            }
        }

        // Clearing mNewHit hides this pet's damage label once the hit lands.
        mNewHit = 0;

        if (!aAtkData.AllAtk)
        {
            //這是技能
            if (aAtkData.AtkElement != PuzzleConst.eElement.None && aAtkData.AtkElement != Puzzle.Self.mEnemy[aAtkData.AtkIdx].mElement)
            {
                yield break;
            }
            mEmenyHit[aAtkData.AtkIdx].mElement = aElement;
            // Random.Range(1, 3) on integers gives 1 or 2, so the number's start velocity is the
            // light's travel per AtkLightTime, or half of it. The end point is jittered by up to
            // 30 horizontally and 15 vertically.
            StartCoroutine(mEmenyHit[aAtkData.AtkIdx].PlayHitNum((aDest - aSour) / (PuzzleConst.AtkLightTime * UnityEngine.Random.Range(1, 3)), aDest - GetOrigPos() + new UnityEngine.Vector3(UnityEngine.Random.Range(-30f, 30f), UnityEngine.Random.Range(-15f, 15f), 0f), aAtkData.AtkBefore[aAtkData.AtkIdx], aAtkData.AtkAfter[aAtkData.AtkIdx], aAtkData.Relation[aAtkData.AtkIdx], 0.3f, PuzzleConst.eElement.DispelFlag));
        }
        else
        {
            bool aFound = false;
            for (int i = 0; i < Puzzle.Self.mEnemyNum; i++)
            {
                if (aAtkData.AllAtk)
                {
                    if (!Puzzle.Self.mEnemy[i].mbDie)
                    {
                        //這是技能
                        if (aAtkData.AtkElement != PuzzleConst.eElement.None && aAtkData.AtkElement != Puzzle.Self.mEnemy[i].mElement)
                        {
                            continue;
                        }
                        aFound = true;
                        aDest = Puzzle.Self.mEnemy[i].m2DPos.transform.FindChild("EnemyPic").transform.localPosition + Puzzle.Self.mEnemy[i].m2DPos.transform.localPosition + Puzzle.Self.mEnemyGroup.transform.localPosition;
                        aDest = new UnityEngine.Vector3(aDest.x, aDest.y + 0.17f, aSour.z);
                        aDest += new UnityEngine.Vector3(UnityEngine.Random.Range(-0.05f, 0.05f), UnityEngine.Random.Range(-0.05f, 0.05f), 0f);
                        UnityEngine.Vector3 aVelocity = (aDest - aSour) / (PuzzleConst.AtkLightTime * UnityEngine.Random.Range(1, 3));

                        mEmenyHit[i].mElement = aElement;
                        StartCoroutine(mEmenyHit[i].PlayHitNum(aVelocity, aDest - GetOrigPos() + new UnityEngine.Vector3(UnityEngine.Random.Range(-30f, 30f), UnityEngine.Random.Range(-15f, 15f), 0f), aAtkData.AtkBefore[i], aAtkData.AtkAfter[i], aAtkData.Relation[i], 0.3f, PuzzleConst.eElement.DispelFlag));
                    }
                }
            }
            if(aFound)
            {
                PuzzleHum.PlayAtkSound(aElement);
            }
        }


        // mIsPlaying stays true until the hit numbers have had JumpHitTime plus 0.3 seconds.
        yield return new WaitForSeconds(PuzzleConst.JumpHitTime + 0.3f);
        mIsPlaying = false;
    }

    /// <summary>
    /// After PlaySkill finishes, decides the next battle state. On player death it starts
    /// CheckPlayerDie, holds AllKill while SaveFightData runs, then sets PlayerDie. If all enemies
    /// died it awaits DoDrop; otherwise a new round starts. The tutorial stage hook runs in every
    /// case.
    /// </summary>
    public override IEnumerator UseSkill()
    {
        yield return StartCoroutine(PlaySkill());
        mSkillCount++;

        if (Puzzle.Self.IsPlayerDie())
        {
            StartCoroutine(Puzzle.Self.CheckPlayerDie());

            Puzzle.Self.mState = Puzzle.eState.AllKill;
            Puzzle.Self.SaveFightData();
            Puzzle.Self.mState = Puzzle.eState.PlayerDie;
        }
        else if (Puzzle.Self.IsEnemyAllKill())
        {
            yield return StartCoroutine(Puzzle.Self.DoDrop());
        }
        else
        {
            Puzzle.Self.mState = Puzzle.eState.RoundInit;
        }

        GNewPlayerTeachUI.SetNewPlayerStage();
    }

    /// <summary>
    /// Heals exactly the missing HP; at full HP or above it does nothing.
    /// </summary>
    public override IEnumerator SkillHealMaxHp()
    {
        int aHeal = Puzzle.Self.mPvEPlayer[0].mMaxHp - Puzzle.Self.mPvEPlayer[0].mHp;

        if (aHeal <= 0)
        {
            yield break;
        }

        yield return StartCoroutine(SkillHeal(aHeal, false));
    }

    /// <summary>
    /// Applies mNewHit as damage through AtkHum. AllAtk hits every slot up to MaxEmeny. Otherwise
    /// the target is picked again with FindAtkEmeny, and nothing happens if no enemy is alive.
    /// </summary>
    public void AtkEmeny(byte iDef = 0, bool iPrecent = false, bool iNoRelation = false, bool iSkill = false)
    {
        int aTarget = mNewHit;

        if (mAtkData.AllAtk)
        {
            for (int i = 0; i < PuzzleConst.MaxEmeny; i++)
            {
                AtkHum(aTarget, Puzzle.Self.mEnemy[i], iDef, iPrecent, iNoRelation, iSkill);
            }
        }
        else
        {
            mAtkData.AtkIdx = FindAtkEmeny();
            if(mAtkData.AtkIdx != -1)
            {
		        AtkHum(aTarget, Puzzle.Self.mEnemy[mAtkData.AtkIdx], iDef, iPrecent, iNoRelation, iSkill);
            }
        }
    }

    public override Vector3 mPosition()
    {
        // Sits 0.1 in front of the button along z.
        return gameObject.transform.localPosition + new Vector3(0, 0, -0.1f);
    }

    /// <summary>
    /// Slots are 106 units apart, starting from x 2.5 at y -13; index 2 sits at x 214.5.
    /// </summary>
    public Vector3 GetOrigPos()
    {
        return new Vector3(2.5f, -13f, 0f) + new Vector3(106f, 0f, 0f) * mIndex;
    }

    public void UpdatePos()
    {
        transform.localPosition = GetOrigPos();
    }

    /// <summary>
    /// Slides to the slot position over aTime, and ends at once if already there.
    /// </summary>
    public IEnumerator MoveCorrectPos(float aTime)
    {
        Vector3 aDestPos = GetOrigPos();
        if (aDestPos == transform.localPosition)
        {
            yield break;
        }
        foreach (Vector3 aPos in FunMono.Line(transform.localPosition, aDestPos, aTime))
        {
            transform.localPosition = aPos;
            yield return true;
        }
    }
    // Leader

    // 條件系統
    private float GetConditionValue(byte iCondition, byte iConditionSymbol, float iConditionValue,float iValue)
    {
        // Returns iValue when the condition holds, else 0. Condition 1 tests the player's HP
        // percent and condition 4 tests a random whole number from 0 to 99; 0 and any other
        // condition give 0. Symbols 1 to 5 mean >=, <=, >, < and ==. Example: HP 400/1000 is 40,
        // so symbol 2 with value 50 holds.
        if (iCondition == 0)
        {
            return 0f;
        }

        float aValue = 0f;

        switch (iCondition)
        {
            case 1:
                aValue = (float)Puzzle.Self.mPvEPlayer[0].mHp / (float)Puzzle.Self.mPvEPlayer[0].mMaxHp * 100f;
                break;

            case 4:
                aValue = UnityEngine.Random.Range(0, 100);
                break;
            default:
                return 0f;
        }

        if (iConditionSymbol == 1)
        {
            if (aValue >= iConditionValue)
            {
                return iValue;
            }
        }
        else if (iConditionSymbol == 2)
        {
            if (aValue <= iConditionValue)
            {
                return iValue;
            }
        }
        else if (iConditionSymbol == 3)
        {
            if (aValue > iConditionValue)
            {
                return iValue;
            }
        }
        else if (iConditionSymbol == 4)
        {
            if (aValue < iConditionValue)
            {
                return iValue;
            }
        }
        else if (iConditionSymbol == 5)
        {
            if (aValue == iConditionValue)
            {
                return iValue;
            }
        }

        return 0f;
    }

    /// <summary>
    /// Multiplies the attack, heal or HP multiplier by iAttr percent, so leader skills stack by
    /// product: 150 gives x1.5, and applied twice gives x2.25. Other iValue codes change nothing.
    /// </summary>
    public void SetLeaderAddition(byte iTarget, byte iValue, ushort iAttr)
    {
        switch (iValue)
        {
            case 1:
                mAtkAddition *= iAttr / 100f;
                break;
            case 2:
                mHealAddition *= iAttr / 100f;
                break;
            case 3:
                mHPAddition *= iAttr / 100f;
                break;
        }
    }

    /// <summary>
    /// Stacks the conditional multipliers the same way. Each call overwrites the condition fields,
    /// so the last leader skill's condition applies to the combined value.
    /// </summary>
    public void SetLeaderAdditionCondition(byte iTarget, byte iValue, ushort iAttr, rPetLSkillType iPetLSkill)
    {
        switch (iValue)
        {
            case 1:
                mAtkAdditionExtra.Value *= iAttr / 100f;
                mAtkAdditionExtra.Condition = iPetLSkill.Condition;
                mAtkAdditionExtra.ConditionValue = iPetLSkill.ConditionValue;
                mAtkAdditionExtra.ConditionSymbol = iPetLSkill.ConditionSymbol;
                mAtkAdditionExtra.LSkillData = iPetLSkill;
                break;
            case 2:
                mHealAdditionExtra.Value  *= iAttr / 100f;
                mHealAdditionExtra.Condition = iPetLSkill.Condition;
                mHealAdditionExtra.ConditionValue = iPetLSkill.ConditionValue;
                mHealAdditionExtra.ConditionSymbol = iPetLSkill.ConditionSymbol;
                mHealAdditionExtra.LSkillData = iPetLSkill;
                break;
            case 3:
                mHPAdditionExtra.Value *= iAttr / 100f;
                mHPAdditionExtra.Condition = iPetLSkill.Condition;
                mHPAdditionExtra.ConditionValue = iPetLSkill.ConditionValue;
                mHPAdditionExtra.ConditionSymbol = iPetLSkill.ConditionSymbol;
                mHPAdditionExtra.LSkillData = iPetLSkill;
                break;
        }
    }

    /// <summary>
    /// Returns the conditional attack multiplier when its condition holds, else 1, so callers can
    /// multiply by the result in every case. Condition 1 compares the player's HP percent and
    /// condition 3 compares mCombo - 1; the symbols are as in GetConditionValue. Example: condition
    /// 3, symbol 1, value 4 applies from mCombo 5.
    /// </summary>
    public float GetAtkAdditionExtra()
    {
        if (mAtkAdditionExtra.Condition == 0)
        {
            return 1f;
        }

        if (mAtkAdditionExtra.Condition == 1)
        {
            if (mAtkAdditionExtra.ConditionSymbol == 1)
            {
                if ((float)Puzzle.Self.mPvEPlayer[0].mHp / (float)Puzzle.Self.mPvEPlayer[0].mMaxHp * 100f >= mAtkAdditionExtra.ConditionValue)
                {
                    return mAtkAdditionExtra.Value;
                }
            }
            else if (mAtkAdditionExtra.ConditionSymbol == 2)
            {
                if ((float)Puzzle.Self.mPvEPlayer[0].mHp / (float)Puzzle.Self.mPvEPlayer[0].mMaxHp * 100f <= mAtkAdditionExtra.ConditionValue)
                {
                    return mAtkAdditionExtra.Value;
                }
            }
            else if (mAtkAdditionExtra.ConditionSymbol == 3)
            {
                if ((float)Puzzle.Self.mPvEPlayer[0].mHp / (float)Puzzle.Self.mPvEPlayer[0].mMaxHp * 100f > mAtkAdditionExtra.ConditionValue)
                {
                    return mAtkAdditionExtra.Value;
                }
            }
            else if (mAtkAdditionExtra.ConditionSymbol == 4)
            {
                if ((float)Puzzle.Self.mPvEPlayer[0].mHp / (float)Puzzle.Self.mPvEPlayer[0].mMaxHp * 100f < mAtkAdditionExtra.ConditionValue)
                {
                    return mAtkAdditionExtra.Value;
                }
            }
            else if (mAtkAdditionExtra.ConditionSymbol == 5)
            {
                if ((float)Puzzle.Self.mPvEPlayer[0].mHp / (float)Puzzle.Self.mPvEPlayer[0].mMaxHp * 100f == mAtkAdditionExtra.ConditionValue)
                {
                    return mAtkAdditionExtra.Value;
                }
            }
        }
        else if (mAtkAdditionExtra.Condition == 3)
        {
            if (mAtkAdditionExtra.ConditionSymbol == 1)
            {
                if (Puzzle.Self.mCombo - 1 >= mAtkAdditionExtra.ConditionValue)
                {
                    return mAtkAdditionExtra.Value;
                }
            }
            else if (mAtkAdditionExtra.ConditionSymbol == 2)
            {
                if (Puzzle.Self.mCombo - 1 <= mAtkAdditionExtra.ConditionValue)
                {
                    return mAtkAdditionExtra.Value;
                }
            }
            else if (mAtkAdditionExtra.ConditionSymbol == 3)
            {
                if (Puzzle.Self.mCombo - 1 > mAtkAdditionExtra.ConditionValue)
                {
                    return mAtkAdditionExtra.Value;
                }
            }
            else if (mAtkAdditionExtra.ConditionSymbol == 4)
            {
                if (Puzzle.Self.mCombo - 1 < mAtkAdditionExtra.ConditionValue)
                {
                    return mAtkAdditionExtra.Value;
                }
            }
            else if (mAtkAdditionExtra.ConditionSymbol == 5)
            {
                if (Puzzle.Self.mCombo - 1 == mAtkAdditionExtra.ConditionValue)
                {
                    return mAtkAdditionExtra.Value;
                }
            }
        }

        return 1f;
    }

    /// <summary>
    /// Targets 13 to 17 scale one element's damage-taken factor, at index target - 13, by (1 -
    /// iAttr/100); target 18 scales all five. Example: 20 gives x0.8, and two such skills give
    /// x0.64. Other targets change nothing.
    /// </summary>
    public void SetLeaderDefAddition(byte iTarget1, byte iTarget2, byte iTarget3,ushort iAttr)
    {
        for (int i = 0; i < 3; i++)
        {
            byte aTarget = 0;
            switch (i)
            {
                case 0:
                    aTarget = iTarget1;
                    break;
                case 1:
                    aTarget = iTarget2;
                    break;
                case 2:
                    aTarget = iTarget3;
                    break;
            }
            if (aTarget >= 13 && aTarget <= 17)
            {
                mDelDmgAddition[aTarget - 13] = mDelDmgAddition[aTarget - 13] * (1 - iAttr / 100f);
            }
            else if (aTarget == 18)
            {
                for (int j = 0; j < 5; j++)
                {
                    mDelDmgAddition[j] = mDelDmgAddition[j] * (1 - iAttr / 100f);
                }
            }
        }
    }

    /// <summary>
    /// Returns the conditional damage-taken value for element index iIdx when its player-HP
    /// condition holds. Otherwise it returns 0, so the neutral result here is 0, not the 1 of
    /// GetAtkAdditionExtra. Only condition 1 is evaluated.
    /// </summary>
    public float GetLeaderDefAdditionCondition(int iIdx)
    {
        if (mDelDmgAdditionExtra[iIdx].Condition == 0)
        {
            return 0f;
        }

        if (mDelDmgAdditionExtra[iIdx].Condition == 1)
        {
            if (mDelDmgAdditionExtra[iIdx].ConditionSymbol == 1)
            {
                if ((float)Puzzle.Self.mPvEPlayer[0].mHp / (float)Puzzle.Self.mPvEPlayer[0].mMaxHp * 100f >= mDelDmgAdditionExtra[iIdx].ConditionValue)
                {
                    return mDelDmgAdditionExtra[iIdx].Value;
                }
            }
            else if (mDelDmgAdditionExtra[iIdx].ConditionSymbol == 2)
            {
                if ((float)Puzzle.Self.mPvEPlayer[0].mHp / (float)Puzzle.Self.mPvEPlayer[0].mMaxHp * 100f <= mDelDmgAdditionExtra[iIdx].ConditionValue)
                {
                    return mDelDmgAdditionExtra[iIdx].Value;
                }
            }
            else if (mDelDmgAdditionExtra[iIdx].ConditionSymbol == 3)
            {
                if ((float)Puzzle.Self.mPvEPlayer[0].mHp / (float)Puzzle.Self.mPvEPlayer[0].mMaxHp * 100f > mDelDmgAdditionExtra[iIdx].ConditionValue)
                {
                    return mDelDmgAdditionExtra[iIdx].Value;
                }
            }
            else if (mDelDmgAdditionExtra[iIdx].ConditionSymbol == 4)
            {
                if ((float)Puzzle.Self.mPvEPlayer[0].mHp / (float)Puzzle.Self.mPvEPlayer[0].mMaxHp * 100f < mDelDmgAdditionExtra[iIdx].ConditionValue)
                {
                    return mDelDmgAdditionExtra[iIdx].Value;
                }
            }
            else if (mDelDmgAdditionExtra[iIdx].ConditionSymbol == 5)
            {
                if ((float)Puzzle.Self.mPvEPlayer[0].mHp / (float)Puzzle.Self.mPvEPlayer[0].mMaxHp * 100f == mDelDmgAdditionExtra[iIdx].ConditionValue)
                {
                    return mDelDmgAdditionExtra[iIdx].Value;
                }
            }
        }
        return 0f;
    }

    /// <summary>
    /// Conditional counterpart of SetLeaderDefAddition. Each slot it touches also takes the new
    /// condition, replacing any earlier one.
    /// </summary>
    public void SetLeaderDefAdditionCondition(rPetLSkillType aData)
    {
        for (int i = 0; i < 3; i++)
        {
            byte aTarget = 0;
            switch (i)
            {
                case 0:
                    aTarget = aData.Target1;
                    break;
                case 1:
                    aTarget = aData.Target2;
                    break;
                case 2:
                    aTarget = aData.Target3;
                    break;
            }
            if (aTarget >= 13 && aTarget <= 17)
            {
                mDelDmgAdditionExtra[aTarget - 13].Value = mDelDmgAdditionExtra[aTarget - 13].Value * (1 - aData.SkillAttr / 100f);
                mDelDmgAdditionExtra[aTarget - 13].Condition = aData.Condition;
                mDelDmgAdditionExtra[aTarget - 13].ConditionSymbol = aData.ConditionSymbol;
                mDelDmgAdditionExtra[aTarget - 13].ConditionValue = aData.ConditionValue;
            }
            else if (aTarget == 18)
            {
                for (int j = 0; j < 5; j++)
                {
                    mDelDmgAdditionExtra[j].Value = mDelDmgAdditionExtra[j].Value * (1 - aData.SkillAttr / 100f);
                    mDelDmgAdditionExtra[j].Condition = aData.Condition;
                    mDelDmgAdditionExtra[j].ConditionSymbol = aData.ConditionSymbol;
                    mDelDmgAdditionExtra[j].ConditionValue = aData.ConditionValue;
                }
            }
        }
    }

    /// <summary>
    /// Stores a flat heal and the combo it needs.
    /// </summary>
    public void SetLeaderRcvAddition(ushort iAttr,ushort iNeedCombo)
    {
        mRcvAddition = iAttr;
        mRcvNeedCombo = iNeedCombo;
    }

    /// <summary>
    /// Pays when iCombo is at or above the need, e.g. a need of 3 pays at combo 3.
    /// GetLeaderRoundDmgAddition instead compares iCombo - 1.
    /// </summary>
    public int GetLeaderRcvAddition(int iCombo)
    {
        if (iCombo < mRcvNeedCombo)
        {
            return 0;
        }
        return Mathf.RoundToInt(mRcvAddition);
    }

    public void SetLeaderRoundDmgAddition(ushort iAttr, ushort iNeedCombo)
    {
        mDmgAddition = iAttr / 100f;
        mDmgNeedCombo = iNeedCombo;
    }

    /// <summary>
    /// Needs iCombo - 1 at or above the need, and pays round(mAtk x percent); e.g. mAtk 500 and 50
    /// give 250.
    /// </summary>
    public int GetLeaderRoundDmgAddition(int iCombo)
    {
        if (iCombo - 1 < mDmgNeedCombo)
        {
            return 0;
        }
        return Mathf.RoundToInt(mAtk * mDmgAddition);
    }

    /// <summary>
    /// Stores the two revive values as given.
    /// </summary>
    public void SetLeaderRebornAddition(ushort iHp, ushort iNeedHp)
    {
        mRebornHp = iHp;
        mRebornNeedHp = iNeedHp;
    }

    /// <summary>
    /// Uses the first non-zero of Target1 to Target3. When none is set, the counter settings are
    /// left unchanged.
    /// </summary>
    public void SetLeaderCounter(rPetLSkillType aData)
    {
        byte aTarget = 0;
        if (aData.Target1 > 0)
        {
            aTarget = aData.Target1;
        }
        else if (aData.Target2 > 0)
        {
            aTarget = aData.Target2;
        }
        else if (aData.Target3 > 0)
        {
            aTarget = aData.Target3;
        }
        if (aTarget == 0)
        {
            return;
        }

        mCounterTarget = aTarget;
        mCounterAdditionExtra.Condition = aData.Condition;
        mCounterAdditionExtra.ConditionSymbol = aData.ConditionSymbol;
        mCounterAdditionExtra.ConditionValue = aData.ConditionValue;
        mCounterAdditionExtra.Value = aData.SkillAttr;
        mCounterDef = aData.Def;
    }

    /// <summary>
    /// Counter damage is iAtk times the stored percent when the condition holds, else 0, including
    /// when no condition is set. Example: iAtk 1000 and value 150 give 1500.
    /// </summary>
    public int GetLeaderCounter(int iAtk)
    {
        float aPercent = GetConditionValue(mCounterAdditionExtra.Condition, mCounterAdditionExtra.ConditionSymbol, mCounterAdditionExtra.ConditionValue, mCounterAdditionExtra.Value);

        return Mathf.RoundToInt(iAtk * (aPercent / 100f));
    }

    /// <summary>
    /// Stores the element and its attack multiplier, (100 + iValue)/100; e.g. 30 gives 1.3.
    /// </summary>
    public void SetLeaderElementAtk(PuzzleConst.eElement iElement,float iValue)
    {
        mElementAtkExtra = iElement;
        mElementAtk = (100f + iValue) / 100f;
    }
}
