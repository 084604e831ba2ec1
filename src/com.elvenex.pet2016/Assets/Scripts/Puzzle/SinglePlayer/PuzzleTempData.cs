/*
 * Value types for battle bookkeeping: TAtkData records one attack's per-target damage and
 * relations, which PuzzleHum.AtkHum fills in at each target's index, and rBuffer holds one
 * buffer's identifiers, timing and values. Neither constructor reads its bool argument. Calling
 * one matters because it sets every field, and for TAtkData it allocates arrays of
 * PuzzleConst.MaxEmeny + 1 entries, so indexes 0 through MaxEmeny are valid.
 */
using System;
using UnityEngine;

/*************************************************
 * 这个结构保存怪1次主动技能的伤害
 * *********************************************/
public struct TAtkData
{
	public PuzzleHum[] Target;		//目标
	public bool AllAtk;		//15怪有15个攻击
	public int AtkIdx;			//攻击对象（0-14）
	
	//1怪只有1个攻击，伤害还有修正，计算出来的伤害保留在AtkBefore和AtkAfter中
	public int[] AtkBefore;			//修正权重前的伤害
	public int[] AtkAfter;			//修正后权重的伤害
    public ePuzzleEleRelation[] Relation;//总属性生克关系
	
    public byte AtkBatch;   //连击数
    /// <summary>
    /// When not None, AtkHum uses this instead of the attacker's own element.
    /// </summary>
    public PuzzleConst.eElement Element; //攻击属性，有可能和当前属性不同
	/// <summary>
	/// When not None, AtkHum skips any target whose element differs.
	/// </summary>
	public PuzzleConst.eElement AtkElement;//当前针对的属性
	public TAtkData(bool aBool)
	{
		AllAtk = false;
		AtkIdx = -1;
		Target = null;
		
		//初始化怪的技能伤害
		AtkBefore = new int[PuzzleConst.MaxEmeny + 1];
		AtkAfter = new int[PuzzleConst.MaxEmeny + 1];
        Relation = new ePuzzleEleRelation[PuzzleConst.MaxEmeny + 1];
		
        AtkBatch = 0;
        Element = PuzzleConst.eElement.None;
        AtkElement = PuzzleConst.eElement.None;
	}
}

/*************************************************
 * buffer
 * *********************************************/
public struct rBuffer
{
	public int Index;
	public ushort ID;
	public ushort BufferID;
	public ushort CD;
	public byte Property;
	public byte TarProp;
	public ushort Value1;
	public ushort Value2;
    public int Atk;
    public int Heal;
	public byte Clear;
	public int TempValue;
	
	public rBuffer(bool iSet)
	{
        Index = 0;
        ID = 0;
        BufferID = 0;
        CD = 0;
        Property = 0;
        TarProp = 0;
        Value1 = 0;
        Value2 = 0;
        Atk = 0;
        Heal = 0;
        Clear = 0;
        TempValue = 0;
    }
}
