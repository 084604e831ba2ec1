/// <summary>
/// rXXXXXSaveType為該存檔中每筆資料結構描述
/// TXXXXXSaveFile：各個存檔的主體
/// </summary>
public class rFightPetSaveType
{
    public bool SkillAct;
    public byte SkillRound;
    public int BindNum;
}
//----------------------------------------------------
public class rFightEnemySaveType
{
    public byte RemainRound;
    public bool bDie;
    public int Hp;
    public int NextAtk;
    public int AngryRound;
    public int AngryAtk;
    public int NextSkill;
    public int BufferAntiCD;
    /// <summary>
    /// Both arrays start with four slots in every new enemy record, so index 0 to 3 is valid
    /// without a null check on a fresh instance.
    /// </summary>
    public byte[] LimitValue = new byte[4];
    public byte[] ShowValue = new byte[4];
    public float CounterPercent;
    public int BombAtk;
}
//----------------------------------------------------
public class rFightElementSaveType
{
    /// <summary>
    /// Element has no initializer, so it stays null until assigned.
    /// </summary>
    public byte[] Element;
}
//----------------------------------------------------
public class rFightSaveType
{
    public int ID;
    /// <summary>
    /// Friend, PetBtn, Enemy, Element and Buffer are reference fields without initializers, so a
    /// record created with new has all of them null.
    /// </summary>
    public rHelpFriendData Friend;
    public byte EnterFightKind;
    public bool bInitial;
    public byte State;
    public int MRS_SerialNumber;
    public int Round;
    public int Money;
    public int Exp;
    public int HeroNum;
    public int Hp;
    /// <summary>
    /// These arrays hold the per-button and per-enemy records defined above.
    /// </summary>
    public rFightPetSaveType[] PetBtn;
    public rFightEnemySaveType[] Enemy;
    public rFightElementSaveType[] Element;
    public rBuffer[] Buffer;
}
//----------------------------------------------------
// 戰鬥中斷存檔(FightData.bin)，接續戰鬥用
public class TFightSaveFile : TLoadFile<rFightSaveType>
{
}
