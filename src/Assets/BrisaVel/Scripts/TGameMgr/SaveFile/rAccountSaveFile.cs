/// <summary>
/// rXXXXXSaveType為該存檔中每筆資料結構描述
/// TXXXXXSaveFile：各個存檔的主體
/// </summary>
public class rAccountSaveType
{
    public int ID;
    /// <summary>
    /// Account and Password are both held as plain string fields in the same record.
    /// </summary>
    public string Account;
    public string Password;
}
//----------------------------------------------------
// 帳號存檔(Account.bin)
public class TAccountSaveFile : TLoadFile<rAccountSaveType>
{
}
