/// <summary>
/// rXXXXXType為該資料表中每筆資料結構描述
/// TXXXXXXXFile：各個檔案的主體
/// </summary>
public class rWarAvailPeriodType
{
    public ushort ID;
    public byte version;//taiwan版本
    public ushort WarID;
    public byte WarKind;        //玩法類別
    /// <summary>
    /// Four numbered start and end pairs stored as double; neither method in this class reads them.
    /// </summary>
    public double WarAvailST1;
    public double WarAvailET1;
    public double WarAvailST2;
    public double WarAvailET2;
    public double WarAvailST3;
    public double WarAvailET3;
    public double WarAvailST4;
    public double WarAvailET4;

    /// <summary>
    /// Four numbered bonus groups, each holding a kind, a start and end time and three rates. This
    /// class returns them only as part of the whole row.
    /// </summary>
    public byte SpBonusrKind1;
    public double SpBonusStartTime1;
    public double SpBonusEndTime1;
    public ushort EggBonusDropRate1;
    public ushort MoneyBonusDropRate1;
    public ushort StaminaDivRate1;

    public byte SpBonusrKind2;
    public double SpBonusStartTime2;
    public double SpBonusEndTime2;
    public ushort EggBonusDropRate2;
    public ushort MoneyBonusDropRate2;
    public ushort StaminaDivRate2;

    public byte SpBonusrKind3;
    public double SpBonusStartTime3;
    public double SpBonusEndTime3;
    public ushort EggBonusDropRate3;
    public ushort MoneyBonusDropRate3;
    public ushort StaminaDivRate3;

    public byte SpBonusrKind4;
    public double SpBonusStartTime4;
    public double SpBonusEndTime4;
    public ushort EggBonusDropRate4;
    public ushort MoneyBonusDropRate4;
    public ushort StaminaDivRate4;
}
//----------------------------------------------------
// 檔案主體
public class TWarAvailPeriodFile : TLoadFile<rWarAvailPeriodType>
{
    /// <summary>
    /// Scratch row overwritten by both scans.
    /// </summary>
    rWarAvailPeriodType mData;
    //---------------------------------------------------------------------
    public rWarAvailPeriodType GetDataByID(ushort iWarID)
    {
        for (int i = 0; i < this.GetRecordAmount(); i++)
        {
            mData = this.GetRecordByIndex(i);
            // Only rows whose version equals DefineProgram.mLanguageID or is 100 are considered;
            // all others are skipped before any match test.
            if (mData.version != DefineProgram.mLanguageID && mData.version != 100) continue;

            // Matches on WarID, not the row's ID, and returns the first acceptable row in table
            // order, or null when none matches.
            if (iWarID == mData.WarID)
            {
                return mData;
            }
        }
        return null;
    }
    //---------------------------------------------------------------------
    public rWarAvailPeriodType GetDataByIDAndKind(ushort iWarID, byte iWarKind)
    {
        for (int i = 0; i < this.GetRecordAmount(); i++)
        {
            mData = this.GetRecordByIndex(i);
            if (mData.version != DefineProgram.mLanguageID && mData.version != 100) continue;

            if (mData.WarID == iWarID)
            {
                // The first row with this WarID whose WarKind accepts iWarKind wins, so row order
                // decides between overlapping rows. With a FireWater row before an All row,
                // iWarKind 2 fails FireWater and returns the All row, while iWarKind 1 returns the
                // FireWater row.
                switch (mData.WarKind)
                {
                    //普通、呼吸、火、水、木、光、暗
                    case (byte)EWarKind.AllAttr:
                    case (byte)EWarKind.Breath:
                    case (byte)EWarKind.Fire:
                    case (byte)EWarKind.Water:
                    case (byte)EWarKind.Wood:
                    case (byte)EWarKind.Light:
                    case (byte)EWarKind.Dark:
                        // A single kind matches when iWarKind equals the row's WarKind, except a
                        // Dark row, which matches only iWarKind 0.
                        if (mData.WarKind == (byte)EWarKind.Dark)
                        {
                            if (iWarKind == 0)
                            {
                                return mData;
                            }
                        }
                        else if (mData.WarKind == iWarKind)
                        {
                            return mData;
                        }
                        break;
                    // An End row accepts any iWarKind, as does an All row below.
                    case (byte)EWarKind.End:
                        return mData;
                    //火水
                    case (byte)EWarKind.FireWater:
                        // FireWater accepts iWarKind 1 or 3. On a miss the switch breaks and the
                        // scan moves to the next row.
                        if (iWarKind == 1 || iWarKind == 3)
                        {
                            return mData;
                        }
                        break;
                    //木光
                    case (byte)EWarKind.WoodLight:
                        // WoodLight accepts 2 or 4.
                        if (iWarKind == 2 || iWarKind == 4)
                        {
                            return mData;
                        }
                        break;
                    //暗呼吸普通
                    case (byte)EWarKind.DarkBreathAllAttr:
                        // DarkBreathAllAttr accepts 0, 5 or 6.
                        if ((iWarKind >= 5 && iWarKind <= 6) || iWarKind == 0)
                        {
                            return mData;
                        }
                        break;
                    //呼吸火木
                    case (byte)EWarKind.BreathFireWood:
                        // BreathFireWood accepts 1 or 4.
                        if (iWarKind == 1 || iWarKind == 4)
                        {
                            return mData;
                        }
                        break;
                    //呼吸水光
                    case (byte)EWarKind.BreathWaterLight:
                        // BreathWaterLight accepts 2 or 5.
                        if (iWarKind == 2 || iWarKind == 5)
                        {
                            return mData;
                        }
                        break;
                    //呼吸普通
                    case (byte)EWarKind.BreathAllAttr:
                        // BreathAllAttr accepts 0 or 6.
                        if (iWarKind == 6 || iWarKind == 0)
                        {
                            return mData;
                        }
                        break;
                    //all
                    case (byte)EWarKind.All:
                        return mData;
                }
            }
        }
        // Null when no acceptable row takes iWarKind; a row whose WarKind has no case here never
        // matches.
        return null;
    }

}
