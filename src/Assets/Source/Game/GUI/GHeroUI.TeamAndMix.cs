using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static partial class GHeroUI
{
	public static void SetPetMixActText()
	{
		byte b = 0;
		byte b2 = 0;
		string text = string.Empty;
		GHeroUI.mPetMixActLabel.text = string.Empty;
		GHeroUI.mPetMixActLabel.gameObject.SetActive(false);
		for (int i = 0; i < GLoadFileMgr.pPetUpCALFile.GetRecordAmount(); i++)
		{
			rPetUpCALType recordByIndex = GLoadFileMgr.pPetUpCALFile.GetRecordByIndex(i);
			if (recordByIndex == null)
				continue;
			if (recordByIndex.version != DefineProgram.mLanguageID && recordByIndex.version != 100)
				continue;
			if (recordByIndex.StartDate <= 0 || recordByIndex.EndDate <= 0 || GGameEngine.GameMgr.pServerTime < (double)recordByIndex.StartDate || GGameEngine.GameMgr.pServerTime >= (double)recordByIndex.EndDate)
				continue;
			if ((int)b2 == (int)recordByIndex.Kind)
				continue;
			if (b >= 2)
				break;
			b2 = recordByIndex.Kind;
			switch (b2)
			{
			case 1:
				if (string.Empty == text)
					text = GLoadFileMgr.pStringsFile.GetTextByID(345);
				else
					text = text + "\n" + GLoadFileMgr.pStringsFile.GetTextByID(345);
				b += 1;
				break;
			case 2:
				if (string.Empty == text)
					text = GLoadFileMgr.pStringsFile.GetTextByID(346);
				else
					text = text + "\n" + GLoadFileMgr.pStringsFile.GetTextByID(346);
				b += 1;
				break;
			}
		}
		if (string.Empty != text)
		{
			GHeroUI.mPetMixActLabel.text = text;
			GHeroUI.mPetMixActLabel.gameObject.SetActive(true);
		}
	}

	public static void SendChangeTeam()
	{
		GGameEngine.GameMgr.pSocketMgr.Send_33_1_ChangeTeamData(GHeroUI.mNowTeamNo, GHeroUI.mTempTeamIdxData);
		GHeroUI.UpdateEditTeam();
	}

	public static void SetBlackAlpha(byte iKind)
	{
		if (!GHeroUI.mPetSelectObj.activeSelf)
			return;
		for (int i = GHeroUI.mStartIdx + GHeroUI.mNowPage * GHeroUI.mPageOfIconNum; i < GHeroUI.mStartIdx + GHeroUI.mNowPage * GHeroUI.mPageOfIconNum + GHeroUI.mMaxIconNum; i++)
		{
			if (1 == iKind)
			{
				if (GHeroUI.mNowSelectMixNum >= (byte)5 && GHeroUI.mMixPetStage > (byte)1)
				{
					if (GHeroUI.mPetIdxdata[i - GHeroUI.mBuckleIdx] != (ushort)0)
					{
						GHeroUI.mPetSelectAttr[i % GHeroUI.mMaxIconNum].SetBlack(true, 0.65f);
					}
				}
				else
				{
					bool flag = false;
					if (GHeroUI.mPetIdxdata[i - GHeroUI.mBuckleIdx] != (ushort)0)
					{
						flag = true;
						for (int j = 0; j < GHeroUI.mTempSlelectIdxData.Length; j++)
						{
							if (GHeroUI.mTempSlelectIdxData[j] != (ushort)0)
							{
								if ((int)GHeroUI.mTempSlelectIdxData[j] == (int)GHeroUI.mPetIdxdata[i - GHeroUI.mBuckleIdx])
								{
									flag = false;
									break;
								}
							}
						}
						if (GHeroUI.mMixPetStage > (byte)1)
						{
							if (GHeroUI.mMixPetIdxData[0] == GHeroUI.mPetIdxdata[i - GHeroUI.mBuckleIdx])
							{
								flag = false;
							}
							if (GLoadFileMgr.pPetBookSaveFile.GetRecordByID((int)GHeroUI.mPetIdxdata[i - GHeroUI.mBuckleIdx]) != null)
							{
								flag = false;
							}
							for (int k = 0; k < GHeroUI.mTempTeamIdxData.Length; k++)
							{
								if ((int)GHeroUI.mTempTeamIdxData[k] > 0 && (int)GHeroUI.mPetIdxdata[i - GHeroUI.mBuckleIdx] == (int)GHeroUI.mTempTeamIdxData[k])
								{
									flag = false;
									break;
								}
							}
						}
						if (flag)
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
				if (GHeroUI.mNowSelectSellNum >= (byte)10)
				{
					if (GHeroUI.mPetIdxdata[i - GHeroUI.mBuckleIdx] != (ushort)0)
					{
						GHeroUI.mPetSelectAttr[i % GHeroUI.mMaxIconNum].SetBlack(true, 0.65f);
					}
				}
				else
				{
					bool flag2 = false;
					if (GHeroUI.mPetIdxdata[i - GHeroUI.mBuckleIdx] != (ushort)0)
					{
						flag2 = true;
						for (int l = 0; l < GHeroUI.mTempSellPetIdx.Length; l++)
						{
							if (GHeroUI.mTempSellPetIdx[l] != (ushort)0)
							{
								if ((int)GHeroUI.mTempSellPetIdx[l] == (int)GHeroUI.mPetIdxdata[i - GHeroUI.mBuckleIdx])
								{
									flag2 = false;
									break;
								}
							}
						}
						if (GLoadFileMgr.pPetBookSaveFile.GetRecordByID((int)GHeroUI.mPetIdxdata[i - GHeroUI.mBuckleIdx]) != null)
						{
							flag2 = false;
						}
						for (int m = 0; m < GHeroUI.mTempTeamIdxData.Length; m++)
						{
							if ((int)GHeroUI.mTempTeamIdxData[m] > 0 && (int)GHeroUI.mPetIdxdata[i - GHeroUI.mBuckleIdx] == (int)GHeroUI.mTempTeamIdxData[m])
							{
								flag2 = false;
								break;
							}
						}
						if (flag2)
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

	public static void GetPetOpenConfirm(object iObject)
	{
		ushort num = (ushort)iObject;
		GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1, false, null));
		if (num > (ushort)0 && num != (ushort)9999)
		{
			switch (GHeroUI.mFightIdx)
			{
			case 1:
			{
				if (GHeroUI.mPetIdxdata[num - 1] == (ushort)0)
					return;
				byte b = GHeroUI.mNowTeamNo;
				if (GNewMainUI.GetFunKind() == GNewMainUI.FuncKind.PvP)
					b = 1;
				for (int i = 0; i < 5; i++)
				{
					if ((int)GHeroUI.mTempTeamIdxData[(int)((b - 1) * 5) + i] == (int)GHeroUI.mPetIdxdata[num - 1])
					{
						OpenSelectPetInfo(GGameEngine.GameMgr.mBaseType.HeroBag[(int)GHeroUI.mPetIdxdata[num - 1] - 1]);
						return;
					}
				}
				rItemType rItemType = GGameEngine.GameMgr.mBaseType.HeroBag[(int)GHeroUI.mPetIdxdata[num - 1] - 1];
				rPetType recordByID = GLoadFileMgr.pPetFile.GetRecordByID((int)rItemType.ItemID);
				if (recordByID == null)
					return;
				byte cost = recordByID.Cost;
				byte b2 = 0;
				if (GHeroUI.mTempTeamIdxData[GHeroUI.mChangePetIdx - 1] > (ushort)0)
				{
					rItemType = GGameEngine.GameMgr.mBaseType.HeroBag[(int)GHeroUI.mTempTeamIdxData[GHeroUI.mChangePetIdx - 1] - 1];
					recordByID = GLoadFileMgr.pPetFile.GetRecordByID((int)rItemType.ItemID);
					if (recordByID == null)
						return;
					b2 = recordByID.Cost;
				}
				rPersonalType recordByID2 = GLoadFileMgr.pPersonalFile.GetRecordByID((int)GGameEngine.GameMgr.mBaseType.LV);
				if (recordByID2 == null)
					return;
				int num2 = (int)GHeroUI.mTeamNowUseCost[b - 1] - (int)b2;
				if (num2 + (int)cost > (int)recordByID2.CurrCost)
				{
					OpenSelectPetInfo(GGameEngine.GameMgr.mBaseType.HeroBag[(int)GHeroUI.mPetIdxdata[num - 1] - 1]);
					return;
				}
				break;
			}
			case 2:
				if (GHeroUI.mPetIdxdata[num - 1] == (ushort)0)
					return;
				if (GHeroUI.mMixPetStage > (byte)1)
				{
					if (GLoadFileMgr.pPetBookSaveFile.GetRecordByID((int)GHeroUI.mPetIdxdata[num - 1]) != null)
					{
						OpenSelectPetInfo(GGameEngine.GameMgr.mBaseType.HeroBag[(int)GHeroUI.mPetIdxdata[num - 1] - 1]);
						return;
					}
					for (int j = 0; j < 5 + GGameEngine.GameMgr.mBaseType.BuyTeamTimes; j++)
					{
						for (int k = 0; k < 5; k++)
						{
							if ((int)GGameEngine.GameMgr.mBaseType.TeamMemIdxAy[j].MemberIdxAy[k] == (int)GHeroUI.mPetIdxdata[num - 1])
							{
								OpenSelectPetInfo(GGameEngine.GameMgr.mBaseType.HeroBag[(int)GHeroUI.mPetIdxdata[num - 1] - 1]);
								return;
							}
						}
					}
					if (GHeroUI.mMixPetStage == 2)
					{
						for (int l = 0; l < 6; l++)
						{
							if ((int)GHeroUI.mMixPetIdxData[l] == (int)GHeroUI.mPetIdxdata[num - 1])
							{
								OpenSelectPetInfo(GGameEngine.GameMgr.mBaseType.HeroBag[(int)GHeroUI.mPetIdxdata[num - 1] - 1]);
								return;
							}
						}
					}
					if (GHeroUI.mMixPetStage == 3 && (int)GHeroUI.mMixPetIdxData[0] == (int)GHeroUI.mPetIdxdata[num - 1])
					{
						OpenSelectPetInfo(GGameEngine.GameMgr.mBaseType.HeroBag[(int)GHeroUI.mPetIdxdata[num - 1] - 1]);
						return;
					}
					if (!GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, 3997))
					{
						rPlayerTeachSaveType recordByID3 = GLoadFileMgr.pPlayerTeachSaveFile.GetRecordByID(1);
						if (recordByID3 != null && recordByID3.Stage == 53)
							return;
					}
				}
				if (GHeroUI.mMixPetStage == 1)
				{
					GHeroUI.mMainMixPetData = GGameEngine.GameMgr.mBaseType.HeroBag[(int)GHeroUI.mPetIdxdata[num - 1] - 1];
					rPetType recordByID4 = GLoadFileMgr.pPetFile.GetRecordByID((int)GHeroUI.mMainMixPetData.ItemID);
					byte b3 = 0;
					ushort num3 = (ushort)((int)GHeroUI.mMainMixPetData.ATK_PlusValue + (int)GHeroUI.mMainMixPetData.REV_PlusValue + (int)GHeroUI.mMainMixPetData.HP_PlusValue);
					if (recordByID4 != null)
					{
						if ((int)recordByID4.Skill_ID > 0)
							b3 = GLoadFileMgr.pPetSkillFile.GetSkillMaxLvByID(recordByID4.Skill_ID);
						if (recordByID4.HeroType == (byte)7 || (recordByID4.HeroType == (byte)8 && recordByID4.MaxLV == (byte)1) || ((int)GHeroUI.mMainMixPetData.ItemLV >= (int)recordByID4.MaxLV && (int)recordByID4.Skill_ID == 0 && num3 >= (ushort)297) || ((int)GHeroUI.mMainMixPetData.ItemLV >= (int)recordByID4.MaxLV && (int)recordByID4.Skill_ID > 0 && (int)GHeroUI.mMainMixPetData.SkillLV >= (int)b3 && num3 >= (ushort)297))
						{
							OpenSelectPetInfo(GHeroUI.mMainMixPetData);
							return;
						}
					}
					for (int m = 0; m < GHeroUI.mTempSlelectIdxData.Length; m++)
					{
						if ((int)GHeroUI.mTempSlelectIdxData[m] == (int)GHeroUI.mPetIdxdata[num - 1])
						{
							OpenSelectPetInfo(GHeroUI.mMainMixPetData);
							return;
						}
					}
				}
				if (GHeroUI.mMixPetStage == 3)
				{
					byte index = 0;
					bool flag = false;
					for (int n = 0; n < GHeroUI.mTempSlelectIdxData.Length; n++)
					{
						if ((int)GHeroUI.mTempSlelectIdxData[n] == (int)GHeroUI.mPetIdxdata[num - 1])
						{
							GHeroUI.mTempSlelectIdxData[n] = (ushort)0;
							flag = true;
							GHeroUI.mNowSelectMixNum -= 1;
							if (GHeroUI.mNowSelectMixNum == (byte)4)
								GHeroUI.SetBlackAlpha(1);
							index = (byte)n;
							GHeroUI.mPetSelectAttr[(num - 1 + GHeroUI.mStartIdx) % GHeroUI.mMaxIconNum].SetNumber((byte)0);
							break;
						}
					}
					if (flag)
					{
						for (int num4 = (int)index; num4 < GHeroUI.mTempSlelectIdxData.Length - 1; num4++)
						{
							GHeroUI.mTempSlelectIdxData[num4] = GHeroUI.mTempSlelectIdxData[num4 + 1];
						}
						GHeroUI.mTempSlelectIdxData[GHeroUI.mTempSlelectIdxData.Length - 1] = (ushort)0;
					}
					else
					{
						if (GHeroUI.mNowSelectMixNum == (byte)5)
						{
							OpenSelectPetInfo(GGameEngine.GameMgr.mBaseType.HeroBag[(int)GHeroUI.mPetIdxdata[num - 1] - 1]);
							return;
						}
						GHeroUI.mTempSlelectIdxData[(int)GHeroUI.mNowSelectMixNum] = GHeroUI.mPetIdxdata[num - 1];
						GHeroUI.mNowSelectMixNum += 1;
					}
					for (int num5 = 0; num5 < GHeroUI.mTempSlelectIdxData.Length; num5++)
					{
						if ((int)GHeroUI.mTempSlelectIdxData[num5] != 0)
						{
							for (int num6 = GHeroUI.mStartIdx + GHeroUI.mNowPage * GHeroUI.mPageOfIconNum; num6 < GHeroUI.mStartIdx + GHeroUI.mNowPage * GHeroUI.mPageOfIconNum + GHeroUI.mMaxIconNum; num6++)
							{
								if ((int)GHeroUI.mTempSlelectIdxData[num5] == (int)GHeroUI.mPetIdxdata[num6 - GHeroUI.mBuckleIdx] && num6 - GHeroUI.mBuckleIdx < (int)GHeroUI.mPetSelectNum)
								{
									GHeroUI.mPetSelectAttr[num6 % GHeroUI.mMaxIconNum].SetNumber((byte)(num5 + 1));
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
					return;
				}
				break;
			case 3:
				if (GHeroUI.mPetIdxdata[num - 1] == (ushort)0)
					return;
				if (GHeroUI.mMixPetStage == 1)
				{
					rPetType recordByID5 = GLoadFileMgr.pPetFile.GetRecordByID((int)GGameEngine.GameMgr.mBaseType.HeroBag[(int)GHeroUI.mPetIdxdata[num - 1] - 1].ItemID);
					if (recordByID5 != null && recordByID5.EvolveToID == (ushort)0)
					{
						OpenSelectPetInfo(GGameEngine.GameMgr.mBaseType.HeroBag[(int)GHeroUI.mPetIdxdata[num - 1] - 1]);
						return;
					}
				}
				break;
			case 4:
			{
				int num7 = 0;
				if (GHeroUI.mPetIdxdata[num - 1] == (ushort)0)
					return;
				if (GLoadFileMgr.pPetBookSaveFile.GetRecordByID((int)GHeroUI.mPetIdxdata[num - 1]) != null)
					return;
				for (int num8 = 0; num8 < 5 + GGameEngine.GameMgr.mBaseType.BuyTeamTimes; num8++)
				{
					for (int num9 = 0; num9 < 5; num9++)
					{
						if ((int)GGameEngine.GameMgr.mBaseType.TeamMemIdxAy[num8].MemberIdxAy[num9] == (int)GHeroUI.mPetIdxdata[num - 1])
						{
							return;
						}
					}
				}
				bool flag2 = false;
				byte index2 = 0;
				for (int num10 = 0; num10 < GHeroUI.mTempSellPetIdx.Length; num10++)
				{
					if ((int)GHeroUI.mTempSellPetIdx[num10] == (int)GHeroUI.mPetIdxdata[num - 1])
					{
						GHeroUI.mTempSellPetIdx[num10] = (ushort)0;
						flag2 = true;
						GHeroUI.mNowSelectSellNum -= 1;
						if (GHeroUI.mNowSelectSellNum == (byte)9)
							GHeroUI.SetBlackAlpha(2);
						index2 = (byte)num10;
						GHeroUI.mPetSelectAttr[(num - 1 + GHeroUI.mStartIdx) % GHeroUI.mMaxIconNum].SetNumber((byte)0);
						break;
					}
				}
				if (flag2)
				{
					for (int num11 = (int)index2; num11 < GHeroUI.mTempSellPetIdx.Length - 1; num11++)
					{
						GHeroUI.mTempSellPetIdx[num11] = GHeroUI.mTempSellPetIdx[num11 + 1];
					}
					GHeroUI.mTempSellPetIdx[GHeroUI.mTempSellPetIdx.Length - 1] = (ushort)0;
				}
				else
				{
					if (GHeroUI.mNowSelectSellNum == (byte)10)
						return;
					GHeroUI.mTempSellPetIdx[(int)GHeroUI.mNowSelectSellNum] = GHeroUI.mPetIdxdata[num - 1];
					GHeroUI.mNowSelectSellNum += 1;
				}
				ushort num12 = 0;
				for (int num13 = 0; num13 < GHeroUI.mTempSellPetIdx.Length; num13++)
				{
					if ((int)GHeroUI.mTempSellPetIdx[num13] != 0)
					{
						rPetType recordByID6 = GLoadFileMgr.pPetFile.GetRecordByID((int)GGameEngine.GameMgr.mBaseType.HeroBag[(int)GHeroUI.mTempSellPetIdx[num13] - 1].ItemID);
						rItemType rItemType2 = GGameEngine.GameMgr.mBaseType.HeroBag[(int)GHeroUI.mTempSellPetIdx[num13] - 1];
						num12 = (ushort)((int)rItemType2.ATK_PlusValue + (int)rItemType2.HP_PlusValue + (int)rItemType2.REV_PlusValue);
						if (recordByID6 != null)
						{
							num7 += (int)recordByID6.SellingUnit * (int)rItemType2.ItemLV + (int)num12 * 10000;
						}
						for (int num14 = GHeroUI.mStartIdx + GHeroUI.mNowPage * GHeroUI.mPageOfIconNum; num14 < GHeroUI.mStartIdx + GHeroUI.mNowPage * GHeroUI.mPageOfIconNum + GHeroUI.mMaxIconNum; num14++)
						{
							if ((int)GHeroUI.mTempSellPetIdx[num13] == (int)GHeroUI.mPetIdxdata[num14 - GHeroUI.mBuckleIdx] && num14 - GHeroUI.mBuckleIdx < (int)GHeroUI.mPetSelectNum)
							{
								GHeroUI.mPetSelectAttr[num14 % GHeroUI.mMaxIconNum].SetNumber((byte)(num13 + 1));
								break;
							}
						}
					}
				}
				GHeroUI.mSellTotalMoney = num7;
				GHeroUI.mPetSellLabel1.text = GLoadFileMgr.pStringsFile.GetTextByID(98) + ":" + num7;
				string str = GLoadFileMgr.pStringsFile.GetTextByID(99) + ":" + GHeroUI.mNowSelectSellNum + "/10\n";
				str = str + GLoadFileMgr.pStringsFile.GetTextByID(100) + ":" + GHeroUI.mHavePetDataNum + "/" + GHeroUI.mNowBagNum;
				GHeroUI.mPetSellLabel2.text = str;
				if (GHeroUI.mNowSelectSellNum >= (byte)10)
				{
					GHeroUI.SetBlackAlpha(2);
				}
				return;
			}
			case 6:
				if (GHeroUI.mPetIdxdata[num - 1] == (ushort)0)
					return;
				GHeroUI.mMainMixPetData = GGameEngine.GameMgr.mBaseType.HeroBag[(int)GHeroUI.mPetIdxdata[num - 1] - 1];
				break;
			}
			if (GHeroUI.mPetIdxdata[num - 1] == (ushort)0)
				return;
			if (GHeroUI.mNowSelectMixNum == (byte)5 && GHeroUI.mMixPetStage == (byte)3)
				return;
			if (GHeroUI.mNowSelectSellNum == (byte)10)
				return;
			GHeroUI.mSelectPetData = GGameEngine.GameMgr.mBaseType.HeroBag[(int)GHeroUI.mPetIdxdata[num - 1] - 1];
			GHeroUI.mTempSelectIdx = GHeroUI.mPetIdxdata[num - 1];
			if (GLoadFileMgr.pGetNewPetSavefile.GetRecordByID((int)GHeroUI.mTempSelectIdx) != null)
			{
				GLoadFileMgr.pGetNewPetSavefile.DelData(GHeroUI.mTempSelectIdx.ToString());
				GNewMainUI.UpdateGetNewPetNum((ushort)GLoadFileMgr.pGetNewPetSavefile.GetRecordAmount());
				GHeroUI.UpdateNewPetNum();
				if (num < GHeroUI.mPetSelectAttr.Length)
				{
					GHeroUI.mPetSelectAttr[num - 1 + GHeroUI.mStartIdx].SetNew(false);
				}
			}
			GHeroUI.mBeforeStage = GHeroUI.mStage;
			GHeroUI.mStage = 99;
			GHeroUI.UIMoveIn();
		}
		else if (num == (ushort)0)
		{
			GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox(string.Empty, GLoadFileMgr.pStringsFile.GetTextByID(210), new OnUIButtonEvent(GHeroUI.YesClearTeam), null, 1f, -100f));
		}
		else if (num == (ushort)9999)
		{
			switch (GHeroUI.mFightIdx)
			{
			case 1:
				GHeroUI.mTempTeamIdxData[GHeroUI.mChangePetIdx - 1] = (ushort)0;
				GHeroUI.mEditTeamPetAttr[GHeroUI.mChangePetIdx - 1].ClearIconPic();
				GHeroUI.SetSinglePetValue((ushort)0);
				GHeroUI.SetTeamTotalValue();
				GHeroUI.mStage = 3;
				GGameEngine.Mono.StartCoroutine(GHeroUI.UIMove((byte)(GHeroUI.mStage - 1)));
				break;
			case 2:
				GHeroUI.mIconPanelPosY2 = GHeroUI.mPetIconPanel.transform.localPosition.y;
				GHeroUI.mIconCenterY2 = GHeroUI.mPetIconPanel.clipRange.y;
				switch (GHeroUI.mMixPetStage)
				{
				case 2:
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
					for (int num15 = 0; num15 < 5; num15++)
					{
						GHeroUI.mTempSlelectIdxData[num15] = (ushort)0;
						GHeroUI.mMixPetIdxData[num15 + 1] = GHeroUI.mTempSlelectIdxData[num15];
						GHeroUI.mTempMixPetIdxData[num15] = GHeroUI.mTempSlelectIdxData[num15];
						GHeroUI.mOtherMixPetAttr[num15].ClearIconPic();
					}
					GHeroUI.mNowSelectMixNum = 0;
					break;
				}
				GHeroUI.CalculateMixEXP();
				GHeroUI.mMixPetStage = 1;
				GHeroUI.mStage = 3;
				GGameEngine.Mono.StartCoroutine(GHeroUI.UIMove(4));
				break;
			}
		}
	}

	public static void YesClearTeam(object iObject)
	{
		byte b = 0;
		b = GHeroUI.mNowTeamNo;
		if (GNewMainUI.GetFunKind() == GNewMainUI.FuncKind.PvP)
			b = 1;
		for (int i = 1; i < 5; i++)
		{
			GHeroUI.mTempTeamIdxData[(int)((b - 1) * 5) + i] = (ushort)0;
		}
		for (int j = 0; j < 5; j++)
		{
			if (GHeroUI.mTempTeamIdxData[(int)((b - 1) * 5 + j)] > (ushort)0)
			{
				rItemType rItemType = GGameEngine.GameMgr.mBaseType.HeroBag[(int)GHeroUI.mTempTeamIdxData[(int)((b - 1) * 5 + j)] - 1];
				GHeroUI.mEditTeamPetAttr[(int)((b - 1) * 5 + j)].SetNpcAttr(GHeroUI.mEditTeamIcon[(int)((b - 1) * 5 + j)].m_GameObject.transform.localPosition.x, GHeroUI.mEditTeamIcon[(int)((b - 1) * 5 + j)].m_GameObject.transform.localPosition.y, rItemType.ItemID, (byte)rItemType.ItemLV, rItemType.HP_PlusValue, rItemType.ATK_PlusValue, rItemType.REV_PlusValue, null);
				GHeroUI.mEditTeamPetAttr[(int)((b - 1) * 5 + j)].SetPlusAttr(rItemType.HP_AttrPlusValue, rItemType.ATK_AttrPlusValue, rItemType.REV_AttrPlusValue);
				GHeroUI.SetSinglePetValue((ushort)((int)((b - 1) * 5) + j + 1));
				GHeroUI.SetTeamTotalValue();
			}
			else
			{
				GHeroUI.mEditTeamPetAttr[(int)((b - 1) * 5 + j)].ClearIconPic();
				GHeroUI.mEditPetValueLabel[(int)((b - 1) * 5 + j)].gameObject.SetActive(false);
			}
		}
	}

	public static void ChangeTeamNo(object iObject)
	{
		GGameEngine.Mono.StartCoroutine(GHeroUI.ChangeTeam((byte)iObject));
	}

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
		GHeroUI.mEditTeamBtnObj_L.SetActive(false);
		GHeroUI.mEditTeamBtnObj_R.SetActive(false);
		GHeroUI.SetSinglePetValue((ushort)0);
		GHeroUI.SetTeamTotalValue();
		yield return new WaitForSeconds(0.5f);
		GHeroUI.SetObjActive();
		yield break;
	}

	public static void SetObjActive()
	{
		if (GHeroUI.mStage == (byte)2)
		{
			byte b = GHeroUI.mFightIdx;
			if (b != 1)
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

	public static ushort CalculateStuffNum(ushort iItemID)
	{
		ushort num = 0;
		for (int i = 0; i < (int)GHeroUI.mHavePetDataNum; i++)
		{
			if (GHeroUI.mPetIdxdata[i] > (ushort)0)
			{
				if ((int)iItemID == (int)GGameEngine.GameMgr.mBaseType.HeroBag[(int)GHeroUI.mPetIdxdata[i] - 1].ItemID)
				{
					num += 1;
				}
			}
		}
		return num;
	}

	public static ushort CalculateStuffNum_DeductInTeam(ushort iItemID)
	{
		ushort num = 0;
		bool flag = false;
		for (int i = 0; i < (int)GHeroUI.mHavePetDataNum; i++)
		{
			if (GHeroUI.mPetIdxdata[i] > (ushort)0)
			{
				if ((int)iItemID == (int)GGameEngine.GameMgr.mBaseType.HeroBag[(int)GHeroUI.mPetIdxdata[i] - 1].ItemID)
				{
					for (int j = 0; j < GGameEngine.GameMgr.mBaseType.TeamMemIdxAy.Length; j++)
					{
						flag = false;
						for (int k = 0; k < GGameEngine.GameMgr.mBaseType.TeamMemIdxAy[j].MemberIdxAy.Length; k++)
						{
							if ((int)GHeroUI.mPetIdxdata[i] == (int)GGameEngine.GameMgr.mBaseType.TeamMemIdxAy[j].MemberIdxAy[k])
							{
								flag = true;
								break;
							}
						}
						if (flag)
						{
							break;
						}
					}
					if (!flag)
						num += 1;
				}
			}
		}
		return num;
	}

	public static bool CheckMixUPStuffIsEnough(ushort iItemID)
	{
		ushort[] array = new ushort[5];
		ushort num = 0;
		ushort num2 = 0;
		byte b = 0;
		bool result = true;
		rPetType recordByID = GLoadFileMgr.pPetFile.GetRecordByID((int)iItemID);
		if (recordByID != null)
		{
			array[0] = recordByID.EvolutionMaterial_ID1;
			array[1] = recordByID.EvolutionMaterial_ID2;
			array[2] = recordByID.EvolutionMaterial_ID3;
			array[3] = recordByID.EvolutionMaterial_ID4;
			array[4] = recordByID.EvolutionMaterial_ID5;
			for (int i = 0; i < GHeroUI.mMixUPStuffNumLabel.Length; i++)
			{
				if (array[i] > (ushort)0)
				{
					b = 0;
					num2 = array[i];
					num = GHeroUI.CalculateStuffNum(array[i]);
					if ((int)iItemID == (int)num2)
					{
						num -= 1;
					}
					for (int j = i; j < GHeroUI.mMixUPStuffNumLabel.Length; j++)
					{
						if ((int)num2 == (int)array[j])
						{
							b += 1;
							if (num < b)
							{
								return false;
							}
						}
					}
				}
			}
		}
		array = null;
		return result;
	}
}
