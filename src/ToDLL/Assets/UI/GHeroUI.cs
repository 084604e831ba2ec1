/*
 * Builds the hero screen's list of owned pets as 1-based bag slot numbers in mPetIdxdata, counts
 * them against the bag capacity, and keeps the bag labels and select icons in step with that list.
 * SetPetOrderByKind gathers team members first, then the other bag pets split by whether
 * pPetBookSaveFile holds a record for their slot. It works out each pet's stats through a
 * temporary PetAttr, sorts each group by mOrderKind and writes the groups back in that order.
 * UpdateBagNum collects the same set unsorted, without stats or save writes, and
 * UpdatePetSelectData uses that count to show or hide icons before it relabels, re-sorts and
 * repositions them. Both collectors clear mPetIdxdata and fill it from the front, so the first 0
 * marks the end of the list.
 */
using UnityEngine;
using JsonFx.Json;

public static partial class GHeroUI
{
    #region function


    /// <summary>
    /// Rebuilds mPetIdxdata in the order chosen by mOrderKind and sets mHavePetDataNum to the
    /// number of pets found and mNowBagNum to the bag capacity. It can also add default records to
    /// pGetPetTimeSaveFile, so it changes that save data as well as the UI state.
    /// </summary>
    public static void SetPetOrderByKind()
    {
        // Each counter is also the next free index of its array: noneNum counts team pets stored
        // in mHaveData, useNum counts bag pets without a book record in mNoneData, and fullNum
        // counts bag pets with one in mFullData.
        ushort noneNum = 0;
        ushort useNum = 0;
        ushort fullNum = 0;
        // Sized as (5 + BuyTeamTimes) * 5, so BuyTeamTimes 2 gives 35 entries. Fields of fresh
        // elements are written and read directly, which works because the elements start zeroed,
        // so unused ones keep PetIdx 0.
        TOrderPetData[] mHaveData = new TOrderPetData[(5 +
            GGameEngine.GameMgr.mBaseType.BuyTeamTimes) * 5];
        // Fixed 530-entry buffers for the two bag groups; the bag pass writes at most one entry
        // per bag slot, split between them.
        TOrderPetData[] mNoneData = new TOrderPetData[530];
        TOrderPetData[] mFullData = new TOrderPetData[530];
        bool isIn = false;
        bool isFull = false;
        // A temporary scene object whose PetAttr serves as a calculator: each pet's item values
        // are fed in and the resulting attack, HP and recovery are read back. One instance is
        // reused for every pet and destroyed only after both gathering passes.
        GameObject tPet = new GameObject();
        PetAttr tPetAttr = tPet.AddComponent<PetAttr>();
        // mOrderKindName is indexed by the enum's integer value, so its entries must follow the
        // OrderKind order.
        mOrderRuleLabel.text = GLoadFileMgr.pStringsFile.GetTextByID(mOrderKindName[(int)mOrderKind]);

        #region 隊伍裡的資料
        // Pass one walks every team's member slots. Each slot holds a 1-based bag index or 0 for
        // empty, which is why the bag is read at idx - 1.
        for (int i = 0; i < GGameEngine.GameMgr.mBaseType.TeamMemIdxAy.Length; i++)
        {
            for (int j = 0; j < GGameEngine.GameMgr.mBaseType.TeamMemIdxAy[i].MemberIdxAy.Length; j++)
            {
                // idx is a ushort, so idx - 1 is only evaluated once idx is known to be above 0.
                ushort idx = GGameEngine.GameMgr.mBaseType.TeamMemIdxAy[i].MemberIdxAy[j];
                if (idx > 0)
                {

                    isIn = false;

                    // A pet that sits in more than one team is kept once. Unused entries have
                    // PetIdx 0 and can never match, because idx is above 0 here.
                    for (int k = 0; k < mHaveData.Length; k++)
                    {
                        if (mHaveData[k].PetIdx == idx)
                        {
                            isIn = true;
                            break;
                        }
                    }
                    // A slot is listed only when its bag entry still holds an item (ItemID above
                    // 0) and it was not already added.
                    if (GGameEngine.GameMgr.mBaseType.HeroBag[idx - 1].ItemID > 0 && !isIn)
                    {
                        // The bag entry is copied into the record, so later sort keys read
                        // ItemData rather than the bag.
                        mHaveData[noneNum].PetIdx = idx;
                        mHaveData[noneNum].ItemData = GGameEngine.GameMgr.mBaseType.HeroBag[idx - 1];
                        // SetNpcAttr takes the item id, level and the three plus values, then
                        // SetPlusAttr applies the attribute bonuses; both must run before the
                        // three getters below read the result.
                        tPetAttr.SetNpcAttr(0, 0,
                           mHaveData[noneNum].ItemData.ItemID,
                           (byte)mHaveData[noneNum].ItemData.ItemLV,
                           mHaveData[noneNum].ItemData.HP_PlusValue,
                           mHaveData[noneNum].ItemData.ATK_PlusValue,
                           mHaveData[noneNum].ItemData.REV_PlusValue);
                        tPetAttr.SetPlusAttr(mHaveData[noneNum].ItemData.HP_AttrPlusValue,
                                  mHaveData[noneNum].ItemData.ATK_AttrPlusValue,
                                  mHaveData[noneNum].ItemData.REV_AttrPlusValue);
                        // These three results are the sort keys for the ATK, HP and REC rules.
                        mHaveData[noneNum].PetATK = tPetAttr.GetAtk();
                        mHaveData[noneNum].PetHP = tPetAttr.GetHP();
                        mHaveData[noneNum].PetREC = tPetAttr.GetRcv();
                        // The AddPoint key is the plain sum of the three plus values; for example
                        // 3 + 5 + 2 gives 10.
                        mHaveData[noneNum].PetAddValue = mHaveData[noneNum].ItemData.HP_PlusValue
                            + mHaveData[noneNum].ItemData.ATK_PlusValue
                            + mHaveData[noneNum].ItemData.REV_PlusValue;
                        // MainProperty comes from the pet table by item id; without a record it
                        // stays at its zero default, which sorts such a pet first under the
                        // property-based rules.
                        rPetType tb = GLoadFileMgr.pPetFile.GetRecordByID(
                            GGameEngine.GameMgr.mBaseType.HeroBag[idx - 1].ItemID);
                        if (tb != null)
                        {
                            mHaveData[noneNum].MainProperty = tb.MainProperty;
                        }

                        // Every listed pet needs a gain-time record. A missing one is created with
                        // GetTime 0 and added to pGetPetTimeSaveFile, so the lookup below does not
                        // come back null, and such pets count as the earliest under GainTime.
                        if (GLoadFileMgr.pGetPetTimeSaveFile.GetRecordByID(idx) == null)
                        {
                            rGetPetTimeSaveType gettype = new rGetPetTimeSaveType();
                            gettype.ID = idx;
                            gettype.GetTime = 0;
                            GLoadFileMgr.pGetPetTimeSaveFile.AddData(idx, gettype);
                        }
                        // noneNum advances only after every field is set, so the duplicate check
                        // above never sees a half-filled entry.
                        mHaveData[noneNum].GetTime = GLoadFileMgr.pGetPetTimeSaveFile.GetRecordByID(idx).GetTime;
                        noneNum++;

                    }
                }
            }
        }
        #endregion

        #region 背包
        // Pass two walks all bag slots; slot i is pet number i + 1, matching the 1-based numbers
        // that teams use.
        for (int i = 0; i < GGameEngine.GameMgr.mBaseType.HeroBag.Length; i++)
        {

            // Empty slots (ItemID 0) are skipped and appear in no group.
            if (GGameEngine.GameMgr.mBaseType.HeroBag[i].ItemID > 0)
            {
                isIn = false;
                // Only the team entries collected above need checking, since each bag slot is
                // visited once.
                for (int j = 0; j < noneNum; j++)
                {
                    if (i + 1 == mHaveData[j].PetIdx)
                    {
                        isIn = true;
                        break;
                    }
                }
                isFull = false;
                // A record in pPetBookSaveFile for this slot decides the group: with one the pet
                // goes to mFullData, without one to mNoneData. Team pets already listed join
                // neither.
                if (GLoadFileMgr.pPetBookSaveFile.GetRecordByID((i + 1)) != null)
                {
                    isFull = true;
                }
                if (!isIn && isFull)
                {
                    // The same stat gathering as for team pets, written to mFullData at fullNum.
                    mFullData[fullNum].PetIdx = (ushort)(i + 1);
                    mFullData[fullNum].ItemData = GGameEngine.GameMgr.mBaseType.HeroBag[i];
                    tPetAttr.SetNpcAttr(0, 0,
                           mFullData[fullNum].ItemData.ItemID,
                           (byte)mFullData[fullNum].ItemData.ItemLV,
                           mFullData[fullNum].ItemData.HP_PlusValue,
                           mFullData[fullNum].ItemData.ATK_PlusValue,
                           mFullData[fullNum].ItemData.REV_PlusValue);
                    tPetAttr.SetPlusAttr(mFullData[fullNum].ItemData.HP_AttrPlusValue,
                                  mFullData[fullNum].ItemData.ATK_AttrPlusValue,
                                  mFullData[fullNum].ItemData.REV_AttrPlusValue);
                    mFullData[fullNum].PetATK = tPetAttr.GetAtk();
                    mFullData[fullNum].PetHP = tPetAttr.GetHP();
                    mFullData[fullNum].PetREC = tPetAttr.GetRcv();
                    mFullData[fullNum].PetAddValue = mFullData[fullNum].ItemData.HP_PlusValue
                        + mFullData[fullNum].ItemData.ATK_PlusValue
                        + mFullData[fullNum].ItemData.REV_PlusValue;
                    rPetType va = GLoadFileMgr.pPetFile.GetRecordByID(
                        GGameEngine.GameMgr.mBaseType.HeroBag[i].ItemID);
                    if (va != null)
                    {
                        mFullData[fullNum].MainProperty = va.MainProperty;
                    }

                    if (GLoadFileMgr.pGetPetTimeSaveFile.GetRecordByID((ushort)(i + 1)) == null)
                    {
                        rGetPetTimeSaveType gettype = new rGetPetTimeSaveType();
                        gettype.ID = (ushort)(i + 1);
                        gettype.GetTime = 0;
                        GLoadFileMgr.pGetPetTimeSaveFile.AddData((ushort)(i + 1), gettype);
                    }
                    // As in the team pass, this lookup relies on the record added just above when
                    // none existed.
                    mFullData[fullNum].GetTime = GLoadFileMgr.pGetPetTimeSaveFile.GetRecordByID((ushort)(i + 1)).GetTime;

                    fullNum++;
                }
                else                
                 if (!isIn && !isFull)
                {
                    // The same stat gathering again, written to mNoneData at useNum.
                    mNoneData[useNum].PetIdx = (ushort)(i + 1);
                    mNoneData[useNum].ItemData = GGameEngine.GameMgr.mBaseType.HeroBag[i];

                    tPetAttr.SetNpcAttr(0, 0,
                           mNoneData[useNum].ItemData.ItemID,
                           (byte)mNoneData[useNum].ItemData.ItemLV,
                           mNoneData[useNum].ItemData.HP_PlusValue,
                           mNoneData[useNum].ItemData.ATK_PlusValue,
                           mNoneData[useNum].ItemData.REV_PlusValue);
                    tPetAttr.SetPlusAttr(mNoneData[useNum].ItemData.HP_AttrPlusValue,
                                  mNoneData[useNum].ItemData.ATK_AttrPlusValue,
                                  mNoneData[useNum].ItemData.REV_AttrPlusValue);
                    mNoneData[useNum].PetATK = tPetAttr.GetAtk();
                    mNoneData[useNum].PetHP = tPetAttr.GetHP();
                    mNoneData[useNum].PetREC = tPetAttr.GetRcv();
                    mNoneData[useNum].PetAddValue = mNoneData[useNum].ItemData.HP_PlusValue
                        + mNoneData[useNum].ItemData.ATK_PlusValue
                        + mNoneData[useNum].ItemData.REV_PlusValue;
                    rPetType ve = GLoadFileMgr.pPetFile.GetRecordByID(
                        GGameEngine.GameMgr.mBaseType.HeroBag[i].ItemID);
                    if (ve != null)
                    {
                        mNoneData[useNum].MainProperty = ve.MainProperty;
                    }                    
                    if (GLoadFileMgr.pGetPetTimeSaveFile.GetRecordByID((ushort)(i + 1)) == null)
                    {
                        rGetPetTimeSaveType gettype = new rGetPetTimeSaveType();
                        gettype.ID = (ushort)(i + 1);
                        gettype.GetTime = 0;
                        GLoadFileMgr.pGetPetTimeSaveFile.AddData((ushort)(i + 1), gettype);
                    }
                    // useNum grows only here, so mNoneData holds exactly useNum filled entries.
                    mNoneData[useNum].GetTime = GLoadFileMgr.pGetPetTimeSaveFile.GetRecordByID((ushort)(i + 1)).GetTime;
                    useNum++;
                }
            }
        }
        #endregion
        // All stats have been read, so the helper object can go; Unity carries out Destroy at the
        // end of the frame.
        GameObject.Destroy(tPet);

        // Each case sorts the three groups separately and never mixes them, so team pets stay
        // ahead of the book-recorded group, which stays ahead of the rest. Every sort is an
        // exchange sort: for each position i, every later j is compared with the current i and
        // swapped in when it should come first. When the inner loop ends, position i holds the
        // first entry of i through the end under the active rule.
        switch (mOrderKind)
        {
            // Property rule: ascending MainProperty, ties by ascending ItemID. Example: (2, id
            // 10), (1, id 30), (1, id 20) ends as (1, 20), (1, 30), (2, 10).
            case OrderKind.Property:

                for (int i = 0; i < noneNum; i++)
                {
                    // The PetIdx checks skip empty entries; every entry below the counter was
                    // filled, so they always pass here.
                    if (mHaveData[i].PetIdx > 0)
                    {
                        for (int j = i + 1; j < noneNum; j++)
                        {
                            if (mHaveData[j].PetIdx > 0)
                            {
                                if (mHaveData[j].MainProperty < mHaveData[i].MainProperty)
                                {
                                    TOrderPetData tOrderPet = mHaveData[i];
                                    mHaveData[i] = mHaveData[j];
                                    mHaveData[j] = tOrderPet;
                                }
                                // The tie check runs after any swap above, so it compares the pair
                                // that now sits at i and j.
                                if (mHaveData[j].MainProperty == mHaveData[i].MainProperty &&
                                    mHaveData[j].ItemData.ItemID < mHaveData[i].ItemData.ItemID)
                                {
                                    TOrderPetData tOrderPet = mHaveData[i];
                                    mHaveData[i] = mHaveData[j];
                                    mHaveData[j] = tOrderPet;
                                }
                            }
                        }
                    }
                }
                // The same property rule for the book-recorded bag group.
                for (int i = 0; i < fullNum; i++)
                {
                    if (mFullData[i].PetIdx > 0)
                    {
                        for (int j = i + 1; j < fullNum; j++)
                        {
                            if (mFullData[j].PetIdx > 0)
                            {
                                if (mFullData[j].MainProperty < mFullData[i].MainProperty)
                                {
                                    TOrderPetData tOrderPet = mFullData[i];
                                    mFullData[i] = mFullData[j];
                                    mFullData[j] = tOrderPet;
                                }
                                if (mFullData[j].MainProperty == mFullData[i].MainProperty &&
                                    mFullData[j].ItemData.ItemID < mFullData[i].ItemData.ItemID)
                                {
                                    TOrderPetData tOrderPet = mFullData[i];
                                    mFullData[i] = mFullData[j];
                                    mFullData[j] = tOrderPet;
                                }
                            }
                        }
                    }
                }
                // The same property rule for the remaining bag pets.
                for (int i = 0; i < useNum; i++)
                {
                    if (mNoneData[i].PetIdx > 0)
                    {
                        for (int j = i + 1; j < useNum; j++)
                        {
                            if (mNoneData[j].PetIdx > 0)
                            {
                                if (mNoneData[j].MainProperty < mNoneData[i].MainProperty)
                                {
                                    TOrderPetData tOrderPet = mNoneData[i];
                                    mNoneData[i] = mNoneData[j];
                                    mNoneData[j] = tOrderPet;
                                }
                                if (mNoneData[j].MainProperty == mNoneData[i].MainProperty &&
                                    mNoneData[j].ItemData.ItemID < mNoneData[i].ItemData.ItemID)
                                {
                                    TOrderPetData tOrderPet = mNoneData[i];
                                    mNoneData[i] = mNoneData[j];
                                    mNoneData[j] = tOrderPet;
                                }
                            }
                        }
                    }
                }
                break;
            // ATK rule: highest PetATK first. After the first swap, i's attack is never below j's,
            // so the two later checks fire only on equal attack, breaking ties by lower
            // MainProperty and then lower ItemID. Example: (300, prop 1), (500, prop 2), (500,
            // prop 1) ends as (500, 1), (500, 2), (300, 1).
            case OrderKind.ATK:

                for (int i = 0; i < noneNum; i++)
                {
                    if (mHaveData[i].PetIdx > 0)
                    {
                        for (int j = i + 1; j < noneNum; j++)
                        {
                            if (mHaveData[j].PetIdx > 0)
                            {
                                if (mHaveData[j].PetATK > mHaveData[i].PetATK)
                                {
                                    TOrderPetData tOrderPet = mHaveData[i];
                                    mHaveData[i] = mHaveData[j];
                                    mHaveData[j] = tOrderPet;
                                }
                                // The ">=" here acts as equality, because a higher attack at j was
                                // already swapped to i.
                                if (mHaveData[j].PetATK >= mHaveData[i].PetATK &&
                                    mHaveData[j].MainProperty < mHaveData[i].MainProperty)
                                {
                                    TOrderPetData tOrderPet = mHaveData[i];
                                    mHaveData[i] = mHaveData[j];
                                    mHaveData[j] = tOrderPet;
                                }
                                if (mHaveData[j].PetATK >= mHaveData[i].PetATK &&
                                    mHaveData[j].MainProperty == mHaveData[i].MainProperty &&
                                    mHaveData[j].ItemData.ItemID < mHaveData[i].ItemData.ItemID)
                                {
                                    TOrderPetData tOrderPet = mHaveData[i];
                                    mHaveData[i] = mHaveData[j];
                                    mHaveData[j] = tOrderPet;
                                }
                            }
                        }
                    }
                }
                // The same ATK rule for the book-recorded group.
                for (int i = 0; i < fullNum; i++)
                {
                    if (mFullData[i].PetIdx > 0)
                    {
                        for (int j = i + 1; j < fullNum; j++)
                        {
                            if (mFullData[j].PetIdx > 0)
                            {
                                if (mFullData[j].PetATK > mFullData[i].PetATK)
                                {
                                    TOrderPetData tOrderPet = mFullData[i];
                                    mFullData[i] = mFullData[j];
                                    mFullData[j] = tOrderPet;
                                }
                                if (mFullData[j].PetATK >= mFullData[i].PetATK &&
                                    mFullData[j].MainProperty < mFullData[i].MainProperty)
                                {
                                    TOrderPetData tOrderPet = mFullData[i];
                                    mFullData[i] = mFullData[j];
                                    mFullData[j] = tOrderPet;
                                }
                                if (mFullData[j].PetATK >= mFullData[i].PetATK &&
                                    mFullData[j].MainProperty == mFullData[i].MainProperty &&
                                    mFullData[j].ItemData.ItemID < mFullData[i].ItemData.ItemID)
                                {
                                    TOrderPetData tOrderPet = mFullData[i];
                                    mFullData[i] = mFullData[j];
                                    mFullData[j] = tOrderPet;
                                }
                            }
                        }
                    }
                }
                // The same ATK rule for the remaining bag pets.
                for (int i = 0; i < useNum; i++)
                {
                    if (mNoneData[i].PetIdx > 0)
                    {
                        for (int j = i + 1; j < useNum; j++)
                        {
                            if (mNoneData[j].PetIdx > 0)
                            {
                                if (mNoneData[j].PetATK > mNoneData[i].PetATK)
                                {
                                    TOrderPetData tOrderPet = mNoneData[i];
                                    mNoneData[i] = mNoneData[j];
                                    mNoneData[j] = tOrderPet;
                                }
                                if (mNoneData[j].PetATK >= mNoneData[i].PetATK &&
                                    mNoneData[j].MainProperty < mNoneData[i].MainProperty)
                                {
                                    TOrderPetData tOrderPet = mNoneData[i];
                                    mNoneData[i] = mNoneData[j];
                                    mNoneData[j] = tOrderPet;
                                }
                                if (mNoneData[j].PetATK >= mNoneData[i].PetATK &&
                                    mNoneData[j].MainProperty == mNoneData[i].MainProperty &&
                                    mNoneData[j].ItemData.ItemID < mNoneData[i].ItemData.ItemID)
                                {
                                    TOrderPetData tOrderPet = mNoneData[i];
                                    mNoneData[i] = mNoneData[j];
                                    mNoneData[j] = tOrderPet;
                                }
                            }
                        }
                    }
                }
                break;
            // HP rule: highest PetHP first, with ties broken by lower MainProperty and then lower
            // ItemID, in the same way as the ATK rule.
            case OrderKind.HP:

                for (int i = 0; i < noneNum; i++)
                {
                    if (mHaveData[i].PetIdx > 0)
                    {
                        for (int j = i + 1; j < noneNum; j++)
                        {
                            if (mHaveData[j].PetIdx > 0)
                            {
                                if (mHaveData[j].PetHP > mHaveData[i].PetHP)
                                {
                                    TOrderPetData tOrderPet = mHaveData[i];
                                    mHaveData[i] = mHaveData[j];
                                    mHaveData[j] = tOrderPet;
                                }
                                if (mHaveData[j].PetHP >= mHaveData[i].PetHP &&
                                    mHaveData[j].MainProperty < mHaveData[i].MainProperty)
                                {
                                    TOrderPetData tOrderPet = mHaveData[i];
                                    mHaveData[i] = mHaveData[j];
                                    mHaveData[j] = tOrderPet;
                                }
                                if (mHaveData[j].PetHP >= mHaveData[i].PetHP &&
                                    mHaveData[j].MainProperty == mHaveData[i].MainProperty &&
                                    mHaveData[j].ItemData.ItemID < mHaveData[i].ItemData.ItemID)
                                {
                                    TOrderPetData tOrderPet = mHaveData[i];
                                    mHaveData[i] = mHaveData[j];
                                    mHaveData[j] = tOrderPet;
                                }
                            }
                        }
                    }
                }
                // The same HP rule for the book-recorded group.
                for (int i = 0; i < fullNum; i++)
                {
                    if (mFullData[i].PetIdx > 0)
                    {
                        for (int j = i + 1; j < fullNum; j++)
                        {
                            if (mFullData[j].PetIdx > 0)
                            {
                                if (mFullData[j].PetHP > mFullData[i].PetHP)
                                {
                                    TOrderPetData tOrderPet = mFullData[i];
                                    mFullData[i] = mFullData[j];
                                    mFullData[j] = tOrderPet;
                                }
                                if (mFullData[j].PetHP >= mFullData[i].PetHP &&
                                    mFullData[j].MainProperty < mFullData[i].MainProperty)
                                {
                                    TOrderPetData tOrderPet = mFullData[i];
                                    mFullData[i] = mFullData[j];
                                    mFullData[j] = tOrderPet;
                                }
                                if (mFullData[j].PetHP >= mFullData[i].PetHP &&
                                    mFullData[j].MainProperty == mFullData[i].MainProperty &&
                                    mFullData[j].ItemData.ItemID < mFullData[i].ItemData.ItemID)
                                {
                                    TOrderPetData tOrderPet = mFullData[i];
                                    mFullData[i] = mFullData[j];
                                    mFullData[j] = tOrderPet;
                                }
                            }
                        }
                    }
                }
                // The same HP rule for the remaining bag pets.
                for (int i = 0; i < useNum; i++)
                {
                    if (mNoneData[i].PetIdx > 0)
                    {
                        for (int j = i + 1; j < useNum; j++)
                        {
                            if (mNoneData[j].PetIdx > 0)
                            {
                                if (mNoneData[j].PetHP > mNoneData[i].PetHP)
                                {
                                    TOrderPetData tOrderPet = mNoneData[i];
                                    mNoneData[i] = mNoneData[j];
                                    mNoneData[j] = tOrderPet;
                                }
                                if (mNoneData[j].PetHP >= mNoneData[i].PetHP &&
                                    mNoneData[j].MainProperty < mNoneData[i].MainProperty)
                                {
                                    TOrderPetData tOrderPet = mNoneData[i];
                                    mNoneData[i] = mNoneData[j];
                                    mNoneData[j] = tOrderPet;
                                }
                                if (mNoneData[j].PetHP >= mNoneData[i].PetHP &&
                                    mNoneData[j].MainProperty == mNoneData[i].MainProperty &&
                                    mNoneData[j].ItemData.ItemID < mNoneData[i].ItemData.ItemID)
                                {
                                    TOrderPetData tOrderPet = mNoneData[i];
                                    mNoneData[i] = mNoneData[j];
                                    mNoneData[j] = tOrderPet;
                                }
                            }
                        }
                    }
                }
                break;
            // REC rule: highest PetREC first, with the same MainProperty and ItemID tie-breaks.
            case OrderKind.REC:

                for (int i = 0; i < noneNum; i++)
                {
                    if (mHaveData[i].PetIdx > 0)
                    {
                        for (int j = i + 1; j < noneNum; j++)
                        {
                            if (mHaveData[j].PetIdx > 0)
                            {
                                if (mHaveData[j].PetREC > mHaveData[i].PetREC)
                                {
                                    TOrderPetData tOrderPet = mHaveData[i];
                                    mHaveData[i] = mHaveData[j];
                                    mHaveData[j] = tOrderPet;
                                }
                                if (mHaveData[j].PetREC >= mHaveData[i].PetREC &&
                                    mHaveData[j].MainProperty < mHaveData[i].MainProperty)
                                {
                                    TOrderPetData tOrderPet = mHaveData[i];
                                    mHaveData[i] = mHaveData[j];
                                    mHaveData[j] = tOrderPet;
                                }
                                if (mHaveData[j].PetREC >= mHaveData[i].PetREC &&
                                    mHaveData[j].MainProperty == mHaveData[i].MainProperty &&
                                    mHaveData[j].ItemData.ItemID < mHaveData[i].ItemData.ItemID)
                                {
                                    TOrderPetData tOrderPet = mHaveData[i];
                                    mHaveData[i] = mHaveData[j];
                                    mHaveData[j] = tOrderPet;
                                }
                            }
                        }
                    }
                }
                // The same REC rule for the book-recorded group.
                for (int i = 0; i < fullNum; i++)
                {
                    if (mFullData[i].PetIdx > 0)
                    {
                        for (int j = i + 1; j < fullNum; j++)
                        {
                            if (mFullData[j].PetIdx > 0)
                            {
                                if (mFullData[j].PetREC > mFullData[i].PetREC)
                                {
                                    TOrderPetData tOrderPet = mFullData[i];
                                    mFullData[i] = mFullData[j];
                                    mFullData[j] = tOrderPet;
                                }
                                if (mFullData[j].PetREC >= mFullData[i].PetREC &&
                                    mFullData[j].MainProperty < mFullData[i].MainProperty)
                                {
                                    TOrderPetData tOrderPet = mFullData[i];
                                    mFullData[i] = mFullData[j];
                                    mFullData[j] = tOrderPet;
                                }
                                if (mFullData[j].PetREC >= mFullData[i].PetREC &&
                                    mFullData[j].MainProperty == mFullData[i].MainProperty &&
                                    mFullData[j].ItemData.ItemID < mFullData[i].ItemData.ItemID)
                                {
                                    TOrderPetData tOrderPet = mFullData[i];
                                    mFullData[i] = mFullData[j];
                                    mFullData[j] = tOrderPet;
                                }
                            }
                        }
                    }
                }
                // The same REC rule for the remaining bag pets.
                for (int i = 0; i < useNum; i++)
                {
                    if (mNoneData[i].PetIdx > 0)
                    {
                        for (int j = i + 1; j < useNum; j++)
                        {
                            if (mNoneData[j].PetIdx > 0)
                            {
                                if (mNoneData[j].PetREC > mNoneData[i].PetREC)
                                {
                                    TOrderPetData tOrderPet = mNoneData[i];
                                    mNoneData[i] = mNoneData[j];
                                    mNoneData[j] = tOrderPet;
                                }
                                if (mNoneData[j].PetREC >= mNoneData[i].PetREC &&
                                    mNoneData[j].MainProperty < mNoneData[i].MainProperty)
                                {
                                    TOrderPetData tOrderPet = mNoneData[i];
                                    mNoneData[i] = mNoneData[j];
                                    mNoneData[j] = tOrderPet;
                                }
                                if (mNoneData[j].PetREC >= mNoneData[i].PetREC &&
                                    mNoneData[j].MainProperty == mNoneData[i].MainProperty &&
                                    mNoneData[j].ItemData.ItemID < mNoneData[i].ItemData.ItemID)
                                {
                                    TOrderPetData tOrderPet = mNoneData[i];
                                    mNoneData[i] = mNoneData[j];
                                    mNoneData[j] = tOrderPet;
                                }
                            }
                        }
                    }
                }
                break;
            // AddPoint rule: largest PetAddValue sum first, then lower MainProperty, then lower
            // ItemID.
            case OrderKind.AddPoint:

                for (int i = 0; i < noneNum; i++)
                {
                    if (mHaveData[i].PetIdx > 0)
                    {
                        for (int j = i + 1; j < noneNum; j++)
                        {
                            if (mHaveData[j].PetIdx > 0)
                            {
                                if (mHaveData[j].PetAddValue > mHaveData[i].PetAddValue)
                                {
                                    TOrderPetData tOrderPet = mHaveData[i];
                                    mHaveData[i] = mHaveData[j];
                                    mHaveData[j] = tOrderPet;
                                }
                                if (mHaveData[j].PetAddValue >= mHaveData[i].PetAddValue &&
                                    mHaveData[j].MainProperty < mHaveData[i].MainProperty)
                                {
                                    TOrderPetData tOrderPet = mHaveData[i];
                                    mHaveData[i] = mHaveData[j];
                                    mHaveData[j] = tOrderPet;
                                }
                                if (mHaveData[j].PetAddValue >= mHaveData[i].PetAddValue &&
                                    mHaveData[j].MainProperty == mHaveData[i].MainProperty &&
                                    mHaveData[j].ItemData.ItemID < mHaveData[i].ItemData.ItemID)
                                {
                                    TOrderPetData tOrderPet = mHaveData[i];
                                    mHaveData[i] = mHaveData[j];
                                    mHaveData[j] = tOrderPet;
                                }
                            }
                        }
                    }
                }
                // The same AddPoint rule for the book-recorded group.
                for (int i = 0; i < fullNum; i++)
                {
                    if (mFullData[i].PetIdx > 0)
                    {
                        for (int j = i + 1; j < fullNum; j++)
                        {
                            if (mFullData[j].PetIdx > 0)
                            {
                                if (mFullData[j].PetAddValue > mFullData[i].PetAddValue)
                                {
                                    TOrderPetData tOrderPet = mFullData[i];
                                    mFullData[i] = mFullData[j];
                                    mFullData[j] = tOrderPet;
                                }
                                if (mFullData[j].PetAddValue >= mFullData[i].PetAddValue &&
                                    mFullData[j].MainProperty < mFullData[i].MainProperty)
                                {
                                    TOrderPetData tOrderPet = mFullData[i];
                                    mFullData[i] = mFullData[j];
                                    mFullData[j] = tOrderPet;
                                }
                                if (mFullData[j].PetAddValue >= mFullData[i].PetAddValue &&
                                    mFullData[j].MainProperty == mFullData[i].MainProperty &&
                                    mFullData[j].ItemData.ItemID < mFullData[i].ItemData.ItemID)
                                {
                                    TOrderPetData tOrderPet = mFullData[i];
                                    mFullData[i] = mFullData[j];
                                    mFullData[j] = tOrderPet;
                                }
                            }
                        }
                    }
                }
                // The same AddPoint rule for the remaining bag pets.
                for (int i = 0; i < useNum; i++)
                {
                    if (mNoneData[i].PetIdx > 0)
                    {
                        for (int j = i + 1; j < useNum; j++)
                        {
                            if (mNoneData[j].PetIdx > 0)
                            {
                                if (mNoneData[j].PetAddValue > mNoneData[i].PetAddValue)
                                {
                                    
                                    TOrderPetData tOrderPet = mNoneData[i];
                                    mNoneData[i] = mNoneData[j];
                                    mNoneData[j] = tOrderPet;
                                    
                                }
                                if (mNoneData[j].PetAddValue >= mNoneData[i].PetAddValue &&
                                    mNoneData[j].MainProperty < mNoneData[i].MainProperty)
                                {
                                    TOrderPetData tOrderPet = mNoneData[i];
                                    mNoneData[i] = mNoneData[j];
                                    mNoneData[j] = tOrderPet;
                                }
                                if (mNoneData[j].PetAddValue >= mNoneData[i].PetAddValue &&
                                    mNoneData[j].MainProperty == mNoneData[i].MainProperty &&
                                    mNoneData[j].ItemData.ItemID < mNoneData[i].ItemData.ItemID)
                                {
                                    TOrderPetData tOrderPet = mNoneData[i];
                                    mNoneData[i] = mNoneData[j];
                                    mNoneData[j] = tOrderPet;
                                }
                            }
                        }
                    }
                }
                break;
            // GainTime rule: ascending GetTime only, with no tie-breaks. Pets whose record was
            // created during this call have GetTime 0 and lead their group.
            case OrderKind.GainTime:
                for (int i = 0; i < noneNum; i++)
                {
                    if (mHaveData[i].PetIdx > 0)
                    {
                        for (int j = i + 1; j < noneNum; j++)
                        {
                            // The emptiness test and the comparison share one condition here,
                            // unlike the other rules.
                            if (mHaveData[j].PetIdx > 0 && mHaveData[j].GetTime < mHaveData[i].GetTime)
                            {
                                TOrderPetData tOrderPet = mHaveData[i];
                                mHaveData[i] = mHaveData[j];
                                mHaveData[j] = tOrderPet;

                            }
                        }
                    }
                }
                for (int i = 0; i < fullNum; i++)
                {
                    if (mFullData[i].PetIdx > 0)
                    {
                        for (int j = i + 1; j < fullNum; j++)
                        {
                            if (mFullData[j].PetIdx > 0 && mFullData[j].GetTime < mFullData[i].GetTime)
                            {
                                TOrderPetData tOrderPet = mFullData[i];
                                mFullData[i] = mFullData[j];
                                mFullData[j] = tOrderPet;

                            }
                        }
                    }
                }
                for (int i = 0; i < useNum; i++)
                {
                    if (mNoneData[i].PetIdx > 0)
                    {
                        for (int j = i + 1; j < useNum; j++)
                        {
                            if (mNoneData[j].PetIdx > 0 && mNoneData[j].GetTime < mNoneData[i].GetTime)
                            {
                                TOrderPetData tOrderPet = mNoneData[i];
                                mNoneData[i] = mNoneData[j];
                                mNoneData[j] = tOrderPet;

                            }
                        }
                    }
                }
                break;
        }

        // The total of the three counts is the owned pet count shown in the labels.
        mHavePetDataNum = (ushort)(noneNum + useNum + fullNum);
        // The whole array is cleared so every entry past the total reads 0, which
        // CreateReservedBagIcon treats as the end of the list.
        for (int j = 0; j < mPetIdxdata.Length; j++)
        {
            mPetIdxdata[j] = 0;
        }
        // The groups are joined in the order team, book-recorded, then the rest. Example: noneNum
        // 3, fullNum 2 and useNum 4 give 9 entries, with 0–2 from mHaveData, 3–4 from mFullData[i
        // - 3] and 5–8 from mNoneData[i - 5].
        for (int i = 0; i < mHavePetDataNum; i++)
        {
            if (i < noneNum)
            {
                mPetIdxdata[i] = mHaveData[i].PetIdx;
            }
            else if (i >= noneNum && i < (noneNum + fullNum))
            {
                mPetIdxdata[i] = mFullData[i - noneNum].PetIdx;
            }
            else
            {
                mPetIdxdata[i] = mNoneData[i - (noneNum + fullNum)].PetIdx;
            }
        }
        // Capacity is 20 plus 5 per bag purchase; BuyHeroBagTimes 2 gives 30.
        mNowBagNum = (ushort)(20 + (ushort)
                GGameEngine.GameMgr.mBaseType.BuyHeroBagTimes * 5);
        mHaveData = null;
        mNoneData = null;
        mFullData = null;
    }





