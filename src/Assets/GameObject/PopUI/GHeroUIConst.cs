/// <summary>
/// Named numeric constants: two partner-type values nested in ZealotEnum, and one CommonSF flag ID
/// in CommonFlag.
/// </summary>
public class ZealotEnum
{
    /// <summary>夥伴種類(Pet.HeroType)</summary>
    public enum LordEquipType
    {
        LordStone = 7,
        TitleCard = 8,
    }
}

/// <summary>CommonSF 旗標</summary>
public static class CommonFlag
{
    public const int IsPubled_1_0 = 3998;   // 已看過 1.0 版發佈
}
