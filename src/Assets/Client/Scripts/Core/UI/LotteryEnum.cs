/// <summary>獎勵的領取條件(rPartitionInfo.PartitionType)</summary>
public enum ePartitionType
{
    LV = 1,         // 等級
    FETE = 2,       // 邀請人數
    FANSCODE = 3,   // 粉絲碼
    FB_POST = 4,    // FB 分享
    FB_LIKE = 5,    // FB 讚
}

/// <summary>獎勵種類(rPrizeInfo.PrizeKind；1 愛心、2 金幣、3 友情點、4 夥伴、5 體力)</summary>
public enum ePrizeKindType
{
    Pet = 4,
}
