/// <summary>
/// Two plain data structs that pair a pet index and a strange flag with helper-friend data; the
/// ordered variant also carries the pet's main property and ATK, HP and REC stats.
/// </summary>
public struct TOrderFriendData{
	public ushort PetIdx;
	public byte MainProperty;
	public int PetATK;
	public int PetHP;
	public int PetREC;
	public bool IsStrange;
	public rHelpFriendData FriendData;
	/// <summary>
	/// aBool is never read; the constructor only sets every field to its zero or empty value.
	/// </summary>
	public TOrderFriendData(bool aBool){
		PetIdx = 0;
		MainProperty = 0;
		PetATK = 0;
		PetHP = 0;
		PetREC = 0;
		IsStrange = false;
		FriendData = new rHelpFriendData();
	}
}

public struct TFriendData{
	public ushort PetIdx;
	public bool IsStrange;
	public rHelpFriendData FriendData;
	public TFriendData(bool aBool){
		PetIdx = 0;
		IsStrange = false;
		FriendData = new rHelpFriendData();
	}
}
