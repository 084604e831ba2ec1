/// <summary>
/// rXXXXXSaveType為該存檔中每筆資料結構描述
/// TXXXXXSaveFile：各個存檔的主體
/// </summary>
public class rShopSaveType
{
    public int ID;
    public string Code;

    /// <summary>
    /// This is the only constructor, so there is no parameterless one. Every new record needs both
    /// an ID and a Code.
    /// </summary>
    public rShopSaveType(int iID, string iCode)
    {
        ID = iID;
        Code = iCode;
    }
}
//----------------------------------------------------
// 商店存檔(Shop.bin)
public class TShopSaveFile : TLoadFile<rShopSaveType>
{
}
