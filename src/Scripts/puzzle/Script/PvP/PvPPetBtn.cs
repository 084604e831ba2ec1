/*
 * Drives one player pet's button in PvP: it builds its hit-number labels and HP/energy bars,
 * collects matched elements and combos into a pending hit value, counts down its skill charge and
 * plays attacks on the enemy pets held in the static PuzzlePvP arrays. Init runs as a coroutine
 * started in Awake, so its fields fill in over several frames. In a round, RoundInit clears the
 * pending hit, then AddEleNum, AddCombo and AddAtkSkill raise it through PlayJumpHit. AtkEmeny
 * passes that hit to AtkHum, PlayAtkEmeny animates the strike and clears it, and RoundFinish ticks
 * the skill counter. mAtkData, mNewHit and mIsPlaying are the state these calls share.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PvPPetBtn : PvPHum
{
	/// <summary>
	/// Set true when PlayAtkEmeny starts; set false after its final wait, or when it bails out
	/// early because there is no single target or the target's element does not match.
	/// </summary>
	public bool mIsPlaying = false;
	
	private int _mNewHit = 0;
	/// <summary>
	/// The setter also drives the first hit label: zero hides it, and any other value writes the
	/// number and shows it. Only the zero branch checks for null, so a non-zero value needs Init to
	/// have assigned mHitBlood[0] first.
	/// </summary>
	public int mNewHit
	{
		get {return this._mNewHit;}
		set
		{
			this._mNewHit = value;
			if(value == 0)
			{
				if(mHitBlood[0] != null)
					mHitBlood[0].gameObject.SetActive(false);
			}
			else
			{
				mHitBlood[0].text = value.ToString();
				mHitBlood[0].gameObject.SetActive(true);

			}
		}
	}
	
	private int _mNewDef = 0;
	public int mNewDef
	{
		get {return this._mNewDef;}
		set {this._mNewDef = value;}
	}
	
	private int mOldHitScale = 0;
	
	/// <summary>
	/// Running count of matched elements this round, cleared by RoundInit and passed to GetAtk
	/// whenever the pending hit is recomputed.
	/// </summary>
	protected int mElementNum = 0;
	
	public int mSkillCount = 0;
	
	/// <summary>
	/// Skill-ready flag: FadeBtn sets it when the countdown reaches zero and DoUseSkill clears it.
	/// </summary>
	protected bool _mSkillAct = false;
	public bool mSkillAct
	{
		get{return this._mSkillAct;}
		set{this._mSkillAct = value;}
	}
	
	public GameObject mBloodObj = null;
	public GameObject mEnergyObj = null;
	public UISprite mPetPic =null;
	protected UISprite mFramePic =null;
	private UISprite mBackGround = null;
	private BoxCollider mCollider;
	
	public GameObject mDieSprite = null;
	public GameObject mDyingSprite = null;
	
	public GameObject mShineObj = null;
	
	/// <summary>
	/// Index 0 is the pet's own bouncing hit label; Init also reuses the same spawned objects as
	/// the per-enemy damage numbers in mEmenyHit.
	/// </summary>
	protected UILabel[] mHitBlood = new UILabel[PuzzlePvP.MaxPet];
	// Create jump hit
	private GameObject[] mHitNumObj = new GameObject[PuzzlePvP.MaxPet];
	
	/// <summary>
	/// Setup runs as a coroutine, so the bars, labels and hit objects stay null until Init reaches
	/// them.
	/// </summary>
	virtual protected void Awake()
	{
		StartCoroutine(Init());
	}
	
	/// <summary>
	/// Spawns one hit label per slot and waits for the end of a frame after each one, then binds
	/// the named child objects of the HP and energy bars and writes their captions.
	/// </summary>
	IEnumerator Init()
	{
		for(int i=0; i<PuzzleConst.MaxPet; i++)
		{
			mHitNumObj[i] = RMS.Inst.ResLoad("word_blood");
			mHitNumObj[i].transform.parent = transform;
			mHitNumObj[i].transform.localPosition = transform.FindChild("PetFightBtn/Background/Background").transform.localPosition;
			mHitNumObj[i].transform.localScale = new Vector3(35,35,0);
			mHitNumObj[i].SetActive(true);
			mHitNumObj[i].SetActive(false);
			mHitBlood[i] = mHitNumObj[i].GetComponent<UILabel>();
			
			yield return new WaitForEndOfFrame();
		}
		
		mDieSprite = transform.FindChild("PvPDieSprite").gameObject;
		mDieSprite.SetActive(false);
		
		mDyingSprite = transform.FindChild("Sprite (Pvp_baseling_02a)20%").gameObject;
		mDyingSprite.SetActive(false);
		
		mBloodObj = transform.FindChild("Slider(bar_HP)").gameObject;
		mBlood = mBloodObj.GetComponent<UISlider>();
		mBloodObj.GetComponent<BoxCollider>().enabled = false;
		
		
		
		mNowBloodText = transform.FindChild("word_HP_N").GetComponent<UILabel>();
		mNowBloodText.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		
		mBloodSprite = mBloodObj.GetComponentInChildren<UIFilledSprite>();
		
		mBloodObj.transform.parent = transform;
		mBloodObj.SetActive(true);
		
		mEnergyObj = transform.FindChild("Slider(bar_angry)").gameObject;
		mEnergy = mEnergyObj.GetComponent<UISlider>();
		mEnergy.sliderValue = 0;
		
		
		mEnergyObj.GetComponent<BoxCollider>().enabled = false;
		
		
		
		mNowEnergyText = transform.FindChild("word_Angry_N").GetComponent<UILabel>();
		mNowEnergyText.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		
		
		
		
		mEnergySprite = mEnergyObj.GetComponentInChildren<UIFilledSprite>();
		
		mEnergyObj.transform.parent = transform;
		mEnergyObj.SetActive(true);
		
		SetHitBloodColor();
		
		// Each enemy slot wraps the hit object of the same index, reparented under PetFightBtn at
		// scale 30, so MaxEmeny must not exceed the length of mHitNumObj.
		mEmenyHit = new PuzzleHitNum[PuzzleConst.MaxEmeny];
		
		for(int i=0; i<PuzzleConst.MaxEmeny; i++)
		{
			mEmenyHit[i] = (PuzzleHitNum)mHitNumObj[i].GetComponent<PuzzleHitNum>();
			mEmenyHit[i].transform.parent = this.FindChild("PetFightBtn").transform;
			mEmenyHit[i].transform.localScale = new Vector3(30,30,0);
		}
		
		// A zero skill period means the pet has no charge to show, so the energy count and its
		// caption are hidden.
		if(mEachSkillRound == 0)
		{
			mNowEnergyText.gameObject.SetActive(false);
			transform.FindChild("word_Angry").gameObject.SetActive(false);
		}
		
		
		transform.FindChild("word_Angry").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		transform.FindChild("word_Angry").GetComponent<UILabel>().text = "[fb8930]"+GLoadFileMgr.pStringsFile.GetTextByID(371);
		// Shows charged rounds over the period; with mEachSkillRound 4 and mSkillRound 3 this
		// reads "1/4".
		mNowEnergyText.text = "[fb8930]"+(mEachSkillRound - mSkillRound)+"/"+mEachSkillRound;
		
		
		rPetType aData = GLoadFileMgr.pPetFile.GetRecordByID(mNpcID);
		                                               
		
		transform.FindChild("word_HP").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		
		// Only the pet at index 0 gets the colour prefix on its name and HP text.
		if(mIndex == 0)
		{
			if(aData != null)
				transform.FindChild("word_HP").GetComponent<UILabel>().text = "[ffea78]"+aData.NAME + "\nHP";
			
			mNowBloodText.text = "[ffea78]"+mNewHp+"/"+mMaxHp;
		}
		else
		{
			if(aData != null)
				transform.FindChild("word_HP").GetComponent<UILabel>().text = aData.NAME + "\nHP";
			
			mNowBloodText.text = mNewHp+"/"+mMaxHp;
		}
	}
	
	/// <summary>
	/// Tints every hit label with the element colour table entry for this pet's element.
	/// </summary>
	private void SetHitBloodColor()
	{
		for(int i=0; i<PuzzlePvP.MaxPet; i++)
		{
			mHitBlood[i].color = PuzzleConst.EleColor[(int)mElement];
		}
	}
	
	public override void StageInit()
	{
		if(mPetPic != null)
			mPetPic.color = new Color(1f,1f,1f,1f);
		
		if(mFramePic != null)
			mFramePic.color = new Color(1f,1f,1f,1f);
		
		base.StageInit();
		
	}
	
	/// <summary>
	/// Setting mNewHit to 0 here also hides the hit label through the setter.
	/// </summary>
	public override void RoundInit()
	{
		base.RoundInit();
		mElementNum = 0;
		mNewHit = 0;
		mNewDef = 0;
	}
	
	/// <summary>
	/// Counts the skill cooldown down without going below zero. When it reaches zero and the pet
	/// has a skill, it plays the ready sound once, and the mSkillAct check keeps later rounds from
	/// repeating it.
	/// </summary>
	virtual public void RoundFinish()
	{
		if(mSkillRound > 0)
			mSkillRound--;
		
		
		if((mSkillRound == 0) && (mSkill != 0) && (!mSkillAct))
		{
			StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(27,false));
			StartCoroutine(FadeBtn());
		}
	}
	
	
	/// <summary>
	/// Sets the flag and ends before any yield, so the flag is already set by the time
	/// StartCoroutine returns in RoundFinish.
	/// </summary>
	public IEnumerator FadeBtn()
	{
		mSkillAct = true;
		
		yield break;
	}
	
	/// <summary>
	/// Flashes the white overlay on the pet's button for 0.2 seconds.
	/// </summary>
	public IEnumerator AttackBackground()
	{
		GameObject aAttackWhiteObj = transform.FindChild("PetFightBtn/AttackWhite").gameObject;
		
		if(aAttackWhiteObj == null)
			yield break;
		
		aAttackWhiteObj.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		aAttackWhiteObj.SetActive(false);
	}
	
	
	
	/// <summary>
	/// Codes 1 to 3 always count as having a target. Codes 4 to 8 each map to one element and need
	/// a living enemy of that element; for example, 5 is Fire and is true only if a non-dead enemy
	/// is Fire. Any other code returns false.
	/// </summary>
	private bool CheckHaveTarget(byte iTarget)
	{
		PuzzleConst.eElement aTargetElement = PuzzleConst.eElement.None;
		if(iTarget >= 1 && iTarget <= 3)
			return true;
		else if(iTarget == 4)		aTargetElement = PuzzleConst.eElement.Green;
		else if(iTarget == 5)		aTargetElement = PuzzleConst.eElement.Fire;
		else if(iTarget == 6)		aTargetElement = PuzzleConst.eElement.Water;
		else if(iTarget == 7)		aTargetElement = PuzzleConst.eElement.Bright;
		else if(iTarget == 8)		aTargetElement = PuzzleConst.eElement.Dark;
		
		if(aTargetElement != PuzzleConst.eElement.None)
		{
			for(int i=0; i<PuzzlePvP.MaxEmeny; i++)
			{
				if(PuzzlePvP.mEnemyPet[i].mbDie == true)
					continue;
				
				if(PuzzlePvP.mEnemyPet[i].mElement == aTargetElement)
				{
					return true;
				}
			}
		}
		else
		{
			return false;
		}
		
		return false;
	}
	
	/// <summary>
	/// Ignored once the pet is dead. A group of 5 or more switches the attack to every enemy. The
	/// count adds up within the round, so groups of 3 and 5 give 8 with AllAtk set, and the label
	/// animates toward GetAtk with combo 1.
	/// </summary>
	virtual public void AddEleNum(int aNum)
	{
		if(mbDie == true)
			return;
		
		SetHitBloodColor();
		
		if(aNum >= 5)
		{
			mAtkData.AllAtk = true;
		}
		
		mElementNum = mElementNum + aNum;
	
		mHitBlood[0].gameObject.transform.localScale = PuzzleConst.HitNumScale;

		StartCoroutine(PlayJumpHit(PvPHum.GetAtk(mAtk, mElementNum, 1, 1.0f)));
		
	}
	
	/// <summary>
	/// The guard keeps coroutines from being started on an inactive object, which Unity refuses.
	/// The hit is recomputed with the combo count, and UsePvPSkill receives one less than that
	/// count.
	/// </summary>
	public void AddCombo(int aCombo)
	{
		if(gameObject.activeSelf == false)
			return;
		
		StartCoroutine(PlayJumpHit(PvPHum.GetAtk(mAtk, mElementNum, aCombo, 1.0f)));
		
		StartCoroutine(UsePvPSkill(aCombo-1));
	}
	
	public void AddAtkSkill(int aCombo, float iRate)
	{
		if(gameObject.activeSelf == false)
			return;
		
		GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(24,true));
		StartCoroutine(PlayJumpHit(PvPHum.GetAtk(mAtk, mElementNum, aCombo, iRate)));
	}
	
	/// <summary>
	/// Truncates toward zero; for example, mDef 200 at rate 1.5 gives 300.
	/// </summary>
	public void AddDefSkill(float iRate)
	{
		mNewDef = (int)((float)mDef*iRate);
	}
	
	
	/// <summary>
	/// Moves mNewHit linearly from its current value to aDestHit over JumpHitTime while the label
	/// rises and falls along a half sine wave from 0 to pi. A float accumulator is used because
	/// adding small per-frame steps to an int would floor them away. From 100 to 400 over 0.5 s the
	/// rate is 600 per second. A positive offset raises the peak and uses scale 1.7 instead of 1.5,
	/// and the end snaps to the exact target.
	/// </summary>
	public IEnumerator PlayJumpHit(int aDestHit, float iOffsetY = 0)
	{
		float aBloodVelocity = ((float)(aDestHit - mNewHit))/PuzzleConst.JumpHitTime;
		float aTime = 0;
		float aAngleVelocity = Mathf.PI/PuzzleConst.JumpHitTime;
		float aNewAngle = 0;
		// Because the result of Hit need to save as an int, so here new Hit realise using float.
		float aNewHit = mNewHit;
		mNewHit = Mathf.FloorToInt(aNewHit);
		
		mHitBlood[0].gameObject.transform.localPosition = PuzzlePvP.JumpHitOrigPos;
		mHitBlood[0].gameObject.transform.localScale = PuzzleConst.BloodDeltaOrigScale;
		
		yield return null;
		
		while(aTime < PuzzleConst.JumpHitTime)
		{
			aTime += Time.deltaTime;
			aNewAngle += aAngleVelocity*Time.deltaTime;
			
			aNewHit += (aBloodVelocity*Time.deltaTime);
	
			mHitBlood[0].gameObject.transform.localPosition = PuzzlePvP.JumpHitOrigPos + new Vector3(0,(PuzzlePvP.JumpHitJumpPos.y+iOffsetY - PuzzlePvP.JumpHitOrigPos.y)*Mathf.Sin(aNewAngle),0);
			if(iOffsetY > 0)
				mHitBlood[0].gameObject.transform.localScale = PuzzleConst.BloodDeltaOrigScale * 1.7f;
			else
				mHitBlood[0].gameObject.transform.localScale = PuzzleConst.BloodDeltaOrigScale * 1.5f;
			
			mNewHit = Mathf.FloorToInt(aNewHit);
			
			yield return null;
		}

		mNewHit = aDestHit;
		mHitBlood[0].gameObject.transform.localPosition = PuzzlePvP.JumpHitOrigPos;
		mHitBlood[0].gameObject.transform.localScale = PuzzleConst.BloodDeltaOrigScale;
	}
	
	
	/// <summary>
	/// Plays the dark skill effect for 0.8 seconds, destroys it, then refills the cooldown to the
	/// full period.
	/// </summary>
	public IEnumerator DoUseSkill()
	{
		mSkillAct = false;
		
		GameObject aSkillEff = RMS.Inst.ResLoad("Effect_skill_dark");
		
		aSkillEff.transform.parent = transform.FindChild("PetFightBtn/Background/Background").transform;
		aSkillEff.transform.localPosition = Vector3.zero;
		aSkillEff.transform.localScale = Vector3.one;
		aSkillEff.SetActive(true);
		StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(101,false));
		
		yield return new WaitForSeconds(0.8f);
		
		DestroyObject(aSkillEff);
		
		mSkillRound = mEachSkillRound;
		
		// Since mSkillRound now equals the period, the bar evaluates to 0 and the text reads
		// "0/period".
		mEnergy.sliderValue = ((float)(mEachSkillRound - mSkillRound))/((float)mEachSkillRound);
		if(mNowEnergyText != null)
		{
			if(mIndex == 0)
				mNowEnergyText.text = "[fb8930]"+(mEachSkillRound - mSkillRound)+"/"+mEachSkillRound;
			else
				mNowEnergyText.text = (mEachSkillRound - mSkillRound)+"/"+mEachSkillRound;
			
		}
	}
	
	/// <summary>
	/// Sends the pending hit through AtkHum to every enemy with a positive NPC id when AllAtk is
	/// set, otherwise only to AtkIdx; -1 means no target and nothing is sent.
	/// </summary>
	public void AtkEmeny(byte iDef = 0, bool iPrecent = false, bool iNoRelation = false)
	{
		int iAtk = mNewHit;
		
		
		if(mAtkData.AllAtk == true)
		{
			for(int i=0; i<PuzzlePvP.MaxEmeny; i++)
			{
				if(PuzzlePvP.mEnemyPet[i].mNpcID <= 0)
					continue;
			
				AtkHum(iAtk, PuzzlePvP.mEnemyPet[i], PuzzlePvP.mEnemyPet[i].mNewDef, iPrecent, iNoRelation);
			}
		}
		else
		{
			if(mAtkData.AtkIdx != -1)
				AtkHum(iAtk, PuzzlePvP.mEnemyPet[mAtkData.AtkIdx], PuzzlePvP.mEnemyPet[mAtkData.AtkIdx].mNewDef, iPrecent, iNoRelation);
		}
	}
	
	/// <summary>
	/// The source point is built by summing the local positions of the nested button children. A
	/// skill's element, when set, overrides the pet's own. The coroutine flies attack lights, then
	/// spawns impact effects, clears the pending hit, shows the before/after damage numbers from
	/// the attack data and finally clears mIsPlaying.
	/// </summary>
	override public IEnumerator PlayAtkEmeny(bool iSkill = false)
	{
		TAtkData aAtkData = new TAtkData(true);
		aAtkData = mAtkData;
	
		mIsPlaying = true;
		Vector3 aSour = transform.FindChild("PetFightBtn/Background/Background").transform.localPosition + this.FindChild("PetFightBtn").transform.localPosition + transform.localPosition;
		Vector3 aDest= Vector3.zero;
		PuzzleConst.eElement aElement = mElement;
		if((iSkill == true) && (aAtkData.Element != PuzzleConst.eElement.None))
			aElement = aAtkData.Element;
		
		if(aAtkData.AllAtk == false)
		{
			if(aAtkData.AtkIdx == -1)
			{
				mNewHit = 0;
				mIsPlaying = false;
				yield break;
			}
			
			if((aAtkData.AtkElement != PuzzleConst.eElement.None)&&
				aAtkData.AtkElement != PuzzlePvP.mEnemyPet[aAtkData.AtkIdx].mElement)
			{
				mNewHit = 0;
				mIsPlaying = false;
				yield break;
			}
			
			aDest = PuzzlePvP.mEnemyPet[aAtkData.AtkIdx].transform.localPosition + PuzzlePvP.mEnemyPet[aAtkData.AtkIdx].gameObject.FindChild("PetFightBtn").transform.localPosition + PuzzlePvP.mEnemyGroup.transform.localPosition;
			aDest = aDest + PuzzlePvP.mEnemyPet[aAtkData.AtkIdx].transform.FindChild("PetFightBtn/Background/Background").transform.localPosition;
			// Lifts the endpoint by 0.17 and jitters it by up to 0.05 on each axis, taking z from
			// the source.
			aDest = new Vector3(aDest.x, aDest.y+0.17f, aSour.z);
			aDest += new Vector3(UnityEngine.Random.Range(-0.05f, 0.05f), UnityEngine.Random.Range(-0.05f, 0.05f), 0);
			PlayAtkSound(aElement);
			
			PuzzlePvP.mAtkLight[mIndex].mElement = aElement;
			yield return StartCoroutine(PuzzlePvP.mAtkLight[mIndex].DoBezierMove(aSour, aDest, PuzzlePvP.AtkLightTime));
		}
		else
		{
			for(int i=0; i<PuzzlePvP.MaxEmeny; i++)
			{
				if(	(PuzzlePvP.mEnemyPet[i].mbDie == false)&&
					(PuzzlePvP.mEnemyPet[i].mNpcID > 0))
				{
					if((aAtkData.AtkElement != PuzzleConst.eElement.None)&&
						aAtkData.AtkElement != PuzzlePvP.mEnemyPet[i].mElement)
						continue;
					
					aDest = PuzzlePvP.mEnemyPet[i].transform.localPosition + PuzzlePvP.mEnemyPet[i].gameObject.FindChild("PetFightBtn").transform.localPosition + PuzzlePvP.mEnemyGroup.transform.localPosition;
					aDest = aDest + PuzzlePvP.mEnemyPet[i].transform.FindChild("PetFightBtn/Background/Background").transform.localPosition;
					aDest = new Vector3(aDest.x, aDest.y+0.17f, aSour.z);
					aDest += new Vector3(UnityEngine.Random.Range(-0.05f, 0.05f), UnityEngine.Random.Range(-0.05f, 0.05f), 0);
					PlayAtkSound(aElement);
					
					// Each pet owns a block of MaxEmeny light slots; if MaxEmeny is 3, pet index 1
					// uses slots 3, 4 and 5. These lights run in parallel, so the code waits a
					// fixed AtkLightTime + 0.1 instead of waiting on them.
					PuzzlePvP.mAtkLight[(mIndex*PuzzlePvP.MaxEmeny) + i].mElement = aElement;
					StartCoroutine(PuzzlePvP.mAtkLight[(mIndex*PuzzlePvP.MaxEmeny) + i].DoBezierMove(aSour, aDest, PuzzlePvP.AtkLightTime));
				}
			}
			
			yield return new WaitForSeconds(PuzzlePvP.AtkLightTime + 0.1f);
			
			
		}
		
		StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(59,false));
		for(int i=0; i<PuzzlePvP.MaxEmeny; i++)
		{
			if((aAtkData.AllAtk == false)&&
				i != aAtkData.AtkIdx)
				continue;
			
			if(	(PuzzlePvP.mEnemyPet[i].mbDie == false)&&
					(PuzzlePvP.mEnemyPet[i].mNpcID > 0))
			{
				if((aAtkData.AtkElement != PuzzleConst.eElement.None) &&
					aAtkData.AtkElement != PuzzlePvP.mEnemyPet[i].mElement)
					continue;
				// The effect prefab is picked by element. It is placed at the prefab's own offset
				// lowered by 20, with z -10, over the enemy's background, and starts at zero
				// scale.
				GameObject aGameObj = Instantiate(PuzzlePvP.mAtkLightEffects[(byte)(int)aElement]) as GameObject;

				aGameObj.transform.parent = PuzzlePvP.mEnemyPet[i].FindChild("PetFightBtn").transform;
				aGameObj.transform.localPosition = new Vector3(PuzzlePvP.mAtkLightEffects[(byte)(int)aElement].transform.localPosition.x,PuzzlePvP.mAtkLightEffects[(byte)(int)aElement].transform.localPosition.y-20,-10) + PuzzlePvP.mEnemyPet[i].transform.FindChild("PetFightBtn/Background/Background").transform.localPosition;
				aGameObj.transform.localScale = Vector3.zero;
				aGameObj.SetActive(true);
			}
		}
		
		// Atk emeny
		mNewHit = 0;
		
		// The pending hit was cleared just above, which hides the bouncing label before the damage
		// numbers play.
		if(aAtkData.AllAtk == false)
		{
			if((aAtkData.AtkElement != PuzzleConst.eElement.None)&&
				aAtkData.AtkElement != PuzzlePvP.mEnemyPet[aAtkData.AtkIdx].mElement)
				yield break;
			
			mEmenyHit[aAtkData.AtkIdx].mElement = aElement;
			
			aDest = PuzzlePvP.mEnemyPet[aAtkData.AtkIdx].FindChild("PetFightBtn/Background/Background").gameObject.transform.localPosition + PuzzlePvP.mEnemyPet[aAtkData.AtkIdx].FindChild("PetFightBtn").gameObject.transform.localPosition;
			// Moves the enemy's button position into this pet's space: x is shifted by -100 and y
			// adds the enemy's offset minus this pet's own offsets.
			aDest = new Vector3(aDest.x-100, aDest.y+PuzzlePvP.mEnemyPet[aAtkData.AtkIdx].transform.localPosition.y - this.FindChild("PetFightBtn").transform.localPosition.y - transform.localPosition.y, aSour.z);
			
			// The integer Random.Range(1,3) returns 1 or 2, so the number flies at either full or
			// half of the base velocity.
			StartCoroutine(mEmenyHit[aAtkData.AtkIdx].PlayHitNum(new Vector3(-100,200,0)/(PuzzleConst.AtkLightTime*UnityEngine.Random.Range(1,3)), aDest, aAtkData.AtkBefore[aAtkData.AtkIdx], aAtkData.AtkAfter[aAtkData.AtkIdx], aAtkData.Relation[aAtkData.AtkIdx], 0.3f, PuzzleConst.eElement.DispelFlag));
		}
		else
		{
			bool aFound = false;
			for(int i=0; i<PuzzlePvP.MaxEmeny; i++)
			{
				if(	(PuzzlePvP.mEnemyPet[i].mbDie == false)&&
					(PuzzlePvP.mEnemyPet[i].mNpcID > 0))
				{
					if((aAtkData.AtkElement != PuzzleConst.eElement.None)&&
						aAtkData.AtkElement != PuzzlePvP.mEnemyPet[i].mElement)
						continue;
					
					aFound = true;
					
					aDest = PuzzlePvP.mEnemyPet[i].FindChild("PetFightBtn/Background/Background").gameObject.transform.localPosition + PuzzlePvP.mEnemyPet[i].FindChild("PetFightBtn").gameObject.transform.localPosition;
					aDest = new Vector3(aDest.x-100, aDest.y+PuzzlePvP.mEnemyPet[i].transform.localPosition.y - this.FindChild("PetFightBtn").transform.localPosition.y - transform.localPosition.y, aSour.z);
					Vector3 aVelocity = new Vector3(-100,200,0)/(PuzzleConst.AtkLightTime*UnityEngine.Random.Range(1,3));
					mEmenyHit[i].mElement = aElement;
					StartCoroutine(mEmenyHit[i].PlayHitNum(aVelocity, aDest, aAtkData.AtkBefore[i], aAtkData.AtkAfter[i], aAtkData.Relation[i], 0.3f, PuzzleConst.eElement.DispelFlag));
				}
			}
			
			// The sound plays once after the loop, only if at least one enemy received a number.
			if(aFound == true)
				PlayAtkSound(aElement);
		}
		// Waits for the damage numbers to finish before reporting that the attack is over.
		yield return new WaitForSeconds(PuzzleConst.JumpHitTime+0.3f);
		
		mIsPlaying = false;
	}
	
	/// <summary>
	/// Button slots sit 106 units apart from x 2.5, y -13; mIndex 2 gives (214.5, -13, 0).
	/// </summary>
	public Vector3 GetOrigPos()
	{
		return (new Vector3(2.5f, -13, 0) + new Vector3(106, 0, 0)*mIndex);
	}
}
