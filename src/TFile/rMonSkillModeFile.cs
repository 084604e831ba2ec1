/// <summary>
/// rXXXXXType為該資料表中每筆資料結構描述
/// TXXXXXXXFile：各個檔案的主體
/// </summary>
//---------------------------------------------------------------------
//====================================================
public class rMonSkillModeType
{
    /// <summary>
    /// Key value: GetSkill1 to GetSkill4 pass their iID to GetRecordByID to fetch the row holding
    /// these columns.
    /// </summary>
    public ushort ID;
    /// <summary>
    /// Each numbered run of six fields, Condition through Show, is one skill slot, and GetSkillN
    /// copies slot N and nothing else, so slots never mix.
    /// </summary>
    public byte Condition1;
    public byte ConditionSymbol1;
    public ushort ConditionValue1;
    public ushort Skill1;
    public byte Limit1;
    public byte Show1;
    public byte Condition2;
    public byte ConditionSymbol2;
    public ushort ConditionValue2;
    public ushort Skill2;
    public byte Limit2;
    public byte Show2;
    public byte Condition3;
    public byte ConditionSymbol3;
    public ushort ConditionValue3;
    public ushort Skill3;
    public byte Limit3;
    public byte Show3;
    public byte Condition4;
    public byte ConditionSymbol4;
    public ushort ConditionValue4;
    public ushort Skill4;
    public byte Limit4;
    public byte Show4;
    /// <summary>
    /// ModeID is not copied by any of the four GetSkill methods.
    /// </summary>
    public ushort ModeID;
}
//----------------------------------------------------
public class TMonSkillModeFile : TLoadFile<rMonSkillModeType>
{
    //---------------------------------------------------------------------
    public rAttackCondition GetSkill1(ushort iID)
    {
        // Built with rAttackCondition(true) before the lookup, so an unknown iID still returns
        // this default object rather than null, and a missing row gives the same defaults in all
        // four slots.
        rAttackCondition data = new rAttackCondition(true);
        rMonSkillModeType mData = this.GetRecordByID(iID);
        if (mData == null) return data;
        // Copies slot 1 field by field into the result. GetSkill2 to GetSkill4 repeat this with
        // their own numbered columns, so a column added to a slot must be copied in all four
        // methods.
        data.Condition = mData.Condition1;
        data.ConditionSymbol = mData.ConditionSymbol1;
        data.ConditionValue = mData.ConditionValue1;
        data.Skill = mData.Skill1;
        data.Limit = mData.Limit1;
        data.Show = mData.Show1;
        return data;
    }
    //---------------------------------------------------------------------
    public rAttackCondition GetSkill2(ushort iID)
    {
        // Same flow as GetSkill1, but reads the columns ending in 2.
        rAttackCondition data = new rAttackCondition(true);
        rMonSkillModeType mData = this.GetRecordByID(iID);
        if (mData == null) return data;
        data.Condition = mData.Condition2;
        data.ConditionSymbol = mData.ConditionSymbol2;
        data.ConditionValue = mData.ConditionValue2;
        data.Skill = mData.Skill2;
        data.Limit = mData.Limit2;
        data.Show = mData.Show2;
        return data;
    }
    //---------------------------------------------------------------------
    public rAttackCondition GetSkill3(ushort iID)
    {
        // Same flow as GetSkill1, but reads the columns ending in 3.
        rAttackCondition data = new rAttackCondition(true);
        rMonSkillModeType mData = this.GetRecordByID(iID);
        if (mData == null) return data;
        data.Condition = mData.Condition3;
        data.ConditionSymbol = mData.ConditionSymbol3;
        data.ConditionValue = mData.ConditionValue3;
        data.Skill = mData.Skill3;
        data.Limit = mData.Limit3;
        data.Show = mData.Show3;
        return data;
    }
    //---------------------------------------------------------------------
    public rAttackCondition GetSkill4(ushort iID)
    {
        // Same flow as GetSkill1, but reads the columns ending in 4.
        rAttackCondition data = new rAttackCondition(true);
        rMonSkillModeType mData = this.GetRecordByID(iID);
        if (mData == null) return data;
        data.Condition = mData.Condition4;
        data.ConditionSymbol = mData.ConditionSymbol4;
        data.ConditionValue = mData.ConditionValue4;
        data.Skill = mData.Skill4;
        data.Limit = mData.Limit4;
        data.Show = mData.Show4;
        return data;
    }
    //---------------------------------------------------------------------
}
