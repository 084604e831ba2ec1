/// <summary>
/// rXXXXXType為該資料表中每筆資料結構描述
/// TXXXXXXXFile：各個檔案的主體
/// </summary>
//====================================================
public class rStoryWarType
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
}
//---------------------------------------------------------------------
// 檔案主體
public class TStoryWarFile : TLoadFile<rStoryWarType>
{
    /// <summary>
    /// Scratch row overwritten by most methods. GetGemPrize uses its own local instead, so it
    /// leaves this field untouched.
    /// </summary>
    private rStoryWarType mData;
    /// <summary>
    /// Counter reset at the start of GetMainStageNum and GetSecondStageNum, so its value only
    /// matters within one of those calls.
    /// </summary>
    private int mNum;
    //---------------------------------------------------------------------
    public int GetMainStageNum()
    {
        int iPreID = 0;
        // Counts a new main stage each time MainStageIdx rises above the highest value seen so
        // far, so the count relies on rows sorted by ascending MainStageIdx. Values 1, 1, 2, 3, 3
        // give 3; a later drop, as in 1, 2, 1, is not counted again; rows with MainStageIdx 0
        // never count.
        mNum = 0;
        for (int iIdx = 0; iIdx < this.GetRecordAmount(); iIdx++)
        {
            mData = this.GetRecordByIndex(iIdx);
            if (mData.MainStageIdx > iPreID)
            {
                iPreID = mData.MainStageIdx;
                mNum++;
            }
        }
        return mNum;
    }
    //---------------------------------------------------------------------
    public int GetSecondStageNum(int StageIdx)
    {
        // Counts every row with this MainStageIdx wherever it sits, so unlike GetMainStageNum it
        // does not depend on row order.
        mNum = 0;
        for (int iIdx = 0; iIdx < this.GetRecordAmount(); iIdx++)
        {
            mData = this.GetRecordByIndex(iIdx);
            if (mData.MainStageIdx == StageIdx) mNum++;
        }
        return mNum;
    }

    //---------------------------------------------------------------------
    public int GetSecondStageIdx(int StageIdx)
    {
        int iIdx;
        int iReturn = 0;

        // Returns the table index of the first row with this MainStageIdx. A miss also returns 0,
        // the same result as a match on the first row.
        for (iIdx = 0; iIdx < this.GetRecordAmount(); iIdx++)
        {
            mData = this.GetRecordByIndex(iIdx);
            if (mData.MainStageIdx == StageIdx)
            {
                iReturn = iIdx;
                break;
            }
        }

        return iReturn;
    }
    //---------------------------------------------------------------------
    public string GetMainStageName(int StageIdx)
    {
        int iIdx;
        string sReturn = string.Empty;

        // Returns the MainStageName of the first row with this MainStageIdx, or empty when none
        // matches.
        for (iIdx = 0; iIdx < this.GetRecordAmount(); iIdx++)
        {
            mData = this.GetRecordByIndex(iIdx);
            if (mData.MainStageIdx == StageIdx)
            {
                sReturn = mData.MainStageName;
                break;
            }
        }
        return sReturn;
    }
    //---------------------------------------------------------------------
    public ushort GetSecondStageID(int iMainIdx, int iSecondIdx)
    {
        int iIdx;
        ushort iIdx2 = 0;	//MainIdx之下，順位為iID，的ID
        int iReturn = 0;	//mData.MainStageIdx == iMainIdx的個數

        GetSecondStageIdx(iMainIdx);

        // Counts matching rows in table order and returns the ID of the iSecondIdx-th one,
        // counting from 1. An iSecondIdx of 0, or one above the number of matches, returns 0.
        for (iIdx = 0; iIdx < this.GetRecordAmount(); iIdx++)
        {
            mData = this.GetRecordByIndex(iIdx);
            if (mData.MainStageIdx == iMainIdx)
            {
                iReturn++;
                if (iReturn == iSecondIdx)
                {
                    iIdx2 = mData.ID;
                    break;
                }
            }
        }

        return iIdx2;
    }
    //---------------------------------------------------------------------
    public string GetSecondStageName(ushort iID)
    {
        string sReturn = string.Empty;
        // Looks the stage up by ID through GetRecordByID rather than by a scan, and returns its
        // BattleName, or empty when it is missing.
        mData = this.GetRecordByID(iID);
        if (mData != null)
        {
            sReturn = mData.BattleName;
        }
        return sReturn;
    }
    //---------------------------------------------------------------------
    public rStoryWarType GetRecordByMainStage(ushort iStageID)
    {
        rStoryWarType returndata = null;
        // Returns the first row in table order whose MainStageIdx equals iStageID, or null when
        // none does.
        for (int i = 0; i < this.GetRecordAmount(); i++)
        {
            mData = this.GetRecordByIndex(i);
            if (mData.MainStageIdx == iStageID)
            {
                returndata = mData;
                break;
            }
        }
        return returndata;
    }
    //---------------------------------------------------------------------
    public ushort GetDoneMarkByStageID(ushort iStageID)
    {
        ushort iDoneMarkData = 0;
        // Finds the stage by a linear scan on ID that stops at the first match, and returns its
        // DoneMark, or 0 when the stage is absent.
        for (int i = 0; i < this.GetRecordAmount(); i++)
        {
            mData = this.GetRecordByIndex(i);
            if (mData.ID == iStageID)
            {
                iDoneMarkData = mData.DoneMark;
                break;
            }
        }
        return iDoneMarkData;
    }
    //---------------------------------------------------------------------
    //取得通關前是否要給鑽石
    public bool GetGemPrize(int iStageID)
    {
        rStoryWarType m_Data = null;

        m_Data = this.GetRecordByID(iStageID);
        // True only when the row exists, GMark.Is is false for the player's CommonSF and this
        // stage's DoneMark, and ClearGemPrize is above 0. The null check comes first, so the later
        // terms never read a missing row.
        if (m_Data != null && !GMark.Is(GGameEngine.GameMgr.mBaseType.CommonSF, m_Data.DoneMark) && m_Data.ClearGemPrize > 0)
        {
            return true;
        }
        return false;
    }
    //---------------------------------------------------------------------
    public ushort GetDoneMark(int iStageID)
    {
        // Returns 0 for a missing stage, the same as a row whose DoneMark is 0.
        mData = this.GetRecordByID(iStageID);
        if (mData != null)
        {
            return mData.DoneMark;
        }
        return 0;
    }
    //---------------------------------------------------------------------
    public byte GetFastClearKind(int iStageID)
    {
        // Returns 0 for a missing stage, the same as a stored FastClearKind of 0.
        mData = this.GetRecordByID(iStageID);
        if (mData != null)
        {
            return mData.FastClearKind;
        }
        return 0;
    }
}
