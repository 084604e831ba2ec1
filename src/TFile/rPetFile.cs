/// <summary>
/// rXXXXXType為該資料表中每筆資料結構描述
/// TXXXXXXXFile：各個檔案的主體
/// </summary>
public class rPetType
{
    public ushort ID;
    /// <summary>
    /// NAME, Photo and Icon are the only string fields. With no constructor they stay null unless
    /// set, unlike rPetLSkillType, which starts its strings empty.
    /// </summary>
    public string NAME;
    public byte MainProperty;
    public byte SubProperty;
    public byte HeroType;
    public byte SubHeroType;
    public byte Rarity;
    public byte Cost;
    public byte MaxLV;
    public int HP;
    public int ATK;
    public int RCV;
    public int MaxHP;
    public int MaxATK;
    public int MaxRCV;
    public byte HPGrowing;
    public byte AtkGrowing;
    public byte RcvGrowing;
    public byte Growing;
    public uint FeedExpUnit;
    public byte ExpTableID;
    public ushort EvolveToID;
    /// <summary>
    /// The five evolution materials are separate numbered fields rather than an array, so reading
    /// them takes one access per slot.
    /// </summary>
    public ushort EvolutionMaterial_ID1;
    public ushort EvolutionMaterial_ID2;
    public ushort EvolutionMaterial_ID3;
    public ushort EvolutionMaterial_ID4;
    public ushort EvolutionMaterial_ID5;
    public ushort Skill_ID;
    public ushort LSkill_ID;
    public int SellingUnit;
    public string Photo;
    public string Icon;
    /// <summary>
    /// Height is a float and SizeRate a ushort here, whereas rMonsterType stores them as ushort and
    /// byte.
    /// </summary>
    public float Height;
    public ushort SizeRate;
    public byte Broadcast;
    public byte Voice;
}
//----------------------------------------------------
// 檔案主體
public class TPetFile : TLoadFile<rPetType>
{
    //---------------------------------------------------------------------
}
