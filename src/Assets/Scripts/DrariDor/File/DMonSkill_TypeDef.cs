/// <summary>
/// A plain record for one monster skill row, holding chance, bind range, turn range and limit
/// fields as loaded.
/// </summary>
public class rMonSkillType
{
	public ushort ID;
	public string SkillName;
	public byte SkillType;
	public byte Frequency;
	public ushort percent;	//機率
	public byte BindTarget;
	public byte BindMin;
	public byte BindMax;
	public byte BindTurnsMin;
	public byte BindTurnsMax;
	public byte recover;	//回復角色身上的封印減輕(次數)
	public byte limit;
	public int INT;
}
