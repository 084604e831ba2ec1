/*
 * Decodes the role group of server messages: HandleProtocol switches on Msg.SubNo and then reads
 * that message's fields from Msg.Value through the shared mPacket reader. The decoded values go
 * into the player state under GGameEngine.GameMgr (mostly mBaseType and the friend arrays), into
 * local save files held by GLoadFileMgr, or into message boxes started as coroutines on
 * GGameEngine.Mono. After the state changes, the matching UI classes are told to refresh. Several
 * branches share flags with the friend UI: for example ShowMsgNum is set when a friend is accepted
 * and is only consumed by the helper-list branch.
 */
using System;
using UnityEngine;
using P31RestKit;
using N_ItemData;
using N_SkillData;
using N_FriendData;
public static class GRoleData
{
	/// <summary>
	/// One reader instance serves every branch. Each GetBufTo* call is given ref Msg.Value, so
	/// within a case the calls must follow the order in which the fields sit in the message.
	/// </summary>
	private static TPacket mPacket = new TPacket();

	/// <summary>
	/// Msg is taken by reference, and every read passes ref Msg.Value, so the reader works on the
	/// message's own buffer. Sub-numbers that are not listed here fall out of the switch with
	/// nothing read.
	/// </summary>
	public static void HandleProtocol(ref TNetMsg Msg)//處理傳給客戶的訊息
	{
		switch (Msg.SubNo)
		{
			// The first byte says which single player field this message replaces, and each case
			// reads only its own fields. Selector values without a case (for example 6, 8, 9 or
			// 12) read nothing more and change nothing.
			case rCG_Role.Update:	// 32.1
				#region ##更新欄位##
				byte UpdateType = mPacket.GetBufToByte(ref Msg.Value);
				UnityEngine.Debug.Log("協定34_" + UpdateType);
				switch (UpdateType)
				{
					case 1:	// 等級經驗
						// The level is read as a word and then the experience as a dword, in that
						// order. Both values are stored before either UI refresh runs.
						GGameEngine.GameMgr.mBaseType.LV = mPacket.GetBufToWord(ref Msg.Value);
						GGameEngine.GameMgr.mBaseType.PlayerEXP = mPacket.GetBufToDWord(ref Msg.Value);
                        GNewMainUI.UpdateExp();
                        GNewMainUI.UpdateLV();
                        break;
                    case 2:	// 金錢
                        GGameEngine.GameMgr.mBaseType.Money = mPacket.GetBufToInt(ref Msg.Value);
                        GNewMainUI.UpdateMoney();
						break;
                    case 3:	//取得體力
                        GGameEngine.GameMgr.mBaseType.Stamina = mPacket.GetBufToWord(ref Msg.Value);
						GNewMainUI.UpdatemStamina();
						break;                        
                    case 4: // 修改人物背包
                        // The bag position on the wire is 1-based, so it must be at least 1. For
                        // example, 3 writes into HeroBag[2]. The item is deserialized straight
                        // into that array slot by reference.
                        UInt16 PlayerBagIndex = mPacket.GetBufToWord(ref Msg.Value);
						mPacket.GetBufToJSON<rItemType>(ref Msg.Value, ref GGameEngine.GameMgr.mBaseType.HeroBag[PlayerBagIndex - 1]);
                        // The UI is given the 1-based position, not the array index.
                        GHeroUI.UpdatePetSelectData(PlayerBagIndex);
                        break;
					case 5: // 人物成長值
						break;
                    case 7: // 紀錄關卡(戰鬥和圖鑑)
                        // The payload is a flag kind byte, a stage or book ID word, and a value
                        // byte. Only a value of 1 sets the flag; any other value clears it.
                        byte FlagType = mPacket.GetBufToByte(ref Msg.Value);
                        UInt16 SkyBoxYId = mPacket.GetBufToWord(ref Msg.Value);
                        byte Value = mPacket.GetBufToByte(ref Msg.Value);
                        bool isTrue = false;
						bool isHave = false;
                        if (Value == 1)
                            isTrue = true;

                        // Kind 1 updates only the handbook bitmap and triggers no UI refresh. Any
                        // other kind updates the common bitmap and then refreshes the lottery,
                        // stage and store screens.
                        if (FlagType == 1)
                        {
                            if (GGameEngine.GameMgr.mBaseType.HeroHandBookSF != null)
                            {
								GMark.Is(ref GGameEngine.GameMgr.mBaseType.HeroHandBookSF, SkyBoxYId, isTrue);
                            }
                        }
                        else
						{
							if (GGameEngine.GameMgr.mBaseType.CommonSF != null){
								//是否已經通關
								if (GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, SkyBoxYId))
									isHave = true;
								GMark.Is(ref GGameEngine.GameMgr.mBaseType.CommonSF, SkyBoxYId, isTrue);
							}
							// These refreshes run even when CommonSF is null, in which case isHave
							// stays false.
							GLotteryUI.CheckIsTakeReward();
							GLotteryUI.CheckRewardData();
							GLotteryUI.UpdateRewardTakeNum();
							GFightStageUI.CanOpenStoryWar(SkyBoxYId, isHave);
							GStoreUI.CheckBuyBigBag(SkyBoxYId);
                        }
                        break;
					case 10:
						// The time is read as a double and then stored before the main UI
						// recomputes its stamina timer.
						GGameEngine.GameMgr.mBaseType.StaminaUpdateTime = mPacket.GetBufToDouble(ref Msg.Value);
                        UnityEngine.Debug.Log(GGameEngine.GameMgr.mBaseType.StaminaUpdateTime);
						GNewMainUI.UpdateTime();
						break;
					case 11: //角色當前好友親密度
						GGameEngine.GameMgr.mBaseType.FriendlyValue=mPacket.GetBufToWord(ref Msg.Value);
						break;
					case 13: // 砂石
						// Two dwords arrive in order: the Real amount first, then the Fake amount.
						// The display refreshes only after both are stored.
						GGameEngine.GameMgr.mBaseType.GoldMoney.Real = mPacket.GetBufToDWord(ref Msg.Value);
						GGameEngine.GameMgr.mBaseType.GoldMoney.Fake = mPacket.GetBufToDWord(ref Msg.Value);
						GNewMainUI.UpdateMoneyPoint();
						UnityEngine.Debug.Log("34_1  GoldMoney" + GGameEngine.GameMgr.mBaseType.GoldMoney.Real + "+" + GGameEngine.GameMgr.mBaseType.GoldMoney.Fake);
						break;
					case 14: //重新整理購買背包上限次數
						// Position 0 is passed on purpose here, because no single bag slot
						// changed. Both the hero screen and the store receive it.
						GGameEngine.GameMgr.mBaseType.BuyHeroBagTimes = mPacket.GetBufToByte(ref Msg.Value);
						GHeroUI.UpdatePetSelectData(0);
						GStoreUI.CheckBuyBigBag(0);
						break;
					case 15:
						GGameEngine.GameMgr.mBaseType.BuyFriendTimes = mPacket.GetBufToByte(ref Msg.Value);
						break;
					case 16: // 修改道具背包
						// A byte count of 0 to 255 entries follows. Each entry is a 1-based byte
						// position plus an item, so position 1 fills ExtraItemBag[0].
						byte UpBagAmount = mPacket.GetBufToByte(ref Msg.Value);
						for (int i = 0; i < UpBagAmount; ++i)
						{
							byte ItemBagIndex = mPacket.GetBufToByte(ref Msg.Value);
							mPacket.GetBufToJSON<rExtraItem>(ref Msg.Value, ref GGameEngine.GameMgr.mBaseType.ExtraItemBag[ItemBagIndex - 1]);
						}
						// The refreshes run once, after all entries are applied, and not once per
						// entry.
						GNewMainUI.UpdateItemNum();
						GPvPStageUI.UpdatePvPTime();
						break;
					case 17:
						// Only the first friend whose ID matches is updated. If none matches, both
						// fields have still been consumed and nothing changes. The appear-time
						// refresh runs only when the friend is marked as used.
						int UpFriendID = mPacket.GetBufToInt(ref Msg.Value);
						byte UpFriendTodayUsed = mPacket.GetBufToByte(ref Msg.Value);
						for (int i = 0; i < GGameEngine.GameMgr.mBaseType.FriendList.Length; i++)
						{
							if (GGameEngine.GameMgr.mBaseType.FriendList[i].FriendManID == UpFriendID)
							{
								if (UpFriendTodayUsed==0)
								{
									GGameEngine.GameMgr.mBaseType.FriendList[i].TodayUsed = false;
								}
								else
								{
									GGameEngine.GameMgr.mBaseType.FriendList[i].TodayUsed = true;
									GNewMainUI.UpdateFriendAppearTime(UpFriendID);
								}
								break;
							}
						}
						break;
					//更改主隊伍
					case 18:
						GGameEngine.GameMgr.mBaseType.MainTeamIdx = mPacket.GetBufToByte(ref Msg.Value);
						break;
					case 19: // 累積砂石
						GGameEngine.GameMgr.mBaseType.GoldMoney.TotalPoint = mPacket.GetBufToDWord(ref Msg.Value);
						break;

					case 20:
						GGameEngine.GameMgr.mBaseType.InvitationNums = mPacket.GetBufToByte(ref Msg.Value);
						break;
					//MRS_SerialNumber
					case 21:
						// The dword is cast to int. In the default unchecked context, values above
						// int.MaxValue become negative.
						GGameEngine.GameMgr.mBaseType.MRS_SerialNumber = (int)mPacket.GetBufToDWord(ref Msg.Value);
                        UnityEngine.Debug.Log("MRS Serial:" + GGameEngine.GameMgr.mBaseType.MRS_SerialNumber);
						break;
					case 23://戰鬥關卡3倍速通關次數
						// The clear count and its update time (case 24) both trigger the same
						// stage-screen timer refresh.
						GGameEngine.GameMgr.mBaseType.FastClearTimes = mPacket.GetBufToByte(ref Msg.Value);
						GFightStageUI.UpdateTime();
						break;
					case 24://戰鬥關卡3倍速通關次數冷卻時間更新時間
						GGameEngine.GameMgr.mBaseType.FCT_UpdateTime = mPacket.GetBufToDouble(ref Msg.Value);
                        UnityEngine.Debug.Log("FCT_UpdateTime"+GGameEngine.GameMgr.mBaseType.FCT_UpdateTime);
						GFightStageUI.UpdateTime();
						break;
					case 25://角色現有名望
						GGameEngine.GameMgr.mBaseType.Renown=mPacket.GetBufToInt(ref Msg.Value);
                        UnityEngine.Debug.Log("PVP名望" + GGameEngine.GameMgr.mBaseType.Renown); break;
					case 26://角色現有積分
						// Unlike Renown in case 25, a change to Integration also re-checks the PvP
						// shop.
						GGameEngine.GameMgr.mBaseType.Integration=mPacket.GetBufToInt(ref Msg.Value);
                        UnityEngine.Debug.Log("PVP積分" + GGameEngine.GameMgr.mBaseType.Integration);
						GPvPStageUI.CheckPvPShop();	
						break;
					case 28: //Pvp挑戰剩餘次數
						GGameEngine.GameMgr.mBaseType.PvpChallengeTime = mPacket.GetBufToByte(ref Msg.Value);
                        UnityEngine.Debug.Log("PvP挑戰剩餘次數"+GGameEngine.GameMgr.mBaseType.PvpChallengeTime);
						GPvPStageUI.UpdatePvPTime();
						break;
					case 30://更新DynaFlag陣列
						// This index is used as-is, with no minus one. Unlike the bag positions
						// above, it is 0-based.
						int  _idx=mPacket.GetBufToInt(ref Msg.Value);
						
						ushort  _EvntID=mPacket.GetBufToWord(ref Msg.Value);
						ushort  _EvntStatus=mPacket.GetBufToWord(ref Msg.Value);
						GGameEngine.GameMgr.mBaseType.DynaFlag[_idx].EvntID= _EvntID;
						GGameEngine.GameMgr.mBaseType.DynaFlag[_idx].EvntStatus= _EvntStatus;
						break;
				}
				#endregion
				break;
            case rCG_Role.UpdateHeroBag:	// 32.2
				#region //更新人物背包數欄位
				// The payload layout depends on UpType. With 1, each entry is a word position
				// followed by an item. With any other value, each entry is only a word position,
				// and that slot is cleared.
				byte UpType = mPacket.GetBufToByte(ref Msg.Value);
                byte Amount = mPacket.GetBufToByte(ref Msg.Value);
                UInt16 UpBagIndex = 0;
                for (int i = 0; i < Amount; ++i)
                {
                    UpBagIndex = mPacket.GetBufToWord(ref Msg.Value);
					if (UpType == 1)
					{
						mPacket.GetBufToJSON<rItemType>(ref Msg.Value, ref GGameEngine.GameMgr.mBaseType.HeroBag[UpBagIndex - 1]);
						// The save-file records are keyed by the 1-based bag position and are only
						// created when missing. An existing new-pet mark or receive time therefore
						// survives a later update of the same slot. GetTime takes the server time
						// when the message is handled.
						if(GLoadFileMgr.pGetNewPetSavefile.GetRecordByID(UpBagIndex)==null)
						{
							rGetNewPetSaveType OneNewPetData = new rGetNewPetSaveType();
							OneNewPetData.ID = UpBagIndex;
							OneNewPetData.Index = UpBagIndex;
							GLoadFileMgr.pGetNewPetSavefile.AddData(UpBagIndex, OneNewPetData);
						}
						if(GLoadFileMgr.pGetPetTimeSaveFile.GetRecordByID(UpBagIndex)==null)
						{
							rGetPetTimeSaveType OneGetTimeData = new rGetPetTimeSaveType();
							OneGetTimeData.ID = UpBagIndex;
							OneGetTimeData.GetTime = GGameEngine.GameMgr.pServerTime;
							GLoadFileMgr.pGetPetTimeSaveFile.AddData(UpBagIndex,OneGetTimeData);
						}
						
					}
					else
					{
						// Clearing resets the slot to a fresh item and removes the slot's records
						// from three save files. DelData is keyed by the position as a string,
						// while the lookups use the number.
						GGameEngine.GameMgr.mBaseType.HeroBag[UpBagIndex - 1] = new rItemType();
						if(GLoadFileMgr.pGetNewPetSavefile.GetRecordByID(UpBagIndex)!=null)
						{
							GLoadFileMgr.pGetNewPetSavefile.DelData(UpBagIndex.ToString());
						}
						if(GLoadFileMgr.pGetPetTimeSaveFile.GetRecordByID(UpBagIndex)!=null)
						{
							GLoadFileMgr.pGetPetTimeSaveFile.DelData(UpBagIndex.ToString());
						}
						if(GLoadFileMgr.pPetBookSaveFile.GetRecordByID(UpBagIndex)!=null)
						{
							GLoadFileMgr.pPetBookSaveFile.DelData(UpBagIndex.ToString());
						}
					}
                }
				// The counters are recomputed after the loop. UpBagIndex holds the last position
				// processed; with Amount 0 it stays 0, so the hero screen is refreshed with 0.
				GNewMainUI.UpdateGetNewPetNum((UInt16)GLoadFileMgr.pGetNewPetSavefile.GetRecordAmount());
				GHeroUI.UpdateNewPetNum();
                GHeroUI.UpdatePetSelectData(UpBagIndex);
                break;
				#endregion
			case rCG_Role.Common:	//32.3
				#region //大家共用的
				// Rows are chosen by Type - 1 and columns by ResultNo, and the values are
				// string-table IDs. A 0 means no generic box is shown. For example, Type 1 with
				// ResultNo 2 shows text 51, while Type 1 with ResultNo 1 shows nothing here. Row
				// lengths are 9, 3, 7 and 3, so ResultNo must stay below its row's length.
				int[][] MessageStrIDs = new int[4][] {
					new int[]{ 0, 0, 51, 52, 53, 54, 0, 255, 55}, 
					new int[]{0, 0, 57},
					new int[]{0, 58, 59, 0, 0, 0, 262},
					new int[]{0,0,62}
				};

				// Type 5 carries no result byte. ResultNo then stays 0 for every check below, and
				// no generic box is looked up.
				byte Type = mPacket.GetBufToByte(ref Msg.Value);
				byte ResultNo = 0;
				
				if (Type != (byte)5)
				{
					ResultNo = mPacket.GetBufToByte(ref Msg.Value);
					if (MessageStrIDs[Type - 1][ResultNo] != 0)
					{
						GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(String.Empty, GLoadFileMgr.pStringsFile.GetTextByID(MessageStrIDs[Type - 1][ResultNo]),null,1,1));
					}
				}
				if (Type == (byte)1)
				{
					//朋友結果訊息
					if (ResultNo == 1)
					{
						// An AddResult of 1 shows text MessageStrIDs[0][8] (55), unless the main
						// UI is in the Fight function. Any other value reads one profile, which is
						// counted as one new request in both counters.
						byte AddResult = mPacket.GetBufToByte(ref Msg.Value);
						if (AddResult == 1)
						{
							if (GNewMainUI.GetFunKind() != GNewMainUI.FuncKind.Fight)
								//命運羈絆結果
								GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(String.Empty, GLoadFileMgr.pStringsFile.GetTextByID(MessageStrIDs[0][8]), new OnUIButtonEvent(GNewMainUI.AddFriendMsgClick),1, 1));
						}
						else
						{
							rMsgLeaderInfoType OneData;
							OneData = new rMsgLeaderInfoType();
							mPacket.GetBufToJSON<rMsgLeaderInfoType>(ref Msg.Value, ref OneData);
							GFriendUI.GetAddFriendInfo(OneData);
							GFriendUI.GetMsgNum(1);
							GNewMainUI.UpdateFriendLetterNewNum(1);
						}
					}
					else if (ResultNo == 6)
					{
						//有人加你好友回傳資訊
						byte amount = mPacket.GetBufToByte(ref Msg.Value);
						// All incoming profiles are read first. Any that match a pending request
						// are blanked and uncounted, and then all of the incoming profiles are
						// added and counted. For example, 3 arrive and 1 was already pending: the
						// counters go -1, then +3, for a net +2.
						rMsgLeaderInfoType[] OneData = new rMsgLeaderInfoType[amount];
						for (int i = 0; i < amount; i++)
						{
							mPacket.GetBufToJSON<rMsgLeaderInfoType>(ref Msg.Value, ref OneData[i]);
						}
						if (GFriendUI.mAskFriendData != null)
						{
							for(int i=0;i<amount;i++)
							{
								for(int k=0;k<GFriendUI.mAskFriendData.Length;k++)
								{
									if(OneData[i].ManID==GFriendUI.mAskFriendData[k].ManID)
									{
										GFriendUI.mAskFriendData[k]=new rMsgLeaderInfoType();
										GNewMainUI.UpdateFriendLetterNewNum(-1);
										GFriendUI.GetMsgNum(-1);
									}
								}
							}
						}
						
						GFriendUI.GetAddFriendInfo2(OneData, amount);
						GFriendUI.GetMsgNum(amount);
						GNewMainUI.UpdateFriendLetterNewNum(amount);

						OneData = null;
					}
				}
				else if (Type == (byte)rSC_Common.RC_AddFriendList)
				{
					//刪除好友成功
					if (ResultNo == 1)
					{
						//刪除好友成功
						int _ManID = mPacket.GetBufToInt(ref Msg.Value);

						// An ID of 0 marks an empty slot, as the later count of IDs > 0 shows.
						// Only the first match in each list is cleared.
						for (int i = 0; i < GGameEngine.GameMgr.mBaseType.FriendList.Length; i++)
						{
							if (GGameEngine.GameMgr.mBaseType.FriendList[i].FriendManID == _ManID)
							{
								GGameEngine.GameMgr.mBaseType.FriendList[i].FriendManID = 0;
								break;
							}
						}
						for (int i = 0; i < GGameEngine.GameMgr.mHelpFriendData.Length; i++)
						{
							if (GGameEngine.GameMgr.mHelpFriendData[i].FriendManID == _ManID)
							{
								UnityEngine.Debug.Log(_ManID + "刪除好友成功");
								GGameEngine.GameMgr.mHelpFriendData[i].FriendManID = 0;
								break;
							}
						}
						GFriendUI.UpdataNewFriendList();
						GNewMainUI.UpdateFriendDataNum();
						//找看看是否本地端全部是空的
						int _newval = 0;
						// This counts the helper slots that still hold a friend. The add-friend
						// button is created only when none remain and this client sent the
						// request. mIsSendMan is reset so the confirmation box appears only once.
						for (int i = 0; i < GGameEngine.GameMgr.mHelpFriendData.Length; i++)
						{
							if (GGameEngine.GameMgr.mHelpFriendData[i].FriendManID > 0)
							{
								_newval++;
							}
						}
						if (GFriendUI.mIsSendMan)
						{
							if (_newval == 0)
							{
								GFriendUI.CreateFriendBtn(0);
							}
							GFriendUI.mIsSendMan = false;
							GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(String.Empty, GLoadFileMgr.pStringsFile.GetTextByID(56), new OnUIButtonEvent(GNewMainUI.DelFriendMsgCheck),1, 1));
						}
					}
				}
				else if (Type == (byte)rSC_Common.RC_FriendReply)
				{
					if (ResultNo == 3)
					{
						//加入好友成功訊息
						int _ManID = mPacket.GetBufToInt(ref Msg.Value);
						ushort SetPos = mPacket.GetBufToWord(ref Msg.Value);

						// SetPos is 1-based, so 1 fills FriendList[0]. The new friend is also
						// recorded in the new-friend save file under its own ID.
						GGameEngine.GameMgr.mBaseType.FriendList[SetPos - 1].FriendManID = _ManID;
						rNewFrinedSaveFile _OneFrinedData = new rNewFrinedSaveFile();
						_OneFrinedData.ID = _ManID;
						_OneFrinedData.FriendID = _ManID;
						GLoadFileMgr.pNewFriendSaveFile.AddData(_ManID, _OneFrinedData);
						// Setting ShowMsgNum to 60 postpones the confirmation: the HelperMsgUpdata
						// branch below shows text 60 and then resets both flags. For the sender,
						// the letter counter goes -1 here and +1 below, for a net 0; for anyone
						// else it goes +1.
						if (GFriendUI.mIsSendMan)
						{
							GFriendUI.ReFreshAskFriendData(_ManID);
							GFriendUI.ShowMsgNum = 60;
							GNewMainUI.UpdateFriendLetterNewNum(-1);
						}
						GFriendUI.mNewFriendNum++;
						GNewMainUI.UpdateFriendLetterNewNum(1);
						//關注你的人少一個
						//更新友情幫幫忙的列表
						GGameEngine.GameMgr.pSocketMgr.Send_34_5_HelpFriend();
						GGameEngine.GameMgr.pSocketMgr.Send_34_6_Friend();
					}
					else if (ResultNo == 4)
					{
						//拒絕好友成功訊息
						int _ManID = mPacket.GetBufToInt(ref Msg.Value);
						// A refusal is acted on only when this client sent the request. mIsSendMan
						// is not reset in this branch.
						if (GFriendUI.mIsSendMan)
						{
							GFriendUI.ReFreshAskFriendData(_ManID);
							GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(String.Empty, GLoadFileMgr.pStringsFile.GetTextByID(61), new OnUIButtonEvent(GNewMainUI.DelFriendMsgCheck), 1,1));
							GNewMainUI.UpdateFriendLetterNewNum(-1);
						}
					}
				}
				else if (Type == (byte)rSC_Common.RC_SearchFriend)
				{
					if (ResultNo == 1)
					{
						//搜尋好友成功
						rMsgLeaderInfoType SearchFriend;
						SearchFriend = new rMsgLeaderInfoType();
						// The found profile is read only for ResultNo 1. For other results, no
						// profile bytes are read.
						mPacket.GetBufToJSON<rMsgLeaderInfoType>(ref Msg.Value, ref SearchFriend);
						GFriendUI.OpenSearchData(SearchFriend);
					}

				}
				else if (Type == (byte)rSC_Common.RC_DelHelpFriendInfo)
				{
					//删除左右輪轉的好友列表(重整)
					for (int i = 0; i < GGameEngine.GameMgr.mHelpFriendData.Length; i++)
					{
						GGameEngine.GameMgr.mHelpFriendData[i] = new rHelpFriendData();
						GGameEngine.GameMgr.mHelpFriendDataIdx[i] = 0;
					}
				}
				#endregion
				break;
			case rCG_Role.FriendMsgUpdata:	// 32.4
				#region //更新好友訊息
				// The table is indexed by Type2 - 1, so Type2 must be between 1 and 5. For
				// example, 2 shows text 64, and 3 or 4 show nothing.
				int[] MessageStrIDs2 = new int[5] { 63, 64, 0, 0, 65 };
				byte Type2 = mPacket.GetBufToByte(ref Msg.Value);
				if (MessageStrIDs2[Type2 - 1] != 0)
				{
					GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(String.Empty, GLoadFileMgr.pStringsFile.GetTextByID(MessageStrIDs2[Type2 - 1]),null,1,1));
				}
				if (Type2 == (byte)rAC_FriendMsgResult.RC_UA_Friend_Back)
				{
					GFriendUI.BackToTop();
				}
				else if (Type2 == (byte)rAC_FriendMsgResult.RC_Associate_Get_Letter)
				{
					byte AmountNum = mPacket.GetBufToByte(ref Msg.Value);
					rMailInfo[] mailInfo = new rMailInfo[AmountNum];
					for (int i = 0; i < AmountNum; i++)
					{
						mPacket.GetBufToJSON<rMailInfo>(ref  Msg.Value, ref  mailInfo[i]);
					}
					GNewMainUI.UpdateFriendLetterNewNum(AmountNum);
					GFriendUI.GetMsgNum(AmountNum);
					// New mail IDs continue from the current record count. For example, with 4
					// records and 3 new letters, the IDs are 4, 5 and 6, holding mailInfo[0], [1]
					// and [2].
					ushort _idxP = (ushort)GLoadFileMgr.pMailSaveFile.GetRecordAmount();
					int _idxEnd = _idxP + AmountNum;
					for (ushort i = _idxP; i < _idxEnd; i++)
					{
						rMailSaveType OneData = new rMailSaveType();
						OneData.ID = i;
						OneData.MailMsg = mailInfo[i - _idxP];
						GLoadFileMgr.pMailSaveFile.AddData(OneData.ID, OneData);
					}
					mailInfo = null;
				}
				#endregion
				break;
			case rCG_Role.FriendRotation:	//32.5
				#region //收到啟始的好友左右輪轉資訊
				// Every stranger slot is blanked first, so slots beyond Num stay empty. Each entry
				// is read as a dword ID, a name string, a double login time, a word level and an
				// item. Num must not exceed the array length.
				byte Num = mPacket.GetBufToByte(ref Msg.Value);
				//好友數量
				for (int i = 0; i < GGameEngine.GameMgr.mStrangeFriendData.Length; i++)
				{
					GGameEngine.GameMgr.mStrangeFriendData[i] = new rHelpFriendData();
					GGameEngine.GameMgr.mStrangeFriendDataIdx[i] = 0;
				}
				for (int i = 0; i < Num; i++)
				{
					GGameEngine.GameMgr.mStrangeFriendData[i].FriendManID = mPacket.GetBufToDWord(ref Msg.Value);
					GGameEngine.GameMgr.mStrangeFriendData[i].Name = (WideChar16)mPacket.GetBufToStr(ref Msg.Value);
					GGameEngine.GameMgr.mStrangeFriendData[i].LoginTime = mPacket.GetBufToDouble(ref Msg.Value);
					GGameEngine.GameMgr.mStrangeFriendData[i].FriendLv = mPacket.GetBufToWord(ref Msg.Value);
					mPacket.GetBufToJSON<rItemType>(ref Msg.Value, ref GGameEngine.GameMgr.mStrangeFriendData[i].Data);
				}
				GNewMainUI.UpdateStrangeFriendDataNum();
				#endregion
				break;
			case rCG_Role.HelperMsgUpdata://32.6
				#region	//更新友情幫幫忙的列表
				// The same entry layout as the branch above is used, but here the count is a word
				// instead of a byte. The whole helper list is reset before it is refilled.
				UInt16 _Amount = mPacket.GetBufToWord(ref Msg.Value);
				//好友數量
				for (int i = 0; i < GGameEngine.GameMgr.mHelpFriendData.Length; i++)
				{
					GGameEngine.GameMgr.mHelpFriendData[i] = new rHelpFriendData();
					GGameEngine.GameMgr.mHelpFriendDataIdx[i] = 0;
				}
				for (int i = 0; i < _Amount; i++)
				{
					GGameEngine.GameMgr.mHelpFriendData[i].FriendManID = mPacket.GetBufToDWord(ref Msg.Value);
					GGameEngine.GameMgr.mHelpFriendData[i].Name = (WideChar16)mPacket.GetBufToStr(ref Msg.Value);
					GGameEngine.GameMgr.mHelpFriendData[i].LoginTime = mPacket.GetBufToDouble(ref Msg.Value);
					GGameEngine.GameMgr.mHelpFriendData[i].FriendLv = mPacket.GetBufToWord(ref Msg.Value);
					mPacket.GetBufToJSON<rItemType>(ref Msg.Value, ref GGameEngine.GameMgr.mHelpFriendData[i].Data);
				}
				//更新UI
				GNewMainUI.UpdateFriendDataNum();
				GFriendUI.UpdataNewFriendList();
				//更新交友訊息UI
				if (GFriendUI.mIsSendMan && GFriendUI.ShowMsgNum == 60)
				{
					GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(String.Empty, GLoadFileMgr.pStringsFile.GetTextByID(GFriendUI.ShowMsgNum), new OnUIButtonEvent(GNewMainUI.AddFriendMsgClick),1, 1));
					GFriendUI.mIsSendMan = false;
					GFriendUI.ShowMsgNum = 0;
				}
				break;
            #endregion
			case rCG_Role.PlayLottery://32.8
				#region //抽獎獲得
				// The byte count is widened to a word. Exactly 1 reward plays the single
				// animation; any other count, including 0, uses the plural version.
				UInt16 RewordNum = (UInt16)mPacket.GetBufToByte(ref Msg.Value);
				
				rItemType[] GetItemType = new rItemType[RewordNum];
				for (int i = 0; i < RewordNum; i++)
				{
					mPacket.GetBufToJSON<rItemType>(ref Msg.Value, ref GetItemType[i]);
				}
				if (RewordNum == 1)
				{
					GGameEngine.Mono.StartCoroutine(GLotteryUI.PlayLottery(RewordNum, GetItemType[0]));
				}
				else
				{
					GGameEngine.Mono.StartCoroutine(GLotteryUI.PlayLottery_Plural(RewordNum, GetItemType));
				}
				GetItemType = null;
				break;
			#endregion
            case rCG_Role.MallResult:
				#region //Start_32.9
				byte CommonType = mPacket.GetBufToByte(ref Msg.Value);
				byte Checksum = mPacket.GetBufToByte(ref Msg.Value);

				// CommonType indexes this 11-entry table, so it must be between 0 and 10. The
				// looked-up text starts every message in this branch except Checksum 3.
				int[] _CommonType = new int[11] { 0, 66, 67, 68, 69, 70, 71, 72, 0, 367, 392 };
				String _Message = GLoadFileMgr.pStringsFile.GetTextByID(_CommonType[CommonType]);
				// If the store menu is open, its main panel is reactivated before any result box
				// appears.
				TActor _StoreUI = GGUIController.FindMenu("StoreUI");
				if (_StoreUI != null)
				{
					GStoreUI.SetMainPanelAct(true);
				}
				// Checksum 0 and 2 add different failure texts to the same box. 1 runs the
				// per-type success handling, 3 replaces the whole message with text 374, and any
				// other value shows nothing.
				switch (Checksum)
				{
					case 0:
					case 2://金額不足
						if (Checksum == 0)
							_Message += GLoadFileMgr.pStringsFile.GetTextByID(69);
						else
							_Message += GLoadFileMgr.pStringsFile.GetTextByID(322);
						GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(String.Empty,_Message, null, 1, 1));						
						break;
					case 1://成功
						switch (CommonType)
						{
							case (byte)rAC_MallResult.RC_RestoreStamina:
								_Message += GLoadFileMgr.pStringsFile.GetTextByID(185);
								GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(String.Empty, _Message, null, 1, 1));
								GNewMainUI.UpdatemStamina();
								break;
							case (byte)rAC_MallResult.RC_BuyHeroBag:
								_Message += GLoadFileMgr.pStringsFile.GetTextByID(70) + GLoadFileMgr.pStringsFile.GetTextByID(71);
								// The capacity shown is 20 + BuyHeroBagTimes * 5, using the stored
								// purchase count. For example, 2 purchases show 30.
								GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(String.Empty, _Message + (20 + (GGameEngine.GameMgr.mBaseType.BuyHeroBagTimes * 5)), new OnUIButtonEvent(GNewMainUI.GoToFightStage), 1, 1));
								break;
							case (byte)rAC_MallResult.RC_BuyFriend:
								// The capacity is the CurrFriend of the personal record for the
								// current level plus BuyFriendTimes * 5. If that level has no
								// record, no box appears.
								rPersonalType OneLvData = GLoadFileMgr.pPersonalFile.GetRecordByID(GGameEngine.GameMgr.mBaseType.LV);
								_Message += GLoadFileMgr.pStringsFile.GetTextByID(70) + GLoadFileMgr.pStringsFile.GetTextByID(72);
								if (OneLvData != null)
								{
									GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(String.Empty, _Message + (OneLvData.CurrFriend + (GGameEngine.GameMgr.mBaseType.BuyFriendTimes * 5)), null, 1, 1));
								}
								break;
							case (byte)rAC_MallResult.RC_ReviveForServer:
								// A successful revive shows no box. It only sends the follow-up
								// request.
								GGameEngine.GameMgr.pSocketMgr.Send_32_5_GameReviveForServer();
								break;
							case 9:
								_Message += GLoadFileMgr.pStringsFile.GetTextByID(185);
								GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(String.Empty, _Message, null, 1, 1));
								break;
							case 10:
								_Message += GLoadFileMgr.pStringsFile.GetTextByID(185);
								GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(String.Empty, _Message, null, 1, 1));
								GPvPStageUI.UpdatePvPTimeInFight();
								break;
						}
						break;
                    case 3: //砂石不夠
                        GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(String.Empty,GLoadFileMgr.pStringsFile.GetTextByID(374), null, 1, 1));
                        break;
                        
				}
				break;
			#endregion
			case rCG_Role.ChangeName:
				#region
				int[] _FeedbackText = new int[] { 73, 74 };
				// The result byte indexes a two-entry table, so only 0 and 1 are valid. The new
				// name is read and stored only on success, but the feedback box appears in either
				// case.
				ushort ResultN = mPacket.GetBufToByte(ref Msg.Value);
				if (ResultN == (byte)rAC_ChangeName.RC_Success)
				{
					GGameEngine.GameMgr.mBaseType.Name = (WideChar16)mPacket.GetBufToStr(ref Msg.Value);
					GNewMainUI.UpdatePlayerName();
				}
				GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(String.Empty, GLoadFileMgr.pStringsFile.GetTextByID(_FeedbackText[ResultN]), new OnUIButtonEvent(GOtherUI.ChangeNameMesClick),1, 1));
				break;
		#endregion
            case rCG_Role.InvitationMsg:
				#region
				// The action byte picks the path. On success, RC_GetSuccessfully stores the count,
				// shows text 301 and goes back, while RC_GetAlready stores the count silently. On
				// failure, the result byte (0 to 6) picks the text, and 0 shows none.
				int[] FeedBackText = new int[] { 0, 190, 191, 192, 193, 194, 301 };

				byte Action = mPacket.GetBufToByte(ref Msg.Value);
				byte ResultN2 = mPacket.GetBufToByte(ref Msg.Value);
				byte OwnInvitationNum = 0;

				if (Action == (byte)rSC_SetInvitationMsg.Succeed)//成功
				{
					if (ResultN2 == (byte)rAC_GetInvitationCode.RC_GetSuccessfully )
					{
						OwnInvitationNum = mPacket.GetBufToByte(ref Msg.Value);
						GGameEngine.GameMgr.mBaseType.InvitationNums = OwnInvitationNum;
                        if (FeedBackText[6] != 0)
                        {
						GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(String.Empty, GLoadFileMgr.pStringsFile.GetTextByID(FeedBackText[6]), null,1, 1));
                        }
                        GOtherUI.BackBtnClick(1);
					}
					else if(ResultN2 == (byte)rAC_GetInvitationCode.RC_GetAlready)
					{
						OwnInvitationNum = mPacket.GetBufToByte(ref Msg.Value);
						GGameEngine.GameMgr.mBaseType.InvitationNums = OwnInvitationNum;
					}
				}
				else if (Action == (byte)rSC_SetInvitationMsg.Fail)
				{
					if (FeedBackText[ResultN2] != 0)
					{
						GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(String.Empty, GLoadFileMgr.pStringsFile.GetTextByID((FeedBackText[ResultN2])), null,1, 1));
					}
				}
				break;
				#endregion
			case rCG_Role.PurchaseStatus://32.12
				#region 
				int[] CurrATextB = new int[] { 0, 337, 186, 187, 188, 189 };

				// The payload is a word result, a byte feedback and an int amount. The local Real
				// balance grows only when the result is RSuccessCurrA and the feedback is 0. For
				// example, 50 plus 100 gives 150, and the formatted text 365 is shown.
				ushort ResultC = mPacket.GetBufToWord(ref Msg.Value);
				byte FeedBackValue = mPacket.GetBufToByte(ref Msg.Value);
				int CostValue = mPacket.GetBufToInt(ref Msg.Value);
				if (ResultC == (ushort)rAC_PurchaseStatus.RSuccessCurrA && FeedBackValue == 0)
				{
					GGameEngine.GameMgr.mBaseType.GoldMoney.Real = GGameEngine.GameMgr.mBaseType.GoldMoney.Real+(UInt32)CostValue;
					Debug.Log("加值" + CostValue);
					GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(String.Empty, String.Format(GLoadFileMgr.pStringsFile.GetTextByID(365), CostValue), null, 1, 1));
				}
				// Feedback 0 maps to 0 and adds no second box, so a plain success shows only the
				// amount message. The feedback must be between 0 and 5.
				if (CurrATextB[FeedBackValue] != 0)
				{
					GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(String.Empty, GLoadFileMgr.pStringsFile.GetTextByID(CurrATextB[FeedBackValue]),null,1,1));
				}
				break;
			#endregion
			case rCG_Role.HonestyInformation://32.13
				#region 
				//AC_HonestyResult
				int[] FeedBackValue2 = new int[] { 0, 182, 183, 184 };
				// The result byte must be between 0 and 3, and 0 shows nothing.
				byte Value2 = mPacket.GetBufToByte(ref Msg.Value);
				if (FeedBackValue2[Value2] != 0)
				{
					GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(String.Empty, GLoadFileMgr.pStringsFile.GetTextByID((FeedBackValue2[Value2])),null,1, 1));
				}
				break;
			#endregion

			case rCG_Role.POSTMsgResult://32.14
				#region //POST送值的結果
				byte Result3 = mPacket.GetBufToByte(ref Msg.Value);
				// Only the success result is reported, and every other result is silent.
				if (Result3 == (byte)rAC_POSTMsgResult.PMR_Success)
				{
					GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(String.Empty, GLoadFileMgr.pStringsFile.GetTextByID(260),null,1,1));
				}
				break;
			#endregion

			case rCG_Role.GetMail://32.15
				#region//取得郵寄訊息
				// Serial numbers above 20000 are looked up in the thing file, and the rest in the
				// pet file. So 20001 is a thing and 20000 is a pet.
				UInt16 ItemSN = mPacket.GetBufToWord(ref Msg.Value);
				UInt16 Nums = mPacket.GetBufToWord(ref Msg.Value);
				TActor _OneMenuUI = GGUIController.FindMenu("System_Frame_One");
				string _MagStr = string.Empty;

				//找出道具是哪個道具
				if (ItemSN > 20000)
				{
					rThingType OneThingType = GLoadFileMgr.pThingFile.GetRecordByID(ItemSN);
					_MagStr = OneThingType.Name;
				}
				else
				{
					rPetType _OnePetData = GLoadFileMgr.pPetFile.GetRecordByID(ItemSN);
					_MagStr = _OnePetData.NAME;
				}
				
				//找出物件的名字與取得的訊息

				if (_OneMenuUI != null)
				{
					GMessageBoxUI.SetString(String.Format(GLoadFileMgr.pStringsFile.GetTextByID(297),_MagStr, Nums));
				}
				else
				{
					GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(String.Empty, String.Format(GLoadFileMgr.pStringsFile.GetTextByID(297), _MagStr, Nums),null,1,1));
				}

				break;
            ////////特價公告區域////////////
            case rCG_Role.PriceCutAnnouncement:
                {
                    // Each entry is a byte kind and a word pet ID. GetPet and WaitGetPet use text
                    // 312, evolution uses text 313, and any other kind leaves an empty line. All
                    // lines go to the main UI together.
                    byte Case = mPacket.GetBufToByte(ref Msg.Value);
                    String NpcName = mPacket.GetBufToStr(ref Msg.Value);
                    Byte PriceAmount = mPacket.GetBufToByte(ref Msg.Value);
                    String[] PriceParagraph = new String[PriceAmount];
                    for (int i = 0; i < PriceAmount; i++)
                    {
                        byte PetType = mPacket.GetBufToByte(ref Msg.Value);
                        ushort GetPetId = mPacket.GetBufToWord(ref Msg.Value);
                        rPetType _PetData = null;
                        _PetData = GLoadFileMgr.pPetFile.GetRecordByID(GetPetId);
                        PriceParagraph[i] = String.Empty;
                        switch (PetType)
                        {
                            case (byte)rSC_PriceCut.PCT_GetPet:
                            case (byte)rSC_PriceCut.PCT_WaitGetPet:
                                PriceParagraph[i] = String.Format(GLoadFileMgr.pStringsFile.GetTextByID(312), NpcName, _PetData.Rarity, _PetData.NAME);
                                
                                break;
                            case (byte)rSC_PriceCut.PCT_EvolutionPet:
                                PriceParagraph[i] = String.Format(GLoadFileMgr.pStringsFile.GetTextByID(313), NpcName, _PetData.Rarity, _PetData.NAME);
                                break;
                        }
                    }
                    GNewMainUI.AddMag(PriceParagraph);

                }
                break;
			#endregion
            case rCG_Role.DelLetterInfo:
                #region
                // The server's text is shown as it is, and only when it is not empty.
                String DLRecord = mPacket.GetBufToStr(ref Msg.Value);
				if (DLRecord != String.Empty)
				{
					GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_OneBtn(String.Empty,DLRecord, null,1,1));				
				}
                break;
			#endregion
            case rCG_Role.RC_RndShopUpdate:
				#region //軟起動更新時更新商店
                // The one visible effect is reactivating the store panel when the store menu is
                // open.
                byte UpdateResut = mPacket.GetBufToByte(ref Msg.Value);
                    TActor StoreUI = GGUIController.FindMenu("StoreUI");
                    if (StoreUI != null)
                    {
                        GStoreUI.SetMainPanelAct(true);
                    }
                break;
			#endregion

			case rCG_Role.FinalMRSData:
				byte _Amount2 = mPacket.GetBufToByte(ref Msg.Value);
				byte _FinalResult = 0;
				ushort _FinalMarkPoint = 0;
				// When a puzzle exists, the fight result is reported before the entries are read:
				// 0 for a win, 1 otherwise, with the current fight scene ID. bIsWin is cleared
				// after reporting, so a later message reports 1.
				if(Puzzle.Self!=null)
				{
					if(Puzzle.Self.bIsWin)
					{
							GGameEngine.GameMgr.pSocketMgr.Send_32_2_GameResult(0,GGameEngine.GameMgr.mBaseType.MRS.FightSceneID);
							Puzzle.Self.bIsWin=false;
					}
					else
					{
						GGameEngine.GameMgr.pSocketMgr.Send_32_2_GameResult(1,GGameEngine.GameMgr.mBaseType.MRS.FightSceneID);
					}
				}
				
				// Each entry is a word mark point and a byte result code, and they are only
				// logged.
				for (int i = 0; i < _Amount2; i++)
				{
					_FinalMarkPoint = mPacket.GetBufToWord(ref Msg.Value);
                    Debug.Log("aMarkPoint   = " + _FinalMarkPoint);
					_FinalResult = mPacket.GetBufToByte(ref Msg.Value);
					switch(_FinalResult)
					{
						case (byte)rSC_FinalMRSData.RC_Success://成功
							Debug.Log("1.成功");
							break;
						case (byte)rSC_FinalMRSData.RC_Fail_NoEffTime://失敗,已過有效時間
							Debug.Log("2.失敗,已過有效時間");
							break;
						case (byte)rSC_FinalMRSData.RC_Fail_NoMatchBattleNum://失敗,戰場編號有誤
							Debug.Log("3.失敗,戰場編號有誤");
							break;
						case (byte)rSC_FinalMRSData.RC_Fail_MarkPointRange://失敗,標記範圍有誤
							Debug.Log("4.失敗,標記範圍有誤");
							break;
						case (byte)rSC_FinalMRSData.RC_Fail_OpenUnknown://失敗,無法開啟此標記
							Debug.Log("5.失敗,無法開啟此標記");
							break;
						case (byte)rSC_FinalMRSData.RC_DONTOPEN://失敗,戰場未開放
							Debug.Log("6.失敗,戰場未開放");
							break;
						default:
							Debug.Log("其他問題");
							break;
					}
				}
				break;
			case rCG_Role.ActInformation:
				byte Type3 = mPacket.GetBufToByte(ref Msg.Value);
				byte LengthNum = mPacket.GetBufToByte(ref Msg.Value);
				// Type 1 fills the activity prize list. Types 0 and 2 fill the mission list, and 3
				// or above fills the diamond purchase list. The target list is cleared first, so
				// each message replaces its contents with LengthNum records.
				if (Type3 < 3)
				{
					rPrizeDataType arPrize;
					arPrize = new rPrizeDataType();
					if(Type3==1)
					{                        
						GGameEngine.GameMgr.mActPrizeData.Clear();
						for (int i = 0; i < LengthNum; i++)
						{
							mPacket.GetBufToJSON<rPrizeDataType>(ref Msg.Value, ref arPrize);
							GGameEngine.GameMgr.mActPrizeData.Add(arPrize);
						}
					}
					else
					{
						GGameEngine.GameMgr.mMissionData.Clear();
						for (int i = 0; i < LengthNum; i++)
						{
							mPacket.GetBufToJSON<rPrizeDataType>(ref Msg.Value, ref arPrize);
							GGameEngine.GameMgr.mMissionData.Add(arPrize);
						}
					}
					
				}
				else
				{
					rBuyDiamondDataType OneBuy;
					OneBuy = new rBuyDiamondDataType();

					GGameEngine.GameMgr.mBuyDiamondData.Clear();
					for (int i = 0; i < LengthNum; i++)
					{
						mPacket.GetBufToJSON<rBuyDiamondDataType>(ref Msg.Value, ref OneBuy);
						GGameEngine.GameMgr.mBuyDiamondData.Add(OneBuy);
					}
				}
				break;



		}


	}

}
