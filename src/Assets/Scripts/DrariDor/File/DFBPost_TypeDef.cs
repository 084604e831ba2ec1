/// <summary>
/// One post row; version, occasion, character and Frequency drive selection, and the rest is
/// display text.
/// </summary>
public class rFBPostType
{
    public ushort ID;
    public byte version;
	public byte Occasion;
    public byte Post;
	public byte Character;
	public byte Frequency;
	public string Title;
	public string Subtitle;
	public string Introduction;
    public string PICLink;
    public string Link;
}
