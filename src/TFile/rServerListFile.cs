/*
 * Collects server addresses for one group. GetRandomGSIPByDBNo walks every row in index order,
 * skips null rows, and adds the GSIP of each row whose GroupNo equals iGroupNo. It returns all
 * matches in table order with no random choice, or an empty list when none match.
 */
using System.Collections.Generic;

/// <summary>
/// rXXXXXType為該資料表中每筆資料結構描述
/// TXXXXXXXFile：各個檔案的主體
/// </summary>
public class rServerListType
{
	
	public ushort ID;	//ID
	public byte GroupNo;	//所屬的群組id
	public string GSIP;	//伺服器IP
}
//----------------------------------------------------
// 檔案主體
public class TServerListFile : TLoadFile<rServerListType>
{
	//---------------------------------------------------------------------
	public List<string> GetRandomGSIPByDBNo(byte iGroupNo)
	{
		rServerListType mData;
		List<string> mDbIpList = new List<string>();
		
		for(int i=0;i< GetRecordAmount();i++)
		{
			mData=GetRecordByIndex(i);
			if( mData==null ){
				continue;
			}
			
			if( mData.GroupNo==iGroupNo ){
				mDbIpList.Add(mData.GSIP);
			}
		}
		
		return mDbIpList;
	}
}
