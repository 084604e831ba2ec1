/// <summary>登入方式(存於 LoginKind.bin；送給 Server 時減 1)</summary>
public enum LOGINKIND
{
    NONE = 0,
    FASTLOGIN = 1,
    FBLOGIN = 2,
    TSLOGIN = 3,
}

/// <summary>確認框的按鈕</summary>
public enum CONFIRMKIND
{
    YES = 1,
    NO = 2,
}

/// <summary>新玩家選的初始夥伴(TCreateRole.PlayerKind；NewPlayerItemID[值-1])</summary>
public enum NEWPLAYERINITKIND
{
    SALAMANDER = 1,     // 火
    UNDINE = 2,         // 水
    SYLPH = 3,          // 木
}
