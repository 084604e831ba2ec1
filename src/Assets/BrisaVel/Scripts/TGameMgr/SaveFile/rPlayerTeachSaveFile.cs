/// <summary>
/// rXXXXXSaveType為該存檔中每筆資料結構描述
/// TXXXXXSaveFile：各個存檔的主體
/// </summary>
public class rPlayerTeachSaveType
{
    public int ID;
    /// <summary>
    /// Stage is an int with no initializer, so a new record starts at stage 0.
    /// </summary>
    public int Stage;
}
//----------------------------------------------------
// 新手教學進度存檔(PlayerTeach.bin)
public class TPlayerTeachSaveFile : TLoadFile<rPlayerTeachSaveType>
{
}