    /// <summary>
    /// The argument must be a boxed byte holding an OrderKind value, because unboxing to byte
    /// throws InvalidCastException for any other boxed type, an int included. The order picker is
    /// hidden, the list is re-sorted under the new rule, and only then are the icons repositioned,
    /// so that they follow the fresh order.
    /// </summary>
    public static void ChangeOrderKind(System.Object iObject)
    {
        mPetOrderObj.SetActive(false);
        byte tByte = (byte)iObject;
        mOrderKind = (OrderKind)tByte;
        SetPetOrderByKind();
        ResetPetSelectIconPos();
    }

    /// <summary>
    /// Rebuilds mPetIdxdata and mHavePetDataNum without stats, sorting or save writes: team pets
    /// first in team order, then the other bag pets in slot order. It covers the same pets as
    /// SetPetOrderByKind, so both give the same count.
    /// </summary>
    public static void UpdateBagNum()
    {
        mHavePetDataNum = 0;
        bool isIn = false;

        // Clearing first keeps the tail after the count at 0, which marks the end of the list.
        for (int i = 0; i < mPetIdxdata.Length; i++)
        {
            mPetIdxdata[i] = 0;
        }


        #region 隊伍裡的資料
        for (int i = 0; i < GGameEngine.GameMgr.mBaseType.TeamMemIdxAy.Length; i++)
        {
            for (int j = 0; j < GGameEngine.GameMgr.mBaseType.TeamMemIdxAy[i].MemberIdxAy.Length; j++)
            {
                ushort idx = GGameEngine.GameMgr.mBaseType.TeamMemIdxAy[i].MemberIdxAy[j];
                if (idx > 0)
                {

                    isIn = false;

                    // The duplicate check covers only the entries written so far, which is enough
                    // because the array was just cleared.
                    for (int k = 0; k < mHavePetDataNum; k++)
                    {
                        if (mPetIdxdata[k] == idx)
                        {
                            isIn = true;
                            break;
                        }
                    }
                    // As in SetPetOrderByKind, a team slot is listed only if its bag entry holds
                    // an item.
                    if (GGameEngine.GameMgr.mBaseType.HeroBag[idx - 1].ItemID > 0 && !isIn)
                    {
                        mPetIdxdata[mHavePetDataNum] = idx;
                        mHavePetDataNum++;
                    }
                }
            }
        }
        #endregion
        // Records where the team entries end; the bag pass only needs to look within that range.
        ushort noneNum = mHavePetDataNum;
        isIn = false;


        #region 背包
        for (int i = 0; i < GGameEngine.GameMgr.mBaseType.HeroBag.Length; i++)
        {

            // Empty bag slots are skipped.
            if (GGameEngine.GameMgr.mBaseType.HeroBag[i].ItemID > 0)
            {
                isIn = false;
                for (int j = 0; j < noneNum; j++)
                {
                    if (i + 1 == mPetIdxdata[j])
                    {
                        isIn = true;
                        break;
                    }
                }
                // Unlike SetPetOrderByKind, no book-record split happens here; every non-team pet
                // is appended in slot order.
                if (!isIn)
                {
                    mPetIdxdata[mHavePetDataNum] = (ushort)(i + 1);
                    mHavePetDataNum++;
                }
            }
        }
        #endregion



        // This is the same capacity formula as in SetPetOrderByKind.
        mNowBagNum = (ushort)(20 + (ushort)
                GGameEngine.GameMgr.mBaseType.BuyHeroBagTimes * 5);

    }
    /// <summary>
    /// UpdatePetSelectData calls this with the number of pets above capacity, which is stored in
    /// mNowCreateReservedNum. The method then raises mPetSelectNum to at least the pet count plus
    /// one, sets PageCount, activates an icon for each listed pet, and resizes the scroll thumb
    /// when there are more than 20 slots.
    /// </summary>
    public static void CreateReservedBagIcon(ushort iNum)
    {
        mNowCreateReservedNum = iNum;


        // For example, 33 owned pets raise mPetSelectNum to 34.
        if (mPetSelectNum < mHavePetDataNum + 1)
        {
            mPetSelectNum = (ushort)(mHavePetDataNum + 1);
        }
        // PageCount is capped at 5; below 20 it is mPetSelectNum / 5 in integer division, so 17
        // gives 3.
        if (mPetSelectNum >= 20)
        {
            PageCount = 5;
        }
        else
        {
            PageCount = mPetSelectNum / 5;
        }

        // An icon is turned on for each listed pet, stopping at the first 0 entry. mPetIdxdata and
        // mPetSelectIcon need at least mMaxIconNum entries unless a 0 comes first.
        for (int i = 0; i < mMaxIconNum; i++)
        {
            if (mPetIdxdata[i] == 0)
            {
                break;
            }
            // Entries are 1-based bag numbers, hence the - 1.
            rItemType tItem = GGameEngine.GameMgr.mBaseType.HeroBag[mPetIdxdata[i] - 1];
            if (tItem.ItemID > 0)
            {
                if(mPetSelectIcon[i].m_GameObject.activeSelf == false)
                {
                    mPetSelectIcon[i].m_GameObject.SetActive(true);
                }
                
            }
        }

        // With more than 20 slots the scroll thumb is resized. tByte is the number of rows of
        // five, rounded up: 27 gives 27 / 5 + 1 = 6, while 30 gives exactly 6.
        if (mPetSelectNum > 20)
        {
            byte tByte = 0;
			if (mPetSelectNum%5==0)
			{
				tByte = (byte)(mPetSelectNum / 5);
			}
			else
			{
				tByte = (byte)(mPetSelectNum / 5 + 1);
			}
			
			// Each row gets an equal share of the 560-unit track, and the thumb is set five rows
			// tall: 6 rows give about 93.33 per row and a height of about 466.67.
			mPetScaleY = 560f / (float)tByte;

			if (mPetScrollPic != null)
			{
				mPetScrollPic.transform.localScale = new Vector3(12f, mPetScaleY * 5, 0f);
			}

			// The thumb is placed at -46 plus half of the unused track: with 6 rows, -46 + (560 -
			// 466.67) / 2 is about 0.67.
			mPetScrollPosY = -46f + (560f - mPetScaleY * 5) / 2;

			if (mPetScrollPic != null)
			{
				mPetScrollPic.transform.localPosition = new Vector3(309f, mPetScrollPosY, 0f);
			}
        }
    }

