/// <summary>
/// Collects UI screen and panel names as string constants, so other code can refer to each one
/// through a shared identifier instead of repeating the literal. Field names and values do not
/// always match: mUI_MainUI holds "NewMainUI" and mUI_ClearUI holds "Clearing". When tracing where
/// a name is used, search by the value as well as by the field. Because each field is const, its
/// value is copied into calling code at compile time, so a caller built against an older value
/// keeps that value until it is rebuilt.
/// </summary>
public static class GUIConst
{
    public const string mUI_Root = "UI_Root";
    public const string mUI_FightUI = "FightUI";
    public const string mUI_MainUI = "NewMainUI";
    public const string mUI_FightStageUI = "FightStageUI";
    public const string mUI_HeroUI = "HeroUI";
    public const string mUI_ClearUI = "Clearing";
    public const string mUI_LoginUI = "LoginUI";
    public const string mUI_LotteryUI = "LotteryUI";
    public const string mUI_StoreUI = "StoreUI";
    public const string mUI_OneSystemUI = "System_Frame_One";
    public const string mUI_SystemUI = "System_Frame";
    public const string mUI_BagFullSystemUI = "System_Frame_BagFull";
    public const string mUI_ClearSystemUI = "System_Frame_Clear";
    public const string mUI_RewardSystemUI = "Reward_Frame";
    public const string mUI_LoginLoading = "LoginLoading";
    public const string mUI_MiniLoading = "MiniLoading";
    public const string mUI_BlackPanel = "BlackPanel";
    public const string mUI_FriendUI = "FriendUI";
    public const string mUI_FriendPointUI = "FriendPointUI";
    public const string mUI_OtherUI = "OtherUI";
    public const string mUI_WarMenuUI = "WarMenuUI";
    public const string mUI_NewPlayerTeach = "NewPlayerTeach";
    public const string mUI_ShowPicUI = "ShowPic";
    public const string mUI_MiniLoading2 = "MiniLoading2";
    public const string mUI_FightBouns = "FightBouns";
    public const string mUI_PvPFightUI = "PvPFight";
    public const string mUI_PvPReward = "PvPReward";
    public const string mUI_DownloadingUI = "loadin_filebar";
    public const string mUI_PvPStageUI = "PvPStageUI";
}
