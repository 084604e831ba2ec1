/// <summary>
/// rXXXXXSaveType為該存檔中每筆資料結構描述
/// TXXXXXSaveFile：各個存檔的主體
/// </summary>
public class rTSocietySaveType
{
    public int ID;
    /// <summary>
    /// Each record holds one int FriendManID, the same kind of ID that TFriendAppearSaveFile
    /// searches by.
    /// </summary>
    public int FriendManID;
}
//----------------------------------------------------
// 好友保護存檔(Society.bin)
public class TSocietySaveFile : TLoadFile<rTSocietySaveType>
{
}
