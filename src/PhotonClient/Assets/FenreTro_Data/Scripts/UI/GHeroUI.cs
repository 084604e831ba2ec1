/*
 * Drives the pet-selection grid of a hero screen whose behaviour depends on the mode in mFightIdx
 * (1, 2, 3 or 4) and on shared static state such as team slots, selection lists and scroll
 * positions. ResetPetSelectIconPos sizes the grid and scroll area for the current mode.
 * OnDragFinished then recycles a small set of page panels as the list is scrolled, refilling their
 * icons from mPetIdxdata. Each filled icon goes through CheckPetState, which sets its in-use,
 * darkened, numbered and show-kind flags. Bag entries are 1-based throughout: 0 means empty, and
 * entry n reads HeroBag[n - 1].
 */
using System;
using UnityEngine;

public static partial class GHeroUI
{
	public static bool IsInitOver()
	{
		// The flag is only read here; nothing in these methods sets it.
		return GHeroUI.mIsInitOver;
	}

	/// <summary>
	/// Marks one icon from bag entry iPetDataIdx (1-based, 0 = empty) by setting flags on
	/// mPetSelectAttr[iPetIconIdx] in stages: team membership, protection/new, mode-specific cost,
	/// number or selectability, then show kind. A later stage can darken an icon an earlier stage
	/// left light. The early returns at missing records skip every later stage, including
	/// SetShowKind.
	/// </summary>
	public static void CheckPetState(ushort iPetDataIdx, ushort iPetIconIdx)
	{
		// Team slots live in mTempTeamIdxData in blocks of 5 per team, so team n uses indices
		// (n-1)*5 to (n-1)*5+4; in PvP the block of team 1 is always checked.
		byte aTeamNo = GHeroUI.mNowTeamNo;
		if (GNewMainUI.GetFunKind() == GNewMainUI.FuncKind.PvP)
		{
			aTeamNo = 1;
		}
		// Mode 1 looks only at the edited team and also darkens the icon. Every other mode looks
		// at all teams and only marks the icon as used.
		if (GHeroUI.mFightIdx == 1)
		{
			for (int i = 0; i < 5; i++)
			{
				// Example: team 2 checks indices 5 to 9.
				if (GHeroUI.mTempTeamIdxData[(int)((aTeamNo - 1) * 5 + i)] > 0 && iPetDataIdx == GHeroUI.mTempTeamIdxData[(int)((aTeamNo - 1) * 5 + i)])
				{
					GHeroUI.mPetSelectAttr[(int)iPetIconIdx].SetUse(true);
					GHeroUI.mPetSelectAttr[(int)iPetIconIdx].SetBlack(true, 0.65f);
					break;
				}
			}
		}
		else
		{
			for (int j = 0; j < GHeroUI.mTempTeamIdxData.Length; j++)
			{
				if (GHeroUI.mTempTeamIdxData[j] > 0 && iPetDataIdx == GHeroUI.mTempTeamIdxData[j])
				{
					GHeroUI.mPetSelectAttr[(int)iPetIconIdx].SetUse(true);
					break;
				}
			}
		}
		// A record in the book save file marks the pet protected. Modes 2 and 4 also use this
		// record to refuse selection.
		if (GLoadFileMgr.pPetBookSaveFile.GetRecordByID((int)iPetDataIdx) != null)
		{
			GHeroUI.mPetSelectAttr[(int)iPetIconIdx].SetProtection(true);
		}
		if (GLoadFileMgr.pGetNewPetSavefile.GetRecordByID((int)iPetDataIdx) != null)
		{
			GHeroUI.mPetSelectAttr[(int)iPetIconIdx].SetNew(true);
		}
		switch (GHeroUI.mFightIdx)
		{
		case 1:
			if (iPetDataIdx != 0)
			{
				byte aNewCost = 0;
				byte aOldCost = 0;
				// The cost check swaps out the pet now in slot mChangePetIdx (1-based) and puts
				// this pet in its place. Example: team uses 30, the replaced pet costs 5 and this
				// pet costs 10, so 25 + 10 = 35; against a CurrCost of 34 the icon is darkened.
				rItemType aItemData = GGameEngine.GameMgr.mBaseType.HeroBag[(int)(iPetDataIdx - 1)];
				rPetType aPetData = GLoadFileMgr.pPetFile.GetRecordByID((int)aItemData.ItemID);
				if (aPetData == null)
				{
					return;
				}
				aNewCost = aPetData.Cost;
				// An empty target slot leaves aOldCost at 0, so the full new cost is added.
				if (GHeroUI.mTempTeamIdxData[(int)(GHeroUI.mChangePetIdx - 1)] > 0)
				{
					aItemData = GGameEngine.GameMgr.mBaseType.HeroBag[(int)(GHeroUI.mTempTeamIdxData[(int)(GHeroUI.mChangePetIdx - 1)] - 1)];
					aPetData = GLoadFileMgr.pPetFile.GetRecordByID((int)aItemData.ItemID);
					if (aPetData == null)
					{
						return;
					}
					aOldCost = aPetData.Cost;
				}
				// The cost ceiling comes from the record keyed by the player's level.
				rPersonalType aPersonalData = GLoadFileMgr.pPersonalFile.GetRecordByID((int)GGameEngine.GameMgr.mBaseType.LV);
				if (aPersonalData == null)
				{
					return;
				}
				int aUsedCost = (int)(GHeroUI.mTeamNowUseCost[(int)(aTeamNo - 1)] - (ushort)aOldCost);
				if (aUsedCost + (int)aNewCost > (int)aPersonalData.CurrCost)
				{
					GHeroUI.mPetSelectAttr[(int)iPetIconIdx].SetBlack(true, 0.65f);
				}
			}
			break;
		case 2:
			// In mode 2 a pet already in the selection list shows its 1-based position in that
			// list, e.g. list index 2 shows 3.
			for (int k = 0; k < GHeroUI.mTempSlelectIdxData.Length; k++)
			{
				if (GHeroUI.mTempSlelectIdxData[k] == 0)
				{
					continue;
				}
				if (GHeroUI.mTempSlelectIdxData[k] == iPetDataIdx)
				{
					GHeroUI.mPetSelectAttr[(int)iPetIconIdx].SetNumber(k + 1);
					break;
				}
			}
			break;
		case 4:
			// Mode 4 does the same numbering for the sell list.
			for (int i = 0; i < GHeroUI.mTempSellPetIdx.Length; i++)
			{
				if (GHeroUI.mTempSellPetIdx[i] == 0)
				{
					continue;
				}
				if (GHeroUI.mTempSellPetIdx[i] == iPetDataIdx)
				{
					GHeroUI.mPetSelectAttr[(int)iPetIconIdx].SetNumber(i + 1);
					break;
				}
			}
			break;
		}
		if (GHeroUI.mFightIdx == 2)
		{
			// With 5 or more picked and stage above 1, every non-empty icon is darkened, including
			// ones already picked.
			if ((int)GHeroUI.mNowSelectMixNum >= 5 && GHeroUI.mMixPetStage > 1)
			{
				if (iPetDataIdx != 0)
				{
					GHeroUI.mPetSelectAttr[(int)iPetIconIdx].SetBlack(true, 0.65f);
				}
			}
			else
			{
				// Otherwise an icon stays light unless it is already picked. Past stage 1 it is
				// also darkened if it is the pet in slot 0 of mMixPetIdxData, is in the book file,
				// or sits in any team slot.
				bool aCanSelect = false;
				if (iPetDataIdx != 0)
				{
					aCanSelect = true;
					for (int i = 0; i < GHeroUI.mTempSlelectIdxData.Length; i++)
					{
						if (GHeroUI.mTempSlelectIdxData[i] == 0)
						{
							continue;
						}
						if (GHeroUI.mTempSlelectIdxData[i] == iPetDataIdx)
						{
							aCanSelect = false;
							break;
						}
					}
					if (GHeroUI.mMixPetStage > 1)
					{
						if (GHeroUI.mMixPetIdxData[0] == iPetDataIdx)
						{
							aCanSelect = false;
						}
						if (GLoadFileMgr.pPetBookSaveFile.GetRecordByID((int)iPetDataIdx) != null)
						{
							aCanSelect = false;
						}
						for (int i = 0; i < GHeroUI.mTempTeamIdxData.Length; i++)
						{
							if (GHeroUI.mTempTeamIdxData[i] > 0 && iPetDataIdx == GHeroUI.mTempTeamIdxData[i])
							{
								aCanSelect = false;
								break;
							}
						}
					}
					if (aCanSelect)
					{
						GHeroUI.mPetSelectAttr[(int)iPetIconIdx].SetBlack(false, 0f);
					}
					else
					{
						GHeroUI.mPetSelectAttr[(int)iPetIconIdx].SetBlack(true, 0.65f);
					}
				}
			}
		}
		else if (GHeroUI.mFightIdx == 4)
		{
			// Mode 4 caps the sell list at 10. Below that, pets already listed, protected by the
			// book file or placed in any team are darkened.
			if ((int)GHeroUI.mNowSelectSellNum >= 10)
			{
				if (iPetDataIdx != 0)
				{
					GHeroUI.mPetSelectAttr[(int)iPetIconIdx].SetBlack(true, 0.65f);
				}
			}
			else
			{
				bool aCanSell = false;
				if (iPetDataIdx != 0)
				{
					aCanSell = true;
					for (int i = 0; i < GHeroUI.mTempSellPetIdx.Length; i++)
					{
						if (GHeroUI.mTempSellPetIdx[i] == 0)
						{
							continue;
						}
						if (GHeroUI.mTempSellPetIdx[i] == iPetDataIdx)
						{
							aCanSell = false;
							break;
						}
					}
					if (GLoadFileMgr.pPetBookSaveFile.GetRecordByID((int)iPetDataIdx) != null)
					{
						aCanSell = false;
					}
					for (int i = 0; i < GHeroUI.mTempTeamIdxData.Length; i++)
					{
						if (GHeroUI.mTempTeamIdxData[i] > 0 && iPetDataIdx == GHeroUI.mTempTeamIdxData[i])
						{
							aCanSell = false;
							break;
						}
					}
					if (aCanSell)
					{
						GHeroUI.mPetSelectAttr[(int)iPetIconIdx].SetBlack(false, 0f);
					}
					else
					{
						GHeroUI.mPetSelectAttr[(int)iPetIconIdx].SetBlack(true, 0.65f);
					}
				}
			}
		}
		if (iPetDataIdx > 0)
		{
			// Mode 3, and stage 1 of mode 2, darken pets that fail a per-pet eligibility test.
			if (GHeroUI.mFightIdx == 3 || (GHeroUI.mFightIdx == 2 && GHeroUI.mMixPetStage == 1))
			{
				rItemType aItemData = GGameEngine.GameMgr.mBaseType.HeroBag[(int)(iPetDataIdx - 1)];
				rPetType aPetData = GLoadFileMgr.pPetFile.GetRecordByID((int)aItemData.ItemID);
				if (aPetData == null)
				{
					return;
				}
				byte aSkillMaxLv = 0;
				ushort aPlusTotal = 0;
				if (aPetData.Skill_ID > 0)
				{
					aSkillMaxLv = GLoadFileMgr.pPetSkillFile.GetSkillMaxLvByID((int)aPetData.Skill_ID);
				}
				// Sum of the three plus values, compared below against 297.
				aPlusTotal = (ushort)(aItemData.ATK_PlusValue + aItemData.REV_PlusValue + aItemData.HP_PlusValue);
				if (GHeroUI.mFightIdx == 3)
				{
					// In mode 3 a pet with no evolve target gets the heavier 0.92 darkening. A pet
					// that has a target is darkened at 0.65 when CheckMixUPStuffIsEnough says its
					// materials fall short.
					if (aPetData.EvolveToID == 0)
					{
						GHeroUI.mPetSelectAttr[(int)iPetIconIdx].SetBlack(true, 0.92f);
					}
					else if (!GHeroUI.CheckMixUPStuffIsEnough(aPetData.ID))
					{
						GHeroUI.mPetSelectAttr[(int)iPetIconIdx].SetBlack(true, 0.65f);
					}
				}
				else if (GHeroUI.mFightIdx == 2 && GHeroUI.mMixPetStage == 1 && (aPetData.HeroType == 7 || (aPetData.HeroType == 8 && aPetData.MaxLV == 1) || (aItemData.ItemLV >= aPetData.MaxLV && aPetData.Skill_ID == 0 && aPlusTotal >= 297) || (aItemData.ItemLV >= aPetData.MaxLV && aPetData.Skill_ID > 0 && aItemData.SkillLV >= aSkillMaxLv && aPlusTotal >= 297)))
				{
					GHeroUI.mPetSelectAttr[(int)iPetIconIdx].SetBlack(true, 0.65f);
				}
			}
		}
		// Sets which stat label the icon shows to match the current sort order. Property and
		// GainTime show none.
		switch (GHeroUI.mOrderKind)
		{
		case GHeroUI.OrderKind.Property:
		case GHeroUI.OrderKind.GainTime:
			GHeroUI.mPetSelectAttr[(int)iPetIconIdx].SetShowKind(ePetShowKind.None);
			break;
		case GHeroUI.OrderKind.ATK:
			GHeroUI.mPetSelectAttr[(int)iPetIconIdx].SetShowKind(ePetShowKind.Atk);
			break;
		case GHeroUI.OrderKind.HP:
			GHeroUI.mPetSelectAttr[(int)iPetIconIdx].SetShowKind(ePetShowKind.HP);
			break;
		case GHeroUI.OrderKind.REC:
			GHeroUI.mPetSelectAttr[(int)iPetIconIdx].SetShowKind(ePetShowKind.Rec);
			break;
		case GHeroUI.OrderKind.AddPoint:
			GHeroUI.mPetSelectAttr[(int)iPetIconIdx].SetShowKind(ePetShowKind.Egg);
			break;
		}
	}

