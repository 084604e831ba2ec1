/*
 * Drives the hero screen's team editing, mix-material picking, selling and evolve-material checks,
 * and all of it works through static state shared on GHeroUI. Pet list entries hold 1-based
 * HeroBag indices, with 0 marking an empty slot. GetPetOpenConfirm receives a slot number and,
 * depending on mFightIdx, does one of three things: it checks team cost, it toggles the pet in a
 * temporary mix or sell list, or it falls through to open the pet detail view. SetBlackAlpha dims
 * the icons on the current page that cannot be picked, and it is re-run whenever a list reaches or
 * drops below its cap. Team edits stay in mTempTeamIdxData until SendChangeTeam sends them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static partial class GHeroUI
{
	/// <summary>
	/// Builds the pet-mix event notice from the rows of pPetUpCALFile. A row counts only if it
	/// matches the language, is inside its server-time window, and differs in Kind from the last
	/// accepted row. At most two lines of text are added. For example, active kinds 1, 1, 2 give
	/// text 345, a newline, then text 346.
	/// </summary>
	public static void SetPetMixActText()
	{
		byte aActCount = 0;
		byte aLastKind = 0;
		string aActText = string.Empty;
		// The label is cleared and hidden first, so it stays hidden when no row qualifies.
		GHeroUI.mPetMixActLabel.text = string.Empty;
		GHeroUI.mPetMixActLabel.gameObject.SetActive(false);
		for (int i = 0; i < GLoadFileMgr.pPetUpCALFile.GetRecordAmount(); i++)
		{
			rPetUpCALType aActRec = GLoadFileMgr.pPetUpCALFile.GetRecordByIndex(i);
			if (aActRec == null)
				continue;
			// Rows with version 100 apply to every language.
			if (aActRec.version != DefineProgram.mLanguageID && aActRec.version != 100)
				continue;
			// A zero or negative date disables a row. The window includes the start time and
			// excludes the end time.
			if (aActRec.StartDate <= 0 || aActRec.EndDate <= 0 || GGameEngine.GameMgr.pServerTime < (double)aActRec.StartDate || GGameEngine.GameMgr.pServerTime >= (double)aActRec.EndDate)
				continue;
			// This compares Kind only with the previously accepted row, so a repeat that is not
			// adjacent can still add its text again.
			if ((int)aLastKind == (int)aActRec.Kind)
				continue;
			if (aActCount >= 2)
				break;
			// aLastKind is updated even for kinds other than 1 or 2, but those kinds add no text
			// and are not counted.
			aLastKind = aActRec.Kind;
			switch (aLastKind)
			{
			case 1:
				if (string.Empty == aActText)
					aActText = GLoadFileMgr.pStringsFile.GetTextByID(345);
				else
					aActText = aActText + "\n" + GLoadFileMgr.pStringsFile.GetTextByID(345);
				aActCount += 1;
				break;
			case 2:
				if (string.Empty == aActText)
					aActText = GLoadFileMgr.pStringsFile.GetTextByID(346);
				else
					aActText = aActText + "\n" + GLoadFileMgr.pStringsFile.GetTextByID(346);
				aActCount += 1;
				break;
			}
		}
		if (string.Empty != aActText)
		{
			GHeroUI.mPetMixActLabel.text = aActText;
			GHeroUI.mPetMixActLabel.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Sends the whole temporary team array with the current team number, then redraws the edit
	/// view.
	/// </summary>
	public static void SendChangeTeam()
	{
		GGameEngine.GameMgr.pSocketMgr.Send_33_1_ChangeTeamData(GHeroUI.mNowTeamNo, GHeroUI.mTempTeamIdxData);
		GHeroUI.UpdateEditTeam();
	}

	/// <summary>
	/// iKind 1 checks icons for mix material and any other value checks them for selling. It walks
	/// only the icons of the current page. Each entry either stays lit (not dimmed) or is dimmed at
	/// alpha 0.65. Empty entries are left as they are. The method does nothing while the select
	/// panel is inactive.
	/// </summary>
	public static void SetBlackAlpha(byte iKind)
	{
		if (!GHeroUI.mPetSelectObj.activeSelf)
			return;
		// The list index is i minus mBuckleIdx, and the icon index is i modulo mMaxIconNum. For
		// example, with mStartIdx 0, page 2 and 20 icons per page, i runs from 40 to 59 and
		// reaches icons 0 to 19.
		for (int i = GHeroUI.mStartIdx + GHeroUI.mNowPage * GHeroUI.mPageOfIconNum; i < GHeroUI.mStartIdx + GHeroUI.mNowPage * GHeroUI.mPageOfIconNum + GHeroUI.mMaxIconNum; i++)
		{
			if (1 == iKind)
			{
				// Once five materials are picked in a later mix stage, every non-empty icon is
				// dimmed, so no further pick looks possible.
				if (GHeroUI.mNowSelectMixNum >= (byte)5 && GHeroUI.mMixPetStage > (byte)1)
				{
					if (GHeroUI.mPetIdxdata[i - GHeroUI.mBuckleIdx] != (ushort)0)
					{
						GHeroUI.mPetSelectAttr[i % GHeroUI.mMaxIconNum].SetBlack(true, 0.65f);
					}
				}
				else
				{
					bool aCanMix = false;
					if (GHeroUI.mPetIdxdata[i - GHeroUI.mBuckleIdx] != (ushort)0)
					{
						aCanMix = true;
						for (int j = 0; j < GHeroUI.mTempSlelectIdxData.Length; j++)
						{
							if (GHeroUI.mTempSlelectIdxData[j] != (ushort)0)
							{
								if ((int)GHeroUI.mTempSlelectIdxData[j] == (int)GHeroUI.mPetIdxdata[i - GHeroUI.mBuckleIdx])
								{
									aCanMix = false;
									break;
								}
							}
						}
						// In stages after the first, the main mix pet, pets with a pet-book
						// record, and pets in the temporary team are also excluded.
						if (GHeroUI.mMixPetStage > (byte)1)
						{
							if (GHeroUI.mMixPetIdxData[0] == GHeroUI.mPetIdxdata[i - GHeroUI.mBuckleIdx])
							{
								aCanMix = false;
							}
							if (GLoadFileMgr.pPetBookSaveFile.GetRecordByID((int)GHeroUI.mPetIdxdata[i - GHeroUI.mBuckleIdx]) != null)
							{
								aCanMix = false;
							}
							for (int k = 0; k < GHeroUI.mTempTeamIdxData.Length; k++)
							{
								if ((int)GHeroUI.mTempTeamIdxData[k] > 0 && (int)GHeroUI.mPetIdxdata[i - GHeroUI.mBuckleIdx] == (int)GHeroUI.mTempTeamIdxData[k])
								{
									aCanMix = false;
									break;
								}
							}
						}
						if (aCanMix)
						{
							GHeroUI.mPetSelectAttr[i % GHeroUI.mMaxIconNum].SetBlack(false, 0f);
						}
						else
						{
							GHeroUI.mPetSelectAttr[i % GHeroUI.mMaxIconNum].SetBlack(true, 0.65f);
						}
					}
				}
			}
			else
			{
				// The sell list is capped at ten. Pet-book and team members are always excluded
				// here, whatever the stage.
				if (GHeroUI.mNowSelectSellNum >= (byte)10)
				{
					if (GHeroUI.mPetIdxdata[i - GHeroUI.mBuckleIdx] != (ushort)0)
					{
						GHeroUI.mPetSelectAttr[i % GHeroUI.mMaxIconNum].SetBlack(true, 0.65f);
					}
				}
				else
				{
					bool aCanSell = false;
					if (GHeroUI.mPetIdxdata[i - GHeroUI.mBuckleIdx] != (ushort)0)
					{
						aCanSell = true;
						for (int l = 0; l < GHeroUI.mTempSellPetIdx.Length; l++)
						{
							if (GHeroUI.mTempSellPetIdx[l] != (ushort)0)
							{
								if ((int)GHeroUI.mTempSellPetIdx[l] == (int)GHeroUI.mPetIdxdata[i - GHeroUI.mBuckleIdx])
								{
									aCanSell = false;
									break;
								}
							}
						}
						if (GLoadFileMgr.pPetBookSaveFile.GetRecordByID((int)GHeroUI.mPetIdxdata[i - GHeroUI.mBuckleIdx]) != null)
						{
							aCanSell = false;
						}
						for (int m = 0; m < GHeroUI.mTempTeamIdxData.Length; m++)
						{
							if ((int)GHeroUI.mTempTeamIdxData[m] > 0 && (int)GHeroUI.mPetIdxdata[i - GHeroUI.mBuckleIdx] == (int)GHeroUI.mTempTeamIdxData[m])
							{
								aCanSell = false;
								break;
							}
						}
						if (aCanSell)
						{
							GHeroUI.mPetSelectAttr[i % GHeroUI.mMaxIconNum].SetBlack(false, 0f);
						}
						else
						{
							GHeroUI.mPetSelectAttr[i % GHeroUI.mMaxIconNum].SetBlack(true, 0.65f);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Handles a pet-slot callback. iObject must be a boxed ushort, or the unboxing cast throws. 0
	/// asks whether to clear the team and 9999 removes a pet. Any other value is a 1-based list
	/// position, and mFightIdx decides how it is handled. When no case returns early, the common
	/// tail stores the chosen pet and moves to stage 99.
	/// </summary>
	public static void GetPetOpenConfirm(object iObject)
	{
		ushort aPetNo = (ushort)iObject;
		GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1, false, null));
		if (aPetNo > (ushort)0 && aPetNo != (ushort)9999)
		{
			switch (GHeroUI.mFightIdx)
			{
			case 1:
			{
				if (GHeroUI.mPetIdxdata[aPetNo - 1] == (ushort)0)
					return;
				// In PvP only team 1 is edited.
				byte aTeamNo = GHeroUI.mNowTeamNo;
				if (GNewMainUI.GetFunKind() == GNewMainUI.FuncKind.PvP)
					aTeamNo = 1;
				for (int i = 0; i < 5; i++)
				{
					// Each team takes five consecutive entries, so team 2 uses indices 5 to 9. A
					// pet already in this team opens its info view instead of being placed.
					if ((int)GHeroUI.mTempTeamIdxData[(int)((aTeamNo - 1) * 5) + i] == (int)GHeroUI.mPetIdxdata[aPetNo - 1])
					{
						OpenSelectPetInfo(GGameEngine.GameMgr.mBaseType.HeroBag[(int)GHeroUI.mPetIdxdata[aPetNo - 1] - 1]);
						return;
					}
				}
				rItemType aPetData = GGameEngine.GameMgr.mBaseType.HeroBag[(int)GHeroUI.mPetIdxdata[aPetNo - 1] - 1];
				rPetType aPetRec = GLoadFileMgr.pPetFile.GetRecordByID((int)aPetData.ItemID);
				if (aPetRec == null)
					return;
				// This is the cost check. The pet currently in slot mChangePetIdx gives its cost
				// back before the new cost is added. For example, with 20 used, an old cost of 4,
				// a new cost of 7 and a cap of 22, the total is 16 + 7 = 23, which exceeds 22, so
				// only the info view opens.
				byte aNewCost = aPetRec.Cost;
				byte aOldCost = 0;
				if (GHeroUI.mTempTeamIdxData[GHeroUI.mChangePetIdx - 1] > (ushort)0)
				{
					aPetData = GGameEngine.GameMgr.mBaseType.HeroBag[(int)GHeroUI.mTempTeamIdxData[GHeroUI.mChangePetIdx - 1] - 1];
					aPetRec = GLoadFileMgr.pPetFile.GetRecordByID((int)aPetData.ItemID);
					if (aPetRec == null)
						return;
					aOldCost = aPetRec.Cost;
				}
				rPersonalType aLvRec = GLoadFileMgr.pPersonalFile.GetRecordByID((int)GGameEngine.GameMgr.mBaseType.LV);
				if (aLvRec == null)
					return;
				int aUsedCost = (int)GHeroUI.mTeamNowUseCost[aTeamNo - 1] - (int)aOldCost;
				if (aUsedCost + (int)aNewCost > (int)aLvRec.CurrCost)
				{
					OpenSelectPetInfo(GGameEngine.GameMgr.mBaseType.HeroBag[(int)GHeroUI.mPetIdxdata[aPetNo - 1] - 1]);
					return;
				}
				break;
			}
			case 2:
				if (GHeroUI.mPetIdxdata[aPetNo - 1] == (ushort)0)
					return;
				// In later mix stages, these pets open their info view instead of being chosen:
				// pet-book pets, members of any saved team (5 + BuyTeamTimes teams), pets already
				// in the six-entry mix list in stage 2, and the main pet in stage 3.
				if (GHeroUI.mMixPetStage > (byte)1)
				{
					if (GLoadFileMgr.pPetBookSaveFile.GetRecordByID((int)GHeroUI.mPetIdxdata[aPetNo - 1]) != null)
					{
						OpenSelectPetInfo(GGameEngine.GameMgr.mBaseType.HeroBag[(int)GHeroUI.mPetIdxdata[aPetNo - 1] - 1]);
						return;
					}
					for (int j = 0; j < 5 + GGameEngine.GameMgr.mBaseType.BuyTeamTimes; j++)
					{
						for (int k = 0; k < 5; k++)
						{
							if ((int)GGameEngine.GameMgr.mBaseType.TeamMemIdxAy[j].MemberIdxAy[k] == (int)GHeroUI.mPetIdxdata[aPetNo - 1])
							{
								OpenSelectPetInfo(GGameEngine.GameMgr.mBaseType.HeroBag[(int)GHeroUI.mPetIdxdata[aPetNo - 1] - 1]);
								return;
							}
						}
					}
					if (GHeroUI.mMixPetStage == 2)
					{
						for (int l = 0; l < 6; l++)
						{
							if ((int)GHeroUI.mMixPetIdxData[l] == (int)GHeroUI.mPetIdxdata[aPetNo - 1])
							{
								OpenSelectPetInfo(GGameEngine.GameMgr.mBaseType.HeroBag[(int)GHeroUI.mPetIdxdata[aPetNo - 1] - 1]);
								return;
							}
						}
					}
					if (GHeroUI.mMixPetStage == 3 && (int)GHeroUI.mMixPetIdxData[0] == (int)GHeroUI.mPetIdxdata[aPetNo - 1])
					{
						OpenSelectPetInfo(GGameEngine.GameMgr.mBaseType.HeroBag[(int)GHeroUI.mPetIdxdata[aPetNo - 1] - 1]);
						return;
					}
					// When mark 3997 is not set and tutorial stage 53 is active, the tap is
					// ignored.
					if (!GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, 3997))
					{
						rPlayerTeachSaveType aTeachRec = GLoadFileMgr.pPlayerTeachSaveFile.GetRecordByID(1);
						if (aTeachRec != null && aTeachRec.Stage == 53)
							return;
					}
				}
				// Stage 1 picks the main mix pet. It opens the info view instead of advancing when
				// the pet is of HeroType 7, or of type 8 with MaxLV 1, or when it is at max level
				// with plus values of at least 297 and, if it has a skill, that skill at max
				// level. A pet already picked as material also opens the info view.
				if (GHeroUI.mMixPetStage == 1)
				{
					GHeroUI.mMainMixPetData = GGameEngine.GameMgr.mBaseType.HeroBag[(int)GHeroUI.mPetIdxdata[aPetNo - 1] - 1];
					rPetType aMainPetRec = GLoadFileMgr.pPetFile.GetRecordByID((int)GHeroUI.mMainMixPetData.ItemID);
					byte aSkillMaxLv = 0;
					ushort aPlusTotal = (ushort)((int)GHeroUI.mMainMixPetData.ATK_PlusValue + (int)GHeroUI.mMainMixPetData.REV_PlusValue + (int)GHeroUI.mMainMixPetData.HP_PlusValue);
					if (aMainPetRec != null)
					{
						if ((int)aMainPetRec.Skill_ID > 0)
							aSkillMaxLv = GLoadFileMgr.pPetSkillFile.GetSkillMaxLvByID(aMainPetRec.Skill_ID);
						if (aMainPetRec.HeroType == (byte)7 || (aMainPetRec.HeroType == (byte)8 && aMainPetRec.MaxLV == (byte)1) || ((int)GHeroUI.mMainMixPetData.ItemLV >= (int)aMainPetRec.MaxLV && (int)aMainPetRec.Skill_ID == 0 && aPlusTotal >= (ushort)297) || ((int)GHeroUI.mMainMixPetData.ItemLV >= (int)aMainPetRec.MaxLV && (int)aMainPetRec.Skill_ID > 0 && (int)GHeroUI.mMainMixPetData.SkillLV >= (int)aSkillMaxLv && aPlusTotal >= (ushort)297))
						{
							OpenSelectPetInfo(GHeroUI.mMainMixPetData);
							return;
						}
					}
					for (int m = 0; m < GHeroUI.mTempSlelectIdxData.Length; m++)
					{
						if ((int)GHeroUI.mTempSlelectIdxData[m] == (int)GHeroUI.mPetIdxdata[aPetNo - 1])
						{
							OpenSelectPetInfo(GHeroUI.mMainMixPetData);
							return;
						}
					}
				}
				// Stage 3 toggles the pet in the material list, which is kept compact. Removing
				// one shifts the later entries left, so [a,b,c,0,0] without b becomes [a,c,0,0,0].
				// Because the list stays compact, the count also marks the next free slot for an
				// append. The cap is five.
				if (GHeroUI.mMixPetStage == 3)
				{
					byte aRemoveIdx = 0;
					bool aFound = false;
					for (int n = 0; n < GHeroUI.mTempSlelectIdxData.Length; n++)
					{
						if ((int)GHeroUI.mTempSlelectIdxData[n] == (int)GHeroUI.mPetIdxdata[aPetNo - 1])
						{
							GHeroUI.mTempSlelectIdxData[n] = (ushort)0;
							aFound = true;
							GHeroUI.mNowSelectMixNum -= 1;
							// When the count drops from five to four, SetBlackAlpha runs again to
							// un-dim the icons that were blocked by the cap.
							if (GHeroUI.mNowSelectMixNum == (byte)4)
								GHeroUI.SetBlackAlpha(1);
							aRemoveIdx = (byte)n;
							GHeroUI.mPetSelectAttr[(aPetNo - 1 + GHeroUI.mStartIdx) % GHeroUI.mMaxIconNum].SetNumber((byte)0);
							break;
						}
					}
					if (aFound)
					{
						for (int aSlot = (int)aRemoveIdx; aSlot < GHeroUI.mTempSlelectIdxData.Length - 1; aSlot++)
						{
							GHeroUI.mTempSlelectIdxData[aSlot] = GHeroUI.mTempSlelectIdxData[aSlot + 1];
						}
						GHeroUI.mTempSlelectIdxData[GHeroUI.mTempSlelectIdxData.Length - 1] = (ushort)0;
					}
					else
					{
						if (GHeroUI.mNowSelectMixNum == (byte)5)
						{
							OpenSelectPetInfo(GGameEngine.GameMgr.mBaseType.HeroBag[(int)GHeroUI.mPetIdxdata[aPetNo - 1] - 1]);
							return;
						}
						GHeroUI.mTempSlelectIdxData[(int)GHeroUI.mNowSelectMixNum] = GHeroUI.mPetIdxdata[aPetNo - 1];
						GHeroUI.mNowSelectMixNum += 1;
					}
					// Renumbers the visible icons so each selected pet shows its 1-based order in
					// the list.
					for (int aSelIdx = 0; aSelIdx < GHeroUI.mTempSlelectIdxData.Length; aSelIdx++)
					{
						if ((int)GHeroUI.mTempSlelectIdxData[aSelIdx] != 0)
						{
							for (int aIconIdx = GHeroUI.mStartIdx + GHeroUI.mNowPage * GHeroUI.mPageOfIconNum; aIconIdx < GHeroUI.mStartIdx + GHeroUI.mNowPage * GHeroUI.mPageOfIconNum + GHeroUI.mMaxIconNum; aIconIdx++)
							{
								if ((int)GHeroUI.mTempSlelectIdxData[aSelIdx] == (int)GHeroUI.mPetIdxdata[aIconIdx - GHeroUI.mBuckleIdx] && aIconIdx - GHeroUI.mBuckleIdx < (int)GHeroUI.mPetSelectNum)
								{
									GHeroUI.mPetSelectAttr[aIconIdx % GHeroUI.mMaxIconNum].SetNumber((byte)(aSelIdx + 1));
									break;
								}
							}
						}
					}
					GHeroUI.CalculateSelectMixEXP();
					if (GHeroUI.mNowSelectMixNum >= (byte)5)
					{
						GHeroUI.SetBlackAlpha(1);
					}
					GNewPlayerTeachUI.SetNewPlayerStage();
					// Stage 3 always returns here, so a material tap never opens the detail view.
					return;
				}
				break;
			case 3:
				if (GHeroUI.mPetIdxdata[aPetNo - 1] == (ushort)0)
					return;
				if (GHeroUI.mMixPetStage == 1)
				{
					rPetType aPetRec = GLoadFileMgr.pPetFile.GetRecordByID((int)GGameEngine.GameMgr.mBaseType.HeroBag[(int)GHeroUI.mPetIdxdata[aPetNo - 1] - 1].ItemID);
					if (aPetRec != null && aPetRec.EvolveToID == (ushort)0)
					{
						OpenSelectPetInfo(GGameEngine.GameMgr.mBaseType.HeroBag[(int)GHeroUI.mPetIdxdata[aPetNo - 1] - 1]);
						return;
					}
				}
				break;
			// Sell mode. Pet-book pets and members of any saved team are ignored without a
			// message. Otherwise the pet is toggled in a compact list of up to ten entries, the
			// same way as mix materials.
			case 4:
			{
				int aTotalMoney = 0;
				if (GHeroUI.mPetIdxdata[aPetNo - 1] == (ushort)0)
					return;
				if (GLoadFileMgr.pPetBookSaveFile.GetRecordByID((int)GHeroUI.mPetIdxdata[aPetNo - 1]) != null)
					return;
				for (int aTeamIdx = 0; aTeamIdx < 5 + GGameEngine.GameMgr.mBaseType.BuyTeamTimes; aTeamIdx++)
				{
					for (int aMemIdx = 0; aMemIdx < 5; aMemIdx++)
					{
						if ((int)GGameEngine.GameMgr.mBaseType.TeamMemIdxAy[aTeamIdx].MemberIdxAy[aMemIdx] == (int)GHeroUI.mPetIdxdata[aPetNo - 1])
						{
							return;
						}
					}
				}
				bool aFound = false;
				byte aRemoveIdx = 0;
				for (int aSellIdx = 0; aSellIdx < GHeroUI.mTempSellPetIdx.Length; aSellIdx++)
				{
					if ((int)GHeroUI.mTempSellPetIdx[aSellIdx] == (int)GHeroUI.mPetIdxdata[aPetNo - 1])
					{
						GHeroUI.mTempSellPetIdx[aSellIdx] = (ushort)0;
						aFound = true;
						GHeroUI.mNowSelectSellNum -= 1;
						if (GHeroUI.mNowSelectSellNum == (byte)9)
							GHeroUI.SetBlackAlpha(2);
						aRemoveIdx = (byte)aSellIdx;
						GHeroUI.mPetSelectAttr[(aPetNo - 1 + GHeroUI.mStartIdx) % GHeroUI.mMaxIconNum].SetNumber((byte)0);
						break;
					}
				}
				if (aFound)
				{
					for (int aSlot = (int)aRemoveIdx; aSlot < GHeroUI.mTempSellPetIdx.Length - 1; aSlot++)
					{
						GHeroUI.mTempSellPetIdx[aSlot] = GHeroUI.mTempSellPetIdx[aSlot + 1];
					}
					GHeroUI.mTempSellPetIdx[GHeroUI.mTempSellPetIdx.Length - 1] = (ushort)0;
				}
				else
				{
					if (GHeroUI.mNowSelectSellNum == (byte)10)
						return;
					GHeroUI.mTempSellPetIdx[(int)GHeroUI.mNowSelectSellNum] = GHeroUI.mPetIdxdata[aPetNo - 1];
					GHeroUI.mNowSelectSellNum += 1;
				}
				// The total is recomputed from the whole list on each tap. Each pet adds
				// SellingUnit times ItemLV, plus its summed plus values times 10000. For example,
				// a unit of 300 at level 10 with plus total 2 adds 3000 + 20000 = 23000.
				ushort aPlusTotal = 0;
				for (int aSellIdx = 0; aSellIdx < GHeroUI.mTempSellPetIdx.Length; aSellIdx++)
				{
					if ((int)GHeroUI.mTempSellPetIdx[aSellIdx] != 0)
					{
						rPetType aSellPetRec = GLoadFileMgr.pPetFile.GetRecordByID((int)GGameEngine.GameMgr.mBaseType.HeroBag[(int)GHeroUI.mTempSellPetIdx[aSellIdx] - 1].ItemID);
						rItemType aSellPetData = GGameEngine.GameMgr.mBaseType.HeroBag[(int)GHeroUI.mTempSellPetIdx[aSellIdx] - 1];
						aPlusTotal = (ushort)((int)aSellPetData.ATK_PlusValue + (int)aSellPetData.HP_PlusValue + (int)aSellPetData.REV_PlusValue);
						if (aSellPetRec != null)
						{
							aTotalMoney += (int)aSellPetRec.SellingUnit * (int)aSellPetData.ItemLV + (int)aPlusTotal * 10000;
						}
						for (int aIconIdx = GHeroUI.mStartIdx + GHeroUI.mNowPage * GHeroUI.mPageOfIconNum; aIconIdx < GHeroUI.mStartIdx + GHeroUI.mNowPage * GHeroUI.mPageOfIconNum + GHeroUI.mMaxIconNum; aIconIdx++)
						{
							if ((int)GHeroUI.mTempSellPetIdx[aSellIdx] == (int)GHeroUI.mPetIdxdata[aIconIdx - GHeroUI.mBuckleIdx] && aIconIdx - GHeroUI.mBuckleIdx < (int)GHeroUI.mPetSelectNum)
							{
								GHeroUI.mPetSelectAttr[aIconIdx % GHeroUI.mMaxIconNum].SetNumber((byte)(aSellIdx + 1));
								break;
							}
						}
					}
				}
				GHeroUI.mSellTotalMoney = aTotalMoney;
				GHeroUI.mPetSellLabel1.text = GLoadFileMgr.pStringsFile.GetTextByID(98) + ":" + aTotalMoney;
				string aSellInfo = GLoadFileMgr.pStringsFile.GetTextByID(99) + ":" + GHeroUI.mNowSelectSellNum + "/10\n";
				aSellInfo = aSellInfo + GLoadFileMgr.pStringsFile.GetTextByID(100) + ":" + GHeroUI.mHavePetDataNum + "/" + GHeroUI.mNowBagNum;
				GHeroUI.mPetSellLabel2.text = aSellInfo;
				if (GHeroUI.mNowSelectSellNum >= (byte)10)
				{
					GHeroUI.SetBlackAlpha(2);
				}
				return;
			}
			// Sets the main mix pet, then goes on to the common tail.
			case 6:
				if (GHeroUI.mPetIdxdata[aPetNo - 1] == (ushort)0)
					return;
				GHeroUI.mMainMixPetData = GGameEngine.GameMgr.mBaseType.HeroBag[(int)GHeroUI.mPetIdxdata[aPetNo - 1] - 1];
				break;
			}
			// This is the common tail. A full mix list in stage 3, or a sell count of ten, stops
			// here before the detail view opens.
			if (GHeroUI.mPetIdxdata[aPetNo - 1] == (ushort)0)
				return;
			if (GHeroUI.mNowSelectMixNum == (byte)5 && GHeroUI.mMixPetStage == (byte)3)
				return;
			if (GHeroUI.mNowSelectSellNum == (byte)10)
				return;
			GHeroUI.mSelectPetData = GGameEngine.GameMgr.mBaseType.HeroBag[(int)GHeroUI.mPetIdxdata[aPetNo - 1] - 1];
			GHeroUI.mTempSelectIdx = GHeroUI.mPetIdxdata[aPetNo - 1];
			// Opening a pet clears its "new" record, the new-pet counters and the icon's new mark.
			if (GLoadFileMgr.pGetNewPetSavefile.GetRecordByID((int)GHeroUI.mTempSelectIdx) != null)
			{
				GLoadFileMgr.pGetNewPetSavefile.DelData(GHeroUI.mTempSelectIdx.ToString());
				GNewMainUI.UpdateGetNewPetNum((ushort)GLoadFileMgr.pGetNewPetSavefile.GetRecordAmount());
				GHeroUI.UpdateNewPetNum();
				if (aPetNo < GHeroUI.mPetSelectAttr.Length)
				{
					GHeroUI.mPetSelectAttr[aPetNo - 1 + GHeroUI.mStartIdx].SetNew(false);
				}
			}
			// The previous stage is saved so the detail view can return to it.
			GHeroUI.mBeforeStage = GHeroUI.mStage;
			GHeroUI.mStage = 99;
			GHeroUI.UIMoveIn();
		}
		else if (aPetNo == (ushort)0)
		{
			// Slot 0 asks for confirmation, and YesClearTeam runs on yes.
			GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox(string.Empty, GLoadFileMgr.pStringsFile.GetTextByID(210), new OnUIButtonEvent(GHeroUI.YesClearTeam), null, 1f, -100f));
		}
		else if (aPetNo == (ushort)9999)
		{
			switch (GHeroUI.mFightIdx)
			{
			case 1:
				// Team mode empties only the slot being changed and returns to stage 3.
				GHeroUI.mTempTeamIdxData[GHeroUI.mChangePetIdx - 1] = (ushort)0;
				GHeroUI.mEditTeamPetAttr[GHeroUI.mChangePetIdx - 1].ClearIconPic();
				GHeroUI.SetSinglePetValue((ushort)0);
				GHeroUI.SetTeamTotalValue();
				GHeroUI.mStage = 3;
				GGameEngine.Mono.StartCoroutine(GHeroUI.UIMove((byte)(GHeroUI.mStage - 1)));
				break;
			case 2:
				// The scroll position and clip centre are saved before the mix view is reset.
				GHeroUI.mIconPanelPosY2 = GHeroUI.mPetIconPanel.transform.localPosition.y;
				GHeroUI.mIconCenterY2 = GHeroUI.mPetIconPanel.clipRange.y;
				switch (GHeroUI.mMixPetStage)
				{
				case 2:
					// Material slots in mMixPetIdxData are one further along than in the other
					// arrays, because entry 0 holds the main pet.
					if (GHeroUI.mTempSlelectIdxData[(int)(GHeroUI.mMixPetIdx - 2)] > (ushort)0)
					{
						GHeroUI.mNowSelectMixNum -= 1;
					}
					GHeroUI.mOtherMixPetAttr[(int)(GHeroUI.mMixPetIdx - 2)].ClearIconPic();
					GHeroUI.mMixPetIdxData[(int)(GHeroUI.mMixPetIdx - 1)] = (ushort)0;
					GHeroUI.mTempMixPetIdxData[(int)(GHeroUI.mMixPetIdx - 2)] = (ushort)0;
					GHeroUI.mTempSlelectIdxData[(int)(GHeroUI.mMixPetIdx - 2)] = (ushort)0;
					break;
				case 3:
					// Clears all five materials. The copies into the other arrays carry the zero
					// that was just written.
					for (int aMixIdx = 0; aMixIdx < 5; aMixIdx++)
					{
						GHeroUI.mTempSlelectIdxData[aMixIdx] = (ushort)0;
						GHeroUI.mMixPetIdxData[aMixIdx + 1] = GHeroUI.mTempSlelectIdxData[aMixIdx];
						GHeroUI.mTempMixPetIdxData[aMixIdx] = GHeroUI.mTempSlelectIdxData[aMixIdx];
						GHeroUI.mOtherMixPetAttr[aMixIdx].ClearIconPic();
					}
					GHeroUI.mNowSelectMixNum = 0;
					break;
				}
				// The mix flow always restarts at stage 1 after a removal.
				GHeroUI.CalculateMixEXP();
				GHeroUI.mMixPetStage = 1;
				GHeroUI.mStage = 3;
				GGameEngine.Mono.StartCoroutine(GHeroUI.UIMove(4));
				break;
			}
		}
	}

	/// <summary>
	/// Clears every slot of the current team except the first, which is kept. For team 2, indices 6
	/// to 9 are zeroed and index 5 stays. Each slot is then redrawn: filled slots get their stats
	/// and value labels, and empty slots get cleared icons with their value label hidden.
	/// </summary>
	public static void YesClearTeam(object iObject)
	{
		byte aTeamNo = 0;
		aTeamNo = GHeroUI.mNowTeamNo;
		if (GNewMainUI.GetFunKind() == GNewMainUI.FuncKind.PvP)
			aTeamNo = 1;
		for (int i = 1; i < 5; i++)
		{
			GHeroUI.mTempTeamIdxData[(int)((aTeamNo - 1) * 5) + i] = (ushort)0;
		}
		for (int j = 0; j < 5; j++)
		{
			if (GHeroUI.mTempTeamIdxData[(int)((aTeamNo - 1) * 5 + j)] > (ushort)0)
			{
				rItemType aPetData = GGameEngine.GameMgr.mBaseType.HeroBag[(int)GHeroUI.mTempTeamIdxData[(int)((aTeamNo - 1) * 5 + j)] - 1];
				GHeroUI.mEditTeamPetAttr[(int)((aTeamNo - 1) * 5 + j)].SetNpcAttr(GHeroUI.mEditTeamIcon[(int)((aTeamNo - 1) * 5 + j)].m_GameObject.transform.localPosition.x, GHeroUI.mEditTeamIcon[(int)((aTeamNo - 1) * 5 + j)].m_GameObject.transform.localPosition.y, aPetData.ItemID, (byte)aPetData.ItemLV, aPetData.HP_PlusValue, aPetData.ATK_PlusValue, aPetData.REV_PlusValue, null);
				GHeroUI.mEditTeamPetAttr[(int)((aTeamNo - 1) * 5 + j)].SetPlusAttr(aPetData.HP_AttrPlusValue, aPetData.ATK_AttrPlusValue, aPetData.REV_AttrPlusValue);
				GHeroUI.SetSinglePetValue((ushort)((int)((aTeamNo - 1) * 5) + j + 1));
				GHeroUI.SetTeamTotalValue();
			}
			else
			{
				GHeroUI.mEditTeamPetAttr[(int)((aTeamNo - 1) * 5 + j)].ClearIconPic();
				GHeroUI.mEditPetValueLabel[(int)((aTeamNo - 1) * 5 + j)].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// iObject must be a boxed byte button index.
	/// </summary>
	public static void ChangeTeamNo(object iObject)
	{
		GGameEngine.Mono.StartCoroutine(GHeroUI.ChangeTeam((byte)iObject));
	}

	/// <summary>
	/// Button 1 moves to the previous team and button 2 to the next one. The current panel slides
	/// off to one side, and the new panel is placed off the other side and tweened to the centre.
	/// mNowTeamNo changes here without a range check. SetObjActive keeps it in range by hiding the
	/// left arrow on team 1 and the right arrow on the last team.
	/// </summary>
	public static IEnumerator ChangeTeam(byte iBtnIdx)
	{
		if (1 == (int)iBtnIdx)
		{
			TweenPosition.Begin(GHeroUI.mEditTeamPanel[GHeroUI.mNowTeamNo - 1].gameObject, 0.2f, new Vector3(1000f, 0f, -5f));
			GHeroUI.mNowTeamNo -= 1;
			Extension.LocalPostion(GHeroUI.mEditTeamPanel[GHeroUI.mNowTeamNo - 1], new Vector3(-1000f, 0f, -5f));
		}
		if (2 == (int)iBtnIdx)
		{
			TweenPosition.Begin(GHeroUI.mEditTeamPanel[GHeroUI.mNowTeamNo - 1].gameObject, 0.2f, new Vector3(-1000f, 0f, -5f));
			GHeroUI.mNowTeamNo += 1;
			Extension.LocalPostion(GHeroUI.mEditTeamPanel[GHeroUI.mNowTeamNo - 1], new Vector3(1000f, 0f, -5f));
		}
		GHeroUI.mEditTeamPanel[GHeroUI.mNowTeamNo - 1].gameObject.SetActive(true);
		TweenPosition.Begin(GHeroUI.mEditTeamPanel[GHeroUI.mNowTeamNo - 1].gameObject, 0.2f, new Vector3(0f, 0f, -5f));
		// The arrows stay hidden during the 0.5 second slide so it cannot be retriggered
		// mid-tween.
		GHeroUI.mEditTeamBtnObj_L.SetActive(false);
		GHeroUI.mEditTeamBtnObj_R.SetActive(false);
		GHeroUI.SetSinglePetValue((ushort)0);
		GHeroUI.SetTeamTotalValue();
		yield return new WaitForSeconds(0.5f);
		GHeroUI.SetObjActive();
		yield break;
	}

	/// <summary>
	/// Only stage 2 in team mode shows the arrows and hides every panel except the current one. In
	/// PvP both arrows are hidden and only panel 0 is shown.
	/// </summary>
	public static void SetObjActive()
	{
		if (GHeroUI.mStage == (byte)2)
		{
			byte aFightIdx = GHeroUI.mFightIdx;
			if (aFightIdx != 1)
			{
				return;
			}
			GHeroUI.mEditTeamBtnObj_L.SetActive(true);
			GHeroUI.mEditTeamBtnObj_R.SetActive(true);
			if (GHeroUI.mNowTeamNo == 1)
			{
				GHeroUI.mEditTeamBtnObj_L.SetActive(false);
			}
			if (GHeroUI.mNowTeamNo == GHeroUI.mTeamNum)
			{
				GHeroUI.mEditTeamBtnObj_R.SetActive(false);
			}
			for (int i = 0; i < (int)GHeroUI.mTeamNum; i++)
			{
				if (i + 1 != (int)GHeroUI.mNowTeamNo)
				{
					GHeroUI.mEditTeamPanel[i].gameObject.SetActive(false);
				}
			}
			if (GNewMainUI.GetFunKind() == GNewMainUI.FuncKind.PvP)
			{
				GHeroUI.mEditTeamBtnObj_R.SetActive(false);
				GHeroUI.mEditTeamBtnObj_L.SetActive(false);
				for (int j = 0; j < (int)GHeroUI.mTeamNum; j++)
				{
					if (j == 0)
					{
						GHeroUI.mEditTeamPanel[0].gameObject.SetActive(true);
					}
					else
					{
						GHeroUI.mEditTeamPanel[j].gameObject.SetActive(false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Counts listed pets, among the first mHavePetDataNum entries, whose bag item matches iItemID.
	/// </summary>
	public static ushort CalculateStuffNum(ushort iItemID)
	{
		ushort aStuffNum = 0;
		for (int i = 0; i < (int)GHeroUI.mHavePetDataNum; i++)
		{
			if (GHeroUI.mPetIdxdata[i] > (ushort)0)
			{
				if ((int)iItemID == (int)GGameEngine.GameMgr.mBaseType.HeroBag[(int)GHeroUI.mPetIdxdata[i] - 1].ItemID)
				{
					aStuffNum += 1;
				}
			}
		}
		return aStuffNum;
	}

	/// <summary>
	/// Same count, but pets found in any saved team are skipped. aInTeam is reset for each team and
	/// kept once a match breaks the loop.
	/// </summary>
	public static ushort CalculateStuffNum_DeductInTeam(ushort iItemID)
	{
		ushort aStuffNum = 0;
		bool aInTeam = false;
		for (int i = 0; i < (int)GHeroUI.mHavePetDataNum; i++)
		{
			if (GHeroUI.mPetIdxdata[i] > (ushort)0)
			{
				if ((int)iItemID == (int)GGameEngine.GameMgr.mBaseType.HeroBag[(int)GHeroUI.mPetIdxdata[i] - 1].ItemID)
				{
					for (int j = 0; j < GGameEngine.GameMgr.mBaseType.TeamMemIdxAy.Length; j++)
					{
						aInTeam = false;
						for (int k = 0; k < GGameEngine.GameMgr.mBaseType.TeamMemIdxAy[j].MemberIdxAy.Length; k++)
						{
							if ((int)GHeroUI.mPetIdxdata[i] == (int)GGameEngine.GameMgr.mBaseType.TeamMemIdxAy[j].MemberIdxAy[k])
							{
								aInTeam = true;
								break;
							}
						}
						if (aInTeam)
						{
							break;
						}
					}
					if (!aInTeam)
						aStuffNum += 1;
				}
			}
		}
		return aStuffNum;
	}

	/// <summary>
	/// Checks whether the owned pets cover the evolve materials of iItemID, with repeated IDs
	/// needing one copy each. When a material is the pet itself, one owned copy is not counted. For
	/// example, with materials [A,A,B,0,0] and one A owned, the need for A reaches 2 against 1
	/// owned, so the result is false. A missing record returns true.
	/// </summary>
	public static bool CheckMixUPStuffIsEnough(ushort iItemID)
	{
		ushort[] aStuffIDs = new ushort[5];
		ushort aHaveNum = 0;
		ushort aStuffID = 0;
		byte aNeedNum = 0;
		bool aIsEnough = true;
		rPetType aPetRec = GLoadFileMgr.pPetFile.GetRecordByID((int)iItemID);
		if (aPetRec != null)
		{
			aStuffIDs[0] = aPetRec.EvolutionMaterial_ID1;
			aStuffIDs[1] = aPetRec.EvolutionMaterial_ID2;
			aStuffIDs[2] = aPetRec.EvolutionMaterial_ID3;
			aStuffIDs[3] = aPetRec.EvolutionMaterial_ID4;
			aStuffIDs[4] = aPetRec.EvolutionMaterial_ID5;
			for (int i = 0; i < GHeroUI.mMixUPStuffNumLabel.Length; i++)
			{
				if (aStuffIDs[i] > (ushort)0)
				{
					aNeedNum = 0;
					aStuffID = aStuffIDs[i];
					aHaveNum = GHeroUI.CalculateStuffNum(aStuffIDs[i]);
					if ((int)iItemID == (int)aStuffID)
					{
						aHaveNum -= 1;
					}
					// Counting from position i onward means a repeated ID is fully checked at its
					// first occurrence.
					for (int j = i; j < GHeroUI.mMixUPStuffNumLabel.Length; j++)
					{
						if ((int)aStuffID == (int)aStuffIDs[j])
						{
							aNeedNum += 1;
							if (aHaveNum < aNeedNum)
							{
								return false;
							}
						}
					}
				}
			}
		}
		aStuffIDs = null;
		return aIsEnough;
	}
}
