/*
 * A component for one PvP fighter that holds its stats and modifiers, works out the damage it
 * deals to another PvPHum, and animates its HP bar, energy slider and floating HP change label
 * through coroutines. Clear resets the fighter, StageInit fills HP and starts the bar animation,
 * and RoundInit gives each round a fresh attack record. GetAtk scales a base attack by element
 * count and combo, and AtkHum then applies element relation and defence and takes the result off
 * the target's mHp. mHp is the real HP value, while mNewHp is the value the bar currently shows;
 * MoveBlood moves mNewHp toward mHp.
 */
using System;
using UnityEngine;
using System.Collections;

public class PvPHum : MonoBehaviour {
	public int mIndex;
	public int mNpcID;
	public int mLevel;
	public int mMaxHp;
	public int mHp;
	public int mAtk;
	public int mDef;
	public int mHeal;
	public float mNewHp;
	public PuzzleConst.eElement mElement;
	public UInt16 mLSkill;
	public UInt16 mSkill;
	public byte mHeroType;
	public float mAtkAddition = 1.0f;
	public float mHealAddition = 1.0f;
	public float mHPAddition = 1.0f;
	public rAdditionExtra mAtkAdditionExtra;
	public rAdditionExtra mHealAdditionExtra;
	public rAdditionExtra mHPAdditionExtra;
	public float mRcvAddition = 0;
	public float[] mDelDmgAddition = new float[5];
	public float mDmgAddition = 0;
	public byte mEachSkillRound;
	public byte mSkillRound;
	public bool mbDie;
	public TAtkData mAtkData;
	public PvPHum[] mEnemy;
	public bool mIsAnim;
	public bool mShock = false;

	public float mShowBloodDelta;
	public UISlider mBlood;
	public UIFilledSprite mBloodSprite;
	public UILabel mBloodDelta;
	public static string[] mBloodColor = new string[]{
		"MonsterBlood_Empty",
		"MonsterBlood_Filled_4",
		"MonsterBlood_Filled_1",
		"MonsterBlood_Filled_2",
		"MonsterBlood_Filled_5",
		"MonsterBlood_Filled_3",					         	
	};

	public PuzzleHitNum[] mEmenyHit;
	public UISlider mEnergy;
	public UIFilledSprite mEnergySprite;
	public UILabel mNowBloodText;
	public UILabel mNowEnergyText;

	/// <summary>
	/// Of the addition fields, only mAtkAddition and the mDelDmgAddition entries are reset here,
	/// and each mDelDmgAddition entry is set to 1.
	/// </summary>
	public virtual void Clear() {
		mNpcID = 0;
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
		this.mAtkAddition = 1.0f;
		for(int i = 0; i < 5; i ++) {
			mDelDmgAddition[i] = 1.0f;
		}
	}

	/// <summary>
	/// After Clear, mNewHp is 0, so MoveBlood animates the bar up from empty to full.
	/// </summary>
	public virtual void StageInit() {
		mHp = mMaxHp;
		StartCoroutine(MoveBlood());
	}

