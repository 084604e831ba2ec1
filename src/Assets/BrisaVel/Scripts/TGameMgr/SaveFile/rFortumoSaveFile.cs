/// <summary>
/// rXXXXXSaveType為該存檔中每筆資料結構描述
/// TXXXXXSaveFile：各個存檔的主體
/// </summary>
public class rFortumoSaveType
{
    public ushort ID;
    public int Count;
    /// <summary>
    /// GStoreUI.SendFortumoPayment skips records with IsDone true, and raises Count for each record
    /// it resends.
    /// </summary>
    public bool IsDone;
    public FortumoObject FortumoObj;
}
//----------------------------------------------------
// Fortumo儲值存檔(Fortumo.bin)
public class TFortumoSaveFile : TLoadFile<rFortumoSaveType>
{
}
