/*
 * Slides the hero screen's panels into view for the current step and refreshes the team data used
 * by team editing. UIMoveIn switches on mStage to decide which panels are shown, hidden or tweened
 * in, and mFightIdx picks the sub-panel and title within each step. Stage 5 only rewrites mStage,
 * and stage 99 opens the confirm dialog. After the switch, the fight buttons are animated whenever
 * mStage is 1. UpdateEditTeam copies the main team number and the member indices of every owned
 * team into GHeroUI's flat buffer, and does nothing until mIsInitOver is set.
 */
using UnityEngine;


public static partial class GHeroUI
{
	public static void UIMoveIn()
	{
		// Hides the confirm UI on every call; only stage 99 turns it back on below.
		GNewMainUI.SetConfirmAct(false);
		switch (mStage)
		{
		// Stage 0 leaves through PvP: it sends the team change, hides this menu and hands control
		// to the PvP stage UI. The early return also skips the fight-button animation at the end.
		case 0:
		{
			Debug.Log("PvP離開組隊介面");
			GHeroUI.SendChangeTeam();
			GGUIController.HideMenu("HeroUI");
			GGameEngine.Mono.StartCoroutine(GPvPStageUI.UIMove(1));
			return;
		}
		case 1:
		{
			GHeroUI.mMainPanelObj.SetActive(true);
			GHeroUI.mEditTeamObj.SetActive(false);
			GHeroUI.mPetSelectObj.SetActive(false);
			GHeroUI.mMixUPObj.SetActive(false);
			GHeroUI.mPetMixObj.SetActive(false);
			// Fight index 1 pushes the edited team to the server; any other index reloads its data
			// instead.
			switch (GHeroUI.mFightIdx)
			{
			case 1:
			{
				GHeroUI.SendChangeTeam();
				break;
			}
			default:
			{
				GHeroUI.ResetDataWithFightIdx();
				break;
			}
			}
			GHeroUI.SetPetMixActText();
			TweenPosition.Begin(GHeroUI.mTitleObj, 0.2f, new Vector3(0f, -10.5873f, 0f));
			GHeroUI.mHeroClipPanel.transform.localPosition = new Vector3(0f, 0f, 0f);
			// Resets the hero list's scroll offset and clip window so the list starts unscrolled.
			GHeroUI.mHeroClipPanel.clipRange = new Vector4(0f, -47f, 650f, 560f);
			break;
		}
		case 2:
		{
			GHeroUI.mMainPanelObj.SetActive(false);
			GHeroUI.mEditTeamObj.SetActive(false);
			GHeroUI.mPetSelectObj.SetActive(false);
			GHeroUI.mMixUPObj.SetActive(false);
			GHeroUI.mPetMixObj.SetActive(false);
			switch (mFightIdx)
			{
			case 1:
			{
				GHeroUI.mPetSelectObj.SetActive(false);
				mEditTeamObj.SetActive(true);
				// PvP always edits the first team panel; otherwise the panel matching the 1-based
				// mNowTeamNo is shown. For example, team 3 maps to mEditTeamPanel[2].
				if (GNewMainUI.GetFunKind() == GNewMainUI.FuncKind.PvP)
				{
					for (int i = 0; i < GHeroUI.mTeamNum; i++)
					{
						if (i == 0)
						{
							GHeroUI.mEditTeamPanel[i].gameObject.SetActive(true);
							// The panel is placed 1000 units to the right so the 0.2s tween below
							// slides it in to x = 0.
							GHeroUI.mEditTeamPanel[i].LocalPostion(new Vector3(1000f, 0f, -5f));
						}
						else
						{
							GHeroUI.mEditTeamPanel[i].gameObject.SetActive(false);
						}
					}
					TweenPosition.Begin(GHeroUI.mEditTeamPanel[0].gameObject, 0.2f, new Vector3(0f, 0f, -5f));
				}
				else
				{
					for (int j = 0; j < GHeroUI.mTeamNum; j++)
					{
						if ((int)(j + 1) == (int)GHeroUI.mNowTeamNo)
						{
							GHeroUI.mEditTeamPanel[j].gameObject.SetActive(true);
							GHeroUI.mEditTeamPanel[j].LocalPostion(new Vector3(1000f, 0f, -5f));
						}
						else
						{
							GHeroUI.mEditTeamPanel[j].gameObject.SetActive(false);
						}
					}
					TweenPosition.Begin(GHeroUI.mEditTeamPanel[(int)GHeroUI.mNowTeamNo - 1].gameObject, 0.2f, new Vector3(0f, 0f, -5f));
				}
				// The reset button and title also start 1000 units off screen, at x = 1260 and x =
				// -1000, and tween to x = 260 and x = 0.
				GHeroUI.mEditTeamResetObj.LocalPostion(new Vector3(1260f, 262f, 0f));
				GHeroUI.mEditTeamTitleObj.LocalPostion(new Vector3(-1000f, -10.5873f, 0f));
				TweenPosition.Begin(GHeroUI.mEditTeamResetObj, 0.2f, new Vector3(260f, 262f, 0f));
				TweenPosition.Begin(GHeroUI.mEditTeamTitleObj, 0.2f, new Vector3(0f, -10.5873f, 0f));
				GHeroUI.SetSinglePetValue(0);
				GHeroUI.SetTeamTotalValue();
				break;
			}
			default:
			{
				GHeroUI.SetPetOrderByKind();
				GHeroUI.mPetSelectObj.SetActive(true);
				GHeroUI.ResetPetSelectIconPos();
				// Indices 4 and 6 are handled here; the inner switch below covers the rest, and
				// any index other than 2, 3 or 5 keeps the previous title.
				switch (mFightIdx)
				{
				case 4:
				{
					GHeroUI.mPetSellObj.SetActive(true);
					GHeroUI.mPetNumObj.SetActive(false);
					GHeroUI.UpdateBagNumLabelText(2);
					GHeroUI.mPetSelectTitleLabel.text = GLoadFileMgr.pStringsFile.GetTextByID(116);
					break;
				}
				case 6:
				{
					GHeroUI.mPetSellObj.SetActive(false);
					GHeroUI.mPetNumObj.SetActive(true);
					GHeroUI.mPetSelectTitleLabel.text = GLoadFileMgr.pStringsFile.GetTextByID(359);
					break;
				}
				default:
				{
					switch (GHeroUI.mFightIdx)
					{
					case 2:
					{
						GHeroUI.mPetMixObj.SetActive(false);
						GHeroUI.mPetSelectTitleLabel.text = GLoadFileMgr.pStringsFile.GetTextByID(117);
						break;
					}
					case 3:
					{
						GHeroUI.mPetSelectTitleLabel.text = GLoadFileMgr.pStringsFile.GetTextByID(118);
						break;
					}
					case 5:
					{
						GHeroUI.mPetSelectTitleLabel.text = GLoadFileMgr.pStringsFile.GetTextByID(119);
						break;
					}
					}
					GHeroUI.mPetSellObj.SetActive(false);
					GHeroUI.mPetNumObj.SetActive(true);
					// Builds the owned/bag-size label from two text entries with NGUI color tags,
					// followed by the counts mHavePetDataNum and mNowBagNum.
					string str2 = "[a5ff74]" + GLoadFileMgr.pStringsFile.GetTextByID(94) + "[-][ffffff]/";
					str2 = str2 + GLoadFileMgr.pStringsFile.GetTextByID(203) + "[-]       [a5ff74]";
					GHeroUI.mPetNumLabel1.text = string.Concat(new object[]
					{
						str2,
						GHeroUI.mHavePetDataNum,
						"[-][ffffff]/",
						GHeroUI.mNowBagNum,
						"[-]"
					});
					break;
				}
				}
				GHeroUI.mPetSelectTitleObj.LocalPostion(new Vector3(-1000f, -10.5873f, 0f));
				TweenPosition.Begin(GHeroUI.mPetSelectTitleObj, 0.2f, new Vector3(0f, -10.5873f, 0f));
				GHeroUI.mPetMainPanel.LocalPostion(new Vector3(1000f, 0f, 0f));
				TweenPosition.Begin(GHeroUI.mPetMainPanel.gameObject, 0.2f, new Vector3(0f, 0f, 0f));
				break;
			}
			}
			break;
		}
		case 3:
		{
			GHeroUI.mPetMixObj.SetActive(false);
			GHeroUI.mEditTeamObj.SetActive(false);
			GHeroUI.mMixUPObj.SetActive(false);
			GHeroUI.mPetSelectObj.SetActive(true);
			GHeroUI.SetPetOrderByKind();
			GHeroUI.ResetPetSelectIconPos();
			switch (GHeroUI.mFightIdx)
			{
			case 2:
			{
				// While mMixPetStage is 3, the sell bar replaces the count bar and the icon panel
				// uses the alternate offsets mIconPanelPosY2 and mIconCenterY2. Otherwise it uses
				// the default offsets.
				if ((int)GHeroUI.mMixPetStage == 3)
				{
					GHeroUI.mPetSellObj.SetActive(true);
					GHeroUI.mPetNumObj.SetActive(false);
					GHeroUI.mPetIconPanel.transform.localPosition = new Vector3(0f, GHeroUI.mIconPanelPosY2, 30f);
					GHeroUI.mPetIconPanel.clipRange = new Vector4(5f, GHeroUI.mIconCenterY2, 650f, 494f);
				}
				else
				{
					GHeroUI.mPetSellObj.SetActive(false);
					GHeroUI.mPetNumObj.SetActive(true);
					GHeroUI.mPetIconPanel.transform.localPosition = new Vector3(0f, GHeroUI.mIconPanelPosY, 30f);
					GHeroUI.mPetIconPanel.clipRange = new Vector4(5f, GHeroUI.mIconCenterY, 650f, 494f);
				}
				// Refresh is called only after both the position and the clip range have been set.
				GHeroUI.mPetIconPanel.Refresh();
				GHeroUI.mPetSelectTitleLabel.text = "英雄修練";
				GHeroUI.CalculateSelectMixEXP();
				break;
			}
			case 4:
			{
				GHeroUI.mPetSellObj.SetActive(true);
				GHeroUI.mPetNumObj.SetActive(false);
				GHeroUI.mPetIconPanel.transform.localPosition = new Vector3(0f, 0f, 30f);
				GHeroUI.mPetIconPanel.clipRange = new Vector4(5f, -39.5f, 650f, 494f);
				GHeroUI.mPetIconPanel.Refresh();
				GHeroUI.mPetSelectTitleLabel.text = GLoadFileMgr.pStringsFile.GetTextByID(116);
				break;
			}
			default:
			{
				// Indices other than 1 and 3 reach this branch with the title left unchanged, but
				// still get the default icon layout.
				switch (GHeroUI.mFightIdx)
				{
				case 1:
				{
					if (GNewMainUI.GetFunKind() == GNewMainUI.FuncKind.PvP)
					{
						GHeroUI.mPetSelectTitleLabel.text = "PVP" + GLoadFileMgr.pStringsFile.GetTextByID(120);
					}
					else
					{
						GHeroUI.mPetSelectTitleLabel.text = GLoadFileMgr.pStringsFile.GetTextByID(120);
					}
					break;
				}
				case 3:
				{
					GHeroUI.mPetSelectTitleLabel.text = GLoadFileMgr.pStringsFile.GetTextByID(118);
					break;
				}
				}
				GHeroUI.mPetSellObj.SetActive(false);
				GHeroUI.mPetNumObj.SetActive(true);
				GHeroUI.mPetIconPanel.transform.localPosition = new Vector3(0f, GHeroUI.mIconPanelPosY, 30f);
				GHeroUI.mPetIconPanel.clipRange = new Vector4(5f, GHeroUI.mIconCenterY, 650f, 494f);
				GHeroUI.mPetIconPanel.Refresh();
				break;
			}
			}
			GHeroUI.mPetSelectTitleObj.LocalPostion(new Vector3(-1000f, -10.5873f, 0f));
			TweenPosition.Begin(GHeroUI.mPetSelectTitleObj, 0.2f, new Vector3(0f, -10.5873f, 0f));
			GHeroUI.mPetMainPanel.LocalPostion(new Vector3(1000f, 0f, 0f));
			TweenPosition.Begin(GHeroUI.mPetMainPanel.gameObject, 0.2f, new Vector3(0f, 0f, 0f));
			break;
		}
		case 4:
		{
			GHeroUI.mPetSelectObj.SetActive(false);
			switch (GHeroUI.mFightIdx)
			{
			case 2:
			{
				GHeroUI.mPetMixObj.SetActive(true);
				GHeroUI.mPetMixTitleObj.LocalPostion(new Vector3(-1000f, -10.5873f, 0f));
				TweenPosition.Begin(GHeroUI.mPetMixTitleObj, 0.2f, new Vector3(0f, -10.5873f, 0f));
				GHeroUI.mPetMixMainPanelObj.LocalPostion(new Vector3(1000f, 0f, 0f));
				TweenPosition.Begin(GHeroUI.mPetMixMainPanelObj.gameObject, 0.2f, new Vector3(0f, 0f, 0f));
				GHeroUI.CheckMixCondition();
				break;
			}
			case 3:
			{
				GHeroUI.mMixUPObj.SetActive(true);
				GHeroUI.mMixUPTitleObj.LocalPostion(new Vector3(-1000f, -10.5873f, 0f));
				TweenPosition.Begin(GHeroUI.mMixUPTitleObj, 0.2f, new Vector3(0f, -10.5873f, 0f));
				GHeroUI.mMixUPMainPanel.LocalPostion(new Vector3(1000f, 0f, 0f));
				TweenPosition.Begin(GHeroUI.mMixUPMainPanel.gameObject, 0.2f, new Vector3(0f, 0f, 0f));
				break;
			}
			}
			break;
		}
		case 5:
		{
			// Stage 5 only selects the next step: team editing returns to stage 3, mixing returns
			// to 2 when mMixPetStage is 1 and to 3 otherwise, and all other indices return to 2.
			// No panels change here, and because mStage is never 1 afterwards, the fight buttons
			// are not animated either.
			switch (GHeroUI.mFightIdx)
			{
			case 1:
			{
				GHeroUI.mStage = 3;
				break;
			}
			case 2:
			{
				if ((int)GHeroUI.mMixPetStage == 1)
				{
					GHeroUI.mStage = 2;
				}
				else
				{
					GHeroUI.mStage = 3;
				}
				break;
			}
			default:
			{
				GHeroUI.mStage = 2;
				break;
			}
			}
			break;
		}
		case 99:
		{
			string title = string.Empty;
			GNewMainUI.SetConfirmAct(true);
			GNewMainUI.SetConfirmTitleAct(true);
			// An index outside 1–6 leaves the title empty.
			switch (GHeroUI.mFightIdx)
			{
			case 1:
			{
				if (GNewMainUI.GetFunKind() == GNewMainUI.FuncKind.PvP)
				{
					title = "PVP" + GLoadFileMgr.pStringsFile.GetTextByID(120);
				}
				else
				{
					title = GLoadFileMgr.pStringsFile.GetTextByID(120);
				}
				break;
			}
			case 2:
			{
				title = GLoadFileMgr.pStringsFile.GetTextByID(117);
				break;
			}
			case 3:
			{
				title = GLoadFileMgr.pStringsFile.GetTextByID(118);
				break;
			}
			case 4:
			{
				title = GLoadFileMgr.pStringsFile.GetTextByID(116);
				break;
			}
			case 5:
			{
				title = GLoadFileMgr.pStringsFile.GetTextByID(119);
				break;
			}
			case 6:
			{
				title = GLoadFileMgr.pStringsFile.GetTextByID(359);
				break;
			}
			}
			// For index 5, the message depends on whether a pet book save record exists for
			// mTempSelectIdx: text 227 is used when there is none and 228 when there is. Every
			// other index gets an empty message.
			if (GHeroUI.mFightIdx == 5)
			{
				rPetBookSaveType petBookSaveType = GLoadFileMgr.pPetBookSaveFile.GetRecordByID((int)GHeroUI.mTempSelectIdx);
				if (petBookSaveType == null)
				{
					GNewMainUI.OpenConfirmUI(GHeroUI.mSelectPetData, title, string.Empty, GLoadFileMgr.pStringsFile.GetTextByID(227), 0);
				}
				else
				{
					GNewMainUI.OpenConfirmUI(GHeroUI.mSelectPetData, title, string.Empty, GLoadFileMgr.pStringsFile.GetTextByID(228), 0);
				}
			}
			else
			{
				GNewMainUI.OpenConfirmUI(GHeroUI.mSelectPetData, title, string.Empty, string.Empty, 0);
			}
			break;
		}
		}
		if ((int)GHeroUI.mStage == 1)
		{
			GHeroUI.mHeroClipPanel.gameObject.SetActive(true);
			int k = 0;
			// At most six fight buttons are animated, even if mFightBtnNum is larger. Button k
			// sits at y = -25 - 100k and its tween lasts 0.1 + 0.02k seconds, so the buttons
			// arrive staggered. For example, k = 2 slides from (1000, -225) to (0, -225) over
			// 0.14s.
			while (k < GHeroUI.mFightBtnNum)
			{
				if (k >= 6)
				{
					break;
				}
				GHeroUI.mFightBtnObj[k].SetActive(true);
				GHeroUI.mFightBtnObj[k].transform.localPosition = new Vector3(1000f, -25f + (float)k * -100f, 0f);
				TweenPosition.Begin(GHeroUI.mFightBtnObj[k], 0.1f + (float)k * 0.02f, new Vector3(0f, -25f + (float)k * -100f, 0f));
				k++;
			}
		}
	}

	public static void UpdateEditTeam()
	{
		// Returns until initialisation has finished.
		if (!GHeroUI.mIsInitOver)
		{
			return;
		}
		// mNowTeamNo is taken as the main team number, which the edit panels above treat as
		// 1-based.
		GHeroUI.mNowTeamNo = GGameEngine.GameMgr.mBaseType.MainTeamIdx;
		// There are 5 base teams plus one per purchased team, each with exactly 5 member slots.
		// TeamMemIdxAy must hold that many teams, and mTempTeamIdxData at least five times as many
		// entries.
		for (int i = 0; i < (int)(5 + GGameEngine.GameMgr.mBaseType.BuyTeamTimes); i++)
		{
			for (int j = 0; j < 5; j++)
			{
				// Flattens team-major, so team i member j lands at i*5+j. For example, team 2
				// member 3 lands at index 13.
				GHeroUI.mTempTeamIdxData[i * 5 + j] = GGameEngine.GameMgr.mBaseType.TeamMemIdxAy[i].MemberIdxAy[j];
			}
		}
	}
}
