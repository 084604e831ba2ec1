/// <summary>
/// rXXXXXSaveType為該存檔中每筆資料結構描述
/// TXXXXXSaveFile：各個存檔的主體
/// </summary>
public class rStaminaNotiSaveType
{
    public ushort Stamina;
    public double NowTime;
    /// <summary>
    /// GetFullStaminaTime can compute this from NowTime and Stamina.
    /// </summary>
    public double FullTime;
    public int NotiNum;
}
//----------------------------------------------------
public class rLottoryNotiSaveType
{
    public ushort NotiID;
    public int NotiNum;
}
//----------------------------------------------------
public class rActPrizeNotiSaveType
{
    public ushort NotiID;
    public int NotiNum;
}
//----------------------------------------------------
public class rSkillLevelNotiSaveType
{
    public ushort NotiID;
    public int NotiNum;
}
//----------------------------------------------------
public class rActivityNotiSaveType
{
    public ushort NotiID;
    /// <summary>
    /// Activity and daily entries keep an array of numbers per NotiID, while the other entry types
    /// keep a single number.
    /// </summary>
    public int[] NotiNum;
}
//----------------------------------------------------
public class rDailyNotiSaveType
{
    public ushort NotiID;
    public int[] NotiNum;
}
//----------------------------------------------------
public class rNotifiSaveType
{
    /// <summary>
    /// Every field other than ID is a reference with no initializer, so a fresh record has all of
    /// them null.
    /// </summary>
    public int ID;
    public rStaminaNotiSaveType StaminaNoti;
    public rLottoryNotiSaveType[] LottoryNoti;
    public rActPrizeNotiSaveType[] ActPrizeNoti;
    public rSkillLevelNotiSaveType[] SkillLevelNoti;
    public rActivityNotiSaveType[] ActivityNoti;
    public rDailyNotiSaveType[] DailyNoti;
}
//----------------------------------------------------
// 推播通知存檔(Notification.bin)
public class TNotifiSaveFile : TLoadFile<rNotifiSaveType>
{
    // 每點體力回復所需時間(10分鐘，OADate以天為單位)
    private const double mStaminaTime = 1.0 / 144;
    //---------------------------------------------------------------------
    // 體力全滿的時間：iNowTime(最後回復時間)起每10分鐘回復1點
    public double GetFullStaminaTime(double iNowTime, ushort iStamina, ushort iMaxStamina)
    {
        // At or above the maximum, the result is the given time. This also keeps iMaxStamina -
        // iStamina from going negative.
        if (iStamina >= iMaxStamina)
        {
            return iNowTime;
        }
        // For example, iNowTime 100.0 with stamina 7 of 10 gives 100.0 + 3/144 ≈ 100.0208, which
        // is 30 minutes later.
        return iNowTime + (iMaxStamina - iStamina) * mStaminaTime;
    }
}
