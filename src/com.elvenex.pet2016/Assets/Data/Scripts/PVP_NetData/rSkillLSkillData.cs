using UnityEngine;
using HLF;
using FunGame;
using FunGame.Response;

//技能数据
public struct rAdditionExtra
{
	public float Value;			//倍率
	public byte Condition;		//附加倍率时的符合判断。1.主角等级  2.队伍等级  3.我方英雄数量（LSkillData.WZ中的绝对位置的英雄会被阵亡）
	public ushort ConditionValue;	//附加倍率时的符合判断的比较值
	public byte ConditionSymbol;	//附加倍率时的符合判断的比较符。1. = 2. > 3. <
	public rPetLSkillType LSkillData;
	
	/// <summary>
	/// The argument is ignored; a struct cannot declare a parameterless constructor, and
	/// default(rAdditionExtra) would leave Value at 0.
	/// </summary>
	public rAdditionExtra(bool ibReset)
	{
		// 1 leaves a multiplied value unchanged.
		Value = 1;				//倍率
		Condition = 0;			//附加倍率时的符合判断。1.主角等级  2.队伍等级  3.我方英雄数量（LSkillData.WZ中的绝对位置的英雄会被阵亡）
        ConditionValue = 0;	//附加倍率时的符合判断的比较值
        ConditionSymbol = 0;	//附加倍率时的符合判断的比较符。1. = 2. > 3. <

		LSkillData = new rPetLSkillType();
	}
}
