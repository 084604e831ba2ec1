/// <summary>
/// rXXXXXType為該資料表中每筆資料結構描述
/// TXXXXXXXFile：各個檔案的主體
/// </summary>
//====================================================
public class rStroyPicType
{
    public ushort ID;
    public string StroyPicName;
    /// <summary>
    /// MainStageIdx, StageID and DoneMark are the three keys the lookups match on, each through a
    /// linear scan rather than GetRecordByID.
    /// </summary>
    public ushort MainStageIdx;
    public ushort StageID;
    public ushort DoneMark;
}
//----------------------------------------------------
// 檔案主體
public class TStroyPicFile : TLoadFile<rStroyPicType>
{
    /// <summary>
    /// Scratch row overwritten by the scan in every method.
    /// </summary>
    rStroyPicType mData;
    //---------------------------------------------------------------------
    public string GetStringByStageID(int iStageID)
    {
        int iIdx;
        // Scans in table order and stops at the first row whose StageID equals iStageID, then
        // returns its StroyPicName.
        for (iIdx = 0; iIdx < this.GetRecordAmount(); iIdx++)
        {
            this.mData = this.GetRecordByIndex(iIdx);
            if (this.mData.StageID == iStageID)
            {
                break;
            }
        }
        return this.mData.StroyPicName;
    }

    public string GetStringByMainStageID(int iMainStageID)
    {
        int iIdx;
        // Same scan as GetStringByStageID, but matches on MainStageIdx instead.
        for (iIdx = 0; iIdx < this.GetRecordAmount(); iIdx++)
        {
            this.mData = this.GetRecordByIndex(iIdx);
            if (this.mData.MainStageIdx == iMainStageID)
            {
                break;
            }
        }
        return this.mData.StroyPicName;
    }

    public string GetStringByDoneMarkStageID(int iDoneMark)
    {
        int iIdx;
        // Same scan again, but matches on DoneMark.
        for (iIdx = 0; iIdx < this.GetRecordAmount(); iIdx++)
        {
            this.mData = this.GetRecordByIndex(iIdx);
            if (this.mData.DoneMark == iDoneMark)
            {
                break;
            }
        }
        return this.mData.StroyPicName;
    }
    //---------------------------------------------------------------------
    public bool CheckPicsByMainStageIdx(int iID)
    {
        // Reports whether any row has this MainStageIdx, using the same comparison as
        // GetStringByMainStageID, and stops at the first match.
        for (int i = 0; i < this.GetRecordAmount(); i++)
        {
            mData = this.GetRecordByIndex(i);
            if (mData.MainStageIdx == iID)
            {
                return true;
            }
        }
        return false;
    }
    //---------------------------------------------------------------------
    public bool CheckPicsByStageIdx(int iID)
    {
        // Same test on StageID, the field that GetStringByStageID matches.
        for (int i = 0; i < this.GetRecordAmount(); i++)
        {
            mData = this.GetRecordByIndex(i);
            if (mData.StageID == iID)
            {
                return true;
            }
        }
        return false;
    }
    //---------------------------------------------------------------------
    public bool CheckPicsByDoneMarkIdx(int iID)
    {
        // Same test on DoneMark, the field that GetStringByDoneMarkStageID matches.
        for (int i = 0; i < this.GetRecordAmount(); i++)
        {
            mData = this.GetRecordByIndex(i);
            if (mData.DoneMark == iID)
            {
                return true;
            }
        }
        return false;
    }
}
