/// <summary>
/// rXXXXXType為該資料表中每筆資料結構描述
/// TXXXXXXXFile：各個檔案的主體
/// </summary>
//====================================================
public class rPetSkillType
{
    public ushort ID;
    public string Name;
    public string Memo;
    public byte SkillMaxLV;
    public byte InitCD;
    public byte SkillType;
    public byte Target;
    public byte PropertyDmg;
    /// <summary>
    /// SkillAttr1 to SkillAttr3 are int here, while the SkillAttr fields of rPetLSkillType are
    /// ushort.
    /// </summary>
    public int SkillAttr1;
    public int SkillAttr2;
    public int SkillAttr3;
    public ushort DmgTransfer;
    public byte Def;
    public ushort GiveBuff;
    public ushort BuffRound;
    public byte TransFromGem1;
    public byte TransFromGem2;
    public byte TransFromGem3;
    public byte TransToGem1;
    public byte TransToGem2;
    public byte TransToGem3;
}
//----------------------------------------------------
// 檔案主體
public class TPetSkillFile : TLoadFile<rPetSkillType>
{
    //---------------------------------------------------------------------
    public string GetSkillNameByID(int iID)
    {
        // Returns the row's Name. A missing ID falls back to entry 229 of
        // GLoadFileMgr.pStringsFile, so that strings table must be loaded before this is called;
        // if it is the TStringsFile shown here, a missing entry 229 gives an empty string.
        rPetSkillType mData = this.GetRecordByID(iID);
        if (mData == null)
        {
            return GLoadFileMgr.pStringsFile.GetTextByID(229);
        }
        return mData.Name;
    }
    //---------------------------------------------------------------------
    public string GetSkillMemoByID(int iID)
    {
        // A missing ID gives an empty memo.
        rPetSkillType mData = this.GetRecordByID(iID);
        if (mData == null)
        {
            return string.Empty;
        }
        return mData.Memo;
    }
    //---------------------------------------------------------------------
    public byte GetSkillCDRound(int iID)
    {
        // Returns the row's InitCD. A missing ID returns 0, the same value as a skill whose InitCD
        // is 0.
        rPetSkillType mData = this.GetRecordByID(iID);
        if (mData == null)
        {
            return 0;
        }
        return mData.InitCD;
    }
    //---------------------------------------------------------------------
    public byte GetSkillMaxLvByID(int iID)
    {
        // Returns SkillMaxLV, or 0 for a missing ID, which callers can't tell apart from a stored
        // 0.
        rPetSkillType mData = this.GetRecordByID(iID);
        if (mData == null)
        {
            return 0;
        }
        return mData.SkillMaxLV;
    }
}
