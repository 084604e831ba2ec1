/// <summary>
/// rXXXXXType為該資料表中每筆資料結構描述
/// TXXXXXXXFile：各個檔案的主體
/// </summary>
public class rPvPShop
{
	public ushort ID;
	public string PrizeName;
	public ushort ItemID;		//商品ItemId
	public byte PrizeKind;		//商品類別
	public int ItemNums;		//數量
	public int IntegrationCost;	//戰功
}
//----------------------------------------------------
// 檔案主體
public class TPvPShop : TLoadFile<rPvPShop>
{
}
