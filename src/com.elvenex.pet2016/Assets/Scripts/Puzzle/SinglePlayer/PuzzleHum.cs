/*
 * Holds one combatant's stats, element, multipliers and active-skill countdown, and carries out
 * its attacks, heals and HP bar animation, mostly through coroutines and the shared Puzzle.Self
 * battle state. AtkHum works out the damage to one target and records it in mAtkData at the
 * target's mIndex; RoundInit replaces that record each round. Healing and damage display change
 * mHp first, then MoveBlood walks the displayed mNewHp toward it and starts GoDie once the bar
 * reaches zero. The empty virtual coroutines and SetNPCID are hooks for subclasses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 玩家
/// </summary>

public class PuzzleHum : MonoBehaviour
{
	//Data
	public int mIndex = 0;
	public int mNpcID = 0;
	public string mAvatarID;
	public int mLevel;
	public int mMaxHp;				//最大血量
	public int mHp;					//剩余血量
	public int mAtk;				//攻击
	public int mDef;				//防御
	public int mHeal;				//回复
	
	/// <summary>
	/// Displayed HP, trailing mHp: MoveBlood steps it toward mHp, and the bar is drawn from it.
	/// </summary>
	public float mNewHp;			//最新的血量，用于画血条
	
	public  PuzzleConst.eElement mElement;		//属性
	public ushort mLSkill;			//队长技能
	public ushort mSkill;			//主动技能
	
	public byte mHeroType;			//对方的类型： 0.英雄  1.好友  2.NPC
	
	#region 加成属性
	
	public float mAtkAddition = 1f;		//攻击倍率
	public rAdditionExtra mAtkAdditionExtra;		///附加倍率
	public float mHealAddition = 1f;		//回复倍率
	public rAdditionExtra mHealAdditionExtra;	///附加倍率
	public float mHPAddition = 1f;			//血量倍率
	public rAdditionExtra mHPAdditionExtra;		///附加倍率
	
	public int mOtherAtkNum;//非本属性攻击倍率对应的属性个数
	public float mOtherAtkAddition = 0f;	//非本属性攻击倍率
	
	public float mRcvAddition = 0f;		//cast回复倍率
	public ushort mRcvNeedCombo = 0;		//cast回复倍率需要的连击数
	
	public float mDmgAddition = 0f;		//cast伤害倍率
	public ushort mDmgNeedCombo = 0;		//cast伤害倍率需要的连击数
	
	public ushort mRebornHp = 0;			//复活时恢复的血量
	public int mRebornNeedHp = 0;		//复活需要血量少于此值
	
	/// <summary>
	/// Five per-element damage-taken multipliers, reset to 1 by ClearAddition.
	/// </summary>
	public float[] mDelDmgAddition = new float[5];//承伤，属性对应伤害倍率
	public rAdditionExtra[] mDelDmgAdditionExtra = new rAdditionExtra[5];//扣伤，附加倍率
	
	public byte mCounterTarget;		//反击时的目标 0.无反击  1.攻击方  2.任意对方
	public rAdditionExtra mCounterAdditionExtra;	//反击的倍率
	public PuzzleConst.eElement mCounterElement;	//反击的属性攻击
	public byte mCounterDef;		//反击的防御计算 0.要计算对方的防御 1.不计算对方的防御
	
	#endregion 加成属性
	
	public byte mEachSkillRound;		//主动技能攻击间隔回合数
	/// <summary>
	/// Counts down in UsePvPSkill; the skill fires on the call that finds it at zero.
	/// </summary>
	public byte mSkillRound;		//主动技能的当前倒计时回合数
	public TAtkData mAtkData;		//保存主动技能的伤害信息 
	
	public PuzzleHum[] mEnemy;
	public PuzzleHum[] mFriend;
	
	/// <summary>
	/// True while MoveBlood animates; setting it false from elsewhere ends that animation at its
	/// next step.
	/// </summary>
	public bool mIsAnim;
	
	public bool mShock;//是否震动
	public float mShowBloodDelta = 0.0f;
	
	public PuzzleConst.eElement mElementAtkExtra = PuzzleConst.eElement.None;	//指定属性攻击增加倍率
	public float mElementAtk = 1f;		//某属性伤害增加倍率
	
	public PuzzleConst.eElement mOtherElement = PuzzleConst.eElement.None;	//拥有非本属性攻击增加倍率的属性
	public float mOtherAtk = 1f;		//非本属性伤害增加倍率
	
	public static string[] mBloodColor = new string[]{"MonsterBlood_Empty", "MonsterBlood_Filled_4", "MonsterBlood_Filled_1", "MonsterBlood_Filled_2", "MonsterBlood_Filled_5", "MonsterBlood_Filled_3"};
	
	public UISlider mBlood;
	public UIFilledSprite mBloodSprite;
	
	public UILabel mBloodDelta;
	
	public PuzzleHitNum[] mEmenyHit;

	public void SetNPCID(int aID, int aLv)
	{
	}
	
	public virtual void SetNPCID()
	{
        
	}

	/// <summary>
	/// Returns every multiplier to 1 with neutral extras, and sets the cast heal and damage
	/// bonuses, their combo thresholds and the revive values to 0.
	/// </summary>
	public virtual void ClearAddition()
	{
		mAtkAddition = 1f;
		mAtkAdditionExtra = new rAdditionExtra(true);
		mHealAddition = 1f;
		mHealAdditionExtra = new rAdditionExtra(true);
		mHPAddition = 1f;
		mHPAdditionExtra = new rAdditionExtra(true);
        for (int i = 0; i < mDelDmgAddition.Length; i++)
        {
            mDelDmgAddition[i] = 1f;
        }
        for (int i = 0; i < mDelDmgAdditionExtra.Length; i++)
        {
            mDelDmgAdditionExtra[i] = new rAdditionExtra(true);
        }
        
		mRcvAddition = 0f;
		mRcvNeedCombo = 0;
		mDmgAddition = 0f;
		mDmgNeedCombo = 0;
		mRebornHp = 0;
		mRebornNeedHp = 0;
		
		for (int i = 0; i < 5; i++)
		{
			mDelDmgAddition[i] = 1f;
			mDelDmgAdditionExtra[i] = new rAdditionExtra(true);
		}
		mCounterAdditionExtra = new rAdditionExtra(true);
	}
	
	/// <summary>
	/// Wipes identity and base stats, gives mAtkData fresh arrays, then resets all bonuses; with
	/// mNewHp at 0, a later StageInit fills the bar from empty.
	/// </summary>
	public virtual void Clear()
	{
		mNpcID = 0;
		mAvatarID = string.Empty;

		mElement = PuzzleConst.eElement.None;
		
		mMaxHp = 0;
		mHp = 0;
		mNewHp = 0;
		
		mAtk = 0;
		mDef = 0;
		mHeal = 0;

		mSkill = 0;
		mSkillRound = 0;
		mAtkData = new TAtkData(true);
		
		ClearAddition();
	}

	/// <summary>
	/// Refills HP and animates the bar from the current displayed value up to full.
	/// </summary>
	public virtual void StageInit()
	{
		mHp = mMaxHp;
		StartCoroutine(MoveBlood());
	}
	
	public virtual void RoundInit()
	{
		// A new attack record each round keeps per-target damage from the previous round from
		// carrying over; the HP change text is hidden.
		mAtkData = new TAtkData(false);
        if (mBloodDelta != null)
        {
            mBloodDelta.gameObject.SetActive(false);
        }
	}

	/// <summary>
	/// Ticks the skill countdown once per call and runs UseSkill when it reaches zero or was
	/// already zero; a dead combatant or one without a skill does nothing. Example: mSkillRound 2
	/// fires on the second call.
	/// </summary>
	public virtual IEnumerator UsePvPSkill()
	{
		if (mHp <= 0)//自己没血了
		{
			yield break;
		}
		if (mSkill == 0)//没有主动技能
		{
			yield break;
		}
		if (mSkillRound > 0)
		{
			mSkillRound--;
		}
		if (mSkillRound == 0)//轮到技能
		{
			yield return StartCoroutine(UseSkill());
		}
	}
	
    public IEnumerator PreUseSkillLight()
    {
        // Moves the particle system for this element (mClearP is indexed from the element value
        // minus 1) slightly toward negative z of this combatant's position, emits it, then waits
        // half a second.
        Puzzle.Self.mClearP[(byte)mElement - 1].gameObject.transform.position = mPosition() + new Vector3(0, 0, -0.1f);

        Puzzle.Self.mClearP[(byte)mElement - 1].Emit();
        yield return new WaitForSeconds(0.5f);
    }
	
	
	public virtual IEnumerator UseSkill()
	{
		yield return null;
	}
	
	/// <summary>
	/// Fewer than 3 elements gives 0; each element beyond 3 and each combo beyond the first adds
	/// 0.25 to a base factor of 1, then the result is scaled by aAtkAddition and floored. Example:
	/// aAtk 100, 5 elements, combo 3 and addition 1.5 give a factor of 2.0 and 300 damage.
	/// </summary>
	public static int GetAtk(int aAtk, int aEleNum, int aCombo, float aAtkAddition)
	{
        if (aEleNum < 3)
        {
            return 0;
        }
		float aAtkFactor = 1;//倍率
		aEleNum = aEleNum - 3;
		aAtkFactor += 0.25f * aEleNum;
		aCombo--;
		aAtkFactor += 0.25f * aCombo;
		return Mathf.FloorToInt(aAtk * aAtkFactor * aAtkAddition);		
	}
	
	/// <summary>
	/// Stores the raw and final damage and the relation in mAtkData at aHum.mIndex, then subtracts
	/// the final value from aHum.mHp. The steps run in order: relation scaling, the iNoRelation
	/// override, defense, the two shields, then the minimum of 1. iPercent makes aAtk a percentage
	/// of the target's current HP, e.g. 25 against 800 HP gives 200 before defense.
	/// </summary>
	public void AtkHum(int aAtk, PuzzleHum aHum, byte iDef, bool iPercent = false, bool iNoRelation = false, bool iSkill = false)
	{
		mAtkData.AtkBefore[aHum.mIndex] = aAtk;
		if (iPercent)
		{
			mAtkData.Relation[aHum.mIndex] = ePuzzleEleRelation.None;
			mAtkData.AtkAfter[aHum.mIndex] = Mathf.RoundToInt(aHum.mHp * (aAtk / 100f));
		}
		else
		{
			// The recorded attack element, when set, overrides this combatant's own; the target's
			// element may be changed by active buffers.
			PuzzleConst.eElement aAtkElement = mElement;
			if (mAtkData.Element != PuzzleConst.eElement.None)
			{
				aAtkElement = mAtkData.Element;
			}
			
			PuzzleConst.eElement aDefElement = aHum.mElement;
			
			aDefElement = Puzzle.Self.DoBufferChangeProperty(aDefElement);
			
			// An attack aimed at one element leaves other targets untouched: only AtkBefore is
			// written and HP is unchanged.
			if (mAtkData.AtkElement != PuzzleConst.eElement.None)
			{
				if (mAtkData.AtkElement != aDefElement)
				{
					return;
				}
			}

			
			
			// Generation doubles damage and, if the attack element equals mElementAtkExtra, also
			// multiplies it by mElementAtk; Inhibition halves it and floors it, e.g. 75 becomes
			// 37.
			float aEleElementFactor = 1f;
			if (aAtkElement == mElementAtkExtra)
			{
				aEleElementFactor = mElementAtk;
			}
			
			mAtkData.Relation[aHum.mIndex] = Puzzle.GetRelation(aAtkElement, aDefElement);
			switch (mAtkData.Relation[aHum.mIndex])
			{
			case ePuzzleEleRelation.Generation:
				mAtkData.AtkAfter[aHum.mIndex] = (int)(aAtk * 2 * aEleElementFactor);
				break;
				
			case ePuzzleEleRelation.Inhibition:
				mAtkData.AtkAfter[aHum.mIndex] = Mathf.FloorToInt(aAtk * 0.5f);
				break;
				
			default:
				mAtkData.AtkAfter[aHum.mIndex] = aAtk;
				break;
			}
		}
		
		if (iNoRelation)
		{
			mAtkData.Relation[aHum.mIndex] = ePuzzleEleRelation.None;
			mAtkData.AtkAfter[aHum.mIndex] = aAtk;
		}
		
		// iDef 0 means the target's defense, after buffer reductions, is taken off.
		if (iDef == 0)
		{
			int aDef = aHum.mDef;
			aDef = Puzzle.Self.DoBufferDelDef(aHum.mIndex, aDef);
			
			mAtkData.AtkAfter[aHum.mIndex] -= aDef;
		}
		
		// An element shield that differs from this combatant's own mElement cuts damage by
		// mShieldDelAtk and shows the hit as Inhibition.
		if (Puzzle.Self.mEnemy[aHum.mIndex].mElementShield != PuzzleConst.eElement.None)
		{
			if (Puzzle.Self.mEnemy[aHum.mIndex].mElementShield != mElement)
			{
				mAtkData.Relation[aHum.mIndex] = ePuzzleEleRelation.Inhibition;
				mAtkData.AtkAfter[aHum.mIndex] = (int)(mAtkData.AtkAfter[aHum.mIndex] * (1 - Puzzle.Self.mEnemy[aHum.mIndex].mShieldDelAtk));
			}
		}
		
		// A combo shield cuts non-skill hits to 1 while the combo count minus 1 is below it; e.g.
		// a shield of 3 stops combos up to 3 and lets combo 4 through.
		if (Puzzle.Self.mEnemy[aHum.mIndex].mComboShield > 0)
		{
			if (!iSkill)
			{
				if (Puzzle.Self.mCombo - 1 < Puzzle.Self.mEnemy[aHum.mIndex].mComboShield)
				{
					mAtkData.Relation[aHum.mIndex] = ePuzzleEleRelation.Inhibition;
					mAtkData.AtkAfter[aHum.mIndex] = 1;
				}
			}
		}
		// Any hit that gets this far deals at least 1, and HP is lowered by at most its current
		// value, so a non-negative HP stops at 0.
		if (mAtkData.AtkAfter[aHum.mIndex] <= 0)
		{
			mAtkData.AtkAfter[aHum.mIndex] = 1;
		}
		
		aHum.mHp -= Mathf.Min(aHum.mHp, mAtkData.AtkAfter[aHum.mIndex]);
	}
	
	public virtual IEnumerator PlayAtkEmeny(bool iSkill = false)
	{
		yield return null;
	}
	
	public static void PlayAtkSound(PuzzleConst.eElement aElement)
	{
		string aAtkAudio = string.Empty;
		
		switch (aElement)
		{
		case PuzzleConst.eElement.Green:
			aAtkAudio = "Attack_1";
			break;
			
		case PuzzleConst.eElement.Fire:
			aAtkAudio = "Attack_0";
			break;
			
		case PuzzleConst.eElement.Water:
			aAtkAudio = "Attack_2";
			break;
			
		case PuzzleConst.eElement.Dark:
			aAtkAudio = "Attack_3";
			break;
			
		case PuzzleConst.eElement.Bright:
			aAtkAudio = "Attack_4";
            break;
            
            
		}
	}
	
	public virtual IEnumerator SkillHealMaxHp()
	{
		yield return null;
	}
	
	/// <summary>
	/// Heals the first PvE player rather than this combatant, and skips if that player is dead.
	/// With iPerfect, iHeal is a percentage of max HP, e.g. 30 of 2000 gives 600. The text
	/// animation finishes before HP changes; HP is then capped at max, the bar is animated and the
	/// text is hidden.
	/// </summary>
	public virtual IEnumerator SkillHeal(int iHeal, bool iPerfect = false)
	{
		if (Puzzle.Self.mPvEPlayer[0].mHp <= 0)
		{
			//死亡
			yield break;
		}
		
		StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(62, false, null));

		if (iPerfect)
		{
			iHeal = Mathf.RoundToInt(Puzzle.Self.mPvEPlayer[0].mMaxHp * (iHeal / 100f));
		}
			
		yield return StartCoroutine(Puzzle.Self.mPvEPlayer[0].SetBloodDeltaText(iHeal));
		Puzzle.Self.mPvEPlayer[0].mHp += iHeal;
		if (Puzzle.Self.mPvEPlayer[0].mHp > Puzzle.Self.mPvEPlayer[0].mMaxHp)
		{
			Puzzle.Self.mPvEPlayer[0].mHp = Puzzle.Self.mPvEPlayer[0].mMaxHp;
		}
		yield return StartCoroutine(Puzzle.Self.mPvEPlayer[0].MoveBlood());
		Puzzle.Self.mPvEPlayer[0].mBloodDelta.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Adds iRound to the remaining-round count of each living enemy, skipping enemies whose
	/// mBufferAntiCD is above 0.
	/// </summary>
	public virtual IEnumerator SkillAddRound(int iRound)
	{
		mEnemy = Puzzle.Self.mEnemy;
		
		StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(64, false, null));
		
		for (int i=0; i<Puzzle.Self.mEnemy.Length; i++)
		{
			if (Puzzle.Self.mEnemy[i].mHp == 0)//怪死了
			{
				continue;
			}
			if (Puzzle.Self.mEnemy[i].mBufferAntiCD > 0)//怪会封印CD
			{
				continue;
			}
			
			Puzzle.Self.mEnemy[i].mRemainRound += (byte)iRound;
		}
		yield break;
	}
	
	public void AddHealNum(int aNum)
	{
        // The heal amount comes from mHeal and the matched count through PuzzleConst.GetPvPAtk;
        // AddHeal runs without being waited on.
        int aAdd = PuzzleConst.GetPvPAtk(mHeal, aNum);
		StartCoroutine(AddHeal(aAdd));
	}
	
	public virtual IEnumerator AddHeal(int iHeal)
	{
		if (mBloodDelta != null)
		{
			// The shown amount is capped at the missing HP, e.g. 200 healing at 950 of 1000 shows
			// +50; the text runs alongside the bar rather than before it.
			StartCoroutine(SetBloodDeltaText(Mathf.Min(iHeal, mMaxHp - mHp)));
		}
		
		mHp += iHeal;
		mHp = Mathf.Min(mHp, mMaxHp);
		if (mBlood != null)
		{
			yield return StartCoroutine(MoveBlood());
		}
	}
	
	/// <summary>
	/// Animates the slider from mNewHp to mHp over PuzzleConst.BloodMoveTime, one value per frame;
	/// it snaps when the two are equal and does nothing when both are 0 or there is no slider. When
	/// HP has reached 0, it waits a second and starts GoDie.
	/// </summary>
	public virtual IEnumerator MoveBlood()
	{
        if (mBlood == null)
        {
            yield break;
        }
		if (mHp == 0 && mNewHp == 0)//没血了，没必要移动
		{
			yield break;
		}
		
		mIsAnim = true;
		if (mHp == mNewHp)//不用移动
		{
			mBlood.sliderValue = mNewHp / mMaxHp;
		}
		else//需要移动
		{
			foreach (int aNewHp in FunMono.Line((int)mNewHp, mHp, PuzzleConst.BloodMoveTime))
			{
				mNewHp = aNewHp;
	           	// The cast to float avoids integer division, which would show 0 for any HP below
	           	// max.
	           	mBlood.sliderValue = aNewHp / (float)mMaxHp;
				
	            if (!mIsAnim)
	            {
	            	yield break;
	            }
	            else
	            {
	            	yield return true;
	            }
			}
		}
		
		if (mHp == 0)
		{
			yield return new WaitForSeconds(1f);
			StartCoroutine(GoDie());
			mIsAnim = false;
		}
		else
		{
			mIsAnim = false;
		}
		mShock = false;
	}
	
	public virtual IEnumerator GoDie()
	{
		yield return null;
	}
	
	//改变HP的飘字
	public IEnumerator SetBloodDeltaText(int aDelta)
	{
		// Counts from 0 over the same BloodMoveTime the bar uses.
		yield return StartCoroutine(SetBloodDeltaText(aDelta, 0, PuzzleConst.BloodMoveTime));
	}
	//改变HP的飘字
	public IEnumerator SetBloodDeltaText(int aDelta, int aStartDelta, float aTime)
	{
		// A zero change shows nothing; positive changes get green and a '+', negative ones red,
		// their minus sign coming from the number itself.
		if (aDelta == 0)
		{
			yield break;
		}
		
		mBloodDelta.gameObject.SetActive(true);
		StartCoroutine(SetBloodScale(0.6f));
		
		string aSign = string.Empty;
		if (aDelta > 0)
		{
			mBloodDelta.color = new Color(0, 1, 0, 1);
			aSign = "+";
		}
		else
		{
			mBloodDelta.color = new Color(1, 0, 0, 1);
		}
		
		// The text steps through FunMono.Line's values from aStartDelta to aDelta over aTime, one
		// per frame.
		foreach (int aD in FunMono.Line(aStartDelta, aDelta, aTime))
		{
			mBloodDelta.text = aSign + aD;
			yield return null;
		}
	}
	
	//改变HP的飘字
	public IEnumerator SetBloodScale(float iTime)
	{
		foreach (float aD in FunMono.Sin(45, 135, iTime))
		{
			// Each value from FunMono.Sin over 45 to 135 is multiplied by 45 (30 × 1.5) to give
			// the label's x and y scale.
			float aScaleF = 30 * aD * 1.5f;
			
			Vector3 aScaleV = new Vector3(aScaleF, aScaleF, 1);
			mBloodDelta.gameObject.transform.localScale = aScaleV;
			
			yield return null;
		}
	}
	
	/// <summary>
	/// PreUseSkillLight reads this to place its effect; subclasses may override it.
	/// </summary>
	public virtual Vector3 mPosition()
	{
		return gameObject.transform.position;
	}

	void Update()
	{
	}
}
