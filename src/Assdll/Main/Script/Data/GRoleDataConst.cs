/// <summary>
/// 協定34(角色資料)：Server 回覆的子編號與結果碼(GRoleData.HandleProtocol 使用)
/// </summary>
public static class rCG_Role
{
    /// <summary>
    /// Each constant is the sub-number byte that follows protocol 34 in a server reply. They are
    /// compile-time constants, so a switch over the received byte can use them as case labels.
    /// </summary>
    public const byte Update = 1;                 // 更新欄位(後面帶更新種類)
    public const byte UpdateHeroBag = 2;          // 更新人物背包
    public const byte Common = 3;                 // 朋友相關結果(rSC_Common)
    public const byte FriendMsgUpdata = 4;        // 信件結果 / 收到信件
    public const byte FriendRotation = 5;         // 左右輪轉的陌生人列表(34.5)
    public const byte HelperMsgUpdata = 6;        // 好友列表(34.6)
    public const byte PlayLottery = 8;            // 抽獎獲得
    public const byte MallResult = 9;             // 商城購買結果(34.9)
    public const byte ChangeName = 10;            // 改名結果(34.10)
    public const byte InvitationMsg = 11;         // 邀請碼結果(34.11)
    public const byte PurchaseStatus = 12;        // 加值結果(34.12)
    public const byte HonestyInformation = 13;
    public const byte POSTMsgResult = 14;         // POST送值的結果(34.14)
    public const byte GetMail = 15;               // 取得郵寄訊息
    public const byte PriceCutAnnouncement = 16;  // 特價公告
    public const byte DelLetterInfo = 17;
    public const byte RC_RndShopUpdate = 18;      // 更新商店
    /// <summary>
    /// The numbering has gaps at 7, 19 and 21 through 29, so a byte with one of those values
    /// matches no constant here.
    /// </summary>
    public const byte FinalMRSData = 20;          // 標記結果(34.20)
    public const byte ActInformation = 30;        // 活動資料(34.30)
}

/// <summary>
/// No member has the value 1, so an incoming 1 in a Common reply has no name in this enum.
/// </summary>
public enum rSC_Common
{
    RC_AddFriendList = 2,       // 刪除好友
    RC_FriendReply = 3,         // 回覆邀請
    RC_SearchFriend = 4,        // 搜尋
    RC_DelHelpFriendInfo = 5,   // 重整左右輪轉的好友列表
}

/// <summary>
/// Only 1 means success. Codes 2 through 5 are failure reasons, and 6 is a separate code.
/// </summary>
public enum rSC_FinalMRSData
{
    RC_Success = 1,
    RC_Fail_NoEffTime = 2,
    RC_Fail_NoMatchBattleNum = 3,
    RC_Fail_MarkPointRange = 4,
    RC_Fail_OpenUnknown = 5,
    RC_DONTOPEN = 6,
}

public enum rSC_PriceCut
{
    PCT_GetPet = 1,
    PCT_WaitGetPet = 2,
    PCT_EvolutionPet = 3,
}

public enum rSC_SetInvitationMsg
{
    Fail = 0,
    Succeed = 1,
}

/// <summary>
/// Only the success value 0 is named. Any other ChangeName result is left without a name here.
/// </summary>
public enum rAC_ChangeName
{
    RC_Success = 0,
}

/// <summary>
/// The numbering skips 2, so the two named codes are 1 and 3.
/// </summary>
public enum rAC_FriendMsgResult
{
    RC_UA_Friend_Back = 1,          // 信件已送出
    RC_Associate_Get_Letter = 3,    // 收到信件
}

public enum rAC_GetInvitationCode
{
    RC_GetAlready = 5,
    RC_GetSuccessfully = 6,
}

public enum rAC_MallResult
{
    RC_RestoreStamina = 1,
    RC_BuyHeroBag = 2,
    RC_BuyFriend = 3,
    RC_ReviveForServer = 4,
}

public enum rAC_POSTMsgResult
{
    PMR_Success = 1,
}

public enum rAC_PurchaseStatus
{
    RSuccessCurrA = 1,
}

namespace N_ItemData { }
namespace N_SkillData { }
namespace N_FriendData { }