	/// <summary>
	/// Recycles the page panels in mPagePetIconPanel after a drag. mNowPanelIdx cycles 1..3 over
	/// them and mNowPage tracks the page being filled. mNowPanelPos holds the panel's y from the
	/// previous call, so a larger current y means the list moved down the data and a smaller one
	/// means it moved back.
	/// </summary>
	public static void OnDragFinished()
	{
		double aPagePos = 0.0;
		ushort aGetPageNum = 0;
		int aBuckleIdx = 0;
		// Scrolled forward: the page count is a ceiling division, e.g. 23 shown icons at 10 per
		// page give 3 pages.
		if (GHeroUI.mNowPanelPos < GHeroUI.mPetIconPanel.transform.localPosition.y)
		{
			ushort aPageCount = 0;
			if (GHeroUI.mShowPetIconNum % GHeroUI.mPageOfIconNum == 0)
			{
				aPageCount = (ushort)(GHeroUI.mShowPetIconNum / GHeroUI.mPageOfIconNum);
			}
			else
			{
				aPageCount = (ushort)(GHeroUI.mShowPetIconNum / GHeroUI.mPageOfIconNum + 1);
			}
			// Scroll offset divided by 459 gives a fractional page position. Recycling only runs
			// past 1.5 pages and with more than 3 pages.
			aPagePos = Math.Abs((double)GHeroUI.mPetIconPanel.transform.localPosition.y) / 459.0;
			if (aPagePos > 1.5 && aPageCount > 3)
			{
				// One panel is advanced for each page between the last recorded page and the
				// rounded current page.
				aGetPageNum = (ushort)Math.Round(aPagePos, 0, MidpointRounding.AwayFromZero);
				for (int i = (int)GHeroUI.mOldPage; i < (int)aGetPageNum; i++)
				{
					// Stops once the page two ahead of mNowPage would start past the last shown
					// icon.
					if ((int)((GHeroUI.mNowPage + 2) * GHeroUI.mPageOfIconNum) > (int)GHeroUI.mShowPetIconNum)
					{
						break;
					}
					// The panel index is advanced before filling; after 3 it wraps back to 1.
					GHeroUI.mNowPanelIdx += 1;
					if (GHeroUI.mNowPanelIdx > 3)
					{
						GHeroUI.mNowPanelIdx = 1;
					}
					GHeroUI.mNowPage += 1;
					// The recycled panel moves two pages below mNowPage, e.g. mNowPage 1 gives y =
					// 3 * -460 = -1380.
					GHeroUI.mPagePetIconPanel[(int)(GHeroUI.mNowPanelIdx - 1)].transform.localPosition = new Vector3(0f, (float)((GHeroUI.mNowPage + 2) * -460), 0f);
					for (int j = 0; j < (int)GHeroUI.mPageOfIconNum; j++)
					{
						// When a cancel icon is shown, data indices from the first icon onward are
						// shifted back by mBuckleIdx, because the cancel icon takes up a grid
						// slot.
						if (j == 0 && GHeroUI.mIsShowCancel)
						{
							aBuckleIdx = GHeroUI.mBuckleIdx;
						}
						ushort aPetIdx = GHeroUI.mPetIdxdata[(int)((GHeroUI.mNowPage + 2) * GHeroUI.mPageOfIconNum + (ushort)j - (ushort)aBuckleIdx)];
						// Icon slots are grouped per panel: panel p owns icons
						// (p-1)*mPageOfIconNum to p*mPageOfIconNum - 1.
						ushort aIconIdx = (ushort)((GHeroUI.mNowPanelIdx - 1) * GHeroUI.mPageOfIconNum + (ushort)j);
						// Slots past the last shown icon are hidden.
						if ((int)((GHeroUI.mNowPage + 2) * GHeroUI.mPageOfIconNum + (ushort)j) >= (int)GHeroUI.mShowPetIconNum)
						{
							GHeroUI.mPetSelectIcon[(int)aIconIdx].m_GameObject.SetActive(false);
						}
						else if (aPetIdx == 0)
						{
							GHeroUI.mPetSelectAttr[(int)aIconIdx].ClearIconPic();
							if (!GHeroUI.mPetSelectIcon[(int)aIconIdx].m_GameObject.activeSelf)
							{
								GHeroUI.mPetSelectIcon[(int)aIconIdx].m_GameObject.SetActive(true);
							}
							// The click value is the 1-based data position minus mBuckleIdx, which
							// GetBagRealIdx maps back to a bag entry.
							GHeroUI.mPetSelectIcon[(int)aIconIdx].OnUIClick("Head/Head_Sprite", new OnUIButtonEvent(GHeroUI.GetPetOpenConfirm), (ushort)((int)((GHeroUI.mNowPage + 2) * GHeroUI.mPageOfIconNum) + j - (int)GHeroUI.mBuckleIdx + 1));
						}
						else
						{
							rItemType aItemData = GGameEngine.GameMgr.mBaseType.HeroBag[(int)(aPetIdx - 1)];
							if (aItemData.ItemID > 0)
							{
								// Column is j % 5 and row is j / 5 within the page, spaced by
								// mSpacingPosX and mSpacingPosY from x = -245.
								GHeroUI.mPetSelectAttr[(int)aIconIdx].SetNpcAttr((float)(-245 + j % (int)GHeroUI.mPageOfIconNum % 5 * GHeroUI.mSpacingPosX), GHeroUI.mIconDefaultPosX - (float)(j % (int)GHeroUI.mPageOfIconNum / 5 * GHeroUI.mSpacingPosY), aItemData.ItemID, (byte)aItemData.ItemLV, aItemData.HP_PlusValue, aItemData.ATK_PlusValue, aItemData.REV_PlusValue, null);
								GHeroUI.mPetSelectAttr[(int)aIconIdx].SetPlusAttr(aItemData.HP_AttrPlusValue, aItemData.ATK_AttrPlusValue, aItemData.REV_AttrPlusValue);
								GHeroUI.CheckPetState(aPetIdx, (ushort)aIconIdx);
							}
							else
							{
								GHeroUI.mPetSelectAttr[(int)aIconIdx].ClearIconPic();
							}
							if (!GHeroUI.mPetSelectIcon[(int)aIconIdx].m_GameObject.activeSelf)
							{
								GHeroUI.mPetSelectIcon[(int)aIconIdx].m_GameObject.SetActive(true);
							}
							GHeroUI.mPetSelectIcon[(int)aIconIdx].OnUIClick("Head/Head_Sprite", new OnUIButtonEvent(GHeroUI.GetPetOpenConfirm), (ushort)((int)((GHeroUI.mNowPage + 2) * GHeroUI.mPageOfIconNum) + j - (int)GHeroUI.mBuckleIdx + 1));
						}
					}
				}
			}
			// Rounded page position stored so the next forward drag starts from it.
			GHeroUI.mOldPage = (ushort)Math.Round(aPagePos, 0, MidpointRounding.AwayFromZero);
		}
		else if (GHeroUI.mNowPanelPos > GHeroUI.mPetIconPanel.transform.localPosition.y)
		{
			ushort aPageCount = 0;
			if (GHeroUI.mShowPetIconNum % GHeroUI.mPageOfIconNum == 0)
			{
				aPageCount = (ushort)(GHeroUI.mShowPetIconNum / GHeroUI.mPageOfIconNum);
			}
			else
			{
				aPageCount = (ushort)(GHeroUI.mShowPetIconNum / GHeroUI.mPageOfIconNum + 1);
			}
			aPagePos = Math.Abs((double)GHeroUI.mPetIconPanel.transform.localPosition.y) / 459.0;
			// Scrolled back: the floor of the page position is used, never below 1, and one panel
			// is refilled for each page from there up to mOldPage.
			if (aPageCount > 3)
			{
				aGetPageNum = (ushort)Math.Floor(aPagePos);
				if (aGetPageNum == 0)
				{
					aGetPageNum = 1;
				}
				for (int i = (int)aGetPageNum; i < (int)GHeroUI.mOldPage; i++)
				{
					GHeroUI.mNowPage -= 1;
					// Unlike the forward branch, the current panel is refilled first and
					// mNowPanelIdx steps back afterwards, wrapping from below 1 to 3.
					GHeroUI.mPagePetIconPanel[(int)(GHeroUI.mNowPanelIdx - 1)].transform.localPosition = new Vector3(0f, (float)(GHeroUI.mNowPage * -460), 0f);
					for (int j = 0; j < (int)GHeroUI.mPageOfIconNum; j++)
					{
						if (j == 0 && GHeroUI.mIsShowCancel)
						{
							aBuckleIdx = GHeroUI.mBuckleIdx;
							// Icon 0 of page 0 on panel 1 becomes the cancel icon. It gets click
							// value 9999 and the delete sprite, and is not filled with pet data.
							if (GHeroUI.mNowPage == 0 && GHeroUI.mNowPanelIdx == 1)
							{
								GHeroUI.mPetSelectAttr[0].ClearIconPic();
								GHeroUI.mPetSelectIcon[0].OnUIClick("Head/Head_Sprite", new OnUIButtonEvent(GHeroUI.GetPetOpenConfirm), (ushort)9999);
								GHeroUI.mPetSelectIcon[0].FindChild("Attr/Attr_Sprite").GetComponent<UISprite>().spriteName = "Share_delete_01a";
								continue;
							}
						}
						ushort aPetIdx = GHeroUI.mPetIdxdata[(int)(GHeroUI.mNowPage * GHeroUI.mPageOfIconNum + (ushort)j - (ushort)aBuckleIdx)];
						ushort aIconIdx = (ushort)((GHeroUI.mNowPanelIdx - 1) * GHeroUI.mPageOfIconNum + (ushort)j);
						if (aPetIdx == 0)
						{
							GHeroUI.mPetSelectAttr[(int)aIconIdx].ClearIconPic();
							if (!GHeroUI.mPetSelectIcon[(int)aIconIdx].m_GameObject.activeSelf)
							{
								GHeroUI.mPetSelectIcon[(int)aIconIdx].m_GameObject.SetActive(true);
							}
							GHeroUI.mPetSelectIcon[(int)aIconIdx].OnUIClick("Head/Head_Sprite", new OnUIButtonEvent(GHeroUI.GetPetOpenConfirm), (ushort)(GHeroUI.mNowPage * GHeroUI.mPageOfIconNum + (ushort)j - GHeroUI.mBuckleIdx + 1));
						}
						else
						{
							rItemType aItemData = GGameEngine.GameMgr.mBaseType.HeroBag[(int)(aPetIdx - 1)];
							if (aItemData.ItemID > 0)
							{
								GHeroUI.mPetSelectAttr[(int)aIconIdx].SetNpcAttr((float)(-245 + j % (int)GHeroUI.mPageOfIconNum % 5 * GHeroUI.mSpacingPosX), GHeroUI.mIconDefaultPosX - (float)(j % (int)GHeroUI.mPageOfIconNum / 5 * GHeroUI.mSpacingPosY), aItemData.ItemID, (byte)aItemData.ItemLV, aItemData.HP_PlusValue, aItemData.ATK_PlusValue, aItemData.REV_PlusValue, null);
								GHeroUI.mPetSelectAttr[(int)aIconIdx].SetPlusAttr(aItemData.HP_AttrPlusValue, aItemData.ATK_AttrPlusValue, aItemData.REV_AttrPlusValue);
								GHeroUI.CheckPetState(aPetIdx, (ushort)aIconIdx);
							}
							else
							{
								GHeroUI.mPetSelectAttr[(int)aIconIdx].ClearIconPic();
							}
							if (!GHeroUI.mPetSelectIcon[(int)aIconIdx].m_GameObject.activeSelf)
							{
								GHeroUI.mPetSelectIcon[(int)aIconIdx].m_GameObject.SetActive(true);
							}
							GHeroUI.mPetSelectIcon[(int)aIconIdx].OnUIClick("Head/Head_Sprite", new OnUIButtonEvent(GHeroUI.GetPetOpenConfirm), (ushort)(GHeroUI.mNowPage * GHeroUI.mPageOfIconNum + (ushort)j - GHeroUI.mBuckleIdx + 1));
						}
					}
					GHeroUI.mNowPanelIdx -= 1;
					if (GHeroUI.mNowPanelIdx < 1)
					{
						GHeroUI.mNowPanelIdx = 3;
					}
				}
			}
			// Floored page position stored for the next backward drag.
			GHeroUI.mOldPage = (ushort)Math.Floor(aPagePos);
		}
		// Saved for the direction test of the next call.
		GHeroUI.mNowPanelPos = GHeroUI.mPetIconPanel.transform.localPosition.y;
	}