	/// <summary>
	/// Creating a new TAtkData keeps the AtkBefore, AtkAfter and Relation values from the last
	/// round from carrying over.
	/// </summary>
	public virtual void RoundInit() {
		mAtkData = new TAtkData(false);
		if (mBloodDelta != null) {
			mBloodDelta.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Counts the skill cooldown down by the combo count and redraws the charge. For example, with
	/// mEachSkillRound 5, mSkillRound 3 and iCombo 2, mSkillRound becomes 1, the slider shows 0.8
	/// and the text reads "4/5".
	/// </summary>
	public virtual IEnumerator UsePvPSkill(int iCombo) {
		if (mEnergy == null) {
			yield break;
		}
		if (mHp <= 0) {
			yield break;
		}
		if (mSkill == 0) {
			yield break;
		}
		if (mSkillRound > 0) {
			// The clamp stops the byte subtraction from wrapping when the combo exceeds the
			// remaining rounds.
			if (iCombo >= mSkillRound) {
				mSkillRound = 0;
			} else {
				mSkillRound = (byte)(mSkillRound - iCombo);
			}
			mEnergy.sliderValue = (mEachSkillRound - mSkillRound) * 1.0f/mEachSkillRound;
			if (mNowEnergyText != null) {
				if (mIndex == 0) {
					mNowEnergyText.text = "[fb8930]" + (mEachSkillRound - mSkillRound) + "/" + mEachSkillRound;
				}
				else {
					mNowEnergyText.text = (mEachSkillRound - mSkillRound) + "/" + mEachSkillRound;                    
				}
			}
		}
	}

	/// <summary>
	/// Each element beyond the first and each combo beyond the first adds 20%. For example, aAtk
	/// 100, 3 elements, 2 combos and an addition of 1 give 100*1.6 = 160. A combo of 0 lowers the
	/// multiplier by 0.2.
	/// </summary>
	public static int GetAtk(int aAtk, int aEleNum, int aCombo, float aAtkAddition) {
		if (aEleNum < 1) {
			return 0;
		}
		float number = 1.0f;
		aEleNum--;
		number += 0.2f*aEleNum;
		aCombo--;
		number += 0.2f*aCombo;
		return Mathf.FloorToInt(aAtk*number*aAtkAddition);
	}

	public void AtkHum(int aAtk, PvPHum aHum, int iDef, bool iPercent = false, bool iNoRelation = false) {
		// Every result is stored in slots indexed by the target's mIndex.
		mAtkData.AtkBefore[aHum.mIndex] = aAtk;
		
		if (iPercent) {
			mAtkData.Relation[aHum.mIndex] = ePuzzleEleRelation.None;
			// In percent mode, aAtk is a percentage of the target's current HP: for 800 HP and
			// aAtk 25, the damage is 200.
			mAtkData.AtkAfter[aHum.mIndex] = Mathf.RoundToInt(aHum.mHp * (aAtk / 100.0f));
		} else {
			
			var iMyEle = this.mElement;
			// A nonzero element on the attack record overrides the attacker's own element.
			if(0 != mAtkData.Element)
			{
				iMyEle = mAtkData.Element;  
			}
			
			var iHumEle = aHum.mElement;
			
			// 攻击属性固定，走人员属性不同，不掉攻击
			if(0 != mAtkData.AtkElement
			   && mAtkData.AtkElement != iHumEle)
			{
				return;
			}
			
			// Generation multiplies the damage by 1.5 and floors it, while every other relation
			// leaves it unchanged.
			mAtkData.Relation[aHum.mIndex] = Puzzle.GetRelation(iMyEle, iHumEle);
			switch(mAtkData.Relation[aHum.mIndex])
			{
			case ePuzzleEleRelation.Generation:
				mAtkData.AtkAfter[aHum.mIndex] = Mathf.FloorToInt(aAtk*1.5f);
				break;
			case ePuzzleEleRelation.Inhibition:
				mAtkData.AtkAfter[aHum.mIndex] = aAtk;
				break;
			default:
				mAtkData.AtkAfter[aHum.mIndex] = aAtk;
				break;
			}
		}
		
		// This also overrides a percent-mode result, putting back the raw aAtk.
		if (iNoRelation) {
			mAtkData.Relation[aHum.mIndex] = ePuzzleEleRelation.None;
			mAtkData.AtkAfter[aHum.mIndex] = aAtk;
		}
		
		// An iDef of 0 means the target's own defence is used.
		if (iDef == 0) {
			int aMutiple = aHum.mDef;
			mAtkData.AtkAfter[aHum.mIndex] -= aMutiple;
		} else {
			mAtkData.AtkAfter[aHum.mIndex] -= iDef;
		}
		
		// The hit always does at least 1 damage, so 50 attack against 80 defence still deals 1.
		if (mAtkData.AtkAfter[aHum.mIndex] <= 0) {
			mAtkData.AtkAfter[aHum.mIndex] = 1;
		}
		
		// The Min keeps mHp at zero or above. Only the number changes here; the bar is updated by
		// MoveBlood.
		aHum.mHp -= Mathf.Min(aHum.mHp, mAtkData.AtkAfter[aHum.mIndex]);
	}

	public virtual IEnumerator PlayAtkEmeny(bool iSkill = false) {
		yield return null;
	}

	public static void PlayAtkSound(PuzzleConst.eElement aElement) {
		string aFile = string.Empty;
		switch (aElement) {
			case PuzzleConst.eElement.Green:
				aFile = "Attack_1";
				break;
			case PuzzleConst.eElement.Fire:
				aFile = "Attack_0";
				break;
			case PuzzleConst.eElement.Water:
				aFile = "Attack_2";
				break;
			case PuzzleConst.eElement.Dark:
				aFile = "Attack_3";
				break;
			case PuzzleConst.eElement.Bright:
				aFile = "Attack_4";
				break;
		}
	}

	public void AddHealNum(int aNum) {
		var aBlood = PuzzleConst.GetPvPAtk(mHeal, aNum);
		StartCoroutine(AddHeal(aBlood));
	}

	/// <summary>
	/// The label shows only the healing actually applied: with 900 of 1000 HP and a heal of 300, it
	/// reads +100.
	/// </summary>
	public virtual IEnumerator AddHeal(int iHeal) {
		if (mBloodDelta != null) {
			StartCoroutine(SetBloodDeltaText(Mathf.Min(iHeal, mMaxHp-mHp)));
		}
		mHp += iHeal;
		mHp = Mathf.Min(mHp, mMaxHp);
		if (mBlood != null) {
			yield return StartCoroutine(MoveBlood());
		}
	}

	public virtual IEnumerator MoveBlood() {
		if (mBlood == null) {
			yield break;
		}
		// When both values are zero there is nothing to animate, so a dead fighter's bar stays
		// where it is.
		if ((mHp == 0) && (mNewHp == 0)) {
			yield break;
		}
		mIsAnim = true;
		mbDie = false;
		if (mHp == mNewHp) {
			mBlood.sliderValue = mNewHp/mMaxHp;
		} else {
			foreach (int aNewHp in FunMono.Line((int)mNewHp, mHp, PuzzleConst.BloodMoveTime)) {
				mNewHp = aNewHp;
				mBlood.sliderValue = (float)aNewHp/mMaxHp;	
				if (mNowBloodText != null) {
					if (mIndex == 0) {
						mNowBloodText.text = "[ffea78]" + aNewHp + "/" + mMaxHp;
					}
					else {
						mNowBloodText.text = aNewHp + "/" + mMaxHp;                        
					}
				}
				
				// If mIsAnim is cleared elsewhere during the animation, the loop ends early and
				// skips the death check and the mShock reset.
				if (mIsAnim) {
					yield return true;
				}
				else {
					yield break;	
				}
				
			}
		}
		
		// At zero HP, mIsAnim stays true for one more second after mbDie is set.
		if (mHp == 0) {
			mbDie = true;
			yield return new WaitForSeconds(1);
			mIsAnim = false;
		}
		else {
			mIsAnim = false;
		}
		mShock = false;
	}

	public IEnumerator SetBloodDeltaText(int aDelta) {
		yield return StartCoroutine(SetBloodDeltaText(aDelta, 0, PuzzleConst.BloodMoveTime));
	}

	/// <summary>
	/// Counts the label from aStartDelta to aDelta. A gain is shown green with a plus sign, and a
	/// loss is shown red with its own minus sign. The caller must make sure mBloodDelta is set.
	/// </summary>
	public IEnumerator SetBloodDeltaText(int aDelta, int aStartDelta, float aTime) {
		if (aDelta == 0) {
			yield break;
		}
		mBloodDelta.gameObject.SetActive(true);
		StartCoroutine(SetBloodScale(0.6f));
		var aSign = string.Empty;
		if (aDelta > 0) {
			mBloodDelta.color = new Color(0, 1, 0, 1);
			aSign = "+";
		} else {
			mBloodDelta.color = new Color(1, 0, 0, 1);
		}
		foreach (int aD in FunMono.Line(aStartDelta, aDelta, aTime)) {
			mBloodDelta.text = aSign+aD;
			yield return null;
		}
	}

	public IEnumerator SetBloodScale(float iTime) {
		foreach (float aD in FunMono.Sin(45, 135, iTime)) {
			// The label scale is 45 times each value that FunMono.Sin produces.
			var aScaleF = 30*aD*1.5f;
			var aScaleV = new Vector3(aScaleF, aScaleF, 1);
			mBloodDelta.gameObject.transform.localScale = aScaleV;
			yield return null;
		}
	}

	public virtual Vector3 mPosition() {
		return gameObject.transform.position;
	}

	void Update() {
	}
}
