/*
 * Value type that holds one pet's identity, combat stats, gem setup and acquisition time.
 */
using UnityEngine;

public struct TOrderPetData
{
	public ushort PetIdx;                                  //寵物流水號-B
	public byte MainProperty;                              //主屬性ID-B
	public int PetATK;                                     //寵物攻
	public int PetHP;                                      //寵物血
	public int PetREC;                                     //寵物回
	public int PetAddValue;                                //寵物天賦觸發效果驅動值
	public rItemType ItemData;                             //寵物寶石佈署-A35
	public double GetTime;                                 //獲得寵物的時間

	/// <summary>
	/// The argument is not read. Every number starts at zero, and ItemData gets a newly constructed
	/// rItemType.
	/// </summary>
	public TOrderPetData(bool aBool)
	{
		PetIdx = 0;
		MainProperty = 0;
		PetATK = 0;
		PetHP = 0;
		PetREC = 0;
		PetAddValue = 0;
		ItemData = new rItemType();
		GetTime = 0;
	}
}
