using System;
using UnityEngine;

public static partial class GHeroUI
{
	public static bool IsInitOver()
	{
		return GHeroUI.mIsInitOver;
	}

	public static void CheckPetState(ushort iPetDataIdx, ushort iPetIconIdx)
	{
		byte b = GHeroUI.mNowTeamNo;
		if (GNewMainUI.GetFunKind() == GNewMainUI.FuncKind.PvP)
		{
			b = 1;
		}
		if (GHeroUI.mFightIdx == 1)
		{
			for (int i = 0; i < 5; i++)
			{
				if (GHeroUI.mTempTeamIdxData[(int)((b - 1) * 5 + i)] > 0 && iPetDataIdx == GHeroUI.mTempTeamIdxData[(int)((b - 1) * 5 + i)])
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
				byte b2 = 0;
				byte b3 = 0;
				rItemType rItemType = GGameEngine.GameMgr.mBaseType.HeroBag[(int)(iPetDataIdx - 1)];
				rPetType recordByID = GLoadFileMgr.pPetFile.GetRecordByID((int)rItemType.ItemID);
				if (recordByID == null)
				{
					return;
				}
				b2 = recordByID.Cost;
				if (GHeroUI.mTempTeamIdxData[(int)(GHeroUI.mChangePetIdx - 1)] > 0)
				{
					rItemType = GGameEngine.GameMgr.mBaseType.HeroBag[(int)(GHeroUI.mTempTeamIdxData[(int)(GHeroUI.mChangePetIdx - 1)] - 1)];
					recordByID = GLoadFileMgr.pPetFile.GetRecordByID((int)rItemType.ItemID);
					if (recordByID == null)
					{
						return;
					}
					b3 = recordByID.Cost;
				}
				rPersonalType recordByID2 = GLoadFileMgr.pPersonalFile.GetRecordByID((int)GGameEngine.GameMgr.mBaseType.LV);
				if (recordByID2 == null)
				{
					return;
				}
				int num = (int)(GHeroUI.mTeamNowUseCost[(int)(b - 1)] - (ushort)b3);
				if (num + (int)b2 > (int)recordByID2.CurrCost)
				{
					GHeroUI.mPetSelectAttr[(int)iPetIconIdx].SetBlack(true, 0.65f);
				}
			}
			break;
		case 2:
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
			for (int l = 0; l < GHeroUI.mTempSellPetIdx.Length; l++)
			{
				if (GHeroUI.mTempSellPetIdx[l] == 0)
				{
					continue;
				}
				if (GHeroUI.mTempSellPetIdx[l] == iPetDataIdx)
				{
					GHeroUI.mPetSelectAttr[(int)iPetIconIdx].SetNumber(l + 1);
					break;
				}
			}
			break;
		}
		if (GHeroUI.mFightIdx == 2)
		{
			if ((int)GHeroUI.mNowSelectMixNum >= 5 && GHeroUI.mMixPetStage > 1)
			{
				if (iPetDataIdx != 0)
				{
					GHeroUI.mPetSelectAttr[(int)iPetIconIdx].SetBlack(true, 0.65f);
				}
			}
			else
			{
				bool flag = false;
				if (iPetDataIdx != 0)
				{
					flag = true;
					for (int m = 0; m < GHeroUI.mTempSlelectIdxData.Length; m++)
					{
						if (GHeroUI.mTempSlelectIdxData[m] == 0)
						{
							continue;
						}
						if (GHeroUI.mTempSlelectIdxData[m] == iPetDataIdx)
						{
							flag = false;
							break;
						}
					}
					if (GHeroUI.mMixPetStage > 1)
					{
						if (GHeroUI.mMixPetIdxData[0] == iPetDataIdx)
						{
							flag = false;
						}
						if (GLoadFileMgr.pPetBookSaveFile.GetRecordByID((int)iPetDataIdx) != null)
						{
							flag = false;
						}
						for (int n = 0; n < GHeroUI.mTempTeamIdxData.Length; n++)
						{
							if (GHeroUI.mTempTeamIdxData[n] > 0 && iPetDataIdx == GHeroUI.mTempTeamIdxData[n])
							{
								flag = false;
								break;
							}
						}
					}
					if (flag)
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
			if ((int)GHeroUI.mNowSelectSellNum >= 10)
			{
				if (iPetDataIdx != 0)
				{
					GHeroUI.mPetSelectAttr[(int)iPetIconIdx].SetBlack(true, 0.65f);
				}
			}
			else
			{
				bool flag2 = false;
				if (iPetDataIdx != 0)
				{
					flag2 = true;
					for (int num2 = 0; num2 < GHeroUI.mTempSellPetIdx.Length; num2++)
					{
						if (GHeroUI.mTempSellPetIdx[num2] == 0)
						{
							continue;
						}
						if (GHeroUI.mTempSellPetIdx[num2] == iPetDataIdx)
						{
							flag2 = false;
							break;
						}
					}
					if (GLoadFileMgr.pPetBookSaveFile.GetRecordByID((int)iPetDataIdx) != null)
					{
						flag2 = false;
					}
					for (int num3 = 0; num3 < GHeroUI.mTempTeamIdxData.Length; num3++)
					{
						if (GHeroUI.mTempTeamIdxData[num3] > 0 && iPetDataIdx == GHeroUI.mTempTeamIdxData[num3])
						{
							flag2 = false;
							break;
						}
					}
					if (flag2)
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
			if (GHeroUI.mFightIdx == 3 || (GHeroUI.mFightIdx == 2 && GHeroUI.mMixPetStage == 1))
			{
				rItemType rItemType2 = GGameEngine.GameMgr.mBaseType.HeroBag[(int)(iPetDataIdx - 1)];
				rPetType recordByID3 = GLoadFileMgr.pPetFile.GetRecordByID((int)rItemType2.ItemID);
				if (recordByID3 == null)
				{
					return;
				}
				byte b2 = 0;
				ushort num4 = 0;
				if (recordByID3.Skill_ID > 0)
				{
					b2 = GLoadFileMgr.pPetSkillFile.GetSkillMaxLvByID((int)recordByID3.Skill_ID);
				}
				num4 = (ushort)(rItemType2.ATK_PlusValue + rItemType2.REV_PlusValue + rItemType2.HP_PlusValue);
				if (GHeroUI.mFightIdx == 3)
				{
					if (recordByID3.EvolveToID == 0)
					{
						GHeroUI.mPetSelectAttr[(int)iPetIconIdx].SetBlack(true, 0.92f);
					}
					else if (!GHeroUI.CheckMixUPStuffIsEnough(recordByID3.ID))
					{
						GHeroUI.mPetSelectAttr[(int)iPetIconIdx].SetBlack(true, 0.65f);
					}
				}
				else if (GHeroUI.mFightIdx == 2 && GHeroUI.mMixPetStage == 1 && (recordByID3.HeroType == 7 || (recordByID3.HeroType == 8 && recordByID3.MaxLV == 1) || (rItemType2.ItemLV >= recordByID3.MaxLV && recordByID3.Skill_ID == 0 && num4 >= 297) || (rItemType2.ItemLV >= recordByID3.MaxLV && recordByID3.Skill_ID > 0 && rItemType2.SkillLV >= b2 && num4 >= 297)))
				{
					GHeroUI.mPetSelectAttr[(int)iPetIconIdx].SetBlack(true, 0.65f);
				}
			}
		}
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

	public static void OnDragFinished()
	{
		double num = 0.0;
		ushort num2 = 0;
		int num4 = 0;
		if (GHeroUI.mNowPanelPos < GHeroUI.mPetIconPanel.transform.localPosition.y)
		{
			ushort num5 = 0;
			if (GHeroUI.mShowPetIconNum % GHeroUI.mPageOfIconNum == 0)
			{
				num5 = (ushort)(GHeroUI.mShowPetIconNum / GHeroUI.mPageOfIconNum);
			}
			else
			{
				num5 = (ushort)(GHeroUI.mShowPetIconNum / GHeroUI.mPageOfIconNum + 1);
			}
			num = Math.Abs((double)GHeroUI.mPetIconPanel.transform.localPosition.y) / 459.0;
			if (num > 1.5 && num5 > 3)
			{
				num2 = (ushort)Math.Round(num, 0, MidpointRounding.AwayFromZero);
				for (int i = (int)GHeroUI.mOldPage; i < (int)num2; i++)
				{
					if ((int)((GHeroUI.mNowPage + 2) * GHeroUI.mPageOfIconNum) > (int)GHeroUI.mShowPetIconNum)
					{
						break;
					}
					GHeroUI.mNowPanelIdx += 1;
					if (GHeroUI.mNowPanelIdx > 3)
					{
						GHeroUI.mNowPanelIdx = 1;
					}
					GHeroUI.mNowPage += 1;
					GHeroUI.mPagePetIconPanel[(int)(GHeroUI.mNowPanelIdx - 1)].transform.localPosition = new Vector3(0f, (float)((GHeroUI.mNowPage + 2) * -460), 0f);
					for (int j = 0; j < (int)GHeroUI.mPageOfIconNum; j++)
					{
						if (j == 0 && GHeroUI.mIsShowCancel)
						{
							num4 = GHeroUI.mBuckleIdx;
						}
						ushort num6 = GHeroUI.mPetIdxdata[(int)((GHeroUI.mNowPage + 2) * GHeroUI.mPageOfIconNum + (ushort)j - (ushort)num4)];
						ushort num7 = (ushort)((GHeroUI.mNowPanelIdx - 1) * GHeroUI.mPageOfIconNum + (ushort)j);
						if ((int)((GHeroUI.mNowPage + 2) * GHeroUI.mPageOfIconNum + (ushort)j) >= (int)GHeroUI.mShowPetIconNum)
						{
							GHeroUI.mPetSelectIcon[(int)num7].m_GameObject.SetActive(false);
						}
						else if (num6 == 0)
						{
							GHeroUI.mPetSelectAttr[(int)num7].ClearIconPic();
							if (!GHeroUI.mPetSelectIcon[(int)num7].m_GameObject.activeSelf)
							{
								GHeroUI.mPetSelectIcon[(int)num7].m_GameObject.SetActive(true);
							}
							GHeroUI.mPetSelectIcon[(int)num7].OnUIClick("Head/Head_Sprite", new OnUIButtonEvent(GHeroUI.GetPetOpenConfirm), (ushort)((int)((GHeroUI.mNowPage + 2) * GHeroUI.mPageOfIconNum) + j - (int)GHeroUI.mBuckleIdx + 1));
						}
						else
						{
							rItemType rItemType = GGameEngine.GameMgr.mBaseType.HeroBag[(int)(num6 - 1)];
							if (rItemType.ItemID > 0)
							{
								GHeroUI.mPetSelectAttr[(int)num7].SetNpcAttr((float)(-245 + j % (int)GHeroUI.mPageOfIconNum % 5 * GHeroUI.mSpacingPosX), GHeroUI.mIconDefaultPosX - (float)(j % (int)GHeroUI.mPageOfIconNum / 5 * GHeroUI.mSpacingPosY), rItemType.ItemID, (byte)rItemType.ItemLV, rItemType.HP_PlusValue, rItemType.ATK_PlusValue, rItemType.REV_PlusValue, null);
								GHeroUI.mPetSelectAttr[(int)num7].SetPlusAttr(rItemType.HP_AttrPlusValue, rItemType.ATK_AttrPlusValue, rItemType.REV_AttrPlusValue);
								GHeroUI.CheckPetState(num6, (ushort)num7);
							}
							else
							{
								GHeroUI.mPetSelectAttr[(int)num7].ClearIconPic();
							}
							if (!GHeroUI.mPetSelectIcon[(int)num7].m_GameObject.activeSelf)
							{
								GHeroUI.mPetSelectIcon[(int)num7].m_GameObject.SetActive(true);
							}
							GHeroUI.mPetSelectIcon[(int)num7].OnUIClick("Head/Head_Sprite", new OnUIButtonEvent(GHeroUI.GetPetOpenConfirm), (ushort)((int)((GHeroUI.mNowPage + 2) * GHeroUI.mPageOfIconNum) + j - (int)GHeroUI.mBuckleIdx + 1));
						}
					}
				}
			}
			GHeroUI.mOldPage = (ushort)Math.Round(num, 0, MidpointRounding.AwayFromZero);
		}
		else if (GHeroUI.mNowPanelPos > GHeroUI.mPetIconPanel.transform.localPosition.y)
		{
			ushort num8 = 0;
			if (GHeroUI.mShowPetIconNum % GHeroUI.mPageOfIconNum == 0)
			{
				num8 = (ushort)(GHeroUI.mShowPetIconNum / GHeroUI.mPageOfIconNum);
			}
			else
			{
				num8 = (ushort)(GHeroUI.mShowPetIconNum / GHeroUI.mPageOfIconNum + 1);
			}
			num = Math.Abs((double)GHeroUI.mPetIconPanel.transform.localPosition.y) / 459.0;
			if (num8 > 3)
			{
				num2 = (ushort)Math.Floor(num);
				if (num2 == 0)
				{
					num2 = 1;
				}
				for (int k = (int)num2; k < (int)GHeroUI.mOldPage; k++)
				{
					GHeroUI.mNowPage -= 1;
					GHeroUI.mPagePetIconPanel[(int)(GHeroUI.mNowPanelIdx - 1)].transform.localPosition = new Vector3(0f, (float)(GHeroUI.mNowPage * -460), 0f);
					for (int l = 0; l < (int)GHeroUI.mPageOfIconNum; l++)
					{
						if (l == 0 && GHeroUI.mIsShowCancel)
						{
							num4 = GHeroUI.mBuckleIdx;
							if (GHeroUI.mNowPage == 0 && GHeroUI.mNowPanelIdx == 1)
							{
								GHeroUI.mPetSelectAttr[0].ClearIconPic();
								GHeroUI.mPetSelectIcon[0].OnUIClick("Head/Head_Sprite", new OnUIButtonEvent(GHeroUI.GetPetOpenConfirm), (ushort)9999);
								GHeroUI.mPetSelectIcon[0].FindChild("Attr/Attr_Sprite").GetComponent<UISprite>().spriteName = "Share_delete_01a";
								continue;
							}
						}
						ushort num9 = GHeroUI.mPetIdxdata[(int)(GHeroUI.mNowPage * GHeroUI.mPageOfIconNum + (ushort)l - (ushort)num4)];
						ushort num10 = (ushort)((GHeroUI.mNowPanelIdx - 1) * GHeroUI.mPageOfIconNum + (ushort)l);
						if (num9 == 0)
						{
							GHeroUI.mPetSelectAttr[(int)num10].ClearIconPic();
							if (!GHeroUI.mPetSelectIcon[(int)num10].m_GameObject.activeSelf)
							{
								GHeroUI.mPetSelectIcon[(int)num10].m_GameObject.SetActive(true);
							}
							GHeroUI.mPetSelectIcon[(int)num10].OnUIClick("Head/Head_Sprite", new OnUIButtonEvent(GHeroUI.GetPetOpenConfirm), (ushort)(GHeroUI.mNowPage * GHeroUI.mPageOfIconNum + (ushort)l - GHeroUI.mBuckleIdx + 1));
						}
						else
						{
							rItemType rItemType2 = GGameEngine.GameMgr.mBaseType.HeroBag[(int)(num9 - 1)];
							if (rItemType2.ItemID > 0)
							{
								GHeroUI.mPetSelectAttr[(int)num10].SetNpcAttr((float)(-245 + l % (int)GHeroUI.mPageOfIconNum % 5 * GHeroUI.mSpacingPosX), GHeroUI.mIconDefaultPosX - (float)(l % (int)GHeroUI.mPageOfIconNum / 5 * GHeroUI.mSpacingPosY), rItemType2.ItemID, (byte)rItemType2.ItemLV, rItemType2.HP_PlusValue, rItemType2.ATK_PlusValue, rItemType2.REV_PlusValue, null);
								GHeroUI.mPetSelectAttr[(int)num10].SetPlusAttr(rItemType2.HP_AttrPlusValue, rItemType2.ATK_AttrPlusValue, rItemType2.REV_AttrPlusValue);
								GHeroUI.CheckPetState(num9, (ushort)num10);
							}
							else
							{
								GHeroUI.mPetSelectAttr[(int)num10].ClearIconPic();
							}
							if (!GHeroUI.mPetSelectIcon[(int)num10].m_GameObject.activeSelf)
							{
								GHeroUI.mPetSelectIcon[(int)num10].m_GameObject.SetActive(true);
							}
							GHeroUI.mPetSelectIcon[(int)num10].OnUIClick("Head/Head_Sprite", new OnUIButtonEvent(GHeroUI.GetPetOpenConfirm), (ushort)(GHeroUI.mNowPage * GHeroUI.mPageOfIconNum + (ushort)l - GHeroUI.mBuckleIdx + 1));
						}
					}
					GHeroUI.mNowPanelIdx -= 1;
					if (GHeroUI.mNowPanelIdx < 1)
					{
						GHeroUI.mNowPanelIdx = 3;
					}
				}
			}
			GHeroUI.mOldPage = (ushort)Math.Floor(num);
		}
		GHeroUI.mNowPanelPos = GHeroUI.mPetIconPanel.transform.localPosition.y;
	}

	public static void OpenPetOrderUI(object iObject)
	{
		GHeroUI.mPetOrderObj.SetActive(true);
	}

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

	public static void OpenEditTeamUI()
	{
		GGUIController.ShowMenu("HeroUI");
		GHeroUI.mStage = 1;
		GHeroUI.mNowTeamNo = GGameEngine.GameMgr.mBaseType.MainTeamIdx;
		GHeroUI.FightBtnClick((byte)1);
	}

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

	public static byte BagIsUpperLimit()
	{
		byte result = 0;
		if ((int)GHeroUI.mNowBagNum == (int)GHeroUI.mHavePetDataNum)
		{
			result = 1;
		}
		if ((int)GHeroUI.mNowBagNum < (int)GHeroUI.mHavePetDataNum)
		{
			result = 2;
		}
		return result;
	}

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

	public static void ResetPetSelectIconPos()
	{
		byte b = 0;
		float num = 560f;
		byte b2 = 0;
		float num2 = 610f;
		float y = -98f;
		for (int i = 0; i < GHeroUI.mPagePetIconPanel.Length; i++)
		{
			GHeroUI.mPagePetIconPanel[i].LocalPostion(new Vector3(0f, (float)i * -460f, 0f));
		}
		GHeroUI.mNowPanelPos = 0f;
		GHeroUI.mNowPanelIdx = 0;
		GHeroUI.mNowPage = 0;
		GHeroUI.mOldPage = 1;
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
			b2 = 20;
			if ((int)GHeroUI.mShowPetIconNum >= (int)b2)
			{
				GHeroUI.PageCount = 4;
			}
			else
			{
				GHeroUI.PageCount = (byte)(GHeroUI.mShowPetIconNum / 5);
			}
			if ((int)GHeroUI.mShowPetIconNum > (int)b2)
			{
				if (GHeroUI.mShowPetIconNum % 5 == 0)
				{
					b = (byte)(GHeroUI.mShowPetIconNum / 5);
				}
				else
				{
					b = (byte)(GHeroUI.mShowPetIconNum / 5 + 1);
				}
			}
			if (GHeroUI.mBackDragPanelBox != null)
			{
				GHeroUI.mBackDragPanelBox.size = new Vector3(GHeroUI.mIconPanelSizeH, num2 + (float)((int)(b - 5) * GHeroUI.mSpacingPosY), 1f);
				GHeroUI.mBackDragPanelBox.center = new Vector3(0f, y - (float)((int)(b - 5) * GHeroUI.mSpacingPosY) / 2f, 3f);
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
				if (GHeroUI.mIsSendData)
				{
					GHeroUI.mShowPetIconNum = GHeroUI.mPetSelectNum;
				}
				else
				{
					GHeroUI.mShowPetIconNum = (ushort)(GHeroUI.mPetSelectNum - 1);
				}
			}
			b2 = 20;
			if ((int)GHeroUI.mShowPetIconNum > (int)b2)
			{
				if (GHeroUI.mShowPetIconNum % 5 == 0)
				{
					b = (byte)(GHeroUI.mShowPetIconNum / 5);
				}
				else
				{
					b = (byte)(GHeroUI.mShowPetIconNum / 5 + 1);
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
				GHeroUI.mBackDragPanelBox.size = new Vector3(GHeroUI.mIconPanelSizeH, num2 + (float)((int)(b - 5) * GHeroUI.mSpacingPosY), 1f);
				GHeroUI.mBackDragPanelBox.center = new Vector3(0f, y - (float)((int)(b - 5) * GHeroUI.mSpacingPosY) / 2f, 3f);
			}
			break;
		default:
			GHeroUI.mIsShowCancel = false;
			GHeroUI.mBackDragPanelBox.transform.localPosition = new Vector3(0f, 0f, 0f);
			GHeroUI.mShowPetIconNum = (ushort)(GHeroUI.mPetSelectNum - 1);
			b2 = 20;
			if ((int)GHeroUI.mShowPetIconNum > (int)b2)
			{
				if ((GHeroUI.mPetSelectNum - 1) % 5 == 0)
				{
					b = (byte)((int)GHeroUI.mShowPetIconNum / 5);
				}
				else
				{
					b = (byte)((int)GHeroUI.mShowPetIconNum / 5 + 1);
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
				GHeroUI.mBackDragPanelBox.size = new Vector3(GHeroUI.mIconPanelSizeH, num2 + (float)((int)(b - 5) * GHeroUI.mSpacingPosY), 1f);
				GHeroUI.mBackDragPanelBox.center = new Vector3(0f, y - (float)((int)(b - 5) * GHeroUI.mSpacingPosY) / 2f, 3f);
			}
			break;
		}
		if (GHeroUI.mPetSelectObj.activeSelf)
		{
			GHeroUI.CheckAndSetUsePet();
		}
		if ((int)GHeroUI.mShowPetIconNum > (int)b2)
		{
			GHeroUI.mPetScaleY = num / (float)b;
			if (GHeroUI.mPetScrollPic != null)
			{
				GHeroUI.mPetScrollPic.transform.localScale = new Vector3(12f, GHeroUI.mPetScaleY * (float)GHeroUI.PageCount, 0f);
			}
			GHeroUI.mPetScrollPosY = -46f + (num - GHeroUI.mPetScaleY * (float)GHeroUI.PageCount) / 2f;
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
		if (GHeroUI.mIconPanelPosY + GHeroUI.mPetIconPanel.clipRange.w >= GHeroUI.mBackDragPanelBox.size.y && GHeroUI.mBackDragPanelBox.size.y - GHeroUI.mPetIconPanel.clipRange.w > 0f)
		{
			GHeroUI.mIconPanelPosY = GHeroUI.mBackDragPanelBox.size.y - GHeroUI.mPetIconPanel.clipRange.w;
			GHeroUI.mIconCenterY = -(GHeroUI.mIconPanelPosY - GHeroUI.mIconPanelCenterY);
		}
		if (b == 0)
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
				rItemType rItemType = GGameEngine.GameMgr.mBaseType.HeroBag[(int)(GHeroUI.mPetIdxdata[i] - 1)];
				Vector3 localPosition = GHeroUI.mPetSelectIcon[i].m_GameObject.transform.localPosition;
				GHeroUI.mPetSelectAttr[i].SetNpcAttr(localPosition.x, localPosition.y, rItemType.ItemID, (byte)rItemType.ItemLV, rItemType.HP_PlusValue, rItemType.ATK_PlusValue, rItemType.REV_PlusValue, null);
				GHeroUI.mPetSelectAttr[i].SetPlusAttr(rItemType.HP_AttrPlusValue, rItemType.ATK_AttrPlusValue, rItemType.REV_AttrPlusValue);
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

	public static void CheckMixCondition()
	{
		byte b = 0;
		GHeroUI.mPetMixBtnBox.enabled = false;
		GHeroUI.mPetMixBtn.UpdateColor(false, true);
		GHeroUI.mPetMixBtnLabel.text = GLoadFileMgr.pStringsFile.GetTextByID(97);
		GHeroUI.mPetMoneyMixBtnBox.enabled = false;
		GHeroUI.mPetMoneyMixBtn.UpdateColor(false, true);
		if (GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, 9))
		{
			GHeroUI.mPetMoneyMixBtnLabel.text = "(" + GLoadFileMgr.pStringsFile.GetTextByID(357) + ")";
		}
		else
		{
			ushort num = 0;
			for (int i = 0; i < GGameEngine.GameMgr.mBaseType.ExtraItemBag.Length; i++)
			{
				if (GGameEngine.GameMgr.mBaseType.ExtraItemBag[i].ItemID == 20008 && GGameEngine.GameMgr.mBaseType.ExtraItemBag[i].Quant > 0)
				{
					num += GGameEngine.GameMgr.mBaseType.ExtraItemBag[i].Quant;
				}
			}
			if (num > 0)
			{
				GHeroUI.mPetMoneyMixBtnLabel.text = "(+" + num + ")";
			}
			else
			{
				GHeroUI.mPetMoneyMixBtnLabel.text = "(" + GLoadFileMgr.pStringsFile.GetTextByID(358) + ")";
			}
		}
		for (int j = 1; j < GHeroUI.mMixPetIdxData.Length; j++)
		{
			if (GHeroUI.mMixPetIdxData[j] > 0)
			{
				b += 1;
			}
		}
		if (b == 0)
		{
			return;
		}
		int num2 = 0;
		int num3 = 0;
		int num4 = 0;
		for (int k = 1; k < GHeroUI.mMixPetIdxData.Length; k++)
		{
			if (GHeroUI.mMixPetIdxData[k] != 0)
			{
				rItemType rItemType = GGameEngine.GameMgr.mBaseType.HeroBag[(int)(GHeroUI.mMixPetIdxData[k] - 1)];
				num4 += (int)rItemType.ATK_PlusValue;
				num4 += (int)rItemType.HP_PlusValue;
				num4 += (int)rItemType.REV_PlusValue;
			}
		}
		rItemType rItemType2 = GGameEngine.GameMgr.mBaseType.HeroBag[(int)(GHeroUI.mMixPetIdxData[0] - 1)];
		num3 += (int)(rItemType2.HP_PlusValue + rItemType2.ATK_PlusValue + rItemType2.REV_PlusValue);
		num2 = (int)rItemType2.ItemLV * 100 * (int)b + (num3 + num4) * 1000;
		if (num2 > GGameEngine.GameMgr.mBaseType.Money)
		{
			GHeroUI.mPetMixBtnLabel.text = GLoadFileMgr.pStringsFile.GetTextByID(300);
			return;
		}
		GHeroUI.mPetMixBtnBox.enabled = true;
		GHeroUI.mPetMixBtn.UpdateColor(true, true);
		GHeroUI.mPetMoneyMixBtnBox.enabled = true;
		GHeroUI.mPetMoneyMixBtn.UpdateColor(true, true);
	}

	public static ushort GetBagRealIdx(ushort iIdx)
	{
		if (iIdx > 0)
		{
			return GHeroUI.mPetIdxdata[(int)(iIdx - 1)];
		}
		return 0;
	}

	public static void PetMixUIClick(object iObject)
	{
		byte b = (byte)iObject;
		if (b == 1)
		{
			ushort num = GHeroUI.mMixPetIdxData[0];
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
			GHeroUI.mMixPetIdxData[0] = num;
			GNewPlayerTeachUI.SetNewPlayerStage();
		}
		else
		{
			GHeroUI.mIsPassMixEffect = true;
		}
	}

	public static void MixMsgClick(object iObject)
	{
		GHeroUI.mIsSendData = false;
	}
}