	public static void OpenPetOrderUI(object iObject)
	{
		GHeroUI.mPetOrderObj.SetActive(true);
	}

	/// <summary>
	/// Switches the selection object and hides every icon. Icons become visible again only when a
	/// fill step activates them.
	/// </summary>
	public static void SetPetSelectObjAct(bool iBool)
	{
		GHeroUI.mPetSelectObj.SetActive(iBool);
		for (int i = 0; i < GHeroUI.mPetSelectIcon.Length; i++)
		{
			GHeroUI.mPetSelectIcon[i].m_GameObject.SetActive(false);
		}
	}

	public static byte GetNowEditTeam()
	{
		return GHeroUI.mNowTeamNo;
	}

	/// <summary>
	/// Opens the screen in mode 1, editing the player's main team.
	/// </summary>
	public static void OpenEditTeamUI()
	{
		GGUIController.ShowMenu("HeroUI");
		GHeroUI.mStage = 1;
		GHeroUI.mNowTeamNo = GGameEngine.GameMgr.mBaseType.MainTeamIdx;
		GHeroUI.FightBtnClick((byte)1);
	}

	/// <summary>
	/// Kind 1 opens mode 2; any other value opens mode 4.
	/// </summary>
	public static void OpenMixorSellUI(byte iKind)
	{
		GGUIController.ShowMenu("HeroUI");
		GHeroUI.mStage = 1;
		if (iKind == 1)
		{
			GHeroUI.FightBtnClick((byte)2);
		}
		else
		{
			GHeroUI.FightBtnClick((byte)4);
		}
	}

