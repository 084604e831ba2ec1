/*
 * Runs one enemy pet slot in a PvP puzzle battle: its Awake starts Init, which loads hit-number
 * labels one per frame and wires up the HP and energy bars found among its children. During a
 * round, AddEleNum, AddCombo and AddAtkSkill recompute the pending attack with GetAtk and
 * PlayJumpHit animates the shown number, writing mNewHit each frame. RoundFinish counts the skill
 * cooldown down and DoUseSkill resets it. PlayAtkEmeny sends attack lights and damage numbers to
 * the targets in mAtkData and keeps mIsPlaying true until they finish, while AtkEmeny applies
 * mNewHit as damage. Targets, lights and impact effects come from the static arrays on PuzzlePvP,
 * which every enemy shares.
 */
using UnityEngine;
using System.Collections;

public class PvPEnemy : PvPHum {
	//--------
	//Members
	//--------
	public bool mIsPlaying;
	/// <summary>
	/// Backing field for mNewHit, whose setter also shows or hides the jumping hit label.
	/// </summary>
	private int _mNewHit;
	private int _mNewDef;
	private int mOldHitScale;
	/// <summary>
	/// Element count gathered this round: RoundInit resets it and GetAtk reads it.
	/// </summary>
	protected int mElementNum;
	public int mSkillCount;
	protected bool _mSkillAct;
	public GameObject mBloodObj;
	public GameObject mEnergyObj;
	public UISprite mPetPic;
	protected UISprite mFramePic;
	private UISprite mBackGround;
	private BoxCollider mCollider;
	public GameObject mDieSprite;
	public GameObject mDyingSprite;
	public GameObject mShineObj;
	/// <summary>
	/// Only slot 0 is used as the jumping attack number. The other slots serve as the same objects'
	/// PuzzleHitNum damage numbers.
	/// </summary>
	protected UILabel[] mHitBlood = new UILabel[PuzzlePvP.MaxEmeny];		
	private GameObject[] mHitNumObj = new GameObject[PuzzlePvP.MaxEmeny];		
	//-------
	//Events|
	//-------
	virtual protected void  Awake (){ 
		// Init waits a frame per loaded label, so the bars and labels are only set some frames
		// after Awake returns.
		StartCoroutine(Init());					
	}
	//-----------
	//Properties|
	//-----------
	public int mNewHit {
		get {return _mNewHit;}
		set {
			_mNewHit = value;
			// Zero hides the label instead of showing "0". Only this branch checks for null, so a
			// reset can run before Init has filled the array, while a nonzero value needs the
			// label to exist.
			if(value == 0){
				if(mHitBlood[0] != null){
					mHitBlood[0].gameObject.SetActive(false);
				}
				return;	
			}
			mHitBlood[0].text = value.ToString();
			mHitBlood[0].gameObject.SetActive(true);							
		}
	}
	public bool mSkillAct {
		get {return _mSkillAct;}
		set {
			_mSkillAct = value;
		}
	}
	//------
	//Init|
	//------
	private IEnumerator Init(){
		// One label is loaded per enemy slot, and the frame wait spreads the loading over several
		// frames.
		for (int i = 0; i < PuzzleConst.MaxEmeny; i++){ 
			mHitNumObj[i] = RMS.Inst.ResLoad("word_blood");
			mHitNumObj[i].transform.parent = transform;
			mHitNumObj[i].transform.localPosition = transform.FindChild("PetFightBtn/Background/Background").transform.localPosition;
			mHitNumObj[i].transform.localScale = new Vector3(35f, 35f, 0f);
			// The object is switched on once and then hidden, so its components get activated
			// before it is kept off.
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
		// Colliders are turned off so the bars do not take touch input.
		mBloodObj.GetComponent<BoxCollider>().enabled = false;
		mNowBloodText = transform.FindChild("word_HP_N").GetComponent<UILabel>();
		mNowBloodText.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		mBloodSprite = mBloodObj.GetComponentInChildren<UIFilledSprite>();
		mBloodObj.transform.parent = transform;
		mBloodObj.SetActive(true);
		mEnergyObj = transform.FindChild("Slider(bar_angry)").gameObject;
		mEnergy = mEnergyObj.GetComponent<UISlider>();
		mEnergy.sliderValue = 0.0f;
		mEnergyObj.GetComponent<BoxCollider>().enabled = false;
		mNowEnergyText = transform.FindChild("word_Angry_N").GetComponent<UILabel>();
		mNowEnergyText.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		mEnergySprite = mEnergyObj.GetComponentInChildren<UIFilledSprite>();
		mEnergyObj.transform.parent = transform;
		mEnergyObj.SetActive(true);								
		// SetHitBloodColor is called only after the loop, because it reads every mHitBlood entry.
		SetHitBloodColor();
		mEmenyHit =  new PuzzleHitNum[PuzzleConst.MaxEmeny];
		for(int i = 0; i < PuzzleConst.MaxEmeny; i++){
			// The PuzzleHitNum comes from the same object as mHitBlood[i], now parented under
			// PetFightBtn, so each slot's label and damage number share one object.
			mEmenyHit[i] = mHitNumObj[i].GetComponent<PuzzleHitNum>();
			mEmenyHit[i].transform.parent = this.FindChild("PetFightBtn").transform;
			mEmenyHit[i].transform.localScale = new Vector3(30f, 30f, 0f);
		}
		// mEachSkillRound of zero means there is no skill cycle, so the energy counter and its
		// caption are hidden.
		if (mEachSkillRound == 0) {
			mNowEnergyText.gameObject.SetActive(false);
			transform.FindChild("word_Angry").gameObject.SetActive(false);
		}
		transform.FindChild("word_Angry").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		transform.FindChild("word_Angry").GetComponent<UILabel>().text = "[fb8930]" + GLoadFileMgr.pStringsFile.GetTextByID(371);
		// Shows the rounds elapsed in the cycle; for example, mEachSkillRound 3 with mSkillRound 1
		// gives "2/3".
		mNowEnergyText.text = "[fb8930]" + (mEachSkillRound - mSkillRound) + "/" +  mEachSkillRound;
		rPetType aData = GLoadFileMgr.pPetFile.GetRecordByID(mNpcID);
		transform.FindChild("word_HP").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		
		// Only the slot with index 0 gets the colour-tagged HP texts, and the other slots get
		// plain ones.
		if (mIndex == 0) {
			if (aData != null) {
				transform.FindChild("word_HP").GetComponent<UILabel>().text = "[ffea78]" + aData.NAME + "\nHP";
			}
			mNowBloodText.text = "[ffea78]" + mNewHp + "/" +  mMaxHp;
		} else {
			if (aData != null) {
				transform.FindChild("word_HP").GetComponent<UILabel>().text = "" + aData.NAME + "\nHP";
			}
			mNowBloodText.text = mNewHp + "/" +  mMaxHp;
		}
	}
	private void SetHitBloodColor() {
		for (int i = 0; i < PuzzleConst.MaxEmeny; i++) {
			// The element value, cast to int, is the index into the colour table.
			mHitBlood[i].color = PuzzleConst.EleColor[(int)mElement];
		}
	}
	/// <summary>
	/// Puts the portrait and frame back to opaque white before the base stage setup runs.
	/// </summary>
	public override void StageInit() {
		if(mPetPic != null){
			mPetPic.color = new Color(1,1,1,1);							
		}			
		if(mPetPic != null) {
			mFramePic.color = new Color(1, 1, 1, 1);
		}
		base.StageInit();
	}
	/// <summary>
	/// Clears this round's totals. Setting mNewHit to 0 also hides the hit label through its
	/// setter.
	/// </summary>
	public override void RoundInit() {
		base.RoundInit();	
		mElementNum = 0;
		mNewHit =0;
		mNewDef = 0;
	}
	//-----------
	//ActionMgr |
	//-----------
	public virtual void RoundFinish() {
		if (mSkillRound > 0) {
			mSkillRound--;
		}
		if(mSkillRound == 0 && mSkill != 0 && !mSkillAct){
			StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(27, false, null));
			StartCoroutine(FadeBtn());
		}
	}	
	/// <summary>
	/// Only raises the ready flag and ends at once.
	/// </summary>
	public IEnumerator FadeBtn() {
		mSkillAct = true;
		yield break;
	}
	/// <summary>
	/// Flashes the white overlay for 0.2 seconds, or does nothing if the child is missing.
	/// </summary>
	public IEnumerator AttackBackground() {
		GameObject aAttackWhiteObj = transform.FindChild("PetFightBtn/AttackWhite").gameObject;
		if(aAttackWhiteObj == null) {
			yield break;
		}
		aAttackWhiteObj.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		aAttackWhiteObj.SetActive(false);
	}
	/// <summary>
	/// Codes 1 to 3 always count as having a target. Codes 4 to 8 each pick an element and need a
	/// living pet of that element; for example, 5 needs a living Fire pet. Any other code returns
	/// false.
	/// </summary>
	private bool CheckHaveTarget(byte iTarget) {
		PuzzleConst.eElement aSeleElement = PuzzleConst.eElement.None;
		if (iTarget >= 1 && iTarget <= 3) {
			return true;				
		} else if (iTarget == 4) {
			aSeleElement = PuzzleConst.eElement.Green;
		} else if (iTarget == 5) {
			aSeleElement = PuzzleConst.eElement.Fire;
		} else if (iTarget == 6) {
			aSeleElement = PuzzleConst.eElement.Water;
		} else if (iTarget == 7) {
			aSeleElement = PuzzleConst.eElement.Bright;
		} else if (iTarget == 8) {
			aSeleElement = PuzzleConst.eElement.Dark;
		}
		if (aSeleElement != PuzzleConst.eElement.None) {
			for (int i = 0; i < PuzzlePvP.MaxPet; i++) {
				if (PuzzlePvP.mPetBtn[i].mbDie) {
					continue;
				}
				if (PuzzlePvP.mPetBtn[i].mElement == aSeleElement) {
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Dead enemies ignore added elements. A single add of 5 or more makes the attack hit everyone,
	/// but adds of 3 and then 2 do not, even though the total reaches 5. The number then animates
	/// toward GetAtk with combo 1 and rate 1.
	/// </summary>
	public virtual void AddEleNum(int aNum) {
		if(mbDie) {
			return;
		}
		SetHitBloodColor();
		if(aNum >= 5) {
			mAtkData.AllAtk = true;
		}
		mElementNum += aNum;		
		mHitBlood[0].gameObject.transform.localScale = PuzzleConst.HitNumScale;		
		StartCoroutine(PlayJumpHit(GetAtk(mAtk, mElementNum, 1, 1), 0));					
	}
	/// <summary>
	/// Recomputes the attack with the combo count, and passes the combo minus one to UsePvPSkill.
	/// </summary>
	public void AddCombo(int aCombo) {
		if(!gameObject.activeSelf) {
			return;
		}
		StartCoroutine(PlayJumpHit(GetAtk(mAtk, mElementNum, aCombo, 1), 0));
		StartCoroutine(UsePvPSkill(aCombo - 1));			        
	}
	/// <summary>
	/// Same as AddCombo but scaled by a skill rate, with a sound and no UsePvPSkill call.
	/// </summary>
	public void AddAtkSkill(int aCombo, float iRate) {
		if(!gameObject.activeSelf) {
			return;
		}
		GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(24, true, null));
		StartCoroutine(PlayJumpHit(GetAtk(mAtk, mElementNum, aCombo, iRate), 0));			
	}
	public int mNewDef {
		get {return _mNewDef;}
		set {
			_mNewDef = value;
		}
	}
	/// <summary>
	/// The product is truncated; for example, mDef 100 at rate 1.5 gives 150.
	/// </summary>
	public void AddDefSkill(float iRate) {
		mNewDef = (int)(mDef * iRate);
	}
	/// <summary>
	/// Counts linearly from the current mNewHit to aDestHit over JumpHitTime. The label rides a
	/// sine arc from 0 to π, so it rises and comes back to JumpHitOrigPos; for example, going from
	/// 0 to 300 over 0.5 s gives 600 per second.
	/// </summary>
	public IEnumerator PlayJumpHit(int aDestHit, float iOffsetY = 0) {		
		float aBloodVelocity;
		float aTime = 0;
		float aAngleVelocity = Mathf.PI / PuzzleConst.JumpHitTime;
		float aNewAngle = 0;		
		aBloodVelocity = (aDestHit - mNewHit) / PuzzleConst.JumpHitTime;
		float aNewHit = mNewHit;	
		mNewHit = Mathf.FloorToInt(aNewHit);
		mHitBlood[0].gameObject.transform.localPosition = PuzzlePvP.JumpHitOrigPos;	
		mHitBlood[0].gameObject.transform.localScale = PuzzleConst.BloodDeltaOrigScale;	
		// Waits one frame after resetting the position and scale, before the animation starts.
		yield return null;	
		while(aTime < PuzzleConst.JumpHitTime) {
			aTime += Time.deltaTime;
			aNewAngle += aAngleVelocity * Time.deltaTime;
			aNewHit += aBloodVelocity * Time.deltaTime;
			mHitBlood[0].gameObject.transform.localPosition = PuzzlePvP.JumpHitOrigPos + new Vector3(0, (PuzzlePvP.JumpHitJumpPos.y + iOffsetY - PuzzlePvP.JumpHitOrigPos.y) * Mathf.Sin(aNewAngle), 0);	
			// A positive offset means a higher jump, which also gets the larger 1.7 scale.
			if(iOffsetY > 0) {
				mHitBlood[0].gameObject.transform.localScale = PuzzleConst.BloodDeltaOrigScale * 1.7f;	
			} else {
				mHitBlood[0].gameObject.transform.localScale = PuzzleConst.BloodDeltaOrigScale * 1.5f;	
			}
			mNewHit = Mathf.FloorToInt(aNewHit);
			yield return null;				
		}	
		// Sets the exact target, since the floored per-frame steps can stop short of it.
		mNewHit = aDestHit;
		mHitBlood[0].gameObject.transform.localPosition = PuzzlePvP.JumpHitOrigPos;	
		mHitBlood[0].gameObject.transform.localScale = PuzzleConst.BloodDeltaOrigScale;			
	}
	/// <summary>
	/// Clears the ready flag, shows the skill effect for 0.8 s and then destroys it. It then
	/// refills the cooldown, so the energy bar reads 0 and the text reads "0/N".
	/// </summary>
	public IEnumerator DoUseSkill() {
		mSkillAct = false;		
		GameObject aSkillEff = RMS.Inst.ResLoad("Effect_skill_dark");
		aSkillEff.transform.parent = transform.FindChild("PetFightBtn/Background/Background").transform;
		aSkillEff.transform.localPosition = Vector3.zero;
		aSkillEff.transform.localScale = Vector3.one;
		aSkillEff.SetActive(true);
		StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(101, false, null));
		yield return new WaitForSeconds(0.8f);
		DestroyObject(aSkillEff);
		mSkillRound = mEachSkillRound;
		mEnergy.sliderValue = (float)(mEachSkillRound - mSkillRound) / (float)mEachSkillRound;
		if(mNowEnergyText != null) {
			if (mIndex == 0) {
				mNowEnergyText.text = "[fb8930]" + (mEachSkillRound - mSkillRound) + "/" +  mEachSkillRound;
			} else { 
				mNowEnergyText.text = (mEachSkillRound - mSkillRound) + "/" +  mEachSkillRound;
			}
		}
	}
	/// <summary>
	/// Applies mNewHit as damage through AtkHum, using each target's mNewDef. An all-target attack
	/// hits every slot whose mNpcID is positive; otherwise only AtkIdx is hit, and -1 means no
	/// target.
	/// </summary>
	public void AtkEmeny(byte iDef = 0, bool iPrecent = false, bool iNoRelation = false) {		
		int aAtkHp = mNewHit;
		if (mAtkData.AllAtk) {
			for (int i=0; i < PuzzlePvP.MaxPet; i++) {
				if (PuzzlePvP.mPetBtn[i].mNpcID > 0) {
					AtkHum(aAtkHp, PuzzlePvP.mPetBtn[i], PuzzlePvP.mPetBtn[i].mNewDef, iPrecent, iNoRelation);
				}
			}
		} else {
			if (mAtkData.AtkIdx != -1) {
				AtkHum(aAtkHp, PuzzlePvP.mPetBtn[mAtkData.AtkIdx], PuzzlePvP.mPetBtn[mAtkData.AtkIdx].mNewDef, iPrecent, iNoRelation);
			}
		}
	}
	public override IEnumerator PlayAtkEmeny(bool iSkill = false) {
		TAtkData aAtkData = new TAtkData(true);
		aAtkData = mAtkData;
		mIsPlaying = true;
		// Adds the local positions of the nested children and of this object to get the light's
		// start point in the parent's space.
		Vector3 aSour = transform.FindChild("PetFightBtn/Background/Background").transform.localPosition + Extension.FindChild(this, "PetFightBtn").transform.localPosition + transform.localPosition;
		Vector3 aDest = Vector3.zero;
		PuzzleConst.eElement aElement = mElement;
		// A skill attack can swap in its own element for the light and effects.
		if (iSkill && aAtkData.Element != PuzzleConst.eElement.None) {
			aElement = aAtkData.Element;
		}
		if(!aAtkData.AllAtk) {
			// With no target, or a target of the wrong element, the hit is cleared and the
			// coroutine ends without any animation.
			if(aAtkData.AtkIdx == -1) {
				mNewHit = 0;
				mIsPlaying = false;
				yield break; 
			}
			if(aAtkData.AtkElement != PuzzleConst.eElement.None){
				if(aAtkData.AtkElement != PuzzlePvP.mPetBtn[aAtkData.AtkIdx].mElement){
					mNewHit = 0;
					mIsPlaying = false;
					yield break;	
				}
			}
			aDest = PuzzlePvP.mPetBtn[aAtkData.AtkIdx].transform.localPosition + 
				  			Extension.FindChild(PuzzlePvP.mPetBtn[aAtkData.AtkIdx].gameObject, "PetFightBtn").transform.localPosition;  
			aDest += PuzzlePvP.mPetBtn[aAtkData.AtkIdx].transform.FindChild("PetFightBtn/Background/Background").transform.localPosition;					
			aDest += PuzzlePvP.mEnemyGroup.transform.localPosition;
			// Raises the end point by 0.17, keeps the source depth, and then jitters x and y by up
			// to ±0.05.
			aDest = new Vector3(aDest.x, aDest.y + 0.17f, aSour.z);
			aDest += new Vector3(Random.Range(-0.05f, 0.05f), Random.Range(-0.05f, 0.05f), 0);	// 隨機偏移	
			// PlaySound
			PvPHum.PlayAtkSound(aElement);
			PuzzlePvP.mAtkLight[mIndex].mElement = aElement;
			// A single target waits for its light to arrive. An all-target attack starts every
			// light at once and then waits a fixed AtkLightTime plus 0.1 s.
			yield return StartCoroutine(PuzzlePvP.mAtkLight[mIndex].DoBezierMove(aSour, aDest, PuzzlePvP.AtkLightTime));
		} else {			
			for (int i = 0; i < PuzzlePvP.MaxPet; i++) {
				if (!PuzzlePvP.mPetBtn[i].mbDie && PuzzlePvP.mPetBtn[i].mNpcID > 0) {			
					if(aAtkData.AtkElement != PuzzleConst.eElement.None){
						if(aAtkData.AtkElement != PuzzlePvP.mPetBtn[i].mElement){
							continue;
						}
					}
					aDest = PuzzlePvP.mPetBtn[i].transform.localPosition + 
				  			Extension.FindChild(PuzzlePvP.mPetBtn[i].gameObject, "PetFightBtn").transform.localPosition;  
					aDest += PuzzlePvP.mPetBtn[i].transform.FindChild("PetFightBtn/Background/Background").transform.localPosition;					
					aDest += PuzzlePvP.mEnemyGroup.transform.localPosition;
					aDest = new Vector3(aDest.x, aDest.y + 0.17f, aSour.z);								
					aDest += new Vector3(Random.Range(-0.05f, 0.05f), Random.Range(-0.05f, 0.05f), 0);			
					// PlaySound
					PvPHum.PlayAtkSound(aElement);
					// Each enemy gets its own block of MaxPet lights; for example, with MaxPet 5,
					// mIndex 1 and i 2, light 7 is used.
					PuzzlePvP.mAtkLight[mIndex * PuzzlePvP.MaxPet + i].mElement = aElement;
					StartCoroutine(PuzzlePvP.mAtkLight[mIndex * PuzzlePvP.MaxPet + i].DoBezierMove(aSour, aDest, PuzzlePvP.AtkLightTime));
				}
			}			
			yield return new WaitForSeconds(PuzzlePvP.AtkLightTime + 0.1f);
		}
		StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(59, false, null));
		for (int i = 0; i < PuzzlePvP.MaxPet; i++){		
			if (!aAtkData.AllAtk) {
				if (i != aAtkData.AtkIdx) {
					continue;
				}
			}
			if (!PuzzlePvP.mPetBtn[i].mbDie) {	
				if(aAtkData.AtkElement != PuzzleConst.eElement.None){
					if(aAtkData.AtkElement != PuzzlePvP.mPetBtn[i].mElement){
						continue;
					}
				}
				// One impact effect is cloned for each living target that passes the element
				// filter. It starts at zero scale under that pet's PetFightBtn.
				GameObject aGameObj = Instantiate(PuzzlePvP.mAtkLightEffects[(int)aElement]) as GameObject;
				aGameObj.transform.parent = Extension.FindChild(PuzzlePvP.mPetBtn[i], "PetFightBtn").transform.transform;
				aGameObj.transform.localPosition = new Vector3(PuzzlePvP.mAtkLightEffects[(int)aElement].transform.localPosition.x, 
					PuzzlePvP.mAtkLightEffects[(int)aElement].transform.localPosition.y - 20,
					-10) + PuzzlePvP.mPetBtn[i].transform.FindChild("PetFightBtn/Background/Background").transform.localPosition;
				aGameObj.transform.localScale = Vector3.zero;
				aGameObj.SetActive(true);
			}
		}
		// Clearing the pending hit also hides the jumping label.
		mNewHit = 0;
		
		if(!aAtkData.AllAtk) {
			if(aAtkData.AtkElement != PuzzleConst.eElement.None){
				if(aAtkData.AtkElement != PuzzlePvP.mPetBtn[aAtkData.AtkIdx].mElement){
					yield break;	
				}
			}
			
			mEmenyHit[aAtkData.AtkIdx].mElement = aElement;
			aDest = Extension.FindChild(PuzzlePvP.mPetBtn[aAtkData.AtkIdx], "PetFightBtn/Background/Background").gameObject.transform.localPosition + 
						  		Extension.FindChild(PuzzlePvP.mPetBtn[aAtkData.AtkIdx], "PetFightBtn").gameObject.transform.localPosition;
			// Places the damage number relative to this enemy's PetFightBtn, shifted 100 along x.
			aDest = new Vector3(aDest.x + 100 - Extension.FindChild(this, "PetFightBtn").transform.localPosition.x, 
			                    aDest.y + PuzzlePvP.mPetBtn[aAtkData.AtkIdx].transform.localPosition.y 
							   					- Extension.FindChild(this, "PetFightBtn").transform.localPosition.y
											    	- transform.localPosition.y, aSour.z);		
			// Random.Range(1, 3) on ints yields 1 or 2, so the number's velocity is (100, 200)
			// divided by either AtkLightTime or twice that.
			StartCoroutine(mEmenyHit[aAtkData.AtkIdx].PlayHitNum(new Vector3(100, 200, 0) / 
				                      (PuzzleConst.AtkLightTime * Random.Range(1, 3)), aDest, aAtkData.AtkBefore[aAtkData.AtkIdx], aAtkData.AtkAfter[aAtkData.AtkIdx], aAtkData.Relation[aAtkData.AtkIdx], 0.3f,
							   			PuzzleConst.eElement.DispelFlag));					
		} else {
			bool aFound = false;
			for(int i = 0; i < PuzzlePvP.MaxPet; i++ ){ 
				if (!PuzzlePvP.mPetBtn[i].mbDie && PuzzlePvP.mPetBtn[i].mNpcID > 0) {
					if(aAtkData.AtkElement != PuzzleConst.eElement.None){
						if(aAtkData.AtkElement != PuzzlePvP.mPetBtn[i].mElement){
							continue;
						}
					}		
					aFound = true;
					aDest = Extension.FindChild(PuzzlePvP.mPetBtn[i], "PetFightBtn/Background/Background").gameObject.transform.localPosition + 
						  		Extension.FindChild(PuzzlePvP.mPetBtn[i], "PetFightBtn").gameObject.transform.localPosition;
					aDest = new Vector3(aDest.x + 100 - Extension.FindChild(this, "PetFightBtn").transform.localPosition.x, 
					                    aDest.y + PuzzlePvP.mPetBtn[i].transform.localPosition.y 
									   					- Extension.FindChild(this, "PetFightBtn").transform.localPosition.y
													    	- transform.localPosition.y, aSour.z);		
					Vector3 aVelocity = new Vector3(100, 200, 0) / 
						(PuzzleConst.AtkLightTime * Random.Range(1, 3));
					mEmenyHit[i].mElement = aElement;
					StartCoroutine(mEmenyHit[i].PlayHitNum(aVelocity, aDest, aAtkData.AtkBefore[i], aAtkData.AtkAfter[i], aAtkData.Relation[i], 0.3f,
							   		PuzzleConst.eElement.DispelFlag));					
				}
			}			
			// The hit sound plays only if at least one pet passed the filters.
			if(aFound) {
				PvPHum.PlayAtkSound(aElement);
			}
		}
		// Keeps mIsPlaying true until the damage numbers have had time to finish.
		yield return new WaitForSeconds(PuzzleConst.JumpHitTime + 0.3f);
		mIsPlaying = false;
	}
	public Vector3 GetOrigPos() {
		// Slots sit 106 apart on x; for example, mIndex 2 gives (214.5, -13, 0).
		return new Vector3(2.5f, -13.0f, 0) + new Vector3(106, 0, 0) * mIndex;
	}
}
