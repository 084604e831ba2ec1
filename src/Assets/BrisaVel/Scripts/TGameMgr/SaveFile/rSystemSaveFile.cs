/// <summary>
/// rXXXXXSaveType為該存檔中每筆資料結構描述
/// TXXXXXSaveFile：各個存檔的主體
/// </summary>
public class rSystemSaveType
{
    public int ID;
    /// <summary>
    /// The settings object has no initializer, so a new record holds null until one is assigned.
    /// </summary>
    public rSystemSet mSetting;
}
//----------------------------------------------------
// 系統設定存檔(System.bin)
public class TSystemSaveFile : TLoadFile<rSystemSaveType>
{
}
