/*
 * Picks a random reminder text in two steps. GetRemindWord returns a random row index from 0 up
 * to, but not including, the row count. GetStringByRemindWordID takes that index, not a row ID,
 * and returns its RemindWord, or empty when no row comes back.
 */
using System;

/// <summary>
/// rXXXXXType為該資料表中每筆資料結構描述
/// TXXXXXXXFile：各個檔案的主體
/// </summary>
//====================================================
public class rRemindType
{
    public ushort ID;
    public string RemindWord;
}
//----------------------------------------------------
// 檔案主體
public class TRemind : TLoadFile<rRemindType>
{
    private rRemindType mData;
    //---------------------------------------------------------------------
    public int GetRemindWord()
    {
        int iMax = this.GetRecordAmount();

        return UnityEngine.Random.Range(0, iMax);
    }
    //---------------------------------------------------------------------
    public string GetStringByRemindWordID(int iRemindID)
    {
        this.mData = this.GetRecordByIndex(iRemindID);
        if (this.mData != null)
        {
            return this.mData.RemindWord;
        }
        return string.Empty;
    }
}
