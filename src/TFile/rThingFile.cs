/// <summary>
/// rXXXXXType為該資料表中每筆資料結構描述
/// TXXXXXXXFile：各個檔案的主體
/// </summary>
public class rThingType
{
    /// <summary>
    /// Plain row: Name, its only string, stays null unless set, and ThingFile adds nothing to
    /// TLoadFile.
    /// </summary>
    public ushort ID;
    public string Name;
    public byte ExKind;
    public ushort LuckyBagIndex;
    public byte Effect;
}
//----------------------------------------------------
// 檔案主體
public class ThingFile : TLoadFile<rThingType>
{
}
