/*
 * Holds one attack-condition record as eight small unsigned fields, and its constructor sets every
 * field to zero, as a C# struct constructor must assign them all.
 */
using UnityEngine;

public struct rAttackCondition
{
    public byte Condition;

    public byte ConditionSymbol;

    public ushort ConditionValue;

    public ushort Skill;

    public byte Limit;

    public byte Show;

    public byte LimitValue;

    public byte ShowValue;

    public rAttackCondition(bool bSet)
    {
        Condition =0;
	    ConditionSymbol =0;
	    ConditionValue =0;
	    Skill =0;
	    Limit =0;
	    Show =0;
	    LimitValue =0;
	    ShowValue =0;
    }
}
