using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class Puzzle : MonoBehaviour {

	/// <summary>
	/// Consumes a ring buffer of pending swaps: mPetMoveStart marks the newest written slot and
	/// mPetMoveEnd the last consumed one, so the loop runs until the two indexes meet. mIsPetMove
	/// stays true for the whole drain. More swaps can be queued while this coroutine yields, and
	/// they are picked up in the same run.
	/// </summary>
	public IEnumerator PetMove()
	{
		mIsPetMove = true;
		float aTime = 0;
		while ( mPetMoveEnd != mPetMoveStart ) {
			// End is advanced before it is read, wrapping to 0 at MaxMoveData, so it always names
			// the record being processed. This matches a writer that increments Start before
			// storing.
			mPetMoveEnd ++;
			if ( mPetMoveEnd >= PuzzleConst.MaxMoveData ) {
				mPetMoveEnd = 0;	
			}

			ChangePet( mPetMoveData[mPetMoveEnd].mDest, mPetMoveData[mPetMoveEnd].mSour );

			// Counts the swaps still queued, including this one, across the wrap. For example,
			// with a 10-slot buffer, End=8 and Start=1 gives 1-8 = -7, then +10 = 3, then +1 = 4.
			int aLength = mPetMoveStart - mPetMoveEnd;
			if ( aLength < 0 ) {
				aLength += PuzzleConst.MaxMoveData;
			}

			aLength ++;

			// Dividing by the backlog makes each step faster when many swaps are pending. With 4
			// queued, the first animates in a quarter of ChangeElementTime, the next in a third,
			// and so on, until the last takes the full time.
			aTime = PuzzleConst.ChangeElementTime / aLength;
			// Both buttons move with the same duration. Only the source animation is awaited,
			// because the destination one started just before it runs in parallel and finishes at
			// about the same moment.
			StartCoroutine( mPetBtn[ mPetMoveData[mPetMoveEnd].mDest ].MoveCorrectPos( aTime ) );
			yield return StartCoroutine( mPetBtn[ mPetMoveData[mPetMoveEnd].mSour ].MoveCorrectPos( aTime ) );
		}

			// Runs once the backlog is empty. mIsPetMove is cleared in the same frame, without
			// waiting for DownBtnDemoPool.
			StartCoroutine( DownBtnDemoPool() );
			mIsPetMove = false;
	}

	public void ChangePet( byte aDest, byte aSour ) {
		// Swaps the button references and then rewrites each button's mIndex. Without that, a
		// button would still report its old slot after moving, and later mPetBtn[btn.mIndex]
		// lookups would hit the wrong button.
		PuzzlePetBtn aTemp = mPetBtn[aSour];
		mPetBtn[aSour] = mPetBtn[aDest];
		mPetBtn[aDest] = aTemp;
		mPetBtn[aSour].mIndex = aSour;
		mPetBtn[aDest].mIndex = aDest;
	}

	private void TempPlayEffect( GameObject iObj ) 
	{
		// The clone is parented under mUI, placed at local (9999,9999,9999) and activated, so
		// whatever it plays starts without being at a visible board position.
		GameObject clone = Instantiate( iObj ) as GameObject;
		clone.transform.parent 	= mUI.transform;
		clone.transform.localPosition = new Vector3( 9999, 9999, 9999);
		clone.SetActive( true );
	}

    public void InitPvEPet()
    {

        // Leader skill type 7 adds to DragExtraTime, so it is zeroed here before the leader skills
        // are applied again below. Otherwise repeated setups would stack the bonus.
        PuzzleConst.DragExtraTime = 0;
        

        // Fills MaxPet+1 slots. Slots 0..MaxPet-1 come from the selected team, and the extra last
        // slot comes from GFightStageUI.mStrangeData. A slot that is skipped stays as Clear() left
        // it and is not activated here.
        for (int i = 0; i < PuzzleConst.MaxPet + 1; i++)
        {
            mPetBtn[i].Clear();
            ushort aCharID = 0;
            rItemType aHero = new rItemType();

            if (i == PuzzleConst.MaxPet)
            {
                aCharID = GFightStageUI.mStrangeData.Data.ItemID;
                aHero = GFightStageUI.mStrangeData.Data;
            }
            else
            {
                 // MainTeamIdx is treated as 1-based. A value of 0 falls back to team 1, and the
                 // -1 below turns it into an array index.
                 byte aFightTeam = GGameEngine.GameMgr.mBaseType.MainTeamIdx;

                 if (aFightTeam == 0)
                 {
                     aFightTeam = 1;
                 }
                 // A member ID of 0 marks an empty team position. Nonzero IDs are 1-based into
                 // HeroBag, so ID 3 reads HeroBag[2].
                 aCharID = GGameEngine.GameMgr.mBaseType.TeamMemIdxAy[aFightTeam - 1].MemberIdxAy[i];
                 if (aCharID == 0)
                 {
                     continue;
                 }
                 aHero = GGameEngine.GameMgr.mBaseType.HeroBag[aCharID - 1];
            }

            // This catches the last slot when mStrangeData carries ItemID 0.
            if (aCharID == 0)
            {
                continue;
            }

            rPetType aPetRecordType = GLoadFileMgr.pPetFile.GetRecordByID(aHero.ItemID );
            if (aPetRecordType == null)
            {
                continue;
            }

            //取得英雄技能
            byte aInitCD = 0;
            // InitCD stays 0 when the hero's skill has no record.
            rPetSkillType aPetSkill = GLoadFileMgr.pPetSkillFile.GetRecordByID(aPetRecordType.Skill_ID);
            if (aPetSkill != null)
            {
                aInitCD = aPetSkill.InitCD;  
            }

            // 背景
            UISprite aSprite = mPetBtn[i].transform.FindChild("Background/Background").GetComponent<UISprite>();
            // MainProperty is 1-based, so property 1 selects entry 0 of both the background table
            // and the colour table, and also of ExcelElementTable below.
            aSprite.spriteName = mBackGroundTable[ aPetRecordType.MainProperty - 1 ];


            // 黑色BOX颜色
            aSprite = mPetBtn[i].transform.FindChild("Black/Sprite (Share_Box_black_01a)").GetComponent<UISprite>();
            aSprite.color = mBackGroundColorTable[ aPetRecordType.MainProperty - 1 ];
            // 英雄图片
            UITexture aTextureHead;
            aTextureHead = mPetBtn[i].transform.FindChild("Head/Head").GetComponent<UITexture>();
            aTextureHead.mainTexture = GGameEngine.GameMgr.GetTextureIconByName(aPetRecordType.Icon);

            // PetAttr derives HP, attack and recovery from the item ID, level and plus values.
            // Only its results are copied into the button fields.
            PetAttr aPetAttr = mPetBtn[i].transform.AddComponent<PetAttr>();
            aPetAttr.SetNpcAttr(0, 0, aHero.ItemID, (byte)aHero.ItemLV, aHero.HP_PlusValue, aHero.ATK_PlusValue, aHero.REV_PlusValue);
            aPetAttr.SetPlusAttr(aHero.HP_AttrPlusValue, aHero.ATK_AttrPlusValue, aHero.REV_AttrPlusValue);

            mPetBtn[i].mNpcID = aPetAttr.mNpcID;
            mPetBtn[i].mMaxHp = aPetAttr.GetHP();
            mPetBtn[i].mAtk = aPetAttr.GetAtk();
            mPetBtn[i].mHeal = aPetAttr.GetRcv();
            mPetBtn[i].mHeroType = aPetRecordType.HeroType;
            mPetBtn[i].mLSkill = aPetRecordType.LSkill_ID;
            mPetBtn[i].mSkill = aPetRecordType.Skill_ID;

            // Cooldown is InitCD - SkillLV + 1, so each skill level shortens it by one round. For
            // example, InitCD 8 with SkillLV 3 gives 6 rounds, and SkillLV 1 keeps the full 8. A
            // hero with SkillLV 0 gets 0.
            if (aHero.SkillLV > 0)
            {
                mPetBtn[i].mEachSkillRound = (byte)(aInitCD - aHero.SkillLV + 1);
            }
            else
            {
                mPetBtn[i].mEachSkillRound = 0;
            }
            // The countdown starts at the full cooldown.
            mPetBtn[i].mSkillRound = mPetBtn[i].mEachSkillRound;
            mPetBtn[i].mElement = (PuzzleConst.eElement)PuzzleConst.ExcelElementTable[aPetRecordType.MainProperty - 1];
            // The four extra-addition records are reset so that leader skills applied afterwards
            // start from defaults.
            mPetBtn[i].mAtkAdditionExtra = new rAdditionExtra( true );
            mPetBtn[i].mHealAdditionExtra = new rAdditionExtra( true );
            mPetBtn[i].mHPAdditionExtra = new rAdditionExtra( true );
            mPetBtn[i].mCounterAdditionExtra = new rAdditionExtra( true );

            mPetBtn[i].gameObject.SetActive(true);
        }

        // 新增處長技
        for (int i = 0; i < PuzzleConst.MaxPet + 1; i++)
        {
            // Only slot 0 and the last slot keep a leader skill, and the last slot only when
            // CheckIsFriend() is true. The others get mLSkill zeroed, which also makes
            // ResetAllLeaderSkill skip them later.
            if (i > 0 && i < PuzzleConst.MaxPet)
            {
                mPetBtn[i].mLSkill = 0;
            }
            else if (i == PuzzleConst.MaxPet && !GFightStageUI.CheckIsFriend())
            {
                mPetBtn[i].mLSkill = 0;
            }
            else
            {
                SetLeaderSkill(i, mPetBtn[i].mLSkill);
            }
        }
	}

	IEnumerator CheckSkillAct()
	{
		// Every 2 seconds, starts SkillBackground on every slot. The loop ends once Self is null.
		while ( Self != null ) {
			for ( int i = 0 ; i < PuzzleConst.MaxPet + 1 ; i ++ ) {
				StartCoroutine(mPetBtn[i].SkillBackground());
			}
			yield return new WaitForSeconds(2);
		}
		yield break;
	}

	
	public void ResetAllLeaderSkill() {
		// Rebuilds all leader effects from scratch.
		PuzzleConst.DragExtraTime		= 0;

		// Every slot is cleared before any leader skill is applied. A type 1 skill writes into
		// other slots, so clearing slot by slot inside the second loop would erase bonuses that an
		// earlier slot had already given.
		for ( int i = 0; i < PuzzleConst.MaxPet + 1; i ++ ) {
			Self.mPetBtn[ i ].ClearAddition();
		}
		for ( int i = 0; i < PuzzleConst.MaxPet + 1; i ++ ) {
			// Bound pets (mBindNum > 0) give no leader skill while bound. Once unbound, the next
			// reset applies their skill again.
			if (Self.mPetBtn[i].mBindNum > 0) // 增加条件判断 被绑定的宠物不参与队长技
            {
                continue;
            }

            if (Self.mPetBtn[i].mLSkill == 0)
            {
                continue;
            }

            Self.SetLeaderSkill(i, Self.mPetBtn[i].mLSkill);
		}
		// Totals must be recomputed after the per-slot additions change, because mPvEPlayer[0]
		// only holds aggregates.
		PvEAllAdditionInit();
		
		// 血量更新
		StartCoroutine(mPvEPlayer[0].MoveBlood());
	}

	bool CheckTarget(PuzzlePetBtn aPetBtn, byte iTarget)
	{
		// 依enum TargetList
		if (iTarget >= 1 && iTarget <= 5 && (int)aPetBtn.mElement == PuzzleConst.ExcelElementTable[iTarget - 1]) return true;
		if (iTarget == 6 && aPetBtn.mHeroType == 4) return true; // 龍族
		if (iTarget == 7 && aPetBtn.mHeroType == 3) return true; // 神族
		if (iTarget == 8 && aPetBtn.mHeroType == 2) return true; // 魔王族
		if (iTarget == 9 && aPetBtn.mHeroType == 5) return true; // 惡魔族
		if (iTarget == 10 && aPetBtn.mHeroType == 1) return true; // 人族
		if (iTarget == 11 && aPetBtn.mHeroType == 6) return true; // 機械族
		if (iTarget == 12) return true; // all
		if (iTarget == 21 && aPetBtn.mHeroType == 9) return true;
 		return false;
	}

    //---------------------------------------------
    // 隊長技
    public void SetLeaderSkill(int Idx, int iLSkill)
    {
        // Applies the leader skill record iLSkill on behalf of the owner slot Idx. SkillType
        // selects the effect, and types without a case here leave everything unchanged.
        rPetLSkillType aPetLSkill = GLoadFileMgr.pPetLSkillFile.GetRecordByID(iLSkill);

        if (aPetLSkill == null)
        {
            return;
        }

        switch (aPetLSkill.SkillType)
        {
            case 1:
                // For each slot j, Target1..3 are tried in order, and the first one that matches
                // stays in aTarget. A slot matching none of them is skipped.
                for (int j = 0; j < PuzzleConst.MaxPet + 1; ++j)
                {
                    bool aIsChangeAdditon = false;
                    byte aTarget = 0;
                    for (int i = 0; i < 3; ++i)
                    {

                        if (i == 0)
                        {
                            aTarget = aPetLSkill.Target1;
                        }
                        else if (i == 1)
                        {
                            aTarget = aPetLSkill.Target2;
                        }
                        else if (i == 2)
                        {
                            aTarget = aPetLSkill.Target3;
                        }

                        if (CheckTarget(mPetBtn[j], aTarget) == true)
                        {
                            aIsChangeAdditon = true;
                            break;
                        }
                    }

                    if (aIsChangeAdditon == false)
                    {
                        continue;
                    }

                    // Each nonzero Value1..3 is paired with SkillAttr, SkillAttr2 or SkillAttr3.
                    // They are all applied under the single target that matched above, not under
                    // Target2 or Target3. For example, a pet matching only Target1 with values
                    // (150,0,120) gets two SetLeaderAddition calls, both with Target1.
                    for (int i = 0; i < 3; ++i)
                    {

                        byte aValue = 0;
                        ushort aSkillAttr = 0;
                        if (i == 0)
                        {
                            aValue = aPetLSkill.Value1;
                        }
                        else if (i == 1)
                        {
                            aValue = aPetLSkill.Value2;
                        }
                        else if (i == 2)
                        {
                            aValue = aPetLSkill.Value3;
                        }

                        if (aValue == 0)
                        {
                            continue;
                        }

                        if (i == 0)
                        {
                            aSkillAttr = aPetLSkill.SkillAttr;
                        }
                        else if (i == 1)
                        {
                            aSkillAttr = aPetLSkill.SkillAttr2;
                        }
                        else if (i == 2)
                        {
                            aSkillAttr = aPetLSkill.SkillAttr3;
                        }

                        // A conditional skill (Condition != 0) is handed to the owner slot with
                        // the first nonzero value. The method then returns, so no other value or
                        // slot is processed for that skill.
                        if (aPetLSkill.Condition == 0)
                        {
                            mPetBtn[j].SetLeaderAddition(aTarget, aValue, aSkillAttr);
                        }
                        else
                        {
                            mPetBtn[Idx].SetLeaderAdditionCondition(aTarget, aValue, aSkillAttr, aPetLSkill);
                            return;
                        }


                    }
                }
                break;
            case 2:
                {
                    // 設置防禦加成
                    if (aPetLSkill.Condition == 0)
                    {
                        // Defence bonuses go on the owner slot only, with all three targets passed
                        // through for it to evaluate.
                        mPetBtn[Idx].SetLeaderDefAddition(aPetLSkill.Target1
                            , aPetLSkill.Target2, aPetLSkill.Target3, aPetLSkill.SkillAttr);
                    }
                    else
                    {
                        mPetBtn[Idx].SetLeaderDefAdditionCondition(aPetLSkill);
                    }
                }
                break;
            case 3:
                {
                    // 該隊長技需為火屬性
                    bool aIsChangeAdditon = false;
                    for (int i = 0; i < 3; ++i)
                    {
                        byte aTarget = 0;
                        if (i == 0)
                        {
                            aTarget = aPetLSkill.Target1;
                        }
                        else if (i == 1)
                        {
                            aTarget = aPetLSkill.Target2;
                        }
                        else if (i == 2)
                        {
                            aTarget = aPetLSkill.Target3;
                        }

                        // This skill only takes effect when one of its three targets is
                        // TargetList.Fire.
                        if (aTarget == (int)TargetList.Fire)
                        {
                            aIsChangeAdditon = true;
                            break;
                        }
                    }

                    if (aIsChangeAdditon == true)
                    {
                        // SkillAttr is a percentage of the owner's own recovery, truncated to
                        // ushort. For example, mHeal 500 and SkillAttr 30 give 150.
                        mPetBtn[Idx].SetLeaderRcvAddition( (ushort)( mPetBtn[Idx].mHeal * ( (float)aPetLSkill.SkillAttr / 100 ) ), aPetLSkill.ConditionValue );
                    }
                }
                break;
            case 4:
                {
                    bool aIsChangeAdditon = false;

                    // 該隊長技需為木屬性
                    for (int i = 0; i < 3; ++i)
                    {
                        byte aTarget = 0;
                        if (i == 0)
                        {
                            aTarget = aPetLSkill.Target1;
                        }
                        else if (i == 1)
                        {
                            aTarget = aPetLSkill.Target2;
                        }
                        else if (i == 2)
                        {
                            aTarget = aPetLSkill.Target3;
                        }

                        // The round-damage bonus requires a Wood target among Target1..3.
                        if (aTarget == (int)TargetList.Wood)
                        {
                            aIsChangeAdditon = true;
                            break;
                        }
                    }


                    if (aIsChangeAdditon == true)
                    {
                        // 獲得回合傷害
                        mPetBtn[Idx].SetLeaderRoundDmgAddition(aPetLSkill.SkillAttr, aPetLSkill.ConditionValue);
                    }
                }
                break;
            case 5:
                {
                    //反彈傷害
                    bool aIsChangeAdditon = false;

                    byte aTarget = 0;
                    for (int i = 0; i < 3; ++i)
                    {

                        if (i == 0)
                        {
                            aTarget = aPetLSkill.Target1;
                        }
                        else if (i == 1)
                        {
                            aTarget = aPetLSkill.Target2;
                        }
                        else if (i == 2)
                        {
                            aTarget = aPetLSkill.Target3;
                        }

                        // Either a Wood or an Earth target enables the counter effect, and the
                        // whole record goes to the owner slot.
                        if (aTarget == (int)TargetList.Wood)
                        {
                            aIsChangeAdditon = true;
                            break;
                        }

                        if (aTarget == (int)TargetList.Earth)
                        {
                            aIsChangeAdditon = true;
                            break;
                        }
                    }


                    // 該隊長技需為木屬、土屬性
                    if (aIsChangeAdditon == true)
                    {
                        mPetBtn[Idx].SetLeaderCounter(aPetLSkill);
                    }
                }
                break;
            case 6:
                {

                    // 該隊長技需為火屬性
                    bool aIsChangeAdditon = false;
                    for (int i = 0; i < 3; ++i)
                    {
                        byte aTarget = 0;
                        if (i == 0)
                        {
                            aTarget = (Byte)aPetLSkill.Target1;
                        }
                        else if (i == 1)
                        {
                            aTarget = (Byte)aPetLSkill.Target2;
                        }
                        else if (i == 2)
                        {
                            aTarget = (Byte)aPetLSkill.Target3;
                        }

                        // The reborn bonus requires a Fire target. SkillAttr and ConditionValue
                        // are passed through unchanged.
                        if (aTarget == (int)TargetList.Fire)
                        {
                            aIsChangeAdditon = true;
                            break;
                        }
                    }

                    if (aIsChangeAdditon == true)
                    {
                        // 復活
                        mPetBtn[Idx].SetLeaderRebornAddition(aPetLSkill.SkillAttr, aPetLSkill.ConditionValue);
                    }
                }
                break;
            case 7:
                {
                    // 轉珠時間
                    PuzzleConst.DragExtraTime += aPetLSkill.SkillAttr;  // x秒
                }
                break;
            case 8:
                {
                    // 火屬性回復提升
                    // 該隊長技需為火屬性
                    bool aIsChangeAdditon = false;
                    for (int i = 0; i < 3; ++i)
                    {
                        byte aTarget = 0;
                        if (i == 0)
                        {
                            aTarget = (Byte)aPetLSkill.Target1;
                        }
                        else if (i == 1)
                        {
                            aTarget = (Byte)aPetLSkill.Target2;
                        }
                        else if (i == 2)
                        {
                            aTarget = (Byte)aPetLSkill.Target3;
                        }

                        if (aTarget == (int)TargetList.Fire)
                        {
                            aIsChangeAdditon = true;
                            break;
                        }
                    }

                    if (aIsChangeAdditon == true)
                    {
                        // Unlike case 3, SkillAttr is passed as the amount itself, without scaling
                        // it by mHeal.
                        mPetBtn[Idx].SetLeaderRcvAddition(aPetLSkill.SkillAttr, aPetLSkill.ConditionValue);
                    }
                }
                break;
            case 10:
                {
                    // 一般屬性攻擊力上升
                    for (int j = 0; j < PuzzleConst.MaxPet+1; ++j)
                    {

                        // Only Target1 is used, as a 1-based index into ExcelElementTable. Every
                        // slot whose element matches gets the attack bonus.
                        if ((int)mPetBtn[j].mElement == PuzzleConst.ExcelElementTable[(int)aPetLSkill.Target1 - 1])
                        {
                            mPetBtn[j].SetLeaderElementAtk(mPetBtn[j].mElement, aPetLSkill.SkillAttr);
                        }


                    }
                }
                break;
        }
    }
    //---------------------------------------------

    IEnumerator OpenWarMainMenu()
    {
        // The menu is opened only if it is not already present, and this coroutine waits for it to
        // finish opening. BackTopStage runs in both cases.
        if (GGUIController.FindMenu("WarMenuUI") == null)
        {
            yield return GGameEngine.Mono.StartCoroutine(
                GGUIController.OpenMenu(GGameEngine.Mono, "WarMenuUI",
                    new OpenMenuEvent(GWarMenuUI.Finish_OpenMenu), new CloseMenuEvent(GWarMenuUI.Free)));
        }
        GWarMenuUI.BackTopStage();
    }


    void OpenControlMenu(UnityEngine.Object iObject)
    {
        // The argument is ignored. This coroutine belongs to this component, while the menu
        // opening it waits on runs on GGameEngine.Mono.
        StartCoroutine(OpenWarMainMenu());
    }
    
    /// <summary>
    /// 取得技能施放次數最多的小伙伴技能     
    /// </summary>
    /// <returns></returns>
    public ushort GetMaxSkillCount()
    {
        // Because the test is >=, ties go to the higher slot. Counts (2,5,5) return slot 2's
        // skill. The result is 0 only when no slot passes the test.
        int index = -1;
        int maxvalue = 0;
        for (int i = 0; i < PuzzleConst.MaxPet + 1; i ++)
        {
            if (mPetBtn[i].mSkillCount >= maxvalue)
            {
                index = i;
                maxvalue = mPetBtn[i].mSkillCount;
            }
        }
        if (index == -1) return 0;
        return mPetBtn[index].mSkill;
    }



	// 求PvEAddition
	public void PvEAllAdditionInit()
	{
		// The five damage-reduction factors start at 1 so that the loop below builds a product
		// over all pets. Without this reset, each call would multiply on top of the previous
		// result.
		for (int j = 0; j < 5; j ++) {
			mPvEPlayer[0].mDelDmgAddition[j] = 1;
			mPvEPlayer[0].mDelDmgAdditionExtra[j] = new rAdditionExtra(true);
        }

		mPvEPlayer[0].mMaxHp = 0;
		mPvEPlayer[0].mHeal = 0;
		mPvEPlayer[0].mRebornNeedHp= 0;
		mPvEPlayer[0].mRebornHp = 0;
		// Runs over mPetBtn.Length, so every button counts, including slots InitPvEPet left
		// cleared. Each pet's HP and recovery are scaled by its addition and rounded before
		// summing. For example, 1000 HP × 1.5 adds 1500.
		for ( int j = 0; j < mPetBtn.Length; j ++ ) {
			mPvEPlayer[0].mMaxHp += Mathf.RoundToInt(mPetBtn[j].mMaxHp * mPetBtn[j].mHPAddition);
			mPvEPlayer[0].mHeal += Mathf.RoundToInt(mPetBtn[j].mHeal * mPetBtn[j].mHealAddition);
			for (int k = 0; k < 5; k ++) {
				// Per-element reductions multiply across pets. Factors of 0.8 and 0.9 give 0.72.
				mPvEPlayer[0].mDelDmgAddition[k] = mPvEPlayer[0].mDelDmgAddition[k] * mPetBtn[j].mDelDmgAddition[k];
				// The pet with the largest mRebornNeedHp supplies both reborn values, and with >=
				// a later pet wins ties.
				if (mPetBtn[j].mRebornNeedHp >= mPvEPlayer[0].mRebornNeedHp) {
					mPvEPlayer[0].mRebornNeedHp= mPetBtn[j].mRebornNeedHp;
					mPvEPlayer[0].mRebornHp = mPetBtn[j].mRebornHp;
				}
			}
		}

		// Lowering max HP, for example after a leader skill is removed, must not leave current HP
		// above the new maximum.
		if (mPvEPlayer[0].mHp > mPvEPlayer[0].mMaxHp) mPvEPlayer[0].mHp = mPvEPlayer[0].mMaxHp;

	}

	void PvEAllStageInit() 
	{
		// Pets and their leader skills must be set up before the totals are computed. Current HP
		// is then filled to the new maximum.
		InitPvEPet();
		PvEAllAdditionInit();
        
		// 設置主角
		mPvEPlayer[0].mHp = mPvEPlayer[0].mMaxHp;
		mMoney = 0;
        mLookMoney = 0;
		mTokenNum = 0;
		
		// 血量更新
		StartCoroutine(mPvEPlayer[0].MoveBlood());
        
        // Bonus kinds other than 4 and 6 show text 302 formatted with the bonus name and amount.
        // Kind 4 shows text 303 with the amount as a separate argument, and kind 6 shows nothing.
        if (GGameEngine.GameMgr.mBaseType.MRS.BonusPrizeKind != 6 && GGameEngine.GameMgr.mBaseType.MRS.BonusPrizeKind != 4)
        {
            GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_Bonus(
                string.Format(GLoadFileMgr.pStringsFile.GetTextByID(302), GLoadFileMgr.pStringsFile.GetTextByID(GClearUI.mMissionBouns[GGameEngine.GameMgr.mBaseType.MRS.BonusPrizeKind]), GGameEngine.GameMgr.mBaseType.MRS.BonusPrizeNums)
                , GGameEngine.GameMgr.mBaseType.MRS.BonusPrizeKind, 0, null, 1.0f, -100));
        }
        else if (GGameEngine.GameMgr.mBaseType.MRS.BonusPrizeKind == 4)
        {
            GGameEngine.Mono.StartCoroutine(GMessageBoxUI.OpenMessageBox_Bonus(
                 GLoadFileMgr.pStringsFile.GetTextByID(303)
                , GGameEngine.GameMgr.mBaseType.MRS.BonusPrizeKind, GGameEngine.GameMgr.mBaseType.MRS.BonusPrizeNums, null, 1.0f, -100));
        }
	}

	//---
	IEnumerator InitRoom( ushort iSceneID ) {

		// Places the camera at (0,-1,10), then rotates it 24° about x and 180° about y.
		GameObject aCamera = GameObject.Find( "Main Camera" ).gameObject;
		if ( aCamera == null ) {
			yield break;
		}
		aCamera.transform.position = new Vector3( 0,-1, 10 );
		aCamera.transform.rotation= new Quaternion(0,0,0,0);
		aCamera.transform.Rotate( new Vector3(24,180,0));


		// 載入場景背景
		string aPath1 = "file://" + Application.persistentDataPath + GGameConst.mBundlePath + GGameConst.mNewScenesPath + "map_" + iSceneID.ToString( "00" ) + "_sence_bg.unity3d";
		System.Uri u1 = new System.Uri( aPath1 );
		// AbsoluteUri escapes characters such as spaces, so a space becomes %20, which the WWW
		// request needs in a file URL.
		aPath1 = u1.AbsoluteUri;
		WWW aSceneBgWWW1 = new WWW(aPath1);
		
		yield return aSceneBgWWW1;
		if (aSceneBgWWW1 == null) {
			yield break;
		}
		mRoomBg = Instantiate( aSceneBgWWW1.assetBundle.Load( "map_" + iSceneID.ToString( "00" ) + "_sence_bg" )) as GameObject;
		if ( mRoomBg != null ) {
			mRoomBg.SetActive(true);
			// The background is parented to the camera, so it follows any later camera movement.
			mRoomBg.transform.parent = aCamera.transform;
		}

		// Unload(false) frees the bundle but keeps objects already instantiated from it. This lets
		// the bundle go while mRoomBg stays in the scene.
		aSceneBgWWW1.assetBundle.Unload( false );
        aSceneBgWWW1.Dispose(); aSceneBgWWW1 = null;

		// 載入場景
        string aPath2 = "file://" + Application.persistentDataPath + GGameConst.mBundlePath + GGameConst.mNewScenesPath + "map_" + iSceneID.ToString( "00" ) + "_sence.unity3d";
		
		System.Uri u2 = new System.Uri( aPath2 );
		aPath2 = u2.AbsoluteUri;
		WWW aSceneBgWWW2 = new WWW(aPath2);
		
		yield return aSceneBgWWW2;
		if (aSceneBgWWW2 == null) {
			yield break;
		}
		
        // The scene model is only created when the background was created first.
        if (mRoomBg != null)
        {
            mRoom = Instantiate(aSceneBgWWW2.assetBundle.Load("map_" + iSceneID.ToString("00") + "_sence")) as GameObject;
		    mRoom.SetActive(true);	
        }
		

		// Fog is set after both bundles have been handled, whether or not the scene model was
		// created.
		GGameEngine.GameMgr.SetFog( iSceneID );
		// 釋放
        aSceneBgWWW2.assetBundle.Unload( false );
		aSceneBgWWW2.Dispose(); aSceneBgWWW2 = null;
	}
	
	void StageInit()
	{
		// Clears every enemy and the enemy count before the buffer reset and the icon refresh.
		foreach ( PuzzleEnemy aEnemy in mEnemy ) {
			aEnemy.Clear();
		}
		mEnemyNum               = 0;
		
		DoBufferClear();
		
		StartCoroutine(DoBufferChangeIcon());
	}


	void RoundInit() 
	{
		if ( GGameEngine.GameMgr != null && GGameEngine.GameMgr.pSocketMgr != null ) {
			// Any live socket is disconnected at the start of each round.
			GGameEngine.GameMgr.pSocketMgr.mSocket.Disconnect();
		}

		Array.Clear( mComboResultCnt, 0, mComboResultCnt.Length );													// 清除資料
		// mCombo starts at 1 because DetermineLine uses it as the ID of the next line found.
		mCombo = 1;
		mOldCombo = 0;
		mBloodElementNum = 0;

		// The drag time is kept after a reborn.
		if (mRebornFlag == false) {
			PuzzleConst.DragSetTime	= 0f;
		}
		mbOtherBufferFlag = false;

		StartCoroutine( CoverPanelDisappear(0) );

		foreach ( PuzzlePetBtn aPetBtn in mPetBtn ) {
			aPetBtn.RoundInit();
		}

		if ( mPvEPlayer != null ) {
			mPvEPlayer[0].RoundInit();
		}
        

		// Snapshots both halves of the grid, all MaxRow*2 rows, into mOldElement.
		for ( int i = 0; i < PuzzleConst.MaxCol; i ++ ) {
			for ( int j = 0; j < PuzzleConst.MaxRow * 2; j ++ ) {
				mOldElement[i,j] = (byte)mElement[i,j];
			}
		}

		bool bIsLoad = false;
		// The reload flag is consumed once. A reload restores from save record 1 when it exists;
		// otherwise the current state is saved and the round begins in MonsterSkill.
		if ( GGameEngine.GameMgr.mbGameReload ) {
			rFightSaveType aFightSave = GLoadFileMgr.pFightSaveFile.GetRecordByID(1);
			if ( aFightSave != null ) {
				StartCoroutine( LoadFightData() );
			}
			GGameEngine.GameMgr.mbGameReload = false;
			bIsLoad = true;
		}
		else {
			SaveFightData();
			mState = eState.MonsterSkill;
		}

		UpdateBufferStatus();
    }

    public void SaveFightData() 
    {
		// Always uses ID 1, so each save replaces the previous one.
		rFightSaveType aFightSave = new rFightSaveType();

		aFightSave.ID = 1;
		aFightSave.State = (byte)mState;
		aFightSave.EnterFightKind = GFightStageUI.mEnterFightKind;
		aFightSave.MRS_SerialNumber = GGameEngine.GameMgr.mBaseType.MRS_SerialNumber;
		aFightSave.Round = mStage.mRound;

		if ( mCoinText != null ) {
			// Money and hero count are read back from the label text, so they match what is
			// displayed.
			aFightSave.Money = mCoinText.text.ToString().ToInt();
		}
		if ( mCoinHero != null ) {
			aFightSave.HeroNum = mCoinHero.text.ToString().ToInt();
		}
			
		aFightSave.Exp = mExp;
		aFightSave.Hp = mPvEPlayer[0].mHp;
		aFightSave.Buffer = mBuffer;
		

		aFightSave.Enemy = new rFightEnemySaveType[mEnemy.Length];
		for ( int i = 0; i < mEnemy.Length; i ++ ) {
			aFightSave.Enemy[i] = new rFightEnemySaveType();
			aFightSave.Enemy[i].RemainRound = mEnemy[i].mRemainRound;
			aFightSave.Enemy[i].bDie = mEnemy[i].mbDie;	
			aFightSave.Enemy[i].Hp = mEnemy[i].mHp;
			aFightSave.Enemy[i].NextAtk = mEnemy[i].mNextAtk;
			aFightSave.Enemy[i].AngryRound = mEnemy[i].mAngryRound;
			aFightSave.Enemy[i].AngryAtk = mEnemy[i].mAngryAtk;
			aFightSave.Enemy[i].NextSkill = mEnemy[i].mNextSkill;
			aFightSave.Enemy[i].BufferAntiCD = mEnemy[i].mBufferAntiCD;
			// Each enemy stores exactly four attack conditions, which LoadFightData reads back in
			// the same order.
			for ( int j = 0; j < 4; j ++ ) {
				aFightSave.Enemy[i].LimitValue[j] = mEnemy[i].mAttackCondition[j].LimitValue;
				aFightSave.Enemy[i].ShowValue[j] = mEnemy[i].mAttackCondition[j].ShowValue;
			}
			aFightSave.Enemy[i].CounterPercent = mEnemy[i].mCounterPercent;
			aFightSave.Enemy[i].BombAtk = mEnemy[i].mBombAtk;
		}

		aFightSave.Friend = GFightStageUI.mStrangeData;
            
		aFightSave.PetBtn = new rFightPetSaveType[ PuzzleConst.MaxPet+1 ];
		for ( int i = 0; i < PuzzleConst.MaxPet+1; i ++ ) {
			aFightSave.PetBtn[i] = new rFightPetSaveType();
			aFightSave.PetBtn[i].SkillAct	= mPetBtn[i].mSkillAct;
			aFightSave.PetBtn[i].SkillRound	= mPetBtn[i].mSkillRound;
			aFightSave.PetBtn[i].BindNum	= mPetBtn[i].mBindNum;
		}
		// Only rows MaxRow..MaxRow*2-1 are stored, shifted down by MaxRow. Saved row 0 is grid row
		// MaxRow.
		aFightSave.Element = new rFightElementSaveType[ PuzzleConst.MaxCol ];
		for ( int i = 0; i < PuzzleConst.MaxCol; i ++ ) {
			aFightSave.Element[i] = new rFightElementSaveType();
			aFightSave.Element[i].Element = new byte[ PuzzleConst.MaxRow ];
			for ( int j = 0; j < PuzzleConst.MaxRow; j ++ ) {
				aFightSave.Element[i].Element[j] = (byte)mElement[i,j+PuzzleConst.MaxRow];
			}
		}

		aFightSave.bInitial = true;
		GLoadFileMgr.pFightSaveFile.AddData( aFightSave.ID, aFightSave );

	}

	IEnumerator LoadFightData()
	{
		// Fight kind and helper data are restored even when bInitial is false, and that flag stops
		// everything after them.
		rFightSaveType aFightSave = GLoadFileMgr.pFightSaveFile.GetRecordByID(1);
		if ( aFightSave == null ) {
			yield break;
		}
		
		GFightStageUI.mEnterFightKind = aFightSave.EnterFightKind;
		GFightStageUI.mStrangeData = aFightSave.Friend;
		
		if ( aFightSave.bInitial == false ) {
			yield break;
		}
		
		mStage.mRound = aFightSave.Round;
		mExp = aFightSave.Exp;
		if ( aFightSave.Buffer != null ) {
			mBuffer = aFightSave.Buffer;
		}

		// The stage is built before the enemy fields are overwritten, so the saved values replace
		// the freshly loaded ones.
		mStage.SetStage();
		mStage.LoadStage();

		bool bSet = false;
		if ( aFightSave.Enemy != null ) {
			for ( int i = 0; i < aFightSave.Enemy.Length; i ++ ) {
				// Only enemies saved with RemainRound > 0 are overwritten. The rest keep their
				// state from LoadStage.
				if ( aFightSave.Enemy[i].RemainRound > 0 ) {
					mEnemy[ i ].mRemainRound = aFightSave.Enemy[i].RemainRound;
					mEnemy[ i ].mHp 	= aFightSave.Enemy[i].Hp;
					mEnemy[ i ].mbDie	= aFightSave.Enemy[i].bDie;
					mEnemy[ i ].mNextAtk = aFightSave.Enemy[i].NextAtk;
                    mEnemy[i].mAngryRound = aFightSave.Enemy[i].AngryRound;
                    mEnemy[i].mAngryAtk = aFightSave.Enemy[i].AngryAtk;
                    mEnemy[ i ].mNextSkill = aFightSave.Enemy[i].NextSkill;
                    mEnemy[ i ].mBufferAntiCD = aFightSave.Enemy[i].BufferAntiCD;
					for ( int j = 0; j < 4; j ++ ) {
						mEnemy[ i ].mAttackCondition[j].LimitValue = aFightSave.Enemy[i].LimitValue[j];
						mEnemy[ i ].mAttackCondition[j].ShowValue	= aFightSave.Enemy[i].ShowValue[j];
					}
					mEnemy[ i ].mCounterPercent = aFightSave.Enemy[i].CounterPercent;
					mEnemy[ i ].mBombAtk = aFightSave.Enemy[i].BombAtk;
					bSet = true;
				}
			}
		}

		if ( bSet == true ) {
			yield return StartCoroutine( mStage.ShowEnemy() );	
		}
		
		// InitPet runs the full stage setup first and then sets HP from the save, so the order
		// here matters.
		yield return StartCoroutine( InitPet( aFightSave ) );

		// 跳位置
		if ( aFightSave.PetBtn != null ) {
			for ( int i = 0; i < PuzzleConst.MaxPet+1; i ++ ) {
				if ( aFightSave.PetBtn[i].BindNum > 0 ) {
					mPetBtn[i].mBindNum = 1;
					mPetBtn[i].mBindNum = aFightSave.PetBtn[i].BindNum;
				}
				if ( ( aFightSave.PetBtn[i].SkillAct == true ) || ( aFightSave.PetBtn[i].SkillRound > 0 ) ) {
					// The saved countdown is stored one higher, and then RoundFinish is called on
					// the pet.
					mPetBtn[i].mSkillRound = (byte)(aFightSave.PetBtn[i].SkillRound+1);	
					mPetBtn[i].mSkillAct = false;	
					mPetBtn[i].RoundFinish();	
				}
			}
		}
		
		if ( aFightSave.Element != null ) {
			for ( int i = 0; i < PuzzleConst.MaxCol; i ++ ) {
				for ( int j = 0; j < PuzzleConst.MaxRow; j ++ ) {
					// Zero entries leave the grid cell unchanged. A restored cell at column i and
					// saved row j uses sprite index j*MaxCol+i; for example, column 2 of saved row
					// 1 is MaxCol+2.
					if ( aFightSave.Element[i].Element[j] > 0 ) {
						mElement[i, j+PuzzleConst.MaxRow]	= (PuzzleConst.eElement)aFightSave.Element[i].Element[j];
						int aIdx = j * PuzzleConst.MaxCol + i;
						mIndexMap[i, j+PuzzleConst.MaxRow] = (byte)aIdx;
						mEleSprite[aIdx].mRange.mRow	= j + PuzzleConst.MaxRow;
						mEleSprite[aIdx].mRange.mCol	= i;
						mEleSprite[aIdx].UpdatePos();
						mEleSprite[aIdx].UpdateElement();
					}
				}
			}	
		}

		if ( aFightSave.State > 0 ) {
			// A save taken in MonsterMove resumes in MonsterSkill. State 0 keeps the current
			// mState.
			if ( aFightSave.State == (int)eState.MonsterMove ) {
				mState = eState.MonsterSkill;
			}
			else {
				mState = (eState)aFightSave.State;
			}
		}
		
		yield break;
	}

	IEnumerator InitPet( rFightSaveType iFightSave )
	{
		// PvEAllStageInit fills HP to the maximum, and the saved value overwrites it on the next
		// line.
		PvEAllStageInit();
		
		// 設置主角
		mPvEPlayer[0].mHp = iFightSave.Hp;
		yield return StartCoroutine(mPvEPlayer[0].MoveBlood());

		if ( mCoinText != null ) {
			mCoinText.text = iFightSave.Money.ToString();
		}
		if ( mCoinHero != null ) {
			mCoinHero.text = iFightSave.HeroNum.ToString();
		}

		// A started fight saved at zero HP closes FightBouns and goes straight to AllKill.
		if ( iFightSave.State > 0 && iFightSave.Hp <= 0 ) {
			GGUIController.CloseMenu( "FightBouns" );
			if (mState!= eState.AllKill) {
				mState = eState.AllKill;
			}
		}
		yield break;
	}

	// PvP
	void PvPRoundInit() {
		// Each entry must actually be a PvP subclass, or the cast throws InvalidCastException.
		foreach ( PuzzlePetBtn aPetBtn in mPetBtn ) {
			((PuzzlePvPPet)aPetBtn).RoundInit();
		}
		
		foreach ( PuzzleEnemy aPetBtn in mEnemy ) {
			((PuzzlePvPEnemy)aPetBtn).RoundInit();
		}
	}

	public static int GetPvPAtk( int aAtk, int aEleNum ) { 
		// The multiplier is 1 + 0.2 × (elements - 1), floored. Attack 100 with 3 elements gives
		// 1.4 and 140, and fewer than one element gives 0.
		if ( aEleNum < 1 ) {
			return 0;
		}
		float aMultipow = 1f;
		aEleNum--;
		aMultipow += 0.2f * aEleNum;
		return Mathf.FloorToInt( aAtk * aMultipow );
	}
	
	public static int CalcStats( int aBase, int aMax, int aExp, int aCurrentLV, int aMaxLV) {
		// 満等的狀態
		if ( aMaxLV < 2 ) {
			return aBase;
		}
		// The stat follows base + (max-base) × ((lv-1)/(maxLV-1))^(exp/10), rounded half up. Base
		// 100, max 1100, lv 50, maxLV 99 gives a ratio of 0.5: with exp 10 the result is 600, with
		// exp 20 it is 350. maxLV below 2 returns base, avoiding division by zero.
		float aTempNum = (float)(aMax - aBase) * Mathf.Pow( (float)(aCurrentLV-1)/(float)(aMaxLV-1), (float)aExp/10f );
		int aAdd = Mathf.FloorToInt( aTempNum + 0.5f );	// 四捨五入
		return aAdd + aBase;
	}

	public void DetermineLine() {
		// Keeps the combo count from the previous call before the counting starts again.
		mOldCombo = mCombo;

		mTotalCombo += mCombo;	// 成功理珠後累加combo
		mTotalRound ++;

		// MaxCol*MaxRow*2 is the whole mComboResult grid, so the count clears every cell.
		Array.Clear( mComboResult, 0, PuzzleConst.MaxCol*PuzzleConst.MaxRow*2 );
		
		// 一顆一顆判斷
		for ( int j = PuzzleConst.MaxRow ; j < PuzzleConst.MaxRow*2 ; j ++ ) {
			for ( int i = 0 ; i < PuzzleConst.MaxCol ; i ++ ) {
				if ( mComboResult[i,j] == 0 ) {
					if ( SearchLine( new sRange(i,j),mCombo, false ) ) {
						mCombo ++;	// 達到一條陣成功
					}
				}
			}
		}

		// 一顆一顆判斷
		for ( int j = PuzzleConst.MaxRow ; j < PuzzleConst.MaxRow*2 ; j ++ ) {
			// A second pass with the last argument true only logs the cells it reports. It does
			// not change mCombo.
			for ( int i = 0 ; i < PuzzleConst.MaxCol ; i ++ ) {
				if ( mComboResult[i,j] == 0 ) {
					if ( SearchLine( new sRange(i,j),mCombo, true ) ) {
						Debug.Log( i + "," + j + " is Combo" );
					}
				}
			}
		}
	}
	
	// 搜尋連續空row index
	public int SearchEmptyIdx( int aCol, int aStartRow 	)
	{
		// Walks toward lower row indexes, starting at aStartRow, and stops at MaxRow. It returns
		// the first row whose mIndexMap entry is 255 (no sprite), or -1 when none is found.
		for ( int j = aStartRow ; j >= PuzzleConst.MaxRow ; j -- ) {
			if ( mIndexMap[ aCol, j ] == 255 ) {
				return j;
			}			
		}
		return -1;
	}

	// 搜尋連續非空row index
	public int SearchNonEmptyIdx( int aCol, int aStartRow )
	{
		// Unlike the empty search, this scan continues into rows below MaxRow, down to row 0. It
		// returns the first occupied index, or -1.
		for ( int j = aStartRow ; j >= 0 ; j -- ) {
			if ( mIndexMap[ aCol, j ] != 255 ) {
				return j;
			}			
		}
		return -1;
	}
	
	
	// 搜尋連續空row
	public int SearchEmptyRow( int aCol, int aStartRow 	)
	{
		// Same walk as SearchEmptyIdx, but it tests the element grid for Empty instead of the
		// index map.
		for ( int j = aStartRow ; j >= PuzzleConst.MaxRow ; j -- ) {
			if ( mElement[ aCol, j ] == PuzzleConst.eElement.Empty ) {
				return j;
			}			
		}
		return -1;
	}

	// 搜尋連續非空row index
	public int SearchNonEmptyRow( int aCol, int aStartRow ){
		// Scans down to row 0 for the first non-Empty element, and returns -1 if every row is
		// Empty.
		for ( int j = aStartRow ; j >= 0 ; j -- ) {
			if ( mElement[ aCol, j ] != PuzzleConst.eElement.Empty ) {
				return j;
			}			
		}
		return -1;
	}
}
