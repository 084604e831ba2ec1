/// <summary>
/// rXXXXXSaveType為該存檔中每筆資料結構描述
/// TXXXXXSaveFile：各個存檔的主體
/// </summary>
public class rPetBookSaveType
{
    public ushort ID;
    /// <summary>
    /// Both fields are ushort, which limits each to 0 to 65535.
    /// </summary>
    public ushort Index;
}
//----------------------------------------------------
// 寵物保護存檔(PetBook.bin)
public class TPetBookSaveFile : TLoadFile<rPetBookSaveType>
{
}
