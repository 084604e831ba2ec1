/// <summary>
/// rXXXXXSaveType為該存檔中每筆資料結構描述
/// TXXXXXSaveFile：各個存檔的主體
/// </summary>
public class rFBAskSaveType
{
    public int ID;
    /// <summary>
    /// SetNextEndTime produces this value, in days.
    /// </summary>
    public double EndTime;
}
//----------------------------------------------------
// FB詢問存檔(FBAsk.bin)，一天問一次
public class TFBAskSaveFile : TLoadFile<rFBAskSaveType>
{
    //---------------------------------------------------------------------
    // 下次詢問的時間：iNowTime(OADate)的隔天零時
    public double SetNextEndTime(double iNowTime)
    {
        // Floor drops the time of day, so 45000.75 becomes 45001.0, which is the following
        // midnight.
        return System.Math.Floor(iNowTime) + 1;
    }
}
