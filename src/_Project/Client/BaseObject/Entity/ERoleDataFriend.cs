/// <summary>34.3 朋友相關的種類(1 加入、2 刪除、3 回覆邀請、4 搜尋)</summary>
public enum ERoleDataFriend
{
    GAME_CLI_SERVER_FRIEND = 3,    // 回覆別人的邀請，後面帶 1 同意 / 2 拒絕
}
