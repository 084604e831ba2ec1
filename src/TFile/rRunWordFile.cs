/// <summary>
/// rXXXXXType為該資料表中每筆資料結構描述
/// TXXXXXXXFile：各個檔案的主體
/// </summary>
//====================================================
public class rRunWordType
{
    public ushort ID;
    public string RunWord;
}
//----------------------------------------------------
// 檔案主體
public class TRunWord : TLoadFile<rRunWordType>
{
    rRunWordType mData;
    //---------------------------------------------------------------------
    public string GetStringByRunWordID(int iRunWordID)
    {
        // Scans rows in table order and stops at the first whose ID equals iRunWordID, then
        // returns that row's RunWord. The lookup is a linear scan rather than GetRecordByID.
        int iIdx;
        for (iIdx = 0; iIdx < this.GetRecordAmount(); iIdx++)
        {
            this.mData = this.GetRecordByIndex(iIdx);
            if (this.mData.ID == iRunWordID)
            {
                break;
            }
        }
        return this.mData.RunWord;
    }

    /// <summary>
    /// Same scan as GetStringByRunWordID, but returns the character count of the matched RunWord.
    /// </summary>
    public int GetLengthByRunWordID(int iRunWordID)
    {
        int iIdx;
        for (iIdx = 0; iIdx < this.GetRecordAmount(); iIdx++)
        {
            this.mData = this.GetRecordByIndex(iIdx);
            if (this.mData.ID == iRunWordID)
            {
                break;
            }
        }
        return (this.mData.RunWord.Length);
    }
}
