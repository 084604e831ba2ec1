/// <summary>
/// A row whose WarID counts as found when the table is searched by war.
/// </summary>
public class rFirstSuccessType
{
    public ushort ID;
	public ushort WarID;
}
