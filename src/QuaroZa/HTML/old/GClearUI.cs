/*
 * Runs the stage-clear results screen. Finish_OpenMenu binds a menu actor, moves each result
 * widget 800 units to the right and fills in starting values, then for normal fights starts the
 * Play coroutine. Play slides the widgets back one after another and counts up coins and
 * experience, replaying experience level by level from the baseline stored by SetExpData. It then
 * shows an optional first-clear banner and cracks the egg rewards open into pet buttons. All state
 * is static and shared, so SetExpData must run before opening, and OnClick closes the menu only
 * after Play sets mbFinish.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public static class GClearUI{
    /// <summary>
    /// Menu actor for the current opening; Play parents the objects it creates under it, and Free
    /// releases it.
    /// </summary>
    static TActor mUIActor = null;

	static GameObject mWar1NameObj = null;
	static GameObject mWar2NameObj = null;

	static GameObject mGetInfoBgObj = null;
	static GameObject mGetCoinObj = null;
	static GameObject mGetCoinNumObj = null;
	static GameObject mGetExp1Obj = null;
	static GameObject mGetExp2Obj = null;
	static GameObject mGetExpNumObj = null;
	static GameObject mGetMissionPicObj = null;
	static GameObject mGetMissionObj = null;
	static GameObject mGetMissionNumObj = null;
	static GameObject mGetExpSliderObj = null;
	static GameObject mLastExpObj = null;
	static GameObject mLastExpNumObj = null;
	static GameObject mBonusObj = null;
	static GameObject mFirstCleanObj = null;
	static GameObject mPetBtnObj = null;
	/// <summary>
	/// Four level-up letter sprites created by Play, paired by index with mSpriteName.
	/// </summary>
	static UISlicedSprite[] mLvUpPic = null;
	/// <summary>
	/// Both arrays are sized by mPetNum and indexed by egg, so the fight's EggCount must not exceed
	/// mPetNum.
	/// </summary>
	static GameObject[] mPetBtn = null;
	static GameObject[] mPetSpriteObj = null;
	/// <summary>
	/// Slot count for eggs; Finish_OpenMenu looks up exactly this many War_icon sprites, numbered
	/// 01 to 10.
	/// </summary>
	static int mPetNum = 10;

	/// <summary>
	/// Indexed by BonusPrizeKind to pick the string-table ID of the reward name; a kind of 7 or
	/// more falls outside the array.
	/// </summary>
	public static int[] mMissionBouns = new int[7] { 0, 131, 132, 133, 134, 135, 0 };
	/// <summary>
	/// Set true only at the very end of Play; OnClick ignores clicks until then and clears it when
	/// it closes the screen.
	/// </summary>
	static bool mbFinish = false;
	/// <summary>
	/// Elapsed-time counters for the coin and experience count-ups; both are reset in
	/// Finish_OpenMenu, and the experience one again after each level.
	/// </summary>
	public static float mGetCoinT = 0;
	public static float mGetExpT = 0;

	/// <summary>
	/// Hidden widgets are shifted right by this amount and later tweened back by the same amount,
	/// so each one ends where the layout placed it.
	/// </summary>
	static float mOffset = 800;
	/// <summary>
	/// Level and experience before the battle, set by SetExpData; Play advances mLv and zeroes
	/// mPlayerEXP as it replays level-ups, so both must be set again before each opening.
	/// </summary>
	static int mLv;
	static uint mPlayerEXP;

	static string[] mSpriteName = new string[] {"Fight_artword_05A","Fight_artword_05B","Fight_artword_05C","Fight_artword_05x"};
	/// <summary>
	/// Binds the menu, hooks clicks on Share_black_03a to OnClick, and puts every animated widget
	/// into its off-screen start state. Each lookup is followed by a null check that returns at
	/// once, so a missing widget leaves every later widget unshifted and Play is never started.
	/// </summary>
	public static void Finish_OpenMenu(TActor iUIActor){
		mUIActor = iUIActor;
		mUIActor.OnUIClick("Share_black_03a", OnClick, null);
		
		mUIActor.m_GameObject.transform.localPosition = new Vector3(0,0,-15);
		
		mWar1NameObj = iUIActor.FindChild("Top/word_war1").gameObject;
		if(mWar1NameObj == null)return;
		mWar1NameObj.transform.localPosition = mWar1NameObj.transform.localPosition + new Vector3(mOffset,0,0);
		UILabel aWar1NameLabel = mWar1NameObj.GetComponent<UILabel>();
		if(aWar1NameLabel == null)return;
		// Both battle names are looked up from the current fight scene ID.
		aWar1NameLabel.text = GFightStageUI.GetWarMainName(GGameEngine.GameMgr.mBaseType.MRS.FightSceneID);
		
		mWar2NameObj = iUIActor.FindChild("Top/word_war2").gameObject;
		if(mWar2NameObj == null)return;
		mWar2NameObj.transform.localPosition = mWar2NameObj.transform.localPosition + new Vector3(mOffset,0,0);
		UILabel aWar2NameLabel = mWar2NameObj.GetComponent<UILabel>();
		if(aWar2NameLabel == null)return;
		aWar2NameLabel.text = GFightStageUI.GetWarBattleName(GGameEngine.GameMgr.mBaseType.MRS.FightSceneID);
		
		mGetInfoBgObj = iUIActor.FindChild("SlicedSprite (Share_bk_01a)").gameObject;
		if(mGetInfoBgObj == null)return;
		mGetInfoBgObj.transform.localPosition = mGetInfoBgObj.transform.localPosition + new Vector3(mOffset,0,0);
		
		mGetCoinObj = iUIActor.FindChild("Top/word_coin").gameObject;
		if(mGetCoinObj == null)return;
		mGetCoinObj.transform.localPosition = mGetCoinObj.transform.localPosition + new Vector3(mOffset,0,0);
		// Caption labels are switched to the system font; the number labels keep their own font.
		mGetCoinObj.GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		
		mGetCoinNumObj = iUIActor.FindChild("Top/word_coin_nb").gameObject;
		if(mGetCoinNumObj == null)return;
		mGetCoinNumObj.transform.localPosition = mGetCoinNumObj.transform.localPosition + new Vector3(mOffset,0,0);
		UILabel aGetCoinNumLabel = mGetCoinNumObj.GetComponent<UILabel>();
		if(aGetCoinNumLabel == null)return;
		aGetCoinNumLabel.text = "0";
		
		mGetExp1Obj = iUIActor.FindChild("Top/word_exp_01").gameObject;
		if(mGetExp1Obj == null)return;
		mGetExp1Obj.transform.localPosition = mGetExp1Obj.transform.localPosition + new Vector3(mOffset,0,0);
		mGetExp1Obj.GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();

		mGetExpNumObj = iUIActor.FindChild("Top/word_exp_nb").gameObject;
		if(mGetExpNumObj == null)return;
		mGetExpNumObj.transform.localPosition = mGetExpNumObj.transform.localPosition + new Vector3(mOffset,0,0);
		UILabel aExpNumLabel = mGetExpNumObj.GetComponent<UILabel>();
		if(aExpNumLabel == null)return;
		aExpNumLabel.text = "0";
		
		mGetMissionPicObj = iUIActor.FindChild("Top/Sprite (shop_iconfriend_02a)").gameObject;
		if(mGetMissionPicObj == null)return;
		mGetMissionPicObj.transform.localPosition = mGetMissionPicObj.transform.localPosition + new Vector3(mOffset,0,0);
		
		mGetMissionObj = iUIActor.FindChild("Top/word_Mission").gameObject;
		if(mGetMissionObj == null)return;
		mGetMissionObj.transform.localPosition = mGetMissionObj.transform.localPosition + new Vector3(mOffset,0,0);
		mGetMissionObj.GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		
		mGetMissionNumObj = iUIActor.FindChild("Top/word_Mission_nb").gameObject;
		if(mGetMissionNumObj == null)return;
		mGetMissionNumObj.transform.localPosition = mGetMissionNumObj.transform.localPosition + new Vector3(mOffset,0,0);
		UILabel aMissionNumLabel = mGetMissionNumObj.GetComponent<UILabel>();
		if(aMissionNumLabel == null)return;
		aMissionNumLabel.text = "0";
		
		// The record for the pre-battle level supplies NeedExp; if it is missing, the
		// remaining-experience widgets and the bonus egg slots stay unset.
		rPersonalType aData = GLoadFileMgr.pPersonalFile.GetRecordByID(mLv);
		if(aData == null)
			return;

		mLastExpObj = iUIActor.FindChild("Top/word_surplus/word_surplus").gameObject;
		if(mLastExpObj == null)return;
		mLastExpObj.transform.localPosition += new Vector3(mOffset,0,0);
		mLastExpObj.GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		mLastExpNumObj = iUIActor.FindChild("Top/word_surplus/word_nb").gameObject;
		if(mLastExpNumObj == null)return;
		mLastExpNumObj.transform.localPosition += new Vector3(mOffset,0,0);
		UILabel aLastExpNumLabel = mLastExpNumObj.GetComponent<UILabel>();
		if(aLastExpNumLabel == null)return;
		// Remaining experience is computed in float, so a baseline above NeedExp shows a negative
		// value instead of wrapping as uint; for example, 500 - 120 shows 380.
		aLastExpNumLabel.text = Mathf.Round( (float)aData.NeedExp - (float)mPlayerEXP ).ToString();
		
		mBonusObj = iUIActor.FindChild("Bonus").gameObject;
		if(mBonusObj == null)return;
		mBonusObj.transform.localPosition += new Vector3(mOffset,0,0);
		mBonusObj.FindChild("word_Getprize").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		mPetSpriteObj = new GameObject[mPetNum];
		// Egg icons War_icon_01a to War_icon_10a get a placeholder sprite and stay hidden until
		// Play assigns the real egg sprite.
		for(int i=0;i<mPetNum;i++){
			mPetSpriteObj[i] = mBonusObj.transform.FindChild( string.Format("Sprite (War_icon_{0:D2}a)",i+1) ).gameObject;
			if(mPetSpriteObj[i] == null)continue;
			UISprite aUISprite = mPetSpriteObj[i].GetComponent<UISprite>();
			if(aUISprite == null)continue;
			aUISprite.spriteName = "War_icon_07a";
			mPetSpriteObj[i].SetActive(false);
		}

		mGetCoinT = 0;
		mGetExpT = 0;
		// The reveal runs only for normal fights, and the battle kind is reset to 0 in every case.
		// Without Play, mbFinish stays false and OnClick does nothing.
		if(GNetFight.mbattleKind == (int)eFightType.NORMAL){
			GGameEngine.Mono.StartCoroutine( Play() );
		}
		GNetFight.mbattleKind = 0;
	}
	/// <summary>
	/// Each WaitForSeconds matches the length of the tween just before it, so the steps play in
	/// sequence instead of overlapping.
	/// </summary>
	public static IEnumerator Play(){
		GameObject aObj = null;

		// One template is cloned four times and then destroyed, because only the clones are used.
		GameObject aArtWordSpriteObj = MonoSingleton<RMS>.Inst.ResLoad("ArtWordSprite");
		mLvUpPic = new UISlicedSprite[4];
		for(int i=0;i<mLvUpPic.Length;i++){
			aObj = GameObject.Instantiate(aArtWordSpriteObj) as GameObject;
			aObj.name = "LvUPSprite0" +(i+1);
			mUIActor.FindChild("Top").AddChild(aObj);
			mLvUpPic[i] = aObj.GetComponent<UISlicedSprite>();
			mLvUpPic[i].spriteName = mSpriteName[i];
			mLvUpPic[i].gameObject.LocalScale(new Vector3(0,0,1));
			// The letters sit on one row at x = -225, -75, 75 and 225, with y = -220.
			mLvUpPic[i].LocalPostion(new Vector3(-225 + i*150,-220,0));
			mLvUpPic[i].LocalScale(new Vector3(1,1,1));
		}
		GameObject.Destroy(aArtWordSpriteObj);

		yield return new WaitForSeconds(1f);

		mPetBtnObj = MonoSingleton<RMS>.Inst.ResLoad("PetBtn");
		mPetBtn = new GameObject[mPetNum];
		// One pet button per egg on a five-column grid with 110-unit spacing. Egg 7, for example,
		// lands in column 2, row 1 at (-5, -238), plus mOffset on x. That point is passed to
		// SetNpcAttr, and the transform itself stays at zero.
		for(int i=0;i<GGameEngine.GameMgr.pPuzzleMgr.mFightClear.EggCount;i++){
			mPetBtn[i] = GameObject.Instantiate(mPetBtnObj) as GameObject;
			mPetBtn[i].transform.parent = mUIActor.Transform;
			mPetBtn[i].transform.localPosition = Vector3.zero;
			mPetBtn[i].transform.localScale = Vector3.one;
			Vector3 aLoc = new Vector3(-225 + 110*(i%5),-128 - 110*(i/5),0) + new Vector3(mOffset,0,0);
			PetAttr aPetAttr = mPetBtn[i].AddComponent<PetAttr>();
			//設置屬性位置
			UISprite aAttr_Sprite = mPetBtn[i].transform.FindChild("Attr/Attr_Sprite").GetComponent<UISprite>();
			aAttr_Sprite.transform.localPosition = new Vector3(aAttr_Sprite.transform.localPosition.x,aAttr_Sprite.transform.localPosition.y,-5);
			//設置頭像位置
			UITexture aHead_Sprite = mPetBtn[i].transform.FindChild("Head/Head_Sprite").GetComponent<UITexture>();
			aHead_Sprite.transform.localPosition = new Vector3(aHead_Sprite.transform.localPosition.x,aHead_Sprite.transform.localPosition.y,-1);

			aPetAttr.SetNpcAttr(aLoc.x,aLoc.y,GGameEngine.GameMgr.pPuzzleMgr.mFightClear.Egg[i].ItemID,0,(byte)GGameEngine.GameMgr.pPuzzleMgr.mFightClear.Egg[i].EggKind,0,0);
			aPetAttr.SetShowKind(ePetShowKind.Egg);
		}
		// The button template is destroyed once every egg has been cloned.
		GameObject.DestroyObject(mPetBtnObj);
		mPetBtnObj = null;

		// Each tween subtracts mOffset from the shifted position, which returns the widget to its
		// layout spot.
		TweenPosition.Begin(mWar1NameObj,0.3f,mWar1NameObj.transform.localPosition - new Vector3(mOffset,0,0));
		yield return new WaitForSeconds(0.3f);
		
		TweenPosition.Begin(mWar2NameObj,0.5f,mWar2NameObj.transform.localPosition - new Vector3(mOffset,0,0));
		yield return new WaitForSeconds(0.5f);

		TweenPosition.Begin(mGetInfoBgObj,0.5f,mGetInfoBgObj.transform.localPosition - new Vector3(mOffset,0,0));
		yield return new WaitForSeconds(0.5f);
		
		UILabel aGetMissionLabel = mGetMissionObj.GetComponent<UILabel>();
		UISprite aGetMissionPic = mGetMissionPicObj.GetComponent<UISprite>();
		UILabel aGetMissionNumLabel = mGetMissionNumObj.GetComponent<UILabel>();
		TweenPosition.Begin(mGetMissionObj,0.3f,mGetMissionObj.transform.localPosition - new Vector3(mOffset,0,0));
		yield return new WaitForSeconds(0.3f);

		// Chooses the reward icon by bonus kind; a kind not listed here keeps whatever sprite was
		// already set.
		switch(GGameEngine.GameMgr.mBaseType.MRS.BonusPrizeKind){
		case (byte)eFightBonusType.HP:  aGetMissionPic.spriteName = "Reward_icon_06a"; break;
		case (byte)eFightBonusType.Gold:  aGetMissionPic.spriteName = "Reward_iconcoin_01a"; break;
		case (byte)eFightBonusType.FriendPoint:  aGetMissionPic.spriteName = "Reward_iconfriend_03a"; break;
		case (byte)eFightBonusType.Puzzle:  aGetMissionPic.spriteName = "Reward_iconbag_02a"; break;
		case (byte)eFightBonusType.Heart:  aGetMissionPic.spriteName = "Reward_iconUP_05a"; break;
		}

		if(GGameEngine.GameMgr.mBaseType.MRS.BonusPrizeKind != (byte)eFightBonusType.Null){
			// Non-puzzle rewards fill string 302 with the reward name and count, and puzzle
			// rewards always read x1. With no reward, the icon is hidden and its sprite cleared.
			if(GGameEngine.GameMgr.mBaseType.MRS.BonusPrizeKind != (byte)eFightBonusType.Puzzle){
				aGetMissionNumLabel.text = string.Format(GLoadFileMgr.pStringsFile.GetTextByID(302),
				                                         GLoadFileMgr.pStringsFile.GetTextByID(mMissionBouns[GGameEngine.GameMgr.mBaseType.MRS.BonusPrizeKind]),
				                                         GGameEngine.GameMgr.mBaseType.MRS.BonusPrizeNums);
			}else{
				aGetMissionNumLabel.text = "x1";
			}
			mGetMissionPicObj.SetActive(true);
		}else{
			aGetMissionNumLabel.text = "  0";
			mGetMissionPicObj.SetActive(false);
			aGetMissionPic.spriteName = string.Empty;
		}
		TweenPosition.Begin(mGetMissionPicObj,0.3f,mGetMissionPicObj.transform.localPosition - new Vector3(mOffset,0,0));
		TweenPosition.Begin(mGetMissionNumObj,0.3f,mGetMissionNumObj.transform.localPosition - new Vector3(mOffset,0,0));
		yield return new WaitForSeconds(0.3f);

		TweenPosition.Begin(mGetCoinObj,0.3f,mGetCoinObj.transform.localPosition - new Vector3(mOffset,0,0));
		yield return new WaitForSeconds(0.3f);
		
		TweenPosition.Begin(mGetCoinNumObj,0.3f,mGetCoinNumObj.transform.localPosition - new Vector3(mOffset,0,0));
		yield return new WaitForSeconds(0.3f);

		UILabel aGetCoinNumLabel = mGetCoinNumObj.GetComponent<UILabel>();
		// Counts coins up over 0.3 s as elapsed / 0.3 × Money, clamped so the last frame shows
		// Money exactly; with Money 1000, 0.15 s shows 500. The counting sound is started again on
		// every frame of this loop.
		while(mGetCoinT < 0.3f){
            GGameEngine.Mono.StartCoroutine( GGameEngine.GameMgr.pSoundMgr.PlaySound( (int)eSoundIndex.sfx_uiclearing_counting_money , false , null ) );
			mGetCoinT += Time.deltaTime;
			if(mGetCoinT > 0.3f){
				mGetCoinT = 0.3f;
			}
			aGetCoinNumLabel.text = ((int)( mGetCoinT / 0.3f * (float)GGameEngine.GameMgr.pPuzzleMgr.mFightClear.Money)).ToString();
			yield return new WaitForEndOfFrame();
		}

		TweenPosition.Begin(mGetExp1Obj,0.3f,mGetExp1Obj.transform.localPosition - new Vector3(mOffset,0,0));
		yield return new WaitForSeconds(0.3f);

		TweenPosition.Begin(mGetExpNumObj,0.3f,mGetExpNumObj.transform.localPosition - new Vector3(mOffset,0,0));
		TweenPosition.Begin(mLastExpObj,0.3f,mLastExpObj.transform.localPosition - new Vector3(mOffset,0,0));
		TweenPosition.Begin(mLastExpNumObj,0.3f,mLastExpNumObj.transform.localPosition - new Vector3(mOffset,0,0));
		yield return new WaitForSeconds(0.3f);

		UILabel aGetExpNumLabel = mGetExpNumObj.GetComponent<UILabel>();
		UILabel aLastExpNumLabel = mLastExpNumObj.GetComponent<UILabel>();

		yield return new WaitForSeconds(1f);
		uint aWantRunExp = 0;
		bool aFirstRun = true;
		// Replays experience one level at a time, from the pre-battle level up to the current one;
		// if mLv already exceeds LV, the loop is skipped.
		while(mLv <= GGameEngine.GameMgr.mBaseType.LV){
			rPersonalType aData = GLoadFileMgr.pPersonalFile.GetRecordByID(mLv);

			// Below the final level the bar fills to that level's NeedExp; at the final level it
			// runs to the current PlayerEXP. For example, going from level 5 with 300 of 500 to
			// level 6 with 100, pass one runs 200 and pass two, starting from 0, runs 100.
			if(mLv != GGameEngine.GameMgr.mBaseType.LV){
				aWantRunExp = aData.NeedExp - mPlayerEXP;
			}else{
				aWantRunExp = GGameEngine.GameMgr.mBaseType.PlayerEXP - mPlayerEXP;
			}
			float aRunSecond = 0.5f;
            GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound((int)eSoundIndex.sfx_uiclearing_exp_up, false, null));
			while(mGetExpT < aRunSecond){
				mGetExpT += Time.deltaTime;
				if(mGetExpT > aRunSecond){
					mGetExpT = aRunSecond;
				}
				// Only the first pass animates the gained total from 0 to Exp over 0.5 s; later
				// passes leave it at the full amount.
				if(aFirstRun){
					aGetExpNumLabel.text = ((int)( mGetExpT / aRunSecond * (float)GGameEngine.GameMgr.pPuzzleMgr.mFightClear.Exp)).ToString();
				}
				float aNowRunExp = mGetExpT / aRunSecond * (float)aWantRunExp;

				// Remaining = NeedExp - baseline - progress, clamped at 0.
				int aLastExp = (int)(aData.NeedExp - mPlayerEXP) - (int)aNowRunExp;
				if(aLastExp < 0)
					aLastExp = 0;
				aLastExpNumLabel.text = aLastExp.ToString();
				yield return new WaitForEndOfFrame();
			}
			// Each level crossed plays the level-up sound and an upgrade effect. The four letters
			// scale up over 0.30 to 0.45 s, hold for 1 s, then scale back down and are hidden.
			if(mLv != GGameEngine.GameMgr.mBaseType.LV){
                GGameEngine.Mono.StartCoroutine( GGameEngine.GameMgr.pSoundMgr.PlaySound( (int)eSoundIndex.sfx_uiclearing_level_up , false , null ) );
				GameObject aUpgradeEff = MonoSingleton<RMS>.Inst.ResLoad("Effect_upgrade");
				
				aUpgradeEff.transform.parent = mUIActor.Transform;
				aUpgradeEff.transform.localPosition = Vector3.zero;
				aUpgradeEff.transform.localScale = Vector3.one;
				aUpgradeEff.SetActive(true);
				for(int i=0;i<mLvUpPic.Length;i++){
					mLvUpPic[i].gameObject.SetActive(true);
					TweenScale.Begin(mLvUpPic[i].gameObject,0.3f+i*0.05f,new Vector3(128,128,1));
				}
				yield return new WaitForSeconds(1f);
				for(int i=0;i<mLvUpPic.Length;i++){
					TweenScale.Begin(mLvUpPic[i].gameObject,0.3f+i*0.05f,new Vector3(0,0,1));
				}
				yield return new WaitForSeconds(0.5f);
				for(int i=0;i<mLvUpPic.Length;i++){
					mLvUpPic[i].gameObject.SetActive(false);
				}
			}
			// The next level starts from zero experience with a fresh timer.
			mGetExpT = 0;
			mPlayerEXP = 0;
			mLv++;
			aFirstRun = false;
		}

		// For a first-clear prize, a banner slides in from x = mOffset to 0 and an upgrade effect
		// plays for 3.5 s. The banner is then hidden and the flag cleared.
		if(GFightStageUI.mIsGetPrize == true){
			mFirstCleanObj = MonoSingleton<RMS>.Inst.ResLoad("FirstClearn");
			mUIActor.m_GameObject.AddChild(mFirstCleanObj);
			mFirstCleanObj.SetActive(true);
			
			mFirstCleanObj.transform.localScale = new Vector3(1,1,1);
			mFirstCleanObj.transform.localPosition = new Vector3(mOffset,-40,-40);
			TweenPosition.Begin(mFirstCleanObj,0.5f,mFirstCleanObj.transform.localPosition - new Vector3(mOffset,0,0));
			yield return new WaitForSeconds(0.5f);

			GameObject aUpgradeEffs = MonoSingleton<RMS>.Inst.ResLoad("Effect_upgrade");
			aUpgradeEffs.transform.parent = mUIActor.Transform;
			aUpgradeEffs.transform.localPosition = Vector3.zero;
			aUpgradeEffs.transform.localScale = Vector3.one;
			aUpgradeEffs.SetActive(true);
			
			yield return new WaitForSeconds(3.5f);
			
			mFirstCleanObj.SetActive(false);
			GFightStageUI.mIsGetPrize = false;
		}
		
		// Each egg icon gets its real sprite from pet rarity and egg kind; an egg whose pet record
		// is missing stays hidden.
		for(int i=0; i<GGameEngine.GameMgr.pPuzzleMgr.mFightClear.EggCount; i++){
			rPetType aPetData = GLoadFileMgr.pPetFile.GetRecordByID((int)GGameEngine.GameMgr.pPuzzleMgr.mFightClear.Egg[i].ItemID);
			if(aPetData == null)continue;
			UISprite aUISprite = mPetSpriteObj[i].GetComponent<UISprite>();
			if(aUISprite == null)continue;
			aUISprite.spriteName = GNewMainUI.Get2DPetEggType(aPetData.Rarity,GGameEngine.GameMgr.pPuzzleMgr.mFightClear.Egg[i].EggKind);
			mPetSpriteObj[i].SetActive(true);
		}
		// The bonus panel slides in only when there is at least one egg.
		if(GGameEngine.GameMgr.pPuzzleMgr.mFightClear.EggCount>0){
			TweenPosition.Begin(mBonusObj,0.5f,mBonusObj.transform.localPosition - new Vector3(mOffset,0,0));
			yield return new WaitForSeconds(1f);
		}

		GameObject aBallExploEff = MonoSingleton<RMS>.Inst.ResLoad("Effect_BallExplo");
		// Eggs open one at a time: the button moves onto its icon, a burst plays for 0.2 s, the
		// button replaces the icon, then 0.4 s passes before the next egg.
		for(int i=0;i<GGameEngine.GameMgr.pPuzzleMgr.mFightClear.EggCount;i++){
            GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound((int)eSoundIndex.sfx_uiclearing_egg_break, false, null));
			mPetBtn[i].transform.localPosition = mPetSpriteObj[i].transform.localPosition;
			GameObject aBallEff = GameObject.Instantiate(aBallExploEff) as GameObject;
			aBallEff.transform.parent = mPetSpriteObj[i].transform;
			aBallEff.transform.localPosition = Vector3.zero;
			aBallEff.transform.localScale = Vector3.one;
			aBallEff.SetActive(true);
			yield return new WaitForSeconds(0.2f);
			GameObject.DestroyObject(aBallEff);
			mPetBtn[i].SetActive(true);
			mPetSpriteObj[i].SetActive(false);
			yield return new WaitForSeconds(0.4f);
		}
		GameObject.DestroyObject(aBallExploEff);

		yield return new WaitForSeconds(2f);
		// From here on, OnClick can close the screen.
		mbFinish = true;
	}
	/// <summary>
	/// Closes the Clearing menu and opens the friend point screen, at most once per finished
	/// reveal.
	/// </summary>
	static void OnClick(object iObject){
		if(mbFinish == true){
			GGUIController.CloseMenu("Clearing");
			mbFinish = false;
			GNewMainUI.OpenFriendPointUI();
		}
    }
	/// <summary>
	/// Must be called before Finish_OpenMenu, which reads these values for the remaining-experience
	/// label, and before Play replays level-ups from them.
	/// </summary>
	public static void SetExpData(int iLv, uint iExp){
		mLv = iLv;
		mPlayerEXP = iExp;
	}

	/// <summary>
	/// Releases the actor, destroys the objects tracked in arrays and the banner, and nulls those
	/// fields. The other widget fields, timers, mLv, mPlayerEXP and mbFinish keep their values.
	/// </summary>
	public static void Free(){
		if(mUIActor != null){
			mUIActor.Free();
			mUIActor = null;
		}
		if(mWar1NameObj != null){	GameObject.DestroyObject(mWar1NameObj);	mWar1NameObj = null;	}
		if(mWar2NameObj != null){	GameObject.DestroyObject(mWar2NameObj);	mWar2NameObj = null;	}
		if(mLvUpPic != null){
			for(int i=0;i<mLvUpPic.Length;i++){
				GameObject.Destroy(mLvUpPic[i]);
				mLvUpPic[i] = null;
			}
			mLvUpPic = null;
		}
		if(mPetBtn != null){
			for(int i=0;i<mPetBtn.Length;i++){
				GameObject.Destroy(mPetBtn[i]);
				mPetBtn[i] = null;
			}
			mPetBtn = null;
		}
		if(mPetSpriteObj != null){
			for(int i=0;i<mPetSpriteObj.Length;i++){
				GameObject.Destroy(mPetSpriteObj[i]);
				mPetSpriteObj[i] = null;
			}
			mPetSpriteObj = null;
		}
		GameObject.Destroy(mFirstCleanObj);
		mFirstCleanObj = null;
	}
}