	/// <summary>
	/// Returns 0 when owned pets are under mNowBagNum, 1 when equal and 2 when over. Example: 50
	/// owned with mNowBagNum 50 gives 1.
	/// </summary>
	public static byte BagIsUpperLimit()
	{
		byte aLimitState = 0;
		if ((int)GHeroUI.mNowBagNum == (int)GHeroUI.mHavePetDataNum)
		{
			aLimitState = 1;
		}
		if ((int)GHeroUI.mNowBagNum < (int)GHeroUI.mHavePetDataNum)
		{
			aLimitState = 2;
		}
		return aLimitState;
	}

	/// <summary>
	/// Formats "owned/mNowBagNum". When owned exceeds mNowBagNum, the owned count is wrapped in an
	/// NGUI colour tag.
	/// </summary>
	public static string GetBagNumString()
	{
		if ((int)GHeroUI.mNowBagNum >= (int)GHeroUI.mHavePetDataNum)
		{
			return string.Concat(new object[]
			{
				GHeroUI.mHavePetDataNum,
				"/",
				GHeroUI.mNowBagNum
			});
		}
		return string.Concat(new object[]
		{
			"[ff0000]",
			GHeroUI.mHavePetDataNum,
			"[-]/",
			GHeroUI.mNowBagNum
		});
	}

