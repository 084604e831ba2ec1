/*
 * Runs the pet mix, pet mix-up and quality-plus screens of the hero UI. Button handlers send
 * requests through the socket manager, and coroutines play the effect sequences that follow.
 * SendMixPet sets mIsSendData so repeat clicks are ignored, and it stores the chosen HeroBag
 * entries in mTempStuffItemData, which the effect coroutines read to build pet icons. The three
 * Create coroutines clear mIsSendData at the end of a full run. CreateMixEffect and
 * CreatePowerUpEffect then chain into MixPetEffect or QualityEffect when mPetMixOKIdx is non-zero.
 * mMixPetIdxData, mTempSelectIdx and mPetMixOKIdx hold 1-based bag positions, where 0 means none;
 * that is why every bag access subtracts 1 after a > 0 check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static partial class GHeroUI
{
	/// <summary>
	/// iObject must be a boxed byte, because unboxing a boxed int or another numeric type throws
	/// InvalidCastException. Button kinds 1 and 3 start a mix. Independently, whenever mFightIdx is
	/// 3, a kind-2 request for mTempSelectIdx is also sent.
	/// </summary>
	public static void SendMixPet(object iObject)
	{
		// While a request or its effect sequence is in flight, further clicks are dropped here.
		// The flag is cleared by the effect coroutines or by the not-enough-gold path below.
		if (mIsSendData)
		{
			return;
		}
		byte aBtnKind = (byte)iObject;
		// The click sound plays for every button kind that gets past the guard, including kinds
		// that send nothing in the mix branch.
		GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(1, false, null));
		mIsSendData = true;
		// Kind 1 sends the mix request directly. Kind 3 pays first, using item 20008 from the
		// extra bag if one is held, otherwise gold.
		if (aBtnKind == 1 || aBtnKind == 3)
		{
			if (aBtnKind == 1)
			{
				GGameEngine.GameMgr.pSocketMgr.Send_35_2_PetMixData(1, mMixPetIdxData);
			}
			else
			{
				// itemBagIdx stores the slot as i + 1 so that 0 can mean not found. For example,
				// the first match at i = 2 gives itemBagIdx 3. Only the first slot with Quant > 0
				// is used.
				ushort itemBagIdx = 0;
				for (int i = 0; i < GGameEngine.GameMgr.mBaseType.ExtraItemBag.Length; i++)
				{
					if (GGameEngine.GameMgr.mBaseType.ExtraItemBag[i].ItemID == 20008 && GGameEngine.GameMgr.mBaseType.ExtraItemBag[i].Quant > 0)
					{
						itemBagIdx = (ushort)(i + 1);
						break;
					}
				}
				if (itemBagIdx > 0)
				{
					// All six mix indexes are passed along: position 0 is the main pet and
					// positions 1 to 5 are the materials, matching how CreateMixEffect reads
					// mTempStuffItemData.
					GGameEngine.GameMgr.pSocketMgr.Send_34_16_UseItem(itemBagIdx, 9, mMixPetIdxData[0], mMixPetIdxData[1], mMixPetIdxData[2], mMixPetIdxData[3], mMixPetIdxData[4], mMixPetIdxData[5]);
				}
				else
				{
					// Fake and Real are summed into one balance. The request is sent when that
					// balance is at least 30 or when flag 9 of CommonSF is marked.
					uint aGold = GGameEngine.GameMgr.mBaseType.GoldMoney.Fake + GGameEngine.GameMgr.mBaseType.GoldMoney.Real;
					if (aGold >= 30 || GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, 9))
					{
						GGameEngine.GameMgr.pSocketMgr.Send_34_9_SendInterFaceBuy(7, 1, mMixPetIdxData[0], mMixPetIdxData[1], mMixPetIdxData[2], mMixPetIdxData[3], mMixPetIdxData[4], mMixPetIdxData[5]);
					}
					else
					{
						// Nothing was sent, so the flag is reset and the method returns before
						// mIsShowMixEffect is set and before any entries are stored.
						GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox(string.Empty, GLoadFileMgr.pStringsFile.GetTextByID(125), GNewMainUI.GotoBuyStone));
						mIsSendData = false;
						return;
					}
				}
			}
			// mIsShowMixEffect allows CreateMixEffect to chain into MixPetEffect later. Each
			// position with a non-zero index takes its HeroBag entry. Positions with index 0 are
			// skipped and keep whatever they held before.
			mIsShowMixEffect = true;
			for (int j = 0; j < mMixPetIdxData.Length; j++)
			{
				if (mMixPetIdxData[j] > 0)
				{
					mTempStuffItemData[j] = GGameEngine.GameMgr.mBaseType.HeroBag[mMixPetIdxData[j] - 1];
				}
			}
		}
		// This runs after the mix branch and does not depend on the button kind. mIsSendData stays
		// set here, so the guard still blocks further clicks.
		if (mFightIdx == 3)
		{
			ushort[] iInfoArray = new ushort[1] { mTempSelectIdx };
			GGameEngine.GameMgr.pSocketMgr.Send_35_2_PetMixData(2, iInfoArray);
			if (mTempSelectIdx > 0)
			{
				mTempStuffItemData[0] = GGameEngine.GameMgr.mBaseType.HeroBag[mTempSelectIdx - 1];
			}
		}
	}

	/// <summary>
	/// iSuccessKind from 1 to 5 selects the resource names and the sound. Any other value leaves
	/// the names empty and the sound 0. For example, kind 2 loads "9_Bigsuccess", "EV04" and
	/// "Ev03_B" and plays sound 66. The main panel and title are hidden first and restored after
	/// the two waits.
	/// </summary>
	public static IEnumerator CreateMixEffect(byte iSuccessKind)
	{
		string aSuccessName = string.Empty;
		string aEvoName = string.Empty;
		string aEvoName2 = string.Empty;
		ushort aEvoSound = 0;
		GNewPlayerTeachUI.SetNewPlayerStage();
		GNewMainUI.MainPanelActive(false);
		mPetMixMainPanelObj.gameObject.SetActive(false);
		mPetMixTitleObj.SetActive(false);
		switch (iSuccessKind)
		{
		case 1:
			aSuccessName = "8_success";
			aEvoName = "EV03";
			aEvoName2 = "Ev03_A";
			aEvoSound = 65;
			break;
		case 2:
			aSuccessName = "9_Bigsuccess";
			aEvoName = "EV04";
			aEvoName2 = "Ev03_B";
			aEvoSound = 66;
			break;
		case 3:
			aSuccessName = "10_Super_success";
			aEvoName = "EV05";
			aEvoName2 = "Ev03_C";
			aEvoSound = 67;
			break;
		case 4:
			aSuccessName = "Extremely_success01";
			aEvoName = "EV05";
			aEvoName2 = "Ev03_C";
			aEvoSound = 86;
			break;
		case 5:
			aSuccessName = "Extremely_success02";
			aEvoName = "EV05";
			aEvoName2 = "Ev03_C";
			aEvoSound = 87;
			break;
		}
		// Only the main pet and material effects receive a DestroyThisTimed component with
		// destroyTime 4. The mix effect and success effect loaded here get none.
		mStuffMixEffect = RMS.Inst.ResLoad("Ev02_eff02");
		mSuccessEffect = RMS.Inst.ResLoad(aSuccessName);
		mMainPetEffect = RMS.Inst.ResLoad(aEvoName2);
		if (mMainPetEffect != null)
		{
			mMainPetEffect.AddComponent<DestroyThisTimed>();
			mMainPetEffect.GetComponent<DestroyThisTimed>().destroyTime = 4f;
		}
		mStuffPetEffect = RMS.Inst.ResLoad(aEvoName);
		if (mStuffPetEffect != null)
		{
			mStuffPetEffect.AddComponent<DestroyThisTimed>();
			mStuffPetEffect.GetComponent<DestroyThisTimed>().destroyTime = 4f;
		}
		mPetMixObj.AddChild(mSuccessEffect);
		mSuccessEffect.LocalPostion(new Vector3(0f, 0f, 0f));
		// Kind 1 is scaled 2x, kind 5 is scaled 1.4x, and kinds 2, 3 and 4 fall to 1.7x. Kinds 4
		// and 5 are also moved up by mSpacingPosX.
		if (iSuccessKind == 1)
		{
			mSuccessEffect.LocalScale(new Vector3(2f, 2f, 2f));
		}
		else if (iSuccessKind == 5)
		{
			mSuccessEffect.LocalScale(new Vector3(1.4f, 1.4f, 1.4f));
		}
		else
		{
			mSuccessEffect.LocalScale(new Vector3(1.7f, 1.7f, 1.7f));
		}
		if (iSuccessKind > 3)
		{
			mSuccessEffect.LocalPostion(new Vector3(0f, mSpacingPosX, 0f));
		}
		GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(aEvoSound, false, null));
		// The main pet icon uses mTempStuffItemData[0], so SendMixPet must have stored the main
		// pet before this coroutine runs.
		mMainPetEffect.FindChild("PetBtn").GetComponent<PetAttr>().SetNpcAttr(mMainPetEffect.transform.localPosition.x, mMainPetEffect.transform.localPosition.y, mTempStuffItemData[0].ItemID, 0, 0, 0, 0);
		mPetMixObj.AddChild(mMainPetEffect);
		mMainPetEffect.LocalPostion(new Vector3(0f, 0f, -20f));
		mMainPetEffect.LocalScale(new Vector3(1f, 1f, 1f));
		mMainPetEffect.SetActive(true);
		GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(51, false, null));
		// Child paths "01/PetBtn" to "05/PetBtn" are built as "0" + (i + 1) for the five material
		// positions 1 to 5 of mMixPetIdxData. A position holding 0 hides its icon instead of
		// reading mTempStuffItemData.
		for (int i = 0; i < 5; i++)
		{
			if (mMixPetIdxData[i + 1] == 0)
			{
				mStuffPetEffect.FindChild("0" + (i + 1) + "/PetBtn").gameObject.SetActive(false);
			}
			else
			{
				mStuffPetEffect.FindChild("0" + (i + 1) + "/PetBtn").GetComponent<PetAttr>().SetNpcAttr(mMainPetEffect.transform.localPosition.x, mMainPetEffect.transform.localPosition.y, mTempStuffItemData[i + 1].ItemID, 0, 0, 0, 0);
			}
		}
		mPetMixObj.AddChild(mStuffPetEffect);
		mStuffPetEffect.LocalPostion(new Vector3(0f, 0f, -20f));
		mStuffPetEffect.LocalScale(new Vector3(1f, 1f, 1f));
		mStuffPetEffect.SetActive(true);
		mPetMixObj.AddChild(mStuffMixEffect);
		mStuffMixEffect.LocalPostion(new Vector3(0f, 3.1536f, 0f));
		mStuffMixEffect.LocalScale(new Vector3(1f, 1f, 1f));
		// The effects are built hidden. After 3 seconds the mix and success effects are switched
		// on, and after 4 more seconds the panel returns, so the whole sequence takes about 7
		// seconds.
		yield return new WaitForSeconds(3f);
		mStuffMixEffect.SetActive(true);
		mSuccessEffect.SetActive(true);
		yield return new WaitForSeconds(4f);
		mPetMixMainPanelObj.gameObject.SetActive(true);
		mPetMixTitleObj.SetActive(true);
		// The follow-up runs only when a mix button set mIsShowMixEffect and mPetMixOKIdx is
		// non-zero. mIsShowMixEffect is not reset here.
		if (mIsShowMixEffect && mPetMixOKIdx > 0)
		{
			GGameEngine.Mono.StartCoroutine(MixPetEffect(mPetMixOKIdx));
		}
		// Clearing the flag only now means clicks during the roughly 7-second sequence are
		// ignored.
		mIsSendData = false;
		yield break;
	}

	/// <summary>
	/// Both mPetMixOKIdx and the pet record for mTempStuffItemData[0] must be present. If either is
	/// missing, the coroutine only logs and ends, leaving mIsSendData and the panels as they are.
	/// </summary>
	public static IEnumerator CreateMixUPEffect()
	{
		if (mPetMixOKIdx == 0)
		{
			Debug.Log("合成寵物Idx是0");
		}
		else
		{
			rPetType aPetData = GLoadFileMgr.pPetFile.GetRecordByID(mTempStuffItemData[0].ItemID);
			if (aPetData == null)
			{
				Debug.Log("轉生寵物資料是空的");
			}
			else
			{
				GNewMainUI.MainPanelActive(false);
				mMixUPTitleObj.SetActive(false);
				mMixUPMainPanel.gameObject.SetActive(false);
				// The rarity-dependent egg effect name comes from GetPetEggType and is loaded
				// further down as mPetLvTypeEffect.
				string aPetEggColor = GNewMainUI.GetPetEggType(aPetData.Rarity);
				// The five material icons come from the pet record's evolution material IDs, not
				// from mMixPetIdxData. A zero ID hides its slot in the loop below.
				ushort[] aEvoID = new ushort[5] { aPetData.EvolutionMaterial_ID1, aPetData.EvolutionMaterial_ID2, aPetData.EvolutionMaterial_ID3, aPetData.EvolutionMaterial_ID4, aPetData.EvolutionMaterial_ID5 };
				mStuffDownEffect = RMS.Inst.ResLoad("Ev01_eff01");
				mMidSwirlEffect = RMS.Inst.ResLoad("Ev02_eff01");
				if (mMidSwirlEffect != null)
				{
					mMidSwirlEffect.AddComponent<DestroyThisTimed>();
					mMidSwirlEffect.GetComponent<DestroyThisTimed>().destroyTime = 5f;
				}
				mStuffMixEffect = RMS.Inst.ResLoad("Ev02_eff02");
				mOpenEggEffect = RMS.Inst.ResLoad("15_spectrum");
				if (mOpenEggEffect != null)
				{
					mOpenEggEffect.AddComponent<DestroyThisTimed>();
					mOpenEggEffect.GetComponent<DestroyThisTimed>().destroyTime = 2.8f;
				}
				mMixUPObj.AddChild(mOpenEggEffect);
				mOpenEggEffect.LocalPostion(new Vector3(0f, 0f, -20f));
				mOpenEggEffect.LocalScale(new Vector3(1f, 1f, 1f));
				mPetLvTypeEffect = RMS.Inst.ResLoad(aPetEggColor);
				if (mPetLvTypeEffect != null)
				{
					mPetLvTypeEffect.AddComponent<DestroyThisTimed>();
					mPetLvTypeEffect.GetComponent<DestroyThisTimed>().destroyTime = 3f;
				}
				mMixUPObj.AddChild(mPetLvTypeEffect);
				mPetLvTypeEffect.LocalPostion(new Vector3(0f, 0f, -20f));
				mPetLvTypeEffect.LocalScale(new Vector3(1f, 1f, 1f));
				mStuffPetEffect = RMS.Inst.ResLoad("EV06");
				if (mStuffPetEffect != null)
				{
					mStuffPetEffect.AddComponent<DestroyThisTimed>();
					mStuffPetEffect.GetComponent<DestroyThisTimed>().destroyTime = 4f;
				}
				GameObject aHeroObj = mMixUPObj.FindChild("Hero").gameObject;
				if (aHeroObj == null)
				{
					yield break;
				}
				// The hero picture sits at the pet's Height, and its scale is set to the texture's
				// pixel width and height so the image is drawn at its native size.
				aHeroObj.transform.localPosition = new Vector3(0f, aPetData.Height, -3f);
				UITexture aTexture = aHeroObj.GetComponent<UITexture>();
				if (aTexture == null)
				{
					yield break;
				}
				aTexture.mainTexture = GGameEngine.GameMgr.GetFigurePic(aPetData.Photo);
				// Unity's UnloadUnusedAssets is asked to unload assets that are no longer
				// referenced, which can include the picture this texture held before.
				Resources.UnloadUnusedAssets();
				if (aTexture.mainTexture != null)
				{
					aHeroObj.transform.localScale = new Vector3(aTexture.mainTexture.width, aTexture.mainTexture.height, 0f);
				}
				mMixUPObj.AddChild(mMidSwirlEffect);
				mMidSwirlEffect.LocalPostion(new Vector3(0f, 0f, -20f));
				mMidSwirlEffect.LocalScale(new Vector3(1f, 1f, 1f));
				aHeroObj.SetActive(true);
				GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(74, false, null));
				mMidSwirlEffect.SetActive(true);
				for (int i = 0; i < 5; i++)
				{
					if (aEvoID[i] == 0)
					{
						mStuffPetEffect.FindChild("0" + (i + 1) + "/PetBtn").gameObject.SetActive(false);
					}
					else
					{
						mStuffPetEffect.FindChild("0" + (i + 1) + "/PetBtn").GetComponent<PetAttr>().SetNpcAttr(0f, 0f, aEvoID[i], 0, 0, 0, 0);
					}
				}
				mMixUPObj.AddChild(mStuffPetEffect);
				mStuffPetEffect.LocalPostion(new Vector3(0f, 0f, -20f));
				mStuffPetEffect.LocalScale(new Vector3(1f, 1f, 1f));
				mStuffPetEffect.SetActive(true);
				mMixUPObj.AddChild(mStuffDownEffect);
				mStuffDownEffect.LocalPostion(new Vector3(0f, 0f, -20f));
				mStuffDownEffect.LocalScale(new Vector3(1f, 1f, 1f));
				mStuffDownEffect.SetActive(true);
				mMixUPObj.AddChild(mStuffMixEffect);
				mStuffMixEffect.LocalPostion(new Vector3(0f, 0f, -20f));
				mStuffMixEffect.LocalScale(new Vector3(1f, 1f, 1f));
				// Timeline: after 2 seconds the mix effect appears. After 1 more second the hero
				// picture is hidden and the rarity effect shown. After 3 more seconds the egg-open
				// effect plays. After a final 2.8 seconds the screen closes, about 8.8 seconds in
				// all.
				yield return new WaitForSeconds(2f);
				mStuffMixEffect.SetActive(true);
				yield return new WaitForSeconds(1f);
				aHeroObj.SetActive(false);
				mPetLvTypeEffect.SetActive(true);
				yield return new WaitForSeconds(3f);
				mOpenEggEffect.SetActive(true);
				yield return new WaitForSeconds(2.8f);
				// Once the sequence ends, SendChangeTeam and ResetDataWithFightIdx run before the
				// info panel opens for bag slot mPetMixOKIdx, and the send flag is cleared last.
				SendChangeTeam();
				ResetDataWithFightIdx();
				GNewMainUI.OpenSelectPetInfo(GGameEngine.GameMgr.mBaseType.HeroBag[mPetMixOKIdx - 1]);
				mMixUPTitleObj.SetActive(true);
				GNewMainUI.MainPanelActive(true);
				mIsSendData = false;
			}
		}
	}

	/// <summary>
	/// The first set of labels is filled from the current values of mQualityIconAttrObj. The second
	/// set is hidden here and revealed by QualityEffect only for stats that rose. Kinds 3, 4 and 5
	/// share one effect set, and any other kind leaves the names empty.
	/// </summary>
	public static IEnumerator CreatePowerUpEffect(byte iSuccessKind)
	{
		string aSuccessName = string.Empty;
		string aEvoName = string.Empty;
		string aEvoName2 = string.Empty;
		ushort aEvoSound = 0;
		GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(51, false, null));
		mUp1Hp_Label.text = mQualityIconAttrObj.GetHP().ToString();
		mUp1Atk_Label.text = mQualityIconAttrObj.GetAtk().ToString();
		mUp1REV_Label.text = mQualityIconAttrObj.GetRcv().ToString();
		mUp2Hp_Label.gameObject.SetActive(false);
		mUp2Atk_Label.gameObject.SetActive(false);
		mUp2REV_Label.gameObject.SetActive(false);
		switch (iSuccessKind)
		{
		case 1:
			aEvoName = "Stre01";
			aEvoName2 = "StreA";
			aEvoSound = 65;
			break;
		case 2:
			aEvoName = "Stre02";
			aEvoName2 = "StreB";
			aEvoSound = 66;
			break;
		case 3:
		case 4:
		case 5:
			aEvoName = "Stre03";
			aEvoName2 = "StreC";
			aEvoSound = 67;
			break;
		}
		mStuffMixEffect = RMS.Inst.ResLoad("Ev02_eff02");
		mMainPetEffect = RMS.Inst.ResLoad(aEvoName2);
		if (mMainPetEffect != null)
		{
			mMainPetEffect.AddComponent<DestroyThisTimed>();
			mMainPetEffect.GetComponent<DestroyThisTimed>().destroyTime = 4f;
		}
		mStuffPetEffect = RMS.Inst.ResLoad(aEvoName);
		if (mStuffPetEffect != null)
		{
			mStuffPetEffect.AddComponent<DestroyThisTimed>();
			mStuffPetEffect.GetComponent<DestroyThisTimed>().destroyTime = 4f;
		}
		mQualityUpObj.AddChild(mMainPetEffect);
		mMainPetEffect.LocalPostion(new Vector3(0f, 0f, -20f));
		mMainPetEffect.LocalScale(new Vector3(1f, 1f, 1f));
		mMainPetEffect.SetActive(true);
		mQualityUpObj.AddChild(mStuffPetEffect);
		mStuffPetEffect.LocalPostion(new Vector3(0f, 0f, -20f));
		mStuffPetEffect.LocalScale(new Vector3(1f, 1f, 1f));
		mStuffPetEffect.SetActive(true);
		mQualityUpObj.AddChild(mStuffMixEffect);
		mStuffMixEffect.LocalPostion(new Vector3(0f, 3.1536f, 0f));
		mStuffMixEffect.LocalScale(new Vector3(1f, 1f, 1f));
		// After the 3-second wait the mix effect is shown. QualityEffect is started only when
		// mPetMixOKIdx is non-zero, and the flag is cleared either way.
		yield return new WaitForSeconds(3f);
		mStuffMixEffect.SetActive(true);
		if (mPetMixOKIdx > 0)
		{
			GGameEngine.Mono.StartCoroutine(QualityEffect(mPetMixOKIdx));
		}
		mIsSendData = false;
		yield break;
	}

	/// <summary>
	/// The old plus values are captured before mMainMixPetData is replaced by bag slot iIdx - 1,
	/// and their differences drive everything below.
	/// </summary>
	public static IEnumerator QualityEffect(ushort iIdx)
	{
		float aRunSecond = 3f;
		SetMixEffectActive(false);
		mMixOracleExpSlider.gameObject.SetActive(false);
		mMixExpTweenAlpha.enabled = false;
		// Subtracting two bytes gives an int in C#, so a stat that fell yields a negative
		// difference. Only differences greater than 0 count as a rise.
		byte aNowHpPlus = mMainMixPetData.HP_AttrPlusValue;
		byte aNowAtkPlus = mMainMixPetData.ATK_AttrPlusValue;
		byte aNowRevPlus = mMainMixPetData.REV_AttrPlusValue;
		mMainMixPetData = GGameEngine.GameMgr.mBaseType.HeroBag[iIdx - 1];
		Debug.Log("HpPlus 增加 " + (mMainMixPetData.HP_AttrPlusValue - aNowHpPlus));
		Debug.Log("AtkPlus 增加 " + (mMainMixPetData.ATK_AttrPlusValue - aNowAtkPlus));
		Debug.Log("RevPlus 增加 " + (mMainMixPetData.REV_AttrPlusValue - aNowRevPlus));
		GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(55, false, null));
		// The 3-second loop shows arrow 0 at once, arrow 1 when 2 seconds or less remain, and
		// arrow 2 when 1 second or less remains, but only for stats that rose. Clamping to 0 is
		// what lets the != 0 condition end the loop. For example, 0.3 minus a 0.4 frame gives
		// -0.1, which is clamped to 0.
		while (aRunSecond != 0f)
		{
			aRunSecond -= Time.deltaTime;
			if (mMainMixPetData.HP_AttrPlusValue - aNowHpPlus > 0)
			{
				mHPArrow[0].gameObject.SetActive(true);
			}
			if (mMainMixPetData.ATK_AttrPlusValue - aNowAtkPlus > 0)
			{
				mAtkArrow[0].gameObject.SetActive(true);
			}
			if (mMainMixPetData.REV_AttrPlusValue - aNowRevPlus > 0)
			{
				mRevrrow[0].gameObject.SetActive(true);
			}
			if (aRunSecond <= 2f)
			{
				if (mMainMixPetData.HP_AttrPlusValue - aNowHpPlus > 0)
				{
					mHPArrow[1].gameObject.SetActive(true);
				}
				if (mMainMixPetData.ATK_AttrPlusValue - aNowAtkPlus > 0)
				{
					mAtkArrow[1].gameObject.SetActive(true);
				}
				if (mMainMixPetData.REV_AttrPlusValue - aNowRevPlus > 0)
				{
					mRevrrow[1].gameObject.SetActive(true);
				}
			}
			if (aRunSecond <= 1f)
			{
				if (mMainMixPetData.HP_AttrPlusValue - aNowHpPlus > 0)
				{
					mHPArrow[2].gameObject.SetActive(true);
				}
				if (mMainMixPetData.ATK_AttrPlusValue - aNowAtkPlus > 0)
				{
					mAtkArrow[2].gameObject.SetActive(true);
				}
				if (mMainMixPetData.REV_AttrPlusValue - aNowRevPlus > 0)
				{
					mRevrrow[2].gameObject.SetActive(true);
				}
			}
			if (aRunSecond <= 0f)
			{
				aRunSecond = 0f;
			}
			yield return new WaitForEndOfFrame();
		}
		// All three arrows of every stat are hidden again once the animation ends.
		for (int i = 0; i < 3; i++)
		{
			mHPArrow[i].gameObject.SetActive(false);
			mAtkArrow[i].gameObject.SetActive(false);
			mRevrrow[i].gameObject.SetActive(false);
		}
		if (mMainMixPetData.HP_AttrPlusValue - aNowHpPlus > 0)
		{
			mUp2Hp_Label.gameObject.SetActive(true);
			// The new value shown is the current value plus the rise times 10 for HP, 5 for ATK
			// and 3 for REV. For example, HP 500 with plus going from 4 to 6 shows 520. These
			// labels are computed before SetPlusAttr gives the icon the new plus values.
			mUp2Hp_Label.text = (mQualityIconAttrObj.GetHP() + (mMainMixPetData.HP_AttrPlusValue - aNowHpPlus) * 10).ToString();
		}
		if (mMainMixPetData.ATK_AttrPlusValue - aNowAtkPlus > 0)
		{
			mUp2Atk_Label.gameObject.SetActive(true);
			mUp2Atk_Label.text = (mQualityIconAttrObj.GetAtk() + (mMainMixPetData.ATK_AttrPlusValue - aNowAtkPlus) * 5).ToString();
		}
		if (mMainMixPetData.REV_AttrPlusValue - aNowRevPlus > 0)
		{
			mUp2REV_Label.gameObject.SetActive(true);
			mUp2REV_Label.text = (mQualityIconAttrObj.GetRcv() + (mMainMixPetData.REV_AttrPlusValue - aNowRevPlus) * 3).ToString();
		}
		mQualityIconAttrObj.SetPlusAttr(mMainMixPetData.HP_AttrPlusValue, mMainMixPetData.ATK_AttrPlusValue, mMainMixPetData.REV_AttrPlusValue);
		// The bars show each plus value divided by 99, so 99 fills a bar and 33 gives about 0.333.
		if (mMainMixPetData.HP_AttrPlusValue > 0)
		{
			mHpSprite.sliderValue = (float)(int)mMainMixPetData.HP_AttrPlusValue / 99f;
		}
		else
		{
			mHpSprite.sliderValue = 0f;
		}
		if (mMainMixPetData.ATK_AttrPlusValue > 0)
		{
			mAtkSprite.sliderValue = (float)(int)mMainMixPetData.ATK_AttrPlusValue / 99f;
		}
		else
		{
			mAtkSprite.sliderValue = 0f;
		}
		if (mMainMixPetData.REV_AttrPlusValue > 0)
		{
			mRevSprite.sliderValue = (float)(int)mMainMixPetData.REV_AttrPlusValue / 99f;
		}
		else
		{
			mRevSprite.sliderValue = 0f;
		}
		yield break;
	}

	/// <summary>
	/// An ItemID of 0 means an empty slot and returns before the panel is shown. Later early
	/// returns happen after the panel is activated, leaving it visible with its earlier contents.
	/// </summary>
	public static void OpenQualityPetInfo(rItemType iItemType)
	{
		if (iItemType.ItemID == 0)
		{
			return;
		}
		mQualityUpObj.SetActive(true);
		rPetType aPetData = GLoadFileMgr.pPetFile.GetRecordByID(iItemType.ItemID);
		if (aPetData == null)
		{
			return;
		}
		GameObject iHeroObj = mQualityUpObj.transform.FindChild("Hero").gameObject;
		if (iHeroObj == null)
		{
			return;
		}
		iHeroObj.transform.localPosition = new Vector3(0f, aPetData.Height, 10f);
		UITexture aTexture = iHeroObj.GetComponent<UITexture>();
		if (aTexture == null)
		{
			return;
		}
		aTexture.mainTexture = GGameEngine.GameMgr.GetFigurePic(aPetData.Photo);
		Resources.UnloadUnusedAssets();
		if (aTexture.mainTexture != null)
		{
			// SizeRate is a percentage applied to the texture's pixel size. For example, a
			// 256-pixel width with SizeRate 80 gives a scale of 204.8.
			iHeroObj.transform.localScale = new Vector3((float)aTexture.mainTexture.width * ((float)aPetData.SizeRate / 100f), (float)aTexture.mainTexture.height * ((float)aPetData.SizeRate / 100f), 0f);
		}
		// The base values and the plus values are set on the icon before its HP, ATK and RCV
		// values are read into the labels.
		mQualityIconAttrObj.SetNpcAttr(0f, 0f, iItemType.ItemID, (byte)iItemType.ItemLV, iItemType.HP_PlusValue, iItemType.ATK_PlusValue, iItemType.REV_PlusValue, null);
		mQualityIconAttrObj.SetPlusAttr(iItemType.HP_AttrPlusValue, iItemType.ATK_AttrPlusValue, iItemType.REV_AttrPlusValue);
		mUp1Hp_Label.text = mQualityIconAttrObj.GetHP().ToString();
		mUp1Atk_Label.text = mQualityIconAttrObj.GetAtk().ToString();
		mUp1REV_Label.text = mQualityIconAttrObj.GetRcv().ToString();
		if (iItemType.HP_AttrPlusValue > 0)
		{
			mHpSprite.sliderValue = (float)(int)iItemType.HP_AttrPlusValue / 99f;
		}
		else
		{
			mHpSprite.sliderValue = 0f;
		}
		if (iItemType.ATK_AttrPlusValue > 0)
		{
			mAtkSprite.sliderValue = (float)(int)iItemType.ATK_AttrPlusValue / 99f;
		}
		else
		{
			mAtkSprite.sliderValue = 0f;
		}
		if (iItemType.REV_AttrPlusValue > 0)
		{
			mRevSprite.sliderValue = (float)(int)iItemType.REV_AttrPlusValue / 99f;
		}
		else
		{
			mRevSprite.sliderValue = 0f;
		}
		if (aPetData != null)
		{
			mQualityName_Label.text = aPetData.NAME;
			mQualityNo_Label.text = "NO." + aPetData.ID;
			if (aPetData.SubHeroType > 0)
			{
				// The type label shows the main type, followed by "/" and the sub type when
				// SubHeroType is above 0.
				string aTypeText = GLoadFileMgr.pStringsFile.GetTextByID(GNewMainUI.mHeroTypeName[aPetData.HeroType]);
				aTypeText = aTypeText + "/" + GLoadFileMgr.pStringsFile.GetTextByID(GNewMainUI.mHeroTypeName[aPetData.SubHeroType]);
				mQualityPetType_Label.text = aTypeText;
			}
			else
			{
				mQualityPetType_Label.text = GLoadFileMgr.pStringsFile.GetTextByID(GNewMainUI.mHeroTypeName[aPetData.HeroType]);
			}
			// The first Rarity stars out of seven are turned on and the rest turned off. For
			// example, Rarity 4 lights stars 0 to 3.
			for (int i = 0; i < 7; i++)
			{
				if (i < aPetData.Rarity)
				{
					mQualityStarObj[i].SetActive(true);
				}
				else
				{
					mQualityStarObj[i].SetActive(false);
				}
			}
		}
		// Arrows and second-set labels left over from an earlier QualityEffect run are hidden, so
		// a reopened panel starts clean.
		for (int j = 0; j < 3; j++)
		{
			mHPArrow[j].gameObject.SetActive(false);
			mAtkArrow[j].gameObject.SetActive(false);
			mRevrrow[j].gameObject.SetActive(false);
		}
		mUp2Hp_Label.gameObject.SetActive(false);
		mUp2Atk_Label.gameObject.SetActive(false);
		mUp2REV_Label.gameObject.SetActive(false);
		mQualityCoinLabel.text = GLoadFileMgr.pStringsFile.GetTextByID(423);
		mQualityUpObj.GetComponent<UIPanel>().Refresh();
	}

	/// <summary>
	/// The counter and coin label are reset only after initialisation has finished. Before that,
	/// the call does nothing.
	/// </summary>
	public static void UpdateQualityTime()
	{
		if (mIsInitOver)
		{
			mQualityItemNum = 0;
			mQualityCoinLabel.text = GLoadFileMgr.pStringsFile.GetTextByID(423);
		}
	}

	/// <summary>
	/// The same 30-gold threshold as the mix purchase applies here, without the CommonSF check. Any
	/// open message box is closed before the shortage message is shown. This handler neither checks
	/// nor sets mIsSendData.
	/// </summary>
	public static void SendQuality(object iObject)
	{
		uint aGold = GGameEngine.GameMgr.mBaseType.GoldMoney.Fake + GGameEngine.GameMgr.mBaseType.GoldMoney.Real;
		if (aGold < 30)
		{
			GMessageBoxUI.CloseMessageBox(null);
			GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox(string.Empty, GLoadFileMgr.pStringsFile.GetTextByID(90), GNewMainUI.GotoBuyStone));
		}
		else
		{
			// The purchase request uses kind 8 and carries only mTempSelectIdx. The six remaining
			// arguments are sent as 0.
			GGameEngine.GameMgr.pSocketMgr.Send_34_9_SendInterFaceBuy(8, mTempSelectIdx, 0, 0, 0, 0, 0, 0);
		}
	}

	/// <summary>
	/// The back button plays its sound, hides the quality panel, and then hands over to
	/// InfoBackBtnClick.
	/// </summary>
	public static void QualityBackBtnClick(object iObject)
	{
		GGameEngine.Mono.StartCoroutine(GGameEngine.GameMgr.pSoundMgr.PlaySound(3, false, null));
		mQualityUpObj.SetActive(false);
		rPlayerTeachSaveType aTeachData = GLoadFileMgr.pPlayerTeachSaveFile.GetRecordByID(1);
		InfoBackBtnClick();
	}
}
