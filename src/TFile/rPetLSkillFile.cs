//====================================================
public class rPetLSkillType
{
    /// <summary>
    /// Key value: GetSkillNameByID and GetSkillMemoByID pass their int iID to GetRecordByID to find
    /// the row.
    /// </summary>
    public ushort ID;
    public string Name;
    public string Memo;
    public byte SkillType;
    public byte Target1;
    public byte Target2;
    public byte Target3;
    public byte Condition;
    public ushort ConditionValue;
    public byte ConditionSymbol;
    public byte Value1;
    public byte Value2;
    public byte Value3;
    public byte Dmg;
    public byte Def;
    public ushort SkillAttr;
    public ushort SkillAttr2;
    public ushort SkillAttr3;
    public byte TransToGem;
    public byte GemValue;

    /// <summary>
    /// Sets every number to 0 and both strings to empty, so a row built here never has a null Name
    /// or Memo.
    /// </summary>
    public rPetLSkillType()
    {
        this.ID = 0;
        this.Name = string.Empty;
        this.Memo = string.Empty;
        this.SkillType = 0;
        this.Target1 = 0;
        this.Target2 = 0;
        this.Target3 = 0;
        this.Condition = 0;
        this.ConditionValue = 0;
        this.ConditionSymbol = 0;
        this.Value1 = 0;
        this.Value2 = 0;
        this.Value3 = 0;
        this.Dmg = 0;
        this.Def = 0;
        this.SkillAttr = 0;
        this.SkillAttr2 = 0;
        this.SkillAttr3 = 0;
        this.TransToGem = 0;
        this.GemValue = 0;
    }
}
//----------------------------------------------------
public class TPetLSkillFile : TLoadFile<rPetLSkillType>
{
    //---------------------------------------------------------------------
    public string GetSkillNameByID(int iID)
    {
        // A missing row yields the fixed placeholder string below rather than an empty one, unlike
        // rPetSkillFile, which takes its placeholder from the strings table.
        rPetLSkillType mData = this.GetRecordByID(iID);
        if (mData == null)
        {
            return "無";
        }
        return mData.Name;
    }
    //---------------------------------------------------------------------
    public string GetSkillMemoByID(int iID)
    {
        // A missing row yields an empty memo, so callers can't tell a missing skill from one whose
        // Memo is empty.
        rPetLSkillType mData = this.GetRecordByID(iID);
        if (mData == null)
        {
            return string.Empty;
        }
        return mData.Memo;
    }
    //---------------------------------------------------------------------
}
