/// <summary>
/// rXXXXXSaveType為該存檔中每筆資料結構描述
/// TXXXXXSaveFile：各個存檔的主體
/// </summary>
public class rGetPetTimeSaveType
{
    public ushort ID;
    /// <summary>
    /// This is a double, so it can be passed straight to GConverDateTime.ConverDateTime to get a
    /// DateTime.
    /// </summary>
    public double GetTime;
}
//----------------------------------------------------
// 寵物取得時間存檔(GetPetTime.bin)
public class TGetPetTimeSaveFile : TLoadFile<rGetPetTimeSaveType>
{
}
