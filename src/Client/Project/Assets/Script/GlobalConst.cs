/// <summary>
/// Declares the client's shared data shapes: plain structs for records such as items, mail, PvP
/// teams, rewards and network messages, enums for animations, puzzle attributes and modes, and
/// delegate types for callbacks and coroutine steps. None of these types holds logic, and data
/// moves between other code through their public fields. Structs are value types, so assignment
/// copies them, but array fields are references, so the copies share the arrays' contents. Enum
/// members without explicit values take their position, so member order matters wherever values are
/// stored or sent as numbers.
/// </summary>
internal struct ObjectMemoryInfo
{
    public UnityEngine.Object Object;
    public long MemoryUsed;
    public string FilePath;
}

public delegate void OnFinishPic(UnityEngine.Texture iTex);

public delegate void OnPostFinish(string iResult);

public delegate void OnPosterSuccess();

public delegate void OnUIButtonEvent(object iObject);

public delegate void OnUIPressEvent(bool iPress, object iObject);

public delegate void OpenMenuEvent(TActor iUIActor);

/// <summary>
/// Sequential layout keeps the fields in declared order, and ten 4-byte uint fields fill exactly
/// the declared Size of 40 bytes, so adding, removing or widening a field breaks that match.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Ansi, Size = 40)]
internal struct PROCESS_MEMORY_COUNTERS
{
    public uint cb;
    public uint PageFaultCount;
    public uint PeakWorkingSetSize;
    public uint WorkingSetSize;
    public uint QuotaPeakPagedPoolUsage;
    public uint QuotaPagedPoolUsage;
    public uint QuotaPeakNonPagedPoolUsage;
    public uint QuotaNonPagedPoolUsage;
    public uint PagefileUsage;
    public uint PeakPagefileUsage;
}

internal enum PrintCause
{
    Cause_TimeOut,
    Cause_SceneChange,
    Cause_Debug
}

public delegate void PushMessageFunc(byte[] Message);

public struct PuzzlePetMoveData
{
    public byte mDest;
    public byte mSour;
}

internal enum SortKind
{
    SortbySize,
    SortbyName
}

/// <summary>
/// Members take implicit values in order, from Atk1 = 0 through StandUp = 41, so inserting or
/// reordering one renumbers every member after it and changes any value stored or sent as a number.
/// </summary>
public enum eSangoAnim
{
    Atk1,
    Atk2,
    SpAtk1,
    SpAtk2,
    SpAtk3,
    Hited,
    Die,
    Ready,
    Idle,
    Weak,
    Walk,
    Jump,
    Bust,
    Run,
    Dash,
    Def,
    Equip,
    Dizzy,
    Dodge,
    Down,
    Wave,
    Salute,
    Talk1,
    Talk2,
    Talk3,
    Talk4,
    Cry,
    Lol,
    Cheer,
    Kiss,
    Shy,
    Angry,
    Surprise,
    Smile,
    Orz,
    Pride,
    Dull,
    Provoke,
    Fear,
    SitDown,
    Sitting,
    StandUp
}

/// <summary>
/// All five fields are arrays, so a default value has them null, and a copied struct shares the
/// same arrays as its source.
/// </summary>
public struct rBattleInfo
{
    public byte[] GemBoard;
    public byte[] AtkerSkillInfo;
    public byte[] DeferSkillInfo;
    public byte[] AtkerTargetInfo;
    public byte[] DeferTargetInfo;
}

public struct rBuyDiamondDataType
{
    public ushort ID;
    public ushort BUYFlagID;
    public string Title;
    public double StartTime;
    public double EndTime;
}

public struct rExtraItem
{
    public ushort ItemID;
    public byte Quant;
    public byte[] Yube;
}

public struct rHelpFriendData
{
    public uint FriendManID;
    public WideChar16 Name;
    public ushort FriendLv;
    public double LoginTime;
    public rItemType Data;
}

public struct rHeroFriendTypeAy
{
    public int FriendManID;
    public bool TodayUsed;
}

/// <summary>
/// Wrapping the array in a struct lets an rHeroTeamMemIdx[] hold one index array per element;
/// copying an element still shares its inner MemberIdxAy.
/// </summary>
public struct rHeroTeamMemIdx
{
    public ushort[] MemberIdxAy;
}

