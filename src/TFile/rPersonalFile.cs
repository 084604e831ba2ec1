/// <summary>
/// rXXXXXType為該資料表中每筆資料結構描述
/// TXXXXXXXFile：各個檔案的主體
/// </summary>
//====================================================
public class rPersonalType
{
    public ushort ID;
    public byte CostGrowth;
    public byte StaminaGrowth;
    public byte FriendGrowth;
    public ushort CurrCost;
    public ushort CurrStamina;
    public ushort CurrFriend;
    public uint NeedExp;
    public uint CurrSumExp;
    public byte FastClearTimes;
}
//----------------------------------------------------
public class TPersonalFile : TLoadFile<rPersonalType>
{
    //---------------------------------------------------------------------

    public ushort GetTotalFriendNumByLV(ushort iID)
    {
        byte iPlayerBuyFriendTimes = 0;	//玩家的購買助手次數
        // Read from GGameEngine.GameMgr.mBaseType on every call, so the result tracks the current
        // player.
        iPlayerBuyFriendTimes = GGameEngine.GameMgr.mBaseType.BuyFriendTimes;

        rPersonalType mData = this.GetRecordByID(iID);
        if (mData != null)
        {
            // Each purchase adds 5 to the row's CurrFriend: CurrFriend 20 with 3 purchases gives
            // 20 + 15 = 35. The sum is cast to ushort, so totals past 65535 wrap.
            return (ushort)(mData.CurrFriend + iPlayerBuyFriendTimes * 5);
        }
        // An unknown iID gives 0, whatever the purchase count.
        return 0;
    }
}
