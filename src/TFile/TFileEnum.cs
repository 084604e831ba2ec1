/// <summary>夥伴成長曲線(PetGrowing 表的欄位)</summary>
public enum EGrowType
{
    Type1 = 1,  // F100WType
    Type2 = 2,  // F150WType
    Type3 = 3,  // F200WType
    Type4 = 4,  // F250WType
    Type5 = 5,  // F300WType
    Type6 = 6,  // F400WType
    Type7 = 7,  // F500WType
}

/// <summary>
/// 關卡開放的星期(WarAvailPeriod.WarKind)，同 GFightStageUI.CheckFightWeekDay：
/// 1~7 週一~週日，8 依日期，9 一三，10 二四，11 五六日，12 一四，13 二五，14 六日，15 全開
/// </summary>
public enum EWarKind
{
    Fire = 1,
    Wood = 2,
    Water = 3,
    Light = 4,
    Breath = 5,
    AllAttr = 6,
    Dark = 7,
    End = 8,
    FireWater = 9,
    WoodLight = 10,
    DarkBreathAllAttr = 11,
    BreathFireWood = 12,
    BreathWaterLight = 13,
    BreathAllAttr = 14,
    All = 15,
}
