/// <summary>
/// rXXXXXSaveType為該存檔中每筆資料結構描述
/// TXXXXXSaveFile：各個存檔的主體
/// </summary>
public class rTShowPicSaveType
{
    public ushort ID;
    /// <summary>
    /// Each record stores one PicID. Both fields are ushort, so values range from 0 to 65535.
    /// </summary>
    public ushort PicID;
}
//----------------------------------------------------
// 已看過的劇情圖存檔(ShowPic.bin)
public class TShowPicSaveFile : TLoadFile<rTShowPicSaveType>
{
}