    /// <summary>
    /// iKind 1 rewrites the owned-over-capacity label and 2 resets the first sell label to text 98
    /// followed by ":0"; any other value only refreshes the second sell label. mHavePetDataNum and
    /// mNowBagNum must already be current.
    /// </summary>
    public static void UpdateBagNumLabelText(byte iKind)
    {
        string tempString = string.Empty;
        switch (iKind)
        {
            case 1:
                // The label text uses bracketed colour tags: [a5ff74] opens a coloured run,
                // [ffffff] a white one, and [-] closes the current run. The visible words come
                // from the strings file by ID.
                tempString = "[a5ff74]" + GLoadFileMgr.pStringsFile.GetTextByID(94) + "[-][ffffff]/";
                tempString += GLoadFileMgr.pStringsFile.GetTextByID(203) + "[-]       [a5ff74]";
                // The count and capacity follow the two labels in the same colours; 25 pets in a
                // 30-slot bag end with 25 and 30.
                mPetNumLabel1.text = tempString + mHavePetDataNum + "[-][ffffff]/" + mNowBagNum + "[-]";
                break;
            case 2:
                mPetSellLabel1.text = GLoadFileMgr.pStringsFile.GetTextByID(98) + ":0";
                break;
        }
        // The second sell label is always set: a fixed 0/10 line, then the pet count over the
        // capacity, for example 25/30.
        tempString = GLoadFileMgr.pStringsFile.GetTextByID(99) + ":0/10\n";
        tempString += GLoadFileMgr.pStringsFile.GetTextByID(100) + ":" + mHavePetDataNum + "/" + mNowBagNum;
        mPetSellLabel2.text = tempString;
    }


