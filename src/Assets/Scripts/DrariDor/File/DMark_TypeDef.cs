/// <summary>
/// Links MarkID to WeekID; a row counts once the stage exceeds Finish.
/// </summary>
public class rMarkType
{
    public ushort ID;
    public ushort MarkID;
    public ushort WeekID;
    public byte Finish;
    public double StartTime;
    public double EndTime;
}