	/// <summary>
	/// Resets paging and sizes the scroll area for the current mode. Panels go back to stacked
	/// positions at i * -460, and the page counters go back to their start values so OnDragFinished
	/// begins from page 0.
	/// </summary>
	public static void ResetPetSelectIconPos()
	{
		byte aRowNum = 0;
		float aScrollBarLen = 560f;
		byte aMaxShowNum = 0;
		float aBoxBaseH = 610f;
		float aBoxBaseY = -98f;
		for (int i = 0; i < GHeroUI.mPagePetIconPanel.Length; i++)
		{
			GHeroUI.mPagePetIconPanel[i].LocalPostion(new Vector3(0f, (float)i * -460f, 0f));
		}
		GHeroUI.mNowPanelPos = 0f;
		GHeroUI.mNowPanelIdx = 0;
		GHeroUI.mNowPage = 0;
		GHeroUI.mOldPage = 1;
		// The current scroll position is saved before resetting. Stage 3 of mode 2 keeps its own
		// pair (mIconPanelPosY2, mIconCenterY2), separate from every other mode.
		if (GHeroUI.mFightIdx == 2)
		{
			if (GHeroUI.mMixPetStage == 3)
			{
				GHeroUI.mIconPanelPosY2 = GHeroUI.mPetIconPanel.transform.localPosition.y;
				GHeroUI.mIconCenterY2 = GHeroUI.mPetIconPanel.clipRange.y;
			}
			else
			{
				GHeroUI.mIconPanelPosY = GHeroUI.mPetIconPanel.transform.localPosition.y;
				GHeroUI.mIconCenterY = GHeroUI.mPetIconPanel.clipRange.y;
			}
		}
		else
		{
			GHeroUI.mIconPanelPosY = GHeroUI.mPetIconPanel.transform.localPosition.y;
			GHeroUI.mIconCenterY = GHeroUI.mPetIconPanel.clipRange.y;
		}
		switch (GHeroUI.mFightIdx)
		{
		case 1:
			// In mode 1 the cancel icon is shown unless mChangePetIdx is the first slot of a team
			// block (1, 6, 11, ...). With it shown, all mPetSelectNum icons count; without it, one
			// fewer.
			if (GHeroUI.mChangePetIdx % 5 != 1)
			{
				GHeroUI.mIsShowCancel = true;
				GHeroUI.mShowPetIconNum = GHeroUI.mPetSelectNum;
			}
			else
			{
				GHeroUI.mIsShowCancel = false;
				GHeroUI.mShowPetIconNum = (ushort)(GHeroUI.mPetSelectNum - 1);
			}
			aMaxShowNum = 20;
			if ((int)GHeroUI.mShowPetIconNum >= (int)aMaxShowNum)
			{
				GHeroUI.PageCount = 4;
			}
			else
			{
				// PageCount is 4 from 20 icons up, otherwise icons / 5, e.g. 13 icons give 2.
				GHeroUI.PageCount = (byte)(GHeroUI.mShowPetIconNum / 5);
			}
			// aRowNum stays 0 unless more than 20 icons are shown; then it is a ceiling division
			// by 5, e.g. 23 icons give 5 rows.
			if ((int)GHeroUI.mShowPetIconNum > (int)aMaxShowNum)
			{
				if (GHeroUI.mShowPetIconNum % 5 == 0)
				{
					aRowNum = (byte)(GHeroUI.mShowPetIconNum / 5);
				}
				else
				{
					aRowNum = (byte)(GHeroUI.mShowPetIconNum / 5 + 1);
				}
			}
			if (GHeroUI.mBackDragPanelBox != null)
			{
				// Drag box height is 610 plus (rows - 5) spacings, with its centre shifted by half
				// that change. With aRowNum 0 this gives 610 - 5 * spacing.
				GHeroUI.mBackDragPanelBox.size = new Vector3(GHeroUI.mIconPanelSizeH, aBoxBaseH + (float)((int)(aRowNum - 5) * GHeroUI.mSpacingPosY), 1f);
				GHeroUI.mBackDragPanelBox.center = new Vector3(0f, aBoxBaseY - (float)((int)(aRowNum - 5) * GHeroUI.mSpacingPosY) / 2f, 3f);
			}
			break;
		case 2:
			if (GHeroUI.mMixPetStage > 1)
			{
				GHeroUI.mIsShowCancel = true;
				GHeroUI.mShowPetIconNum = GHeroUI.mPetSelectNum;
			}
			else
			{
				GHeroUI.mIsShowCancel = false;
				// In stage 1 of mode 2, mIsSendData decides whether the full mPetSelectNum or one
				// fewer is shown. MixMsgClick clears it.
				if (GHeroUI.mIsSendData)
				{
					GHeroUI.mShowPetIconNum = GHeroUI.mPetSelectNum;
				}
				else
				{
					GHeroUI.mShowPetIconNum = (ushort)(GHeroUI.mPetSelectNum - 1);
				}
			}
			aMaxShowNum = 20;
			if ((int)GHeroUI.mShowPetIconNum > (int)aMaxShowNum)
			{
				if (GHeroUI.mShowPetIconNum % 5 == 0)
				{
					aRowNum = (byte)(GHeroUI.mShowPetIconNum / 5);
				}
				else
				{
					aRowNum = (byte)(GHeroUI.mShowPetIconNum / 5 + 1);
				}
			}
			if (GHeroUI.mBackDragPanelBox != null)
			{
				if ((int)GHeroUI.mShowPetIconNum >= 20)
				{
					GHeroUI.PageCount = 4;
				}
				else
				{
					GHeroUI.PageCount = (byte)(GHeroUI.mShowPetIconNum / 5);
				}
				GHeroUI.mBackDragPanelBox.size = new Vector3(GHeroUI.mIconPanelSizeH, aBoxBaseH + (float)((int)(aRowNum - 5) * GHeroUI.mSpacingPosY), 1f);
				GHeroUI.mBackDragPanelBox.center = new Vector3(0f, aBoxBaseY - (float)((int)(aRowNum - 5) * GHeroUI.mSpacingPosY) / 2f, 3f);
			}
			break;
		// Modes other than 1 and 2 never show the cancel icon and always show one fewer than
		// mPetSelectNum.
		default:
			GHeroUI.mIsShowCancel = false;
			GHeroUI.mBackDragPanelBox.transform.localPosition = new Vector3(0f, 0f, 0f);
			GHeroUI.mShowPetIconNum = (ushort)(GHeroUI.mPetSelectNum - 1);
			aMaxShowNum = 20;
			if ((int)GHeroUI.mShowPetIconNum > (int)aMaxShowNum)
			{
				if ((GHeroUI.mPetSelectNum - 1) % 5 == 0)
				{
					aRowNum = (byte)((int)GHeroUI.mShowPetIconNum / 5);
				}
				else
				{
					aRowNum = (byte)((int)GHeroUI.mShowPetIconNum / 5 + 1);
				}
			}
			if ((int)GHeroUI.mShowPetIconNum >= 20)
			{
				GHeroUI.PageCount = 4;
			}
			else
			{
				GHeroUI.PageCount = (byte)(GHeroUI.mShowPetIconNum / 5);
			}
			if (GHeroUI.mBackDragPanelBox != null)
			{
				GHeroUI.mBackDragPanelBox.size = new Vector3(GHeroUI.mIconPanelSizeH, aBoxBaseH + (float)((int)(aRowNum - 5) * GHeroUI.mSpacingPosY), 1f);
				GHeroUI.mBackDragPanelBox.center = new Vector3(0f, aBoxBaseY - (float)((int)(aRowNum - 5) * GHeroUI.mSpacingPosY) / 2f, 3f);
			}
			break;
		}
		// Refreshes used-pet marks only while the selection object is active.
		if (GHeroUI.mPetSelectObj.activeSelf)
		{
			GHeroUI.CheckAndSetUsePet();
		}
		// Only lists longer than 20 icons get a scrollbar and drag handling. Example: 40 icons
		// give 8 rows, scale 560 / 8 = 70 and bar length 70 * 4 = 280, so y = -46 + (560 - 280) /
		// 2 = 94.
		if ((int)GHeroUI.mShowPetIconNum > (int)aMaxShowNum)
		{
			GHeroUI.mPetScaleY = aScrollBarLen / (float)aRowNum;
			if (GHeroUI.mPetScrollPic != null)
			{
				GHeroUI.mPetScrollPic.transform.localScale = new Vector3(12f, GHeroUI.mPetScaleY * (float)GHeroUI.PageCount, 0f);
			}
			GHeroUI.mPetScrollPosY = -46f + (aScrollBarLen - GHeroUI.mPetScaleY * (float)GHeroUI.PageCount) / 2f;
			if (GHeroUI.mPetScrollPic != null)
			{
				GHeroUI.mPetScrollPic.transform.localPosition = new Vector3(309f, GHeroUI.mPetScrollPosY, 0f);
				GHeroUI.mPetScrollPic.SetActive(true);
			}
			if (GHeroUI.mPetScrollBg != null)
			{
				GHeroUI.mPetScrollBg.SetActive(true);
			}
			for (int i = 0; i < GHeroUI.mPetSelectIcon.Length; i++)
			{
				GHeroUI.mPetSelectIcon[i].FindChild("Head/Head_Sprite").gameObject.GetComponent<UIDragPanelContents>().enabled = true;
			}
			GHeroUI.mBackDragPanelObj.GetComponent<UIDragPanelContents>().enabled = true;
		}
		else
		{
			if (GHeroUI.mPetScrollPic != null)
			{
				GHeroUI.mPetScrollPic.SetActive(false);
			}
			if (GHeroUI.mPetScrollBg != null)
			{
				GHeroUI.mPetScrollBg.SetActive(false);
			}
			for (int j = 0; j < GHeroUI.mPetSelectIcon.Length; j++)
			{
				GHeroUI.mPetSelectIcon[j].FindChild("Head/Head_Sprite").gameObject.GetComponent<UIDragPanelContents>().enabled = false;
			}
			GHeroUI.mBackDragPanelObj.GetComponent<UIDragPanelContents>().enabled = false;
		}
		// When the saved position plus clip height reaches the box height, and the box is taller
		// than the clip, the position is clamped to box height minus clip height and the clip
		// centre is recomputed from mIconPanelCenterY. Only the non-stage-3 pair is clamped.
		if (GHeroUI.mIconPanelPosY + GHeroUI.mPetIconPanel.clipRange.w >= GHeroUI.mBackDragPanelBox.size.y && GHeroUI.mBackDragPanelBox.size.y - GHeroUI.mPetIconPanel.clipRange.w > 0f)
		{
			GHeroUI.mIconPanelPosY = GHeroUI.mBackDragPanelBox.size.y - GHeroUI.mPetIconPanel.clipRange.w;
			GHeroUI.mIconCenterY = -(GHeroUI.mIconPanelPosY - GHeroUI.mIconPanelCenterY);
		}
		// With 20 or fewer icons the list returns to the top with clip centre -35.
		if (aRowNum == 0)
		{
			GHeroUI.mIconPanelPosY = 0f;
			GHeroUI.mIconCenterY = -35f;
		}
		if (GHeroUI.mFightIdx == 2 && GHeroUI.mMixPetStage == 3)
		{
			GHeroUI.mPetIconPanel.transform.localPosition = new Vector3(0f, GHeroUI.mIconPanelPosY2, 30f);
			GHeroUI.mPetIconPanel.clipRange = new Vector4(5f, GHeroUI.mIconCenterY2, GHeroUI.mIconPanelSizeH, GHeroUI.mIconPanelSizeW);
		}
		else
		{
			GHeroUI.mPetIconPanel.transform.localPosition = new Vector3(0f, GHeroUI.mIconPanelPosY, 30f);
			GHeroUI.mPetIconPanel.clipRange = new Vector4(5f, GHeroUI.mIconCenterY, GHeroUI.mIconPanelSizeH, GHeroUI.mIconPanelSizeW);
		}
		GHeroUI.mPetIconPanel.Refresh();
	}

