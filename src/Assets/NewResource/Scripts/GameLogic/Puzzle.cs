/*
 * Coroutines and helpers for the puzzle battle phases: the enemy turn, the walk between rounds,
 * drop collection, the win ending and board-wide element changes. The phase coroutines write
 * mState when they start and when they finish, and the state they leave tells the driving loop
 * which phase comes next. Board cells sit in mElement at row offset 5, and mIndexMap maps each
 * cell to its sprite in mEleSprite. The PvP helpers build element pools as two-dimensional byte
 * arrays. A pool is consumed one row at a time, from its highest row index down to 0, and fills
 * columns 0 to 2 or columns 3 to 5 of the board.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public partial class Puzzle : MonoBehaviour
{
	/// <summary>
	/// Runs the enemy turn in a fixed order: leader recovery, leader and buffer damage, per-enemy
	/// round countdown and position damage, pet bind countdown, cover panel, the attacks, then
	/// buffer cleanup. It ends in AllKill whether or not any enemy attacked.
	/// </summary>
	public IEnumerator DoEnemyArk()
	{
		mState = eState.EnemyAtk;
		
		// leader recover
		if(mPvEPlayer[0].mHp > 0)
		{
			// Recovery runs only while the first PvE player still has HP, so a dead leader skips
			// straight to damage.
			yield return StartCoroutine(DoBufferRecover());
		}
		
		// leader injury
		yield return StartCoroutine(DoLeaderDmg());
		
		// buffer injury
		yield return StartCoroutine(DoBufferDmg());
		
		// Started without yield, so the sound plays while the turn carries on.
		StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(77, false, null));
		
		// enemy sub round and position injury
		for(int i = 0; i < mEnemyNum; ++i)
		{
			if(mEnemy[i].mHp <= 0)
				continue;
			// SubRound is not awaited, but position damage is, so each enemy's AttackPosition
			// finishes before the next enemy is processed.
			StartCoroutine(mEnemy[i].SubRound());
			if(mEnemy[i].mPositionDmg > 0)
			{
				yield return StartCoroutine(mEnemy[i].AttackPosition());
			}
		}
		
		// subround pet buffer
		foreach(PuzzlePetBtn aBtn in mPetBtn)
		{
			if(aBtn.gameObject.activeSelf == false)
				continue;
			// Bind counters on active pet buttons drop by one per enemy turn and stop at zero.
			if(aBtn.mBindNum > 0)
				aBtn.mBindNum --;
		}
		
		// cover panel
		for(int i = 0; i < mEnemyNum; ++i)
		{
			if(mEnemy[i].mHp <= 0)
				continue;
			// Only live enemies whose countdown has reached zero attack below, so the panel
			// appears when at least one of them exists; the break starts it at most once.
			if(mEnemy[i].mRemainRound == 0)
			{
				StartCoroutine(CoverPanelAppear(0));
				break;
			}
		}
		
		// enemy attack
		bool bAttack = false;
		for(int i = 0; i < mEnemyNum; ++i)
		{
			if(mEnemy[i].mHp <= 0)
				continue;
			if(mEnemy[i].mRemainRound != 0)
				continue;
			
			// The default skill list can be overridden in two ways. mNextAtk forces a plain
			// attack, and mNextSkill forces that one skill. mNextSkill is checked second, so it
			// wins when both are set.
			List<int> aSkillAy = mEnemy[i].CheckUseSkill(mEnemy[i].mAttackMode, false);
			
			// set certain attack
			if(mEnemy[i].mNextAtk > 0)
				aSkillAy.Clear();
			
			// set certain skill
			if(mEnemy[i].mNextSkill > 0)
			{
				aSkillAy.Clear();
				aSkillAy.Add(mEnemy[i].mNextSkill);
				// Reset here so the forced skill is used for only one turn.
				mEnemy[i].mNextSkill = 0;
			}
			
			// An empty list means a plain attack at 100, and the coroutine waits AtkLightTime
			// instead of waiting for Attack to finish.
			if(aSkillAy.Count == 0)
			{
				mEnemy[i].CalcAtk(100);
				StartCoroutine(mEnemy[i].Attack());
				yield return new WaitForSeconds(PuzzleConst.AtkLightTime);
			}
			else
			{
				// Several skills play one after another, each awaited in full.
				for(int j = 0; j < aSkillAy.Count; ++j)
				{
					yield return StartCoroutine(mEnemy[i].AttackForSkill(aSkillAy[j]));
				}
			}
			
			bAttack = true;
		}
		// The extra wait and the buffer-round cleanup happen only if at least one enemy attacked
		// this turn.
		if(bAttack == true)
		{
			yield return new WaitForSeconds(0.5f + PuzzleConst.JumpHitTime);
			
			// RemoveBufferAddRound
			RemoveBufferAddRound();
		}
	
		mState = eState.AllKill;
		
		GNewPlayerTeachUI.SetNewPlayerStage();
    }
	
	public IEnumerator DoBloodMove(float aTime)
	{
		yield return true;
	}
	
	/// <summary>
	/// Starts the boss warning on the last round. From round 1 on, it backs the main camera away at
	/// 4 units per second until it has moved 5 units, about 1.25 s, showing the round label on the
	/// way.
	/// </summary>
	public IEnumerator DoWalk()
	{
		mState = eState.Walk;
		
		if(mStage.mRound == mStage.mStage.DataAy.Length - 1)
		{
			StartCoroutine(DoShowBoss());
		}
		
		if(mStage.mRound > 0)
		{
			GameObject aCamera = GameObject.Find("Main Camera");
			// With no camera the coroutine returns here, so mState stays Walk.
			if(aCamera == null)
				yield break;
			
			StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound((int)AudioList.e2d_puzzle_runtilewait, false, null));
			float aMove = 0;
			while(true)
			{
				float aMoveDist = Time.deltaTime * 4;
				// True on exactly one frame, the one where the running distance passes 0.5. For
				// example, at 0.016 s frames each step is 0.064, and the label starts when aMove
				// goes from 0.448 to 0.512.
				if(aMove + aMoveDist >= 0.5f && aMove < 0.5f && mStage.mRound != mStage.mStage.DataAy.Length - 1) // if aMoveDist is so bit, this time probably not work.
				{
					// The label shows the round as 1-based, so mRound 2 shows as 3.
					mRoundText.FindChild("word_fight_nb").GetComponent<UILabel>().text = " " + (mStage.mRound + 1) + " " + GGameEngine.GameMgr.mBaseType.MRS.RoundNums;
					mRoundText.SetActive(true);
					mRoundText.transform.localPosition = new Vector3(280, 270, 0);
					mRoundText.transform.localScale = Vector3.one;
					TweenPosition.Begin(mRoundText, 0.5f, new Vector3(230, 270, 0));
					TweenAlpha.Begin(mRoundText, 0.2f, 1);
				}
				// Same crossing test at 4 units: the label slides out and fades. The boss round
				// never shows the label.
				if(aMove + aMoveDist >= 4f && aMove < 4f && mStage.mRound != mStage.mStage.DataAy.Length - 1)
				{
					TweenPosition.Begin(mRoundText, 0.5f, new Vector3(180, 270, 0));
					TweenAlpha.Begin(mRoundText, 0.2f, 0);
				}
				
				aMove += aMoveDist;
				// The camera moves along its local negative z axis by the step just added to
				// aMove.
				aCamera.transform.localPosition = new Vector3(aCamera.transform.localPosition.x, aCamera.transform.localPosition.y, aCamera.transform.localPosition.z - aMoveDist);
				if(aMove >= 5)
					break;
				yield return new WaitForEndOfFrame();
			}
		}
		if(mRoundText != null)
			mRoundText.SetActive(false);
		
		// On the last round the state is left to DoShowBoss, which sets StageLoad after its
		// warning.
		if(mStage.mRound != mStage.mStage.DataAy.Length - 1)
		{
			mState = eState.StageLoad;
		}
	}

	// finish
	public IEnumerator DoDrop()
	{
		// Waits a time that depends on the drops, flies each enemy's egg into the hero coin
		// counter, adds the egg count to that counter, then sets StageFinish.
		mState = eState.Drop;
		
		// count
		int aDropNum = 0;
		float aDropTime = 0f;
		for(int i = 0; i < mEnemyNum; i++)
		{
			if(mEnemy[i].mBallEgg != null)
			{
				aDropNum ++;
			}
			// Stage data for this round is indexed by enemy slot i, so it needs an entry for every
			// one of the mEnemyNum slots. Any Drop value from 2 to 4 inclusive adds one second to
			// the wait.
			if((PuzzleStage.Self.mStage.DataAy[PuzzleStage.Self.mRound][i].Drop >= 2) && (PuzzleStage.Self.mStage.DataAy[PuzzleStage.Self.mRound][i].Drop <= 4))
				aDropTime = 1f;
		}
		
		yield return new WaitForSeconds(0.5f);
		
		if(aDropNum > 0)
			yield return new WaitForSeconds(0.5f);
		
		yield return new WaitForSeconds(aDropTime);
		
		for(int i = 0; i < mEnemyNum; i++)
		{
			if(mEnemy[i].mBallEgg != null)
			{
				GameObject aBallEgg = mEnemy[i].mBallEgg;
				// Reparenting under the coin label and tweening to Vector3.zero over 0.25 s moves
				// the egg onto the label.
				aBallEgg.transform.parent = mCoinHero.transform;
				aBallEgg.FindChild("Ball").FindChild("crystalBall").GetComponent<ParticleSystem>().startSize = 0.1f;
				TweenPosition.Begin(aBallEgg, 0.25f, Vector3.zero);
			}
		}
		if(aDropNum > 0)
		{
			// Slightly longer than the 0.25 s tween, so the eggs arrive before they are hidden.
			yield return new WaitForSeconds(0.3f);
			for(int i = 0; i < mEnemyNum; i++)
			{
				if(mEnemy[i].mBallEgg != null)
				{
					mEnemy[i].mBallEgg.SetActive(false);
				}
			}
			
			// The coin count is kept only as label text, so it is parsed, added to and written
			// back. Two eggs on a label reading 5 give 7.
			int aHeroNum = mCoinHero.text.ToInt();
			mCoinHero.text = (aHeroNum + aDropNum).ToString();
		}
		
		yield return new WaitForSeconds(0.5f);
		
		mState = eState.StageFinish;
	}
	
	/// <summary>
	/// Adds money to the coin label at once, without yielding a frame. It does nothing for zero or
	/// negative amounts or when the label is missing.
	/// </summary>
	public IEnumerator DoEnemyDropMoney(int iMoney)
	{
		if(iMoney <= 0)
			yield break;
		if(mCoinText == null)
			yield break;
		int aMoney = mCoinText.text.ToInt();
		aMoney += iMoney;
		mCoinText.text = aMoney.ToString();
	}
	
	public IEnumerator DoMoneyMove(float aTime)
	{
		// Steps mLookMoney through the values FunMono.Line yields between the shown amount and
		// mMoney, one value per frame.
		foreach(int aMoney in FunMono.Line(mLookMoney, mMoney, aTime))
		{
			mLookMoney = aMoney;
			yield return true;
		}
	}
	
	/// <summary>
	/// Turns every cell holding aSour into aDest in three steps: fade out with an explosion effect,
	/// rewrite the cells, fade back in with a change effect. A source of Rand selects every cell,
	/// and None does nothing.
	/// </summary>
	public IEnumerator DoTransEle(PuzzleConst.eElement aSour, PuzzleConst.eElement aDest)
	{
		if(aSour == PuzzleConst.eElement.None)
			yield break;
		
		List<sRange> aSourList = new List<sRange>();
		
		// collect
		for(int i = 0; i < PuzzleConst.MaxCol; ++i)
		{
			for(int y = 0; y < PuzzleConst.MaxRow; ++y)
			{
				if(aSour == PuzzleConst.eElement.Rand)
				{
					// Board rows start at 5 in mElement, so y + 5 turns a visible row into its
					// array row.
					aSourList.Add(new sRange(i, y + 5));
				}
				else if(mElement[i, y + 5] == aSour)
				{
					aSourList.Add(new sRange(i, y + 5));
				}
			}
		}
		
		// Cells are collected once before any change, so cells that become aSour during the change
		// are not converted again.
		sRange[] aSourAy = aSourList.ToArray();
		if(aSourAy.Length == 0)
			yield break;
		
		GameObject aBallExploEff = RMS.Inst.ResLoad("Effect_BallExplo");
		// effect - BallExplo
		foreach(Color aColor in FunMono.Line(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), PuzzleConst.ElementDisappearTime))
		{
			foreach(sRange aS in aSourAy)
			{
				GameObject aObj = Object.Instantiate(aBallExploEff) as GameObject;
				aObj.transform.parent = mEleSprite[mIndexMap[aS.mCol, aS.mRow]].transform;
				aObj.transform.localPosition = Vector3.zero;
				aObj.transform.localScale = Vector3.one;
				aObj.SetActive(true);
				mEleSprite[mIndexMap[aS.mCol, aS.mRow]].mPic.color = aColor;
			}
			yield return true;
		}
		Object.DestroyObject(aBallExploEff);
		

		// change
		foreach(sRange aS in aSourAy)
		{
			PuzzleConst.eElement aNewDest = aDest;
			// A Rand destination is rolled separately for each cell, so converted cells can end up
			// different from one another.
			if(aNewDest == PuzzleConst.eElement.Rand)
				aNewDest = GetRandomElementByNoBallMode(mNoBallMode);
			mElement[aS.mCol, aS.mRow] = aNewDest;
			mEleSprite[mIndexMap[aS.mCol, aS.mRow]].UpdateElement();
		}

		GameObject aChangBallEff = RMS.Inst.ResLoad("Effect_changeball");
		// effect - changeball
		foreach(Color aColor in FunMono.Line(new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), PuzzleConst.ElementDisappearTime))
		{
			foreach(sRange aS in aSourAy)
			{
				GameObject aObj = Object.Instantiate(aChangBallEff) as GameObject;
				aObj.transform.parent = mEleSprite[mIndexMap[aS.mCol, aS.mRow]].transform;
				aObj.transform.localPosition = Vector3.zero;
				aObj.transform.localScale = Vector3.one;
				aObj.SetActive(true);
				mEleSprite[mIndexMap[aS.mCol, aS.mRow]].mPic.color = aColor;
			}
			yield return true;
		}
		Object.DestroyObject(aChangBallEff);
		yield return null;
	}

	/// <summary>
	/// Rerolls every board cell to a uniform random element from Blue to Fire. Sprites fade out,
	/// are updated, then fade back in, with no effect objects.
	/// </summary>
	public IEnumerator DoRandEle()
	{
		List<sRange> aSourList = new List<sRange>();
		
		// collect
		for(int i = 0; i < PuzzleConst.MaxCol; ++i)
		{
			for(int y = 0; y < PuzzleConst.MaxRow; ++y)
			{
				aSourList.Add(new sRange(i, y + 5));
			}
		}
		
		sRange[] aSourAy = aSourList.ToArray();
		// effect - disappear
		foreach(Color aColor in FunMono.Line(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), PuzzleConst.ElementDisappearTime))
		{
			foreach(sRange aS in aSourAy)
			{
				mEleSprite[mIndexMap[aS.mCol, aS.mRow]].mPic.color = aColor;
			}
			yield return true;
		}
		
		// change
		foreach(sRange aS in aSourAy)
		{
			// The int overload of Random.Range excludes its upper bound, so Fire + 1 lets Fire be
			// chosen.
			mElement[aS.mCol, aS.mRow] = (PuzzleConst.eElement)UnityEngine.Random.Range(
				(int)PuzzleConst.eElement.Blue, (int)PuzzleConst.eElement.Fire + 1);
			mEleSprite[mIndexMap[aS.mCol, aS.mRow]].UpdateElement();
		}
		
		// effect - recover
		foreach(Color aColor in FunMono.Line(new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), PuzzleConst.ElementDisappearTime))
		{
			foreach(sRange aS in aSourAy)
			{
				mEleSprite[mIndexMap[aS.mCol, aS.mRow]].mPic.color = aColor;
			}
			yield return true;
		}
		yield return null;
	}

	/// <summary>
	/// Clears every cell holding aSour and moves its sprite into the column's reserve, so later
	/// refills can reuse it.
	/// </summary>
	public IEnumerator DoTransEleToNone(PuzzleConst.eElement aSour)
	{
		if(aSour == PuzzleConst.eElement.None)
			yield break;
		
		List<sRange> aSourList = new List<sRange>();
		
		// collect
		for(int i = 0; i < PuzzleConst.MaxCol; ++i)
		{
			for(int y = 0; y < PuzzleConst.MaxRow; ++y)
			{
				if(mElement[i, y + 5] == aSour)
				{
					aSourList.Add(new sRange(i, y + 5));
				}
			}
		}
		
		sRange[] aSourAy = aSourList.ToArray();
		if(aSourAy.Length == 0)
			yield break;
		
		GameObject aBallExploEff = RMS.Inst.ResLoad("Effect_BallExplo");
		// effect - BallExplo
		foreach(Color aColor in FunMono.Line(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), PuzzleConst.ElementDisappearTime))
		{
			foreach(sRange aS in aSourAy)
			{
				GameObject aObj = Object.Instantiate(aBallExploEff) as GameObject;
				aObj.transform.parent = mEleSprite[mIndexMap[aS.mCol, aS.mRow]].transform;
				aObj.transform.localPosition = Vector3.zero;
				aObj.transform.localScale = Vector3.one;
				aObj.SetActive(true);
				mEleSprite[mIndexMap[aS.mCol, aS.mRow]].mPic.color = aColor;
			}
			yield return true;
		}
		Object.DestroyObject(aBallExploEff);

		// change
		foreach(sRange aS in aSourAy)
		{
			// Alpha is restored to full before hiding, so the sprite is opaque when it is reused.
			mEleSprite[mIndexMap[aS.mCol, aS.mRow]].mPic.color = new Color(1, 1, 1, 1);
			mEleSprite[mIndexMap[aS.mCol, aS.mRow]].gameObject.SetActive(false);
			mElement[aS.mCol, aS.mRow] = PuzzleConst.eElement.None;
			mEleSprite[mIndexMap[aS.mCol, aS.mRow]].UpdateElement();
			StartCoroutine(mEleSprite[mIndexMap[aS.mCol, aS.mRow]].GoDisappear());
			
			// Each cleared sprite goes to the next reserve row in its column. With a reserve
			// length of 0, two cleared cells in one column go to rows MaxRow - 1 and MaxRow - 2.
			mReserveLen[aS.mCol] ++;
			int aRow = PuzzleConst.MaxRow - mReserveLen[aS.mCol];
			mEleSprite[mIndexMap[aS.mCol, aS.mRow]].MoveRange(aS.mCol, aRow);
		}
		
		yield return new WaitForSeconds(0.3f);
		yield return null;
	}
	
	/// <summary>
	/// Shows the warning for 3 s when it exists, then hands over to stage loading. DoWalk starts
	/// this without waiting for it on the last round.
	/// </summary>
	public IEnumerator DoShowBoss()
	{
		mState = eState.ShowBoss;
		
		if(mWarningText != null)
		{
			StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound((int)AudioList.e2d_puzzle_warning, false, null));
			mWarningText.SetActive(true);
			mWarningText.transform.localPosition = new Vector3(0, 0, 0);
			yield return new WaitForSeconds(3);
			mWarningText.SetActive(false);
		}
		
		mState = eState.StageLoad;
		
	}
	
	/// <summary>
	/// Plays the win sequence: the clear banner, the win sound and a black fade-in. It then records
	/// experience and either rechecks the stage or sends the win result. If the black overlay is
	/// missing, the coroutine returns before any result is recorded or sent.
	/// </summary>
	private IEnumerator DoShowEnding()
	{
		mState = eState.ShowEnding;
		
		if(mClearText != null)
		{
			// A banner left from an earlier ending is freed first, so only one exists.
			mClearText.Free();
			mClearText = null;
		}
		mClearText = new TActor(RMS.Inst.ResLoad("Eff_win"));
		mClearText.Transform.parent = mUI.transform;
		mClearText.Transform.localPosition = new Vector3(0, 300, 0);
		mClearText.Transform.localScale = Vector3.one;
		mClearText.bHidden = false;
		// The banner starts at three times its scale and tweens to half of that, 1.5 times the
		// original, in 0.1 s, which gives a stamp effect.
		mClearText.Scale = mClearText.Scale * 3f;
		TweenScale.Begin(mClearText.m_GameObject, 0.1f, mClearText.Scale / 2);
		
		yield return new WaitForSeconds(0.5f);
		
		StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound((int)AudioList.e2d_win, false, null));
		
		yield return new WaitForSeconds(2);
		
		Transform aBlackTrans = mUI.transform.FindChild("Sprite (Share_bk_03a)");
		if(aBlackTrans == null)
			yield break;
		GameObject aBlackObj = aBlackTrans.gameObject;
		aBlackObj.SetActive(true);
		// A zero-length tween sets alpha to 0 at once, so the next tween fades from fully
		// transparent to opaque over 2 s. The result is sent after 1 s, halfway through that fade.
		TweenAlpha.Begin(aBlackObj, 0f, 0f);
		TweenAlpha.Begin(aBlackObj, 2f, 1f);
		yield return new WaitForSeconds(1);
		
		GClearUI.SetExpData(GGameEngine.GameMgr.mBaseType.LV, GGameEngine.GameMgr.mBaseType.PlayerEXP);
		bIsWin = true;
		
		#region SEND_WIN_PKT
		byte aRevived = GLoadFileMgr.pWeekWarFile.GetReceiveKind(GGameEngine.GameMgr.mBaseType.MRS.FightSceneID);
		if(aRevived == 2)   // 2 : battle again to receive prize
		{
			Puzzle.Self.CheckStage(null);
		}
		else
		{
			GGameEngine.GameMgr.pSocketMgr.Send_32_2_GameResult(
				(byte)GameEngineMgr.eEndGameType.Win, GGameEngine.GameMgr.mBaseType.MRS.FightSceneID
			 );
		}
		#endregion
	}
	
	private IEnumerator CoverPanelAppear(int iIdx)
	{
		// Does nothing if the panel is already showing, so repeated calls in one turn don't
		// restart the fade.
		if(mCoverPlane.gameObject.activeSelf)
			yield break;
		mCoverPlane.gameObject.SetActive(true);
		Color aC = new Color(0, 0, 0, 0);
		
		UISlicedSprite aSlicedSprite = mCoverPlane.GetComponent<UISlicedSprite>();
		
		foreach(int aAlpha in FunMono.Line(0, PuzzleConst.CoverAlpha, 0.2f))
		{
			// FunMono.Line yields integer alpha steps on a 0 to 255 scale, and dividing by 255
			// turns them into Color alpha.
			aC.a = aAlpha / 255f;
			aSlicedSprite.color = aC;
			yield return true;
		}
	}
	
	private IEnumerator CoverPanelDisappear(int iIdx)
	{
		if(mCoverPlane.gameObject.activeSelf == false)
			yield break;
		Color aC = new Color(0, 0, 0, 0);
		
		UISlicedSprite aSlicedSprite = mCoverPlane.GetComponent<UISlicedSprite>();
		
		foreach(int aAlpha in FunMono.Line(73, 0, 0.2f))
		{
			aC.a = aAlpha / 255f;
			aSlicedSprite.color = aC;
			yield return true;
		}
		
		// The panel is hidden only after the fade ends, so CoverPanelAppear won't run again until
		// then.
		mCoverPlane.gameObject.SetActive(false);
		yield break;
	}

	/// <summary>
	/// Tints the attack frame red (255, 80, 80). Its alpha follows the values FunMono.Sin yields
	/// over 0 to 180, scaled so that 1 becomes 80/255. The frame is left active afterwards.
	/// </summary>
	public IEnumerator HitedPanelAppear(int iIdx, float aTime)
	{
		mAtkFrame[iIdx].gameObject.SetActive(true);
		Color aC = new Color(1, (float)80/(float)255, (float)80/(float)255, 1);
		
		foreach(float aAlpha in FunMono.Sin(0, 180, aTime))
		{
			aC.a = aAlpha * (80f/255f);
			mAtkFrame[iIdx].color = aC;
			yield return true;
		}
		
		mAtkFrame[iIdx].gameObject.SetActive(true);
	}
	
	private IEnumerator PvPStageInit()
	{
		yield break;
	}
	
	public IEnumerator InitPvPPet()
	{
		yield break;
	}
	
	/// <summary>
	/// Builds a shuffled element pool. GenEleTable[i] is how many of element i to include, and
	/// index 0 is ignored. The pool has MaxPvPPoolCol columns and as many rows as those entries
	/// need, rounded up.
	/// </summary>
	byte[,] GenPool(byte[] GenEleTable)
	{
		// count
		int aPoolTotalCount = 0;
		for(int i = 1; i < GenEleTable.Length; i++)
			aPoolTotalCount += GenEleTable[i];
		
		// malloc
		int aPoolRowCount = Mathf.FloorToInt(aPoolTotalCount / PuzzleConst.MaxPvPPoolCol);
		// Adds a row when the count doesn't divide evenly. With 7 entries and 3 columns that gives
		// 3 rows, and two cells of row 0 keep their default of 0.
		if(aPoolTotalCount % PuzzleConst.MaxPvPPoolCol != 0)
			aPoolRowCount++;
		byte[,] aPool = new byte[PuzzleConst.MaxPvPPoolCol, aPoolRowCount];
		
		byte[] aTempArray = new byte[aPoolTotalCount];
		int aIdx = 0;
		for(int i = 1; i < GenEleTable.Length; i++)
		{
			for(int j = 1; j <= GenEleTable[i]; j++)
			{
				aTempArray[aIdx++] = (byte)i;
			}
		}
		
		// gen
		int PoolCol = 0;
		int PoolRow = aPool.GetLength(1) - 1;
		for(int i = aTempArray.Length-1; i >= 0;)
		{
			// A random draw without replacement. The entry at i replaces the chosen slot, then i
			// shrinks, so each entry is used exactly once.
			int aRnd = UnityEngine.Random.Range(0, i+1);
			// Rand entries become a concrete random element from Blue to Fire at generation time.
			if(aTempArray[aRnd] == (int)PuzzleConst.eElement.Rand)
				aPool[PoolCol, PoolRow] = (byte)UnityEngine.Random.Range((int)PuzzleConst.eElement.Blue, (int)PuzzleConst.eElement.Fire+1);
			else
				aPool[PoolCol, PoolRow] = aTempArray[aRnd];
			
			if(aRnd != i)
				aTempArray[aRnd] = aTempArray[i];


			// Filling goes left to right and from the top row down, so row 0 is the one that may
			// be partly filled.
			PoolCol++;
			if(PoolCol >= PuzzleConst.MaxPvPPoolCol)
			{
				PoolCol = 0;
				PoolRow--;
			}
			i--;
		}
		return aPool;
	}
	
	/// <summary>
	/// Copies the pool row at mBtnPoolTakeIdx into aPoolData and moves the index down a row. It
	/// returns false once the index is -1, meaning every row has been taken.
	/// </summary>
	bool TakeBtnPool(ref byte[] aPoolData)
	{
		if(mBtnPoolTakeIdx == -1)
			return false;
		aPoolData = new byte[PuzzleConst.MaxPvPPoolCol];
		for(int i = 0; i < PuzzleConst.MaxPvPPoolCol; ++i)
		{
			aPoolData[i] = mBtnElePool[i, mBtnPoolTakeIdx];
		}
		mBtnPoolTakeIdx--;
		return true;
	}
	
	/// <summary>
	/// Same as TakeBtnPool but for the upper pool and mUpPoolTakeIdx.
	/// </summary>
	bool TakeUpPool(ref byte[] aPoolData)
	{
		if(mUpPoolTakeIdx == -1)
			return false;
		aPoolData = new byte[PuzzleConst.MaxPvPPoolCol];
		for(int i = 0; i < PuzzleConst.MaxPvPPoolCol; ++i)
		{
			aPoolData[i] = mUpElePool[i, mUpPoolTakeIdx];
		}
		mUpPoolTakeIdx--;
		return true;
	}
	
	/// <summary>
	/// Generates both pools, points each take index at its top row and clears the board. It fills
	/// columns 0 to 2 from the button pool and columns 3 to 5 from the upper pool, bottom board row
	/// first, then animates every sprite into place before setting BtnSkill.
	/// </summary>
	IEnumerator PvPPoolInit()
	{
		mPvPState = ePvPState.PoolInit;
		byte[] aPoolData = null;
		
		// generate data pool
		mBtnElePool = GenPool(mBtnGenEle);
		mBtnPoolTakeIdx = (byte)mBtnElePool.GetLength(1);
		mBtnPoolTakeIdx --;
		
		mUpElePool = GenPool(mUpGenEle);
		mUpPoolTakeIdx = (byte)mUpElePool.GetLength(1);
		mUpPoolTakeIdx --;
		
		// init
		System.Array.Clear(mElement, 0, mElement.Length);
		// gen 
		for(int i = PuzzleConst.MaxRow - 1; i >= 0; --i)
		{
			// Stops early when the pool runs out, so upper board rows stay as cleared.
			if(!TakeBtnPool(ref aPoolData))
				break;
			for(int j = 0; j <= 2; ++j)
			{
				mElement[j, i + 5] = (PuzzleConst.eElement)aPoolData[j];
			}
		}
		
		for(int i = PuzzleConst.MaxRow - 1; i >= 0; --i)
		{
			if(!TakeUpPool(ref aPoolData))
				break;
			for(int j = 0; j <= 2; ++j)
			{
				mElement[j + 3, i + 5] = (PuzzleConst.eElement)aPoolData[j];
			}
		}
		
		foreach(PuzzleElement aEle in mEleSprite)
		{
			aEle.UpdateElement();
			// Each sprite is drawn five rows off its real row, then the row is restored so
			// MoveCorrectPos slides it to its proper place.
			aEle.mRange.mRow -= 5;
			aEle.UpdatePos();
			aEle.mRange.mRow += 5;
			StartCoroutine(aEle.MoveCorrectPos(PuzzleConst.ElementDownTime));
		}
	
		yield return new WaitForSeconds(PuzzleConst.ElementDownTime);
		
		mPvPState = ePvPState.BtnSkill;
	}
	
	void GetBtnPool()
	{
	}
	
	
	/// <summary>
	/// Refills columns 0 to 2 from the fixed-order demo pool, but only when a formation index is
	/// set. The pool's top row goes into the bottom board row and later rows go upward until the
	/// pool runs out.
	/// </summary>
	IEnumerator DownBtnDemoPool()
	{
		if(mPvPFormationIdx == -1)
			yield break;
		
		yield return StartCoroutine(SetBtnFormation());
		
		GetBtnPool();
		
		byte[,] aPool = GenDemoPool(mBtnGenEle);
		
		ClearPvPBtnEle();
	
		int aPoolRowIdx = aPool.GetLength(1) - 1;
		// gen 
		for(int i = PuzzleConst.MaxRow - 1; i >= 0; --i)
		{
			for(int j = 0; j <= 2; ++j)
			{
				mElement[j, i + 5] = (PuzzleConst.eElement)aPool[j, aPoolRowIdx];
			}
			
			aPoolRowIdx --;
			
			if(aPoolRowIdx < 0)
				break;
		}
		
		// just move
		for(int i = PuzzleConst.MaxRow - 1; i >= 0; --i)
		{
			for(int j = 0; j <= 2; ++j)
			{
				PuzzleElement aEle = mEleSprite[mIndexMap[j, i + 5]];
				aEle.UpdateElement();
				aEle.mRange.mRow -= 5;
				aEle.UpdatePos();
				aEle.mRange.mRow += 5;
				// All cells of the half are animated, including ones the pool didn't reach.
				StartCoroutine(aEle.MoveCorrectPos(PuzzleConst.ElementDownTime));
			}
		}
		yield return new WaitForSeconds(PuzzleConst.ElementDownTime);
	}
	
	void GetUpPool()
	{
	}
	
	
	/// <summary>
	/// Same as DownBtnDemoPool but for columns 3 to 5 from the upper generation table, with no
	/// formation check.
	/// </summary>
	IEnumerator DownUpDemoPool()
	{
		GetUpPool();
		
		byte[,] aPool = GenDemoPool(mUpGenEle);
		
		ClearPvPUpEle();
	
		int aPoolRowIdx = aPool.GetLength(1) - 1;
		// gen 
		for(int i = PuzzleConst.MaxRow - 1; i >= 0; --i)
		{
			for(int j = 0; j <= 2; ++j)
			{
				mElement[j + 3, i + 5] = (PuzzleConst.eElement)aPool[j, aPoolRowIdx];
			}
			
			aPoolRowIdx --;
			
			if(aPoolRowIdx < 0)
				break;
		}
		
		// just move
		for(int i = PuzzleConst.MaxRow - 1; i >= 0; --i)
		{
			for(int j = 0; j <= 2; ++j)
			{
				PuzzleElement aEle = mEleSprite[mIndexMap[j + 3, i + 5]];
				aEle.UpdateElement();
				aEle.mRange.mRow -= 5;
				aEle.UpdatePos();
				aEle.mRange.mRow += 5;
				StartCoroutine(aEle.MoveCorrectPos(PuzzleConst.ElementDownTime));
			}
		}
		
		yield return new WaitForSeconds(PuzzleConst.ElementDownTime);
	}
	
	
	IEnumerator SetBtnFormation()
	{
		yield break;
	}
	
	void ClearPvPBtnEle()
	{
		for(int i = 0; i < PuzzleConst.MaxRow - 1; ++i)
		{
			for(int j = 0; j <= 2; ++j)
			{
				mElement[j, i + 5] = PuzzleConst.eElement.None;
			}
		}
	}
	
	void ClearPvPUpEle()
	{
		for(int i = 0; i < PuzzleConst.MaxRow - 1; ++i)
		{
			for(int j = 0; j <= 2; ++j)
			{
				mElement[j + 3, i + 5] = PuzzleConst.eElement.None;
			}
		}
	}
	
	/// <summary>
	/// Builds a pool like GenPool but without shuffling or resolving Rand. The order is the lowest
	/// element index first, starting from the top row.
	/// </summary>
	byte[,] GenDemoPool(byte[] GenEleTable)
	{
		// count
		int aPoolTotalCount = 0;
		for(int i = 1; i < GenEleTable.Length; i++)
			aPoolTotalCount += GenEleTable[i];
		
		// malloc
		int aPoolRowCount = Mathf.FloorToInt(aPoolTotalCount / PuzzleConst.MaxPvPPoolCol);
		if(aPoolTotalCount % PuzzleConst.MaxPvPPoolCol != 0)
			aPoolRowCount++;
		byte[,] aPool = new byte[PuzzleConst.MaxPvPPoolCol, aPoolRowCount];
		
		byte[] aTempArray = new byte[aPoolTotalCount];
		int aIdx = 0;
		// The temporary array is filled from the highest element down and then read backwards. A
		// table of {0, 2, 1} gives [2, 1, 1], which goes into the pool as 1, 1, 2.
		for(int i = GenEleTable.Length-1; i >= 1; i--)
		{
			for(int j = 1; j <= GenEleTable[i]; j++)
			{
				aTempArray[aIdx++] = (byte)i;
			}
		}
		
		// gen
		int PoolCol = 0;
		int PoolRow = aPool.GetLength(1) - 1;
		for(int i = aTempArray.Length-1; i >= 0; --i)
		{
			aPool[PoolCol, PoolRow] = aTempArray[i];


			PoolCol++;
			if(PoolCol >= PuzzleConst.MaxPvPPoolCol)
			{
				PoolCol = 0;
				PoolRow--;
			}
		}
		return aPool;
	}
	
	/// <summary>
	/// Fills empty rows of columns 0 to 2 from the button pool, at most MaxRow rows. It stops when
	/// no empty row is reported or the pool runs dry. The returned row is used as an mElement row
	/// index with no offset.
	/// </summary>
	void AddPvPBtnEle()
	{
		int i, j, Row;
		byte[] aPoolData = null;
		for(i = PuzzleConst.MaxRow - 1; i >= 0; --i)
		{
			Row = FindPvPBtnEmptyRow();
			if(Row == -1)
				break;
			if(!TakeBtnPool(ref aPoolData))
				break;
			for(j = 0; j <= 2; ++j)
			{
				mElement[j, Row] = (PuzzleConst.eElement)aPoolData[j];
			}
		}
	}
	
	void AddPvPUpEle()
	{
		int i, j, Row;
		byte[] aPoolData = null;
		for(i = PuzzleConst.MaxRow - 1; i >= 0; --i)
		{
			Row = FindPvPUpEmptyRow();
			if(Row == -1)
				break;
			if(!TakeUpPool(ref aPoolData))
				break;
			for(j = 0; j <= 2; ++j)
			{
				mElement[j + 3, Row] = (PuzzleConst.eElement)aPoolData[j];
			}
		}
	}
	
	/// <summary>
	/// Scans mElement rows MaxRow to 2 * MaxRow - 1 in every column and reports true only if all of
	/// them are None.
	/// </summary>
	bool IsAllEleEmpty()
	{
		for(int i = 0; i < PuzzleConst.MaxCol; ++i)
		{
			for(int j = PuzzleConst.MaxRow * 2 - 1; j >= PuzzleConst.MaxRow; --j)
			{
				if(mElement[i,j] != PuzzleConst.eElement.None)
					return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Scores the bottom two rows for the side chosen by mPvPState: columns 0 to 2 for
	/// BtnDetermine, otherwise columns 3 to 5. It also moves the cover panel to match.
	/// </summary>
	void DeterminePvP()
	{
		int i, j;
		int aDetermineRows = 2;
		
		System.Array.Clear(mPvPEleResult, 0, mPvPEleResult.Length);
		System.Array.Clear(mComboResult, 0, PuzzleConst.MaxCol * PuzzleConst.MaxRow * 2);
		
		int BtnStart, BtnEnd;
		byte[] aCheckCombo = new byte[mPvPEleResult.Length + 1];
		if(mPvPState == ePvPState.BtnDetermine)
		{
			BtnStart = 0;
			BtnEnd = 2;
			StartCoroutine(CoverPanelAppear(1));
			StartCoroutine(CoverPanelDisappear(0));
		}
		else
		{
			BtnStart = 3;
			BtnEnd = 5;
			StartCoroutine(CoverPanelAppear(0));
			StartCoroutine(CoverPanelDisappear(1));
		}
		// count
		for(j = PuzzleConst.MaxRow * 2 - 1; j > PuzzleConst.MaxRow * 2 - 1 - aDetermineRows; --j)
		{
			for(i = BtnStart; i <= BtnEnd; ++i)
			{
				// mPvPEleResult counts how many cells of each element appear in those two rows,
				// indexed by element value.
				mPvPEleResult[(byte)mElement[i , j]] ++;
			}
		}
		// check combo
		for(j = PuzzleConst.MaxRow * 2 - 1; j > PuzzleConst.MaxRow * 2 - 1 - aDetermineRows; --j)
		{
			for(i = BtnStart; i <= BtnEnd; ++i)
			{
				// The first cell of each element in scan order is marked byte.MaxValue, and later
				// cells of that element store its value. The scan runs bottom row first and left
				// to right, so of two Fire cells the left one gets MaxValue and the other gets
				// Fire.
				aCheckCombo[(byte)mElement[i , j]] ++;
				if(aCheckCombo[(byte)mElement[i , j]] == 1)
				{
					mComboResult[i, j] = byte.MaxValue;
				}
				else
				{
					mComboResult[i, j] = (byte)mElement[i , j];
				}
			}
		}
	}
}
