/// <summary>
/// rXXXXXSaveType為該存檔中每筆資料結構描述
/// TXXXXXSaveFile：各個存檔的主體
/// </summary>
public class rNewFrinedSaveFile
{
    public int ID;
    /// <summary>
    /// Each record pairs its own int ID with one FriendID.
    /// </summary>
    public int FriendID;
}
//----------------------------------------------------
// 新好友存檔(NewFriend.bin)
public class TNewFrinedSaveFile : TLoadFile<rNewFrinedSaveFile>
{
}
