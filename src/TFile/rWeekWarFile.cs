/// <summary>
/// rXXXXXType為該資料表中每筆資料結構描述
/// TXXXXXXXFile：各個檔案的主體
/// </summary>
//====================================================
public class rWeekWarType
{
    //---------主體ID------------
    public ushort ID;		//関卡編號
    //-----------狀態--------------
    public ushort Grade;		//未使用
    public byte StaminaCost;	//需要体力
    public byte TotalRoundNum;	//总回合数
    public ushort NeedMark;		//前提
    public ushort DoneMark;		//達成前提後的結果
    //------------------------------
    public ushort ClearGemPrize;
    public string BattleName;	//关卡名字
    public ushort MainStageIdx;	//正面表示按下去的指標
    public string MainStageName;//名称
    public byte SceneID;
    public byte WarKind;		//不回覆型
    public ushort EggBonusDropRate;
    public ushort MoneyBonusDropRate;
    public ushort StaminaDivRate;
    public byte SpBonusWeekDay;
    public double SpBonusStartTime;
    public double SpBonusEndTime;
    public ushort ActGroup;
    public byte FirstSuccess;
    public ushort Bosspetid;
    public byte FastClearKind;
    public byte StageKind;
    /// <summary>
    /// GetReceiveKind returns this value as is.
    /// </summary>
    public byte Revived;
    public byte NoBall;
}
//---------------------------------------------------------------------
// 檔案主體
public class TWeekWarFile : TLoadFile<rWeekWarType>
{
    /// <summary>
    /// Scratch row overwritten by most methods. GetSecondStageNum and GetSecondStageIdx read rows
    /// directly and leave it alone.
    /// </summary>
    private rWeekWarType mData;
    //---------------------------------------------------------------------
    public int GetSecondStageNum(int StageIdx)
    {
        int aNum = 0;
        for (int iIdx = 0; iIdx < this.GetRecordAmount(); iIdx++)
        {
            // Counts every row with this MainStageIdx, whatever the row order.
            if (this.GetRecordByIndex(iIdx).MainStageIdx == StageIdx) aNum++;
        }
        return aNum;
    }
    //---------------------------------------------------------------------
    public int GetSecondStageIdx(int StageIdx)
    {
        for (int iIdx = 0; iIdx < this.GetRecordAmount(); iIdx++)
        {
            // Returns the table index of the first matching row. No match also returns 0, the same
            // result as a match on row 0.
            if (this.GetRecordByIndex(iIdx).MainStageIdx == StageIdx) return iIdx;
        }
        return 0;
    }
    //---------------------------------------------------------------------
    public string GetMainStageName(int StageIdx)
    {
        // Delegates to GetRecordByMainStage, so it takes the first row with this MainStageIdx. The
        // ushort cast wraps out-of-range input, so 65537 becomes 1.
        mData = GetRecordByMainStage((ushort)StageIdx);
        return mData != null ? mData.MainStageName : string.Empty;
    }
    //---------------------------------------------------------------------
    //MainIdx之下，順位為iSecondIdx(從1起)的ID
    public ushort GetSecondStageID(int iMainIdx, int iSecondIdx)
    {
        int aNum = 0;
        for (int iIdx = 0; iIdx < this.GetRecordAmount(); iIdx++)
        {
            mData = this.GetRecordByIndex(iIdx);
            // Because && short-circuits, ++aNum runs only on matching rows, so aNum counts
            // matches. Searching for 3 over MainStageIdx 3, 5, 3 with iSecondIdx 2 returns the
            // third row's ID. The result is 0 when iSecondIdx is below 1 or beyond the number of
            // matches.
            if (mData.MainStageIdx == iMainIdx && ++aNum == iSecondIdx) return mData.ID;
        }
        return 0;
    }
    //---------------------------------------------------------------------
    public string GetSecondStageName(ushort iID)
    {
        // Looks the stage up by ID through GetRecordByID and returns its BattleName, or empty when
        // it is missing.
        mData = this.GetRecordByID(iID);
        return mData != null ? mData.BattleName : string.Empty;
    }
    //---------------------------------------------------------------------
    public rWeekWarType GetRecordByMainStage(ushort iStageID)
    {
        for (int i = 0; i < this.GetRecordAmount(); i++)
        {
            mData = this.GetRecordByIndex(i);
            // First row in table order with this MainStageIdx, or null.
            if (mData.MainStageIdx == iStageID) return mData;
        }
        return null;
    }
    //---------------------------------------------------------------------
    //取得完成關卡後會得的鑽石
    public bool GetGemPrize(int iStageID)
    {
        mData = this.GetRecordByID(iStageID);
        // Same rule as TStoryWarFile.GetGemPrize: the null test runs first, then GMark.Is must be
        // false for CommonSF and DoneMark, and ClearGemPrize must be above 0.
        return mData != null && !GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, mData.DoneMark) && mData.ClearGemPrize > 0;
    }
    //---------------------------------------------------------------------
    public ushort GetDoneMark(int iStageID)
    {
        mData = this.GetRecordByID(iStageID);
        // 0 for a missing stage, the same as a stored DoneMark of 0.
        return mData != null ? mData.DoneMark : (ushort)0;
    }
    //---------------------------------------------------------------------
    public byte GetFastClearKind(int iStageID)
    {
        mData = this.GetRecordByID(iStageID);
        // 0 for a missing stage, the same as a stored FastClearKind of 0.
        return mData != null ? mData.FastClearKind : (byte)0;
    }
    //---------------------------------------------------------------------
    //過關後的領獎方式(Revived)：2 = 再戰一次才領獎
    public byte GetReceiveKind(int iStageID)
    {
        mData = this.GetRecordByID(iStageID);
        // Returns the raw Revived byte, or 0 when the stage is missing.
        return mData != null ? mData.Revived : (byte)0;
    }
}
