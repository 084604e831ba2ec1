/// <summary>
/// rXXXXXSaveType為該存檔中每筆資料結構描述
/// TXXXXXSaveFile：各個存檔的主體
/// </summary>
public class rFirstGameSaveType
{
    /// <summary>
    /// The record has no field besides ID, so the file can hold only IDs.
    /// </summary>
    public int ID;
}
//----------------------------------------------------
// 首次遊戲存檔(FirstGame.bin)
public class TFirstGameSaveFile : TLoadFile<rFirstGameSaveType>
{
}