public struct rItemType
{
    public ushort ItemID;
    public ushort ItemLV;
    public byte SkillLV;
    public uint CurrExp;
    public byte HP_PlusValue;
    public byte ATK_PlusValue;
    public byte REV_PlusValue;
    public uint UnqID;
    public byte HP_AttrPlusValue;
    public byte ATK_AttrPlusValue;
    public byte REV_AttrPlusValue;
    /// <summary>
    /// Copying an rItemType copies its scalar fields but shares this array, so writing into Yube
    /// through one copy shows in the other; the same holds wherever rItemType is embedded, such as
    /// LeaderInfo or CharacterData.
    /// </summary>
    public byte[] Yube;
}

public struct rMailFromClientInfo
{
    public int FromID;
    public int ToID;
    public WideChar100 Context;
}

public struct rMailInfo
{
    public int FromID;
    public int ToID;
    public WideChar100 Context;
    public double SendDate;
    public WideChar16 Name;
    public ushort LV;
    public rItemType LeaderInfo;
    public byte NewLetter;
}

public struct rMissonResultSave
{
    public ushort FightSceneID;
    public byte TeamIdx;
    public int SupportorManID;
    /// <summary>
    /// RoundNums is stored apart from FightSceneRoundData, and nothing in the struct keeps it equal
    /// to the array's length.
    /// </summary>
    public byte RoundNums;
    public rRoundData[] FightSceneRoundData;
    public byte BonusPrizeKind;
    public int BonusPrizeNums;
}

public struct rMsgLeaderInfoType
{
    public ushort aIndex;
    public WideChar16 Name;
    public int ManID;
    public ushort LV;
    public double LoginTime;
    public rItemType LeaderInfo;
    public byte CurrFrdNums;
    public byte MaxFrdNums;
}

public struct rPVP_TeamMemInfo
{
    public rItemType CharacterData;
    public int CurrHP;
    public int MaxHp;
    public byte CurrRage;
    public byte MaxRage;
    public int InitAtk;
    public int Attack;
    public int InitDef;
    public int Defense;
    public ushort MainProperty;
    public byte HeroType;
}

public struct rPVP_TeamType
{
    public rPVP_TeamMemInfo[] TeamMembers;
    public int CurrentRank;
    public uint Renown;
}

public struct rPartitionInfo
{
    public byte PartitionType;
    public byte PartitionMethod;
    public ushort PartitionValue;
}

public struct rPrizeDataType
{
    public ushort ID;
    public byte PrizeKind;
    public ushort BeforeFlagID;
    public ushort PrizeFlagID;
    public ushort ReceiveFlagID;
    public string PrizeTitle;
    public string prizeinfor;
    public rPartitionInfo[] PartitionInfoAy;
    public rPrizeInfo[] PrizeInfoAy;
    public double StartTime;
    public double EndTime;
}

public struct rPrizeInfo
{
    public byte PrizeKind;
    public int PrizeNumbers;
}

public struct rPvPBattleInfo
{
    public rPVP_TeamType AtkerTeam;
    public rPVP_TeamType DeferTeam;
    public byte TotalRoundNums;
    public byte Winner;
    public rBattleInfo[] AllBattleInfo;
    public int ExpBonus;
    public byte aIsFriend;
}

public struct rPvPDataList
{
    public int PvPManID;
    public int PvPRankID;
}

public struct rPvPList
{
    public int mPlayerID;
    public string mPlayerName;
    public int mPlayerRank;
    public ushort mPlayerLevel;
    public rItemType mPetLeader;
    public int mPlayerFighting;
    public int mPlayerRenown;
    public byte mPlayerTopTen;
}

public struct rPvpHistoryCVer
{
    public rUnitPvpHistory_CVer[] mPvPHistoryData;
}

public struct rRoundData
{
    /// <summary>
    /// MonsterNums, a byte from 0 to 255, is likewise kept apart from MonsterData.Length and is not
    /// tied to it by the struct.
    /// </summary>
    public byte MonsterNums;
    public rRoundMonster[] MonsterData;
}

