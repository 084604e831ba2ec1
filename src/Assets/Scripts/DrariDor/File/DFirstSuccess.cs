/*
 * Reports whether any loaded record carries the given war ID, scanning in order and stopping at
 * the first match.
 */
using UnityEngine;

public class TFirstSuccessFile : TLoadFile<rFirstSuccessType>
{
    public TFirstSuccessFile()
    {
    }
	public bool IsOncePlayByWarID(ushort iWarID)
	{
		for(int i = 0; i < GetRecordAmount(); i++)
        {
			rFirstSuccessType aData = GetRecordByIndex(i);
			if(aData.WarID == iWarID)
			{
				return true;
			}
		}
		return false;	
	}
}
