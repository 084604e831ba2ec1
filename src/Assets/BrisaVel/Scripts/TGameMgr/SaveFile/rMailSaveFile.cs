/*
 * Stores mail records keyed by position. A lookup of a missing ID returns a blank rMailInfo.
 * ReFreshData renumbers the remaining records and writes the file.
 */
using System.Collections.Generic;

/// <summary>
/// rXXXXXSaveType為該存檔中每筆資料結構描述
/// TXXXXXSaveFile：各個存檔的主體
/// </summary>
public class rMailSaveType
{
    public ushort ID;
    public rMailInfo MailMsg;
}
//----------------------------------------------------
// 信件存檔(Mail.bin)，ID即排列順序
public class TMailSaveFile : TLoadFile<rMailSaveType>
{
    //---------------------------------------------------------------------
    public rMailInfo GetMailDataByID(ushort iID)
    {
        rMailSaveType aData = this.GetRecordByID(iID);
        if (aData == null)
        {
            // A missing ID yields a new empty rMailInfo instead of null, so callers can read
            // fields without a null check.
            return new rMailInfo();
        }
        return aData.MailMsg;
    }
    //---------------------------------------------------------------------
    // 刪信後依順序重編ID(0..n-1)並存檔
    public void ReFreshData()
    {
        List<rMailSaveType> aList = new List<rMailSaveType>();
        for (int i = 0; i < this.GetRecordAmount(); i++)
        {
            aList.Add(this.GetRecordByIndex(i));
        }
        // Records are copied out first because clearing mKeys and mData would lose them. For
        // example, IDs 0, 2, 5 become 0, 1, 2, with keys "0", "1", "2".
        mKeys.Clear();
        mData.Clear();
        for (int i = 0; i < aList.Count; i++)
        {
            aList[i].ID = (ushort)i;
            mKeys.Add(i.ToString());
            mData[i.ToString()] = aList[i];
        }
        SaveDataToFile();
    }
}
