/*
 * Finds runs of three or more same-element cells on the puzzle grid, clears them in combo order,
 * and then resolves the turn's combo bonuses, attacks, enemy counters and healing. The visible
 * board uses rows MaxRow to MaxRow*2-1. Cleared pieces are parked in the rows above it before
 * DoDownElement slides every piece back into place. SearchLine fills mComboResult (each cell's
 * combo number, 0 meaning none) and mComboResultCnt (cells per combo), which Dispel and
 * DoJumpCombo then read. The coroutines advance mState from Down and Combo through Attack, Downing
 * and Determine.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class Puzzle : MonoBehaviour {
	
	/// <summary>
	/// Assigns the cell at aRange and every connected run through it to combo aCombo, recursing
	/// outward. In the first pass (ibCheckAgain false), scans stop at cells already in a combo, so
	/// each cell joins at most one combo and the recursion ends. In check-again mode, scans ignore
	/// assignments, and the cell only copies the combo of an assigned cell in its own run. Returns
	/// false when the cell belongs to no run of three.
	/// </summary>
	public bool SearchLine(sRange aRange, int aCombo, bool ibCheckAgain = false)
	{
		// Each count is the number of consecutive same-element cells beyond aRange in that
		// direction, not including aRange itself.
		int aUpCnt =  SearchUpCnt(aRange, ibCheckAgain);
		int aDownCnt =  SearchDownCnt(aRange, ibCheckAgain);
		int aLeftCnt =  SearchLeftCnt(aRange, ibCheckAgain);
		int aRightCnt =  SearchRightCnt(aRange, ibCheckAgain);
		
		// Zero in all four directions means the cell has no same-element neighbour to match with.
		if(aUpCnt == 0 && aDownCnt == 0 && aLeftCnt == 0 && aRightCnt == 0)
		{
			return false;
		}
		
		if(!ibCheckAgain)
		{
			// The +1 counts the cell itself. With one match above and one below, 1+1+1 = 3 is a
			// vertical line, while one above and none below (2) is not.
			if(aUpCnt + aDownCnt + 1 >= 3 || aLeftCnt + aRightCnt + 1 >= 3)
			{
				if(mComboResult[aRange.mCol, aRange.mRow] == 0)
				{
					mComboResult[aRange.mCol, aRange.mRow] = (byte)aCombo;
					mComboResultCnt[aCombo] += 1;
				}
			}
			else
			{
				// A cell with no run of its own can still continue here if an earlier call already
				// gave it a combo. Its neighbours are then searched recursively, so runs that
				// cross it merge into the same combo.
				if(mComboResult[aRange.mCol, aRange.mRow] == 0)
				{
					return false;
				}
			}
		}
		else
		{
			if(aUpCnt + aDownCnt + 1 < 3 && aLeftCnt + aRightCnt + 1  < 3)
			{
				return false;
			}
		}
		
		int i;
		if(aUpCnt + aDownCnt + 1 >= 3)
		{
			if(ibCheckAgain)
			{
				// Copies the first combo number found on an already-assigned cell in this vertical
				// run and counts this cell into it. Up is checked before down, and vertical before
				// horizontal.
				i = 1;
				for(; i <= aUpCnt; i++)
				{
					if(mComboResult[aRange.mCol, aRange.mRow - i] != 0)
					{
						mComboResult[aRange.mCol, aRange.mRow] = mComboResult[aRange.mCol, aRange.mRow - i];
						++mComboResultCnt[mComboResult[aRange.mCol, aRange.mRow - i]];
						return true;
					}
				}
				
				i = 1;
				for(; i <= aDownCnt; i++)
				{
					if(mComboResult[aRange.mCol, aRange.mRow + i] != 0)
					{
						mComboResult[aRange.mCol, aRange.mRow] = mComboResult[aRange.mCol, aRange.mRow + i];
						++mComboResultCnt[mComboResult[aRange.mCol, aRange.mRow + i]];
						return true;
					}
				}
			}
			else
			{
				// Marks every still-unassigned cell of the vertical run with aCombo and adds each
				// one to that combo's cell count.
				i = 1;
				for(; i <= aUpCnt; i++)
				{
					if(mComboResult[aRange.mCol, aRange.mRow - i] == 0)
					{
						mComboResult[aRange.mCol, aRange.mRow - i] = (byte)aCombo;
						mComboResultCnt[aCombo] += 1;
					}
				}
				
				i = 1;
				for(; i <= aDownCnt; i++)
				{
					if(mComboResult[aRange.mCol, aRange.mRow + i] == 0)
					{
						mComboResult[aRange.mCol, aRange.mRow + i] = (byte)aCombo;
						mComboResultCnt[aCombo] += 1;
					}
				}
			}
		}
		
		if(aLeftCnt + aRightCnt + 1 >= 3)
		{
			if(ibCheckAgain)
			{
				i = 1;
				for(; i <= aLeftCnt; i++)
				{
					if(mComboResult[aRange.mCol - i, aRange.mRow] != 0)
					{
						mComboResult[aRange.mCol, aRange.mRow] = mComboResult[aRange.mCol - i, aRange.mRow];
						++mComboResultCnt[mComboResult[aRange.mCol - i, aRange.mRow]];
						return true;
					}
				}
				
				i = 1;
				for(; i <= aRightCnt; i++)
				{
					if(mComboResult[aRange.mCol + i, aRange.mRow] != 0)
					{
						mComboResult[aRange.mCol, aRange.mRow] = mComboResult[aRange.mCol + i, aRange.mRow];
						++mComboResultCnt[mComboResult[aRange.mCol + i, aRange.mRow]];
						return true;
					}
				}
			}
			else
			{
				i = 1;
				for(; i <= aLeftCnt; i++)
				{
					if(mComboResult[aRange.mCol - i, aRange.mRow] == 0)
					{
						mComboResult[aRange.mCol - i, aRange.mRow] = (byte)aCombo;
						mComboResultCnt[aCombo] += 1;
					}
				}
				
				i = 1;
				for(; i <= aRightCnt; i++)
				{
					if(mComboResult[aRange.mCol + i, aRange.mRow] == 0)
					{
						mComboResult[aRange.mCol + i, aRange.mRow] = (byte)aCombo;
						mComboResultCnt[aCombo] += 1;
					}
				}
			}
		}
		
		// Check-again mode never recurses. It also returns true when the run holds no assigned
		// cell, leaving this cell without a combo.
		if(ibCheckAgain)
		{
			return true;
		}
		
		// Recurses into every cell of both runs so that a perpendicular run through any of them
		// joins the same combo. Those cells are already assigned, so their own scans stop at one
		// another.
		i = 1;
		for(; i <= aUpCnt; i++)
		{
			SearchLine(new sRange(aRange.mCol, aRange.mRow - i), aCombo, false);
		}
		
		i = 1;
		for(; i <= aDownCnt; i++)
		{
			SearchLine(new sRange(aRange.mCol, aRange.mRow + i), aCombo, false);
		}

		i = 1;
		for(; i <= aLeftCnt; i++)
		{
			SearchLine(new sRange(aRange.mCol - i, aRange.mRow), aCombo, false);
		}
		
		i = 1;
		for(; i <= aRightCnt; i++)
		{
			SearchLine(new sRange(aRange.mCol + i, aRange.mRow), aCombo, false);
		}
		
		return true;
	}
	
	/// <summary>
	/// Counts same-element cells to the right, stopping at the board edge, at a different element,
	/// or (outside check-again mode) at a cell already in a combo.
	/// </summary>
	public int SearchRightCnt(sRange aRange, bool ibCheckAgain)
	{
		PuzzleConst.eElement aEle = mElement[aRange.mCol, aRange.mRow];
		int aCnt = 0;
		int j;
		for(j = aRange.mCol + 1; j < PuzzleConst.MaxCol; j++)
		{
			if(mComboResult[j, aRange.mRow] != 0 && !ibCheckAgain)
			{
				break;
			}
			
			if(mElement[j, aRange.mRow] == aEle)
			{
				aCnt += 1;
			}
			else
			{
				break;
			}
		}
		return aCnt;
	}
	
	public int SearchLeftCnt(sRange aRange, bool ibCheckAgain)
	{
		PuzzleConst.eElement aEle = mElement[aRange.mCol, aRange.mRow];
		int aCnt = 0;
		int j;
		for(j = aRange.mCol - 1; j >= 0 ; j--)
		{
			if(mComboResult[j, aRange.mRow] != 0 && !ibCheckAgain)
			{
				break;
			}
			
			if(mElement[j, aRange.mRow] == aEle)
			{
				aCnt += 1;
			}
			else
			{
				break;
			}
		}
		return aCnt;
	}

	public int SearchDownCnt(sRange aRange, bool ibCheckAgain)
	{
		PuzzleConst.eElement aEle = mElement[aRange.mCol, aRange.mRow];
		int aCnt = 0;
		int j;
		// The downward scan ends before row MaxRow*2, the bottom edge of the visible board.
		for(j = aRange.mRow + 1; j < PuzzleConst.MaxRow * 2; j++)
		{
			if(mComboResult[aRange.mCol, j] != 0 && !ibCheckAgain)
			{
				break;
			}
			
			if(mElement[aRange.mCol, j] == aEle)
			{
				aCnt += 1;
			}
			else
			{
				break;
			}
		}
		return aCnt;
	}

	public int SearchUpCnt(sRange aRange, bool ibCheckAgain)
	{
		PuzzleConst.eElement aEle = mElement[aRange.mCol, aRange.mRow];
		int aCnt = 0;
		int j;
		// The upward scan stops at row MaxRow, so the parking rows above the board are never
		// counted.
		for(j = aRange.mRow - 1; j >= PuzzleConst.MaxRow ; j--)
		{
			if(mComboResult[aRange.mCol, j] != 0  && !ibCheckAgain)
			{
				break;
			}
			
			if(mElement[aRange.mCol, j] == aEle)
			{
				aCnt += 1;
			}
			else
			{
				break;
			}
		}
		return aCnt;
	}
	/// <summary>
	/// Bright and Dark give Generation against each other. Green, Water and Fire form a cycle: each
	/// gives Generation against one of the other two and Inhibition against the remaining one.
	/// Every other pairing, including an element against itself, gives None.
	/// </summary>
	public static ePuzzleEleRelation GetRelation(PuzzleConst.eElement AtkEle, PuzzleConst.eElement AtkedEle)
	{
		if (AtkEle == PuzzleConst.eElement.Bright && AtkedEle == PuzzleConst.eElement.Dark)
		{
			return ePuzzleEleRelation.Generation;
		}
		if (AtkEle == PuzzleConst.eElement.Dark && AtkedEle == PuzzleConst.eElement.Bright)
		{
			return ePuzzleEleRelation.Generation;
		}
		if (AtkEle == PuzzleConst.eElement.Green)
		{
			if (AtkedEle == PuzzleConst.eElement.Water)
			{
				return ePuzzleEleRelation.Generation;
			}
			if (AtkedEle == PuzzleConst.eElement.Fire)
			{
				return ePuzzleEleRelation.Inhibition;
			}
		}
		if (AtkEle == PuzzleConst.eElement.Water)
		{
			if (AtkedEle == PuzzleConst.eElement.Fire)
			{
				return ePuzzleEleRelation.Generation;
			}
			if (AtkedEle == PuzzleConst.eElement.Green)
			{
				return ePuzzleEleRelation.Inhibition;
			}
		}
		if (AtkEle == PuzzleConst.eElement.Fire)
		{
			if (AtkedEle == PuzzleConst.eElement.Green)
			{
				return ePuzzleEleRelation.Generation;
			}
			if (AtkedEle == PuzzleConst.eElement.Water)
			{
				return ePuzzleEleRelation.Inhibition;
			}
		}
		return ePuzzleEleRelation.None;
	}

	/// <summary>
	/// The check covers only the first mEnemyNum enemies. When all of them are at or below 0 HP, it
	/// also hides the target marker and clears mTargetIdx as a side effect.
	/// </summary>
	public bool IsEnemyAllKill()
	{
		for(int i = 0; i < mEnemyNum; i++)
		{
			if(mEnemy[i].mHp > 0)
			{
				return false;
			}
		}
		
		if(mTarget != null)
		{
			mTarget.SetActive(false);
		}
		mTargetIdx = -1;
		return true;
	}
	
	/// <summary>
	/// Also returns true for an empty pet list.
	/// </summary>
	private bool IsPetAllKill()
	{	
		foreach(PuzzlePetBtn petBtn in mPetBtn)
		{
			if(petBtn.mHp > 0)
			{
				return false;
			}
		}
		return true;
	}	

	/// <summary>
	/// Returns the index of the occupied (mNpcID not 0), living and damaged entry with the lowest
	/// HP, or -1 if there is none. For HP values 0, 50/100, 30/100 and 100/100, it returns 2.
	/// </summary>
	public static int FindHealWho(PuzzleHum[] iHums)
	{
		if (iHums == null)
		{
			return -1;
		}

		if (iHums.Length == 0)
		{
			return -1;
		}

		int i;

		int result = -1;

		for (i = 0; i < iHums.Length; ++i)
		{
			if (iHums[i].mNpcID == 0)
			{
				continue;
			}

			if (iHums[i].mHp == iHums[i].mMaxHp)
			{
				continue;
			}

			if (iHums[i].mHp <= 0)
			{
				continue;
			}

			// A later entry replaces the current pick only with strictly lower HP, so on a tie the
			// earliest index wins.
			if (result == -1)
			{
				result = i;
			}
			else if (iHums[i].mHp < iHums[result].mHp)
			{
				result = i;
			}
		}

		return result;
	}

	/// <summary>
	/// Clears the combos numbered mOldCombo through mCombo in turn, waiting between them, then sets
	/// mState to Down. mComboResult must already be filled by SearchLine.
	/// </summary>
	public IEnumerator Dispel()
	{
		if(mCombo == 0)
		{
			yield break;
		}

		int aElementCount = 0;
		PuzzleElement[] aElementBtnAy = new PuzzleElement[PuzzleConst.MaxRow * PuzzleConst.MaxCol];
		// mReserveLen counts how many pieces each column has lost in this clear. That count
		// decides where each removed piece is parked above the board.
		Array.Clear(mReserveLen, 0, mReserveLen.Length);

		// A first pass sets mbOtherBufferFlag if any matched element satisfies
		// CheckBufferOtherElement. DoJumpCombo reads this flag, so it must be set before any
		// combo's DoJumpCombo starts in the second pass.
		for(int i = mOldCombo; i <= mCombo; i++)
		{
			for(int j = PuzzleConst.MaxRow; j < PuzzleConst.MaxRow * 2; j++)
			{
				for(int k = 0; k < PuzzleConst.MaxCol; k++)
				{
					if(mComboResult[k, j] == i)
					{
						// Once the flag is true, the remaining cells skip the check, so it stays
						// true.
						if(!mbOtherBufferFlag)
						{
							PuzzleElement aElementBtnTmp = mEleSprite[mIndexMap[k, j]];
							mbOtherBufferFlag = CheckBufferOtherElement(aElementBtnTmp.mElement);
						}
					}
				}
			}
		}

		for(int i = mOldCombo; i <= mCombo; i++)
		{
			int aCnt = 0;
			aElementCount = 0;
			for(int q = 0; q < PuzzleConst.MaxRow * PuzzleConst.MaxCol; q++)
			{
				aElementBtnAy[q] = null;
			}
			
			for(int j = PuzzleConst.MaxRow; j < PuzzleConst.MaxRow * 2; j++)
			{
				for(int k = 0; k < PuzzleConst.MaxCol; k++)
				{
					if(mComboResult[k, j] == i) 
					{
						PuzzleElement aElementBtn = mEleSprite[mIndexMap[k, j]];
						
						++aCnt;
						// Starts the pet-charging coroutine exactly once per combo, anchored on
						// the combo's second cell in row-major order.
						if(aCnt == 2)
						{
							StartCoroutine(DoJumpCombo(aElementBtn, (byte)i, aElementBtn.mElement));
						}
						
						aElementBtnAy[aElementCount++] = aElementBtn;
						
						StartCoroutine(aElementBtn.GoDisappear());

						mReserveLen[k] += 1;
						// Stacks removed pieces upward from the top of the board. The first piece
						// taken from a column goes to row MaxRow-1, and the second to row
						// MaxRow-2.
						int aRow = PuzzleConst.MaxRow - mReserveLen[k];
						
						mElement[k, j] = PuzzleConst.eElement.None;
						aElementBtn.MoveRange(k, aRow);
					} 
				}
			}

			for(int q = 0; q < aElementCount; q++)
			{
				if(aElementBtnAy[q] == null)
				{
					continue;
				}
				
				GameObject aComboEff = null;
				// A combo of five or more cells gets the mComboEff2 effect on every cleared piece.
				// Smaller combos get mComboEff.
				if(aCnt >= 5)
				{
					aComboEff = Instantiate(mComboEff2) as GameObject;
				}
				else
				{
					aComboEff = Instantiate(mComboEff) as GameObject;
				}
				aComboEff.transform.parent = aElementBtnAy[q].transform;
				aComboEff.transform.localPosition = Vector3.zero;
				aComboEff.transform.localScale = Vector3.one;
				aComboEff.SetActive(true);
			}

			if(mCombo - i > 0)
			{
				// Plays a sound for every combo except the last. The ID is combo number + 3,
				// capped at 13, so combo 12 would give 15 and play 13.
				ushort aSoundID = (ushort)(i + 3);
				if(aSoundID > 13)
				{
					aSoundID = 13;
				}
				StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(aSoundID, true));
			}
			
			
			// Waits ElementDisappearTime between combos, but only 0.2 s after the last one, before
			// the board moves to Down.
			if(i != mCombo)
			{
				yield return new WaitForSeconds(PuzzleConst.ElementDisappearTime);
			}
			else
			{
				yield return new WaitForSeconds(0.2f);
			}
		}
		
		mState = eState.Down;
	}
	
	/// <summary>
	/// Sends attack lights from the matched piece to every occupied slot of the same element. It
	/// then adds the combo's cell count from mComboResultCnt to those slots. Slots of the buffered
	/// other element may also gain bonus counts.
	/// </summary>
	public IEnumerator DoJumpCombo(PuzzleElement aElementBtn, byte aCombo, PuzzleConst.eElement aElement)
	{
		for(int i = 0; i < PuzzleConst.MaxPet + 1; ++i)
		{
			if(mPetBtn[i].mNpcID == 0)
			{
				continue;
			}
			
			if(mPetBtn[i].mElement == aElement)
			{
				mAtkLight[i][0].mElement = aElement;
				StartCoroutine(mAtkLight[i][0].DoJumpMove(aElementBtn.transform.localPosition, 
					mPetBtn[i].transform.localPosition + mPetBtn[i].transform.FindChild("Head/Head").localPosition, PuzzleConst.AtkLightTime));
			}
		}

		// A Heart combo also sends slot 0's first light to the player's blood bar, using the Fire
		// colour.
		if(aElement == PuzzleConst.eElement.Heart)
		{
			mAtkLight[0][0].mElement = PuzzleConst.eElement.Fire;
			StartCoroutine(mAtkLight[0][0].DoJumpMove(aElementBtn.transform.localPosition, 
				mPvEPlayer[0].BloodPos(), PuzzleConst.AtkLightTime));		
		}
		
		// Combo 1 has no combo text and waits for the light to land. Later combos show text at
		// mComboText[aCombo-1], which DoComboDouble later hides.
		if(aCombo == 1)
		{
			yield return new WaitForSeconds(PuzzleConst.AtkLightTime);
		}
		else
		{
			// Places the text at the piece's position, offset by -5.1 on z.
			mComboText[aCombo-1].transform.localPosition = aElementBtn.transform.localPosition + new Vector3(0,0,-5.1f);
			StartCoroutine(mComboText[aCombo-1].GoAppear());
		}
		
		for(int i = 0; i < PuzzleConst.MaxPet + 1; ++i)
		{
			if(mPetBtn[i].mNpcID == 0)
			{
				continue;
			}

			// Both buffer values are fetched again for every occupied slot.
			float aOtherAtk = DoBufferOtherElement(aElement);
			PuzzleConst.eElement aTargetElement = GetBufferOthrerElement();
			
			if(mPetBtn[i].mElement == aElement)
			{
				mPetBtn[i].AddEleNum(mComboResultCnt[aCombo], false, 1);
			}
			else if (mPetBtn[i].mElement == aTargetElement && aOtherAtk > 1 && mbOtherBufferFlag)
			{
				// Only the part of the rate above 1 is added. A rate of 1.5 adds 0.5 to
				// mOtherAtkAddition.
				mPetBtn[i].mOtherAtkAddition += (aOtherAtk - 1);
				mPetBtn[i].AddEleNum(mComboResultCnt[aCombo], true, 1);
			}
		}
		
		if(aElement == PuzzleConst.eElement.Heart)
		{			
			AddBloodEleNum(mComboResultCnt[aCombo]);
		}
		
		yield break;
	}
	
	/// <summary>
	/// Makes every slot whose mHealAddition is above 1 play its jump, marking that its heal bonus
	/// applies.
	/// </summary>
	void CheckLeaderHeal()
	{
		for (int i = 0; i < PuzzleConst.MaxPet + 1; ++i)
		{
			if (mPetBtn[i].mHealAddition > 1)
			{
				StartCoroutine(mPetBtn[i].MoveBtnJump(false));
			}
		}
	}
	
	/// <summary>
	/// Heart counts accumulate across the turn's combos. The preview text shows the heal for the
	/// running total at a multiplier of 1.
	/// </summary>
	private void AddBloodEleNum(int aNum)
	{
		CheckLeaderHeal();
		mBloodElementNum += aNum;
		
		StartCoroutine(mPvEPlayer[0].SetBloodDeltaText(PuzzleHum.GetAtk(mPvEPlayer[0].mHeal, mBloodElementNum, 1, mPvEPlayer[0].mHealAddition)));
	}
	
	/// <summary>
	/// Passes the heal values for aCombo and for aCombo-1, together with ComboDisappearTime, so the
	/// preview text moves as each combo step is counted.
	/// </summary>
	private void AddBloodCombo(int aCombo)
	{	
		StartCoroutine(mPvEPlayer[0].SetBloodDeltaText(PuzzleHum.GetAtk(mPvEPlayer[0].mHeal, mBloodElementNum, aCombo, mPvEPlayer[0].mHealAddition), 
			PuzzleHum.GetAtk(mPvEPlayer[0].mHeal, mBloodElementNum, aCombo - 1, mPvEPlayer[0].mHealAddition), 
			PuzzleConst.ComboDisappearTime));
	}
	
	/// <summary>
	/// Heals the player by the turn's heart count at the multiplier mCombo-1, which is the same
	/// value DoComboDouble passes to AddAtkSkill. It does nothing if that heal is 0.
	/// </summary>
	private IEnumerator DoRecover()
	{
		int aRecover = PuzzleHum.GetAtk(mPvEPlayer[0].mHeal, mBloodElementNum, mCombo-1, mPvEPlayer[0].mHealAddition);

		if(aRecover == 0)
		{
			yield break;	
		}
		
		mPvEPlayer[0].mHp += aRecover;
		// HP is clamped to mMaxHp after the addition, so overflow beyond full health is dropped.
		if(mPvEPlayer[0].mHp > mPvEPlayer[0].mMaxHp)
		{
			mPvEPlayer[0].mHp = mPvEPlayer[0].mMaxHp;
		}

		DoRecoverEffect();
		yield return StartCoroutine(mPvEPlayer[0].MoveBlood());

		mPvEPlayer[0].mBloodDelta.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Sums the leader-skill recovery of every slot for this combo count and makes each
	/// contributing slot jump. It skips everything when the player is already at full HP.
	/// </summary>
	private IEnumerator DoLeaderRecover()
	{
		if (mPvEPlayer[0].mHp == mPvEPlayer[0].mMaxHp)
		{
			yield break;
		}

		int aRecover = 0;
		for (int i = 0; i < PuzzleConst.MaxPet + 1; ++i)
		{
			int aRcvHp = mPetBtn[i].GetLeaderRcvAddition(mCombo);
			if (aRcvHp > 0)
			{
				aRecover += aRcvHp;
				StartCoroutine(mPetBtn[i].MoveBtnJump(false));
			}
		}
		
		// The delta text is started before the zero check, so a total of 0 is still displayed.
		StartCoroutine(mPvEPlayer[0].SetBloodDeltaText(aRecover));
		if (aRecover == 0)
		{
			yield break;
		}
		
		mPvEPlayer[0].mHp += aRecover;
		if (mPvEPlayer[0].mHp > mPvEPlayer[0].mMaxHp)
		{
			mPvEPlayer[0].mHp = mPvEPlayer[0].mMaxHp;
		}
		
		DoRecoverEffect();
		yield return StartCoroutine(mPvEPlayer[0].MoveBlood());
		
		mPvEPlayer[0].mBloodDelta.gameObject.SetActive(false);
	}

	/// <summary>
	/// Heals the player by a fixed amount with the same text, clamp, effect and bar animation as
	/// DoLeaderRecover.
	/// </summary>
	public IEnumerator DoRecoverByValue(int iRecover)
	{
		if (mPvEPlayer[0].mHp == mPvEPlayer[0].mMaxHp)
		{
			yield break;
		}
		
		StartCoroutine(mPvEPlayer[0].SetBloodDeltaText(iRecover));
		if (iRecover == 0)
		{
			yield break;
		}
		
		mPvEPlayer[0].mHp += iRecover;
		if (mPvEPlayer[0].mHp > mPvEPlayer[0].mMaxHp)
		{
			mPvEPlayer[0].mHp = mPvEPlayer[0].mMaxHp;
		}
		
		DoRecoverEffect();
		yield return StartCoroutine(mPvEPlayer[0].MoveBlood());
		
		mPvEPlayer[0].mBloodDelta.gameObject.SetActive(false);
	}

	/// <summary>
	/// Every slot with positive leader round damage for this combo count attacks all enemies with
	/// its leader skill's Def. Slots whose skill record is not found are skipped. Each attack is
	/// waited on before the next slot attacks.
	/// </summary>
	private IEnumerator DoLeaderDmg()
	{
		for (int i = 0; i < PuzzleConst.MaxPet + 1; ++i)
		{
			int aAtk = mPetBtn[i].GetLeaderRoundDmgAddition(mCombo);
			if (aAtk > 0)
			{
				rPetLSkillType aPetLSkill = GLoadFileMgr.pPetLSkillFile.GetRecordByID(mPetBtn[i].mLSkill);
				
				if (aPetLSkill == null)
				{
					continue;
				}

				StartCoroutine(mPetBtn[i].MoveBtnJump(false));
				mPetBtn[i].mAtkData.AllAtk = true;
				yield return StartCoroutine(mPetBtn[i].SkillAtk(aAtk, aPetLSkill.Def, false, false));
			}		
		}
	}
	
	/// <summary>
	/// Plays sound 38 and clones the recover effect next to its template, 80 units along x.
	/// </summary>
	public void DoRecoverEffect()
	{
		StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(38, false));
		
		GameObject aRecoverEffObj = Instantiate(mBloodRecoverEffect) as GameObject;
		aRecoverEffObj.transform.parent = mBloodRecoverEffect.transform.parent;
		aRecoverEffObj.transform.localPosition = new Vector3(80, 0, 0);
		aRecoverEffObj.transform.localScale = Vector3.one;
		aRecoverEffObj.SetActive(true);
	}

	/// <summary>
	/// Counts combos 2 through mCombo-1 into each slot's and the heal's multiplier, hiding each
	/// combo text in turn. It then computes per-slot attack rates, applies them, and starts DoAtk.
	/// </summary>
	public IEnumerator DoComboDouble()
	{
		mState = eState.Combo;
		
		StartCoroutine(CoverPanelAppear(0));
		for(int i = 2; i < mCombo; i++)
		{
			StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(24, true));
			for(int j = 0; j < PuzzleConst.MaxPet + 1; ++j)
			{
				mPetBtn[j].AddCombo(i);
			}
			AddBloodCombo(i);
			yield return StartCoroutine(mComboText[i-1].GoDisappear());
		}
		
		bool bAddition = false;
		// Every slot's rate starts at 1.0, so any value above 1 means some bonus applied.
		float[] aRate = new float[PuzzleConst.MaxPet + 1];
		float aAtkRate = 0;
		float aAtkMarkRate = 0;

		for (int i = 0; i <PuzzleConst.MaxPet + 1; ++i)
		{
			aRate[i] = 1.0f;
		}

		// Only the first slot with new hits whose element equals the buffered property supplies
		// the mark rate. If no slot qualifies, the rate stays 0 and the mark is removed.
		for(int j = 0; j < PuzzleConst.MaxPet + 1; ++j)
		{
			if(mPetBtn[j].mNewHit > 0 && mPetBtn[j].mElement == GetBufferProperty())
			{
				aAtkMarkRate = DoBufferPropertyMark(mPetBtn[j].mElement);
				break;
			}
		}
		if(aAtkMarkRate == 0)
		{
			RemoveBufferPropertyMark();
		}
		
		// Bonuses on slots with new hits combine multiplicatively, except the mark rate, which is
		// added at the end. An addition of 1.5, a buffer rate of 1.2 and a mark rate of 0.3 give
		// 1.5*1.2+0.3 = 2.1.
		for(int j = 0; j < PuzzleConst.MaxPet + 1; ++j)
		{
			if(mPetBtn[j].mNewHit > 0)
			{
				for(int y= 0; y < 5; ++y) 
				{
					if((int)mPetBtn[j].mElement == PuzzleConst.ExcelElementTable[y])
					{
						aRate[j] *= mPetBtn[j].mAtkAddition;
					}
				}
				
				aAtkRate = DoBufferAddAtk(mPetBtn[j].mElement);
				if(aAtkRate > 0)
				{
					aRate[j] *= aAtkRate;
				}
				
				if(aAtkMarkRate > 0) // 謀略　かたまり計算
				{
					aRate[j] += aAtkMarkRate;
				}

				if(aRate[j] > 1)
				{
					bAddition = true;
				}
			}
		}
		
		for(int j = 0; j < PuzzleConst.MaxPet + 1; ++j) // 激昂　○○　->　すべて
		{
			float aExtraRate = mPetBtn[j].GetAtkAdditionExtra();
			
			// A slot whose extra leader skill has Target1 12 multiplies the rate of every occupied
			// slot, including slots without new hits.
			if(mPetBtn[j].mAtkAdditionExtra.LSkillData.ID > 0 && mPetBtn[j].mAtkAdditionExtra.LSkillData.Target1 == 12)
			{
				for(int k = 0; k < PuzzleConst.MaxPet + 1; ++k)
				{
					if(mPetBtn[k].mNpcID > 0)
					{
						aRate[k] *= aExtraRate;
					}
				}
			}
			
			if(aRate[j] > 1)
			{
				bAddition = true;
			}
		}

		if(bAddition)
		{
			yield return new WaitForSeconds(0.1f);
			for(int j = 0; j < PuzzleConst.MaxPet + 1; ++j)
			{
				bool bJump = false;
				
				// Slots with a nonzero mBindNum neither receive the rate nor jump.
				if(mPetBtn[j].mBindNum == 0)
				{
					if (aRate[j] > 1)
					{
						mPetBtn[j].AddAtkSkill(mCombo - 1, aRate[j]);
						for (int y = 0; y < 5; ++y)
						{
							if ((int)mPetBtn[j].mElement == PuzzleConst.ExcelElementTable[y] && mPetBtn[j].mAtkAddition > 1)
							{
								bJump = true;
							}
						}
					}
					
					if (mPetBtn[j].GetAtkAdditionExtra() > 1)
					{
						bJump = true;
					}
					
					if (bJump)
					{
						StartCoroutine(mPetBtn[j].MoveBtnJump(true));
					}
				}
			}

			yield return new WaitForSeconds(0.4f);
		}

		// 謀略　ターンエンド後のかたまり表示消し
		if(aAtkMarkRate == 0)
		{
			Self.RemoveBuffer(12);
		}
		
		// 謀略　目印表記
		if(aAtkMarkRate > 0)
		{
			StartCoroutine(ShowSkillUpText(aAtkMarkRate));
		}
		
		// DoAtk runs only up to its first wait before this method continues. The reset below
		// therefore happens before DoAtk calls AtkEmeny on the pets.
		StartCoroutine(DoAtk(false));
		// 翠刻　リセット
		for(int i = 0; i < PuzzleConst.MaxPet + 1; ++i)
		{
			if(mPetBtn[i].mOtherAtkAddition > 0)
			{
				mPetBtn[i].mOtherAtkNum = 0;
				mPetBtn[i].mOtherAtkAddition = 0;
			}
		}
	}
	
	/// <summary>
	/// Shows the attack-bonus text for about two seconds: it fades in over 0.5 s, holds until 1 s
	/// has passed, fades out over 0.5 s, and then hides.
	/// </summary>
	public IEnumerator ShowSkillUpText(float iAtkRate)
	{
		if(mSkillUpText == null)
		{
			yield break;
		}
		
		mSkillUpText.SetActive(true);
		
		GameObject aSpriteObj = mSkillUpText.transform.FindChild("SlicedSprite (Share_bk_02a)").gameObject;
		
		UILabel aLabel = mSkillUpText.transform.FindChild("word_blood_+600").GetComponent<UILabel>();
		if(aLabel == null)
		{
			yield break;
		}
		
		// The rate is shown as a percent, so 0.3 becomes "+30%".
		aLabel.text = ("+" + iAtkRate * 100 + "%");
		
		// Zero-length tweens first force both alphas to 0 so that the fade-in always starts from
		// transparent.
		TweenAlpha.Begin(aSpriteObj, 0, 0);
		TweenAlpha.Begin(aLabel.gameObject, 0, 0);	
		
		TweenAlpha.Begin(aSpriteObj, 0.5f, 1);
		TweenAlpha.Begin(aLabel.gameObject, 0.5f, 1);	
		
		yield return new WaitForSeconds(1);
		
		TweenAlpha.Begin(aSpriteObj, 0.5f, 0);
		TweenAlpha.Begin(aLabel.gameObject, 0.5f, 0);
		
		yield return new WaitForSeconds(0.5f);
		
		mSkillUpText.SetActive(false);
		
		yield break;
	}
	
	/// <summary>
	/// Applies every slot's pending hits to the enemies and resolves enemy counters and bombs. It
	/// then clears the hits and, for a normal turn, heals and hands over to the enemy phase. Skill
	/// attacks pass iSkill, which skips buffer all-attacks, counters and the turn hand-over.
	/// </summary>
	public IEnumerator DoAtk(bool iSkill = false, byte iDef = 0, bool iPrecent = false, bool iNoRelation = false)
	{
		mState = eState.Attack;
		
		float aWaitTime = 0;
		yield return new WaitForSeconds(0.3f);

		for (int i = 0; i < PuzzleConst.MaxPet + 1; ++i)
		{
			if (mPetBtn[i].mNewHit != 0)
			{
				if(!iSkill && Self.DoBufferAllAtk())
				{
					mPetBtn[i].mAtkData.AllAtk = true;
				}
				
				mPetBtn[i].AtkEmeny(iDef, iPrecent, iNoRelation, iSkill);
			}
		}
		// The combo heal runs alongside the attack animations and is not waited on.
		StartCoroutine(DoRecover());
		yield return new WaitForSeconds(0.1f);

		// Counters are computed right after the damage calls, from enemies that are still alive
		// and whose mHp differs from mNewHp.
		int[] aEnemyCounterAtk = new int[PuzzleConst.MaxEmeny];
		for (int i = 0; i < PuzzleConst.MaxEmeny; ++i)
		{
			aEnemyCounterAtk[i] = 0;
			
			if(iSkill)
			{
				continue;
			}
			
			if(mEnemy[i].mHp == mEnemy[i].mNewHp)
			{
				continue;
			}
			
			if(mEnemy[i].mHp <= 0)
			{
				continue;
			}
			
			// The counter is the HP difference times mCounterPercent, truncated to an int. A
			// difference of 200 with 0.5 gives 100.
			int aDelHp = (int)mEnemy[i].mNewHp - mEnemy[i].mHp;
			
			if (mEnemy[i].mCounterPercent > 0)
			{
				aEnemyCounterAtk[i] = (int)(aDelHp * (mEnemy[i].mCounterPercent));
				mEnemy[i].CalcAtkByValue(aEnemyCounterAtk[i]);
			}
		}
		
		// Bombs apply to enemies with a bomb value, HP at or below 0, and mbDie not yet set,
		// including during skill attacks.
		int[] aEnemyBombAtk = new int[PuzzleConst.MaxEmeny];
		for (int i = 0; i < PuzzleConst.MaxEmeny; ++i)
		{
			aEnemyBombAtk[i] = 0;

			if (mEnemy[i].mBombAtk == 0)
			{
				continue;
			}

			if (mEnemy[i].mHp > 0)
			{
				continue;
			}
			
			if (mEnemy[i].mbDie)
			{
				continue;
			}
			
			aEnemyBombAtk[i] = mEnemy[i].mBombAtk;
			mEnemy[i].CalcAtkByValue(aEnemyBombAtk[i]);
		}
		
		for (int i = 0; i < PuzzleConst.MaxPet + 1; ++i)
		{
			if (mPetBtn[i].mNewHit != 0)
			{
				StartCoroutine(mPetBtn[i].PlayAtkEmeny(iSkill));
				StartCoroutine(mPetBtn[i].AttackBackground());
				// aWaitTime stays 0 when no slot attacked, so the final wait is skipped.
				aWaitTime = 2.0f;
				yield return new WaitForSeconds(0.1f);
				
				if(mPetBtn[i].mAtkData.AllAtk)
				{
					for(int j = 0; j < Self.mEnemyNum; ++j)
					{
						iTween.ShakePosition(Self.mEnemy[j].m2DPos.FindChild("EnemyPic").gameObject , iTween.Hash("islocal", true, "x", 5f, 
																							                      "time", 1f, "delay", 0.2f));
					}
					StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(mAttackSoundTable[(byte)Self.mPetBtn[i].mElement], true));
				}
				else
				{
					int aAtkIdx = Self.mPetBtn[i].mAtkData.AtkIdx;
					// With no target index, this slot plays neither the shake nor the sound.
					if(aAtkIdx == -1)
					{
						continue;
					}
					iTween.ShakePosition(Self.mEnemy[aAtkIdx].m2DPos.FindChild("EnemyPic").gameObject, iTween.Hash("islocal", true, "x", 5f, 
					                                                                        "time", 1f, "delay", 0.2f));
					StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(mAttackSoundTable[(byte)Self.mPetBtn[i].mElement], true));
				}
			}
		}

		// Each enemy's counter and bomb animation is waited on in turn before its blood bar moves.
		for (int i = 0; i < PuzzleConst.MaxEmeny; ++i)
		{
			if(mEnemy[i].mbDie)
			{
				continue;
			}
			if (aEnemyCounterAtk[i] > 0)
			{
				yield return StartCoroutine(mEnemy[i].PlayBuffer(PuzzleEnemy.EnemyBehavior.Counter));
				StartCoroutine(mEnemy[i].AttackAni(true));
			}
			if (aEnemyBombAtk[i] > 0)
			{
				yield return StartCoroutine(mEnemy[i].PlayBuffer(PuzzleEnemy.EnemyBehavior.Boom));
				StartCoroutine(mEnemy[i].AttackValue(aEnemyBombAtk[i]));
			}
			StartCoroutine(mEnemy[i].MoveBlood());
		}
		StartCoroutine(mPvEPlayer[0].MoveBlood());
		yield return new WaitForSeconds(aWaitTime);
		
		// Clearing mNewHit makes the next combo phase start every slot from zero hits.
		for (int i = 0; i < PuzzleConst.MaxPet + 1; ++i)
		{
			mPetBtn[i].mNewHit = 0;
		}
		
		if(!iSkill)
		{
			if (mPvEPlayer[0].mHp > 0)
			{
				// The leader heal runs only while the player is alive, but the enemy phase starts
				// either way.
				yield return StartCoroutine(DoLeaderRecover());
			}
			StartCoroutine(DoEnemyArk());
		}
	}
	
	/// <summary>
	/// Shows every element sprite and slides each one to its correct position over ElementDownTime.
	/// It then sets mState to Determine.
	/// </summary>
	public IEnumerator DoDownElement()
	{
		mState = eState.Downing;
		
		for(int i = 0; i < mEleSprite.Length; i++)
		{
			mEleSprite[i].gameObject.SetActive(true);
			StartCoroutine(mEleSprite[i].MoveCorrectPos(PuzzleConst.ElementDownTime));
		}
		
		yield return new WaitForSeconds(PuzzleConst.ElementDownTime);
		
		mState = eState.Determine;
	}
		
}
