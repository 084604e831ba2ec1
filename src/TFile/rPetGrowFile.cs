/// <summary>
/// rXXXXXType為該資料表中每筆資料結構描述
/// TXXXXXXXFile：各個檔案的主體
/// </summary>
//====================================================
public class rPetGrowType
{
    public ushort ID;
    public int F100WType;
    public int F150WType;
    public int F200WType;
    public int F250WType;
    public int F300WType;
    public int F400WType;
    public int F500WType;
}
//----------------------------------------------------
// 檔案主體
public class TPetGrowFile : TLoadFile<rPetGrowType>
{
    /// <summary>
    /// Scratch row overwritten by all three methods; only GetLvByNowExp reads it after its loop,
    /// and only within the same call.
    /// </summary>
    private rPetGrowType mData;

    //---------------------------------------------------------------------
    public int GetExpType(byte iLv, byte iKind)
    {
        int iReturn = 0;
        // Looks up the row whose ID is the level, then picks one of seven columns by iKind. An
        // unknown level, or an iKind that matches no EGrowType case, leaves the result 0.
        this.mData = this.GetRecordByID(iLv);
        if (this.mData != null)
        {
            switch (iKind)
            {
                case (byte)EGrowType.Type1:
                    // Each EGrowType case maps to one column, Type1 to F100WType through Type7 to
                    // F500WType. GetTotalExpForLv and GetLvByNowExp use the same mapping, so a
                    // change here must be made in all three methods.
                    iReturn = this.mData.F100WType;
                    break;
                case (byte)EGrowType.Type2:
                    iReturn = this.mData.F150WType;
                    break;
                case (byte)EGrowType.Type3:
                    iReturn = this.mData.F200WType;
                    break;
                case (byte)EGrowType.Type4:
                    iReturn = this.mData.F250WType;
                    break;
                case (byte)EGrowType.Type5:
                    iReturn = this.mData.F300WType;
                    break;
                case (byte)EGrowType.Type6:
                    iReturn = this.mData.F400WType;
                    break;
                case (byte)EGrowType.Type7:
                    iReturn = this.mData.F500WType;
                    break;
            }
        }
        return iReturn;
    }
    //---------------------------------------------------------------------
    public uint GetTotalExpForLv(byte iLv, byte iKind)
    {
        uint iSumExp = 0;
        // Sums the chosen column over rows 1 to iLv - 1: for iLv 4 it adds rows 1, 2 and 3. For
        // iLv 0 or 1 the loop does not run and 0 is returned, and missing rows add nothing.
        for (int iIdx = 0; iIdx < (iLv - 1); iIdx++)
        {
            this.mData = this.GetRecordByID(iIdx + 1);
            if (this.mData != null)
            {
                switch (iKind)
                {
                    case (byte)EGrowType.Type1:
                        iSumExp += (uint)this.mData.F100WType;
                        break;
                    case (byte)EGrowType.Type2:
                        iSumExp += (uint)this.mData.F150WType;
                        break;
                    case (byte)EGrowType.Type3:
                        iSumExp += (uint)this.mData.F200WType;
                        break;
                    case (byte)EGrowType.Type4:
                        iSumExp += (uint)this.mData.F250WType;
                        break;
                    case (byte)EGrowType.Type5:
                        iSumExp += (uint)this.mData.F300WType;
                        break;
                    case (byte)EGrowType.Type6:
                        iSumExp += (uint)this.mData.F400WType;
                        break;
                    case (byte)EGrowType.Type7:
                        iSumExp += (uint)this.mData.F500WType;
                        break;
                }
            }
        }
        return iSumExp;
    }
    //---------------------------------------------------------------------
    public ushort GetLvByNowExp(uint iNowExp, byte iKind)
    {
        uint iSumExp = 0;
        // Walks rows in stored index order, adding up the chosen column, and returns the ID of the
        // first row where iNowExp is at or below the running sum, so the table must be stored in
        // ascending level order. With 100, 200 and 300 in rows 1 to 3, iNowExp 250 passes 100,
        // reaches 300 at row 2 and returns 2; iNowExp of exactly 100 returns 1.
        for (int iIdx = 0; iIdx < this.GetRecordAmount(); iIdx++)
        {
            this.mData = this.GetRecordByIndex(iIdx);
            if (this.mData != null)
            {
                switch (iKind)
                {
                    case (byte)EGrowType.Type1:
                        iSumExp += (uint)this.mData.F100WType;
                        if (iNowExp <= iSumExp) return this.mData.ID;
                        break;
                    case (byte)EGrowType.Type2:
                        iSumExp += (uint)this.mData.F150WType;
                        if (iNowExp <= iSumExp) return this.mData.ID;
                        break;
                    case (byte)EGrowType.Type3:
                        iSumExp += (uint)this.mData.F200WType;
                        if (iNowExp <= iSumExp) return this.mData.ID;
                        break;
                    case (byte)EGrowType.Type4:
                        iSumExp += (uint)this.mData.F250WType;
                        if (iNowExp <= iSumExp) return this.mData.ID;
                        break;
                    case (byte)EGrowType.Type5:
                        iSumExp += (uint)this.mData.F300WType;
                        if (iNowExp <= iSumExp) return this.mData.ID;
                        break;
                    case (byte)EGrowType.Type6:
                        iSumExp += (uint)this.mData.F400WType;
                        if (iNowExp <= iSumExp) return this.mData.ID;
                        break;
                    case (byte)EGrowType.Type7:
                        iSumExp += (uint)this.mData.F500WType;
                        if (iNowExp <= iSumExp) return this.mData.ID;
                        break;
                }
            }
        }
        // Reached when iNowExp is above the full sum or iKind matched no case. The last row read
        // then decides: its ID is returned when that ID is 99, and 0 otherwise.
        if (this.mData.ID == 99)
        {
            return this.mData.ID;
        }
        return 0;
    }
}