	/// <summary>
	/// Redraws icons in place for non-zero entries in mPetIdxdata, using each icon's current
	/// position, its click value (i + 1 - mBuckleIdx) and the current show kind. It does nothing
	/// until mPetSelectAttr exists.
	/// </summary>
	public static void ResetBagIcon()
	{
		if (GHeroUI.mPetSelectAttr == null)
		{
			return;
		}
		for (int i = 0; i < GHeroUI.mPetIdxdata.Length; i++)
		{
			if (GHeroUI.mPetIdxdata[i] != 0 && i < GHeroUI.mPetSelectAttr.Length)
			{
				rItemType aItemData = GGameEngine.GameMgr.mBaseType.HeroBag[(int)(GHeroUI.mPetIdxdata[i] - 1)];
				Vector3 aIconPos = GHeroUI.mPetSelectIcon[i].m_GameObject.transform.localPosition;
				GHeroUI.mPetSelectAttr[i].SetNpcAttr(aIconPos.x, aIconPos.y, aItemData.ItemID, (byte)aItemData.ItemLV, aItemData.HP_PlusValue, aItemData.ATK_PlusValue, aItemData.REV_PlusValue, null);
				GHeroUI.mPetSelectAttr[i].SetPlusAttr(aItemData.HP_AttrPlusValue, aItemData.ATK_AttrPlusValue, aItemData.REV_AttrPlusValue);
				GHeroUI.mPetSelectIcon[i].OnUIClick("Head/Head_Sprite", new OnUIButtonEvent(GHeroUI.GetPetOpenConfirm), (ushort)(i + 1 - (int)GHeroUI.mBuckleIdx));
				switch (GHeroUI.mOrderKind)
				{
				case GHeroUI.OrderKind.Property:
				case GHeroUI.OrderKind.GainTime:
					GHeroUI.mPetSelectAttr[i].SetShowKind(ePetShowKind.None);
					break;
				case GHeroUI.OrderKind.ATK:
					GHeroUI.mPetSelectAttr[i].SetShowKind(ePetShowKind.Atk);
					break;
				case GHeroUI.OrderKind.HP:
					GHeroUI.mPetSelectAttr[i].SetShowKind(ePetShowKind.HP);
					break;
				case GHeroUI.OrderKind.REC:
					GHeroUI.mPetSelectAttr[i].SetShowKind(ePetShowKind.Rec);
					break;
				case GHeroUI.OrderKind.AddPoint:
					GHeroUI.mPetSelectAttr[i].SetShowKind(ePetShowKind.Egg);
					break;
				}
			}
			else if (i >= GHeroUI.mPetSelectAttr.Length - 1)
			{
				break;
			}
			else if (GHeroUI.mPetSelectAttr[i].mNpcID > 0)
			{
				GHeroUI.mPetSelectAttr[i].ClearIconPic();
			}
		}
	}

