/*
 * Maps an ID to text: GetTextByID fetches the row with GetRecordByID and returns its String, or an
 * empty string when no row comes back.
 */
using System;

/// <summary>
/// rXXXXXType為該資料表中每筆資料結構描述
/// TXXXXXXXFile：各個檔案的主體
/// </summary>
public class rStringsType
{
    public ushort ID;
    public string String;
}
//----------------------------------------------------
public class TStringsFile : TLoadFile<rStringsType>
{
    public string GetTextByID(int iID)
    {
        rStringsType mData = this.GetRecordByID(iID);
        if (mData == null)
        {
            return string.Empty;
        }
        return mData.String;
    }
}
