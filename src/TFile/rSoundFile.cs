/// <summary>
/// rXXXXXType為該資料表中每筆資料結構描述
/// TXXXXXXXFile：各個檔案的主體
/// </summary>
//====================================================
public class rSoundType
{
    public ushort ID;
    /// <summary>
    /// SoundName is the only string and stays null unless set; TSoundFile adds no lookups to
    /// TLoadFile.
    /// </summary>
    public string SoundName;
    public byte SoundValue;
}
//----------------------------------------------------
// 檔案主體
public class TSoundFile : TLoadFile<rSoundType>
{
    //---------------------------------------------------------------------
    
}
