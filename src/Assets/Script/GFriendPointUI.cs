/*
 * Shows a panel about the player from GFightStageUI.mStrangeData, slides it in, and routes its
 * buttons. Finish_OpenMenu turns off multitouch and starts Init. Init caches the menu's objects in
 * static fields and fixes label fonts. It clones a pet button into each of the two child panels,
 * then shows and fills only the one chosen by GFightStageUI.CheckIsFriend() and registers the
 * click handlers. BtnClick slides the menu out and may send two socket messages. GoToNewMainUI
 * then starts the main UI and closes this menu. Free destroys the cached objects and nulls the
 * fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
	public static class GFriendPointUI
		{
			/// <summary>
			/// Static state shared by every method here. It stays set between openings until Free
			/// clears it.
			/// </summary>
			private static TActor mUIActor;
			private static GameObject mUI=null;
			private static GameObject mFriendPointUIObj;
			private static GameObject mAddFriendUIObj;
			private static GameObject mFriendIcon;
			private static GameObject mAddFriendIcon;
			public static void Finish_OpenMenu(TActor iUIActor)
			{
				Input.multiTouchEnabled = false;
				GGameEngine.Mono.StartCoroutine(Init(iUIActor));
			}
			public  static IEnumerator Init(TActor iUIActor)
			{			
				mUI = GGUIController.FindMenu("FriendPointUI").m_GameObject;
				// Parks the menu off screen at x = 1000; the tween at the end of Init slides it to
				// x = 0.
				mUI.LocalPostion(new Vector3(1000, 0f , -10));
				mUIActor = iUIActor;
				mFriendPointUIObj = mUI.FindChild("Friend").gameObject;
				// Both panels start hidden; the branch below re-enables exactly one of them.
				mFriendPointUIObj.SetActive(false); 
				mAddFriendUIObj = mUI.FindChild("Adventurer").gameObject;
				mAddFriendUIObj.SetActive(false); 
				mAddFriendUIObj.FindChild("Button_Sure/word_Sure").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
				mAddFriendUIObj.FindChild("Button_Cancel/word_Cancel").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
				mAddFriendUIObj.FindChild("word_Friend").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
				mAddFriendUIObj.FindChild("word_Frined+10").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
				mAddFriendUIObj.FindChild("word_Send").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();

				mFriendPointUIObj.FindChild("Button_Sure/word_Sure").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
				mFriendPointUIObj.FindChild("word_Friend").GetComponent<UILabel>().font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();

				// Each panel gets its own copy of the main UI's pet button. It is named PetBtn so
				// the FindChild("PetBtn") lookups further down return it.
				mFriendIcon = GameObject.Instantiate(GNewMainUI.mPetBtnObj ) as GameObject;
				mFriendIcon.name="PetBtn";
				mFriendPointUIObj.AddChild(mFriendIcon);
				mFriendIcon.LocalPostion(new Vector3(-176.3668f , 74.16604f , 0));
				mFriendIcon.LocalScale(new Vector3(1f,1f,1f));
				mFriendIcon.SetActive(true);
				
				mAddFriendIcon = GameObject.Instantiate(GNewMainUI.mPetBtnObj ) as GameObject;
				mAddFriendIcon.name="PetBtn";
				mAddFriendUIObj.AddChild(mAddFriendIcon);
				mAddFriendIcon.LocalPostion(new Vector3(-176.3668f , 74.16604f , 0));
				mAddFriendIcon.LocalScale(new Vector3(1f,1f,1f));
				mAddFriendIcon.SetActive(true);
				
				// True shows the Friend panel; false shows the Adventurer panel. Both branches
				// fill the same labels from mStrangeData.
				if(GFightStageUI.CheckIsFriend())
				{
					mFriendPointUIObj.SetActive(true); 
					UILabel aLabel = mFriendPointUIObj.FindChild("word_FriendTotal").GetComponent<UILabel>();
					aLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
					// Builds the text from string 200, a colon, the local FriendlyValue and a
					// fixed /10000. For example, a value of 350 reads "...:350/10000".
					aLabel.text = GLoadFileMgr.pStringsFile.GetTextByID(200) + ":" + GGameEngine.GameMgr.mBaseType.FriendlyValue + "/10000";
					
					DateTime aDateTime = GConverDateTime.ConverDateTime(GFightStageUI.mStrangeData.LoginTime);
					aLabel = mFriendPointUIObj.FindChild("word_playerInfo").GetComponent<UILabel>();
					aLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();					
					string aText =GLoadFileMgr.pStringsFile.GetTextByID(201) + ":"+ GFightStageUI.mStrangeData.Name + "\n";
					// The [fff799] ... [-] and [5bb1d8] ... [-] pairs are NGUI colour tags, so
					// only the level and the date are tinted.
					aText += GLoadFileMgr.pStringsFile.GetTextByID(159) + ":[fff799]"+ GFightStageUI.mStrangeData.FriendLv + "[-]\n";
					aText += GLoadFileMgr.pStringsFile.GetTextByID(202) + ":[5bb1d8]" + aDateTime.ToShortDateString()+"[-]";
					aLabel.text = aText;
					
					aLabel = mFriendPointUIObj.FindChild("word_Frined+10").GetComponent<UILabel>();
					aLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();

					// Hides the +10 label when mTodayIsUsed is set. The Adventurer panel below has
					// no such check.
					if(GFightStageUI.mTodayIsUsed)
					{
						aLabel.gameObject.SetActive(false);
					}	
					PetAttr aAttr = mFriendPointUIObj.FindChild("PetBtn").GetComponent<PetAttr>();
					// Passes the button's own current x and y, so it keeps its position while
					// taking the stranger's pet item, level and bonus values. The level is cast to
					// byte.
					aAttr.SetNpcAttr(aAttr.transform.localPosition.x, 
				                 aAttr.transform.localPosition.y,
				                 GFightStageUI.mStrangeData.Data.ItemID,
				                 (byte)GFightStageUI.mStrangeData.Data.ItemLV,
				                 GFightStageUI.mStrangeData.Data.HP_PlusValue,
				                 GFightStageUI.mStrangeData.Data.ATK_PlusValue,
				                 GFightStageUI.mStrangeData.Data.REV_PlusValue, null);		
					// Keeps x and y and sets z to -1.
					aAttr.LocalPostion(new Vector3(aAttr.transform.localPosition.x,
				                 aAttr.transform.localPosition.y,
				                 -1));		
					
				}
				else
				{	
					// Mirrors the Friend branch. The difference is that it leaves the +10 label
					// alone.
					mAddFriendUIObj.SetActive(true); 
					UILabel aLabel = mAddFriendUIObj.FindChild("word_FriendTotal").GetComponent<UILabel>();
					aLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();
					aLabel.text = GLoadFileMgr.pStringsFile.GetTextByID(200) + ":" + GGameEngine.GameMgr.mBaseType.FriendlyValue + "/10000";
					
					
					DateTime aDateTime = GConverDateTime.ConverDateTime(GFightStageUI.mStrangeData.LoginTime);
					aLabel = mAddFriendUIObj.FindChild("word_playerInfo").GetComponent<UILabel>();
					aLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent<UIFont>();					
					string aText =GLoadFileMgr.pStringsFile.GetTextByID(201) + ":"+ GFightStageUI.mStrangeData.Name + "\n";
					aText += GLoadFileMgr.pStringsFile.GetTextByID(159) + ":[fff799]"+ GFightStageUI.mStrangeData.FriendLv + "[-]\n";
					aText += GLoadFileMgr.pStringsFile.GetTextByID(202) + ":[5bb1d8]" + aDateTime.ToShortDateString()+"[-]";
					aLabel.text = aText;
					
					PetAttr aAttr = mAddFriendUIObj.FindChild("PetBtn").GetComponent<PetAttr>();
					aAttr.SetNpcAttr(aAttr.transform.localPosition.x, 
				                 aAttr.transform.localPosition.y,
				                 GFightStageUI.mStrangeData.Data.ItemID,
				                 (byte)GFightStageUI.mStrangeData.Data.ItemLV,
				                 GFightStageUI.mStrangeData.Data.HP_PlusValue,
				                 GFightStageUI.mStrangeData.Data.ATK_PlusValue,
				                 GFightStageUI.mStrangeData.Data.REV_PlusValue, null);		
					aAttr.LocalPostion(new Vector3(aAttr.transform.localPosition.x,
				                 aAttr.transform.localPosition.y,
				                 -1));		
					
				}
				
				// The byte payload is what BtnClick switches on. Friend Sure and Adventurer Cancel
				// both pass 0, and Adventurer Sure passes 1.
				mUIActor.OnUIClick("Friend/Button_Sure", BtnClick ,(byte)0);
				mUIActor.OnUIClick("Adventurer/Button_Sure", BtnClick ,(byte)1);
				mUIActor.OnUIClick("Adventurer/Button_Cancel", BtnClick ,(byte)0);

				// Waits 0.5 s before the 0.2 s slide in from x = 1000.
				yield return new WaitForSeconds(0.50f); 
				TweenPosition.Begin(mUI,0.2f,new Vector3(0, 0f ,-10));
			}
			public static void BtnClick(object iObject)
			{
				// The payload must be a boxed byte, as registered in Init. Unboxing any other type
				// throws InvalidCastException.
				byte aType=(byte)iObject;
				
				GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1, false, null));

				// Snaps the menu to x = 0, then tweens it back to x = 1000 over 0.2 s.
				mUI.LocalPostion(new Vector3(0, 0f ,-10));
				TweenPosition.Begin(mUI,0.2f,new Vector3(1000, 0f ,-10));
				if(aType==1)
				{
					// Only the Adventurer Sure button (payload 1) sends these two requests,
					// passing the stranger's FriendManID.
					GGameEngine.GameMgr.pSocketMgr.Send_34_3_FriendRelated((byte)1, (int)GFightStageUI.mStrangeData.FriendManID, 0);
					GGameEngine.GameMgr.pSocketMgr.Send_34_5_HelpFriend();
				}
				GGameEngine.Mono.StartCoroutine(GoToNewMainUI());
			}	
			
			public static IEnumerator GoToNewMainUI()
			{
				// The 0.35 s wait is longer than the 0.2 s slide out, so the tween finishes before
				// the main UI starts and the menu closes.
				yield return new WaitForSeconds(0.35f); 
				GNewMainUI.GNewMainUI_Start();
				GGUIController.CloseMenu("FriendPointUI");
			}
			/// <summary>
			/// Needs Init to have run first, because it reads mUIActor.m_GameObject and would throw
			/// if mUIActor were still null.
			/// </summary>
			public static void Free()
			{
				GameObject.Destroy(mUI);
				mUI=null;
				GameObject.Destroy(mUIActor.m_GameObject);
				mUIActor=null;
				GameObject.Destroy(mFriendPointUIObj);
				mFriendPointUIObj=null;
				GameObject.Destroy(mAddFriendUIObj);
				mAddFriendUIObj=null;
				GameObject.Destroy(mFriendIcon);
				mFriendIcon=null;
				GameObject.Destroy(mAddFriendIcon);
				mAddFriendIcon=null;
			}
		}
