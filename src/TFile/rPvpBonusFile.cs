/// <summary>
/// rXXXXXType為該資料表中每筆資料結構描述
/// TXXXXXXXFile：各個檔案的主體
/// </summary>
public class rPvpBonusType
{
    public ushort ID;
    public string Nick;
    public int Renown;
    public ushort TeamCostPlus;
    public ushort StaminaPlus;
    public byte NickBG;
    public byte ChallengeTime;
}
//----------------------------------------------------
// 檔案主體
public class TPvpBonusFile : TLoadFile<rPvpBonusType>
{
    rPvpBonusType mData;
    int mNowIdx;

    /// <summary>
    /// Walks every row and keeps the index of the last one whose Renown is at most iRenown: with
    /// rows sorted by rising Renown 0, 100 and 500, an iRenown of 300 gives the 100 row. Returns 0
    /// if that row comes back null.
    /// </summary>
    public byte GetNickBGByRenown(int iRenown)
    {
        for (int iIdx = 0; iIdx < this.GetRecordAmount(); iIdx++)
        {
            mData = this.GetRecordByIndex(iIdx);
            if (mData.Renown <= iRenown) mNowIdx = iIdx;
        }

        mData = this.GetRecordByIndex(mNowIdx);
        if (mData == null) return 0;
        return mData.NickBG;
    }

    /// <summary>
    /// Same scan as GetNickBGByRenown, but returns that row's Nick, or empty on null.
    /// </summary>
    public string GetNickByRenown(int iRenown)
    {
        for (int iIdx = 0; iIdx < this.GetRecordAmount(); iIdx++)
        {
            mData = this.GetRecordByIndex(iIdx);
            if (mData.Renown <= iRenown) mNowIdx = iIdx;
        }

        mData = this.GetRecordByIndex(mNowIdx);
        if (mData == null) return string.Empty;
        return mData.Nick;
    }


}