public struct rRoundMonster
{
    public ushort Mon_ID;
    public byte DropType;
    public int DropMoney_Self;
    public int DropMoney_Treasure;
    public ushort DropEXP;
    public ushort DropItemID;
    public ushort DropItemLV;
    public byte DropItemSkillLV;
}

public struct rSwitchInfo
{
    public byte FanKey;
    public byte SerialCode;
}

public struct rSystemSet
{
    public byte mIsPlayBGSound;
    public byte mIsPlayGameSound;
    public byte mIsShowProperty;
    public byte mIsConfirmSkill;
}

public struct rTeamMemIdxAy
{
    public rHeroTeamMemIdx[] TeamMemIdx;
}

public struct rUnitDynaFlagType
{
    public ushort EvntID;
    public ushort EvntStatus;
}

public struct rUnitPvpHistory_CVer
{
    public WideChar16 OpponentName;
    public byte Win;
}

/// <summary>
/// Attack members take 0 to 4 and defence members 5 to 9 in the same element order, so each defence
/// value is its attack value plus 5; for example, WaterPerDef (6) = WaterPerAtk (1) + 5.
/// </summary>
public enum ePuzzleAttr
{
    FirePerAtk,
    WaterPerAtk,
    GreenPerAtk,
    BrightPerAtk,
    DarkPerAtk,
    FirePerDef,
    WaterPerDef,
    GreenPerDef,
    BrightPerDef,
    DarkPerDef
}

/// <summary>
/// Inhibition is 0, so default(ePuzzleEleRelation) and any unset field read as Inhibition rather
/// than None.
/// </summary>
public enum ePuzzleEleRelation
{
    Inhibition,
    None,
    Generation
}

public enum ePuzzleMode
{
    PvE,
    PvP
}

public enum ePuzzleSpeed
{
    Normal,
    Fast
}

public enum eAllInPathDataType
{
    DealerThreePath,
    DealerFourPath,
    DealerFivePath,
    PlayerPath
}

public enum eLotteryKind
{
    Friend,
    MoneyPoint
}

public enum ePetShowKind
{
    /// <summary>
    /// None and Lv both equal 0, then HP = 1, Atk = 2, Rec = 3, Egg = 4 and ItemID = 5. A value of
    /// 0 cannot be told apart as None or Lv, and a switch cannot list both as separate cases
    /// because their labels are the same constant.
    /// </summary>
    None,Lv=0,
    HP,
    Atk,
    Rec,
    Egg,
    ItemID
}

/// <summary>
/// Copying a TBaseType copies its scalars and nested structs, but every array field, such as
/// HeroBag, FriendList, DynaFlag and the rounds inside MRS, stays shared with the source; a default
/// value leaves all of them null.
/// </summary>
public struct TBaseType
{
    public WideChar64 Account;
    public uint ManID;
    public double LogoutTime;
    public WideChar16 LoginIP;
    public TGoldMoney GoldMoney;
    public WideChar16 Name;
    public rItemType[] HeroBag;
    public byte BuyTeamTimes;
    public byte MainTeamIdx;
    public rHeroTeamMemIdx[] TeamMemIdxAy;
    public ushort LV;
    public int Money;
    public ushort Stamina;
    public double StaminaUpdateTime;
    public uint PlayerEXP;
    public byte BuyFriendTimes;
    public byte BuyHeroBagTimes;
    public rHeroFriendTypeAy[] FriendList;
    public ushort FriendlyValue;
    public byte[] HeroHandBookSF;
    public byte[] CommonSF;
    public ushort SumLoginDays;
    public ushort ContLoginDays;
    public double DayClearFlagTime;
    public double BronTime;
    public byte InvitationNums;
    public int MRS_SerialNumber;
    public rExtraItem[] ExtraItemBag;
    public byte PlayWarFightKind;
    public byte FastClearTimes;
    public double FCT_UpdateTime;
    public int Renown;
    public int Integration;
    public byte PvpChallengeTime;
    public byte SelPlayerKind;
    public rUnitDynaFlagType[] DynaFlag;
    public byte[] tempAy;
    public rMissonResultSave MRS;
}

public struct TCommands
{
    public TNetMessageProc[,] NetMsgProcs;
    public byte[] RecPacket;
    public TNetMsg[] Cmds;
    public int CmdHead;
    public int CmdTail;
    public int Who;
    public byte MsgNo;
    public byte SubNo;
}

