/// <summary>
/// rXXXXXSaveType為該存檔中每筆資料結構描述
/// TXXXXXSaveFile：各個存檔的主體
/// </summary>
public class rLoginKindSaveType
{
    public int ID;
    /// <summary>
    /// LoginKind is a single byte, so it holds values 0 to 255.
    /// </summary>
    public byte LoginKind;
}
//----------------------------------------------------
// 登入方式存檔(LoginKind.bin)
public class TLoginKindSaveFile : TLoadFile<rLoginKindSaveType>
{
}
