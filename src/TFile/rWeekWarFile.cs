/// <summary>
/// rXXXXXType為該資料表中每筆資料結構描述
/// TXXXXXXXFile：各個檔案的主體
/// </summary>
//====================================================
public class rWeekWarType
{
    //---------主體ID------------
    public ushort ID;		//関卡編號
    //-----------狀態--------------
    public ushort Grade;		//未使用
    public byte StaminaCost;	//需要体力
    public byte TotalRoundNum;	//总回合数
    public ushort NeedMark;		//前提
    public ushort DoneMark;		//達成前提後的結果
    //------------------------------
    public ushort ClearGemPrize;
    public string BattleName;	//关卡名字
    public ushort MainStageIdx;	//正面表示按下去的指標
    public string MainStageName;//名称
    public byte SceneID;
    public byte WarKind;		//不回覆型
    public ushort EggBonusDropRate;
    public ushort MoneyBonusDropRate;
    public ushort StaminaDivRate;
    public byte SpBonusWeekDay;
    public double SpBonusStartTime;
    public double SpBonusEndTime;
    public ushort ActGroup;
    public byte FirstSuccess;
    public ushort Bosspetid;
    public byte FastClearKind;
    public byte StageKind;
    public byte Revived;
    public byte NoBall;
}
