/// <summary>
/// rXXXXXType為該資料表中每筆資料結構描述
/// TXXXXXXXFile：各個檔案的主體
/// </summary>
//====================================================
public class rPetUpCALType
{
    public ushort ID;
    public byte version;
    public byte Kind;
    /// <summary>
    /// StartDate and EndDate are stored as double with no conversion in this file, and the file
    /// class adds no members to TLoadFile.
    /// </summary>
    public double StartDate;
    public double EndDate;
}
//----------------------------------------------------
// 檔案主體
public class TPetUpCALFile : TLoadFile<rPetUpCALType>
{
    //---------------------------------------------------------------------
}
