/*
 * Picks post rows from the loaded table. GetNewBornData returns the first row matching version,
 * occasion and the player's selected character kind. GetDailyPostData gathers the rows matching
 * version and occasion into a shared list, draws one weighted by Frequency, then clears the list
 * for the next call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TFBPost : TLoadFile<rFBPostType>
{
    private rFBPostType mData;
    List<rFBPostType> aDailyPostDataList=new List<rFBPostType>();
    public TFBPost()
    {
    }
    public rFBPostType GetNewBornData(byte iVersion,byte iOccasion)
    {
        for (int i = 0; i < GetRecordAmount(); i++)
        {
            mData = GetRecordByIndex(i);
            if (mData.version == iVersion && mData.Character == GGameEngine.GameMgr.mBaseType.SelPlayerKind && mData.Occasion == iOccasion)
            {
                return mData;
            }
        }
        Debug.Log("mData Error");
        return mData;
    }
    public rFBPostType GetDailyPostData(byte iVersion, byte iOccasion)
    {
        int cc = 0;
        int i = 0;
        for (; i < GetRecordAmount(); i++)
        {
            mData = GetRecordByIndex(i);
            if (mData.version == iVersion && mData.Occasion == iOccasion)
            {
                aDailyPostDataList.Add(mData);
                cc++;
            }
        }
        int total = aDailyPostDataList.Count;
        int accumulation = 0;
        int[] rateNum = new int[total];
        for (int k = 0; k < total; k++)
        {
            accumulation += aDailyPostDataList[k].Frequency;
            rateNum[k] = accumulation;

        }
        int random = 0;
        // Frequencies 2, 3, 5 give running totals 2, 5, 10 and a draw from 1 to 10; a draw of 4
        // stops at total 5, the second row. No matching rows, or all-zero weights, pick nothing
        // and return null.
        random = UnityEngine.Random.Range(1, accumulation + 1);
        mData = null;
        for (int j = 0; j < total; j++)
        {
            if (random <= rateNum[j])
            {
                mData = aDailyPostDataList[j];
                break;
            }

        }
        aDailyPostDataList.Clear();
        rateNum = null;
        return mData;
    }
}