	/// <summary>
	/// Starts with both mix buttons disabled and enables them only when at least one material is
	/// picked and the cost fits the player's money. Slot 0 of mMixPetIdxData must hold a non-zero
	/// main pet once a material is present.
	/// </summary>
	public static void CheckMixCondition()
	{
		byte aStuffNum = 0;
		GHeroUI.mPetMixBtnBox.enabled = false;
		GHeroUI.mPetMixBtn.UpdateColor(false, true);
		GHeroUI.mPetMixBtnLabel.text = GLoadFileMgr.pStringsFile.GetTextByID(97);
		GHeroUI.mPetMoneyMixBtnBox.enabled = false;
		GHeroUI.mPetMoneyMixBtn.UpdateColor(false, true);
		// When bit 9 of CommonSF is set, the money button shows text 357. Otherwise it shows the
		// total quantity of item 20008 in ExtraItemBag, or text 358 when there is none.
		if (GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, 9))
		{
			GHeroUI.mPetMoneyMixBtnLabel.text = "(" + GLoadFileMgr.pStringsFile.GetTextByID(357) + ")";
		}
		else
		{
			ushort aItemNum = 0;
			for (int i = 0; i < GGameEngine.GameMgr.mBaseType.ExtraItemBag.Length; i++)
			{
				if (GGameEngine.GameMgr.mBaseType.ExtraItemBag[i].ItemID == 20008 && GGameEngine.GameMgr.mBaseType.ExtraItemBag[i].Quant > 0)
				{
					aItemNum += GGameEngine.GameMgr.mBaseType.ExtraItemBag[i].Quant;
				}
			}
			if (aItemNum > 0)
			{
				GHeroUI.mPetMoneyMixBtnLabel.text = "(+" + aItemNum + ")";
			}
			else
			{
				GHeroUI.mPetMoneyMixBtnLabel.text = "(" + GLoadFileMgr.pStringsFile.GetTextByID(358) + ")";
			}
		}
		// Slots from 1 upward hold materials; slot 0 is the main pet.
		for (int j = 1; j < GHeroUI.mMixPetIdxData.Length; j++)
		{
			if (GHeroUI.mMixPetIdxData[j] > 0)
			{
				aStuffNum += 1;
			}
		}
		if (aStuffNum == 0)
		{
			return;
		}
		int aMoneyCost = 0;
		int aMainPlus = 0;
		int aStuffPlus = 0;
		for (int k = 1; k < GHeroUI.mMixPetIdxData.Length; k++)
		{
			if (GHeroUI.mMixPetIdxData[k] != 0)
			{
				rItemType aStuffItem = GGameEngine.GameMgr.mBaseType.HeroBag[(int)(GHeroUI.mMixPetIdxData[k] - 1)];
				aStuffPlus += (int)aStuffItem.ATK_PlusValue;
				aStuffPlus += (int)aStuffItem.HP_PlusValue;
				aStuffPlus += (int)aStuffItem.REV_PlusValue;
			}
		}
		rItemType aMainItem = GGameEngine.GameMgr.mBaseType.HeroBag[(int)(GHeroUI.mMixPetIdxData[0] - 1)];
		aMainPlus += (int)(aMainItem.HP_PlusValue + aMainItem.ATK_PlusValue + aMainItem.REV_PlusValue);
		// Cost is main level * 100 * material count plus all plus values * 1000. Example: level
		// 10, 2 materials, plus total 3 gives 2000 + 3000 = 5000.
		aMoneyCost = (int)aMainItem.ItemLV * 100 * (int)aStuffNum + (aMainPlus + aStuffPlus) * 1000;
		if (aMoneyCost > GGameEngine.GameMgr.mBaseType.Money)
		{
			GHeroUI.mPetMixBtnLabel.text = GLoadFileMgr.pStringsFile.GetTextByID(300);
			return;
		}
		GHeroUI.mPetMixBtnBox.enabled = true;
		GHeroUI.mPetMixBtn.UpdateColor(true, true);
		GHeroUI.mPetMoneyMixBtnBox.enabled = true;
		GHeroUI.mPetMoneyMixBtn.UpdateColor(true, true);
	}

	/// <summary>
	/// Turns a 1-based click value from the grid back into a bag entry; 0 returns 0.
	/// </summary>
	public static ushort GetBagRealIdx(ushort iIdx)
	{
		if (iIdx > 0)
		{
			return GHeroUI.mPetIdxdata[(int)(iIdx - 1)];
		}
		return 0;
	}

	/// <summary>
	/// Button 1 starts the mix effect and locks the mix controls. Any other button sets
	/// mIsPassMixEffect.
	/// </summary>
	public static void PetMixUIClick(object iObject)
	{
		byte aBtnIdx = (byte)iObject;
		if (aBtnIdx == 1)
		{
			// Slot 0 is saved before ResetDataWithFightIdx and written back after it, so the main
			// pet entry is unchanged by the reset.
			ushort aMainPetIdx = GHeroUI.mMixPetIdxData[0];
			GHeroUI.ResetDataWithFightIdx();
			GHeroUI.SetMixEffectActive(true);
			GHeroUI.mPetMixObjBox.enabled = false;
			GHeroUI.mPetMoneyMixBtnBox.enabled = false;
			GHeroUI.mPetMoneyMixBtn.UpdateColor(false, true);
			GHeroUI.mPetMixBtnBox.enabled = false;
			GHeroUI.mPetMixBtn.UpdateColor(false, true);
			GNewMainUI.MainPanelActive(true);
			GHeroUI.mPetMixTitleBtnObj.SetActive(true);
			GHeroUI.mMixPetPassBtn.SetActive(false);
			GHeroUI.mMixPetIdxData[0] = aMainPetIdx;
			GNewPlayerTeachUI.SetNewPlayerStage();
		}
		else
		{
			GHeroUI.mIsPassMixEffect = true;
		}
	}

	public static void MixMsgClick(object iObject)
	{
		// Cleared here so ResetPetSelectIconPos, in stage 1 of mode 2, shows one fewer icon than
		// mPetSelectNum.
		GHeroUI.mIsSendData = false;
	}
}
