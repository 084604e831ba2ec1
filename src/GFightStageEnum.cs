/// <summary>關卡種類(GFightStageUI.mFightKind / mEnterFightKind，存於 FightData.bin)</summary>
public enum eFightKind
{
    Normal = 1,         // 一般
    Story = 2,          // 劇情
    Periodical = 3,     // 活動(週)
}

/// <summary>助戰者種類(GNewMainUI.mFriendColor 的 Index)</summary>
public enum eFriendType
{
    Friend = 0,             // 好友
    FriendlyPeople = 1,     // 路人
}

/// <summary>34.9 介面購買的種類</summary>
public enum eBuyInterFaceKind
{
    RaidsRefill = 9,    // 補掃蕩次數
}

/// <summary>道具背包的道具 ID</summary>
public enum eExtraItem
{
    RevItem = 20004,    // 體力回復道具
}

/// <summary>34.16 使用道具的種類</summary>
public enum eUSEITEMKIND
{
    CureDevil = 1,      // 回復體力
}

/// <summary>WarKind 中不依星期的種類(其餘同 EWarKind)</summary>
public enum eConverDateKind
{
    MonthDay = 8,           // 依日期區間開放
    MonthDay_Hire = 16,     // 依日期區間開放，不顯示當日剩餘時間
}
