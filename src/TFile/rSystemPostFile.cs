/*
 * Declares the system post row and a file class that adds nothing to TLoadFile.
 */
using System;

/// <summary>
/// rXXXXXType為該資料表中每筆資料結構描述
/// TXXXXXXXFile：各個檔案的主體
/// </summary>
public class rSystemPostType
{
    public ushort ID;
    public byte version;
    public string String;
}
//----------------------------------------------------
// 檔案主體
public class TSystemPostFile : TLoadFile<rSystemPostType>
{
}
