/*
 * Runs the battle side of skill buffers and the end of a round: counter attacks, heals, element
 * marks and overrides, a timed free-move mode, buffer icons, leader counters, refilling the board,
 * opening enemy skills and the defeat-and-continue dialogs. Buffers live in the fixed mBuffer
 * array of MAXBUFFERNUM slots and are told apart by BufferID, and several queries act only on the
 * first matching slot. Board refill depends on SetRandomElementByNoBallMode having built
 * mNoBallKind before AddElement draws from it. On defeat, DoMonsterFirstSkill starts
 * CheckPlayerDie, which leads to either EndFight or CheckContinue, and CheckContinue chains
 * message boxes whose buttons call the later handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Puzzle : MonoBehaviour
{
	/// <summary>
	/// Handles the first BufferID 6 slot that has a pet skill record, then stops, whether or not
	/// the counter fires. The roll is an int from 0 to 98, so with Value1 = 30 the counter fires on
	/// 30 of 99 values. Counter damage is the pet's mAtk scaled by Value2 percent: mAtk 200 and
	/// Value2 150 give 300. It is dealt to every enemy, followed by hit numbers, shakes and HP bar
	/// moves.
	/// </summary>
	public IEnumerator DoBufferCounter(int iAtk)
	{
		for (int i = 0; i < MAXBUFFERNUM; i++)
		{
			if (this.mBuffer[i].BufferID == 6)
			{
				rPetSkillType aPetSkill = GLoadFileMgr.pPetSkillFile.GetRecordByID((int)this.mBuffer[i].ID);
				if (aPetSkill == null)
				{
					continue;
				}
				int aRand = UnityEngine.Random.Range(0, 99);
				if (aRand < this.mBuffer[i].Value1)
				{
					base.StartCoroutine(this.DoBufferCounterAni());
					// Keeps the player at 1 HP or more while the counter plays out.
					if (this.mPvEPlayer[0].mHp <= 0)
					{
						this.mPvEPlayer[0].mHp = 1;
					}
					int aCounterAtk = Mathf.RoundToInt((float)this.mPetBtn[(int)this.mBuffer[i].Index].mAtk * ((float)this.mBuffer[i].Value2 / 100f));
					Debug.Log(aCounterAtk);
					// Buffer Property is 1-based and goes through ExcelElementTable to get the
					// element. The same lookup is used for every Property and TarProp read in this
					// file.
					this.mPetBtn[(int)this.mBuffer[i].Index].mAtkData.Element = (PuzzleConst.eElement)PuzzleConst.ExcelElementTable[(int)(this.mBuffer[i].Property - 1)];
					int j = 0;
					while (j < this.mEnemyNum)
					{
						this.mPetBtn[(int)this.mBuffer[i].Index].AtkHum(aCounterAtk, this.mEnemy[j], aPetSkill.Def, false, false, true);
						j++;
					}
					TAtkData aAtkData = this.mPetBtn[(int)this.mBuffer[i].Index].mAtkData;
					for (j = 0; j < this.mEnemyNum; j++)
					{
						// Only enemies whose mNewHp is non-zero get a hit number and a shake.
						if (this.mEnemy[j].mNewHp != 0f)
						{
							// Hit numbers take the enemy slot mirrored (mEnemyNum-1-j), add the
							// pet, enemy and group offsets, move 10 units toward the camera and
							// flip the x sign.
							Vector3 aDest = this.mPetBtn[(int)this.mBuffer[i].Index].transform.localPosition + this.mEnemy[this.mEnemyNum - 1 - j].transform.localPosition + this.mEnemyGroup.transform.localPosition + new Vector3(0f, 0f, -10f);
							aDest = new Vector3(-aDest.x, aDest.y, aDest.z);
							base.StartCoroutine(this.mPetBtn[(int)this.mBuffer[i].Index].mEmenyHit[j].PlayHitNum(aDest, aDest, aAtkData.AtkBefore[j], aAtkData.AtkAfter[j], aAtkData.Relation[j], 0.3f, this.mPetBtn[(int)this.mBuffer[i].Index].mAtkData.Element));
							iTween.ShakePosition(Puzzle.Self.mEnemy[this.mEnemyNum - 1 - j].m2DPos.FindChild("EnemyPic").gameObject, iTween.Hash(new object[]
							{
								"islocal",
								true,
								"x",
								5f,
								"time",
								1f,
								"delay",
								0.5f
							}));
						}
					}
					for (j = 0; j < this.mEnemyNum; j++)
					{
						if (this.mEnemy[j].mNewHp != 0f)
						{
							base.StartCoroutine(this.mEnemy[j].MoveBlood());
						}
					}
					yield return new WaitForSeconds(1f);
				}
				yield break;
			}
		}
		yield break;
	}

	/// <summary>
	/// Plays sound 34 and shows mBufferCounterObj for one second. NGUI's TweenAlpha.Begin with a
	/// zero duration sets alpha to 1 at once, and the second call fades it to 0 over that second.
	/// </summary>
	private IEnumerator DoBufferCounterAni()
	{
		if (this.mBufferCounterObj == null)
		{
			yield break;
		}
		base.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(34, false, null));
		this.mBufferCounterObj.SetActive(true);
		TweenAlpha.Begin(this.mBufferCounterObj, 0f, 1f);
		TweenAlpha.Begin(this.mBufferCounterObj, 1f, 0f);
		yield return new WaitForSeconds(1f);
		this.mBufferCounterObj.SetActive(false);
		yield break;
	}

	/// <summary>
	/// Heals once for every BufferID 9 or 10 slot, not just the first. Each heal waits for the
	/// previous one to finish. ID 9 heals a flat Value1. ID 10 heals Value1 percent of Heal, so
	/// Heal 500 and Value1 20 give 100.
	/// </summary>
	public IEnumerator DoBufferRecover()
	{
		int i = 0;
		while (i < MAXBUFFERNUM)
		{
			if (this.mBuffer[i].BufferID == 9)
			{
				int aRecover = Mathf.RoundToInt((float)this.mBuffer[i].Value1);
				yield return base.StartCoroutine(this.DoRecoverByValue(aRecover));
			}
			if (this.mBuffer[i].BufferID == 10)
			{
				int aRecover = Mathf.RoundToInt((float)this.mBuffer[i].Heal * ((float)this.mBuffer[i].Value1 / 100f));
				yield return base.StartCoroutine(this.DoRecoverByValue(aRecover));
			}
			i++;
		}
		yield break;
	}

	/// <summary>
	/// Heals Value1 percent of the damage passed in, from the first BufferID 11 slot only: iAtk 800
	/// and Value1 25 give 200.
	/// </summary>
	public IEnumerator DoBufferAbsHp(int iAtk)
	{
		int i = 0;
		while (i < MAXBUFFERNUM)
		{
			if (this.mBuffer[i].BufferID == 11)
			{
				int aRecover = Mathf.RoundToInt((float)iAtk * ((float)this.mBuffer[i].Value1 / 100f));
				yield return base.StartCoroutine(this.DoRecoverByValue(aRecover));
				yield break;
			}
			i++;
		}
		yield break;
	}

	/// <summary>
	/// Returns a stacking bonus, as a fraction, from the first BufferID 12 slot whose element
	/// matches iElement, or 0 if none matches. TempValue starts at Value1 and grows by Value1 while
	/// it is below Value2, so it can pass Value2 by less than one step. With Value1 10 and Value2
	/// 25, successive calls return 0.1, 0.2, 0.3, 0.3.
	/// </summary>
	public float DoBufferPropertyMark(PuzzleConst.eElement iElement)
	{
		for (int i = 0; i < MAXBUFFERNUM; i++)
		{
			if (this.mBuffer[i].BufferID == 12)
			{
				Debug.Log(iElement);
				Debug.Log((PuzzleConst.eElement)PuzzleConst.ExcelElementTable[(int)(this.mBuffer[i].Property - 1)]);
				if ((int)iElement == PuzzleConst.ExcelElementTable[(int)(this.mBuffer[i].Property - 1)])
				{
					if (this.mBuffer[i].TempValue == 0)
					{
						this.mBuffer[i].TempValue = this.mBuffer[i].Value1;
					}
					else if (this.mBuffer[i].TempValue < this.mBuffer[i].Value2)
					{
						this.mBuffer[i].TempValue += this.mBuffer[i].Value1;
					}
					Debug.Log(this.mBuffer[i].TempValue / 100f);
					return (float)this.mBuffer[i].TempValue / 100f;
				}
			}
		}
		return 0f;
	}

	/// <summary>
	/// Returns the element of the first BufferID 12 slot with a set Property, or None.
	/// </summary>
	public PuzzleConst.eElement GetBufferProperty()
	{
		for (int i = 0; i < MAXBUFFERNUM; i++)
		{
			if (this.mBuffer[i].BufferID == 12)
			{
				if (this.mBuffer[i].Property > 0)
				{
					return (PuzzleConst.eElement)PuzzleConst.ExcelElementTable[(int)(this.mBuffer[i].Property - 1)];
				}
			}
		}
		return PuzzleConst.eElement.None;
	}

	/// <summary>
	/// Removes every BufferID 12 slot, keyed by its pet skill ID.
	/// </summary>
	public void RemoveBufferPropertyMark()
	{
		for (int i = 0; i < MAXBUFFERNUM; i++)
		{
			if (this.mBuffer[i].BufferID == 12)
			{
				this.RemoveBuffer(this.mBuffer[i].ID);
			}
		}
	}

	/// <summary>
	/// Removes every BufferID 7 slot, the same way as RemoveBufferPropertyMark.
	/// </summary>
	public void RemoveBufferAddRound()
	{
		for (int i = 0; i < MAXBUFFERNUM; i++)
		{
			if (this.mBuffer[i].BufferID == 7)
			{
				this.RemoveBuffer(this.mBuffer[i].ID);
			}
		}
	}

	/// <summary>
	/// Reacts to a skill buff by its Kind. Kind 2 plays sound 63. Kind 7 adds Value1 rounds to the
	/// pet at iIdx. Kind 8 adds the skill's BuffRound instead. Other kinds do nothing here.
	/// </summary>
	public void DoBufferUseSkill(int iIdx, rPetSkillType iPetSkill, rSkillBuffType iSkillBuff)
	{
		if (iSkillBuff.Kind == 2)
		{
			base.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(63, false, null));
		}
		if (iSkillBuff.Kind == 7)
		{
			base.StartCoroutine(this.mPetBtn[iIdx].SkillAddRound(iSkillBuff.Value1));
		}
		if (iSkillBuff.Kind == 8)
		{
			base.StartCoroutine(this.mPetBtn[iIdx].SkillAddRound(iPetSkill.BuffRound));
		}
	}

	/// <summary>
	/// The first BufferID 8 slot replaces the element passed in. If there is no such slot,
	/// iHumElement is returned unchanged.
	/// </summary>
	public PuzzleConst.eElement DoBufferChangeProperty(PuzzleConst.eElement iHumElement)
	{
		for (int i = 0; i < MAXBUFFERNUM; i++)
		{
			if (this.mBuffer[i].BufferID == 8)
			{
				return (PuzzleConst.eElement)PuzzleConst.ExcelElementTable[(int)(this.mBuffer[i].Property - 1)];
			}
		}
		return iHumElement;
	}

	/// <summary>
	/// Keeps mbUnlimitMove true for iSec seconds and starts the spinning timer icon, which stops
	/// when this flag clears. When the time is up it clears the flag and calls
	/// PuzzleEleBtn.OnUnlimitOver.
	/// </summary>
	public IEnumerator DoBufferUnlimitMove(float iSec)
	{
		this.mbUnlimitMove = true;
		base.StartCoroutine(this.DoBufferUnlimitAni(iSec));
		float aAniTime = 0f;
		float aWaitTime = 0f;
		for (;;)
		{
			// Sound 85 plays only in the last quarter of the time, and only on frames where the
			// half-second counter has just been reset. For iSec 4 this means about twice a second
			// from the 3-second mark.
			if (aAniTime + Time.deltaTime >= iSec * 0.75f && aWaitTime == 0f)
			{
				base.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(85, false, null));
			}
			aWaitTime += Time.deltaTime;
			if (aWaitTime >= 0.5f)
			{
				aWaitTime = 0f;
			}
			aAniTime += Time.deltaTime;
			if (aAniTime > iSec)
			{
				break;
			}
			yield return new WaitForEndOfFrame();
		}
		this.mbUnlimitMove = false;
		PuzzleEleBtn.OnUnlimitOver();
		yield break;
	}

	/// <summary>
	/// Spins the timer sprite by -360/iSec degrees per second about z, so it makes one full turn
	/// over iSec seconds. It stops at whatever frame mbUnlimitMove turns false.
	/// </summary>
	public IEnumerator DoBufferUnlimitAni(float iSec)
	{
		if (this.mBufferTimeObj == null)
		{
			yield break;
		}
		UISprite aUISprite = this.mBufferTimeObj.transform.FindChild("Sprite (Jewelry_iconMinu_03a)").GetComponent<UISprite>();
		if (aUISprite == null)
		{
			yield break;
		}
		aUISprite.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
		float aTotal = -360f;
		while (this.mbUnlimitMove)
		{
			aUISprite.transform.Rotate(new Vector3(0f, 0f, aTotal / iSec * Time.deltaTime));
			yield return new WaitForEndOfFrame();
		}
		yield break;
	}

	/// <summary>
	/// Removes each slot that is in use (non-zero ID and BufferID) and has Clear equal to 0. Slots
	/// with any other Clear value are kept.
	/// </summary>
	private void DoBufferClear()
	{
		for (int i = 0; i < MAXBUFFERNUM; i++)
		{
			if (this.mBuffer[i].ID != 0)
			{
				if (this.mBuffer[i].BufferID != 0)
				{
					if (this.mBuffer[i].Clear == 0)
					{
						this.RemoveBuffer(this.mBuffer[i].ID);
					}
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds the buffer display from nothing. It hides the six BufferGroup objects and empties
	/// mBufferIconStr, then walks the slots from last to first, so the highest slot fills
	/// BufferGroup1. Pos 1 buffs go into mBufferIconStr for DoBufferChangeIcon to show on enemies.
	/// Pos 2 buffs fill up to six groups, each with an icon and its CD count. Other Pos values are
	/// not shown.
	/// </summary>
	public void UpdateBufferStatus()
	{
		int aBufLen = 0;
		this.mBufferIconStr.Clear();
		for (int i = 0; i < 6; i++)
		{
			GameObject aBufferGroup = this.mUI.transform.FindChild("Buffer/BufferGroup" + (i + 1)).gameObject;
			if (!(aBufferGroup == null))
			{
				aBufferGroup.SetActive(false);
			}
		}
		for (int i = Puzzle.MAXBUFFERNUM - 1; i >= 0; i--)
		{
			if (this.mBuffer[i].ID != 0)
			{
				rPetSkillType aPetSkill = GLoadFileMgr.pPetSkillFile.GetRecordByID((int)this.mBuffer[i].ID);
				if (!(aPetSkill == null))
				{
					rSkillBuffType aSkillBuff = GLoadFileMgr.pSkillBuffFile.GetRecordByID((int)aPetSkill.GiveBuff);
					if (!(aSkillBuff == null))
					{
						switch (aSkillBuff.Pos)
						{
						case 1:
							this.mBufferIconStr.Add(aSkillBuff.Icon);
							break;
						case 2:
							if (aBufLen < 6)
							{
								GameObject aBufferGroup = this.mUI.transform.FindChild("Buffer/BufferGroup" + (aBufLen + 1)).gameObject;
								if (!(aBufferGroup == null))
								{
									aBufferGroup.SetActive(true);
									UISprite aBufferIcon = aBufferGroup.transform.FindChild("Sprite_Buffer").GetComponent<UISprite>();
									if (!(aBufferIcon == null))
									{
										aBufferIcon.spriteName = aSkillBuff.Icon;
										UILabel aBufferCount = aBufferGroup.transform.FindChild("Label_Buffer").GetComponent<UILabel>();
										if (!(aBufferCount == null))
										{
											aBufferCount.text = this.mBuffer[i].CD.ToString();
											// The next group is used only after icon and label are
											// both found. Otherwise the next Pos 2 buff reuses the
											// same group.
											aBufLen++;
										}
									}
								}
							}
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs for as long as Self is set. With no Pos 1 icons it hides the enemy buffer sprite once
	/// per frame. Otherwise it shows each icon in turn for one second on every living enemy.
	/// Enemies whose mBufferAntiCD is above 0 are skipped in both branches.
	/// </summary>
	public IEnumerator DoBufferChangeIcon()
	{
		while (Self != null)
		{
			if (this.mBufferIconStr.Count == 0)
			{
				int k = 0;
				while (k < this.mEnemyNum)
				{
					if (!(this.mEnemy[k] == null))
					{
						if (!this.mEnemy[k].mbDie)
						{
							if (!(this.mEnemy[k].mRoundLabel == null))
							{
								if (this.mEnemy[k].mBufferAntiCD <= 0)
								{
									UISprite aSprite = this.mEnemy[k].mRoundLabel.transform.FindChild("Sprite_Buffer").GetComponent<UISprite>();
									if (!(aSprite == null))
									{
										aSprite.gameObject.SetActive(false);
									}
								}
							}
						}
					}
					k++;
				}
				yield return new WaitForEndOfFrame();
			}
			else
			{
				int j = 0;
				// Count is read again on each pass, so changes made by UpdateBufferStatus during
				// the one-second waits take effect mid-cycle.
				while (j < this.mBufferIconStr.Count)
				{
					for (int i = 0; i < this.mEnemyNum; i++)
					{
						if (!(this.mEnemy[i] == null))
						{
							if (!this.mEnemy[i].mbDie)
							{
								if (!(this.mEnemy[i].mRoundLabel == null))
								{
									if (this.mEnemy[i].mBufferAntiCD <= 0)
									{
										UISprite aSprite = this.mEnemy[i].mRoundLabel.transform.FindChild("Sprite_Buffer").GetComponent<UISprite>();
										if (!(aSprite == null))
										{
											aSprite.gameObject.SetActive(true);
											aSprite.spriteName = this.mBufferIconStr[j];
										}
									}
								}
							}
						}
					}
					yield return new WaitForSeconds(1f);
					j++;
				}
			}
		}
		yield break;
	}

	/// <summary>
	/// Linear search for iBufferID in mAntiBufferAy.
	/// </summary>
	public bool CheckBufferIsAnti(int iBufferID)
	{
		for (int i = 0; i < this.mAntiBufferAy.Length; i++)
		{
			if (this.mAntiBufferAy[i] == iBufferID)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Asks each of the MaxPet+1 pet buttons for a leader counter against iAtk and skips any that
	/// return 0. When mCounterTarget is 20, a pet hits only the enemy at iIndex; otherwise it hits
	/// every enemy. Each pet that counters waits one second before the next one acts.
	/// </summary>
	public IEnumerator DoCounter(int iIndex, int iAtk)
	{
		TAtkData aAtkData = default;
		for (int i = 0; i < PuzzleConst.MaxPet + 1; i++)
		{
			int aCounterAtk = this.mPetBtn[i].GetLeaderCounter(iAtk);
			if (aCounterAtk != 0)
			{
				this.mPetBtn[i].mAtkData.Element = this.mPetBtn[i].mCounterElement;
				for (int j = 0; j < this.mEnemyNum; j++)
				{
					if (this.mPetBtn[i].mCounterTarget != 20 || iIndex == j)
					{
						// The counter animation restarts for each enemy hit.
						base.StartCoroutine(this.DoBufferCounterAni());
						this.mPetBtn[i].AtkHum(aCounterAtk, this.mEnemy[j], this.mPetBtn[i].mCounterDef, false, false, false);
						aAtkData = this.mPetBtn[i].mAtkData;
						if (this.mEnemy[j].mNewHp != 0f)
						{
							Vector3 aDest = this.mPetBtn[i].transform.localPosition + this.mEnemy[this.mEnemyNum - 1 - j].transform.localPosition + this.mEnemyGroup.transform.localPosition + new Vector3(0f, 0f, -10f);
							aDest = new Vector3(-aDest.x, aDest.y, aDest.z);
							base.StartCoroutine(this.mPetBtn[i].mEmenyHit[j].PlayHitNum(aDest, aDest, aAtkData.AtkBefore[j], aAtkData.AtkAfter[j], aAtkData.Relation[j], 0.3f, this.mPetBtn[i].mAtkData.Element));
							iTween.ShakePosition(Puzzle.Self.mEnemy[this.mEnemyNum - 1 - j].m2DPos.FindChild("EnemyPic").gameObject, iTween.Hash(new object[]
							{
								"islocal",
								true,
								"x",
								5f,
								"time",
								1f,
								"delay",
								0.5f
							}));
						}
					}
				}
				int k;
				for (k = 0; k < this.mEnemyNum; k++)
				{
					if (this.mEnemy[k].mNewHp != 0f)
					{
						base.StartCoroutine(this.mEnemy[k].MoveBlood());
					}
				}
				yield return new WaitForSeconds(1f);
			}
		}
		yield break;
	}

	public bool CheckBufferOtherElement(PuzzleConst.eElement iElement)
	{
		for (int i = 0; i < MAXBUFFERNUM; i++)
		{
			if (this.mBuffer[i].BufferID == 13)
			{
				if (this.mBuffer[i].Property == 0)
				{
					return false;
				}
				if (this.mBuffer[i].TarProp == 0)
				{
					return false;
				}
				if ((int)iElement == PuzzleConst.ExcelElementTable[(int)(this.mBuffer[i].TarProp - 1)])
				{
					return true;
				}
			}
		}
		return false;
	}

	public PuzzleConst.eElement GetBufferOthrerElement()
	{
		for (int i = 0; i < MAXBUFFERNUM; i++)
		{
			if (this.mBuffer[i].BufferID == 13)
			{
				return (PuzzleConst.eElement)PuzzleConst.ExcelElementTable[(int)(this.mBuffer[i].TarProp - 1)];
			}
		}
		return PuzzleConst.eElement.None;
	}

	public float DoBufferOtherElement(PuzzleConst.eElement iElement)
	{
		for (int i = 0; i < MAXBUFFERNUM; i++)
		{
			if (this.mBuffer[i].BufferID == 13)
			{
				if (this.mBuffer[i].Property == 0)
				{
					return 1f;
				}
				if (this.mBuffer[i].TarProp == 0)
				{
					return 1f;
				}
				if (iElement == PuzzleConst.eElement.Heart)
				{
					return 1f;
				}
				if ((int)iElement == PuzzleConst.ExcelElementTable[(int)(this.mBuffer[i].TarProp - 1)])
				{
					return 1f;
				}
				if (this.mBuffer[i].Property == 7)
				{
					return (100f + this.mBuffer[i].Value1) / 100f;
				}
			}
		}
		return 1f;
	}

	/// <summary>
	/// True if iElement appears in any column within the MaxRow rows that start at row index 5.
	/// Rows below index 5 are not checked.
	/// </summary>
	public bool CheckElementToNone(PuzzleConst.eElement iElement)
	{
		for (int i = 0; i < PuzzleConst.MaxCol; i++)
		{
			for (int j = 0; j < PuzzleConst.MaxRow; j++)
			{
				if (this.mElement[i, j + 5] == iElement)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Starts a separate DoTransEle for each cell holding iSour, all with the same arguments, and
	/// returns without waiting for any of them.
	/// </summary>
	public IEnumerator ChangePlayerElement(PuzzleConst.eElement iSour, PuzzleConst.eElement iDest)
	{
		for (int i = 0; i < PuzzleConst.MaxCol; i++)
		{
			for (int j = 0; j < PuzzleConst.MaxRow; j++)
			{
				if (this.mElement[i, j + 5] == iSour)
				{
					base.StartCoroutine(this.DoTransEle(iSour, iDest));
				}
			}
		}
		yield break;
	}

	/// <summary>
	/// Waits 0.1 s first. When mRebornFlag is set, the flag is cleared and no opening enemy skills
	/// run. Otherwise each living enemy with an NpcID uses its opening skills one after another.
	/// The state is then set by the outcome: player dead, all enemies dead, or back to WaitDrag.
	/// </summary>
	public IEnumerator DoMonsterFirstSkill()
	{
		yield return new WaitForSeconds(0.1f);
		if (this.mRebornFlag)
		{
			this.mRebornFlag = false;
		}
		else
		{
			for (int i = 0; i < PuzzleConst.MaxEmeny; i++)
			{
				if (this.mEnemy[i].mNpcID > 0 && this.mEnemy[i].mHp > 0)
				{
					List<int> aSkillAy = this.mEnemy[i].CheckUseSkill(this.mEnemy[i].mAttackMode, true);
					for (int j = 0; j < aSkillAy.Count; j++)
					{
						yield return base.StartCoroutine(this.mEnemy[i].AttackForSkill(aSkillAy[j]));
					}
				}
			}
		}
		if (this.IsPlayerDie())
		{
			base.StartCoroutine(this.CheckPlayerDie());
			// SaveFightData runs while mState is AllKill. The state then ends up as PlayerDie.
			this.mState = eState.AllKill;
			this.SaveFightData();
			this.mState = eState.PlayerDie;
		}
		else if (this.IsEnemyAllKill())
		{
			this.RoundFinish();
			base.StartCoroutine(this.DoDrop());
		}
		else
		{
			this.mState = eState.WaitDrag;
		}
		yield break;
	}

	/// <summary>
	/// Drops elements into gaps, only in columns whose mReserveLen is non-zero. Starting from the
	/// last row index (MaxRow*2-1), each pass finds an empty cell from end, then a filled cell
	/// relative to it, and moves that cell's sprite to the empty row. A column stops after MaxRow
	/// moves, or when either search returns -1.
	/// </summary>
	public void DownElement()
	{
		for (int i = 0; i < PuzzleConst.MaxCol; i++)
		{
			if (this.mReserveLen[i] != 0)
			{
				int j = 0;
				int aSearchNonEmptyIdx = 0;
				int end = PuzzleConst.MaxRow * 2 - 1;
				for (j = 1; j <= PuzzleConst.MaxRow; j++)
				{
					end = this.SearchEmptyIdx(i, end);
					if (end == -1)
					{
						break;
					}
					aSearchNonEmptyIdx = this.SearchNonEmptyIdx(i, end);
					if (aSearchNonEmptyIdx == -1)
					{
						break;
					}
					this.mEleSprite[(int)this.mIndexMap[i, aSearchNonEmptyIdx]].MoveRange(i, end);
				}
			}
		}
	}

	/// <summary>
	/// Fills mReserveLen[i] cells in each column. Each new element comes from the no-ball pool, is
	/// written to mElement, and its sprite is refreshed through mIndexMap. If SearchEmptyRow finds
	/// no empty cell, that element is logged and skipped.
	/// </summary>
	public void AddElement()
	{
		for (int i = 0; i < PuzzleConst.MaxCol; i++)
		{
			for (int j = 1; j <= (int)this.mReserveLen[i]; j++)
			{
				int aEmptyIdx = PuzzleConst.MaxRow * 2 - 1;
				aEmptyIdx = this.SearchEmptyRow(i, aEmptyIdx);
				if (aEmptyIdx == -1)
				{
					Debug.Log("AddElement aEmptyIdx illegal");
				}
				else
				{
					PuzzleConst.eElement aDownElement = PuzzleConst.eElement.None;
					if (UnityEngine.Random.Range(0, 1) == 1)
					{
						switch (UnityEngine.Random.Range(1, 3))
						{
						case 1:
							if (i != 0)
							{
								aDownElement = this.mElement[i - 1, aEmptyIdx];
							}
							break;
						case 2:
							if (aEmptyIdx != PuzzleConst.MaxRow * 2 - 1)
							{
								aDownElement = this.mElement[i, aEmptyIdx + 1];
							}
							break;
						case 3:
							if (i != PuzzleConst.MaxCol)
							{
								aDownElement = this.mElement[i + 1, aEmptyIdx];
							}
							break;
						}
					}
					if (aDownElement == PuzzleConst.eElement.None)
					{
						aDownElement = this.GetRandomElementByNoBallMode(this.mNoBallMode);
					}
					// During the teaching sequence, SetTeachDownElement may replace the element,
					// using the column and the 0-based drop order.
					if (this.mTeachCount < Puzzle.mTeachDownTable.Length)
					{
						aDownElement = this.SetTeachDownElement(aDownElement, i, j - 1);
					}
					this.mElement[i, aEmptyIdx] = aDownElement;
					this.mEleSprite[(int)this.mIndexMap[i, aEmptyIdx]].UpdateElement();
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds mNoBallKind with all six elements, then removes one element for each set bit: 2
	/// Fire, 4 Water, 8 Green, 16 Bright, 32 Dark, 64 Heart. Only modes exactly 0 or 1 return
	/// early, so mode 3 still removes Fire. Mode 6 leaves Green, Dark, Bright and Heart.
	/// </summary>
	private void SetRandomElementByNoBallMode(byte iNoBallMode)
	{
		this.mNoBallKind.Clear();
		this.mNoBallKind.Add(PuzzleConst.eElement.Green);
		this.mNoBallKind.Add(PuzzleConst.eElement.Fire);
		this.mNoBallKind.Add(PuzzleConst.eElement.Water);
		this.mNoBallKind.Add(PuzzleConst.eElement.Dark);
		this.mNoBallKind.Add(PuzzleConst.eElement.Bright);
		this.mNoBallKind.Add(PuzzleConst.eElement.Heart);
		if (iNoBallMode == 0)
		{
			return;
		}
		if (iNoBallMode == 1)
		{
			return;
		}
		if ((iNoBallMode & 2) > 0)
		{
			this.mNoBallKind.Remove(PuzzleConst.eElement.Fire);
		}
		if ((iNoBallMode & 4) > 0)
		{
			this.mNoBallKind.Remove(PuzzleConst.eElement.Water);
		}
		if ((iNoBallMode & 8) > 0)
		{
			this.mNoBallKind.Remove(PuzzleConst.eElement.Green);
		}
		if ((iNoBallMode & 16) > 0)
		{
			this.mNoBallKind.Remove(PuzzleConst.eElement.Bright);
		}
		if ((iNoBallMode & 32) > 0)
		{
			this.mNoBallKind.Remove(PuzzleConst.eElement.Dark);
		}
		if ((iNoBallMode & 64) > 0)
		{
			this.mNoBallKind.Remove(PuzzleConst.eElement.Heart);
		}
	}

	/// <summary>
	/// Picks uniformly from mNoBallKind as last built by SetRandomElementByNoBallMode.
	/// </summary>
	private PuzzleConst.eElement GetRandomElementByNoBallMode(byte iNoBallMode)
	{
		int aIdx = UnityEngine.Random.Range(0, this.mNoBallKind.Count);
		return this.mNoBallKind[aIdx];
	}

	/// <summary>
	/// Debug buttons, shown only when mDebugGUI is set: toggle puzzle speed, kill every enemy (only
	/// in WaitDrag, then runs DoAtk), and jump to the Prize state.
	/// </summary>
	private void OnGUI()
	{
		if (!this.mDebugGUI)
		{
			return;
		}
		if (GUI.Button(new Rect(100f, 10f, 50f, 30f), this.mPuzzleSpeed.ToString()))
		{
			if (this.mPuzzleSpeed == ePuzzleSpeed.Fast)
			{
				this.mPuzzleSpeed = ePuzzleSpeed.Normal;
			}
			else
			{
				this.mPuzzleSpeed = ePuzzleSpeed.Fast;
			}
		}
		if (GUI.Button(new Rect(160f, 10f, 50f, 30f), "All Kill"))
		{
			if (this.mState != eState.WaitDrag)
			{
				return;
			}
			for (int i = 0; i < PuzzleConst.MaxEmeny; i++)
			{
				this.mEnemy[i].mHp = 0;
			}
			base.StartCoroutine(this.DoAtk(false, 0, false, false));
		}
		if (GUI.Button(new Rect(160f, 40f, 50f, 30f), "Stage Finish"))
		{
			this.mState = eState.Prize;
		}
	}

	private IEnumerator UpdateSize()
	{
		yield break;
	}

	/// <summary>
	/// DoBufferRound always runs. Pet round handling is skipped when mCombo is exactly 1, and
	/// otherwise runs only for active pet buttons.
	/// </summary>
	public void RoundFinish()
	{
		this.DoBufferRound();
		if (this.mCombo - 1 == 0)
		{
			return;
		}
		PuzzlePetBtn[] mPetBtn = this.mPetBtn;
		for (int i = 0; i < mPetBtn.Length; i++)
		{
			PuzzlePetBtn aPuzzlePetBtn = mPetBtn[i];
			if (aPuzzlePetBtn.gameObject.activeSelf)
			{
				aPuzzlePetBtn.RoundFinish();
			}
		}
	}

	/// <summary>
	/// Turns on every up collider and enters Drag. LeaveDropState turns the colliders off but
	/// leaves mState unchanged.
	/// </summary>
	public void GoDropState()
	{
		PuzzleCollider[] mUpCollider = this.mUpCollider;
		for (int i = 0; i < mUpCollider.Length; i++)
		{
			PuzzleCollider aPuzzleCollider = mUpCollider[i];
			aPuzzleCollider.gameObject.SetActive(true);
		}
		this.mState = eState.Drag;
	}

	public void LeaveDropState()
	{
		PuzzleCollider[] mUpCollider = this.mUpCollider;
		for (int i = 0; i < mUpCollider.Length; i++)
		{
			PuzzleCollider aPuzzleCollider = mUpCollider[i];
			aPuzzleCollider.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Only the first PvE player's HP decides defeat.
	/// </summary>
	public bool IsPlayerDie()
	{
		return this.mPvEPlayer[0].mHp <= 0;
	}

	/// <summary>
	/// Dims the screen to 0.4 alpha over 0.3 s and shows the fail effect. The effect's Scale is
	/// tripled, then tweened to half of that, so 1 becomes 3 and then 1.5. After the sound and a 2
	/// s pause, a receive kind of 2 for the current fight scene ends the fight. Any other value
	/// offers a continue.
	/// </summary>
	public IEnumerator CheckPlayerDie()
	{
		GameObject aBlackObj = this.mUI.transform.FindChild("Sprite (Share_bk_03a)").gameObject;
		if (aBlackObj == null)
		{
			yield break;
		}
		aBlackObj.SetActive(true);
		TweenAlpha.Begin(aBlackObj, 0f, 0f);
		TweenAlpha.Begin(aBlackObj, 0.3f, 0.4f);
		yield return new WaitForSeconds(0.5f);
		// Any earlier fail effect is freed before a new one is created, so only one exists at a
		// time.
		if (this.mLoseText != null)
		{
			this.mLoseText.Free();
			this.mLoseText = null;
		}
		this.mLoseText = new TActor(RMS.Inst.ResLoad("Eff_fail"));
		this.mLoseText.Transform.parent = this.mUI.transform;
		this.mLoseText.Transform.localPosition = new Vector3(0f, 300f, -50f);
		this.mLoseText.Transform.localScale = Vector3.one;
		this.mLoseText.bHidden = false;
		this.mLoseText.Scale = this.mLoseText.Scale * 3f;
		TweenScale.Begin(this.mLoseText.m_GameObject, 0.1f, this.mLoseText.Scale / 2f);
		yield return new WaitForSeconds(0.5f);
		base.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(70, false, null));
		yield return new WaitForSeconds(2f);
		byte aRevived = GLoadFileMgr.pWeekWarFile.GetReceiveKind(GGameEngine.GameMgr.mBaseType.MRS.FightSceneID);
		if (aRevived == 2)
		{
			this.bIsRevived = false;
		}
		else
		{
			this.bIsRevived = true;
		}
		if (this.bIsRevived)
		{
			this.CheckContinue(null);
		}
		else
		{
			this.EndFight(null);
		}
		yield break;
	}

	/// <summary>
	/// Shows a one-button message box whose button calls CheckStage.
	/// </summary>
	public void EndFight(UnityEngine.Object iObject)
	{
		string content = GLoadFileMgr.pStringsFile.GetTextByID(381);
		string btn = GLoadFileMgr.pStringsFile.GetTextByID(382);
		GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(content, btn, new OnUIButtonEvent(this.CheckStage), 1f, 1, -150f));
	}

	/// <summary>
	/// Collects the non-zero mark IDs for the next round and this scene, in order, and sends them.
	/// For [5, 0, 7] it sends a count of 2 and the array [5, 7]. The first loop sizes the array and
	/// the second fills it.
	/// </summary>
	public void CheckStage(object iObject)
	{
		ushort[] aMarkID = GLoadFileMgr.pMark.GetMarkID((byte)(Puzzle.Self.mStage.mRound + 1), GGameEngine.GameMgr.mBaseType.MRS.FightSceneID);
		byte aRewardNum = 0;
		for (int i = 0; i < aMarkID.Length; i++)
		{
			if (aMarkID[i] > 0)
			{
				aRewardNum += 1;
			}
		}
		ushort[] aRewardMarkID = new ushort[(int)aRewardNum];
		int j = 0;
		int k = 0;
		while (j < aMarkID.Length)
		{
			if (aMarkID[j] > 0)
			{
				aRewardMarkID[k] = aMarkID[j];
				k++;
			}
			j++;
		}
		GGameEngine.GameMgr.pSocketMgr.Send_34_20_FinishTeach(aRewardNum, aRewardMarkID);
	}

	public void CheckContinue(object iObject)
	{
		base.StartCoroutine(this.WaitQuryMoneyPoint());
	}

	/// <summary>
	/// The first button calls NoToContinue. The second returns to the money-point prompt through
	/// CheckContinue.
	/// </summary>
	private void CheckGiveup(object iObject)
	{
		base.StartCoroutine(GMessageBoxUI.OpenMessageBox(GLoadFileMgr.pStringsFile.GetTextByID(6), GLoadFileMgr.pStringsFile.GetTextByID(7), new OnUIButtonEvent(this.NoToContinue), new OnUIButtonEvent(this.CheckContinue), 1f, -100f));
	}

	/// <summary>
	/// Adds fake and real gold. Below 30, and only when mark 3991 is not set in CommonSF, it shows
	/// the buy prompt (YesBuy); otherwise it shows the confirm prompt (YesSend). With 25 gold and
	/// no mark, the buy prompt appears. The other button in both boxes returns to CheckContinue.
	/// </summary>
	private void YesToContinue(object iObject)
	{
		uint aMoney = GGameEngine.GameMgr.mBaseType.GoldMoney.Fake + GGameEngine.GameMgr.mBaseType.GoldMoney.Real;
		if (aMoney < 30u && !GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, 3991))
		{
			base.StartCoroutine(GMessageBoxUI.OpenMessageBox(GLoadFileMgr.pStringsFile.GetTextByID(4), GLoadFileMgr.pStringsFile.GetTextByID(315), new OnUIButtonEvent(this.YesBuy), new OnUIButtonEvent(this.CheckContinue), -60f, -100f));
		}
		else
		{
			base.StartCoroutine(GMessageBoxUI.OpenMessageBox(GLoadFileMgr.pStringsFile.GetTextByID(5), GLoadFileMgr.pStringsFile.GetTextByID(339), new OnUIButtonEvent(this.YesSend), new OnUIButtonEvent(this.CheckContinue), 1f, -100f));
		}
	}

	/// <summary>
	/// Sends the money-point query and sets FightGetMoneyPoint. It waits until that flag is cleared
	/// again, then shows the current gold total in the continue prompt. Yes leads to YesToContinue,
	/// No leads to CheckGiveup.
	/// </summary>
	private IEnumerator WaitQuryMoneyPoint()
	{
		GGameEngine.GameMgr.pSocketMgr.Send_1_80_QueryMoneyPoint();
		this.FightGetMoneyPoint = true;
		yield return base.StartCoroutine(this.WaitQuryMoneyPoint2());
		uint aMoneyPoint = GGameEngine.GameMgr.mBaseType.GoldMoney.Fake + GGameEngine.GameMgr.mBaseType.GoldMoney.Real;
		base.StartCoroutine(GMessageBoxUI.OpenMessageBox(GLoadFileMgr.pStringsFile.GetTextByID(5), string.Format(GLoadFileMgr.pStringsFile.GetTextByID(3), aMoneyPoint), new OnUIButtonEvent(this.YesToContinue), new OnUIButtonEvent(this.CheckGiveup), -60f, -100f));
		yield break;
	}

	/// <summary>
	/// Polls the flag once per frame. It never ends if the flag is never cleared.
	/// </summary>
	private IEnumerator WaitQuryMoneyPoint2()
	{
		while (this.FightGetMoneyPoint)
		{
			yield return new WaitForEndOfFrame();
		}
		yield break;
	}

	/// <summary>
	/// Plays sound 71 and sends the interface-buy request with arguments 4 and 1.
	/// </summary>
	private void YesSend(object iObject)
	{
		base.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(71, false, null));
		GGameEngine.GameMgr.pSocketMgr.Send_34_9_SendInterFaceBuy(4, 1, 0, 0, 0, 0, 0, 0, 0);
	}
}