    /// <summary>
    /// Refreshes the whole pet select list, returning at once unless mIsInitOver and mIsPetBtnOK
    /// are both true. It recomputes the slot count and pet count, shows the reserved icons or hides
    /// the spare ones, updates the count label, re-sorts, stores iIdx in mPetMixOKIdx and
    /// repositions the icons.
    /// </summary>
    public static void UpdatePetSelectData(ushort iIdx = 0)
    {
        if(!mIsInitOver || !mIsPetBtnOK)
        {
            return;
        }
		// When mFightIdx is 4, ResetDataWithFightIdx runs before anything below is computed.
		if (mFightIdx == 4)
		{
			ResetDataWithFightIdx();
		}
        // The slot count is capacity plus one: BuyHeroBagTimes 2 gives 20 + 10 + 1 = 31.
        mPetSelectNum = (ushort)(20 + (ushort)GGameEngine.GameMgr.mBaseType.BuyHeroBagTimes * 5+1);

        // Icons beyond the slot count are counted as reserved: 40 icons and 31 slots give 9, while
        // fewer icons than slots give 0.
        if (mPetSelectIcon.Length >= mPetSelectNum)
        {
            mNowCreateReservedNum = (ushort)(mPetSelectIcon.Length - mPetSelectNum);
        }
        else
        {
            mNowCreateReservedNum = 0;
        }


        // The count must be current before the capacity test; SetPetOrderByKind later rewrites
        // mPetIdxdata in sorted order with the same count.
        UpdateBagNum();
        // Capacity is mPetSelectNum - 1, so 33 pets against 31 slots pass 3 as the excess.
        if (mHavePetDataNum > mPetSelectNum - 1)
        {
            CreateReservedBagIcon((ushort)(mHavePetDataNum - (mPetSelectNum - 1)));
        }
        else
        {
            // At or under capacity, icons from index mPetSelectNum - 1 onward are hidden, which
            // with 31 slots is icon 30 and up.
            for (int i = 0; i < mPetSelectIcon.Length; i++)
            {

                if (i >= mPetSelectNum - 1)
                {
                    mPetSelectIcon[i].m_GameObject.SetActive(false);
                }
            }
        }

        // This uses the fresh count from UpdateBagNum and the mNowBagNum it set.
        UpdateBagNumLabelText(1);
		
		// Sorting follows the icon and label work, and ResetPetSelectIconPos runs last so the
		// positions follow the sorted list.
		SetPetOrderByKind();
        // iIdx defaults to 0 when the caller passes nothing.
        mPetMixOKIdx = iIdx;
        ResetPetSelectIconPos();
        

	}
    #endregion
}
