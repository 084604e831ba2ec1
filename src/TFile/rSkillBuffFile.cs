/// <summary>
/// rXXXXXType為該資料表中每筆資料結構描述
/// TXXXXXXXFile：各個檔案的主體
/// </summary>
//====================================================
public class rSkillBuffType
{
    /// <summary>
    /// Plain row with no constructor: Icon, its only string, stays null unless set, and
    /// TSkillBuffFile adds no lookups to TLoadFile.
    /// </summary>
    public ushort ID;
    public byte Kind;
    public byte Property;
    public byte TarProp;
    public byte Basic;
    /// <summary>
    /// Value1 and Value2 are ushort, so each holds 0 to 65535.
    /// </summary>
    public ushort Value1;
    public ushort Value2;
    public byte NoDef;
    public byte Clear;
    public string Icon;
    public byte Pos;
}
//----------------------------------------------------
// 檔案主體
public class TSkillBuffFile : TLoadFile<rSkillBuffType>
{
    //---------------------------------------------------------------------
}
