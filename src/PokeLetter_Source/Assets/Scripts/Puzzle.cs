/*
 * Sets up and drives the puzzle fight screen for the Puzzle class. InitPuzzle runs as a coroutine:
 * it opens the tutorial and fight menus, loads every effect and label under the fight UI, and
 * builds the element grid with its sprites, buttons and edge colliders. It then sets the state to
 * AllStageInit. The grid keeps element types in mElement and sprite slots in mIndexMap, both
 * indexed by column and by a row offset by five, and ChangeRange keeps the two in step with each
 * sprite's own range. Swaps are queued in a ring buffer by AddMoveData and drained by the
 * MoveElement coroutine; pet moves use a second ring buffer the same way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Puzzle : MonoBehaviour
{
	/// <summary>
	/// Builds the fight screen in a fixed order. The FightUI menu must be open before anything is
	/// parented to mUI, and the grid arrays must exist before the element, button and collider
	/// loops fill them.
	/// </summary>
	private IEnumerator InitPuzzle()
	{
		GGameEngine.GameMgr.ClearHeadPic();
		mBufferIconStr.Clear();
		// Tutorial condition: teach mode is on and mark 3997 is not yet set in CommonSF. The same
		// test is used when filling the board and in SetTeachDownElement. The tutorial menu is
		// opened and awaited before the fight UI.
		if (DefineProgram.mIsOpenTeach && !GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, 3997))
		{
			yield return base.StartCoroutine(GGUIController.OpenMenu(this, "NewPlayerTeach", GNewPlayerTeachUI.Finish_OpenMenu, GNewPlayerTeachUI.Free));
		}
		yield return base.StartCoroutine(GGUIController.OpenMenu(this, "FightUI", null, null));
		// mUI is the root that the later effects, labels and buttons are parented to.
		mUI = GGUIController.FindMenu("FightUI").m_GameObject;
		mCoinText = mUI.transform.FindChild("word_coin").GetComponent<UILabel>();
		mCoinHero = mUI.transform.FindChild("word_hero").GetComponent<UILabel>();
		mMenuBtn = mUI.FindChild("Button_menu").gameObject;
		UIEventListener aMenuListen = mMenuBtn.AddComponent<UIEventListener>();
		aMenuListen.onClick = OpenControlMenu;
		// The war scene and the no-ball mode both come from the same fight scene ID. The mode is
		// applied to the random element pool before the room and the board are built.
		byte aSceneID = GFightStageUI.GetWarSceneID(GGameEngine.GameMgr.mBaseType.MRS.FightSceneID);
		mNoBallMode = GFightStageUI.GetNoBallMode(GGameEngine.GameMgr.mBaseType.MRS.FightSceneID);
		SetRandomElementByNoBallMode(mNoBallMode);
		yield return base.StartCoroutine(InitRoom(aSceneID));
		// This loop and the next start at index 1, so slot 0 of mAtkLightEffects and of
		// mAtkLightBalls stays null.
		mAtkLightEffects = new GameObject[mAtkParticalTable.Length];
		for (int i = 1; i < mAtkLightEffects.Length; i++)
		{
			mAtkLightEffects[i] = MonoSingleton<RMS>.Inst.ResLoad(mAtkParticalTable[i]);
			// The prefab's local position is saved before reparenting and written back afterwards,
			// so the effect keeps its authored offset under mUI. Scale zero keeps it invisible
			// until it is scaled up.
			Vector3 aTemploc = mAtkLightEffects[i].transform.localPosition;
			mAtkLightEffects[i].transform.parent = mUI.transform;
			mAtkLightEffects[i].transform.localPosition = aTemploc;
			mAtkLightEffects[i].transform.localScale = Vector3.zero;
			TempPlayEffect(mAtkLightEffects[i]);
		}
		mAtkLightBalls = new GameObject[mAtkLightParticalTable.Length];
		for (int i = 1; i < mAtkLightBalls.Length; i++)
		{
			mAtkLightBalls[i] = MonoSingleton<RMS>.Inst.ResLoad(mAtkLightParticalTable[i]);
			mAtkLightBalls[i].transform.localPosition = Vector3.zero;
			mAtkLightBalls[i].transform.localScale = Vector3.one;
			mAtkLightBalls[i].transform.parent = mUI.transform;
		}
		mBallEggEffects = new GameObject[mBallEggParticalTable.Length];
		for (int i = 0; i < mBallEggParticalTable.Length; i++)
		{
			mBallEggEffects[i] = MonoSingleton<RMS>.Inst.ResLoad(mBallEggParticalTable[i]);
			mBallEggEffects[i].transform.parent = mUI.transform;
			mBallEggEffects[i].transform.localPosition = Vector3.zero;
			mBallEggEffects[i].transform.localScale = Vector3.one;
			TempPlayEffect(mBallEggEffects[i]);
		}
		// Each egg effect has a counterpart loaded by appending "_plus" to the same table entry,
		// so the two arrays line up index for index.
		mBallEggPlusEffects = new GameObject[mBallEggParticalTable.Length];
		for (int i = 0; i < mBallEggParticalTable.Length; i++)
		{
			mBallEggPlusEffects[i] = MonoSingleton<RMS>.Inst.ResLoad(mBallEggParticalTable[i] + "_plus");
			mBallEggPlusEffects[i].transform.parent = mUI.transform;
			mBallEggPlusEffects[i].transform.localPosition = Vector3.zero;
			mBallEggPlusEffects[i].transform.localScale = Vector3.one;
			TempPlayEffect(mBallEggPlusEffects[i]);
		}
		mCoinsEffect = MonoSingleton<RMS>.Inst.ResLoad("Effect_coins");
		mCoinsEffect.transform.parent = mUI.transform;
		mCoinsEffect.transform.localPosition = Vector3.zero;
		// The coins, blood, poison and skull effects are parked at scale zero so they stay
		// invisible until scaled up.
		mCoinsEffect.transform.localScale = Vector3.zero;
		TempPlayEffect(mCoinsEffect);
		mBloodRecoverEffect = MonoSingleton<RMS>.Inst.ResLoad("Eff_blood");
		// The blood recovery effect sits under the pet health slider. The slider's collider is
		// turned off so the slider does not take touches.
		mBloodRecoverEffect.transform.parent = mUI.transform.FindChild("Slider_Pet").transform;
		mBloodRecoverEffect.transform.localPosition = Vector3.zero;
		mBloodRecoverEffect.transform.localScale = Vector3.zero;
		mUI.transform.FindChild("Slider_Pet").GetComponent<BoxCollider>().enabled = false;
		mPositionEffect = MonoSingleton<RMS>.Inst.ResLoad("Effect_poison");
		mPositionEffect.transform.parent = mUI.transform;
		mPositionEffect.transform.localPosition = Vector3.zero;
		mPositionEffect.transform.localScale = Vector3.zero;
		mDieEffect = MonoSingleton<RMS>.Inst.ResLoad("Effect_skull");
		mDieEffect.transform.parent = mUI.transform;
		mDieEffect.transform.localPosition = Vector3.zero;
		mDieEffect.transform.localScale = Vector3.zero;
		mShowBossEffect = new GameObject[mEffBossTable.Length];
		for (int i = 0; i < mEffBossTable.Length; i++)
		{
			mShowBossEffect[i] = MonoSingleton<RMS>.Inst.ResLoad(mEffBossTable[i]);
			mShowBossEffect[i].transform.parent = mUI.transform;
			mShowBossEffect[i].transform.localPosition = Vector3.zero;
			mShowBossEffect[i].transform.localScale = Vector3.one;
			TempPlayEffect(mShowBossEffect[i]);
		}
		mWarningText = MonoSingleton<RMS>.Inst.ResLoad("ART_WORD_BOSSFIGHT");
		Vector3 aTempLoc = mWarningText.transform.localPosition;
		mWarningText.transform.parent = mUI.transform;
		mWarningText.transform.localPosition = aTempLoc;
		mWarningText.transform.localScale = Vector3.one;
		mComboEff = MonoSingleton<RMS>.Inst.ResLoad("Effect_combo");
		mComboEff.transform.parent = mUI.transform;
		mComboEff.transform.localPosition = Vector3.zero;
		mComboEff.transform.localScale = Vector3.one;
		TempPlayEffect(mComboEff);
		mComboEff2 = MonoSingleton<RMS>.Inst.ResLoad("Effect_combo2");
		mComboEff2.transform.parent = mUI.transform;
		mComboEff2.transform.localPosition = Vector3.zero;
		mComboEff2.transform.localScale = Vector3.one;
		TempPlayEffect(mComboEff2);
		// One lock effect is loaded as a template and cloned once for each of the MaxPet+1 pet
		// slots. The template is destroyed once the clones exist.
		GameObject aBindEff = MonoSingleton<RMS>.Inst.ResLoad("eff_spot_Lock");
		mBindEff = new GameObject[PuzzleConst.MaxPet + 1];
		for (int i = 0; i < mBindEff.Length; i++)
		{
			mBindEff[i] = UnityEngine.Object.Instantiate(aBindEff) as GameObject;
			mBindEff[i].transform.parent = mUI.transform;
			mBindEff[i].transform.localPosition = Vector3.zero;
			mBindEff[i].transform.localScale = Vector3.one;
		}
		UnityEngine.Object.DestroyObject(aBindEff);
		mSkillUpText = MonoSingleton<RMS>.Inst.ResLoad("fight_up500%");
		mSkillUpText.transform.parent = mUI.transform;
		// The "up 500%" label is raised 165 units above the UI centre and pulled 10 units forward
		// on z.
		mSkillUpText.transform.localPosition = new Vector3(0f, 165f, -10f);
		mSkillUpText.transform.localScale = Vector3.one;
		mEnemySkillText = MonoSingleton<RMS>.Inst.ResLoad("07_skillname");
		mEnemySkillText.transform.parent = mUI.transform;
		mEnemySkillText.transform.localPosition = Vector3.zero;
		mEnemySkillText.transform.localScale = Vector3.one;
		mEle_Frame = mUI.FindChild("Puzzle").gameObject;
		// The grid arrays are MaxRow*2 rows deep. The visible board is placed at rows 5 through
		// MaxRow+4, and the lower row indices lie above it.
		mElement = new PuzzleConst.eElement[PuzzleConst.MaxCol, PuzzleConst.MaxRow * 2];
		mOldElement = new byte[PuzzleConst.MaxCol, PuzzleConst.MaxRow * 2];
		mEleSprite = new PuzzleElement[PuzzleConst.MaxCol * PuzzleConst.MaxRow];
		mEleBtn = new PuzzleEleBtn[PuzzleConst.MaxCol * PuzzleConst.MaxRow];
		mComboResult = new byte[PuzzleConst.MaxCol, PuzzleConst.MaxRow * 2];
		mComboResultCnt = new byte[PuzzleConst.MaxCombo + 1];
		mPvPEleResult = new byte[PuzzleConst.MaxElement + 1];
		// byte.MaxValue marks a cell that holds no sprite. GetEleSprite must only be called for
		// cells that hold one.
		mIndexMap = new byte[PuzzleConst.MaxCol, PuzzleConst.MaxRow * 2];
		mReserveLen = new byte[PuzzleConst.MaxCol];
		for (int i = 0; i < PuzzleConst.MaxCol; i++)
		{
			for (int k = 0; k < PuzzleConst.MaxRow * 2; k++)
			{
				mIndexMap[i, k] = byte.MaxValue;
			}
		}
		GameObject go = MonoSingleton<RMS>.Inst.ResLoad("Element");
		// The sprite index is row-major over the visible board. For example, column 2 in visible
		// row 1 lands at grid row 6 with sprite index 1*MaxCol+2, and mIndexMap records that index
		// at [2,6].
		for (int i = 0; i < PuzzleConst.MaxCol; i++)
		{
			for (int k = 0; k < PuzzleConst.MaxRow; k++)
			{
				mElement[i, k + 5] = GetRandomElementByNoBallMode(mNoBallMode);
				GameObject aGo = UnityEngine.Object.Instantiate(go) as GameObject;
				aGo.name = "Element" + (k * PuzzleConst.MaxCol + i);
				aGo.SetActive(true);
				int aIdx = k * PuzzleConst.MaxCol + i;
				mIndexMap[i, k + 5] = (byte)aIdx;
				mEleSprite[aIdx] = aGo.GetComponent<PuzzleElement>();
				mEleSprite[aIdx].gameObject.transform.localScale = new Vector3(100f, 100f, 1f);
				mEleSprite[aIdx].mIndex = aIdx;
				mEleSprite[aIdx].mRange.mRow = k + 5;
				mEleSprite[aIdx].mRange.mCol = i;
				mEleSprite[aIdx].UpdatePos();
				mEleSprite[aIdx].UpdateElement();
			}
		}
		// In the tutorial, the random board just built is overwritten from mTeachBaseTable, which
		// is indexed [row][column]. Each sprite then refreshes its picture.
		if (DefineProgram.mIsOpenTeach && !GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, 3997))
		{
			for (int i = 0; i < PuzzleConst.MaxCol; i++)
			{
				for (int k = 0; k < PuzzleConst.MaxRow; k++)
				{
					int aIdx = k * PuzzleConst.MaxCol + i;
					mElement[i, k + 5] = (PuzzleConst.eElement)mTeachBaseTable[k][i];
					mEleSprite[aIdx].UpdateElement();
				}
			}
		}
		go = MonoSingleton<RMS>.Inst.ResLoad("ElementBtn");
		for (int i = 0; i < PuzzleConst.MaxCol; i++)
		{
			for (int k = 0; k < PuzzleConst.MaxRow; k++)
			{
				GameObject aGo = UnityEngine.Object.Instantiate(go) as GameObject;
				aGo.name = "ElementBtn" + (k * PuzzleConst.MaxCol + i);
				aGo.SetActive(true);
				// Buttons are stored through mIndexMap, which here still equals the row-major
				// index. Each button therefore shares its index with the sprite in the same cell.
				mEleBtn[mIndexMap[i, k + 5]] = aGo.GetComponent<PuzzleEleBtn>();
				mEleBtn[mIndexMap[i, k + 5]].mRange.mRow = k + 5;
				mEleBtn[mIndexMap[i, k + 5]].mRange.mCol = i;
				mEleBtn[mIndexMap[i, k + 5]].UpdatePos();
			}
		}
		// Edge colliders are drawn one cell outside the board but report the nearest edge cell. A
		// left collider drawn at column -1 has range column 0, and a right one drawn at column
		// MaxCol has range MaxCol-1.
		mLeftCollider = new PuzzleCollider[PuzzleConst.MaxRow];
		for (int i = 0; i < PuzzleConst.MaxRow; i++)
		{
			mLeftCollider[i] = new GameObject().AddComponent<PuzzleCollider>();
			mLeftCollider[i].transform.parent = mEle_Frame.transform;
			mLeftCollider[i].transform.localScale = new Vector3(106f, 106f, 0f);
			mLeftCollider[i].transform.localPosition = PuzzleCollider.GetRowColPos(new sRange(-1, i + 5));
			mLeftCollider[i].mRange = new sRange(0, i + 5);
			mLeftCollider[i].gameObject.name = "LeftCollider" + i;
		}
		mRightCollider = new PuzzleCollider[PuzzleConst.MaxRow];
		for (int i = 0; i < PuzzleConst.MaxRow; i++)
		{
			mRightCollider[i] = new GameObject().AddComponent<PuzzleCollider>();
			mRightCollider[i].transform.parent = mEle_Frame.transform;
			mRightCollider[i].transform.localScale = new Vector3(106f, 106f, 0f);
			mRightCollider[i].transform.localPosition = PuzzleCollider.GetRowColPos(new sRange(PuzzleConst.MaxCol, i + 5));
			mRightCollider[i].mRange = new sRange(PuzzleConst.MaxCol - 1, i + 5);
			mRightCollider[i].gameObject.name = "RightCollider" + i;
		}
		mBelowCollider = new PuzzleCollider[PuzzleConst.MaxCol];
		for (int i = 0; i < PuzzleConst.MaxCol; i++)
		{
			mBelowCollider[i] = new GameObject().AddComponent<PuzzleCollider>();
			mBelowCollider[i].transform.parent = mEle_Frame.transform;
			mBelowCollider[i].transform.localScale = new Vector3(106f, 106f, 0f);
			mBelowCollider[i].transform.localPosition = PuzzleCollider.GetRowColPos(new sRange(i, PuzzleConst.MaxRow + 5));
			mBelowCollider[i].mRange = new sRange(i, PuzzleConst.MaxRow + 5 - 1);
			mBelowCollider[i].gameObject.name = "BelowCollider" + i;
			// Each below collider's box is two cells tall and centred half a cell down, so it
			// covers the strip beneath the bottom board row, which is MaxRow+4.
			mBelowCollider[i].mCollider.center = new Vector3(0f, -0.5f, 0f);
			mBelowCollider[i].mCollider.size = new Vector3(1f, 2f, 0f);
		}
		mUpCollider = new PuzzleCollider[PuzzleConst.MaxCol];
		for (int i = 0; i < PuzzleConst.MaxCol; i++)
		{
			mUpCollider[i] = new GameObject().AddComponent<PuzzleCollider>();
			mUpCollider[i].transform.parent = mEle_Frame.transform;
			mUpCollider[i].transform.localScale = new Vector3(106f, 106f, 0f);
			// Up colliders are drawn at row 4 but map to the top board row 5. Their boxes are six
			// cells tall and reach upward, and they start inactive.
			mUpCollider[i].transform.localPosition = PuzzleCollider.GetRowColPos(new sRange(i, 4));
			mUpCollider[i].mRange = new sRange(i, 5);
			mUpCollider[i].gameObject.name = "UpCollider" + i;
			mUpCollider[i].mCollider.center = new Vector3(0f, 2.5f, 0f);
			mUpCollider[i].mCollider.size = new Vector3(1f, 6f, 0f);
			mUpCollider[i].gameObject.SetActive(false);
		}
		GameObject aAtkLightObj = MonoSingleton<RMS>.Inst.ResLoad("AtkLight");
		// One attack light is created for each pet slot (MaxPet+1) and each enemy, cloned from a
		// single template that is destroyed afterwards.
		mAtkLight = new PuzzleAtkLight[PuzzleConst.MaxPet + 1][];
		for (int i = 0; i < PuzzleConst.MaxPet + 1; i++)
		{
			mAtkLight[i] = new PuzzleAtkLight[PuzzleConst.MaxEmeny];
			for (int k = 0; k < PuzzleConst.MaxEmeny; k++)
			{
				GameObject aGo = UnityEngine.Object.Instantiate(aAtkLightObj) as GameObject;
				aGo.name = "AtkLight" + i + k;
				aGo.transform.parent = mUI.transform;
				mAtkLight[i][k] = aGo.AddComponent<PuzzleAtkLight>();
				aGo.transform.localPosition = Vector3.zero;
				aGo.transform.localScale = new Vector3(90f, 90f, 0f);
				aGo.SetActive(true);
			}
		}
		UnityEngine.Object.Destroy(aAtkLightObj);
		mPvEPlayer = new PuzzlePvEPlayer[1];
		mPvEPlayer[0] = new GameObject().AddComponent<PuzzlePvEPlayer>();
		mPvEPlayer[0].gameObject.transform.parent = gameObject.transform;
		// Combo label i shows combo count i+1 and starts hidden.
		mComboText = new PuzzleCombo[PuzzleConst.MaxCombo];
		for (int i = 0; i < PuzzleConst.MaxCombo; i++)
		{
			GameObject aGo = MonoSingleton<RMS>.Inst.ResLoad("word_Comob");
			aGo.name = "ComboNum" + (i + 1);
			mComboText[i] = aGo.GetComponent<PuzzleCombo>();
			mComboText[i].transform.parent = mUI.transform;
			mComboText[i].transform.localPosition = Vector3.zero;
			mComboText[i].transform.localScale = Vector3.one;
			mComboText[i].mComboCnt = (byte)(i + 1);
			mComboText[i].gameObject.SetActive(false);
		}
		mRoundText = MonoSingleton<RMS>.Inst.ResLoad("Art_Fight_nb");
		mRoundText.transform.parent = mUI.transform;
		mEnemyGroup = new GameObject();
		mEnemyGroup.gameObject.name = "Emeny";
		mEnemyGroup.transform.parent = mUI.transform;
		mEnemyGroup.transform.localPosition = Vector3.zero;
		mEnemyGroup.transform.localScale = Vector3.one;
		mEnemy = new PuzzleEnemy[PuzzleConst.MaxEmeny];
		mBossAnim = new PuzzleBossAnim[PuzzleConst.MaxEmeny];
		for (int i = 0; i < PuzzleConst.MaxEmeny; i++)
		{
			mEnemy[i] = new GameObject().AddComponent<PuzzleEnemy>();
			mEnemy[i].gameObject.name = "Enemy" + i;
			mEnemy[i].mIndex = i;
			mEnemy[i].transform.parent = mEnemyGroup.transform;
			mEnemy[i].transform.localPosition = Vector3.zero;
			mEnemy[i].transform.localScale = Vector3.one;
		}
		GameObject aShineObj = MonoSingleton<RMS>.Inst.ResLoad("Effect_IconShine");
		// Each pet slot gets a button plus a shine effect cloned from one template, and the shine
		// keeps its authored local offset. mPetIdxMap starts as the identity map, so slot i holds
		// pet i.
		mPetBtn = new PuzzlePetBtn[PuzzleConst.MaxPet + 1];
		mPetIdxMap = new byte[PuzzleConst.MaxPet + 1];
		for (int i = 0; i < PuzzleConst.MaxPet + 1; i++)
		{
			GameObject aGo = MonoSingleton<RMS>.Inst.ResLoad("PetFightBtn");
			aGo.name = "PetBtn" + i;
			aGo.transform.parent = mUI.transform;
			aGo.transform.localPosition = Vector3.zero;
			aGo.transform.localScale = Vector3.one;
			aGo.SetActive(true);
			aGo.SetActive(false);
			mPetBtn[i] = aGo.AddComponent<PuzzlePetBtn>();
			mPetBtn[i].mIndex = i;
			mPetBtn[i].UpdatePos();
			mPetIdxMap[i] = (byte)i;
			GameObject aShineChildObj = UnityEngine.Object.Instantiate(aShineObj) as GameObject;
			aTempLoc = aShineChildObj.transform.localPosition;
			aShineChildObj.transform.parent = mPetBtn[i].transform;
			aShineChildObj.transform.localPosition = aTempLoc;
			aShineChildObj.transform.localScale = Vector3.one;
			aShineChildObj.SetActive(true);
			mPetBtn[i].mShineObj = aShineChildObj;
		}
		UnityEngine.Object.Destroy(aShineObj);
		PuzzleNpcCursor aNpcCursor = new GameObject
		{
			name = "NpcCursor",
			transform = 
			{
				parent = mUI.transform,
				localScale = Vector3.one,
				localPosition = Vector3.one
			}
		}.AddComponent<PuzzleNpcCursor>();
		mMoveData = new PuzzleMoveData[PuzzleConst.MaxMoveData];
		// The move ring buffer is empty whenever mMoveStart equals mMoveEnd.
		mMoveStart = (mMoveEnd = 0);
		mIsMoveEle = false;
		mPetMoveData = new PuzzlePetMoveData[PuzzleConst.MaxMoveData];
		mTarget = MonoSingleton<RMS>.Inst.ResLoad("Target");
		mTarget.SetActive(false);
		mCoverPlane = mUI.FindChild("SlicedSprite (Share_bk_03a)").gameObject;
		mCoverPlane.SetActive(true);
		// Six clear-effect slots start empty.
		mClearGameObj = new GameObject[6];
		mClearP = new ParticalController[6];
		for (int i = 0; i < 6; i++)
		{
			mClearGameObj[i] = null;
			mClearP[i] = null;
		}
		mBufferTimeObj = MonoSingleton<RMS>.Inst.ResLoad("Skill_time");
		mBufferTimeObj.transform.parent = mUI.transform;
		mBufferTimeObj.transform.localPosition = new Vector3(0f, 300f, 0f);
		mBufferTimeObj.transform.localScale = Vector3.one;
		mBufferCounterObj = MonoSingleton<RMS>.Inst.ResLoad("Sprite (Jewelry_iconFist_06b)");
		mBufferCounterObj.transform.parent = mUI.transform;
		mBufferCounterObj.transform.localPosition = new Vector3(0f, 300f, 0f);
		mBufferCounterObj.transform.localScale = new Vector3(156f, 206f, 0f);
		mStage = new GameObject().AddComponent<PuzzleStage>();
		// The blood bar coroutine runs alongside the rest without being awaited. Closing the login
		// message box is awaited before the music and the start sound.
		StartCoroutine(mPvEPlayer[0].MoveBlood());
		yield return StartCoroutine(GMessageBoxUI.CloseLoginMessageBox(-50f));
		StartCoroutine(GGameEngine.GameMgr.pMusicMgr.PlayMusic("Normal", true, 0.4f));
		StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(39, false, null));
		// Setting AllStageInit marks the board and UI as ready. It happens before the skill hint
		// is built and before the one-frame yields of the remaining steps.
		mState = Puzzle.eState.AllStageInit;
		mSkillHint = mUI.FindChild("SkillHint").gameObject;
		GameObject aLabel = new GameObject();
		aLabel.name = "SkillInfo";
		mSkillHintText = aLabel.AddComponent<UILabel>();
		// The hint label is pivoted on its left edge and scaled to 25, and ShowSkillHint uses that
		// scale to size the background.
		mSkillHintText.pivot = UIWidget.Pivot.Left;
		mSkillHintText.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
		mSkillHintText.depth = 14;
		mSkillHintBgPic = mUI.FindChild("SkillHint/FrameSprite").GetComponent<UISlicedSprite>();
		mSkillHintBgPic.LocalPostion(new Vector3(0f, 285f, -90f));
		mSkillHintBgPic.depth = 13;
		mSkillHint.AddChild(aLabel);
		aLabel.LocalScale(new Vector3(25f, 25f, 1f));
		if (DefineProgram.mbInternal_Use)
		{
			mUI.AddComponent<DebugPassTeach>();
		}
		yield break;
	}
	/// <summary>
	/// Gathers the pet icons of the main team and of the opponent and packs them into one 1024
	/// atlas named PuzzleAtlas, cached in mPuzzleAtlas. A MainTeamIdx of 0 is treated as team 1,
	/// because the team index is used 1-based.
	/// </summary>
	private IEnumerator InitAtlas()
	{
		List<string> aListStr = new List<string>();
		rPetType aPetData = null;
		byte aNowMainTeam = GGameEngine.GameMgr.mBaseType.MainTeamIdx;
		if (aNowMainTeam == 0)
		{
			aNowMainTeam = 1;
		}
		for (int i = 0; i < GGameEngine.GameMgr.mBaseType.TeamMemIdxAy[(int)(aNowMainTeam - 1)].MemberIdxAy.Length; i++)
		{
			ushort aTeamIdx = GGameEngine.GameMgr.mBaseType.TeamMemIdxAy[(int)(aNowMainTeam - 1)].MemberIdxAy[i];
			// A member entry of 0 is an empty slot. Any other value is a 1-based index into
			// HeroBag. Pets not found in the pet file are skipped.
			if (aTeamIdx != 0)
			{
				aPetData = GLoadFileMgr.pPetFile.GetRecordByID((int)GGameEngine.GameMgr.mBaseType.HeroBag[(int)(aTeamIdx - 1)].ItemID);
				if (aPetData != null)
				{
					aListStr.Add(aPetData.Icon);
				}
			}
		}
		// The icon of the pet in GFightStageUI.mStrangeData is added last, if it is found.
		aPetData = GLoadFileMgr.pPetFile.GetRecordByID((int)GFightStageUI.mStrangeData.Data.ItemID);
		if (aPetData != null)
		{
			aListStr.Add(aPetData.Icon);
		}
		yield return base.StartCoroutine(GGameEngine.GameMgr.pLoadPngMgr.SetAtlas(aListStr, "PuzzleAtlas", 1024));
		mPuzzleAtlas = GGameEngine.GameMgr.pLoadPngMgr.GetAtlas("PuzzleAtlas");
		yield break;
	}
	
	/// <summary>
	/// During the tutorial, replaces a dropped element with the scripted one in mTeachDownTable,
	/// chosen by step mTeachCount-1, then row iY, then column iX. A -1 entry yields Heart. Outside
	/// the tutorial, iElement is returned unchanged. mTeachCount must be at least 1 while the
	/// tutorial is active.
	/// </summary>
	public PuzzleConst.eElement SetTeachDownElement(PuzzleConst.eElement iElement, int iX, int iY)
	{
		if (DefineProgram.mIsOpenTeach && !GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, 3997))
		{
			if (mTeachDownTable[mTeachCount - 1][iY][iX] == -1)
			{
				return PuzzleConst.eElement.Heart;
			}
			return (PuzzleConst.eElement)mTeachDownTable[mTeachCount - 1][iY][iX];
		}
		return iElement;
	}

	/// <summary>
	/// The background width is iMaxWidth times the label's x scale minus 5. With the scale of 25
	/// set at init, iMaxWidth 10 gives 200. The label is then placed at 30 minus half that width,
	/// which is -70, so the left-pivoted text starts 30 units inside the frame's left edge.
	/// </summary>
	public void ShowSkillHint(bool iAct, string iMsg, int iMaxWidth)
	{
		mSkillHint.SetActive(iAct);
		mSkillHintText.text = iMsg;
		mSkillHintBgPic.LocalScale(new Vector3((float)iMaxWidth * (mSkillHintText.transform.localScale.x - 5f), 200f, 1f));
		mSkillHintText.LocalPostion(new Vector3(30f - mSkillHintBgPic.transform.localScale.x / 2f, 275f, -95f));
	}

	public void ChgDebug()
	{
	}

	public void LoadMusic()
	{
	}

	/// <summary>
	/// Queues one swap. mMoveStart is the write head: it advances first and wraps at MaxMoveData.
	/// If it would meet the read head mMoveEnd, the swap is logged and dropped, so at most
	/// MaxMoveData-1 swaps can wait. MoveElement is started only when it is not already draining.
	/// </summary>
	public void AddMoveData(sRange aDest, sRange aSour)
	{
		int aStart = mMoveStart;
		aStart++;
		if (aStart >= PuzzleConst.MaxMoveData)
		{
			aStart = 0;
		}
		if (aStart == mMoveEnd)
		{
			UnityEngine.Debug.Log("Move Data Buff Full !");
			return;
		}
		mMoveStart = aStart;
		mMoveData[mMoveStart].mDest = aDest;
		mMoveData[mMoveStart].mSour = aSour;
		if (!mIsMoveEle)
		{
			StartCoroutine(MoveElement());
		}
	}

	/// <summary>
	/// Drains the move queue one swap at a time. Each swap is applied to the grid data at once
	/// through ChangeRange, and then the two sprites are animated into their new cells. mIsMoveEle
	/// stays true until the queue is empty.
	/// </summary>
	public IEnumerator MoveElement()
	{
		mIsMoveEle = true;
		float aTime = 0f;
		while (mMoveEnd != mMoveStart)
		{
			mMoveEnd++;
			if (mMoveEnd >= PuzzleConst.MaxMoveData)
			{
				mMoveEnd = 0;
			}
			ChangeRange(mMoveData[mMoveEnd].mDest, mMoveData[mMoveEnd].mSour);
			// This counts the swaps still queued, including the current one, and ChangeElementTime
			// is divided by that count so a backlog animates faster. For example, with start 3 and
			// end 1 the count is 2+1=3, so each move takes a third of ChangeElementTime. With
			// start 0 and end MaxMoveData-1, MaxMoveData is added to -(MaxMoveData-1), giving 1,
			// plus 1 makes 2.
			int aLength = mMoveStart - mMoveEnd;
			if (aLength < 0)
			{
				aLength += PuzzleConst.MaxMoveData;
			}
			aLength++;
			aTime = PuzzleConst.ChangeElementTime / (float)aLength;
			// The destination sprite animates in the background while the loop waits on the source
			// sprite. Both use the same duration, so they finish together.
			StartCoroutine(GetEleSprite(mMoveData[mMoveEnd].mDest).MoveCorrectPos_SemiCircle(aTime));
			yield return StartCoroutine(GetEleSprite(mMoveData[mMoveEnd].mSour).MoveCorrectPos_SemiCircle(aTime));
		}
		// Once the queue is empty in BeforeDetermine, the sprite under the last button has its
		// tint restored.
		if (mState == Puzzle.eState.BeforeDetermine && mLastBtn != null)
		{
			GetEleSprite(mLastBtn.mRange).mPic.color = new Color(255f, 255f, 255f, 255f);
		}
		mIsMoveEle = false;
		yield break;
	}

	/// <summary>
	/// Returns the sprite that currently sits in a cell by looking it up through mIndexMap. It is
	/// valid only for cells that hold a sprite.
	/// </summary>
	public PuzzleElement GetEleSprite(sRange aRange)
	{
		return mEleSprite[(int)mIndexMap[aRange.mCol, aRange.mRow]];
	}

	/// <summary>
	/// Swaps the element types and the sprite slots of two cells, then gives each sprite its new
	/// cell so the sprite's mRange matches the grid. Screen positions are not changed here;
	/// MoveElement animates them afterwards.
	/// </summary>
	public void ChangeRange(sRange aDest, sRange aSour)
	{
		PuzzleConst.eElement aTempE = mElement[aDest.mCol, aDest.mRow];
		mElement[aDest.mCol, aDest.mRow] = mElement[aSour.mCol, aSour.mRow];
		mElement[aSour.mCol, aSour.mRow] = aTempE;
		byte aTempI = mIndexMap[aDest.mCol, aDest.mRow];
		mIndexMap[aDest.mCol, aDest.mRow] = mIndexMap[aSour.mCol, aSour.mRow];
		mIndexMap[aSour.mCol, aSour.mRow] = aTempI;
		mEleSprite[(int)mIndexMap[aDest.mCol, aDest.mRow]].mRange = aDest;
		mEleSprite[(int)mIndexMap[aSour.mCol, aSour.mRow]].mRange = aSour;
	}

	/// <summary>
	/// Uses the same ring buffer scheme as AddMoveData, with its own heads mPetMoveStart and
	/// mPetMoveEnd and the same one-slot gap. PetMove is started only when mIsPetMove is false.
	/// </summary>
	public void AddPetMoveData(byte aDest, byte aSour)
	{
		int aStart = mPetMoveStart;
		aStart++;
		if (aStart >= PuzzleConst.MaxMoveData)
		{
			aStart = 0;
		}
		if (aStart == mPetMoveEnd)
		{
			UnityEngine.Debug.Log("Pet Move Data Buff Full !");
			return;
		}
		mPetMoveStart = aStart;
		mPetMoveData[mPetMoveStart].mDest = aDest;
		mPetMoveData[mPetMoveStart].mSour = aSour;
		if (!mIsPetMove)
		{
			StartCoroutine(PetMove());
		}
	}
}
