/// <summary>
/// rXXXXXSaveType為該存檔中每筆資料結構描述
/// TXXXXXSaveFile：各個存檔的主體
/// </summary>
public class rFriendAppearSaveType
{
    public ushort ID;
    public int FriendManID;
    public int LvGap;
    public double NextAppearTime;
}
//----------------------------------------------------
// 助手出現時間存檔(FriendAppear.bin)
public class TFriendAppearSaveFile : TLoadFile<rFriendAppearSaveType>
{
    //---------------------------------------------------------------------
    public rFriendAppearSaveType GetDataByManID(int iManID)
    {
        // This is a linear scan in index order. It returns the first record whose FriendManID
        // matches, or null when none matches.
        for (int i = 0; i < this.GetRecordAmount(); i++)
        {
            rFriendAppearSaveType aData = this.GetRecordByIndex(i);
            if (aData.FriendManID == iManID)
            {
                return aData;
            }
        }
        return null;
    }
    //---------------------------------------------------------------------
    public void DelDataByManID(int iManID)
    {
        // The loop walks backwards so that deleting at index i does not shift the indexes still to
        // be visited. Every match is removed, not just the first. It relies on mKeys[i] naming the
        // same record as GetRecordByIndex(i).
        for (int i = this.GetRecordAmount() - 1; i >= 0; i--)
        {
            if (this.GetRecordByIndex(i).FriendManID == iManID)
            {
                this.DelData(mKeys[i]);
            }
        }
    }
}
