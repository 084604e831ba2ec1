/// <summary>
/// rXXXXXSaveType為該存檔中每筆資料結構描述
/// TXXXXXSaveFile：各個存檔的主體
/// </summary>
public class rGetNewPetSaveType
{
    public ushort ID;
    /// <summary>
    /// Index is a ushort kept separate from ID, so the two can differ within a record.
    /// </summary>
    public ushort Index;
}
//----------------------------------------------------
// 新得寵物存檔(GetNewPet.bin)
public class TGetNewPetSavefile : TLoadFile<rGetNewPetSaveType>
{
}