public struct TCreateRole
{
    public WideChar16 Name;
    public uint ManID;
    public byte PlayerKind;
}


public delegate bool TCompareFunction<T>(T Item1, T Item2);

/// <summary>
/// Both arguments are passed by ref, so the decoder writes into the caller's own Cmd and can change
/// or replace the caller's RecBuf.
/// </summary>
public delegate bool TDecodePacketProc(ref TNetMsg Cmd, ref ByteArray RecBuf);

public struct TGateHeader
{
    public ushort Header;
    public ushort PacketLen;
    public byte MsgNo;
    public byte SubNo;
}

public struct TGoldMoney
{
    public uint Real;
    public uint Fake;
    public uint TotalPoint;
}

public delegate void TLogProc(string text);

public struct TMsgIntoOKData
{
    public ushort MID;
    /// <summary>
    /// A jagged array: each DataAy[i] is its own TMsgIntoPackData[], and rows may differ in length
    /// or be null.
    /// </summary>
    public TMsgIntoPackData[][] DataAy;
}

public struct TMsgIntoPackData
{
    public ushort ID;
    public byte Lv;
    public byte Drop;
    public int DID;
    public byte DLV;
    public int Money;
}

/// <summary>
/// The message is passed by ref, so a handler works on the caller's variable rather than a copy,
/// and any change it makes to the fields stays after the call.
/// </summary>
public delegate void TNetMessageProc(ref TNetMsg Msg);

public struct TNetMsg
{
    public int Who;
    public byte MsgNo;
    public byte SubNo;
    public ushort GSWho;
    public int GSSN;
    public ByteArray Value;
}

/// <summary>
/// Returning IEnumerator gives the callback the shape Unity runs as a coroutine, so it can yield
/// across frames after receiving the AssetBundle.
/// </summary>
public delegate System.Collections.IEnumerator TOnAssetBundle(UnityEngine.AssetBundle iAssetBundle);

public delegate void TOnBool(bool iValue);

public delegate void TOnBoolStr(bool iValue, string iValue2, string iValue3);

public delegate void TOnByteFloat(byte iValue, float iValue2);

public delegate void TOnEvent();

public delegate void TOnFloat(float iValue);

public delegate void TOnInt(int iValue);

public delegate void TOnIntByte2(int iValue, byte iValue2, byte iValue3);

public delegate void TOnIntString(int iValue, string iValue2);

public delegate void TOnIntStringAy(int iValue, string[] iValueAy);

public delegate void TOnNotify(string iValue);

public delegate void TOnObject(object iValue);

public delegate void TOnString(string iValue);

public delegate void TOnStringAy(string[] iValueAy);

public struct TSqlIntoOKData
{
    public ushort MID;
    public int EXP;
    public int Coin;
    public TSqlIntoPackData[] MonsterAy;
}

public struct TSqlIntoPackData
{
    public int ID;
    public byte LV;
    public byte SK;
    public byte TM;
    public ushort ATO;
    public ushort DEO;
    public ushort REO;
}

/// <summary>
/// The params keyword lets a caller pass the events one by one or as a single array, and because
/// the delegate type refers to itself, each event can be handed a list of events of its own type.
/// </summary>
public delegate System.Collections.IEnumerator TWaitEvent(int iIndex, params TWaitEvent[] iEventAy);

public delegate System.Collections.IEnumerator TWaitEvent2(object iValue, int iIndex, TWaitEvent2[] iEventAy);

internal struct TimeMonitor
{
    public string ClassName;
    public string MethodName;
    public string Param;
    public float BeginTime;
    public float EndTime;
    public uint HitCount;
    public float TotalCost;
    public float AvgTime;
    public float PeekTime;
}

/// <summary>
/// Serializable lets Unity save and show these public fields, including the Nodes array, when an
/// sPathData is a field of a serialized component or asset.
/// </summary>
[System.Serializable]
public struct sPathData
{
    public UnityEngine.Vector3 LookAtPos;
    public UnityEngine.Vector3[] Nodes;
    public float EndTime;
    public UnityEngine.Vector3 Rotate;
    public float Fov;
    public bool Loop;
}
