/// <summary>
/// Bundles a main name, an asset name and an EndEvent value into one record.
/// </summary>
public class TempData
{
	public string MainName;
	public string AstName;
	public EndEvent TempEvent;
	public TempData( string mName , string aName , EndEvent eEvent )
	{
		MainName = mName;
		AstName = aName;
		TempEvent = eEvent;
	}
}
