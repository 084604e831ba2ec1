/// <summary>
/// A table row; a Name of "0" marks it as the row holding GasfaponName.
/// </summary>
public class rGasfaponCALType
{
    public ushort ID;
    public byte version;
    public byte Gasfapon;
    public string GasfaponName;
    public byte PointType;
    public string Name;
    public double StartTime;
    public double EndTime;
}
