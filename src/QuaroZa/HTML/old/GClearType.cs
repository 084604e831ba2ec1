/// <summary>戰鬥結果(32.2)：得到的金錢、經驗與寵物蛋</summary>
public class rFightClearType
{
    /// <summary>
    /// Filled by GNetFight reply 32.2 from 4-byte integers, and overwritten on each result.
    /// </summary>
    public float Money;
    public float Exp;
    /// <summary>
    /// Read from one byte, so it ranges from 0 to 255, and Egg is allocated with exactly this
    /// length.
    /// </summary>
    public int EggCount;
    public rFightEgg[] Egg;
}

/// <summary>一顆寵物蛋</summary>
public struct rFightEgg
{
    public ushort ItemID;
    public byte EggKind;
}

/// <summary>戰鬥種類(GNetFight.mbattleKind)</summary>
public enum eFightType
{
    /// <summary>
    /// Compared with GNetFight.mbattleKind, where 1 sends the 32.2 result to GNewMainUI.RaidClear.
    /// </summary>
    NORMAL = 1,     // 掃蕩：結算畫面由 Finish_OpenMenu 播放(0 為進入戰鬥，由 Puzzle.Free 播放)
}

/// <summary>關卡任務獎勵(MRS.BonusPrizeKind；GClearUI.mMissionBouns 的 Index)</summary>
public enum eFightBonusType
{
    HP = 1,
    Gold = 2,
    FriendPoint = 3,
    Puzzle = 4,
    Heart = 5,
    Null = 6,
}

/// <summary>結算畫面的音效(Sound 表 ID)</summary>
public enum eSoundIndex
{
    sfx_uiclearing_counting_money = 41,
    sfx_uiclearing_exp_up = 42,
    sfx_uiclearing_level_up = 43,
    sfx_uiclearing_egg_break = 44,
}
